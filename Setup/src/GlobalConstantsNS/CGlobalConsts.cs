using System;
using Microsoft.Win32;

namespace GlobalConstantsNS
{
  /// <summary>
  /// Static holder of constants. The private constructor blocks instances.
  /// </summary>
  public sealed class CGlobalConsts
  {
    private CGlobalConsts()
    {}

    // RegistryKey(s) don't have consts, and since they are the largest 
    // chunk of the MSI table, we include most of them in this class
    public static readonly RegistryKey REG_MAIN_SETUP_ROOT = Registry.CurrentUser; 
    /// <summary>
    /// Setup state is stored under the current user and product settings under the local machine.
    /// </summary>
    public static readonly RegistryKey REG_MAIN_VELTARA_ROOT = Registry.LocalMachine; 
    public const string                REG_MAIN_SETUP_KEY = @"Software\Brimerel\Setup";
    public const string                REG_VELTARA = @"Software\Veltara Instrument";
    public const string                REG_VELTARA_SETUP = @"Software\Veltara Instrument\Setup";
    public const string                REG_ROOT_FOLDER_VAL = "RootFolder";
    public const string                XML_INFO_FILENAME = "SetupInfo.xml";
    public const string                XML_SINGLEMEDIA_FILENAME = "SingleMedia.xml";
    public const string                XML_LIBLIC_FILENAME = "LibLic.xml";
    public const string                XML_SWWARR_FILENAME = "SwWarr.xml";
    public const int                   BAD_PRIORITYORDER = -1;
    public const string                REG_REQUIRES_REBOOT = "RequiresReboot";
    /// <summary>
    /// Must equal the literal that CInstalledMSIProduct and the lookups in
    /// CInstalledMSIProductsCollection compare against.
    /// </summary>
    public const string                PRODUCT_NOT_INSTALLED = "ProductNotInstalled";
    public const string                EMPTY_VERSION_STR = "0.0.0.0"; // Version check for drivers
    public const string                FOUND_INSTALLERS_LOG_FILE = "AllFoundInstallers.xml";
    public const string                FOUND_DRIVER_LOG_FILE = "FoundDrvInstallers.xml";
    public const string                FOUND_COMPARE_DRIVER_2NDMEDIA_LOG_FILE = "2ndMediaFoundDrvInstallers.xml";
    public const string                FOUND_SELECTED_INSTALLERS_LOG_FILE = "AllFoundSelectedInstallers.xml";
    public const string                RUN_INSTALLERS_LOG_FILE = "RunInstallers.xml";
    public const string                REG_LOG_INSTALLERS_INFO = "LogInstallersInfo";
    public const string                REG_LOG_RUNTIMEINSTALLERS_INFO = "LogRunTimeInfo";
    public const string                REG_DISABLE_LOG_PARAM_ERRORS = "DisableLogParamErrors";
    public const string                EXT_LOG = ".log";
    public const string                DRANONO_SETUP_LOGS_FOLDERNMAME = "DRANONOSetupLogs";
    public const string                DRANONO_SETUP_NORMALTXTFILES_FOLDERNMAME = "DRANONONormalTextFiles";
    public const string                DRANONO_SETUP_PATCHTXTFILES_FOLDERNMAME = "DRANONOPatchTextFiles";
    public const string                DONOTTRANSLATETHISTEXT = "DONOTTRANSLATETHISTEXT";
    public const string                BAD_REQUIRED_PARAM = "BadRequiredParam";
    public const string                REG_LOG_SHOW_CMD_LINE = "DlgCmdLine";
    public const string                RUN_OK = "KEY=YES"; // Patch uses this, too
    public const string                OLD_RUN_OK = "magicupdate";
    /// <summary>
    /// Same value as the "not found" result of GetInstalledProductLanguage.
    /// </summary>
    public const int                   INSTALLER_NO_LANGUAGE = -1; // Used for Logging drivers and other files.
    public const string                DRANONO_UPDATE_LOG_FILE = @"DRANONOUpdate.log";
    public const string                PARAM_ERRORS_LOG_FILE = @"ParamErrors.log";
    public const string                NONCUSTOM_EXCEPTIONS_LOG_FILE = @"GeneralExceptions.log";
    public const string                CONFIG_ERRRORS_LOG_FILE = @"MediaCfgErrors.log";
    public const string                DSIG_EXPECTED_REASON = "Establish Authenticity. File produced by Example Instruments Inc.";
    
    // General
    public const int                   EXITERROR_NONE = 0;
    /// <summary>
    /// Exit codes passed to CallProgramExit. RunDlgWizard passes 5 when the user cancels.
    /// </summary>
    public const int                   EXITERROR_THREADEXCEPTION = 1;
    public const int                   EXITERROR_DOMAINEXCEPTION = 2;
    public const int                   EXITERROR_GENERALFORCEDEXIT = 3;
    public const int                   EXITERROR_INSTALLATIONERROR_CANTCONTINUE = 4;
    public const int                   EXITERROR_INSTALLATIONERROR_USERABORT = 5;

    // Driver Handling
    public const string                REG_DRVRPRODUCTCODE = "DrvrProductCode";
    public const string                REG_DRVRUIPRODUCTNAME = "DrvrUIProductName";
    public const string                SETUPEXE_FILENAME = "Setup.exe";
    public const string                REG_DRVRVERSION = "DrvrVersion";
    public const string                REG_RUNONCE_KEYNAME = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
    public const string                REG_RUNONCE_VALUENAME = "SetupExe";    
    public const string                REG_AUTOGEN_TXTFILES = "AutoGenTxtFiles";
    // Thread/Plugin
    public const int                   DEF_THREADSTART_DELAY = 100;

    // Installation Location, begins with the Token, and ends with a BS
    public const string                TOKENDIR_PROGRAMFILES32 = @"[ProgramFiles32]";
    public const string                TOKENDIR_PROGRAMFILES64 = @"[ProgramFiles64]";

    // Installation Type
    public enum SetupType{LibraryOnly, DriverOnly, CustomBatchNormal, PatchOnly};

    // Representes how an entry (installer) should be handled
    public enum RepresentedProductType
    {Normal, Driver, Library, Patch, PatchDriverChild};

    // The execMode allows our external setup program to determine if we
    // run just the driver, or just the libraries, which doesn't require asking
    // and setting subscript variables.
    public enum ExecutionMode
    {CustomNormal, Upgrade, ServeKey, AllCombined};
    
    // Used by the CBaseInstallersCollection.RunAllInstallersInCollection() to allow returning
    // from these Installer Collection child classes, a variable of its internal enumerations
    // and match it to a global enum. This makes it so Installer collection classes, may be used
    // in any project, from any Setup (makes the code more portable)
    public enum InstallationCompleteStatus {NotStarted, UnableToStart, Success,
      UserCancelled, UserContinue, ErrorAbort, ErrorContinueNext}; 
                                            
    /// <summary>
    /// An empty value means the colon has not been loaded yet.
    /// </summary>
    private static string m_ColonChar = string.Empty;

    public static string COLONCHAR
    {
      get
      {
        // If the resource returns an empty string, it is looked up again on every read.
        if (string.IsNullOrEmpty(m_ColonChar))
        {
          m_ColonChar = LocalStrNS.CLocalStr.GetRCStr("CGLOBALCONSTS_COLON");
        }
        return m_ColonChar;
      }
    }
  }
}
