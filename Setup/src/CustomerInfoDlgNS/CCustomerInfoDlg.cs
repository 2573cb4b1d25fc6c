/*
 * Collects the licensee and company names and the install-all versus custom choice, and keeps them
 * in the shared SetupInit state. On construction the text boxes and radio buttons are filled from
 * SetupInit, or from the local machine registry when a stored name is empty, and one choice may be
 * locked. Back writes the values back without checks; Next writes them only after both names pass
 * validation, otherwise it keeps the dialog open. A static field remembers the last radio button
 * handled, so moving from install-all to custom clears the product selections on the background
 * window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GlobalConstantsNS;
using GeneralUtilsNS;
using LocalStrNS;
using Microsoft.Win32;
using BaseDlgNS;
using BackgroundWinNS;
using SetupInitNS;

namespace CustomerInfoDlgNS
{
	/// <summary>
	/// Wizard page that collects the licensee and company name and the install choice.
	/// </summary>
	public class CCustomerInfoDlg : CBaseDlg
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpProductsToInstall;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.RadioButton rbSelectAll;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.Label lblLicensee;
        private System.Windows.Forms.GroupBox grpCustomerInfo;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.TextBox txtLicensee;

		public CCustomerInfoDlg()
		{

            InitializeComponent();

            // The buttons are not declared in this class, so their handlers are attached here
            // rather than in InitializeComponent.
            NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
            BackBtn.Click += new System.EventHandler(this.BackBtn_Click);

            LastControl = grpProductsToInstall;

            // Must run after InitializeComponent because it writes to the controls. Setting
            // Checked here raises the CheckedChanged handlers, which read and update
            // m_PreviousSelectedRadioButton.
            LoadDlgInfo();

            WindowTitle = CLocalStr.GetRCStr("CCUSOMTERINFODLG_TITLE");
            InstructionsRtb.Text = CLocalStr.GetRCStr("CCUSOMTERINFODLG_INSTRUCTIONS");
            SetInstructionsVertAlign();

            // The same resource strings are reused as field names in the validation messages.
            lblLicensee.Text = CLocalStr.GetRCStr("CCUSTOMERDLG_USERNAME") + CGlobalConsts.COLONCHAR;
            lblCompanyName.Text = CLocalStr.GetRCStr("CCUSTOMERDLG_COMPANYNAME") + CGlobalConsts.COLONCHAR;
            
            ActiveControl = txtLicensee;
			Activate();
        }
		#region Events 

        private void BackBtn_Click(object sender, System.EventArgs e)
        {
            StoreDlgInfo();
        }


        private void NextBtn_Click(object sender, System.EventArgs e)
        {
            if (!SaveValidateDlgSettings())
            {
                // Resetting DialogResult to None keeps the form open after a failed validation, so
                // the wizard does not advance.
                DialogResult = DialogResult.None;
            }
        }

        private void rbSelectAll_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged fires for the button being cleared as well as the one being set. Each
            // handler records its own button either way, and only a call with rbCustom as sender
            // clears anything.
            RadioButton sndr = (RadioButton) sender;
            ClearSelectionsOnCustomChoice(sndr);
            m_PreviousSelectedRadioButton = rbSelectAll;
        }

        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton sndr = (RadioButton) sender;
            ClearSelectionsOnCustomChoice(sndr);
            m_PreviousSelectedRadioButton = rbCustom;

        }

        #endregion Events
        #region Layout

        private void CCustomerInfoDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            SuspendLayout();

            // Centers Next and places Back and Cancel relative to it. For example, a form width of
            // 500 and a button width of 80 give Next at 210, Back at 110 and Cancel at 346.
            NextBtn.Left = (int)(Width/2f - NextBtn.Width/2f);
		    BackBtn.Left = NextBtn.Left - (int)(1.25f*NextBtn.Width);
		    CancelBtn.Left = NextBtn.Left + (int)(1.7f*NextBtn.Width);

		    if (CSetupInit.IsSpecialSmallResolution(this))
		    {
                // On the small resolution the form ends four button heights below the products
                // group, with the buttons one height below it. A group bottom of 300 and a button
                // height of 23 give a height of 392 and a button top of 323.
                Size = new System.Drawing.Size(Width, grpProductsToInstall.Bottom + (4*NextBtn.Height));
			    NextBtn.Top = grpProductsToInstall.Bottom + NextBtn.Height;
			    CancelBtn.Top = NextBtn.Top;
			    BackBtn.Top = NextBtn.Top;
		    }

            ReCenterForm();

		    ResumeLayout(true);
	    }

        #endregion Layout

        #region Input Value Validation
        //Validate and store the customer information
        private bool SaveValidateDlgSettings()
        {
            bool success = false;

            // Nothing is written to SetupInit unless both names pass.
            if (ValidateParameters())
            {
                StoreDlgInfo();
                success = true;
            }

            return success;
            
        }

        private bool ValidateParameters()
        {
            bool bSucceeded = true;
            string strMessage = string.Empty;

            //Check for Valid username
            if (string.Compare(txtLicensee.Text.Trim(), string.Empty, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {

                strMessage = CLocalStr.GetRCStr("CCUSTOMERDLG_EMPTYORSPACE_NOT_ALLOWED");
                // Replaces the marker token in the localized message template with the localized
                // field name.
                CLocalStr.SubstituteStrByIndex(ref strMessage, "DONOTTRANSLATETHISTEXT", CLocalStr.GetRCStr("CCUSTOMERDLG_USERNAME"),1);
                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));
                bSucceeded = false;
                txtLicensee.Focus();
                return bSucceeded;

            }
           
            //Check for valid company name
            if (string.Compare(txtCompanyName.Text.Trim(), string.Empty, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                strMessage = CLocalStr.GetRCStr("CCUSTOMERDLG_EMPTYORSPACE_NOT_ALLOWED");
                CLocalStr.SubstituteStrByIndex(ref strMessage, "DONOTTRANSLATETHISTEXT", CLocalStr.GetRCStr("CCUSTOMERDLG_COMPANYNAME"), 1);
                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));
                bSucceeded = false;
                txtCompanyName.Focus();
                return bSucceeded;
            }


            return bSucceeded;
        }

        #endregion Input Validation
        #region Load/Store Settings

        private void LoadDlgInfo()
        {
            // A value already held in SetupInit wins. Only an empty one falls back to the registry
            // value, or to the default when that is absent.
            if (SetupInit.LicenseeName.CurrentValue.Length > 0)
            {
                txtLicensee.Text = SetupInit.LicenseeName.CurrentValue;
            }
            else
            {
                txtLicensee.Text = CGenUtils.GetRegSTR(Registry.LocalMachine, SetupInit.LicenseeName.KeyName, SetupInit.LicenseeName.ValueName, SetupInit.LicenseeName.DefValue);
            }
            if (SetupInit.CompanyName.CurrentValue.Length > 0)
            {
                txtCompanyName.Text = SetupInit.CompanyName.CurrentValue;
            }
            else
            {
                txtCompanyName.Text = CGenUtils.GetRegSTR(Registry.LocalMachine, SetupInit.CompanyName.KeyName, SetupInit.CompanyName.ValueName, SetupInit.CompanyName.DefValue);
            }

            //If the mode has been set to Serve Key, we don't want the All option available
            if(SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey || 
                SetupInit.SpecialOnly == SpecialOnlyMode.CustomOnly)
            {
                rbSelectAll.Enabled = false;
                rbCustom.Checked = true;
                m_PreviousSelectedRadioButton = rbCustom;
            }
                //Can't allow them to select custom since there are no products to have a custom select
            else if(SetupInit.MediaType == CGlobalConsts.SetupType.PatchOnly ||
                SetupInit.SpecialOnly == SpecialOnlyMode.TypicalOnly ||
                (BackWindow.AllNormalInstallersCollection.Count == 0 && BackWindow.AllPatchInstallersCollection.Count > 0))
            {
                rbCustom.Enabled = false;
                rbSelectAll.Checked = true;
                m_PreviousSelectedRadioButton = rbSelectAll;
            }
                //In this case we want to force the rbSelectAll option to be checked
            else if (SetupInit.SpecialOnly == SpecialOnlyMode.TypicalNoSelect)
            {
                rbSelectAll.Checked = true;
                m_PreviousSelectedRadioButton = rbSelectAll;
            }
			else if(SetupInit.InstallAllProducts)
				{
					rbSelectAll.Checked = true;
					m_PreviousSelectedRadioButton = rbSelectAll;
				}
            else
            {
                rbCustom.Checked = true;
                m_PreviousSelectedRadioButton = rbCustom;
            }
        }

        private void StoreDlgInfo()
        {
            // The text is stored as typed, including any leading or trailing spaces that
            // validation ignored.
            SetupInit.LicenseeName.CurrentValue = txtLicensee.Text;
            SetupInit.CompanyName.CurrentValue = txtCompanyName.Text;
			if(rbSelectAll.Checked)
				SetupInit.InstallAllProducts = true;
			else
				SetupInit.InstallAllProducts = false;
        }
        #endregion Load/Store Settings

        #region Clean up

        /// <summary>
        /// Clear any currently selected values if they have selected custom choice
        /// prevents a user from clicking a combobox to select a product then deciding
        /// to do a SelectAll.
        /// </summary>
        private void ClearSelectionsOnCustomChoice(RadioButton sender)
        {
            // Selections are cleared only when moving from install-all to custom. Going from
            // custom to install-all, or the first selection, keeps them.
            if(m_PreviousSelectedRadioButton == rbSelectAll)
            {
                //Clear VC comboboxes
                if (sender == rbCustom)
                {
                    //Clear the mains
                    CBackgroundWin backgrndWin = CBackgroundWin.GetInstance();
                    // Only the normal installers are deselected. The patch installer collection is
                    // left as it is.
                    backgrndWin.AllNormalInstallersCollection.SetAllInstallersSelected(false);
                }
            }
        }

        #endregion Clean up

        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCustomerInfoDlg));
            this.grpProductsToInstall = new System.Windows.Forms.GroupBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.rbSelectAll = new System.Windows.Forms.RadioButton();
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.lblLicensee = new System.Windows.Forms.Label();
            this.grpCustomerInfo = new System.Windows.Forms.GroupBox();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.txtLicensee = new System.Windows.Forms.TextBox();
            this.grpProductsToInstall.SuspendLayout();
            this.grpCustomerInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpProductsToInstall
            // 
            this.grpProductsToInstall.Controls.Add(this.rbCustom);
            this.grpProductsToInstall.Controls.Add(this.rbSelectAll);
            this.grpProductsToInstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.grpProductsToInstall, "grpProductsToInstall");
            this.grpProductsToInstall.Name = "grpProductsToInstall";
            this.grpProductsToInstall.TabStop = false;
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.TabStop = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // rbSelectAll
            // 
            resources.ApplyResources(this.rbSelectAll, "rbSelectAll");
            this.rbSelectAll.Name = "rbSelectAll";
            this.rbSelectAll.TabStop = true;
            this.rbSelectAll.CheckedChanged += new System.EventHandler(this.rbSelectAll_CheckedChanged);
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblCompanyName, "lblCompanyName");
            this.lblCompanyName.Name = "lblCompanyName";
            // 
            // lblLicensee
            // 
            this.lblLicensee.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblLicensee, "lblLicensee");
            this.lblLicensee.Name = "lblLicensee";
            // 
            // grpCustomerInfo
            // 
            this.grpCustomerInfo.Controls.Add(this.lblCompanyName);
            this.grpCustomerInfo.Controls.Add(this.lblLicensee);
            this.grpCustomerInfo.Controls.Add(this.txtCompanyName);
            this.grpCustomerInfo.Controls.Add(this.txtLicensee);
            this.grpCustomerInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.grpCustomerInfo, "grpCustomerInfo");
            this.grpCustomerInfo.Name = "grpCustomerInfo";
            this.grpCustomerInfo.TabStop = false;
            // 
            // txtCompanyName
            // 
            resources.ApplyResources(this.txtCompanyName, "txtCompanyName");
            this.txtCompanyName.Name = "txtCompanyName";
            // 
            // txtLicensee
            // 
            resources.ApplyResources(this.txtLicensee, "txtLicensee");
            this.txtLicensee.Name = "txtLicensee";
            // 
            // CCustomerInfoDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.grpProductsToInstall);
            this.Controls.Add(this.grpCustomerInfo);
            this.Name = "CCustomerInfoDlg";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CCustomerInfoDlg_Layout);
            this.Controls.SetChildIndex(this.grpCustomerInfo, 0);
            this.Controls.SetChildIndex(this.grpProductsToInstall, 0);
            this.grpProductsToInstall.ResumeLayout(false);
            this.grpCustomerInfo.ResumeLayout(false);
            this.grpCustomerInfo.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Because the field is static, every instance of the dialog shares it and it outlives any
        /// one instance. It holds a control reference, so it matches a new instance's buttons only
        /// after LoadDlgInfo or a handler assigns it.
        /// </summary>
        private static RadioButton m_PreviousSelectedRadioButton;
    }
}
