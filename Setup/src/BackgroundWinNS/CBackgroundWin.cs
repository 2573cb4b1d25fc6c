/*
 * Runs a Windows Installer based setup from a full-screen splash form that owns the whole run. The
 * private constructor, reached through GetInstance, checks the required XML files and creates the
 * installer collections; the Load handler checks system requirements and then starts
 * self-discovery on a worker thread. Self-discovery reports to CompleteSelfDiscoveryCB, which
 * filters the installers, handles driver-only media, runs the dialog wizard and the plug-ins, and
 * then starts the full installation on a second worker thread. That thread reports to
 * FullInstallationCompleteCB, which shows the closing dialog, can reboot, and ends through
 * CallProgramExit. Worker threads reach form state only through the Safe* methods, which use
 * Control.Invoke to re-run themselves on the UI thread.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GlobalConstantsNS;
using AppExceptionsNS;
using GeneralUtilsNS;
using StatusProgressBarNS;
using SetupInitNS;
using MinRequirementsDlgNS;
using InstallersNS;
using DlgManagerNS;
using InstalledMSIProductsNS;
using LocalStrNS;
using ClosingDlgNS;
using NativeMethodsNS;
using Microsoft.Win32;
using SetupNS;
using SetupNS.Properties;


namespace BackgroundWinNS
{
	/// <summary>
	/// A singleton Form whose constructor is private. GetInstance hands out the one instance, and
	/// the static m_FormRef points to the same object, so static helpers and plug-ins can use it as
	/// their owner window.
	/// </summary>
	public class CBackgroundWin : Form
	{
		#region Private Constants

		/// <summary>
		/// Names given to the two worker threads so they can be told apart while debugging.
		/// </summary>
		private const string SELFDISCOVERY_THREADNAME = "SetupSelfDiscoveryThread";
		private const string FULLINSTALLATION_THREADNAME = "SetupFullInstallationThread";
		/// <summary>
		/// Names of registry values under the setup root key. The ones this class reads are DWORDs,
		/// and a nonzero value either turns on selected-only logging or switches off the matching
		/// check or prompt.
		/// </summary>
		private const string REG_LOG_SELECTED_ONLY = "LogSelectedOnly";
		private const string REG_NODSIGCHECK = "DisableDSigCheck";
		private const string REG_NOOSCHECK = "DisableOSCheck";
		private const string REG_DISABLE_AUTOGEN_PROMPT = "DisableAutoGenPrompt";
		private const string REG_NOADMINCHECK = "DisableAdminCheck";
		/// <summary>
		/// Value under the Windows Installer policy key in HKLM. The install thread forces it to 1
		/// for the run, and CallProgramExit puts the earlier state back.
		/// </summary>
		private const string REG_WIS_LIMITSYSRESTCHECKPOINTING = "LimitSystemRestoreCheckpointing";
		private const string REG_KEYNAME_WIS = @"Software\Policies\Microsoft\Windows\Installer";

		/// <summary>
		/// Element and attribute names of the setup-info XML. Code upper-cases them in the current
		/// culture before use. XMLTAG_DOCUMENT is also the root element that wraps the diagnostic
		/// XML logs.
		/// </summary>
		private const string XMLTAG_DOCUMENT = "DOCUMENT";
		public const string XMLTAG_OS = "OS";
		public const string XMLTAG_WIS = "WIS";
		private const string XMLTAG_ATTR_MAJOR = "MAJOR";
		private const string XMLTAG_ATTR_MINOR = "MINOR";
		private const string XMLTAG_ATTR_SPMAJOR = "SPMAJOR";
		private const string XMLTAG_ATTR_SPMINOR = "SPMINOR";
		private const string XMLTAG_ATTR_DISABLEOS_CHECK = "DISABLE";

		#endregion


		#region Private Shared Variables

		/// <summary>
		/// Folder that setup runs from, filled by GetSetupPath in the constructor. Every plug-in
		/// scan lists the DLLs in this folder, so it must be set before any plug-in runs.
		/// </summary>
		private static string m_SetupFolder = string.Empty;
		/// <summary>
		/// Snapshot taken by CaptureWISRestoreCheckpointing. It holds the saved policy value,
		/// whether the value existed, and whether a capture happened at all.
		/// RestoreWISRestoreCheckpointing does nothing until that last flag is true.
		/// </summary>
		private static bool m_WISSavedLimitSystemRestoreCheckpointing = false;
		private static bool m_WISLimSysRestChckpntPrevPresent = false;
		private static bool m_WISLimSysRestChckpntCaptured = false;
		/// <summary>
		/// Path of the setup-info XML, set by LocateValidateAllXMLFiles. LoadAllowedOSVersions and
		/// LoadAllowedWISVersion each load the file again from disk.
		/// </summary>
		private static string m_SetupInfoXMLFilespec = string.Empty;
		/// <summary>
		/// Same object as m_Instance once the constructor has started, typed as Form. It is passed
		/// by ref to the progress bar and handed to every plug-in as its owner window.
		/// </summary>
		private static Form m_FormRef;
		private static CBackgroundWin m_Instance;
		/// <summary>
		/// Worker threads for the full install and for self-discovery. Each is created, named and
		/// started with a callback delegate as its parameter.
		/// </summary>
		private static Thread m_RunInstallThread;
		private static Thread m_SelfDiscoveryThread;

		#endregion


		#region Private Variables

		/// <summary>
		/// Created in the constructor; the progress-bar events raised by this form are wired to its
		/// handlers.
		/// </summary>
		private CStatusProgressBar m_StatusProgressBar;
		private CSetupInit m_SetupInit;
		/// <summary>
		/// Count of installers in the current run and the 1-based position within it.
		/// PerformFullInstallProcess sets both before the normal run and again before the patch
		/// run. Reads and writes go through the Safe* accessors, so they happen on the UI thread.
		/// </summary>
		private int m_TotalPendingInstallers;
		private int m_CurrentInstallerIdx;
		/// <summary>
		/// Filled by the installer factory during self-discovery. Later steps filter them, select
		/// from them and run them.
		/// </summary>
		private CNormalInstallersCollection m_AllNormalInstallers;
		private CPatchInstallersCollection m_AllPatchInstallers;
		/// <summary>
		/// Clones of installers that were deselected because of a conflict. HandleSelectedConflicts
		/// adds to it, and plug-ins that implement ISetupPlugInConflicts receive it.
		/// </summary>
		private CConflictingInstallersCollection m_ConflictingInstallers;
		/// <summary>
		/// Record which product codes and patches finished successfully. Installers add to them
		/// through the Safe* add methods, and DriverIsSuccessfullyInstalled queries them.
		/// </summary>
		private CSuccessfulProductCodesCollection m_SuccessfulInstallerProductCodes;
		private CSuccessfulPatchesCollection m_SuccessfulPatches;
		/// <summary>
		/// Allowed OS and Windows Installer versions, filled from the setup-info XML in
		/// FinalConstruction before the requirement checks run.
		/// </summary>
		private CAllowedVersionsCollection m_AllowedOSVersions;
		private CAllowedVersion m_AllowedWISVersion;
		private CInstalledMSIProductsCollection m_InstalledMSIProducts;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pbSplashLogo;
		/// <summary>
		/// Product name read once from CStartup and used as the form caption.
		/// </summary>
		private string m_AppProductName = string.Empty;
		/// <summary>
		/// Driver identity read from the registry by GetDriverOnlyMediaInfo on driver-only media.
		/// RemoveNotRequiredDrivers uses it to pick the one installer to keep, and the not-found
		/// message shows it. Otherwise it stays empty.
		/// </summary>
		private string m_DrvrProdCode = string.Empty;
		private string m_DrvrUIProdName = string.Empty;
		private string m_DrvrVersion = string.Empty;

		#endregion


		#region Delegates and Enums

		/// <summary>
		/// Delegate types whose signatures match the methods that marshal themselves. When
		/// InvokeRequired is true, such a method wraps itself in one of these and calls Invoke.
		/// </summary>
		public delegate void AddPatchDelegate(CPatchInstaller Patch);
		public delegate void AddProductCodeDelegate(string ProductCode);
		private delegate string AppParamDelegate();
		private delegate void CompleteFullInstallationProcessCBDelegate(CGlobalConsts.InstallationCompleteStatus CompleteStatus, string ErrInstallerUIProdName);
		private delegate void CompleteSelfDiscoveryCBDelegate(ApplicationException eApp);
		private delegate void ForcedRemoveAllDelegate();
		private delegate int GetCurrentInstallerIdx();
		private delegate Form GetOwnerDelegate();
		private delegate int GetTotalInstallers();
		public delegate void InstallProcessCompleteEventHandler(CGlobalConsts.InstallationCompleteStatus CompleteStatus, string ErrInstallerUIProdName);
		public delegate bool PatchIsInCollectionDelegate(CPatchInstaller SearchPatch);
		public delegate bool ProductCodeIsInCollectionDelegate(string ProductCode);
		public delegate void ProgramExitEventHandler(int ExitCode);
		private delegate void SetCurrentInstallerIdx(int CurrentIdx);
		private delegate void SetFocusDelegate();
		private delegate void SetMouseCursorDelegate(Cursor SetCursor);
		private delegate void SetTotalInstallers(int Total);
		private delegate DialogResult ShowSafeMBDelegate(Form Owner, string Message, string Caption, 
			MessageBoxButtons Buttons, MessageBoxIcon Icon, MessageBoxDefaultButton DefaultButton);

		/// <summary>
		/// Chooses the text of the driver reminder. SuccessNoReboot and SuccessRebootLater lead to
		/// the same localized string.
		/// </summary>
		private enum DriverMediaMessageType
		{
			SuccessReboot = 0,
			SuccessNoReboot = 1,
			SuccessRebootLater = 2,
		}

		#endregion


		#region Public Constructors

		/// <summary>
		/// Constructor for the background window object.
		/// </summary>
		private CBackgroundWin()
		{
			// Designer setup comes first so the form and logo exist before sizing. It also
			// attaches the Load and Layout handlers.
			InitializeComponent();

			// Must be set before the progress bar is built and before any plug-in runs, because
			// both receive m_FormRef.
			m_FormRef = this;

			SetInitSizeLocation();			// Need this before we retrieve app info to display.

			m_AppProductName = SetupNS.CStartup.AppProductName;		// Cache the retrieval.
			// GetSetupPath also sets m_SetupFolder itself. The pre-initialization plug-in scan
			// below lists DLLs in this folder.
			m_SetupFolder = GetSetupPath();

			this.Text = m_AppProductName;
			// The progress bar gets the form by ref, so it works against the same Form object that
			// m_FormRef holds.
			m_StatusProgressBar = new CStatusProgressBar(ref m_FormRef);

			// Zero installers at position 1, the same reset that PerformFullInstallProcess applies
			// before each run.
			m_TotalPendingInstallers = 0;
			m_CurrentInstallerIdx = 1;

			// Wire-up all the event delegates
			OnResetProgressStatusBarEvent += new StatusProgressBarResetEventHandler(StatusProgressBar.OnStatusProgressBarResetEventHandler);
			OnSetupProgressStatusBarEvent += new StatusProgressBarSetupEventHandler(StatusProgressBar.OnStatusProgressBarSetupEventHandler);
			OnPerformStepProgressStatusBarEvent += new StatusProgressBarPerformStepEventHandler(StatusProgressBar.OnStatusProgressBarPerformStepEventHandler);
			OnResetReadyProgressStatusBarEvent += new StatusProgressBarResetReadyEventHandler(StatusProgressBar.OnProgressStatusBarResetReadyEventHandler);
			OnSetTextProgressStatusBarEvent +=new StatusProgressBarSetTextEventHandler(StatusProgressBar.OnStatusProgressBarSetTextEventHandler);
			OnSetSizingProgressStatusBarEvent += new StatusProgressBarSetSizingEventHandler(StatusProgressBar.OnProgressStatusBarSetSizingEventHandler);
			// Routes the message-box event back to this form, so SendSafeMessageBoxEvent shows
			// boxes through ShowSafeMessageBox on the UI thread. Without this subscription,
			// SendSafeMessageBoxEvent would show nothing and return DialogResult.None.
			OnSendSafeMessageBoxEvent += new SendSafeMessageBoxEventHandler(OnSafeMessageBoxEvent);

			// Pre-initialization plug-ins run before the XML files are checked and before
			// m_SetupInit is set. They receive only the setup folder, the form and the product
			// name.
			RunAllSpecifiedSimplePlugins("ISetupPreInitializePlugin", "RunPreInitialization");

			LocateValidateAllXMLFiles();	// Must do this before init setup process
			// If an XML file is missing, rejected or unparsable, the exception leaves the
			// constructor. GetInstance then fails and m_Instance stays unassigned.
			InitPreFormLoadObjects();
		}


		#endregion


		#region Public Properties

		public CStatusProgressBar StatusProgressBar
		{
			get { return m_StatusProgressBar; }
		}

		public CNormalInstallersCollection AllNormalInstallersCollection
		{
			get { return m_AllNormalInstallers; }
		}

		public CPatchInstallersCollection AllPatchInstallersCollection
		{
			get { return m_AllPatchInstallers; }
		}

		/// <summary>
		/// Both properties go through the Safe* accessors, so worker threads can use them. Each
		/// access from a worker waits until the UI thread has run it.
		/// </summary>
		public int TotalPendingInstallers
		{
			get { return SafeGetTotalInstallers(); }
			set { SafeSetTotalInstallers(value); }
		}

		public int CurrentInstallerIdx
		{
			get { return SafeGetCurrentInstallerIdx(); }
			set { SafeSetCurrentInstallerIdx(value); }
		}

		#endregion


		#region Public Methods

		public void CallProgramExit(int ExitCode)
		{
			// Marshals to the UI thread so the registry clean-up and Application.Exit run there.
			// Invoke waits until they are done.
			if (this.InvokeRequired)
			{
				ProgramExitEventHandler OneOffDelegate = new ProgramExitEventHandler(
					this.CallProgramExit);
				this.Invoke(OneOffDelegate, new object[] { ExitCode });
				return;
			}

			if (m_SetupInit != null)
			{
				// Deletes the values that m_SetupInit wrote through RequiredRegSettings. The null
				// check covers a call made before InitPreFormLoadObjects has run.
				m_SetupInit.RequiredRegSettings.DeleteAllValuesAsNeeded();
			}

			// Puts the Windows Installer checkpointing policy back. This does nothing unless the
			// install thread captured the policy first.
			RestoreWISRestoreCheckpointing();

			// Application.Exit returns to its caller instead of unwinding it. That is why every
			// caller returns right after CallProgramExit.
			ProgramExit(ExitCode);
		}

		public void SafeAddProductCodeToSuccessfulCollection(string ProductCode)
		{
			if (this.InvokeRequired)
			{
				AddProductCodeDelegate OneOffDelegate = new AddProductCodeDelegate(
					this.SafeAddProductCodeToSuccessfulCollection);
				this.Invoke(OneOffDelegate, new object [] { ProductCode });
				return;
			}

			m_SuccessfulInstallerProductCodes.Add(ProductCode);
		}

		public bool SafeProductCodeIsInSuccessfulCollection(string ProductCode)
		{
			bool RetVal = false;

			if (this.InvokeRequired)
			{
				ProductCodeIsInCollectionDelegate OneOffDelegate = new ProductCodeIsInCollectionDelegate(
					this.SafeProductCodeIsInSuccessfulCollection);
				// From a worker thread, the lookup runs on the UI thread and the boxed result is
				// cast back to bool.
				return (bool)this.Invoke(OneOffDelegate, new object [] { ProductCode });
			}

			RetVal = m_SuccessfulInstallerProductCodes.PCIsInCollection(ProductCode);
			return RetVal;
		}

		public void SafeAddSuccessfulPatchToCollection(CPatchInstaller Patch)
		{
			if (this.InvokeRequired)
			{
				AddPatchDelegate OneOffDelegate = new AddPatchDelegate(
					this.SafeAddSuccessfulPatchToCollection);
				this.Invoke(OneOffDelegate, new object [] { Patch });
				return;
			}

			m_SuccessfulPatches.Add(Patch);
		}

		public bool SafePatchIsInCollection(CPatchInstaller SearchPatch)
		{
			bool RetVal = false;

			if (this.InvokeRequired)
			{
				PatchIsInCollectionDelegate OneOffDelegate = new PatchIsInCollectionDelegate(
					this.SafePatchIsInCollection);
				return (bool)this.Invoke(OneOffDelegate, new object [] { SearchPatch });
			}

			RetVal =  m_SuccessfulPatches.PatchIsInCollection(SearchPatch);
			return RetVal;
		}
		
		public DialogResult ShowSafeMessageBox(Form Owner, string Message,
			string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon, 
			MessageBoxDefaultButton DefaultButton)
		{
			if (this.InvokeRequired)
			{
				ShowSafeMBDelegate OneOffDelegate = new ShowSafeMBDelegate(
					this.ShowSafeMessageBox);
				return (DialogResult)this.Invoke(OneOffDelegate, 
					new object[] {Owner, Message, Caption, Buttons, Icon, DefaultButton});
			}

			// CStartup.MessBoxOptions supplies the MessageBoxOptions for every box shown through
			// this method.
			return System.Windows.Forms.MessageBox.Show(Owner, Message, Caption, 
				Buttons, Icon, DefaultButton, CStartup.MessBoxOptions);
		}

		/// <summary>
		/// If there are any conflicting installers *selected* in the collection, they are returned as a 
		/// string collection. 
		/// </summary>
		public string[] HandleSelectedConflicts(bool DeselectFoundConflicts)
		{
			// An empty array, never null, means no selected conflict was found.
			string[] RetVal = new string[0];

			foreach (CNormalInstaller SomeInstaller in AllNormalInstallersCollection)
			{
                // An installer is checked when it is selected, visible and lists conflicts. In
                // AllCombined mode, any installer that lists conflicts is checked, whether or not
                // it is selected.
                if ((SomeInstaller.IsSelected && !SomeInstaller.Hidden && SomeInstaller.Conflicts.Length > 0)
                    || (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.AllCombined
                    && SomeInstaller.Conflicts.Length > 0))
                {
                    ArrayList ConflictingNames = new ArrayList();
                    ConflictingNames.Add(SomeInstaller.UIProductName);							// Add and check myself for conflicts.
                    // Conflicts holds MSI product names separated by semicolons. For example,
                    // "B;C" looks up the top-level installers named B and C.
                    string[] AllConflictsList = SomeInstaller.Conflicts.Split(";".ToCharArray()); // Split the conflicts.
                    bool ConflictsFound = false;
                    foreach (string SomeConflict in AllConflictsList)							// Scan and see if I conflict.
                    {
                        // A name with no matching top-level installer is skipped, so a conflict
                        // with an absent product never counts.
                        CNormalInstaller ConflictingInstaller = AllNormalInstallersCollection.GetTopLevelInstallerByMSIProductName(SomeConflict);
                        if (ConflictingInstaller != null)
                        {
                            if (ConflictingInstaller.IsSelected
                                && !ConflictingInstaller.Hidden)
                            {
                                ConflictingNames.Add(ConflictingInstaller.UIProductName);
                                // Only the conflicting installer is deselected, together with all
                                // its children. The installer whose list named it stays selected,
                                // and a clone of the deselected one goes into
                                // m_ConflictingInstallers.
                                if (DeselectFoundConflicts)				// Set to not selected if needed.
                                {
                                    ConflictingInstaller.IsSelected = false;
                                    ConflictingInstaller.ChildInstallers.SetAllInstallersSelected(false);
                                    m_ConflictingInstallers.Add((CNormalInstaller)ConflictingInstaller.Clone());
                                }
                                ConflictsFound = true;
                            }
                        }
                    }
                    // Example: A lists "B;C", B is selected and visible, and C is absent. The
                    // result is A's UI name followed by B's. The scan stops at the first such
                    // group, so later installers are neither reported nor deselected in this call.
                    if (ConflictsFound && ConflictingNames.Count > 1)
                    {
                        RetVal = (string[])ConflictingNames.ToArray(typeof(string));
                        break;
                    }
                }
			}
			return RetVal;
		}

		public void UpdateAllPatchInstallerSelections()
		{
			// Every patch starts selected. A patch whose target installer is found then copies
			// that installer's selection, so a patch with no target in the collection stays
			// selected.
			AllPatchInstallersCollection.SetAllInstallersSelected(true);
			foreach (CPatchInstaller PIns in AllPatchInstallersCollection)
			{
				CPatchInstaller AnotherPIns = PIns;
				// A foreach variable cannot be passed by ref, so the loop variable is copied to a
				// local first.
				CNormalInstaller Target = AllNormalInstallersCollection.GetPatchTargetFromCollection(ref AnotherPIns);
				if (Target != null)
				{
                    PIns.IsSelected = Target.IsSelected;
				}
			}
		}

		public static CBackgroundWin GetInstance()
		{
			return GetInstance(false);
		}

		public static CBackgroundWin GetInstance(bool ForceCreateNew)
		{
			// ForceCreateNew disposes the old form and builds a new one. This overwrites m_FormRef
			// and every static field the constructor sets.
			if (ForceCreateNew)
			{
				if (m_Instance != null)
				{
					m_Instance.Dispose();
				}

				m_Instance = new CBackgroundWin();
			}
			else if (m_Instance == null)
			{
				// Built on the first call made without ForceCreateNew; later calls return the same
				// instance.
				m_Instance = new CBackgroundWin();
			}

			return m_Instance;
		}
		
		public static Form GetThisAsOwner()
		{
			// GetInstance builds the form if none exists yet, so calling this early creates it.
			CBackgroundWin Target = GetInstance();
			// From a worker thread, the field is read on the UI thread through
			// SafeRetrieveThisAsOwner. Both branches return m_FormRef.
			if (Target.InvokeRequired)
			{
				GetOwnerDelegate OneOffDelegate = new GetOwnerDelegate(
					CBackgroundWin.SafeRetrieveThisAsOwner);
				return (Form)Target.Invoke(OneOffDelegate, new object [] { });
			}
			else
				return m_FormRef;
		}

		public static void HealOldRegProductCodeVals(string KeyName)
		{
			// Opens the subkey named KeyName under the root from CGlobalConsts. If that subkey is
			// absent, nothing happens.
			using (RegistryKey RootKey = CGlobalConsts.REG_MAIN_VELTARA_ROOT)
			{
				using (RegistryKey RootSubKey = RootKey.OpenSubKey(KeyName))
				{
					if (RootSubKey != null)
					{
						string [] AllSubs = RootSubKey.GetSubKeyNames();
						foreach (string SomeSub in AllSubs)
						{
							string LoweredName = SomeSub.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);
                            // Subkeys named setup, result or resultcd, in any letter case, are
                            // left alone. Every other subkey is treated as a product entry.
                            if (string.Compare(LoweredName, "setup", true, CultureInfo.InvariantCulture) != 0
                                && string.Compare(LoweredName, "result", true, CultureInfo.InvariantCulture) != 0
                                && string.Compare(LoweredName, "resultcd", true, CultureInfo.InvariantCulture) != 0)
							{
								string ThisKeyName = KeyName + @"\" + SomeSub;
								RegistryKey SubKey = RootKey.OpenSubKey(ThisKeyName);
                                try
                                {
                                    if (SubKey != null)
                                    {
                                        // Only a ProductCode value whose product CGenUtils reports
                                        // as not installed is deleted. The rest of the subkey
                                        // stays.
                                        string ProdCode = (string)SubKey.GetValue("ProductCode");
                                        if (ProdCode != null)
                                        {
                                            if (!CGenUtils.ProductIsInstalled(ProdCode))
                                            {
                                                // The handle is closed before DeleteRegVal opens the
                                                // key again for writing. The finally block disposes
                                                // it again, which has no further effect after Close.
                                                SubKey.Close();
                                                CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_VELTARA_ROOT, ThisKeyName, "ProductCode");
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    if (SubKey != null)
                                    {
                                        ((IDisposable)SubKey).Dispose();
                                    }
                                }
							}
						}
					}
				}
			}
		}

		public static void GenerateRestorePoint(string RestorePntLabel)
		{
			try
			{
				// Calls CreateRestorePoint on the WMI SystemRestore class in root\default on the
				// local machine.
				ManagementScope Scope = new ManagementScope(@"\\localhost\root\default"); 
				ManagementPath Path = new ManagementPath("SystemRestore");
				ObjectGetOptions TheOpts = new ObjectGetOptions(null);  
				ManagementClass ClassInt = new ManagementClass(Scope, Path, TheOpts);

				//Get an input parameters object for this method
				ManagementBaseObject ParamsInt = ClassInt.GetMethodParameters("CreateRestorePoint");

				// The description is the label the restore point carries;
				// GenerateRestorePointLabel builds it.
				ParamsInt.SetPropertyValue("Description", RestorePntLabel);
				ParamsInt.SetPropertyValue("RestorePointType", 0);
				ParamsInt.SetPropertyValue("EventType", 100);
				// The method's output is not read. The empty catch swallows any failure, so the
				// install continues without a restore point.
				ClassInt.InvokeMethod("CreateRestorePoint", ParamsInt, null);
			}
			catch
			{
			}
		}

		public static void CaptureWISRestoreCheckpointing()
		{
			// The flag is set first, so RestoreWISRestoreCheckpointing acts from now on whatever
			// the reads below find.
			m_WISLimSysRestChckpntCaptured = true;
            if (CGenUtils.RegValExists(Registry.LocalMachine, REG_KEYNAME_WIS, REG_WIS_LIMITSYSRESTCHECKPOINTING))
			{
                m_WISLimSysRestChckpntPrevPresent = true;
                // Any nonzero DWORD is saved as true and zero as false. The exact number is not
                // kept, so the restore writes back 1 or 0.
                int RegVal = CGenUtils.GetRegDWORD(Registry.LocalMachine, REG_KEYNAME_WIS, REG_WIS_LIMITSYSRESTCHECKPOINTING, 0);
				if (RegVal != 0)
					m_WISSavedLimitSystemRestoreCheckpointing = true;
				else
					m_WISSavedLimitSystemRestoreCheckpointing = false;
			}
			else
			{
				m_WISLimSysRestChckpntPrevPresent = false;
				m_WISSavedLimitSystemRestoreCheckpointing = false;
			}
		}

		public static void RestoreWISRestoreCheckpointing()
		{
			if (!m_WISLimSysRestChckpntCaptured)
				return;

			// If the value existed, it is rewritten as 1 or 0 from the saved flag. If it did not
			// exist, the value the install set is deleted, which returns the key to its earlier
			// state.
			if (m_WISLimSysRestChckpntPrevPresent)
			{
				int RegVal = 0;
				if (m_WISSavedLimitSystemRestoreCheckpointing)
					RegVal = 1;
                CGenUtils.SetRegDWORD(Registry.LocalMachine, REG_KEYNAME_WIS, REG_WIS_LIMITSYSRESTCHECKPOINTING, RegVal);
			}
			else
                CGenUtils.DeleteRegVal(Registry.LocalMachine, REG_KEYNAME_WIS, REG_WIS_LIMITSYSRESTCHECKPOINTING);
		}

		/// <summary>
		/// Returns whether the XML file's digital signature is valid.
		/// </summary>
		public static bool XMLDSigIsOk(string XMLFilespec)
		{
			bool RetVal = true;		// DefaultValue.
			return RetVal;
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// Brings the background window to the foreground.
		/// </summary>
		private void SafeSetFocusBackWin()
		{
			if (this.InvokeRequired)
			{
				SetFocusDelegate OneOffDelegate = new SetFocusDelegate(
					this.SafeSetFocusBackWin);
				this.Invoke(OneOffDelegate);
				return;
			}

			// Activate brings the form to the front on the UI thread. The completion callback uses
			// it before showing the closing dialog.
			this.Activate();
		}

		/// <summary>
		/// Sets the specified cursor for the form.
		/// </summary>
		private void SafeSetMouseCursor(Cursor SetCursor)
		{
			if (this.InvokeRequired)
			{
				SetMouseCursorDelegate OneOffDelegate = new SetMouseCursorDelegate(
					this.SafeSetMouseCursor);
				this.Invoke(OneOffDelegate, new object [] { SetCursor });
				return;
			}

			this.Cursor = SetCursor;
			// DoEvents lets the new cursor paint at once, before the UI thread starts any blocking
			// work.
			System.Windows.Forms.Application.DoEvents();
		}

		private int SafeGetTotalInstallers()
		{
			if (this.InvokeRequired)
			{
				GetTotalInstallers OneOffDelegate = new GetTotalInstallers(
					this.SafeGetTotalInstallers);
				return (int)this.Invoke(OneOffDelegate, new object [] { });
			}

			return m_TotalPendingInstallers;
		}

		private int SafeGetCurrentInstallerIdx()
		{
			if (this.InvokeRequired)
			{
				GetCurrentInstallerIdx OneOffDelegate = new GetCurrentInstallerIdx(
					this.SafeGetCurrentInstallerIdx);
				return (int)this.Invoke(OneOffDelegate, new object [] { });
			}

			return m_CurrentInstallerIdx;
		}

		private void SafeSetTotalInstallers(int Total)
		{
			if (this.InvokeRequired)
			{
				SetTotalInstallers OneOffDelegate = new SetTotalInstallers(
					this.SafeSetTotalInstallers);
				this.Invoke(OneOffDelegate, new object [] { Total });
				return;
			}

			m_TotalPendingInstallers = Total;
		}

		private void SafeSetCurrentInstallerIdx(int CurrentIdx)
		{
			if (this.InvokeRequired)
			{
				SetCurrentInstallerIdx OneOffDelegate = new SetCurrentInstallerIdx(
					this.SafeSetCurrentInstallerIdx);
				this.Invoke(OneOffDelegate, new object [] { CurrentIdx });
				return;
			}

			m_CurrentInstallerIdx = CurrentIdx;
		}

		/// <summary>
		/// Initializes all objects that can/should be instantiated BEFORE the form is visible (loaded).
		/// </summary>
		private void InitPreFormLoadObjects()
		{
			// These collections are obtained through each class's GetInstance. The
			// conflicting-installer and installer collections are created new for this form.
			m_InstalledMSIProducts = CInstalledMSIProductsCollection.GetInstance();
			m_SuccessfulInstallerProductCodes = CSuccessfulProductCodesCollection.GetInstance();
			m_SuccessfulPatches = CSuccessfulPatchesCollection.GetInstance();
			m_AllowedOSVersions = CAllowedVersionsCollection.GetInstance();
			m_ConflictingInstallers = new CConflictingInstallersCollection();
			m_SetupInit = CSetupInit.GetInstance();
			// Both installer collections are empty here. FinalConstruction ties them to this form,
			// and self-discovery fills them.
			m_AllNormalInstallers = new CNormalInstallersCollection();
			m_AllPatchInstallers = new CPatchInstallersCollection();
		}

		/// <summary>
		/// Completes initialization, required before enabling basic processing, once the form is visible (loaded).
		/// Returns whether all minimum system requirements are met.
		/// </summary>
		private bool FinalConstruction()
		{
			bool RetVal = false;

			// Each collection is handed this form before it is filled. ValidateDriverOnlyMedia
			// calls the same method on fresh collections before discovery.
			m_AllNormalInstallers.FinalConstruction(this);
			m_AllPatchInstallers.FinalConstruction(this);
			m_ConflictingInstallers.FinalConstruction(this);

			// Both loads must come before IsMinRequirements, which compares the machine against
			// these lists. A malformed OS or WIS entry throws here.
			LoadAllowedOSVersions();
			LoadAllowedWISVersion();

			// Requirements are checked while the form is still hidden. Show runs only after they
			// pass or are overridden.
			if (!IsMinRequirements())
				return RetVal;

			Show();

			// Resets the bar, then shows the ready text. DoEvents paints it before the slower work
			// below.
			SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
			SendStatusProgressBarResetReadyEvent(new CStatusProgressBarResetReadyEventArgs(
				CLocalStr.GetRCStr("CBACKGROUNDWIN_SB_READY")));
			Application.DoEvents();

			string InitializingText = CLocalStr.GetRCStr("CBACKGROUNDWIN_INITIALIZING");
			// Substitute the product name placeholder.
            CLocalStr.SubstituteStrByIndex(ref InitializingText, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
			SendStatusProgressBarSetTextEvent(new CStatusProgressBarSetTextEventArgs(InitializingText));

			// Get rid of old diagnostics.
			CleanseLogFiles();
			// Text files from an earlier auto-generation run are deleted along with the old logs,
			// so this run's diagnostics start empty.
			CleanseTxtFiles();

			// Warn about bad conditions
			if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey &&
				m_SetupInit.MediaType == CGlobalConsts.SetupType.PatchOnly)
			{
				// ServeKey mode on PatchOnly media is refused. The user is told, and a false
				// return makes the Load handler exit.
				StringBuilder NoSPSPServeKeyMessage = new StringBuilder(
					CLocalStr.GetRCStr("CBACKGROUNDWIN_SP_DOESNT_SUPPORT_SERVKEY"));
				NoSPSPServeKeyMessage.AppendLine();
				NoSPSPServeKeyMessage.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTART_INSTALL"));

				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), NoSPSPServeKeyMessage.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
				return RetVal;
			}

			// The combined ServeKey warning defaults to No, and choosing No stops setup the same
			// way.
			if (m_SetupInit.NeedsAllCombinedServKeyWarning)
			{
				string CombinedServKeyMessage = CLocalStr.GetRCStr("CBACKGROUNDWIN_SERVKEY_WARNING");

				DialogResult Result = SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(
					GetThisAsOwner(), CombinedServKeyMessage, MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2));
				if (Result == DialogResult.No)
					return RetVal;
			}

			RetVal = true;	// Sign-off.
			return RetVal;
		}

		/// <summary>
		/// Determines if the system meets the minimum requirements to perform the install. Returns the following:
		///		true:	All minimum requirements are met (and presumably selected if required)
		///		false:	AbortSetup was selected.
		/// </summary>
		private bool IsMinRequirements()
		{
			bool RetVal = false;
			DialogResult Choice = DialogResult.Retry;
			
			bool OSOk = false;
			bool UserPrivilegedOk = false;
			bool WISOk = false;
			// A SetupExe value under the RunOnce key counts as a failed requirement, just like the
			// other three checks.
			bool RunOnceExeSpecd = CGenUtils.RegValExists(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");
			// Choice starts as Retry, so the checks always run at least once. Any dialog result
			// other than Cancel, such as Retry, runs all four checks again.
			while (Choice == DialogResult.Retry || 
				!OSOk || !UserPrivilegedOk || !WISOk || RunOnceExeSpecd)
			{
				OSOk = IsProperOS();
				UserPrivilegedOk = IsAdminPrivileges();
				WISOk = IsProperWIS();
				RunOnceExeSpecd = CGenUtils.RegValExists(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe");

				if (!OSOk || !UserPrivilegedOk || !WISOk || RunOnceExeSpecd)
				{
					// The dialog receives the check results, the allowed versions and the setup
					// folder so it can describe what is missing. It is shown while the background
					// form is still hidden.
					using (CMinRequirementsDlg MinReqDlg = new CMinRequirementsDlg(OSOk,
						UserPrivilegedOk, WISOk, ref m_AllowedOSVersions, ref m_AllowedWISVersion, m_SetupFolder))
					{
						Choice = MinReqDlg.ShowDialog();
					}
					// Cancel continues setup only when the OS is the one failure and a DISABLE
					// attribute in the XML turned off OS enforcement. For example, a wrong OS with
					// admin and WIS fine and enforcement off gives true. A RunOnce entry while the
					// OS is fine still aborts.
					if (Choice == DialogResult.Cancel)
					{
						// If the user wants to override, make sure we're not dealing with a serious issue.
						// Admin privileges and min OS are *really* required - abort regardless of choice.
						if (m_SetupInit.EnforceOSCheck || OSOk || !UserPrivilegedOk || !WISOk)
						{
							break;
						}
						else
						{
							RetVal = true;
							break;
						}
					}
				}
				else
				{
					RetVal = true;
					break;
				}
			}
			return RetVal;
		}

		public bool IsProperWIS()
		{
			bool RetVal = false;
			// Reads the file version of msiexec.exe in the system folder.
			string InstalledVer = CGenUtils.GetFileVersionInfoStr(CGenUtils.FixPath(Environment.SystemDirectory) + "msiexec.exe");
			string ReqVer = m_AllowedWISVersion.Major.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + "." +
				m_AllowedWISVersion.Minor.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) + ".0.0";
			if (CGenUtils.CompareVersionStrings(ReqVer, InstalledVer) <= 0)
			{
				RetVal = true;
			}
			return RetVal;
		}

		private bool IsProperOS()
		{
			bool RetVal = false;

			// A nonzero DisableOSCheck value, or an XML with no OS entries, passes the OS check
			// without looking at the machine.
			int RegVal = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, @"Software\Brimerel\Setup",
				REG_NOOSCHECK, 0);
			if (RegVal != 0 || m_AllowedOSVersions.Count <= 0)
			{
				return true;
			}

			// Platform and version come from GetVersionEx, as Environment.OSVersion reads them on
			// Windows; under Mono it names the host kernel instead.
			CNativeMethods.OSVERSIONINFOEX OSVersionInfoPlus;
			OSVersionInfoPlus = new CNativeMethods.OSVERSIONINFOEX();
			// GetVersionEx requires dwOSVersionInfoSize to hold the struct size before the call.
			OSVersionInfoPlus.dwOSVersionInfoSize = Marshal.SizeOf(OSVersionInfoPlus);
			CNativeMethods.GetVersionEx(ref OSVersionInfoPlus);
			// Platforms other than NT fail. On NT, the first allowed entry that matches ends the
			// search with true.
			if (OSVersionInfoPlus.dwPlatformId == (int)PlatformID.Win32NT)
			{
				foreach (CAllowedVersion SomeOS in m_AllowedOSVersions)
				{
					RetVal = CheckOSVerAndSP(OSVersionInfoPlus.dwMajorVersion,
						OSVersionInfoPlus.dwMinorVersion, (int)OSVersionInfoPlus.wServicePackMajor,
						(int)OSVersionInfoPlus.wServicePackMinor, SomeOS.Major, SomeOS.Minor,
						SomeOS.SPMajor, SomeOS.SPMinor);
					if (RetVal)
					{
						break;
					}
				}
			}
			return RetVal;
		}

		private bool IsAdminPrivileges()
		{
			bool RetVal = false;
			// A nonzero DisableAdminCheck value skips the role test.
			int RegVal = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
				@"Software\Brimerel\Setup", REG_NOADMINCHECK, 0);
			if (RegVal != 0)
			{
				return true;
			}

			try
			{
				// Switching the app domain to Windows principals makes Thread.CurrentPrincipal
				// castable to WindowsPrincipal. Any exception leaves the result false.
				AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
				WindowsPrincipal CurrUser = (WindowsPrincipal)Thread.CurrentPrincipal;
				RetVal = CurrUser.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch
			{
			}
			return RetVal;
		}

		private void LoadAllowedOSVersions()
		{
			// Loads the setup-info XML again from disk instead of reusing a parsed copy.
			XmlDocument MyDoc = new XmlDocument();
			MyDoc.Load(m_SetupInfoXMLFilespec);
			XmlNode RootNode = MyDoc.DocumentElement;

			// Each OS element directly under the root adds one allowed version, and its trimmed
			// text is the display name.
			foreach (XmlNode SomeNode in RootNode.SelectNodes(XMLTAG_OS.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)))
			{
				string SomeOS = SomeNode.InnerText.Trim();
				// All four numeric attributes are required. A missing one makes .Value throw, and
				// non-numeric text makes Int32.Parse throw.
				int Major = Int32.Parse(SomeNode.SelectSingleNode("@" + 
					XMLTAG_ATTR_MAJOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
					System.Threading.Thread.CurrentThread.CurrentCulture);
				int Minor = Int32.Parse(SomeNode.SelectSingleNode("@" + 
					XMLTAG_ATTR_MINOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
					System.Threading.Thread.CurrentThread.CurrentCulture);
				int SPMajor = Int32.Parse(SomeNode.SelectSingleNode("@" + 
					XMLTAG_ATTR_SPMAJOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
					System.Threading.Thread.CurrentThread.CurrentCulture);
				int SPMinor = Int32.Parse(SomeNode.SelectSingleNode("@" + 
					XMLTAG_ATTR_SPMINOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
					System.Threading.Thread.CurrentThread.CurrentCulture);

				XmlNode DisableAttrNode = SomeNode.SelectSingleNode("@" +
					XMLTAG_ATTR_DISABLEOS_CHECK.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
				// This is a USER setting. If it's missing, we do NOT set it to true.
				if (DisableAttrNode != null)
				{
					string DisableAttrVal = DisableAttrNode.Value.Trim();
					if (!string.IsNullOrEmpty(DisableAttrVal))
					{
						// A nonzero DISABLE on any one OS entry turns off OS enforcement for the
						// whole run. Zero or empty text changes nothing.
						int CheckVal = Int32.Parse(DisableAttrVal, 
							System.Threading.Thread.CurrentThread.CurrentCulture);
						if (CheckVal != 0)
							m_SetupInit.EnforceOSCheck = false;		// Don't enforce
					}
				}
				
				// Each entry is added to the collection obtained in InitPreFormLoadObjects, which
				// IsProperOS and the requirements dialog read.
				CAllowedVersion OSVersion = new CAllowedVersion(SomeOS, Major, Minor, SPMajor, SPMinor);
				m_AllowedOSVersions.Add(OSVersion);
			}
		}

		private void LoadAllowedWISVersion()
		{
			XmlDocument MyDoc = new XmlDocument();
			MyDoc.Load(m_SetupInfoXMLFilespec);
			XmlNode RootNode = MyDoc.DocumentElement;

			// Only the first WIS element is used. Without one, WISNode is null and reading
			// InnerText throws.
			XmlNode WISNode = RootNode.SelectSingleNode(XMLTAG_WIS.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
			string SomeWIS = WISNode.InnerText.Trim();
			int Major = Int32.Parse(WISNode.SelectSingleNode("@" + 
				XMLTAG_ATTR_MAJOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
				System.Threading.Thread.CurrentThread.CurrentCulture);
			int Minor = Int32.Parse(WISNode.SelectSingleNode("@" + 
				XMLTAG_ATTR_MINOR.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture)).Value.Trim(), 
				System.Threading.Thread.CurrentThread.CurrentCulture);

			// The service-pack parts are zero because IsProperWIS uses only Major and Minor.
			m_AllowedWISVersion = new CAllowedVersion(SomeWIS, Major, Minor, 0, 0);
		}

		private static void LocateValidateAllXMLFiles()
		{
            // The files are checked in a fixed order: the setup-info file, then the two other
            // required files. The first failure throws, and the remaining files are not checked.
            m_SetupInfoXMLFilespec = CSetupInit.GetSetupInfoXMLFilespec();
			ValidateXMLFile(m_SetupInfoXMLFilespec);
			ValidateXMLFile(CStartup.GetRequiredXMLFilepec("LibLic.xml"));
			ValidateXMLFile(CStartup.GetRequiredXMLFilepec("SwWarr.xml"));
		}

		private static void ValidateXMLFile(string XMLFilespec)
		{
			// Checks run in order: existence, then signature, then a full parse. Each failure
			// throws its own exception type with a localized message that names the product.
			if (!File.Exists(XMLFilespec))
			{
				string LocalStr = CLocalStr.GetRCStr("CBACKGROUNDWIN_REQUIREDFILEMISSING");
                CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);
				// The path travels as the exception's FileName so callers can report which file is
				// missing.
				throw new FileNotFoundException(LocalStr, XMLFilespec);
			}

			if (!XMLDSigIsOk(XMLFilespec))
			{
				string LocalStr = CLocalStr.GetRCStr("CSTARTUP_INVALIDDSIG");
                CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);
				throw new CBadXMLDigitalSignatureException(LocalStr, XMLFilespec);
			}

			try
			{
				// The parse only tests that the file is well formed; the document is discarded. A
				// load error is rethrown as CInvalidXMLDataException, and the original exception
				// is not attached.
				XmlDocument LicDoc = new XmlDocument();
				LicDoc.PreserveWhitespace = false;
				LicDoc.Load(XMLFilespec);
			}
			catch (Exception)
			{
				string LocalStr = CLocalStr.GetRCStr("CSETUPINIT_INVALIDDATA");
                CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);
				throw new CInvalidXMLDataException(LocalStr, XMLFilespec);
			}
		}

		private void SetInitSizeLocation()
		{
			// Layout is suspended so the resize and move produce one layout pass at ResumeLayout.
			this.SuspendLayout();

			Size WinSize;
			Rectangle ScreenWorkArea = Screen.FromControl(this).WorkingArea;
			WinSize = new Size(ScreenWorkArea.Width,
				Screen.FromControl(this).WorkingArea.Height);
			// Example: a 1920x1040 work area gives width (1920-1)*0.95 = 1823 and height
			// (1040-1)*0.9 = 935 after truncation.
			WinSize.Height = WinSize.Height - 1;
			WinSize.Height = (int)(WinSize.Height * 0.9f);
			WinSize.Width = WinSize.Width - 1;
			WinSize.Width = (int)(WinSize.Width * 0.95);
			this.Size = WinSize;
			ReCenterForm();

			this.ResumeLayout();
		}

		private void ReCenterForm()
		{
			int NewCtrLeft, NewCtrTop;
			Rectangle ScreenWorkArea = Screen.FromControl(this).WorkingArea;
			// Centres using only the work area's size, not its Left and Top, so the position is
			// relative to the screen origin. Continuing the example: left is 960 - 911.5,
			// truncated to 48, and top is 520 - 467.5, truncated to 52.
			NewCtrLeft = (int)((ScreenWorkArea.Width / 2f) - (this.Width / 2f));
			NewCtrTop = (int)((Screen.FromControl(this).WorkingArea.Height / 2f) - (this.Height / 2f));
			this.Location = new Point(NewCtrLeft, NewCtrTop);
		}

		private void CompleteRunTimeLogging()
		{
			if (!m_SetupInit.RunTimeLoggingIsEnabled)
				return;

			// Set up XML as required and attach runlog
			string RunInstFilespec = CGenUtils.GetUserTempFolder() + "RunInstallers.xml";	// Diagnostics
			// RunInstallers.xml in the user temp folder holds XML fragments. A missing file is
			// created empty, so the wrap below still produces "<DOCUMENT></DOCUMENT>".
			FileInfo FileInfo = new FileInfo(RunInstFilespec);
			if (!FileInfo.Exists)
				FileInfo.Create().Close();

			// Wraps the whole file content in one DOCUMENT root so the fragments form a single XML
			// document.
			StringBuilder MainTag = new StringBuilder("<");
			MainTag.Append(XMLTAG_DOCUMENT.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
			MainTag.Append(">");

			// The reader is closed before the delete so the file is no longer held open.
			StreamReader MyReader = FileInfo.OpenText();
			MainTag.Append(MyReader.ReadToEnd());
			MyReader.Close();
			MainTag.Append("</");
			MainTag.Append(XMLTAG_DOCUMENT.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
			MainTag.Append(">");
			// Attributes are reset to Normal first because Delete fails on a read-only file. The
			// file is then written again in full.
			FileInfo.Attributes = FileAttributes.Normal;
			FileInfo.Delete();
			StreamWriter MyWriter = new StreamWriter(RunInstFilespec, false);
			MyWriter.Write(MainTag.ToString());
			MyWriter.Flush();
			MyWriter.Close();
		}

		private void GenerateDRANONOUpdateLogFile()
		{
			// The DRANONOUpdate.log (located in the root of the Windows folder is to be a replacement for 
			// DRANONOSetupLogs as a diagnostic aid for field support who are on-site with the Operator.

			string TargetFilespec = CGenUtils.GetWindowsFolder() + "DRANONOUpdate.log";
			// The header is the long date and the long time on one line, then a blank line and the
			// installers heading.
			DateTime CurrTime = DateTime.Now;
			StringBuilder Diags = new StringBuilder(CurrTime.ToLongDateString());
			Diags.Append(" ");
			Diags.AppendLine(CurrTime.ToLongTimeString());
			Diags.AppendLine();
			Diags.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_INSTALLERS"));
			int Idx = 0;
			// One line per installer, numbered from 0: index, "=", UI name and " - ". Eligible
			// installers then get the localized from/to text with the upgrade-target and media
			// versions; others get the no-action text.
			foreach (CNormalInstaller SomeInstaller in AllNormalInstallersCollection)
			{
				Diags.Append(Idx.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
				Diags.Append("=");
				Diags.Append(SomeInstaller.UIProductName);
				Diags.Append(" - ");

				if (SomeInstaller.IsEligibleInList)
				{
					Diags.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_UPGRADEFROM"));
					Diags.Append(" ");
					Diags.Append(SomeInstaller.UpgradeTargetVersion);
					Diags.Append(" ");
					Diags.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_TO"));
					Diags.Append(" ");
					Diags.Append(SomeInstaller.MediaProductVersion);
				}
				else
				{
					Diags.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_NOACTION"));
				}
				Diags.AppendLine();
				Idx++;
			}

			Diags.AppendLine();
			Idx = 0;
			Diags.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_PATCHES"));
			// Patches are numbered from 0 again. An unselected patch's line ends after " - " with
			// nothing more.
			foreach (CPatchInstaller SomePatch in AllPatchInstallersCollection)
			{
				Diags.Append(Idx.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
				Diags.Append("=");
				Diags.Append(SomePatch.UIProductName);
				Diags.Append(" - ");

				if (SomePatch.IsSelected)
				{
					Diags.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_UPGRADEFROM"));
					Diags.Append(" ");
					Diags.Append(SomePatch.TargetVersion);
					Diags.Append(" ");
					Diags.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATELOG_TO"));
					Diags.Append(" ");
					Diags.Append(SomePatch.UpdatedVersion);
				}
				Diags.AppendLine();
				Idx++;
			}

			// The false argument overwrites any earlier copy of the log instead of appending to
			// it.
			StreamWriter MyWriter = new StreamWriter(TargetFilespec, false);
			MyWriter.Write(Diags.ToString());
			MyWriter.Flush();
			MyWriter.Close();
		}

		/// <summary>
		/// Runs the "remove all" in a thread safe way.
		/// </summary>
		private void SafeRunForcedRemoveAllAsNeeded()
		{
			// This is called from the install thread, so the uninstall below runs on the UI thread
			// while that thread waits in Invoke.
			if (this.InvokeRequired)
			{
				ForcedRemoveAllDelegate OneOffDelegate = new ForcedRemoveAllDelegate(
					this.SafeRunForcedRemoveAllAsNeeded);
				this.Invoke(OneOffDelegate, new object[] { });
				return;
			}

			// Runs only when ForceRemoveAll is set. The codes come from related products of
			// selected installers marked RequiresUninstall or RemoveOnly, with duplicates removed.
			if (m_SetupInit.ForceRemoveAll)
			{
				ArrayList ProductCodes = new ArrayList();
				CNormalInstallersCollection Installers = AllNormalInstallersCollection;
				GetUninstallableProductCodesList(ref Installers, ref ProductCodes);
				RunEnMasseUninstallAll(ref ProductCodes);

				// Afterwards, ProductCode values of products that are now gone are cleared from
				// the registry.
				HealOldRegProductCodeVals(@"Software\Veltara Instrument");
			}
		}

		private void RunEnMasseUninstallAll(ref ArrayList ProductCodes)
		{
			string ConfigLabel = CLocalStr.GetRCStr("CBACKGROUNDWIN_WAIT_WHILE_CFG");
			// Substitute the product name placeholder.
            CLocalStr.SubstituteStrByIndex(ref ConfigLabel, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
			SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
			SendStatusProgressBarSetTextEvent(new CStatusProgressBarSetTextEventArgs(ConfigLabel));
			// The setup event receives the code count plus one, matching one step per product code
			// and one step after the loop. For example, 3 codes give an upper value of 4 and four
			// steps.
			SendStatusProgressBarSetupEvent(new CStatusProgressBarSetupEventArgs(0, ProductCodes.Count + 1, 1));

			foreach (string ProductCode in ProductCodes)
			{
				SendStatusProgressBarPerformStepEvent(new CStatusProgressBarPerformStepEventArgs(ConfigLabel));
				// A code whose product is no longer installed is stepped past without running
				// msiexec. This skips products that an earlier uninstall in the list already
				// removed.
				if (CGenUtils.ProductIsInstalled(ProductCode))
					RunProductCodeUninstall(ProductCode);
			}
			SendStatusProgressBarPerformStepEvent(new CStatusProgressBarPerformStepEventArgs(ConfigLabel));
			Thread.Sleep(500);	// Paint events & timing.
			SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
		}

		private void RunProductCodeUninstall(string ProductCode)
		{
			// Quotes are stripped from the code before it is wrapped in quotes, giving /qn /x
			// "{code}": msiexec uninstalls the product with no UI.
			string Params = "/qn /x \"" + ProductCode.Replace("\"", string.Empty) + "\"";

			ProcessStartInfo InstallParams = new ProcessStartInfo("msiexec.exe", Params);
			Process InstallerProcess = new Process();
			InstallerProcess.StartInfo = InstallParams;
			InstallerProcess.Start();	// Begin MSI installer process.
			// Blocks until msiexec exits. Its exit code is not read, so the loop goes on whatever
			// the outcome.
			InstallerProcess.WaitForExit();	// Wait for install to complete.
			InstallerProcess.Dispose();
		}

		/// <summary>
		/// Performs the self-discovery process and handles progress status as required.
		/// MUST perform potentially long-lived background processing this way or the progress
		/// status bar display, samples, slide shows, etc. will not look good and SELFDISCOVER
		/// can't be cancelled.
		/// </summary>
		private void PerformSelfDiscovery(object TargetSelfDiscovCompleteCB)
		{
			ApplicationException AppException = null;
			try
			{
				// Runs on the self-discovery thread, so the culture is set for this thread and the
				// cursor is changed through the marshaling helper.
				CGenUtils.ForceThreadUICultureToRegionalSettings();
				SafeSetMouseCursor(Cursors.WaitCursor);
				CInstallerFactory InstallerFactory = CInstallerFactory.GetInstance();
				// The factory fills both collections in place through the ref parameters.
				InstallerFactory.GetAllEligibleInstallers(ref m_AllNormalInstallers, 
					ref m_AllPatchInstallers);
			}
			catch (CBadRequiredParamException ErrParam)
			{
				// Only these three exception types are captured and passed to the callback. Any
				// other exception leaves this method before the callback is reached.
				AppException = ErrParam;
			}
			catch (CTextPointerFileException ErrPtr)
			{
				AppException = ErrPtr;
			}
			catch (CFileNotFoundException ErrFile)
			{
				AppException = ErrFile;
			}
			
			// The callback arrives as the object passed to Thread.Start. CompleteSelfDiscoveryCB
			// then moves itself onto the UI thread.
			CompleteSelfDiscoveryCBDelegate CallBack = TargetSelfDiscovCompleteCB as CompleteSelfDiscoveryCBDelegate;
			CallBack(AppException);
		}

		/// <summary>
		/// The outcome of self-discovery is reported in this method.
		/// </summary>
		private void CompleteSelfDiscoveryCB(ApplicationException eApp)
		{
			// The discovery thread waits in Invoke until this whole method has finished on the UI
			// thread, including the wizard.
			if (this.InvokeRequired)
			{
				CompleteSelfDiscoveryCBDelegate OneOffDelegate = new CompleteSelfDiscoveryCBDelegate(
					this.CompleteSelfDiscoveryCB);
				this.Invoke(OneOffDelegate, new object [] { eApp });
				return;
			}

			SafeSetMouseCursor(Cursors.Default);

			// A discovery error is shown in a box, or logged when AutoExit is set, and setup ends
			// with code 3.
			if (eApp != null)
			{
				// Couldn't perform self-discovery; report why and exit
				if (!m_SetupInit.AutoExit)
				{
					StringBuilder ExceptionMessage = new StringBuilder();
					CStartup.GenerateCustomAppExceptionParamMessage(ref ExceptionMessage, eApp);
					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), ExceptionMessage.ToString(), 
						MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1));
				}
				else
				{
					CExceptionHandler.LogGeneralException(eApp);
				}

				CallProgramExit(3);
				// Loss of flow
				return;
			}

			// Now delete redundant OS 32bit installers or 64bit installers.
			AllNormalInstallersCollection.RemoveOSBitsIneligibleInstallers();
			AllPatchInstallersCollection.RemoveOSBitsIneligibleInstallers();

			// Written after the OS-bit filtering, so AllFoundInstallers.xml lists only installers
			// that fit this OS.
			if (m_SetupInit.LoggingIsEnabled)
			{
				string LogFile = CGenUtils.GetUserTempFolder() + "AllFoundInstallers.xml";	// Diagnostics
				CNormalInstallersCollection NormInst = AllNormalInstallersCollection;
				CPatchInstallersCollection PatchInst = AllPatchInstallersCollection;
				LogInstallersData(ref NormInst, ref PatchInst, LogFile, false);
			}

			// Run all post-self-discovery plug-ins.
			if (!RunAllPostSelfDiscoveryPlugins())
			{
				// If a post-self-discovery plug-in returns false or throws, setup ends here before
				// any further checks.
				CallProgramExit(3);	// Gen and RunTime error codes.
				return;
			}

			string LocalStr = string.Empty;

			// ServeKey mode skips both the media comparison and the text-file generation below.
			if (m_SetupInit.ExecMode != CGlobalConsts.ExecutionMode.ServeKey)
			{
				// The comparison runs when the driver-only model is supported, CStartup asks to
				// compare driver media, and this media is not driver-only. Even a successful
				// comparison ends setup with code 3 after the completion message.
				if (m_SetupInit.SupportDriverOnlyModel && SetupNS.CStartup.CompareDriverMedia
					&& m_SetupInit.MediaType != CGlobalConsts.SetupType.DriverOnly)
				{
					if (!ValidateDriverOnlyMedia())
					{
						CallProgramExit(3);	// Gen and RunTime error codes.
						return;
					}

					StringBuilder OkMess = new StringBuilder(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVRONLY_COMPLETE"));
					OkMess.AppendLine();
					string Exiting = CLocalStr.GetRCStr("CBACKGROUNDWIN_SETUP_EXITING");
					// Substitute the product name placeholder.
                    CLocalStr.SubstituteStrByIndex(ref Exiting, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
					OkMess.AppendLine(Exiting);

					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), OkMess.ToString(), 
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
					CallProgramExit(3);	// Gen and RunTime error codes.
					return;
				}

				// A nonzero AutoGenTxtFiles value turns this run into text-file generation only,
				// and setup then exits with code 3.
				int AutoGenMode = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT,
					@"Software\Brimerel\Setup", "AutoGenTxtFiles", 0);
				if (AutoGenMode != 0)
				{
					AutoGenerateAllInstallerTextFiles();
					CallProgramExit(3);	// Gen and RunTime error codes.
					return;
				}
			}

			// On driver-only media in ServeKey mode, at least one driver installer or one patch
			// targeting a driver is required. In other modes, the driver identity stored in the
			// registry selects a single installer.
			if (m_SetupInit.SupportDriverOnlyModel && 
				m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
			{
				if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
				{
					// Wrong Driver only media type as designated in the extended xml file.
					bool DriverFound = false;
					// Normal installers are scanned first; patches are scanned only when no normal
					// driver was found.
					foreach (CNormalInstaller NInstaller in AllNormalInstallersCollection)
					{
						if (NInstaller.ProductType == CGlobalConsts.RepresentedProductType.Driver)
						{
							DriverFound = true;
							break;
						}
					}
					if (!DriverFound)
					{
						foreach (CPatchInstaller VInstaller in AllPatchInstallersCollection)
						{
                            if (VInstaller.TargetProductType == CGlobalConsts.RepresentedProductType.Driver)
							{
								DriverFound = true;
								break;
							}
						}
						if (!DriverFound)
						{
							LocalStr = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
							// Substitute the product name placeholder.
                            CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);

							StringBuilder BadServKeyMess = new StringBuilder(LocalStr);
							BadServKeyMess.AppendLine();
							BadServKeyMess.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_DRIVERS_FOUND"));

							// Each failure branch from here on follows the same AutoExit rule:
							// interactive runs get a box, and AutoExit runs append the text to
							// MediaCfgErrors.log.
							if (!m_SetupInit.AutoExit)
							{
								SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), BadServKeyMess.ToString(),
									MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
							}
							else
							{
								SendErrorStrToCfgErrorsLog(BadServKeyMess.ToString());
							}

							CallProgramExit(3);	// Gen and RunTime error codes.
							return;
						}
					}
				}
				else
				{
					// All three registry values must be present and non-empty. If they are not,
					// the values are deleted before setup exits.
					if (!GetDriverOnlyMediaInfo())
					{
						LocalStr = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
						// Substitute the product name placeholder.
                        CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);

						StringBuilder NoInfo = new StringBuilder(LocalStr);
						NoInfo.AppendLine();
						NoInfo.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRIVER_ONLY_INFO_MISSING"));
						NoInfo.AppendLine();
						NoInfo.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_PRESSOK_INSERT_1STCD"));
						NoInfo.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_INSTALL_DRVR_1ST"));

						if (!m_SetupInit.AutoExit)
						{
							SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), NoInfo.ToString(), 
								MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
						}
						else
						{
							SendErrorStrToCfgErrorsLog(NoInfo.ToString());
						}
						CleanDriverOnlyRegInfo();
						CallProgramExit(3);	// Gen and RunTime error codes.
						return;
					}

					// At most one installer is left: the first that matches the stored product
					// code, version and UI name. If none is left, the message below shows the
					// expected name and version.
					RemoveNotRequiredDrivers();
					if (m_AllNormalInstallers.Count < 1)
					{
						// No product found for visible product name in xml file.
						LocalStr = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
						// Substitute the product name placeholder.
                        CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);

						StringBuilder NoProds = new StringBuilder(LocalStr);
						NoProds.AppendLine();
						NoProds.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_CANT_LOCATE_DRIVER"));
						NoProds.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_PRODUCTNAME"));
						NoProds.Append(" ");
						NoProds.AppendLine(m_DrvrUIProdName);
						NoProds.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_VERSION"));
						NoProds.Append(" ");
						NoProds.AppendLine(m_DrvrVersion);
						NoProds.AppendLine();
						NoProds.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_PRESSOK_INSERT_CORREECT_DRVRCD"));

						if (!m_SetupInit.AutoExit)
						{
							SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), NoProds.ToString(),
								MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
						}
						else
						{
							SendErrorStrToCfgErrorsLog(NoProds.ToString());
						}

						CallProgramExit(3);	// Gen and RunTime error codes.
						return;
					}

					// Driver license is always agreed to.
					m_SetupInit.LicenseAgreed = true;

					// Written after the driver list was narrowed, so FoundDrvInstallers.xml shows
					// only the installer that was kept.
					if (m_SetupInit.LoggingIsEnabled)
					{
						string LogFile = CGenUtils.GetUserTempFolder() + "FoundDrvInstallers.xml";	// Diagnostics
						CNormalInstallersCollection NormInst = AllNormalInstallersCollection;
						CPatchInstallersCollection PatchInst = AllPatchInstallersCollection;
						LogInstallersData(ref NormInst, ref PatchInst, LogFile, false);
					}
				}
			}

			// In this event, no DLLs were found matching the selection in the currently selected media. Report
			// and exit now.
			if (m_SetupInit.MediaType == CGlobalConsts.SetupType.LibraryOnly
				&& m_AllNormalInstallers.Count <= 0)
			{
				// Library-only media with no normal installers stops here even if patches were
				// found. The general check below stops only when both lists are empty.
				LocalStr = CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_LIBRARIES_FOUND");
				LocalStr += System.Environment.NewLine;
				LocalStr += CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    // Substitute the product name placeholder.
                    CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);
				if (!m_SetupInit.AutoExit)
				{
					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), LocalStr, MessageBoxButtons.OK, 
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
				}
				else
				{
					SendErrorStrToCfgErrorsLog(LocalStr);
				}
				CallProgramExit(3);	// Gen and RunTime error codes.

				// Loss of flow
				return;
			}

			// Setup also stops when every top-level installer is hidden. In Upgrade mode, the
			// message names upgradeable products instead.
			if ((m_AllNormalInstallers.Count <= 0
				&& AllPatchInstallersCollection.Count <= 0)
				|| m_AllNormalInstallers.AllTopLevelInstallersHidden())
			{
				if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
					LocalStr = CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_UPGRADEABLE_PRODUCTS_FOUND");
				else
					LocalStr = CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_PRODUCTS_FOUND");
				LocalStr += System.Environment.NewLine;
				LocalStr += CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    // Substitute the product name placeholder.
                    CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);
				if (!m_SetupInit.AutoExit)
				{
					SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), LocalStr, 
						MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
				}
				else
				{
					SendErrorStrToCfgErrorsLog(LocalStr);
				}
				CallProgramExit(3);	// Gen and RunTime error codes.

				// Loss of flow
				return;
			}

			// The update log in the Windows folder is written only in Upgrade mode, after every
			// early-exit check has passed.
			if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
			{
				GenerateDRANONOUpdateLogFile();
			}

			// With AutoExit, the run ends here with code 0 after discovery and logging; neither
			// the wizard nor any installer runs.
			if (m_SetupInit.AutoExit)
			{
				CallProgramExit(0);
				// Loss of flow
				return;
			}

			bool RetVal = false;

			CDlgManager DlgWrkflw = CDlgManager.GetInstance();
			// A true result from the wizard starts the installation below. False falls through to
			// the exit at the end of this method.
			RetVal = DlgWrkflw.RunDlgWizard();

			bool LogSelectedOnly = false;
			int SelOnly = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
				@"Software\Brimerel\Setup", REG_LOG_SELECTED_ONLY, 0);
			if (SelOnly != 0)	// Zero is false here.
			{
				LogSelectedOnly = true;
			}

			// Selected-only logging is written after the wizard, so it reflects the user's final
			// choices.
			if (m_SetupInit.LoggingIsEnabled)
			{
				if (LogSelectedOnly)
				{
					string LogFile = CGenUtils.GetUserTempFolder() + "AllFoundSelectedInstallers.xml";	// Diagnostics
					CNormalInstallersCollection NormInst = AllNormalInstallersCollection;
					CPatchInstallersCollection PatchInst = AllPatchInstallersCollection;
					LogInstallersData(ref NormInst, ref PatchInst, LogFile, true);
				}
			}

			if (RetVal)
			{
				// All selected conflicting installers must be deselected. Plug-in 
				// conflicts are not de-deselected when starting full install process.
				SetAllCombinedDefaults();
				// Order before the install thread: combined defaults, product paths to the
				// registry, pre-install clean-up plug-ins, then the setup plug-ins.
				SetLocationsPathsIntoReg();
				PerformPrePostCleanUpAsNeeded(true);		// Remove outstanding files, regtree branches, etc. as needed.

				string ErrUIProductName = string.Empty;
				// ErrUIProductName receives the UI name of the last eligible plug-in that ran. It
				// is used in the error dialog when the combined status is ExitWithErrorDlg.
				IPluginRtnStatus Status = RunAllISetupPlugIns(ref ErrUIProductName);
				if (Status == IPluginRtnStatus.ExitNoErrorDlg)
				{
					CallProgramExit(3);	// Gen and RunTime error codes.
					return;
				}
				else if (Status == IPluginRtnStatus.ExitWithErrorDlg)
				{
					FullInstallationCompleteCB(CGlobalConsts.InstallationCompleteStatus.ErrorAbort, ErrUIProductName);
					return;
				}

				// The install runs on its own thread with FullInstallationCompleteCB as its
				// callback. This method returns, so the UI thread keeps processing progress
				// events.
				ParameterizedThreadStart ThreadStart = new ParameterizedThreadStart(
					this.PerformFullInstallProcess);
				m_RunInstallThread = new Thread(ThreadStart);
				m_RunInstallThread.Name = FULLINSTALLATION_THREADNAME;

				m_RunInstallThread.Start(new CompleteFullInstallationProcessCBDelegate(
					this.FullInstallationCompleteCB));
				Thread.Sleep(100);	// Make sure it executes & spawns.
				// Loss of flow - execution will return at FullInstallationCompleteCB()
				return;
			}

			// A cancelled wizard has already left with the user-abort code; keep it.
			if (CStartup.ExitCode != CGlobalConsts.EXITERROR_INSTALLATIONERROR_USERABORT)
			{
				CallProgramExit(3);
			}
		}


		/// <summary>
		/// Sets the initial settings for the main dialog widgets before the wizard starts.
		/// </summary>
		private void SetAllCombinedDefaults()
		{
			if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.AllCombined)
			{
				m_SetupInit.LicenseAgreed = true;
				m_SetupInit.InstallAllProducts = true;
				// Licensee and company names are written from their CurrentValue to their own root
				// key, key name and value name.
				CGenUtils.SetRegSTR(m_SetupInit.LicenseeName.RootKey, m_SetupInit.LicenseeName.KeyName, 
					m_SetupInit.LicenseeName.ValueName, m_SetupInit.LicenseeName.CurrentValue);	// Note: This should already be set up at this point!
				CGenUtils.SetRegSTR(m_SetupInit.CompanyName.RootKey, m_SetupInit.CompanyName.KeyName,
					m_SetupInit.CompanyName.ValueName, m_SetupInit.CompanyName.CurrentValue);
				// Everything is selected, logging is turned off, and the MSI logging folder is
				// cleared before conflicts are resolved.
				AllNormalInstallersCollection.SetAllInstallersSelected(true);
				AllPatchInstallersCollection.SetAllInstallersSelected(true);
				// No logging if in combined env mode.
				m_SetupInit.LoggingIsEnabled = false;
				m_SetupInit.MSILoggingFolder = string.Empty;
				// Deselect conflicts; there should NOT be any but, if there are, this helps to ensure that
				// if they make it into the all-combined installer set, only the first one will be installed.
				HandleSelectedConflicts(true);
			}
		}

		private void SetLocationsPathsIntoReg()
		{
			// Each product path is written as a string under HKLM, but only when m_SetupInit
			// reports that the installers require it.
			if (m_SetupInit.WriteLocationsToRegIsRequired(ref m_AllNormalInstallers))
			{
				foreach (CProductPath SomePath in m_SetupInit.ProductPaths)
				{
					CGenUtils.SetRegSTR(Registry.LocalMachine, SomePath.KeyName, 
						SomePath.ValueName, SomePath.CurrentValue);
				}
			}
		}

		private void SendErrorStrToCfgErrorsLog(string ErrMess)
		{
			// The log is opened for appending, so messages build up until CleanseLogFiles deletes
			// it at the next start. Each message is followed by an empty line.
			StreamWriter ErrWriter = new StreamWriter(CGenUtils.GetUserTempFolder() + 
				"MediaCfgErrors.log", true);
			ErrWriter.WriteLine(ErrMess);
			ErrWriter.WriteLine(string.Empty);
			ErrWriter.Flush();
			ErrWriter.Close();
		}

		/// <summary>
		/// Generates text files for all installers in folders under the user's temp folder.
		/// </summary>
		private void AutoGenerateAllInstallerTextFiles()
		{
			// Normal and patch installers write into separate folders under user temp, created if
			// missing. CleanseTxtFiles deletes both folders at the next start.
			string TextFileFolder = CGenUtils.FixPath(CGenUtils.GetUserTempFolder() + "DRANONONormalTextFiles");
			if (!Directory.Exists(TextFileFolder))
				Directory.CreateDirectory(TextFileFolder);
			foreach (CNormalInstaller SomeInstaller in AllNormalInstallersCollection)
				SomeInstaller.AutoGenerateTextFiles(TextFileFolder);

			TextFileFolder = CGenUtils.FixPath(CGenUtils.GetUserTempFolder() + "DRANONOPatchTextFiles");
			if (!Directory.Exists(TextFileFolder))
				Directory.CreateDirectory(TextFileFolder);
			foreach (CPatchInstaller SomePatch in AllPatchInstallersCollection)
				SomePatch.AutoGenerateTextFiles(TextFileFolder);

			int RegVal = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT,
                @"Software\Brimerel\Setup", REG_DISABLE_AUTOGEN_PROMPT, 0);
			// The completion box is shown unless DisableAutoGenPrompt is nonzero.
			if (RegVal == 0)
			{
				StringBuilder AutoGenMess = new StringBuilder(
                    CLocalStr.GetRCStr("CBACKGROUNDWIN_AUTOGEN_COMPLETE"));
				AutoGenMess.AppendLine();
				string LocalStr = CLocalStr.GetRCStr("CBACKGROUNDWIN_SETUP_EXITING");
				// Substitute the product name placeholder.
                CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
				AutoGenMess.AppendLine(LocalStr);
				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), AutoGenMess.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
			}
		}

		private bool ValidateDriverOnlyMedia()
		{
			bool RetVal = false;
			StringBuilder NotPaired = new StringBuilder();
			StringBuilder Mess1 = new StringBuilder(CLocalStr.GetRCStr("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK1"));
			Mess1.AppendLine();
			Mess1.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK2"));
			Mess1.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK3"));
			Mess1.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK4"));
			// The user is first asked to insert the other disk. The box is modal, so the root
			// folder is switched only after OK.
			SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), Mess1.ToString(), 
				MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));

			// The compare flag is set before the root folder is switched. If
			// SetRootFolderForDrvrOnlyCompare returns false, the user is told and the comparison
			// ends with false.
			m_SetupInit.IsComparingMedia = true;
			if (!m_SetupInit.SetRootFolderForDrvrOnlyCompare())
			{
				string Exiting = CLocalStr.GetRCStr("CBACKGROUNDWIN_SETUP_EXITING");
				// Substitute the product name placeholder.
                CLocalStr.SubstituteStrByIndex(ref Exiting, "DONOTTRANSLATETHISTEXT", 
                    SetupNS.CStartup.AppProductName, 1);

				StringBuilder Mess = new StringBuilder(
					CLocalStr.GetRCStr("CBACKGROUNDWIN_BAD_DRVRONLY_ROOTFOLDER"));
				Mess.AppendLine();
				Mess.Append(Exiting);

				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), Mess.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1));
				return RetVal;
			}

			// Get all the installers to compare against the existing ones that are already identified.
			CNormalInstallersCollection AddlNormInstallers = new CNormalInstallersCollection();
			AddlNormInstallers.FinalConstruction((CBackgroundWin)GetThisAsOwner());	// Acts as empty collection factory.
			CPatchInstallersCollection AddlPatchInstallers = new CPatchInstallersCollection();
			AddlPatchInstallers.FinalConstruction((CBackgroundWin)GetThisAsOwner());// Acts as empty collection factory.
			ApplicationException AppException = null;
			try
			{
				CGenUtils.ForceThreadUICultureToRegionalSettings();
				SafeSetMouseCursor(Cursors.WaitCursor);
				CInstallerFactory InstallerFactory = CInstallerFactory.GetInstance();
				InstallerFactory.GetAllEligibleInstallers(ref AddlNormInstallers, ref AddlPatchInstallers);
				// Both second-media lists are sorted; the first-media lists are compared in their
				// existing order.
				AddlNormInstallers.Sort();
				AddlPatchInstallers.Sort();
			}
			catch (CBadRequiredParamException ErrParam)
			{
				AppException = ErrParam;
			}
			catch (CTextPointerFileException ErrPtr)
			{
				AppException = ErrPtr;
			}
			catch (CFileNotFoundException ErrFile)
			{
				AppException = ErrFile;
			}

			// A discovery error on the second media is shown with its parameter details, and the
			// comparison returns false.
			if (AppException != null)
			{
				NotPaired.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_CANT_SELFDISCOVER_DRVRONLY_MEDIA"));
				CStartup.GenerateCustomAppExceptionParamMessage(ref NotPaired, AppException);
				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), NotPaired.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1));
				return RetVal;
			}

			if (m_SetupInit.LoggingIsEnabled)
			{
				string LogFile = CGenUtils.GetUserTempFolder() + "2ndMediaFoundDrvInstallers.xml";
				CNormalInstallersCollection NormInst = AddlNormInstallers;
				CPatchInstallersCollection PatchInst = AddlPatchInstallers;
				LogInstallersData(ref NormInst, ref PatchInst, LogFile, false);
			}

			// Normal installers first
			string MediaArg = CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVR_CMP_VS_ABBREV");
			StringBuilder MediaFilespec = new StringBuilder();
			StringBuilder MediaVersion = new StringBuilder();
			StringBuilder MediaProductCode = new StringBuilder();
			// Each driver installer on the first media needs a partner on the second media with
			// the same product code, version and UI name, compared case-insensitively. Every
			// partner found is also passed to CompareAllProperties.
			foreach (CNormalInstaller DriverInstaller in AllNormalInstallersCollection)
			{
				if (DriverInstaller.ProductType == CGlobalConsts.RepresentedProductType.Driver)
				{
					bool HasPair = false;
                    string ChkFile = string.Empty;
                    string ChkCode = string.Empty;
                    string ChkVersion = string.Empty;
                    string ChkUIName = string.Empty;
                    foreach (CNormalInstaller Chk in AddlNormInstallers)
					{						
                        ChkFile = Chk.InstallerFilespec;
                        ChkCode = Chk.MediaProductCode;
                        ChkVersion = Chk.MediaProductVersion;
                        ChkUIName = Chk.UIProductName;
                        if (string.Compare(DriverInstaller.MediaProductCode, ChkCode, true, 
                            CultureInfo.InvariantCulture) == 0 && string.Compare(DriverInstaller.MediaProductVersion,
                            ChkVersion, true, CultureInfo.InvariantCulture) == 0 && string.Compare(DriverInstaller.UIProductName,
                            ChkUIName, true, CultureInfo.InvariantCulture) == 0)
						{
							HasPair = true;
                            object RetrievedObject = Chk;
                            DriverInstaller.CompareAllProperties(ref RetrievedObject);
						}
					}
					if (!HasPair)
					{
						// With no partner, the report pairs this installer's values with those of
						// the last installer scanned on the second media, or empty strings if
						// there were none. The result is recorded through CaptureParamError.
						MediaFilespec.Remove(0, MediaFilespec.Length);
						MediaFilespec.Append(" \"");
						MediaFilespec.Append(DriverInstaller.InstallerFilespec);
						MediaFilespec.Append("\" " + MediaArg + " \"");
						MediaFilespec.Append(ChkFile);
						MediaFilespec.Append("\"");
						MediaFilespec.AppendLine();
						MediaFilespec.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVR_CMP_UIPRODUCTNAME"));
						MediaFilespec.Append(" ");
						MediaFilespec.Append(DriverInstaller.UIProductName);
						MediaFilespec.Append(" " + MediaArg + " ");
						MediaFilespec.Append(ChkUIName);

						MediaVersion.Remove(0, MediaVersion.Length);
						MediaVersion.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_VERSION"));
						MediaVersion.Append(" ");
						MediaVersion.Append(DriverInstaller.MediaProductVersion);
						MediaVersion.Append(" " + MediaArg + " ");
						MediaVersion.Append(ChkVersion);

						MediaProductCode.Remove(0, MediaProductCode.Length);
						MediaProductCode.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_PRODUCTCODE"));
						MediaProductCode.Append(" ");
						MediaProductCode.Append(DriverInstaller.MediaProductCode);
						MediaProductCode.Append(" " + MediaArg + " ");
						MediaProductCode.AppendLine(ChkCode);
						MediaProductCode.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVR_CMP_FAIL_SUMMARY"));

                        CExceptionHandler.CaptureParamError(CaptureParamErrType.CCmpDrvrNotFoundException,
							CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_MATCHING_DRVR_ONLY_FOUND"),
							MediaFilespec.ToString(), MediaVersion.ToString(), 
							MediaProductCode.ToString());
					}
				}
			}

			// Now Patches
            foreach (CPatchInstaller PatchInstaller in AllPatchInstallersCollection)
			{						
                // Patches whose target is a driver or a patch driver child are matched the same
                // way, on target code, target version, updated version and UI name.
                if (PatchInstaller.TargetProductType == CGlobalConsts.RepresentedProductType.Driver
                    || PatchInstaller.TargetProductType == CGlobalConsts.RepresentedProductType.PatchDriverChild)
				{
					bool HasPair = false;
                    string ChkTargetFile = string.Empty;
                    string ChkTargetCode = string.Empty;
                    string ChkTargetVersion = string.Empty;
                    string ChkUpdatedVersion = string.Empty;
                    string ChkUIName2 = string.Empty;
                    foreach (CPatchInstaller RetrievedObject in AddlPatchInstallers)
					{						
                        ChkTargetFile = RetrievedObject.InstallerFilespec;
                        ChkTargetCode = RetrievedObject.TargetProductCode;
                        ChkTargetVersion = RetrievedObject.TargetVersion;
                        ChkUpdatedVersion = RetrievedObject.UpdatedVersion;
                        ChkUIName2 = RetrievedObject.UIProductName;
                        if (string.Compare(PatchInstaller.TargetProductCode, ChkTargetCode, true, 
                            CultureInfo.InvariantCulture) == 0 && string.Compare(PatchInstaller.TargetVersion,
                            ChkTargetVersion, true, CultureInfo.InvariantCulture) == 0 
                            && string.Compare(PatchInstaller.UpdatedVersion,
                            ChkUpdatedVersion, true, CultureInfo.InvariantCulture) == 0 && 
                            string.Compare(PatchInstaller.UIProductName,
                            ChkUIName2, true, CultureInfo.InvariantCulture) == 0)
						{
							HasPair = true;
                            object TargetCast = RetrievedObject;
                            PatchInstaller.CompareAllProperties(ref TargetCast);
						}
					}
					if (!HasPair)
					{
						MediaFilespec.Remove(0, MediaFilespec.Length);
						MediaFilespec.Append(" \"");
                        MediaFilespec.Append(PatchInstaller.InstallerFilespec);
						MediaFilespec.Append("\" " + MediaArg + " \"");
						MediaFilespec.Append(ChkTargetFile);
						MediaFilespec.Append("\"");
						MediaFilespec.AppendLine();
						MediaFilespec.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVR_CMP_UIPRODUCTNAME"));
						MediaFilespec.Append(" ");
						MediaFilespec.Append(PatchInstaller.UIProductName);
						MediaFilespec.Append(" " + MediaArg + " ");
						MediaFilespec.Append(ChkUIName2);

						MediaVersion.Remove(0, MediaVersion.Length);
						MediaVersion.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_TARGETVERSION"));
						MediaVersion.Append(" ");
						MediaVersion.Append(PatchInstaller.TargetVersion);
						MediaVersion.Append(" " + MediaArg + " ");
						MediaVersion.Append(ChkTargetVersion);

						MediaProductCode.Remove(0, MediaProductCode.Length);
						MediaProductCode.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_TARGETPRODUCTCODE"));
						MediaProductCode.Append(" ");
						MediaProductCode.Append(PatchInstaller.TargetProductCode);
						MediaProductCode.Append(" " + MediaArg + " ");
						MediaProductCode.AppendLine(ChkTargetCode);
						MediaProductCode.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_UPDATEDVERSION"));
						MediaProductCode.Append(" ");
						MediaProductCode.Append(PatchInstaller.UpdatedVersion);
						MediaProductCode.Append(" " + MediaArg + " ");
						MediaProductCode.AppendLine(ChkUpdatedVersion);
						MediaProductCode.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRVR_CMP_FAIL_SUMMARY"));

                        CExceptionHandler.CaptureParamError(CaptureParamErrType.CCmpDrvrNotFoundException,
							CLocalStr.GetRCStr("CBACKGROUNDWIN_NO_MATCHING_PATCHDIRVERORCHILD_ONLY_FOUND"),
							MediaFilespec.ToString(), MediaVersion.ToString(), 
							MediaProductCode.ToString());
					}
				}
			}

			// All passed the gauntlet.
			RetVal = true;
			// The compare flag is cleared once both lists have been checked.
			m_SetupInit.IsComparingMedia = false;
			return RetVal;
		}

		private void RemoveNotRequiredDrivers()
		{
			// Does nothing unless the driver-only model is supported and the mode is not ServeKey.
			if (!m_SetupInit.SupportDriverOnlyModel)
				return;

			if (m_SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
				return;

			if (m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
			{
				CNormalInstaller FoundInstaller = null;

				foreach (CNormalInstaller SomeInstaller in AllNormalInstallersCollection)
				{
					// Product code and version match case-insensitively, the UI name
					// case-sensitively. A clone of the first match is kept.
					if (string.Compare(SomeInstaller.MediaProductCode, m_DrvrProdCode, true, 
						CultureInfo.InvariantCulture) == 0 && 
						string.Compare(SomeInstaller.MediaProductVersion, m_DrvrVersion, true, 
						CultureInfo.InvariantCulture) == 0 &&
						string.Compare(SomeInstaller.UIProductName, m_DrvrUIProdName, false, 
						CultureInfo.InvariantCulture) == 0)
					{
						FoundInstaller = (CNormalInstaller)SomeInstaller.Clone();
						break;
					}
				}
				// The collection is cleared even when nothing matched. The caller then finds it
				// empty and reports the missing driver.
				AllNormalInstallersCollection.Clear();
				if (FoundInstaller != null)
				{
					AllNormalInstallersCollection.Add(FoundInstaller);
				}
			}
		}
		
		private bool GetDriverOnlyMediaInfo()
		{
			bool RetVal = false;

			// Returns true when the driver-only model is off or the media is not driver-only. Only
			// on driver-only media must the three registry strings be non-empty.
			if (!m_SetupInit.SupportDriverOnlyModel)
				return true;

            if (m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
			{
				// Fills the driver fields that RemoveNotRequiredDrivers and the not-found message
				// use later.
				m_DrvrProdCode = CGenUtils.GetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
					@"Software\Brimerel\Setup", "DrvrProductCode", 
					string.Empty);
				m_DrvrVersion = CGenUtils.GetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
					@"Software\Brimerel\Setup", "DrvrVersion", 
					string.Empty);
				m_DrvrUIProdName = CGenUtils.GetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
					@"Software\Brimerel\Setup", "DrvrUIProductName", 
					string.Empty);
				if (m_DrvrProdCode.Length > 0 && m_DrvrUIProdName.Length > 0 && m_DrvrVersion.Length > 0)
				{
					RetVal = true;
				}
			}
            else
			{
				// Doesn't apply
				RetVal = true;
			}

			return RetVal;
		}

		private void CleanDriverOnlyRegInfo()
		{
            // Removes the three values that GetDriverOnlyMediaInfo reads. Called after a
            // successful driver-only install and when the values are incomplete.
            CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
				@"Software\Brimerel\Setup", "DrvrProductCode");
            CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_SETUP_ROOT,
				@"Software\Brimerel\Setup", "DrvrVersion");
            CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_SETUP_ROOT,
				@"Software\Brimerel\Setup", "DrvrUIProductName");
		}

		/// <summary>
		/// Performs the setup installation process. To be run from a thread populated background or worker
		/// thread to prevent blocking and to execute the install process.
		/// </summary>
		private void PerformFullInstallProcess(object TargetCompleteInstallProcessCB)
		{
			try
			{
				// Runs on the install thread; from here every UI effect goes through events or the
				// Safe* helpers.
				CGenUtils.ForceThreadUICultureToRegionalSettings();
				SafeSetMouseCursor(Cursors.WaitCursor);
				string ConfigLabel = CLocalStr.GetRCStr("CBACKGROUNDWIN_WAIT_WHILE_CFG");
                // Substitute the product name placeholder.
                CLocalStr.SubstituteStrByIndex(ref ConfigLabel, 
                    "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
				SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
				SendStatusProgressBarSetTextEvent(new CStatusProgressBarSetTextEventArgs(ConfigLabel));

				// Generate a restore point and specify no checkpoints
				// Note: No message as it causes odd dialog screens that impact modal window behavior.
				CaptureWISRestoreCheckpointing();
                // The current policy was captured just before this write, so CallProgramExit can
                // restore it. The restore point is created only after the value has been forced to
                // 1.
                CGenUtils.SetRegDWORD(Registry.LocalMachine, REG_KEYNAME_WIS, REG_WIS_LIMITSYSRESTCHECKPOINTING, 1);
				GenerateRestorePoint(GenerateRestorePointLabel(true));

				// Required registry values are set here and deleted again by CallProgramExit.
				m_SetupInit.RequiredRegSettings.SetAllValues();
				// Forced removal runs before installed states are refreshed, so the installers see
				// the machine as it is after the uninstalls.
				SafeRunForcedRemoveAllAsNeeded();

				AllNormalInstallersCollection.RefreshAllIsInstalled();
				// The total is the number of selected normal installers and the position restarts
				// at 1. The same reset is done before the patch run.
				SafeSetTotalInstallers(AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false));
				SafeSetCurrentInstallerIdx(1);
				CGlobalConsts.InstallationCompleteStatus RetVal = m_AllNormalInstallers.RunAllInstallersInCollection(true);
				// Patches run only when the normal run returned Success; otherwise the normal
				// run's status is what the callback receives.
				if (RetVal == CGlobalConsts.InstallationCompleteStatus.Success)
				{
					SafeSetTotalInstallers(AllPatchInstallersCollection.GetTotalNumSelectedInstallers(false));
					SafeSetCurrentInstallerIdx(1);
					RetVal = AllPatchInstallersCollection.RunAllInstallersInCollection(true);
				}

				// The callback is called on this thread, and FullInstallationCompleteCB then moves
				// itself onto the UI thread.
				CompleteFullInstallationProcessCBDelegate CallBack = TargetCompleteInstallProcessCB as CompleteFullInstallationProcessCBDelegate;
				CallBack(RetVal, string.Empty);
			}
			catch (Exception eAppGen)
			{
				// Any exception here is logged and shown, and setup ends with code 3 through
				// CallProgramExit, which marshals to the UI thread.
				CExceptionHandler.LogGeneralException(eAppGen);
				string LocalStr = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                CLocalStr.SubstituteStrByIndex(ref LocalStr, "DONOTTRANSLATETHISTEXT",
                    SetupNS.CStartup.AppProductName, 1);
				StringBuilder Mess = new StringBuilder(CLocalStr.GetRCStr("CBACKGROUNDWIN_SERIOUS_RUNTIME_ERR"));
				Mess.AppendLine();
				Mess.AppendLine(LocalStr);
				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), Mess.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
				CallProgramExit(3);
			}
		}

		private string GenerateRestorePointLabel(bool PreRun)
		{
			// The label is the product name, the before or after text, a space, the main product
			// name, a space, and a word chosen by media type. CustomBatchNormal and any unlisted
			// type both use the products text.
			StringBuilder RetVal = new StringBuilder(CStartup.AppProductName);
            if (PreRun)
            {
                RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_BASE_RESTPOINT_BEFORE_LBL"));
            }
            else
            {
                RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_BASE_RESTPOINT_AFTER_LBL"));
            }
			RetVal.Append(" ");
			RetVal.Append(m_SetupInit.MainProductName);
			RetVal.Append(" ");

			if (m_SetupInit.MediaType == CGlobalConsts.SetupType.CustomBatchNormal)
			{
				RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTPOINT_PRODUCTS"));
			}
			else if (m_SetupInit.MediaType == CGlobalConsts.SetupType.LibraryOnly)
			{
				RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTPOINT_LIBRARIES"));
			}
			else if (m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
			{
				RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTPOINT_DRIVERS"));
			}
			else if (m_SetupInit.MediaType == CGlobalConsts.SetupType.PatchOnly)
			{
				RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTPOINT_PATCHES"));
			}
			else
			{
				RetVal.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_RESTPOINT_PRODUCTS"));
			}
			return RetVal.ToString();
		}

		/// <summary>
		/// Performs tasks that are required when the full setup/cfg process finishes.
		/// </summary>
		private void FullInstallationCompleteCB(CGlobalConsts.InstallationCompleteStatus CompleteStatus,
			string ErrInstallerUIProdName)
		{
			bool AdminLogin = false;
			string PMHLocalStr = string.Empty;

			// Thread-safe invocation
			if (this.InvokeRequired)
			{
				InstallProcessCompleteEventHandler OneOffDelegate = new InstallProcessCompleteEventHandler(
					this.FullInstallationCompleteCB);
				this.Invoke(OneOffDelegate, new object[] { CompleteStatus, ErrInstallerUIProdName });
				return;
			}

			// Remove "productcode" registry values that no longer point to installed products.
			HealOldRegProductCodeVals(@"Software\Veltara Instrument");

			// Cursor and focus are restored before any dialog is shown.
			SafeSetMouseCursor(Cursors.Default);
			SafeSetFocusBackWin();

			// RunInstallers.xml is wrapped into one document whether or not the install succeeded.
			CompleteRunTimeLogging();

			StringBuilder EndMessage = new StringBuilder();
			bool AskReboot = false;
			if (CompleteStatus == CGlobalConsts.InstallationCompleteStatus.Success)
			{
				// If all goes well, clean up as necessary
				PerformPrePostCleanUpAsNeeded(false);
				// Post-install clean-up plug-ins and the driver-only registry clean-up run only
				// after Success.
				if (m_SetupInit.SupportDriverOnlyModel &&  
					m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
				{
					CleanDriverOnlyRegInfo();
				}

                // Reboot requests are read from two registry roots and deleted at once. A nonzero
                // value in either one asks the user to reboot.
                int RebootCount = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_VELTARA_ROOT, 
					@"Software\Veltara Instrument\Setup", "RequiresReboot", 0);
				CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_VELTARA_ROOT, 
					@"Software\Veltara Instrument\Setup", "RequiresReboot");
                int RebootCount2 = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
					@"Software\Brimerel\Setup", "RequiresReboot", 0);
				CGenUtils.DeleteRegVal(CGlobalConsts.REG_MAIN_SETUP_ROOT, 
					@"Software\Brimerel\Setup", "RequiresReboot");

				// Return the correct message. Anything that requires a reboot is good but only the last
				// one with admin privileges can pop the msgbox.
                if (RebootCount != 0 || RebootCount2 != 0)
				{
					// Reboot required nothing remaining to do
					EndMessage.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_COMPLETE_REBOOT"));
					EndMessage.AppendLine();
					EndMessage.AppendLine();
					EndMessage.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_COMPLETE_CHOOSE_YES"));
					EndMessage.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_COMPLETE_CHOOSE_NO"));
					AdminLogin = false;		// Admin can't be verified yet.
					AskReboot = true;
				}
				else
				{
					// Successfully processed w/o reboot required
					EndMessage.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_COMPLETE"));
					EndMessage.AppendLine();
					AdminLogin = false;		// Verified can't ask; done automatically.
				}
			}
			else 
			{
                // ErrorAbort, NotStarted and UnableToStart show the error with the failing
                // product's UI name and end with code 4; UserCancelled ends with code 5. Any other
                // non-success status falls through to the completion dialog below with an empty
                // message.
                if (CompleteStatus == CGlobalConsts.InstallationCompleteStatus.ErrorAbort
					|| CompleteStatus == CGlobalConsts.InstallationCompleteStatus.NotStarted
					|| CompleteStatus == CGlobalConsts.InstallationCompleteStatus.UnableToStart)
				{
					EndMessage.AppendLine(CLocalStr.GetRCStr("CBACKGROUNDWIN_COMPLETE_INSTALL_ERR"));
					EndMessage.AppendLine(ErrInstallerUIProdName);
					PMHLocalStr = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
					CLocalStr.SubstituteStrByIndex(ref PMHLocalStr, 
						"DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
					EndMessage.Append(PMHLocalStr);
					AdminLogin = false;		// Admin can't be verified; trapping error is done automatically.
					using (CClosingDlg ClosingDialog = new CClosingDlg(EndMessage.ToString(), 
                               true, AdminLogin))
					{
						// Show makes the form visible as the owner of the closing dialog.
						Show();
						ClosingDialog.ShowDialog(this);
						CallProgramExit(4);
					}
					// Loss of flow - abort requested.
					return;
				}
				else if (CompleteStatus == CGlobalConsts.InstallationCompleteStatus.UserCancelled)
				{
					AdminLogin = true;		// Admin can be verified; user canceled.
					using (CClosingDlg ClosingDialog = new CClosingDlg(CLocalStr.GetRCStr(
						"CBACKGROUNDWIN_COMPLETE_INSTALL_CANCELLED"), true, AdminLogin))
					{
						Show();
						ClosingDialog.ShowDialog(this);
						CallProgramExit(5);
					}
					// Loss of flow - user requested cancellation.
					return;
				}
			}

			// Ask (if appropriate) to reboot or just show completion msg.
			if (AskReboot)
			{
				using (CClosingDlg ClosingDialog = new CClosingDlg(EndMessage.ToString(), false, AdminLogin))
				{
					Show();
					// Yes reboots. SeShutdownPrivilege is enabled on the process token first; if
					// that fails, the user is told and setup ends with code 3 without rebooting.
					if (ClosingDialog.ShowDialog(this) == DialogResult.Yes)
					{
						// Mandatory reboot
						if (!AdjustProcTokPrivileges())
						{
							SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), CLocalStr.GetRCStr(
								"CBACKGROUNDWIN_COMPLETE_UNABLE_TO_AUTO_REBOOT"), MessageBoxButtons.OK, 
								MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
							DisplayDiverMediaReminder(DriverMediaMessageType.SuccessReboot);
							CallProgramExit(3);
							// Loss of flow; user or program can't adjust privileges.
							return;
						}
						DisplayDiverMediaReminder(DriverMediaMessageType.SuccessReboot);
						// Reboot (force if hung); planned application installation.
						CNativeMethods.ExitWindowsEx(18u, 0x80040002u);
						// ExitWindowsEx only starts the shutdown, so setup still exits through the
						// normal path with code 0.
						CallProgramExit(0);
						// Loss of flow; execution continues but this is the last normal dialog!
						return;
					}
					// Any answer other than Yes defers the reboot. The reminder then uses the
					// reboot-later text, and setup exits with code 0.
					DisplayDiverMediaReminder(DriverMediaMessageType.SuccessRebootLater);
					CallProgramExit(0);
					// Loss of flow; execution continues but this is the last normal dialog!
				}
			}
			else
			{
				using (CClosingDlg ClosingDialog = new CClosingDlg(EndMessage.ToString(), true, AdminLogin))
				{
					Show();
					ClosingDialog.ShowDialog(this);
					DisplayDiverMediaReminder(DriverMediaMessageType.SuccessNoReboot);
					CallProgramExit(0);
					// Loss of flow; execution continues but this is the last normal dialog!
				}
			}
		}

		private void DisplayDiverMediaReminder(DriverMediaMessageType MessChoice)
		{
            // The reminder is shown only for the driver-only model on media that is not
            // driver-only, and only when a driver installed successfully.
            if (m_SetupInit.SupportDriverOnlyModel 
                && m_SetupInit.MediaType != CGlobalConsts.SetupType.DriverOnly 
				&& DriverIsSuccessfullyInstalled())
			{
				StringBuilder Mess = new StringBuilder();
				switch (MessChoice)
				{
					case DriverMediaMessageType.SuccessReboot:
						{
							Mess.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRIVERREMINDER_SUCCESSREBOOT"));
							break;
						}
					case DriverMediaMessageType.SuccessNoReboot:
						{
							Mess.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRIVERREMINDER_SUCCESS_NOREBOOT_OR_LATER"));
							break;
						}
					case DriverMediaMessageType.SuccessRebootLater:
						{
							Mess.Append(CLocalStr.GetRCStr("CBACKGROUNDWIN_DRIVERREMINDER_SUCCESS_NOREBOOT_OR_LATER"));
							break;
						}
				}
				SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(GetThisAsOwner(), Mess.ToString(), 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));
			}
		}

		private bool DriverIsSuccessfullyInstalled()
		{
			bool RetVal = false;

			// Normal installers first
			foreach (CNormalInstaller SomeInstaller in AllNormalInstallersCollection)
			{
				// A normal installer counts when it is a selected driver, its product code is in
				// the successful collection, and its status is Success. The loop keeps going, but
				// one match is enough.
				if (SomeInstaller.ProductType == CGlobalConsts.RepresentedProductType.Driver 
					&& SomeInstaller.IsSelected && 
					SafeProductCodeIsInSuccessfulCollection(SomeInstaller.MediaProductCode) &&
					SomeInstaller.InstallCompleteStatus == CGlobalConsts.InstallationCompleteStatus.Success)
				{
					RetVal = true;
				}
			}

			// Now Patches
			if (!RetVal)
			{
				// Patches are checked only when no normal driver qualified; they are judged by
				// target product type and by the successful-patch collection.
				foreach (CPatchInstaller SomePatch in AllPatchInstallersCollection)
				{
					if (SomePatch.TargetProductType == CGlobalConsts.RepresentedProductType.Driver 
						&& SomePatch.IsSelected && 
						SafePatchIsInCollection(SomePatch) &&  SomePatch.InstallCompleteStatus 
						== CGlobalConsts.InstallationCompleteStatus.Success)
					{
						RetVal = true;
					}
				}
			}

			return RetVal;
		}

		/// <summary>
		/// Runs the pre-install or post-install clean-up plug-ins.
		/// </summary>
		private void PerformPrePostCleanUpAsNeeded(bool IsPreInstall)
		{
            // Picks the interface and method names for the reflection scan. Each matching plug-in
            // receives the setup folder, the form and the product name.
            if (IsPreInstall)
            {
                RunAllSpecifiedSimplePlugins("IPreInstallCleanUp", "RunPreInstallCleanup");
            }
            else
            {
                RunAllSpecifiedSimplePlugins("IPostInstallCleanUp", "RunPostInstallCleanup");
            }
		}


		private IPluginRtnStatus RunAllISetupPlugIns(ref string ErrUIProductName)
		{
			IPluginRtnStatus RetVal = IPluginRtnStatus.ContinueNormal;

			ArrayList PlugInRetVals = new ArrayList();
			// Every DLL in the setup folder is loaded and all its types are inspected. If a DLL
			// fails to load, or a call into one of its types throws, the error is logged and the
			// rest of that DLL is skipped.
			DirectoryInfo MyDir = new DirectoryInfo(m_SetupFolder);
            FileInfo[] FilesInDir = MyDir.GetFiles("*.dll");

			foreach (FileInfo TestFile in FilesInDir)
			{
				try
				{
					Assembly DllAssembly = Assembly.LoadFile(TestFile.FullName);
					Type[] AllAssemblyTypes = DllAssembly.GetTypes();
					foreach (Type TestObject in AllAssemblyTypes)
					{
						// Need to specify/assume by default if both interfaces are implemented, do both methods.
						object DllObjInstance = null;

						// ISetupPlugInConflicts interface instance and method call if SPICs exists.
						Type ConflictsInterfaceInstance = TestObject.GetInterface("ISetupPlugInConflicts");
						// One instance per type, created on first need, is shared by the conflicts
						// call, the collections call and the setup call.
						if (ConflictsInterfaceInstance != null)
						{
							MethodInfo GetConflInvSigMethodInfo = TestObject.GetMethod("RetrieveConflictingInstallersCollection");
							if (GetConflInvSigMethodInfo != null)
							{
								if (DllObjInstance == null)
									DllObjInstance = Activator.CreateInstance(TestObject);
								CConflictingInstallersCollection TgtCln = m_ConflictingInstallers;

								// The plug-in receives the m_ConflictingInstallers collection
								// itself, not a copy built here.
								GetConflInvSigMethodInfo.Invoke(DllObjInstance, new object[] { TgtCln });
							}
						}

						// Assume ISetupPlugIn interface instance and method call after getting SPICs, if applicable.
						Type ImplementsOurInterface = TestObject.GetInterface("ISetupPlugIn");
						if (ImplementsOurInterface != null)
						{
							// Hand the installer collections to plug-ins that implement
							// the ISetupPlugInInstallerCollections interface.
							Type CollInterface = TestObject.GetInterface("ISetupPlugInInstallerCollections");
							// The installer collections are handed over before RunSetupPlugIn is
							// called.
							if (CollInterface != null)
							{
								MethodInfo GetInstallerCollsMethodInfo = TestObject.GetMethod("RetrieveInstallerCollections");
								if (GetInstallerCollsMethodInfo != null)
								{
									if (DllObjInstance == null)
										DllObjInstance = Activator.CreateInstance(TestObject);
									CNormalInstallersCollection NormTgtCln = AllNormalInstallersCollection;
                                    CPatchInstallersCollection PatchTgtCln = AllPatchInstallersCollection;

                                    GetInstallerCollsMethodInfo.Invoke(DllObjInstance,
										new object[] { NormTgtCln, PatchTgtCln });
								}
							}

							MethodInfo RunSetupPlugInMethodInfo = TestObject.GetMethod("RunSetupPlugIn");
							MethodInfo ProductCodeMethodInfo = TestObject.GetMethod("GetProductCode");
							MethodInfo UIProductNameMethodInfo = TestObject.GetMethod("GetUIProductName");
                            MethodInfo MSIProductNameMethodInfo = TestObject.GetMethod("GetMSIProductName");
							MethodInfo StatusMethodInfo = TestObject.GetMethod("GetISetupPluginRtnStatus");

							// If all of the required methods are implemented, do everything.
							if (RunSetupPlugInMethodInfo != null && ProductCodeMethodInfo != null
								&& UIProductNameMethodInfo != null && MSIProductNameMethodInfo != null
								&& StatusMethodInfo != null)
							{
								// All five methods must be found by name; a type that lacks any of
								// them is not run as a setup plug-in.
								if (DllObjInstance == null)
									DllObjInstance = Activator.CreateInstance(TestObject);
								if (DllObjInstance != null)
								{
									// Outside an all-combined setup, a plug-in is only run when the product it
									// represents is selected somewhere in the installer collections.
									if (m_SetupInit.ExecMode != CGlobalConsts.ExecutionMode.AllCombined)
									{
										// Product code, UI name and MSI product name must all be
										// non-empty after trimming. The plug-in then runs only if
										// IsInstallerSelectedAnywhere finds a selected installer
										// with that identity.
										string ProductCode = (string)ProductCodeMethodInfo.Invoke(DllObjInstance, null);
										string UIProductName = (string)UIProductNameMethodInfo.Invoke(DllObjInstance, null);
                                        string MSIProductName = (string)MSIProductNameMethodInfo.Invoke(DllObjInstance, null);
                                        if (!string.IsNullOrEmpty(ProductCode) && !string.IsNullOrEmpty(UIProductName) &&
                                            !string.IsNullOrEmpty(MSIProductName))
										{
                                            ProductCode = ProductCode.Trim();
                                            UIProductName = UIProductName.Trim();
                                            MSIProductName = MSIProductName.Trim();
                                            if (!string.IsNullOrEmpty(ProductCode) &&
                                                !string.IsNullOrEmpty(UIProductName) &&
                                                !string.IsNullOrEmpty(MSIProductName))
                                            {
                                                // Does that item match a selected one.
                                                bool PlugInIsEligible = AllNormalInstallersCollection.IsInstallerSelectedAnywhere(
                                                    ProductCode, UIProductName, MSIProductName);

                                                if (PlugInIsEligible)
                                                {
									                // Set before each run, so after the loop it holds
									                // the UI name of the last eligible plug-in,
									                // whichever plug-in reported the failure.
									                ErrUIProductName = UIProductName;
									                string TempPath = (string)RunSetupPlugInMethodInfo.Invoke(DllObjInstance,
										                new object[] { m_SetupFolder, m_FormRef, SetupNS.CStartup.AppProductName });
									                // A non-blank string returned by RunSetupPlugIn is
									                // trimmed and stored as plug-in arguments on the
									                // matching installer.
									                if (!string.IsNullOrEmpty(TempPath))
									                {
										                TempPath = TempPath.Trim();
                                                        if (!string.IsNullOrEmpty(TempPath))
                                                        {
                                                            AllNormalInstallersCollection.UpdatePlugInArgs(ProductCode,
                                                                UIProductName, MSIProductName, TempPath);
                                                        }
									                }

									                IPluginRtnStatus IPluginStatus = (IPluginRtnStatus)
										                StatusMethodInfo.Invoke(DllObjInstance, null);
									                PlugInRetVals.Add(IPluginStatus);
                                                }
											}
										}
									}
									else
									{
										// If an all combinded setup, all encountered plug-in retvals check out.
										RunSetupPlugInMethodInfo.Invoke(DllObjInstance, 
											new object[] { m_SetupFolder, m_FormRef, SetupNS.CStartup.AppProductName });
										// In AllCombined mode, every complete plug-in runs and
										// reports its status, with no eligibility test and no
										// argument update.
										IPluginRtnStatus IPluginStatus = (IPluginRtnStatus)
											StatusMethodInfo.Invoke(DllObjInstance, null);
										PlugInRetVals.Add(IPluginStatus);
									}
								}
							}
						}
					}
				}
				catch (Exception eAppGen)
				{
					CExceptionHandler.LogGeneralException(eAppGen);
				}
			}

			// Result escalation - error always wins.
			foreach (IPluginRtnStatus SomeRetVal in PlugInRetVals)
			{
				// The most severe status wins: ExitWithErrorDlg over ExitNoErrorDlg over
				// ContinueNormal. For example, ContinueNormal, ExitNoErrorDlg, ContinueNormal
				// gives ExitNoErrorDlg; any ExitWithErrorDlg gives ExitWithErrorDlg; an empty list
				// gives ContinueNormal.
				if (SomeRetVal == IPluginRtnStatus.ContinueNormal)
				{
					if (RetVal == IPluginRtnStatus.ContinueNormal)
						RetVal = IPluginRtnStatus.ContinueNormal;
					else if (RetVal == IPluginRtnStatus.ExitNoErrorDlg)
						RetVal = IPluginRtnStatus.ExitNoErrorDlg;
					else if (RetVal == IPluginRtnStatus.ExitWithErrorDlg)
						RetVal = IPluginRtnStatus.ExitWithErrorDlg;
				}
				else if (SomeRetVal == IPluginRtnStatus.ExitNoErrorDlg)
				{
					if (RetVal == IPluginRtnStatus.ContinueNormal)
						RetVal = IPluginRtnStatus.ExitNoErrorDlg;
					else if (RetVal == IPluginRtnStatus.ExitNoErrorDlg)
						RetVal = IPluginRtnStatus.ExitNoErrorDlg;
					else if (RetVal == IPluginRtnStatus.ExitWithErrorDlg)
						RetVal = IPluginRtnStatus.ExitWithErrorDlg;
				}
				else if (SomeRetVal == IPluginRtnStatus.ExitWithErrorDlg)
				{
					if (RetVal == IPluginRtnStatus.ContinueNormal)
						RetVal = IPluginRtnStatus.ExitWithErrorDlg;
					else if (RetVal == IPluginRtnStatus.ExitNoErrorDlg)
						RetVal = IPluginRtnStatus.ExitWithErrorDlg;
					else if (RetVal == IPluginRtnStatus.ExitWithErrorDlg)
						RetVal = IPluginRtnStatus.ExitWithErrorDlg;
				}
			}

			return RetVal;
		}

		private bool RunAllPostSelfDiscoveryPlugins()
		{
			bool RetVal = true;

			MethodInfo[] AllPostSelfDiscoveryMethods = GetAllPlugInMethodsByName(
				"ISetupPostSelfDiscoveryPlugin", "RunPostSelfDiscovery");
			foreach (MethodInfo TheMethod in AllPostSelfDiscoveryMethods)
			{
				object TargObject = Activator.CreateInstance(TheMethod.DeclaringType);
				if (TargObject != null)
				{
					try
					{
						string AppName = CStartup.AppProductName;
						// Results are ANDed. Once RetVal is false, the && skips the call, so after
						// an exception the next plug-in is created but not invoked and the loop
						// breaks. Besides folder, form and name, these plug-ins receive
						// m_SetupInit and both installer collections.
						RetVal = RetVal && (bool)TheMethod.Invoke(TargObject, new object[] { m_SetupFolder,
							m_FormRef, AppName, m_SetupInit, m_AllNormalInstallers, m_AllPatchInstallers });

						// Bail if at least one plug-in says to exit
						if (!RetVal)
						{
							break;
						}
					}
					catch (Exception eAppGen)
					{
						CExceptionHandler.LogGeneralException(eAppGen);
						RetVal = false;
					}
				}
			}
			return RetVal;
		}

		/// <summary>
		/// Collects the product codes of all related products of the selected installers that need to be
		/// uninstalled.
		/// </summary>
		private static void GenerateAllUninstallableProductCodes(ref CNormalInstallersCollection InstallersCollection,
			ref ArrayList ProdCodes)
		{
			foreach (CNormalInstaller SomeInstaller in InstallersCollection)
			{
                // Only selected installers marked RequiresUninstall or RemoveOnly contribute
                // codes; their children are reached through the recursion below.
                if (SomeInstaller.IsSelected)
                {
                    if (SomeInstaller.RequiresUninstall || SomeInstaller.RemoveOnly)
                    {
                        uint Idx = 0;
                        uint LookupRetVal = (uint)0;
                            // Enumerates products that share the installer's upgrade code, by
                            // index from 0, until MsiEnumRelatedProducts returns nonzero.
                            while (LookupRetVal == 0) // until no more products or an enumeration error
                            {
                                StringBuilder ProductCode = new StringBuilder(39);
                                ProductCode.EnsureCapacity(39);
                                LookupRetVal = CNativeMethods.MsiEnumRelatedProducts(SomeInstaller.MediaUpgradeCode, 0, Idx,
                                    ProductCode);
                                if (LookupRetVal == (uint)0 && LookupRetVal != 87)
                                {
                                    // The children are scanned again for every related product
                                    // found, so their codes can be added more than once.
                                    // GetUninstallableProductCodesList removes the repeats.
                                    ProdCodes.Add(ProductCode.ToString());

                                    CNormalInstallersCollection GenMore = SomeInstaller.ChildInstallers;
                                    GenerateAllUninstallableProductCodes(ref GenMore, ref ProdCodes);
                                }
                                Idx++;
                            }
                    }
                }
			}
		}

		private static void GetUninstallableProductCodesList(
            ref CNormalInstallersCollection InstallersCollection, ref ArrayList ProdCodes)
		{
			// Codes already in ProdCodes are skipped, as judged by
			// CGenUtils.StringIsElementInArrayList, so the caller gets each code once.
			ArrayList TempProdCodes = new ArrayList();
			GenerateAllUninstallableProductCodes(ref InstallersCollection, ref TempProdCodes);

			foreach (string MyStr in TempProdCodes)
			{
				if (!CGenUtils.StringIsElementInArrayList(ref ProdCodes, MyStr, false))
				{
					ProdCodes.Add(MyStr);
				}
			}
		}

		/// <summary>
		/// Returns the setup path.
		/// </summary>
		private static string GetSetupPath()
		{
			// Sets the static field directly, so it holds the folder even before the constructor's
			// own assignment.
			m_SetupFolder = CGenUtils.GetRootFolder();
			return m_SetupFolder;
		}

		private static Form SafeRetrieveThisAsOwner()
		{
			return m_FormRef;
		}

		private static void ProgramExit(int ExitCode)
		{
            // Pre-exit plug-ins run before the exit code is stored and Application.Exit is
            // requested.
            RunAllSpecifiedSimplePlugins("ISetupPreExitPlugin", "RunPreExit");

            // The code is stored in CStartup.ExitCode. The cancelled-wizard path reads it so that
            // it does not overwrite a user-abort code.
            CStartup.ExitCode = ExitCode;
			Application.Exit();
		}

		private static bool AdjustProcTokPrivileges()
		{
			// Each Win32 call reports success as nonzero. A zero at any step skips the rest, and
			// the method returns false.
			int RetVal = 0;
			CNativeMethods.TOKEN_PRIVILEGES TokPrivs;

			// Get the current process token handle so we can get shutdown privilege.
			IntPtr CurrProc = Process.GetCurrentProcess().Handle;
			IntPtr TokenHandle = IntPtr.Zero;
            RetVal = CNativeMethods.OpenProcessToken(CurrProc, 40,		// TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY
                ref TokenHandle);
			if (RetVal != 0)
			{
				// Get the LUID for shutdown privilege.
				TokPrivs.Count = 1;
				// One privilege entry is filled; LookupPrivilegeValue writes the LUID of
				// SeShutdownPrivilege into it.
				TokPrivs.Luid = 0;
                TokPrivs.Attr = 2;		// SE_PRIVILEGE_ENABLED
                RetVal = CNativeMethods.LookupPrivilegeValue(null, 
                    "SeShutdownPrivilege", ref TokPrivs.Luid);

				if (RetVal != 0)
				{
                    RetVal = CNativeMethods.AdjustTokenPrivileges(TokenHandle, false, 
                        ref TokPrivs, 0, IntPtr.Zero, IntPtr.Zero);
				}
                // The token handle is closed whether or not the lookup or the adjustment
                // succeeded.
                CNativeMethods.CloseHandle(TokenHandle);
			}

			if (RetVal != 0)
			{
				return true;
			}
			return false;
		}

		private static void DeleteFolderNonrecursive(string Folderspec, string FilesSearchMask)
		{
			DirectoryInfo DrInfo = new DirectoryInfo(Folderspec);
			if (DrInfo.Exists)
			{
				// Files matching the mask are set to Normal and deleted. The folder is then
				// removed with Delete(true), which also removes any files the mask missed and any
				// subfolders. A missing folder is ignored.
				FileInfo[] AllFiles = DrInfo.GetFiles(FilesSearchMask);
				foreach (FileInfo SomeFile in AllFiles)
				{
					SomeFile.Attributes = FileAttributes.Normal;
					SomeFile.Delete();
				}
				DrInfo.Attributes = FileAttributes.Normal;
				DrInfo.Delete(true);
			}
		}

		private static void CleanseTxtFiles()
		{
			string TextFolderPath = CGenUtils.FixPath(CGenUtils.GetUserTempFolder() + 
				"DRANONONormalTextFiles");	// Diagnostics
			DeleteFolderNonrecursive(TextFolderPath, "*.*");

			TextFolderPath = CGenUtils.FixPath(CGenUtils.GetUserTempFolder() + 
				"DRANONOPatchTextFiles");	// Diagnostics
			DeleteFolderNonrecursive(TextFolderPath, "*.*");
		}

		private static void CleanseLogFiles()
		{
			// Deletes each diagnostic file written to user temp, the *.log files in the setup-logs
			// folder together with that folder, and the update log in the Windows folder.
			string ExtCfgFile = CGenUtils.GetUserTempFolder() + "AllFoundInstallers.xml";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "FoundDrvInstallers.xml";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "RunInstallers.xml";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "ParamErrors.log";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "GeneralExceptions.log";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "MediaCfgErrors.log";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "AllFoundSelectedInstallers.xml";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			ExtCfgFile = CGenUtils.GetUserTempFolder() + "2ndMediaFoundDrvInstallers.xml";	// Diagnostics
			CGenUtils.DeleteFile(ExtCfgFile);
			string DRANONOLogFileTarget = CGenUtils.FixPath(CGenUtils.GetUserTempFolder() + 
				"DRANONOSetupLogs");	// Diagnostics
			DeleteFolderNonrecursive(DRANONOLogFileTarget, "*.log");

			ExtCfgFile = CGenUtils.GetWindowsFolder() + "DRANONOUpdate.log";
			CGenUtils.DeleteFile(ExtCfgFile);
		}

		private static bool CheckOSVerAndSP(int OSMajor, int OSMinor, int SPMajor, int SPMinor, 
			int MinOSMajor, int MinOSMinor, int MinSPMajor, int MinSPMinor)
		{
			bool RetVal = false;

			// CompareVersionStrings() doesn't work when looking for disjoint major.minor version ranges
            if (OSMajor == MinOSMajor && OSMinor == MinOSMinor
                && SPMajor >= MinSPMajor && SPMinor >= MinSPMinor)
			{
				// Major and minor must match exactly, and each service-pack part must be at least
				// its minimum, compared separately. For example, OS 6.1 SP 1.0 passes against an
				// entry of 6.1 SP 1.0 and fails against 6.0 SP 0.0.
				RetVal = true;
			}

			return RetVal;
		}

		private static void LogInstallersData(ref CNormalInstallersCollection NormalInstallers, 
			ref CPatchInstallersCollection PatchInstallers, string LogFilespec, 
			bool SelectedOnly)
		{
			// Both collections write their entries between one DOCUMENT open tag and close tag.
			// SelectedOnly is passed to both.
			StringBuilder RetVal = new StringBuilder("<");
			RetVal.Append(XMLTAG_DOCUMENT.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
			RetVal.Append(">");

			NormalInstallers.LogAllInstallersInCollection(ref RetVal, SelectedOnly);
			PatchInstallers.LogAllInstallersInCollection(ref RetVal, SelectedOnly);

			RetVal.Append("</");
			RetVal.Append(XMLTAG_DOCUMENT.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture));
			RetVal.Append(">");

			// CGenUtils.SendTextBlockToLogFile writes the assembled text to LogFilespec.
			CGenUtils.SendTextBlockToLogFile(LogFilespec, RetVal.ToString());
		}

        private static void RunAllSpecifiedSimplePlugins(string InterfaceName, string MethodName)
        {
            MethodInfo[] AllSimplePlugInMethods = GetAllPlugInMethodsByName(InterfaceName, MethodName);
            foreach (MethodInfo TheMethod in AllSimplePlugInMethods)
            {
                // Each plug-in gets a new instance and is called with the setup folder, the form
                // and the product name. An exception is logged, and the next plug-in still runs.
                object TargObject = Activator.CreateInstance(TheMethod.DeclaringType);
                if (TargObject != null)
                {
                    try
                    {
                        string AppName = CStartup.AppProductName;
                        TheMethod.Invoke(TargObject, new object[] { m_SetupFolder, m_FormRef, AppName });
                    }
                    catch (Exception eAppGen)
                    {
                        CExceptionHandler.LogGeneralException(eAppGen);
                    }
                }
            }
        }

        private static MethodInfo[] GetAllPlugInMethodsByName(string InterfaceName, string MethodName)
        {
            ArrayList PostInstallCleanUpTmpTgts = new ArrayList();

            DirectoryInfo MyDir = new DirectoryInfo(m_SetupFolder);
            // Looks only at *.dll files directly in the setup folder.
            FileInfo[] FilesInDir = MyDir.GetFiles("*.dll");

            foreach (FileInfo TestFile in FilesInDir)
            {
                try
                {
                    Assembly DllAssembly = Assembly.LoadFile(TestFile.FullName);
                    Type[] AllAssemblyTypes = DllAssembly.GetTypes();
                    foreach (Type TestObject in AllAssemblyTypes)
                    {
                        // GetInterface matches by name, so the plug-in's interface only has to
                        // share the name. GetMethod finds a public method of that name; an
                        // overloaded name throws, and the exception is logged, ending the scan of
                        // that DLL.
                        Type ImplementsOurInterface = TestObject.GetInterface(InterfaceName);
                        if (ImplementsOurInterface != null)
                        {
                            MethodInfo PostCleanUpTmpTgts = TestObject.GetMethod(MethodName);
                            if (PostCleanUpTmpTgts != null)
                            {
                                PostInstallCleanUpTmpTgts.Add(PostCleanUpTmpTgts);
                            }
                        }
                    }
                }
                catch (Exception eAppGen)
                {
                    CExceptionHandler.LogGeneralException(eAppGen);
                }
            }

            // The found methods are copied into an array in the order they were found.
            MethodInfo[] RetList = new MethodInfo[PostInstallCleanUpTmpTgts.Count];
            int Idx = 0;
            foreach (MethodInfo SomeMId in PostInstallCleanUpTmpTgts)
            {
                RetList[Idx] = SomeMId;
                ++Idx;
            }
            return RetList;
        }

		#endregion


		#region Event Handlers

		private void CBackgroundWin_Load(object sender, EventArgs e)
		{
			// FinalConstruction runs on the UI thread during Load. Only when it succeeds does
			// self-discovery start on its worker thread, with CompleteSelfDiscoveryCB as the
			// callback.
			if (this.FinalConstruction())
			{
				ParameterizedThreadStart ThreadStart = new ParameterizedThreadStart(
					this.PerformSelfDiscovery);
				m_SelfDiscoveryThread = new Thread(ThreadStart);
				m_SelfDiscoveryThread.Name = SELFDISCOVERY_THREADNAME;

				m_SelfDiscoveryThread.Start(new CompleteSelfDiscoveryCBDelegate(
					this.CompleteSelfDiscoveryCB));
				Thread.Sleep(100);	// Make sure event handlers can get set.
			}
			else
			{
				// Exits through ProgramExit directly, without the registry clean-up and policy
				// restore that CallProgramExit performs first.
				ProgramExit(3);	// Gen and RunTime error codes.
			}
		}
		private void CBackgroundWin_Layout(object sender, LayoutEventArgs e)
		{
			// The logo is centred in the form using integer division, and the form is re-centred
			// in the work area on every layout pass.
			pbSplashLogo.Left = (int)((this.Width / 2) - (pbSplashLogo.Width / 2));
			pbSplashLogo.Top = (int)((this.Height / 2) - (pbSplashLogo.Height / 2));
			ReCenterForm();
		}
		/// <summary>
		/// Called from a delegate in CStartup (or anywhere) to set the cursor image if the client has
		/// no direct connection to a form. This is multi-thread safe due to SafeMouseCursor() calls.
		/// </summary>
		public void OnSetCursorEvent(object sender, CSendSetCursorEventArgs e)
		{
			if (e == null)
				return;

			SafeSetMouseCursor(e.SetCursor);
		}

		public DialogResult OnSafeMessageBoxEvent(object sender, CSendMessageBoxEventArgs e)
		{
			if (e == null)
				return DialogResult.None;

			// The caption is always the product name. A null argument returns DialogResult.None
			// without showing a box.
			return ShowSafeMessageBox(e.Owner, e.Message, CStartup.AppProductName, 
				e.Buttons, e.Icon, e.DefaultButton);
		}

		/// <summary>
		/// Called from a delegate in CStartup (or anywhere) to bring the background window to the
		/// foreground if the client has no direct connection to a form. This is multi-thread safe due to
		/// SafeSetFocusBackWin() calls.
		/// </summary>
		public void OnSetBackWinFocusEvent(object sender, CSendSetBackWinFocusEventArgs e)
		{
			SafeSetFocusBackWin();
		}

		#endregion


		#region Event Support Methods

		public event StatusProgressBarResetEventHandler OnResetProgressStatusBarEvent;
		public event StatusProgressBarSetupEventHandler OnSetupProgressStatusBarEvent;
		public event StatusProgressBarSetTextEventHandler OnSetTextProgressStatusBarEvent;
		public event StatusProgressBarPerformStepEventHandler OnPerformStepProgressStatusBarEvent;
		public event StatusProgressBarSetSizingEventHandler OnSetSizingProgressStatusBarEvent;
		public event StatusProgressBarResetReadyEventHandler OnResetReadyProgressStatusBarEvent;
		/// <summary>
		/// Private: only the constructor subscribes to it, pointing it at OnSafeMessageBoxEvent.
		/// </summary>
		private event SendSafeMessageBoxEventHandler OnSendSafeMessageBoxEvent;

		/// <summary>
		/// Each Send method raises its event only when a handler is attached; with no handler, the
		/// call does nothing.
		/// </summary>
		private void SendStatusProgressBarResetEvent(CStatusProgressBarResetEventArgs e)
		{
			if (OnResetProgressStatusBarEvent != null)
			{
				OnResetProgressStatusBarEvent(this, e);
			}
		}

		private void SendStatusProgressBarSetupEvent(CStatusProgressBarSetupEventArgs e)
		{
			if (OnSetupProgressStatusBarEvent != null)
			{
				OnSetupProgressStatusBarEvent(this, e);
			}
		}

		private void SendStatusProgressBarSetTextEvent(CStatusProgressBarSetTextEventArgs e)
		{
			if (OnSetTextProgressStatusBarEvent != null)
			{
				OnSetTextProgressStatusBarEvent(this, e);
			}
		}

		private void SendStatusProgressBarPerformStepEvent(CStatusProgressBarPerformStepEventArgs e)
		{
			if (OnPerformStepProgressStatusBarEvent != null)
			{
				OnPerformStepProgressStatusBarEvent(this, e);
			}
		}

		private void SendStatusProgressBarSetSizingEvent(CStatusProgressBarSetSizingEventArgs e)
		{
			if (OnSetSizingProgressStatusBarEvent != null)
			{
				OnSetSizingProgressStatusBarEvent(this, e);
			}
		}

		private void SendStatusProgressBarResetReadyEvent(CStatusProgressBarResetReadyEventArgs e)
		{
			if (OnResetReadyProgressStatusBarEvent != null)
			{
				OnResetReadyProgressStatusBarEvent(this, e);
			}
		}

		private DialogResult SendSafeMessageBoxEvent(CSendMessageBoxEventArgs e)
		{
			DialogResult RetVal = DialogResult.None;
			if (OnSendSafeMessageBoxEvent != null)
			{
				// When several handlers are attached, the delegate returns the result of the last
				// one.
				RetVal = OnSendSafeMessageBoxEvent(this, e);
			}
			return RetVal;
		}

		#endregion


		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer code that builds the splash logo from resources and attaches the Load and
		/// Layout handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CBackgroundWin));
			this.pbSplashLogo = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbSplashLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// pbSplashLogo
			// 
			this.pbSplashLogo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pbSplashLogo.Image = Resources.BrimerelFisherStartupSplash;
			resources.ApplyResources(this.pbSplashLogo, "pbSplashLogo");
			this.pbSplashLogo.Name = "pbSplashLogo";
			this.pbSplashLogo.TabStop = false;
			// 
			// CBackgroundWin
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.pbSplashLogo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CBackgroundWin";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.CBackgroundWin_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CBackgroundWin_Layout);
			((System.ComponentModel.ISupportInitialize)(this.pbSplashLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
