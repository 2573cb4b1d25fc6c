/*
 * Shows a closing message under localized instructions, on top of the wizard base dialog. The base
 * Next, Back and Cancel buttons are hidden and replaced by either a single OK button or a Yes and
 * No pair. These buttons keep their designer DialogResult, because the base OnLoad rewrites only
 * its own three buttons, so any of them closes the form directly. The layout handler runs the base
 * layout, aligns these buttons to the hidden Cancel button's row, and re-centers the form.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GeneralUtilsNS;
using SetupNS;
using SetupInitNS;
using LocalStrNS;

namespace ClosingDlgNS
{
	/// <summary>
	/// Summary description for ClosingDlg.
	/// </summary>
	public class CClosingDlg : BaseDlgNS.CBaseDlg
	{
		private bool				m_ShortFormat;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button btnNo;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnOK;

		private System.ComponentModel.IContainer components;


		public CClosingDlg(string InfoMessage, bool OkOnly, bool ShortFormat)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_ShortFormat = ShortFormat;
			if (m_ShortFormat)
			{
				// Halves the label's height, for example 40 px to 20 px.
				lblInfo.Height = (int) (lblInfo.Height / 2.0);
			}

			// Base SetFormLayout places the button row one button height below this label.
			LastControl = lblInfo;

			//Form Title
			WindowTitle = CLocalStr.GetRCStr("CCLOSINGDLG_TITLE");
			string strInstructions = CLocalStr.GetRCStr("CCLOSINGDLG_INSTRUCTIONS");
                        CLocalStr.SubstituteStrByIndex(ref strInstructions, 
                                                       "DONOTTRANSLATETHISTEXT",
                                                       CStartup.AppProductName,
                                                       1);
			InstructionsRtb.Text = strInstructions;
			SetInstructionsVertAlign ();

			lblInfo.Text = InfoMessage;
			if (OkOnly) 
			{

				NextBtn.Visible = false;
				BackBtn.Visible = false;
				CancelBtn.Visible = false;

				btnNo.Visible = false;
				btnYes.Visible = false;
				btnOK.Visible = true;

				AcceptButton = btnOK;
				this.ActiveControl = btnOK;
			}
			else
			{
				NextBtn.Visible = false;
				BackBtn.Visible = false;
				CancelBtn.Visible = false;

				btnNo.Visible = true;
				btnYes.Visible = true;
				btnOK.Visible = false;

				AcceptButton = btnYes;
				this.ActiveControl = btnYes;
			}

			// Overrides the choice made just above: in OK mode both Enter and Escape press OK, and
			// in Yes/No mode both press No, so Enter answers No.
			if (btnOK.Visible)
			{
				AcceptButton = btnOK;
				CancelButton = btnOK;
			}
			else
			{
				AcceptButton = btnNo;
				CancelButton = btnNo;
			}

			Activate ();
		}

		private void CClosingDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.SuspendLayout ();
			SetFormLayout ();

			// On the special small resolution the base layout skips vertical placement, so it is
			// done here; with a label bottom of 100 and buttons 23 high, Cancel's top is 123 and
			// the form is 192 high.
			if (CSetupInit.IsSpecialSmallResolution (this))
			{
                this.Height = lblInfo.Bottom + (4 * CancelBtn.Height);
                CancelBtn.Top = lblInfo.Bottom + CancelBtn.Height;
			}
            // The visible buttons take the row of the hidden Cancel button.
            btnYes.Top = CancelBtn.Top ;
			btnOK.Top = btnYes.Top;
			btnNo.Top = btnOK.Top;
			ReCenterForm();
			this.ResumeLayout (true);
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CClosingDlg));
			this.lblInfo = new System.Windows.Forms.Label();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.btnNo, "btnNo");
			this.btnNo.Name = "btnNo";
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.btnYes, "btnYes");
			this.btnYes.Name = "btnYes";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// CClosingDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.btnOK);
			this.Name = "CClosingDlg";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CClosingDlg_Layout);
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.btnYes, 0);
			this.Controls.SetChildIndex(this.btnNo, 0);
			this.Controls.SetChildIndex(this.lblInfo, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
