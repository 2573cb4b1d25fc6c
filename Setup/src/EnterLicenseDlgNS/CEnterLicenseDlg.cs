/*
 * Adds a license-key entry page to the wizard base dialog. It creates six five-character text
 * boxes named LKField0 to LKField5, lays them out as a centered row below the info label, and
 * checks them when Next is clicked. Each step finds the fields again by their name, so the name
 * and index order tie creation, layout, key handling and checking together. When a field already
 * holds four characters, a key press moves focus to the next field.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using BackgroundWinNS;
using LocalStrNS;
using SetupNS;

namespace EnterLicenseDlgNS
{
	/// <summary>
	/// Summary description for EnterLicenseDlg.
	/// </summary>
	public class CEnterLicenseDlg : BaseDlgNS.CBaseDlg
	{
		private Label				lblInfo;
		private IContainer components;
		/// <summary>
		/// X position of the first field, computed in GenerateLKFields from the form width and the
		/// row's total width.
		/// </summary>
		private int					m_FieldsLeftOffest;
		/// <summary>
		/// Rightmost field after layout; it becomes the base LastControl, so the buttons sit below
		/// the row.
		/// </summary>
		private Control				m_LastField;
		private TextBox				m_FirstField;

		//Constants
		private const int			MAX_NUM_FIELDS = 6;
		private const int			MAX_FIELD_CHARS = 5;
		private const string		DEF_BASECTRL_NAME = "LKField";
		/// <summary>
		/// Horizontal stride between fields; for a 59 px field, (int)(1.05 * 59) = 61.
		/// </summary>
		private const float			DEF_HORZ_SPACING_FACTOR = 1.05F;
		/// <summary>
		/// Divisor for the gap below lblInfo; for a 26 px field, (int)(26 / 2.05) = 12.
		/// </summary>
		private const float			DEF_VERT_SPACING_OFFSET = 2.05F;
		private readonly Size		FIELD_SIZE = new Size (59, 26);
		private readonly Font		FIELD_FONT = new Font ("Courier New", 12);

		//Full Key
		private StringBuilder		m_FullLicenseKey = new StringBuilder();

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CEnterLicenseDlg));
			this.lblInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// CEnterLicenseDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lblInfo);
			this.Name = "CEnterLicenseDlg";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CEnterLicenseDlg_Layout);
			this.Controls.SetChildIndex(this.lblInfo, 0);
			this.ResumeLayout(false);

		}
		#endregion

		public CEnterLicenseDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Attached before the base OnLoad adds its own result handler, so this check runs
			// first on each click.
			NextBtn.Click += new EventHandler(NextBtn_Click);

			GenerateLKFields();

			// Follows the fields' tab indices 1 to 6.
			NextBtn.TabIndex = 7;
			CancelBtn.TabIndex = 8;
			BackBtn.TabIndex = 9;

			// The first layout runs while LastControl is still null, so the base layout leaves the
			// button row's height in place; later Layout events place it below the fields.
			LayoutFormFields();

			LastControl = m_LastField;

			//Form Title
			WindowTitle = CLocalStr.GetRCStr("CENTERLICENSEDLG_TITLE");
			InstructionsRtb.Text = CLocalStr.GetRCStr("CENTERLICENSEDLG_INSTRUCTIONS");
			this.lblInfo.Text = CLocalStr.GetRCStr("CENTERLICENSEDLG_LOCATIONINFO");

			SetInstructionsVertAlign ();

			this.ActiveControl = m_FirstField; 
			Activate ();
		}

		private void GenerateLKFields()
		{
			// Sum of the strides; six fields of 61 give 366.
			int TotalSize = 0;

			for (int i = 0;i < MAX_NUM_FIELDS;i++)
			{
				TextBox field = new TextBox ();

				field.Font = FIELD_FONT;
				field.Size = FIELD_SIZE;
				field.MaxLength = MAX_FIELD_CHARS;
				field.Name = DEF_BASECTRL_NAME + i.ToString (Thread.CurrentThread.CurrentCulture);

				if (i == 0)
				{
					m_FirstField = field;
				}
				field.TabIndex = i + 1;

				field.KeyPress += new KeyPressEventHandler (this.AllTxtFields_KeyPress);
                field.KeyDown +=new KeyEventHandler(this.AllTxtFields_KeyDown);
                field.KeyUp += new KeyEventHandler(this.AllTxtFields_KeyUp);
				
				TotalSize += (int)(DEF_HORZ_SPACING_FACTOR * field.Width);
				Controls.Add (field);
			}

			// Centers the row; for a 500 px form, 250 - 183 = 67.
			m_FieldsLeftOffest = this.Width / 2 - TotalSize / 2;
		}

		private void LayoutFormFields()
		{
			int index = 0;
			// A field matches only when its name equals the next expected index, so this relies on
			// the fields coming back in the order they were added.
			foreach (Control c in this.Controls)
			{
				if (String.Compare (c.Name
						  ,DEF_BASECTRL_NAME + index.ToString (Thread.CurrentThread.CurrentCulture)
						  ,true
						  ,System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					// Every field gets the same top, just below the info label.
					c.Top = lblInfo.Bottom + (int) (c.Height / DEF_VERT_SPACING_OFFSET);
					// For index 2 with offset 67 and stride 61, Left = 67 + 122 = 189.
					c.Left = m_FieldsLeftOffest + index * (int)(DEF_HORZ_SPACING_FACTOR * c.Width);
					m_LastField = c;
					index++;
				}
			}

			SetFormLayout ();
		}

		#region License Validation Functions

		//This function can be used to do more complex validations
		//like Time+User locked licensing, etc...
		private bool ValidateLicenseKey()
		{
            // Returns true for any input, so the key passes once every field is full.
            bool ReturnValue = true;

			return ReturnValue;

		}

		#endregion

		/// <summary>
		/// Uses the same spacing as the base layout except that Cancel sits 1.6 button widths right
		/// of Next instead of 2.0; with 75 px buttons that is 120 px.
		/// </summary>
		private void CustomizeLayout()
		{
			NextBtn.Left = (int)(this.Width / 2.0 - NextBtn.Width / 2.0);
			BackBtn.Left = NextBtn.Left - (int)(1.25 * NextBtn.Width);
			CancelBtn.Left = NextBtn.Left + (int)(1.6 * NextBtn.Width);
		}
		#region Event Handlers

		private void NextBtn_Click(object sender, EventArgs e)
		{
			// Searching by index appends the fields in order 0 to 5, whatever the control order.
			// The loop stops at the first field under five characters, after that field's text has
			// already been appended.
			for (int count = 0;count < MAX_NUM_FIELDS;count++)
			{
				foreach (Control c in this.Controls)
				{
					if (String.Compare (c.Name
							  ,DEF_BASECTRL_NAME + count.ToString (Thread.CurrentThread.CurrentCulture)
							  ,true
							  ,System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						//Concatenate field to full license key
						m_FullLicenseKey.Append (c.Text);

						//Check for valid length within the field
						if (c.Text.Length < MAX_FIELD_CHARS)
						{
							//Blocks UI messages while displaying the MessageBox
							//Sent to Worker to shield Re-Entrancy freezing the worker thread with a MessageBox
							//while the calling thread remains locked...
							SendSafeMessageBoxEvent (new CSendMessageBoxEventArgs(this
								,CLocalStr.GetRCStr("CENTERLICENSEDLG_FIELD_INCOMLPLETE")
								,MessageBoxButtons.OK
								,MessageBoxIcon.Asterisk
								,MessageBoxDefaultButton.Button1));

							c.Focus ();
							return;
						}
					}
				}
			}

			//Validate license key
			if (!ValidateLicenseKey ())
			{
				//Blocks UI messages while displaying the MessageBox
				//Sent to Worker to shield Re-Entrancy freezing the worker thread with a MessageBox
				//while the calling thread remains locked...
				SendSafeMessageBoxEvent (new CSendMessageBoxEventArgs(this
					,CLocalStr.GetRCStr("CENTERLICENSEDLG_LICENSEKEY_INVALID")
					,MessageBoxButtons.OK
					,MessageBoxIcon.Asterisk
					,MessageBoxDefaultButton.Button1));

				m_FirstField.Focus ();
				return;
			}
		}

		/// <summary>
		/// LayoutFormFields runs the base layout, then CustomizeLayout overrides the button
		/// positions it set.
		/// </summary>
		private void CEnterLicenseDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			LayoutFormFields ();
			CustomizeLayout ();
		}

		private void AllTxtFields_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextBox txt = (System.Windows.Forms.TextBox) sender;
			// Length is read as it stands when the key is pressed, so once a field holds four
			// characters any further key press moves focus on.
			if (txt.Text.Length >= 4)
			{
				// The index is the name's suffix, for example "LKField3" gives 3.
				int fieldIndex = Int32.Parse (txt.Name.Substring (DEF_BASECTRL_NAME.Length)
											,Thread.CurrentThread.CurrentCulture);

				// The last field, index 5, has no next field to move to.
				if ((fieldIndex >= 0) && (fieldIndex < MAX_NUM_FIELDS - 1))
				{
					fieldIndex++;

					//Advance to next field...
					foreach (Control c in this.Controls)
					{
						if (String.Compare (c.Name
							  ,DEF_BASECTRL_NAME + fieldIndex.ToString (Thread.CurrentThread.CurrentCulture)
							  ,true
							  ,System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							c.Focus ();
						}
					}
				}
			}
		}

        void AllTxtFields_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
           
        }

        void AllTxtFields_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

		#endregion

	}
}
