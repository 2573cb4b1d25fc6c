using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Threading;

using GlobalConstantsNS;
using SetupInitNS;
using GeneralUtilsNS;
using BaseDlgNS;
using InstallationDetailsDlgNS;
using InstallersNS;
using SetupNS;
using BackgroundWinNS;
using LocalStrNS;

namespace ReadyToInstallDlgNS
{
	public class CReadyToInstallDlg : CBaseDlg
	{
		private System.ComponentModel.IContainer components;
		private Button btnDetails;
		private Label lblImportant;
		private Label lblMess1;
		private Label lblMess2;
		private Label lblMess3;
		private Label lblMess4;

		public CReadyToInstallDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			NextBtn.Click += new EventHandler(NextBtn_Click);

			LastControl = lblMess4; // use the lowest one of them all

			WindowTitle = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_TITLE");//"Ready to Install"

			string InstructionsStr = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_INSTRUCTIONS");//"The Wizard is ready to begin installation.\n\nIf you want to change your installation choices, dick Back. Otherwise, clicking ... will ...\n\n";
			CLocalStr.SubstituteStrByIndex(ref InstructionsStr, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
			InstructionsRtb.Text = InstructionsStr;

			lblImportant.Text = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_IMPORTANT");//"Important:  Click NEXT to proceed to Installation Selections.\n\nRead all instructions carefully.";
			lblMess1.Text = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_CLICK_NEXT_TO_PROCEED");//"Click NEXT to proceed to Installation Selections.";
			lblMess2.Text = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_CLICK_DETAILS");//"Click DETAILS to see the Products you have selected.";
			lblMess3.Text = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_CLICK_BACK_TO_REVIEW");//"Click BACK to review your selections, if necessary.";
			string message = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_CLICK_CANCEL_TO_EXIT");
			CLocalStr.SubstituteStrByIndex(ref message, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
			lblMess4.Text = message;

			// SpecialNote:  the "BackBtn.Enabled" is the FIRST item to set here!
			//               other items must not change this behavior - we do not want anyone to touch this button once it has been set
			if ((SetupInit.ExecMode != CGlobalConsts.ExecutionMode.ServeKey) && (SetupInit.SupportDriverOnlyModel && (SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)))
			{
				BackBtn.Enabled = false;
			}

			// Run after all label text is assigned so vertical placement uses the final text
			// height.
			SetInstructionsVertAlign();		// so that tall caption text will not be fooled by this wacky manual vertical positioning!
			Activate();
		}

		private void NextBtn_Click(object Sender, EventArgs e)
		{
			// Settings are written before the driver check, so the registry and log folder are
			// already updated even if the single-driver rule then keeps the user on this page.
			if (SetupInit.ExecMode != CGlobalConsts.ExecutionMode.Upgrade && !this.WriteSettingsToTargetSystem())
			{
				this.ActiveControl = BackBtn;				// allow caption to be visible
				// DialogResult.None cancels the close that NextBtn would otherwise trigger,
				// keeping the wizard on this page.
				DialogResult = DialogResult.None;			// (we don't want the NextBtn to close out the form in this case, rather we simply want to return to this form)
				return;
			}
			
			// Only custom batch installs enforce the driver limit; zero drivers passes, only two
			// or more blocks.
			if (SetupInit.MediaType == CGlobalConsts.SetupType.CustomBatchNormal)
			{
				// force user to have one and only one driver selected - then return early
				int NumberDriversSelected = 0;
				foreach (CNormalInstaller NI in BackWindow.AllNormalInstallersCollection)
				{
					if (NI.IsSelected == true && NI.ProductType == CGlobalConsts.RepresentedProductType.Driver)
					{
						NumberDriversSelected++;
					}
				}
				if (NumberDriversSelected > 1)
				{
					StringBuilder message = new StringBuilder(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_ONE_DRIVER_ONLY"));
					message.AppendLine();
					message.AppendLine();
					message.AppendLine(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_GO_BACK_THRU_WIZARD"));
					message.AppendLine(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_FORCE_ONLY_ONE_DRIVER_SELECTED"));
					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this, message.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
					this.ActiveControl = BackBtn;				// allow caption to be visible
					DialogResult = DialogResult.None;			// (we don't want the NextBtn to close out the form in this case, rather we simply want to return to this form)
					return;
				}
			}
		}

		private void CReadyToInstallDlg_Load(object sender, EventArgs e)
		{
			SetTypicalModeSelections();
			PreventConflictSelections();
			// Patch selections are derived from the normal installer selections made by the two
			// calls above, so this must come after them.
			BackWindow.UpdateAllPatchInstallerSelections();	// this must occur last or else whatever is selected initially in the UI is overridden by subsequent selections
		}

		private void btnDetails_Click(object Sender, EventArgs e)
		{
			using (CInstallationDetailsDlg DetailsDlg = new CInstallationDetailsDlg())
			{
				DetailsDlg.ShowDialog(this);
			}
		}

		private void CReadyToInstallDlg_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();
			// Special case:  small resolutions get the buttons moved up below the last message
			if (CSetupInit.IsSpecialSmallResolution(this))
			{
				// On small resolutions the form height becomes the last label's bottom plus four
				// button heights, leaving one button height of gap above and two below the
				// buttons.
				Size = new Size(Width, lblMess4.Bottom + 4 * NextBtn.Height);
				NextBtn.Top = lblMess4.Bottom + NextBtn.Height;
				CancelBtn.Top = NextBtn.Top;
				BackBtn.Top = NextBtn.Top;
			}
			ReCenterForm();
			ResumeLayout(true);
		}
		
		private void PreventConflictSelections()
		{
			if (SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalOnly ||
				SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalNoSelect ||
				SetupInit.InstallAllProducts == true)
			{
				BackWindow.HandleSelectedConflicts(true);
			}
		}

		/// <summary>
		/// ServeKey sessions keep whatever the user chose; the other listed modes force every
		/// normal installer to be selected.
		/// </summary>
		private void SetTypicalModeSelections()
		{
			// it is okay to have to following line disabled during a ServeKey session (because it is taken care of in the CReadyToInstallDlg.cs, but not in the CCustomSetupDlg.cs)
			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
			{
				return;
			}

			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade ||
				SetupInit.InstallAllProducts == true ||
				SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly ||
				SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalOnly ||
				SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalNoSelect)
			{
				BackWindow.AllNormalInstallersCollection.SetAllInstallersSelected(true);
			}
		}

		#region REGISTRY AND IO ROUTINES

		/// <summary>
		/// Steps run in order and stop at the first failure, so a failed licensee write skips
		/// company and path writes; each failing step has already shown its own message.
		/// </summary>
		private bool WriteSettingsToTargetSystem()
		{
			bool AllWroteOkay = true;
			if (CreateLoggingFolder() == false)
			{
				AllWroteOkay = false;
				return AllWroteOkay;			// leave early
			}

			if (SetLicenseeInfo() == false)
			{
				AllWroteOkay = false;
				return AllWroteOkay;			// leave early
			}

			if (SetCompanyNameInfo() == false)
			{
				AllWroteOkay = false;
				return AllWroteOkay;			// leave early
			}

			if (SetLocationsFieldsInfo() == false)
			{
				AllWroteOkay = false;
				return AllWroteOkay;			// leave early
			}

			return AllWroteOkay;
		}

		private bool CreateLoggingFolder()
		{
			bool NoErr = true;
			// A nonempty folder or enabled logging triggers creation; CreateDirectory succeeds
			// when the folder already exists; a throw for an empty or null path or missing rights
			// counts as a failure.
			if ((SetupInit.MSILoggingFolder != null && SetupInit.MSILoggingFolder.Length > 0) || SetupInit.EnableMSILogging)
			{
				DirectoryInfo DirInfo = null;
				try
				{
					DirInfo = System.IO.Directory.CreateDirectory(SetupInit.MSILoggingFolder);
				}
				catch (Exception)
				{
				}
				// check directory existence
				if (DirInfo == null)
				{
					StringBuilder message = new StringBuilder(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_ERROR_WHILE_CREATING_LOGGING_FOLDER"));//"You do not have sufficient rights to create a folder in this location";
					message.AppendLine();
					message.AppendLine();
					string AddOnStr = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_SETUP_CANT_CONTINUE");//"These problems need to be resolved before ~YOURCOMPANY~ setup can continue.";
					CLocalStr.SubstituteStrByIndex(ref AddOnStr, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
					message.Append(AddOnStr);
					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this, message.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
					NoErr = false;
				}
			}
			return NoErr;
		}

		private bool SetLicenseeInfo()
		{
			bool Entered = GeneralUtilsNS.CGenUtils.SetRegSTR(SetupInit.LicenseeName.RootKey, SetupInit.LicenseeName.KeyName, SetupInit.LicenseeName.ValueName, SetupInit.LicenseeName.CurrentValue);
			if (!Entered)
			{
				StringBuilder message = new StringBuilder();
				message.AppendLine(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_UNABLE_TO_SET_REGVAL"));	//"There was an error encountered while trying to set the registry value.  Please verify this information:"
				message.AppendLine();
				// The message names HKEY_LOCAL_MACHINE regardless of the RootKey actually used for
				// the write.
				message.AppendLine(Registry.LocalMachine + "\\" + SetupInit.LicenseeName.KeyName + "\\" + SetupInit.LicenseeName.ValueName);
				message.AppendLine();
				message.Append(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_ERR_TO"));	// "Error to this date..."
				message.AppendLine(SetupInit.LicenseeName.CurrentValue);
				DisplaySavingErrMess(CLocalStr.GetRCStr("CCUSTOMERDLG_USERNAME"), message.ToString());
			}
			return Entered;
		}

		private bool SetCompanyNameInfo()
		{
			bool Entered = GeneralUtilsNS.CGenUtils.SetRegSTR(SetupInit.CompanyName.RootKey, SetupInit.CompanyName.KeyName, SetupInit.CompanyName.ValueName, SetupInit.CompanyName.CurrentValue);
			if (!Entered)
			{
				StringBuilder message = new StringBuilder();
				message.AppendLine(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_UNABLE_TO_SET_REGVAL"));	//"There was an error encountered while trying to set the registry value.  Please verify this information:"
				message.AppendLine();
				message.AppendLine(Registry.LocalMachine + "\\" + SetupInit.CompanyName.KeyName + "\\" + SetupInit.CompanyName.ValueName);
				message.AppendLine();
				message.Append(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_ERR_TO"));	// "Error to this date..."
				message.AppendLine(SetupInit.CompanyName.CurrentValue);
				DisplaySavingErrMess(CLocalStr.GetRCStr("CCUSTOMERDLG_COMPANYNAME"), message.ToString());
			}
			return Entered;
		}

		private bool SetLocationsFieldsInfo()
		{
			bool Entered = false;
			CNormalInstallersCollection AllNormalInstallerCollection = BackWindow.AllNormalInstallersCollection;
			// When writing locations is not required, this step counts as success with nothing
			// written.
			bool WriteLocationsAreRequired = SetupInit.WriteLocationsToRegIsRequired(ref AllNormalInstallerCollection);
			if (WriteLocationsAreRequired == false)
			{
				Entered = true;
				return Entered;						// leave early
			}
			foreach (CProductPath CPath in SetupInit.ProductPaths)
			{
				// Paths are written one by one; a failure stops the loop, leaving earlier paths
				// already written.
				Entered = GeneralUtilsNS.CGenUtils.SetRegSTR(Registry.LocalMachine, CPath.KeyName, CPath.ValueName, CPath.CurrentValue);
				if (Entered == false)
				{
					StringBuilder message = new StringBuilder();
					message.AppendLine(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_UNABLE_TO_SET_REGVAL"));	//"There was an error encountered while trying to set the registry value.  Please verify this information:"
					message.AppendLine();
					message.AppendLine(Registry.LocalMachine + "\\" + CPath.KeyName + "\\" + CPath.ValueName);
					message.AppendLine();
					message.Append(CLocalStr.GetRCStr("CREADYTOINSTALLDLG_ERR_TO"));	// "Error to this date..."
					// The displayed value is lowercased with the current culture; the stored value
					// is not changed.
					message.AppendLine(CPath.CurrentValue.ToLower(Thread.CurrentThread.CurrentCulture));
					DisplaySavingErrMess(CPath.UILabel, message.ToString());
					return Entered;
				}
			}
			Entered = true;
			return Entered;
		}

		private void DisplaySavingErrMess(string FieldLabel, string AddInfoStr)
		{
			// The field label replaces the first word containing the placeholder marker; a newline
			// is appended before substitution, so the trailing newline lands on the last word.
			string message = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_ERROR_WHILE_SAVING") + System.Environment.NewLine;//"There was an error encountered while trying to verify#0#"
			CLocalStr.SubstituteStrByIndex(ref message, "DONOTTRANSLATETHISTEXT", FieldLabel, 1);
			StringBuilder ComposedMessage = new StringBuilder();
			ComposedMessage.AppendLine(message);
			// Extra detail is added only when non-empty, between the field message and the closing
			// line.
			if (AddInfoStr != null && AddInfoStr.Length > 0)
			{
				ComposedMessage.AppendLine(AddInfoStr);
			}
			string AddOnStr = CLocalStr.GetRCStr("CREADYTOINSTALLDLG_SETUP_CANT_CONTINUE");//"These problems need to be resolved before ~YOURCOMPANY~ setup can continue.";
			CLocalStr.SubstituteStrByIndex(ref AddOnStr, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
			ComposedMessage.Append(AddOnStr);
			SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this, ComposedMessage.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
		}

		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CReadyToInstallDlg));
			this.btnDetails = new System.Windows.Forms.Button();
			this.lblImportant = new System.Windows.Forms.Label();
			this.lblMess1 = new System.Windows.Forms.Label();
			this.lblMess2 = new System.Windows.Forms.Label();
			this.lblMess3 = new System.Windows.Forms.Label();
			this.lblMess4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnDetails
			// 
			resources.ApplyResources(this.btnDetails, "btnDetails");
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
			// 
			// lblImportant
			// 
			this.lblImportant.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblImportant, "lblImportant");
			this.lblImportant.Name = "lblImportant";
			// 
			// lblMess1
			// 
			this.lblMess1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblMess1, "lblMess1");
			this.lblMess1.Name = "lblMess1";
			// 
			// lblMess2
			// 
			this.lblMess2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblMess2, "lblMess2");
			this.lblMess2.Name = "lblMess2";
			// 
			// lblMess3
			// 
			this.lblMess3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblMess3, "lblMess3");
			this.lblMess3.Name = "lblMess3";
			// 
			// lblMess4
			// 
			this.lblMess4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblMess4, "lblMess4");
			this.lblMess4.Name = "lblMess4";
			// 
			// CReadyToInstallDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lblMess4);
			this.Controls.Add(this.lblMess3);
			this.Controls.Add(this.lblMess2);
			this.Controls.Add(this.lblMess1);
			this.Controls.Add(this.lblImportant);
			this.Controls.Add(this.btnDetails);
			this.Name = "CReadyToInstallDlg";
			this.Load += new System.EventHandler(this.CReadyToInstallDlg_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CReadyToInstallDlg_Layout);
			this.Controls.SetChildIndex(this.btnDetails, 0);
			this.Controls.SetChildIndex(this.lblImportant, 0);
			this.Controls.SetChildIndex(this.lblMess1, 0);
			this.Controls.SetChildIndex(this.lblMess2, 0);
			this.Controls.SetChildIndex(this.lblMess3, 0);
			this.Controls.SetChildIndex(this.lblMess4, 0);
			this.ResumeLayout(false);

		}
		#endregion
	} // class
} // NameSpace
