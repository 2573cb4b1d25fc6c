/*
 * Shows the result of three setup prerequisite checks (operating system, administrator rights and
 * Windows Installer version), each with a pass or fail image. It can also launch a bundled Windows
 * Installer package when the installer check fails. The constructor stores results computed by the
 * caller and has LoadDlgInfo fill the text boxes and images. Several steps read a RunOnce value
 * named "SetupExe" under HKLM, which the install button writes before launching the package so
 * that Setup.exe runs again after a reboot. Every path of the click handler sets DialogResult to
 * Retry, and every failure path deletes that RunOnce value again and shows a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;

using SetupNS;
using BackgroundWinNS;
using BaseDlgNS;
using LocalStrNS;
using GeneralUtilsNS;
using Microsoft.Win32;

namespace MinRequirementsDlgNS 
{
	public class CMinRequirementsDlg : CBaseDlg
	{
		private System.ComponentModel.IContainer components;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMinRequirementsDlg));
			this.btnExit = new System.Windows.Forms.Button();
			this.ilDlgImages = new System.Windows.Forms.ImageList(this.components);
			this.grbOS = new System.Windows.Forms.GroupBox();
			this.rtbOSLst = new System.Windows.Forms.RichTextBox();
			this.pbOS = new System.Windows.Forms.PictureBox();
			this.grbAdmin = new System.Windows.Forms.GroupBox();
			this.pbAdmin = new System.Windows.Forms.PictureBox();
			this.rtbAdminPriv = new System.Windows.Forms.RichTextBox();
			this.grbWIS = new System.Windows.Forms.GroupBox();
			this.btnInstallWIS = new System.Windows.Forms.Button();
			this.rtbWISInfo = new System.Windows.Forms.RichTextBox();
			this.pbWIS = new System.Windows.Forms.PictureBox();
			this.grbOS.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbOS)).BeginInit();
			this.grbAdmin.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbAdmin)).BeginInit();
			this.grbWIS.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbWIS)).BeginInit();
			this.SuspendLayout();
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.Name = "btnExit";
			this.btnExit.UseVisualStyleBackColor = true;
			// 
			// ilDlgImages
			// 
			this.ilDlgImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDlgImages.ImageStream")));
			this.ilDlgImages.TransparentColor = System.Drawing.Color.Fuchsia;
			this.ilDlgImages.Images.SetKeyName(0, "check3t.bmp");
			this.ilDlgImages.Images.SetKeyName(1, "x3t.bmp");
			// 
			// grbOS
			// 
			this.grbOS.Controls.Add(this.rtbOSLst);
			this.grbOS.Controls.Add(this.pbOS);
			this.grbOS.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grbOS, "grbOS");
			this.grbOS.Name = "grbOS";
			this.grbOS.TabStop = false;
			// 
			// rtbOSLst
			// 
			this.rtbOSLst.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.rtbOSLst, "rtbOSLst");
			this.rtbOSLst.Name = "rtbOSLst";
			this.rtbOSLst.ReadOnly = true;
			// 
			// pbOS
			// 
			resources.ApplyResources(this.pbOS, "pbOS");
			this.pbOS.Name = "pbOS";
			this.pbOS.TabStop = false;
			// 
			// grbAdmin
			// 
			this.grbAdmin.Controls.Add(this.pbAdmin);
			this.grbAdmin.Controls.Add(this.rtbAdminPriv);
			this.grbAdmin.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grbAdmin, "grbAdmin");
			this.grbAdmin.Name = "grbAdmin";
			this.grbAdmin.TabStop = false;
			// 
			// pbAdmin
			// 
			resources.ApplyResources(this.pbAdmin, "pbAdmin");
			this.pbAdmin.Name = "pbAdmin";
			this.pbAdmin.TabStop = false;
			// 
			// rtbAdminPriv
			// 
			this.rtbAdminPriv.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.rtbAdminPriv, "rtbAdminPriv");
			this.rtbAdminPriv.Name = "rtbAdminPriv";
			this.rtbAdminPriv.ReadOnly = true;
			this.rtbAdminPriv.TabStop = false;
			// 
			// grbWIS
			// 
			this.grbWIS.Controls.Add(this.btnInstallWIS);
			this.grbWIS.Controls.Add(this.rtbWISInfo);
			this.grbWIS.Controls.Add(this.pbWIS);
			this.grbWIS.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.grbWIS, "grbWIS");
			this.grbWIS.Name = "grbWIS";
			this.grbWIS.TabStop = false;
			// 
			// btnInstallWIS
			// 
			resources.ApplyResources(this.btnInstallWIS, "btnInstallWIS");
			this.btnInstallWIS.Name = "btnInstallWIS";
			this.btnInstallWIS.UseVisualStyleBackColor = true;
			this.btnInstallWIS.Click += new System.EventHandler(this.btnInstallWIS_Click);
			// 
			// rtbWISInfo
			// 
			this.rtbWISInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.rtbWISInfo, "rtbWISInfo");
			this.rtbWISInfo.Name = "rtbWISInfo";
			this.rtbWISInfo.ReadOnly = true;
			this.rtbWISInfo.TabStop = false;
			// 
			// pbWIS
			// 
			resources.ApplyResources(this.pbWIS, "pbWIS");
			this.pbWIS.Name = "pbWIS";
			this.pbWIS.TabStop = false;
			// 
			// CMinRequirementsDlg
			// 
			this.AcceptButton = null;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.grbWIS);
			this.Controls.Add(this.grbOS);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.grbAdmin);
			this.Name = "CMinRequirementsDlg";
			this.ShowInTaskbar = true;
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CMinRequirementsDlg_Layout);
			this.VisibleChanged += new System.EventHandler(this.CMinRequirementsDlg_VisibleChanged);
			this.Controls.SetChildIndex(this.grbAdmin, 0);
			this.Controls.SetChildIndex(this.btnExit, 0);
			this.Controls.SetChildIndex(this.grbOS, 0);
			this.Controls.SetChildIndex(this.grbWIS, 0);
			this.grbOS.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbOS)).EndInit();
			this.grbAdmin.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbAdmin)).EndInit();
			this.grbWIS.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbWIS)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Form Data

		/// <summary>
		/// Window class and title passed to CGenUtils.WaitForMSISetupExit, which uses them to track
		/// the running installer.
		/// </summary>
		private const string WIS_CLASSNAME = "UpdateShutDownWindowClass";
		private const string WIS_WINDOWNAME = "Install Window";

		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.ImageList ilDlgImages;
		private System.Windows.Forms.GroupBox grbOS;
		private System.Windows.Forms.RichTextBox rtbOSLst;
		private System.Windows.Forms.PictureBox pbOS;
		private System.Windows.Forms.GroupBox grbAdmin;
		private System.Windows.Forms.PictureBox pbAdmin;
		private System.Windows.Forms.RichTextBox rtbAdminPriv;
		private System.Windows.Forms.GroupBox grbWIS;
		private System.Windows.Forms.RichTextBox rtbWISInfo;
		private System.Windows.Forms.PictureBox pbWIS;
		private System.Windows.Forms.Button btnInstallWIS;

		private string m_SetupFolder = string.Empty;
		/// <summary>
		/// Joined to m_SetupFolder with no separator added, and only then passed through
		/// CGenUtils.FixPath.
		/// </summary>
		private string DEF_WIS_SUBFOLDER = "WIS";

		/// <summary>
		/// Check results come from the caller; this dialog only displays them and never recomputes
		/// them.
		/// </summary>
		private bool m_OSIsOk;
		private bool m_AdminIsOk;
		private bool m_WISIsOk;

		/// <summary>
		/// Drives the OS text box; an empty collection is shown as "no minimum OS" with a check
		/// image.
		/// </summary>
		private CAllowedVersionsCollection m_AllowedOsLst;
		private CAllowedVersion m_AllowedWISVer;
		#endregion
	 
		#region Standard Methods
		//=====================
		public CMinRequirementsDlg(
			bool OSIsOk, 
			bool AdminIsOk, 
			bool WISIsOk,
			ref CAllowedVersionsCollection AllowedOsLst,
			ref CAllowedVersion AllowedWISVer,
			string SetupFolder)
		//=====================
		{
			// Must run first, because LoadDlgInfo and the label code below write to the controls
			// it creates.
			InitializeComponent();

			m_OSIsOk = OSIsOk;
			m_AdminIsOk = AdminIsOk;
			m_WISIsOk = WISIsOk;

			m_AllowedOsLst = AllowedOsLst;
			m_AllowedWISVer = AllowedWISVer;
			m_SetupFolder = SetupFolder;

			LoadDlgInfo();

			WindowTitle = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_TITLE");

			string osLabel = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_RECOMMENDED_OS_LIST");
			// When the OS check is enforced, the group title changes from a recommended list to a
			// minimum list.
			if (SetupInit.EnforceOSCheck)
				osLabel = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_MINIMUM_OS_LIST");

			string exitLabel = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_BTNLABEL_EXIT");
			// Exit becomes OK only when the OS check is not enforced and the OS is the only failed
			// check.
			if (!SetupInit.EnforceOSCheck && (!m_OSIsOk) && m_AdminIsOk && m_WISIsOk)
				exitLabel = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_BTNLABEL_OK");

			// is this the second, RunOnce call, after rebooting from a new WIS install?
			bool RebootRequired = CGenUtils.RegValExists(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
			// A pending RunOnce value means this run follows an installer reboot, so the reboot
			// message is shown instead of the normal instructions.
			if (RebootRequired)
				InstructionsRtb.Text = this.GetInstructionsMessage(true);
			else
				InstructionsRtb.Text = this.GetInstructionsMessage(false);

			this.grbOS.Text = osLabel;
			this.btnExit.Text = exitLabel;

			this.LastControl = this.grbWIS;

			SetInstructionsVertAlign();


			// The base dialog's wizard buttons are hidden, so btnExit (DialogResult Cancel) and
			// the install button are the only ways out.
			this.CancelBtn.Visible = false;
			this.NextBtn.Visible = false;
			this.BackBtn.Visible = false;

			this.ActiveControl = this.btnExit;
			// btnInstallWIS.Enabled was already decided by LoadDlgInfo, so focus only moves to the
			// install button when an install is actually allowed.
			if (!m_WISIsOk && this.btnInstallWIS.Enabled)
				this.ActiveControl = this.btnInstallWIS;
			this.ActiveControl.Focus();

			this.Activate();

		} // method

		//===================
		private void LoadDlgInfo()
		//===================
		{
			// load OS
			rtbOSLst.SelectionTabs = new int[] { 125, 200 };

			// Each row is name, tab, service-pack label, tab, version, aligned by the tab stops at
			// 125 and 200. For example, SPMajor 2 and SPMinor 1 give "2.1", SPMajor 2 and SPMinor
			// 0 give "2", and SPMajor 0 shows the "none" text whatever SPMinor is.
			if (m_AllowedOsLst.Count > 0)
			{
				foreach (CAllowedVersion aOS in m_AllowedOsLst)
				{
					rtbOSLst.AppendText(aOS.Name);
					rtbOSLst.AppendText("\t");
					rtbOSLst.AppendText(CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_SERVICEPACK"));
					rtbOSLst.AppendText("\t");
					if (aOS.SPMajor == 0)
						rtbOSLst.AppendText(CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_NONE"));
					else
					{
						rtbOSLst.AppendText(aOS.SPMajor.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
						if (aOS.SPMinor != 0)
						{
							rtbOSLst.AppendText(".");
							rtbOSLst.AppendText(aOS.SPMinor.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
						}
					} // else
					rtbOSLst.AppendText(Environment.NewLine);
				} // foreach

				// Image index 0 is the check bitmap and index 1 is the cross, following the key
				// names set in InitializeComponent.
				if (m_OSIsOk)
					pbOS.Image = ilDlgImages.Images[0]; 
				else
					pbOS.Image = ilDlgImages.Images[1]; 
			}  // if someone set the min OS versions
			else
			{
				// With no OS list, the check image is shown even when m_OSIsOk is false.
				rtbOSLst.AppendText(CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_NO_MIN_OS_REQUIRED"));
				pbOS.Image = ilDlgImages.Images[0]; 
			} // else no min OS
			// Trim removes the newline left after the last row.
			rtbOSLst.Text = rtbOSLst.Text.Trim();
			pbOS.Refresh();

			// load Admin
			rtbAdminPriv.Text = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_ADMIN_REQUIRED");
			if (m_AdminIsOk)
				pbAdmin.Image = ilDlgImages.Images[0]; 
			else
				pbAdmin.Image = ilDlgImages.Images[1]; 
			pbAdmin.Refresh();

			// load WIS
			string WISInstMessage;
			WISInstMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_WIS_WRONG_VERSION");
			// Built as Major.Minor, so a value of 3 and 1 becomes "3.1", which then replaces the
			// first placeholder in the message.
			string strVersion = 
				m_AllowedWISVer.Major.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + "." + 
				m_AllowedWISVer.Minor.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);

			CLocalStr.SubstituteStrByIndex(ref WISInstMessage, "DONOTTRANSLATETHISTEXT", strVersion, 1);

			rtbWISInfo.Text = WISInstMessage;

			if (m_WISIsOk)
			{
				pbWIS.Image = ilDlgImages.Images[0]; 
				this.btnInstallWIS.Enabled = false;
			}
			else
			{
				// if this is the second, RunOnce call, after rebooting from a new WIS install,
				//  then don't allow them to try to install another WIS
				pbWIS.Image = ilDlgImages.Images[1]; 

				// is this the second, RunOnce call, after rebooting from a new WIS install?
				bool RebootRequired = CGenUtils.RegValExists(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
				// Install is offered only when the installer check failed, no post-reboot RunOnce
				// value is pending, and the user has admin rights.
				if (!RebootRequired && m_AdminIsOk)
					btnInstallWIS.Enabled = true;
				else
					btnInstallWIS.Enabled = false;
			}
			pbWIS.Refresh();
		} // method 

		//=================================
		private string GenerateWISFilespec()
		//=================================
		{
			// Stays empty when the WIS folder is missing or holds no match; the click handler
			// treats empty as file-not-found.
			string Filespec = string.Empty;
			DirectoryInfo DirInfo = new DirectoryInfo(
				CGenUtils.FixPath(m_SetupFolder + DEF_WIS_SUBFOLDER));

			if (DirInfo.Exists)
			{
				// If several files match, whichever one GetFiles returns first is used.
				FileInfo[] WisFiles = DirInfo.GetFiles("windowsinstaller*.exe");
				if (WisFiles.Length > 0)
					Filespec = WisFiles[0].FullName;
			} // if folder exists

			return Filespec;
		} // method

		//=================================================
		private string GetInstructionsMessage(bool RebootRequired)
		//=================================================
		{
			string WISInstMessage = string.Empty;
			if (!RebootRequired)
			{
				WISInstMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_INSTRUCTIONS");
				// When the OS check is enforced, a cannot-continue sentence with the product name
				// substituted is placed before the instructions.
				if (SetupInit.EnforceOSCheck)
				{
					WISInstMessage = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE") + " " + CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_INSTRUCTIONS");
					CLocalStr.SubstituteStrByIndex(ref WISInstMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
				} // if OS check must pass
			} // if we didn't just reboot       
			else
			{
				// After a reboot the message always includes the cannot-continue sentence, even
				// when the OS check is not enforced.
				WISInstMessage = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE") + " " + CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_WIS_SUCCESS_REBOOT_REQUIRED");
				CLocalStr.SubstituteStrByIndex(ref WISInstMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
			} // else we did just reboot       

			return WISInstMessage;
		} // method

		//==================================================
		private void btnInstallWIS_Click(object sender, EventArgs e)
		//==================================================
		{
			string WISFile = string.Empty;
			string errMessage = string.Empty;

			WISFile = GenerateWISFilespec();
			if (WISFile.Length > 0)
			{
				// Launch
				this.Visible = false;
				// make note that we need to process the second stage after the next boot
				CGenUtils.SetRegSTR(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe", CGenUtils.GetRootFolder() + "Setup.exe");

				// The RunOnce value is written just above, before launch, which is why every
				// failure branch below deletes it again.
				ProcessStartInfo StartInfo = new ProcessStartInfo(WISFile);
				// Asks the installer package to give a 10 second warning before it restarts.
				StartInfo.Arguments = "/warnrestart:10"; // 10 seconds

				Process LaunchedProcess = new Process();
				LaunchedProcess.StartInfo = StartInfo;
				try 
				{
					LaunchedProcess.Start();
				}
				catch 
				{
					// The launch failed before any wait, so the RunOnce value set above is removed
					// on this path.
					this.DialogResult = DialogResult.Retry;
					CGenUtils.DeleteRegVal(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
					errMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_BAD_DOTNET_INSTALL") + 
						Environment.NewLine + WISFile + Environment.NewLine + 
						CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
					CLocalStr.SubstituteStrByIndex(ref errMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
					MessageBox.Show(this, errMessage, 
						CStartup.AppProductName, MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, CStartup.MessBoxOptions);
					return;
				} // try
				
				// wait for the install to rreaaally finish. MSI returns too early
				// returned value will be one of the following
				//     0,	WAIT_OBJECT_0, handle was signaled; process actually exited (unlikely for windows setup)
				//  3010, ERROR_SUCCESS_REBOOT_REQUIRED : found window and it disappeared 
				//  1602, msi user cancel, either by hitting cancel on one of the setup dlgs or after a time out period
				//        also would be raised if user clicks cancel after they've already attempted install and canceled reboot
				//  1603, msi fatal error during setup
				//  other, not sure what this would mean, since those are the only docunmented errors returned (except 0)
				int waitResult = CGenUtils.WaitForMSISetupExit(WIS_CLASSNAME, WIS_WINDOWNAME);

				// Results 0 and 3010 keep the RunOnce value, so Setup.exe starts again after the
				// next boot.
				if (waitResult == 0)
				{
					this.DialogResult = DialogResult.Retry;
					return;
				} // if everything looked ok
				else if (waitResult == 3010)
				{
					this.DialogResult = DialogResult.Retry;
					return; // reboot required
				}
				else if (waitResult == 1602 || waitResult == 1603)
				{
					// Result 1602 means cancel and 1603 means fatal error; both show the same
					// cancelled message.
					this.DialogResult = DialogResult.Retry;
					CGenUtils.DeleteRegVal(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");

					errMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_WIS_CANCELLED") + Environment.NewLine + 
						CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
					CLocalStr.SubstituteStrByIndex(ref errMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
					MessageBox.Show(this, errMessage, 
						CStartup.AppProductName, MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, CStartup.MessBoxOptions);
					return;
				} // if user cancels
				else
				{
					this.DialogResult = DialogResult.Retry;
					CGenUtils.DeleteRegVal(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
					// Any other result is appended straight after the cannot-continue text with no
					// separator between them.
					errMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_WIS_GENERIC_ERROR") + Environment.NewLine +
						CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE") + waitResult.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
					CLocalStr.SubstituteStrByIndex(ref errMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
					MessageBox.Show(this, errMessage, 
						CStartup.AppProductName, MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, CStartup.MessBoxOptions);

					return;
				} // else
			
			} // if found file
			else
			{
				// No installer file was found, so the RunOnce value is removed and no install is
				// attempted.
				this.DialogResult = DialogResult.Retry;
				CGenUtils.DeleteRegVal(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
				errMessage = CLocalStr.GetRCStr("CMINREQUIREMENTSDLG_WIS_FILE_NOT_EXIST")
					+ Environment.NewLine + CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
				CLocalStr.SubstituteStrByIndex(ref errMessage, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
				MessageBox.Show(this, errMessage, 
					CStartup.AppProductName, MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, CStartup.MessBoxOptions);
				return;
			} // else didn't find file
		} // method

		//=======================================
		private void CMinRequirementsDlg_Layout(
			object sender, 
			System.Windows.Forms.LayoutEventArgs e)
		//=======================================
		{
			this.SuspendLayout();

			SetFormLayout();

			// adjust to account for variable height instructions list
			this.Height = grbWIS.Bottom + (int)(3.5f*btnExit.Height);
			btnExit.Top = this.grbWIS.Bottom + (int)(0.75f*btnExit.Height);
			btnExit.Left = (int)((this.Width/2f) - (btnExit.Width/2f));

			// Re-centering comes after the height change, so the form is positioned using its new
			// size.
			ReCenterForm();

			this.ResumeLayout(true);
		} // method

		//=======================================
		private void CMinRequirementsDlg_VisibleChanged(object sender, System.EventArgs e)
		//=======================================
		{
			Form frmSender = sender as Form;
			// Re-evaluated on every show, because the click handler hides the form before writing
			// the RunOnce value.
			if (frmSender.Visible)
			{
				// is this the second, RunOnce call, after rebooting from a new WIS install?
				bool RebootRequired = CGenUtils.RegValExists(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
				// A pending RunOnce value marks the installer check as failed, locks the install
				// button and moves focus to Exit.
				if (RebootRequired)
				{
					pbWIS.Image = ilDlgImages.Images[1]; 
					this.btnInstallWIS.Enabled = false;
					this.ActiveControl = this.btnExit;
					btnExit.Focus();
					this.InstructionsRtb.Text = GetInstructionsMessage(true);
				}
				else
					this.InstructionsRtb.Text = GetInstructionsMessage(false);
			}
		} // method

		#endregion
	} // class
} // namespace
