using System;
using System.ComponentModel;
using System.Windows.Forms;
using GeneralUtilsNS;

namespace PathFieldNS
{
	/// <summary>
	/// Summary description for CPathField.
	/// </summary>
	public class CPathField : System.Windows.Forms.UserControl
	{
		private string m_BrowserDescription = String.Empty;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.TextBox txtLocation;

		public CPathField()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Specifies the root folder from which to browse. 
			// Only directories under this folder will be displayed.
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				folderBrowserDialog.ShowNewFolderButton = false;
				// Browsing is limited to My Computer and below, and the new-folder button is
				// hidden, so only an existing folder can be picked.
				folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;

				// Descriptive text displayed above the folder's treeview control.
				folderBrowserDialog.Description = m_BrowserDescription;

				// Only an OK result replaces the text; cancelling keeps the previous path.
				if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
				{					
					txtLocation.Text = CGenUtils.FixPath (folderBrowserDialog.SelectedPath);
				}
			}
			// Focus returns to the text box whether or not a folder was chosen.
			txtLocation.Focus ();
		}

		//Set's Focus to this Field... 
		//Dont want to creep onto parent class to impede OOP principles...
		public bool FieldFocus()
		{
			//Highlight the existing path and return focus to text box
			txtLocation.SelectAll ();
			// Passes on Control.Focus's result, which is false when the text box cannot take
			// focus, such as when it is hidden or disabled.
			return txtLocation.Focus ();
		}

		#region Public Set/Get Definitions

		public string FieldLabel 
		{
			get 
			{
				return lblField.Text;
			}

			set 
			{
				lblField.Text = value;
			}
		}

		/// <summary>
		/// Reads and writes the text box directly, so typed edits show up here with no extra sync.
		/// </summary>
		public string FieldValue 
		{
			get 
			{
				return txtLocation.Text;
			}

			set 
			{
				txtLocation.Text = value;
			}
		}

		public string FieldBtnText 
		{
			get 
			{
				return btnBrowse.Text;
			}

			set 
			{
				btnBrowse.Text = value;
			}
		}

		/// <summary>
		/// Read only when the browse dialog opens, so a change takes effect on the next click.
		/// </summary>
		public string FolderBrowserDescription 
		{
			get 
			{
				return m_BrowserDescription;
			}

			set 
			{
				m_BrowserDescription = value;
			}
		}

		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPathField));
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblField = new System.Windows.Forms.Label();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblField
            // 
            resources.ApplyResources(this.lblField, "lblField");
            this.lblField.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblField.Name = "lblField";
            // 
            // txtLocation
            // 
            resources.ApplyResources(this.txtLocation, "txtLocation");
            this.txtLocation.Name = "txtLocation";
            // 
            // CPathField
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.txtLocation);
            this.Name = "CPathField";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
