/*
 * Holds the string constants shared by the installer classes. These are key names for the settings
 * of txt and tpi files and for an MSI's Property table, values some keys take, file extensions and
 * search strings for installers and patches, and product type names. The class is sealed and has a
 * private constructor, so it cannot be instantiated and only holds constants.
 */
using System;

namespace InstallersNS 
{
    public sealed class CInstallerConsts
    {
        //txt and tpi
        public const string TXT_SECTIONNAME = "FileSettings";
        public const string PARAM_IGNORE = "Ignore";
        public const string PARAM_UIPRODUCTNAME = "ProductName";
        public const string PARAM_INSTALLERPRODDIR = "ProductDir";
        public const string PARAM_PRODUCTTYPE = "Type";
        public const string PARAM_MSIPRODUCTNAME = "MSIProductName";
        public const string PARAMMSI_UIPRODUCTNAME = "UIProductName";
        public const string PARAM_PRIORITYORDER = "PriorityOrder";
        public const string PARAM_PRODUCTCODE = "ProductCode";
        public const string PARAM_TARGETPRODUCTCODE = "TargetProductCode";
        public const string PARAM_TARGETVERSION = "TargetVersion";
        public const string PARAM_TARGETPRODUCTTYPE = "TargetProductType";
        public const string PARAM_UPDATEDVERSION = "UpdatedVersion";
        /// <summary>
        /// The media version key is Ver on the text side and ProductVersion, the standard MSI
        /// property name, on the MSI side.
        /// </summary>
        public const string PARAM_MEDIAPRODUCTVERSION_TXT = "Ver";
        public const string PARAM_MEDIAPRODUCTVERSION_MSI = "ProductVersion";

        //txt type
        public const string PARAM_INSTALLCMDLINE = "CmdLine";
        public const string PARAM_UNINSTALLCMDLINE = "UninstallCmdLine";
        public const string PARAM_MSIPROPERTIES = "Properties";

        //msi type
        public const string PARAM_MSIMODE = "MSIMode";
        /// <summary>
        /// These are values for the MSIMode key rather than key names.
        /// </summary>
        public const string MSIMODE_UNINSTALL = "Uninstall";
        public const string MSIMODE_REMOVEONLY = "RemoveOnly";

        public const string PARAM_WAITWINCLASS = "WaitWinClass";
        public const string PARAM_WAITWINNAME = "WaitWinName";

        public const string PARAM_HIDDEN = "Hidden";

        /// <summary>
        /// Upgrade keys: a minimum and a maximum version, directory and file checks, a forced flag
        /// and an upgrade code.
        /// </summary>
        public const string PARAM_UPGRADEMINVER = "UpgradeMinVer";
        public const string PARAM_UPGRADEMAXVER = "UpgradeMaxVer";
        public const string PARAM_UPGRADEDIRCHECKID = "UpgradeDirCheckID";
        public const string PARAM_UPGRADEFILETOCHECK = "UpgradeFileToCheck";
        public const string PARAM_UPGRADEFILETOVERCHECK = "UpgradeFileToVerCheck";
        public const string PARAM_UPGRADEFILEEXISTSDIRCHECKID = "UpgradeFileExistsDirCheckID";
        public const string PARAM_FORCEDUPGRADE = "Forced";
        public const string PARAM_UPGRADECODE = "UpgradeCode";

        /// <summary>
        /// These match the standard MSI Property table, where the Property column holds the key and
        /// the Value column holds its value.
        /// </summary>
        public const string MSI_VALUE_COLUMN = "Value";
        public const string MSI_PROPERTY_KEYCOLUMN = "Property";
        public const string MSI_PROPERTY_TABLE_NAME = "Property";

        public const string PARAM_INSTALLNAME = "InstallName";
        public const string PARAM_SUITEMODE = "SuiteMode";
        public const string PARAM_CONFLICTS = "Conflicts";
        public const string PARAM_ALTOLDIDS = "AltOldIDs";
        
        public const string PARAM_SETUPONLYARGS = "SetupOnlyArgs";

        public const string PARAM_ISKEYPRODUCT = "IsKeyProduct";

        public const string PARAM_FORCENONMSISETUP = "ForceNonMSISetup";

        public const string PARAM_EXITCODE_OK = "ExitCodeOK";
        public const string PARAM_OSBITS = "OSBits";

        //txt type
        public const string PATCH_INFO_EXT = ".tpi";
        /// <summary>
        /// Patch-related extensions and search strings. .msp is the standard Windows Installer
        /// patch extension.
        /// </summary>
        public const string PATCH_MSP_EXT = ".msp";
        public const string PATCH_EXESRCH_STR = "patch.exe";
        public const string PATCH_PREFIX_STR = "PTC_";

        //setup.exe
        public const string NORMAL_SETUPEXESRCH = "setup.exe";

        /// <summary>
        /// The package and text-file extensions for normal installers, alongside the setup.exe
        /// search string above.
        /// </summary>
        public const string NORMAL_EXT_MSI = ".msi";
        public const string NORMAL_EXT_TXT = ".txt";



        //prod types
        public const string PRODUCTTYPE_NORMAL = "normal";
        /// <summary>
        /// Product type values. library and lib are two distinct strings.
        /// </summary>
        public const string PRODUCTTYPE_LIBRARY = "library";
        public const string PRODUCTTYPE_LIB = "lib";
        public const string PRODUCTTYPE_DRIVER = "driver";
        public const string PRODUCTTYPE_DRIVERCHILD = "patchdriverchild";

        /// <summary>
        /// The private constructor prevents instances, so callers reach the constants through the
        /// class name.
        /// </summary>
        private CInstallerConsts()
        {
        }
    }
}
