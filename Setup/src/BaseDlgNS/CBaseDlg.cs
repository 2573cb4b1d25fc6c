using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BackgroundWinNS;
using LocalStrNS;
using GeneralUtilsNS;
using SetupInitNS;
using SetupNS;

namespace BaseDlgNS
{
	/// <summary>
	/// Summary description for BaseDlg.
	/// </summary>

	public class CBaseDlg : System.Windows.Forms.Form
	{
		//Owned data
		private Control				m_LastControl;
		private System.Collections.Hashtable m_BtnResults = new System.Collections.Hashtable();
		private bool				m_KeepOpen;

		//The background form provides the current GUI cursor to apply
		//to new forms that are created during setup.
		private CBackgroundWin		m_BackWin;

		//Setup Initialization object, init any gloabal variables, like current application path.
		private CSetupInit			m_SetupInit;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Panel pnlInstructions;
		private System.Windows.Forms.PictureBox pbBrimerelLogo;
		private System.Windows.Forms.RichTextBox rtbInstructions;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CBaseDlg));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.pnlInstructions = new System.Windows.Forms.Panel();
			this.rtbInstructions = new System.Windows.Forms.RichTextBox();
			this.pbBrimerelLogo = new System.Windows.Forms.PictureBox();
			this.pnlInstructions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbBrimerelLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnBack
			// 
			this.btnBack.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			// 
			// btnNext
			// 
			this.btnNext.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			// 
			// pnlInstructions
			// 
			this.pnlInstructions.BackColor = System.Drawing.SystemColors.Window;
			this.pnlInstructions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlInstructions.Controls.Add(this.rtbInstructions);
			this.pnlInstructions.Controls.Add(this.pbBrimerelLogo);
			this.pnlInstructions.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			resources.ApplyResources(this.pnlInstructions, "pnlInstructions");
			this.pnlInstructions.Name = "pnlInstructions";
			// 
			// rtbInstructions
			// 
			resources.ApplyResources(this.rtbInstructions, "rtbInstructions");
			this.rtbInstructions.BackColor = System.Drawing.SystemColors.Window;
			this.rtbInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rtbInstructions.Name = "rtbInstructions";
			this.rtbInstructions.ReadOnly = true;
			this.rtbInstructions.TabStop = false;
			// 
			// pbBrimerelLogo
			// 
			resources.ApplyResources(this.pbBrimerelLogo, "pbBrimerelLogo");
			this.pbBrimerelLogo.Image = global::SetupNS.Properties.Resources.BrimerelScientificLogo;
			this.pbBrimerelLogo.Name = "pbBrimerelLogo";
			this.pbBrimerelLogo.TabStop = false;
			// 
			// CBaseDlg
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.pnlInstructions);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CBaseDlg";
			this.ShowInTaskbar = false;
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CBaseDlg_Layout);
			this.pnlInstructions.ResumeLayout(false);
			this.pnlInstructions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbBrimerelLogo)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public CBaseDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_BackWin = CBackgroundWin.GetInstance ();

			//Hook up the Exception Error Window off of the BackGnd thread
			this.OnSafeMessageBoxEvent += new SendSafeMessageBoxEventHandler(BackWindow.OnSafeMessageBoxEvent);

			//Find out where we are running from
			m_SetupInit = CSetupInit.GetInstance ();

			//Base class, start providing info on form preparedness...
			WindowTitle = CStartup.AppProductName;

			this.ActiveControl = this.btnNext;
		}

		//Mono closes a modal form as soon as a button sets its DialogResult, before the button's
		//Click handlers can keep the form open with DialogResult.None. So once the form loads, the
		//wizard buttons hand their result to the form only after all their Click handlers have run.
		protected override void OnLoad(EventArgs e)
		{
			foreach (Button Btn in new Button[] {btnNext, btnBack, btnCancel})
			{
				if (Btn.DialogResult != DialogResult.None)
				{
					m_BtnResults[Btn] = Btn.DialogResult;
					Btn.DialogResult = DialogResult.None;
					Btn.Click += new System.EventHandler(this.WizardBtn_ClickDone);
				}
			}
			base.OnLoad(e);
		}

		private void WizardBtn_ClickDone(object sender, System.EventArgs e)
		{
			bool KeepOpen = m_KeepOpen;
			m_KeepOpen = false;
			if (!KeepOpen)
			{
				base.DialogResult = (DialogResult)m_BtnResults[sender];
			}
		}

		//A Click handler that sets None keeps the form open
		protected new DialogResult DialogResult
		{
			get
			{
				return base.DialogResult;
			}
			set
			{
				if (value == DialogResult.None)
				{
					m_KeepOpen = true;
				}
				base.DialogResult = value;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			//Sent to Worker to shield Re-Entrancy freezing the worker thread with a MessageBox
			//while the calling thread remains locked...
			if (SendSafeMessageBoxEvent (new CSendMessageBoxEventArgs(this 
									   ,CLocalStr.GetRCStr("CBASEDLG_CONFIRM_EXIT")
			                           ,MessageBoxButtons.YesNo
									   ,MessageBoxIcon.Question
									   ,MessageBoxDefaultButton.Button2)) != DialogResult.Yes)
			{
				//None so that callers can determine that the process wasn't cancelled...
				this.DialogResult = DialogResult.None;
			}
		}

		private void CBaseDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.SuspendLayout();
			SetFormLayout ();
			this.ResumeLayout(true);
		}

		#region Protected Helper Functions

		protected void SetInstructionsVertAlign()
		{
			//Check to see if the instructions fit on a single line, pad below and center
			using (Label temp = new Label())
			{
				temp.Visible = false;
				temp.Font = InstructionsRtb.Font;
				temp.AutoSize = true;
				temp.Text = InstructionsRtb.Text;
				if (temp.Width <= InstructionsRtb.Width)
				{
					InstructionsRtb.Text = Environment.NewLine + InstructionsRtb.Text;
				}
			}
		}

		//Set the common bits of the form layout
		protected void SetFormLayout()
		{
			if (!SetupInitNS.CSetupInit.IsSpecialSmallResolution (this))
			{
				if (m_LastControl != null)
				{
					NextBtn.Top = m_LastControl.Top + m_LastControl.Height + NextBtn.Height;
				}

				CancelBtn.Top = NextBtn.Top;
				BackBtn.Top = CancelBtn.Top;
			
				this.Height = NextBtn.Top + (int)(3.0 * NextBtn.Height);
			}

			//Center the buttons
			NextBtn.Left = (int)(this.Width / 2.0 - NextBtn.Width / 2.0);
			BackBtn.Left = NextBtn.Left - (int)(1.25 * NextBtn.Width);
			CancelBtn.Left = NextBtn.Left +

				(int)(2.0 * NextBtn.Width);

			//Instructions
			InstructionsPnl.Left = 0;
			InstructionsPnl.Width = this.Width - 4;

			InstructionsRtb.Width = this.Width - (int)((1.3 * BrimerelLogoPbx.Width)) - 
									2 * InstructionsRtb.Left;
		}

		//Center the form on its screen's working area
		protected void ReCenterForm()
		{
			int XStart, YStart;
			Rectangle WorkingArea = Screen.FromControl(this).WorkingArea;
			XStart = (int)((WorkingArea.Width / 2.0) - (this.Width / 2.0));
			YStart = (int)((Screen.FromControl(this).WorkingArea.Height / 2.0) - (this.Height / 2.0));
			this.Location = new Point(XStart, YStart);
		}

		#endregion

		#region Public Set/Get Definitions

		//Base class, can be called to set the window title
		protected string WindowTitle
		{
			get 
			{
				return this.Text;
			}

			set 
			{
				this.Text = value;
			}
		}

		protected Button CancelBtn
		{
			get 
			{
				return this.btnCancel;
			}
		}

		protected Button NextBtn
		{
			get 
			{
				return this.btnNext;
			}
		}

		protected Button BackBtn
		{
			get 
			{
				return this.btnBack;
			}
		}

		protected RichTextBox InstructionsRtb
		{
			get 
			{
				return this.rtbInstructions;
			}
		}
		
		protected Panel InstructionsPnl
		{
			get 
			{
				return this.pnlInstructions;
			}
		}
		
		protected PictureBox BrimerelLogoPbx 
		{
			get 
			{
				return this.pbBrimerelLogo;
			}
		}

		protected Control LastControl
		{
			get 
			{
				return m_LastControl;
			}
			set 
			{
				m_LastControl = value;
			}
		}

		protected CSetupInit SetupInit
		{
			get 
			{
				return m_SetupInit;
			}
		}

		//Background Window api, gueranteed a single instance of this by a singleton
		protected CBackgroundWin BackWindow
		{
			get 
			{
				return m_BackWin;
			}
		}
		
		//Blocks UI messages while displaying the MessageBox
		//Custom Event Handler, Send SafeMessageBox
		private SendSafeMessageBoxEventHandler m_OnSafeMessageBoxEvent = null;
		public event SendSafeMessageBoxEventHandler OnSafeMessageBoxEvent
		{
			add
			{
				m_OnSafeMessageBoxEvent += value;
			}
			remove
			{
				m_OnSafeMessageBoxEvent -= value;
			}
		}

		protected DialogResult SendSafeMessageBoxEvent(CSendMessageBoxEventArgs e)
		{
			DialogResult dlgResult = DialogResult.None;

			if (m_OnSafeMessageBoxEvent != null)
				dlgResult = m_OnSafeMessageBoxEvent (this, e);

			return dlgResult;
		}

		#endregion
	}
}
