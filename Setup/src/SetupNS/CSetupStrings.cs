namespace SetupNS
{
    using System.Diagnostics;

	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class CSetupStrings {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal CSetupStrings() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((object.ReferenceEquals(resourceMan, null))) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SetupNS.CSetupStrings", typeof(CSetupStrings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_INNEREXCP {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_INNEREXCP", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_MESSAGE {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_MESSAGE", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_NAME {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_NAME", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_PARAMINFO {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_PARAMINFO", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_PROBLEMINFO {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_PROBLEMINFO", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_STACKTRACE {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_STACKTRACE", resourceCulture);
			}
		}
		
		internal static string CAPPEXCEPTION_EXCP_VALUEINFO {
			get {
				return ResourceManager.GetString("CAPPEXCEPTION_EXCP_VALUEINFO", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_AUTOGEN_COMPLETE {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_AUTOGEN_COMPLETE", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_BAD_DRVRONLY_ROOTFOLDER {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_BAD_DRVRONLY_ROOTFOLDER", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_BASE_RESTPOINT_AFTER_LBL {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_BASE_RESTPOINT_AFTER_LBL", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_BASE_RESTPOINT_BEFORE_LBL {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_BASE_RESTPOINT_BEFORE_LBL", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_CANT_LOCATE_DRIVER {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_CANT_LOCATE_DRIVER", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_CANT_SELFDISCOVER_DRVRONLY_MEDIA {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_CANT_SELFDISCOVER_DRVRONLY_MEDIA", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_ACROBATINCLUDED {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_ACROBATINCLUDED", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_CHOOSE_NO {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_CHOOSE_NO", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_CHOOSE_YES {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_CHOOSE_YES", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_INSTALL_CANCELLED {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_INSTALL_CANCELLED", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_INSTALL_ERR {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_INSTALL_ERR", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_REBOOT {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_REBOOT", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_UNABLE_TO_AUTO_REBOOT {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_UNABLE_TO_AUTO_REBOOT", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_COMPLETE_VIEWACROBAT {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_COMPLETE_VIEWACROBAT", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRIVER_ONLY_INFO_MISSING {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRIVER_ONLY_INFO_MISSING", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRIVERREMINDER_SUCCESS_NOREBOOT_OR_LATER {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRIVERREMINDER_SUCCESS_NOREBOOT_OR_LATER", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRIVERREMINDER_SUCCESSREBOOT {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRIVERREMINDER_SUCCESSREBOOT", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRVR_CMP_FAIL_SUMMARY {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRVR_CMP_FAIL_SUMMARY", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRVR_CMP_UIPRODUCTNAME {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRVR_CMP_UIPRODUCTNAME", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRVR_CMP_VS_ABBREV {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRVR_CMP_VS_ABBREV", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_DRVRONLY_COMPLETE {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_DRVRONLY_COMPLETE", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_ERROR_SETTING_NOPROMPTS {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_ERROR_SETTING_NOPROMPTS", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INCOMPATIBLE_SERVKEY {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INCOMPATIBLE_SERVKEY", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INITIALIZING {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INITIALIZING", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK1 {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK1", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK2 {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK2", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK3 {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK3", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK4 {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INSERT_DRVR_ONLY_DISK4", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_INSTALL_DRVR_1ST {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_INSTALL_DRVR_1ST", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_DRIVERS_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_DRIVERS_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_LIBRARIES_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_LIBRARIES_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_MATCHING_DRVR_ONLY_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_MATCHING_DRVR_ONLY_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_MATCHING_PATCHDIRVERORCHILD_ONLY_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_MATCHING_PATCHDIRVERORCHILD_ONLY_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_PRODUCTS_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_PRODUCTS_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_NO_UPGRADEABLE_PRODUCTS_FOUND {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_NO_UPGRADEABLE_PRODUCTS_FOUND", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_PRESSOK_INSERT_1STCD {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_PRESSOK_INSERT_1STCD", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_PRESSOK_INSERT_CORREECT_DRVRCD {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_PRESSOK_INSERT_CORREECT_DRVRCD", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_PRODUCTCODE {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_PRODUCTCODE", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_PRODUCTNAME {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_PRODUCTNAME", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_REQUIREDFILEMISSING {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_REQUIREDFILEMISSING", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_RESTART_INSTALL {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_RESTART_INSTALL", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_RESTPOINT_DRIVERS {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_RESTPOINT_DRIVERS", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_RESTPOINT_LIBRARIES {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_RESTPOINT_LIBRARIES", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_RESTPOINT_PATCHES {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_RESTPOINT_PATCHES", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_RESTPOINT_PRODUCTS {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_RESTPOINT_PRODUCTS", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_SB_READY {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_SB_READY", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_SERIOUS_RUNTIME_ERR {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_SERIOUS_RUNTIME_ERR", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_SERVKEY_WARNING {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_SERVKEY_WARNING", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_SETUP_EXITING {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_SETUP_EXITING", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_SP_DOESNT_SUPPORT_SERVKEY {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_SP_DOESNT_SUPPORT_SERVKEY", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_TARGETPRODUCTCODE {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_TARGETPRODUCTCODE", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_TARGETVERSION {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_TARGETVERSION", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATEDVERSION {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATEDVERSION", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATELOG_INSTALLERS {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATELOG_INSTALLERS", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATELOG_NOACTION {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATELOG_NOACTION", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATELOG_PATCHES {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATELOG_PATCHES", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATELOG_TO {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATELOG_TO", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_UPDATELOG_UPGRADEFROM {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_UPDATELOG_UPGRADEFROM", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_VERSION {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_VERSION", resourceCulture);
			}
		}
		
		internal static string CBACKGROUNDWIN_WAIT_WHILE_CFG {
			get {
				return ResourceManager.GetString("CBACKGROUNDWIN_WAIT_WHILE_CFG", resourceCulture);
			}
		}
		
		internal static string CBASEDLG_CONFIRM_EXIT {
			get {
				return ResourceManager.GetString("CBASEDLG_CONFIRM_EXIT", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_EXCP_CANT_READ_TEXTFILE {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_EXCP_CANT_READ_TEXTFILE", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_EXCP_FILESPEC {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_EXCP_FILESPEC", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_INSTALL_INTERRUPTED {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_INSTALL_INTERRUPTED", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_INSTALL_UNKNOWN_ERR {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_INSTALL_UNKNOWN_ERR", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_PATCHERR_SETUPCONTINUES {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_PATCHERR_SETUPCONTINUES", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_NOTE {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_NOTE", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_NOTE_WILL_BE {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_NOTE_WILL_BE", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_NOTE_WILL_NOT_BE {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_NOTE_WILL_NOT_BE", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_QUERY {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_QUERY", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_QUERY_QUESTION {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_QUERY_QUESTION", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLER_USERABORT_YESNO_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CBASEINSTALLER_USERABORT_YESNO_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CBASEINSTALLERSCOLLECTION_OF {
			get {
				return ResourceManager.GetString("CBASEINSTALLERSCOLLECTION_OF", resourceCulture);
			}
		}
		
		internal static string CBASENORMALINSTALLER_EXCP_MSI_WRONG_INSTALLER_TYPE {
			get {
				return ResourceManager.GetString("CBASENORMALINSTALLER_EXCP_MSI_WRONG_INSTALLER_TYPE", resourceCulture);
			}
		}
		
		internal static string CBASENORMALINSTALLER_EXCP_TXT_WRONG_INSTALLER_TYPE {
			get {
				return ResourceManager.GetString("CBASENORMALINSTALLER_EXCP_TXT_WRONG_INSTALLER_TYPE", resourceCulture);
			}
		}
		
		internal static string CBASESETTINGS_ARG_OUT_OF_RANGE {
			get {
				return ResourceManager.GetString("CBASESETTINGS_ARG_OUT_OF_RANGE", resourceCulture);
			}
		}
		
		internal static string CCLOSINGDLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CCLOSINGDLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CCLOSINGDLG_TITLE {
			get {
				return ResourceManager.GetString("CCLOSINGDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CCUSOMTERINFODLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CCUSOMTERINFODLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CCUSOMTERINFODLG_TITLE {
			get {
				return ResourceManager.GetString("CCUSOMTERINFODLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CCUSTOMERDLG_COMPANYNAME {
			get {
				return ResourceManager.GetString("CCUSTOMERDLG_COMPANYNAME", resourceCulture);
			}
		}
		
		internal static string CCUSTOMERDLG_EMPTYORSPACE_NOT_ALLOWED {
			get {
				return ResourceManager.GetString("CCUSTOMERDLG_EMPTYORSPACE_NOT_ALLOWED", resourceCulture);
			}
		}
		
		internal static string CCUSTOMERDLG_ERR_DRVR_INFO {
			get {
				return ResourceManager.GetString("CCUSTOMERDLG_ERR_DRVR_INFO", resourceCulture);
			}
		}
		
		internal static string CCUSTOMERDLG_PATH_CANNOT_BE_CREATED {
			get {
				return ResourceManager.GetString("CCUSTOMERDLG_PATH_CANNOT_BE_CREATED", resourceCulture);
			}
		}
		
		internal static string CCUSTOMERDLG_USERNAME {
			get {
				return ResourceManager.GetString("CCUSTOMERDLG_USERNAME", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_BTNBROWSE_LABEL_0 {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_0", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_BTNBROWSE_LABEL_1 {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_1", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_BTNBROWSE_LABEL_2 {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_2", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_BTNBROWSE_LABEL_3 {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_3", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_BTNBROWSE_LABEL_4 {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_4", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_CLICK_INFO {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_CLICK_INFO", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_CONFLICTING_PRODUCTS_NOT_ALLOWED {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_CONFLICTING_PRODUCTS_NOT_ALLOWED", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_INSTRUCTIONS_ALLTABNAMES {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_INSTRUCTIONS_ALLTABNAMES", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_INSTRUCTIONS_LOCATIONSOPTIONS {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_INSTRUCTIONS_LOCATIONSOPTIONS", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_INSTRUCTIONS_OPTIONSONLY {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_INSTRUCTIONS_OPTIONSONLY", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_INSTRUCTIONS_SELECTPRODSOPTIONS {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_INSTRUCTIONS_SELECTPRODSOPTIONS", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_INSTRUCTIONS_TMPL {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_INSTRUCTIONS_TMPL", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_LOG_DIR {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_LOG_DIR", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_LOG_FOLDER_BROWSER_DESCRIPT {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_LOG_FOLDER_BROWSER_DESCRIPT", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_LOG_PATH {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_LOG_PATH", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_LOGGING_BTNBROWSE_LABEL {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_LOGGING_BTNBROWSE_LABEL", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_MIN_SELECT_REQUIRED {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_MIN_SELECT_REQUIRED", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_ONE_DRIVER_ONLY {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_ONE_DRIVER_ONLY", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_OPTIONS_TABPAGE_TITLE {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_OPTIONS_TABPAGE_TITLE", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_PATHS_FOLDER_DESCRIP {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_PATHS_FOLDER_DESCRIP", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_RELATIVE_PATHS_NOT_ALLOWED {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_RELATIVE_PATHS_NOT_ALLOWED", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_PLRL {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_PLRL", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_SNGL {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_SNGL", resourceCulture);
			}
		}
		
		internal static string CCUSTOMSETUPDLG_TITLE {
			get {
				return ResourceManager.GetString("CCUSTOMSETUPDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CENTERLICENSEDLG_FIELD_INCOMLPLETE {
			get {
				return ResourceManager.GetString("CENTERLICENSEDLG_FIELD_INCOMLPLETE", resourceCulture);
			}
		}
		
		internal static string CENTERLICENSEDLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CENTERLICENSEDLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CENTERLICENSEDLG_LICENSEKEY_INVALID {
			get {
				return ResourceManager.GetString("CENTERLICENSEDLG_LICENSEKEY_INVALID", resourceCulture);
			}
		}
		
		internal static string CENTERLICENSEDLG_LOCATIONINFO {
			get {
				return ResourceManager.GetString("CENTERLICENSEDLG_LOCATIONINFO", resourceCulture);
			}
		}
		
		internal static string CENTERLICENSEDLG_TITLE {
			get {
				return ResourceManager.GetString("CENTERLICENSEDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CGLOBALCONSTS_COLON {
			get {
				return ResourceManager.GetString("CGLOBALCONSTS_COLON", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_EXCP_BADROWIDX {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_EXCP_BADROWIDX", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_EXCP_MAX {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_EXCP_MAX", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_EXCP_MIN {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_EXCP_MIN", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_EXCP_VALUE {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_EXCP_VALUE", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_NA {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_NA", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_NOT_INSTALLED {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_NOT_INSTALLED", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_PRINTER {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_PRINTER", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_TABTITLE_NORMAL {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_TABTITLE_NORMAL", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_TABTITLE_PATCHES {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_TABTITLE_PATCHES", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_TITLE {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDETAILSDLG_VERIFYPRINTER {
			get {
				return ResourceManager.GetString("CINSTALLATIONDETAILSDLG_VERIFYPRINTER", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_NORMALCOLHDR1 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_NORMALCOLHDR1", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_NORMALCOLHDR2 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_NORMALCOLHDR2", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_NORMALCOLHDR3 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_NORMALCOLHDR3", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_PATCHCOLHDR1 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_PATCHCOLHDR1", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_PATCHCOLHDR2 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_PATCHCOLHDR2", resourceCulture);
			}
		}
		
		internal static string CINSTALLATIONDLG_PATCHCOLHDR3 {
			get {
				return ResourceManager.GetString("CINSTALLATIONDLG_PATCHCOLHDR3", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_BAD_UPGRADETABLE_INFO {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_BAD_UPGRADETABLE_INFO", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_BAD_GUID {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_BAD_GUID", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_BAD_PRODDIR_OR_INSTALLNAME {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_BAD_PRODDIR_OR_INSTALLNAME", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_DVR_INVALID_PACKAGE_NAME {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_DVR_INVALID_PACKAGE_NAME", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_INVALID_TXT_FILE_STRUCTURE {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_INVALID_TXT_FILE_STRUCTURE", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_INVALID_UPGRADETABLE {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_INVALID_UPGRADETABLE", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_MULTIPLE_MSI_PACKAGES {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_MULTIPLE_MSI_PACKAGES", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_NOMSIORSETUP_FOUND {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_NOMSIORSETUP_FOUND", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_OR {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_OR", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_PATCH_NOT_FOUND {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_PATCH_NOT_FOUND", resourceCulture);
			}
		}
		
		internal static string CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER {
			get {
				return ResourceManager.GetString("CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER", resourceCulture);
			}
		}
		
		internal static string CLICENSEAGREEMENTDLG_ACCEPT_DETAILS {
			get {
				return ResourceManager.GetString("CLICENSEAGREEMENTDLG_ACCEPT_DETAILS", resourceCulture);
			}
		}
		
		internal static string CLICENSEAGREEMENTDLG_INSTRUCTIONS1 {
			get {
				return ResourceManager.GetString("CLICENSEAGREEMENTDLG_INSTRUCTIONS1", resourceCulture);
			}
		}
		
		internal static string CLICENSEAGREEMENTDLG_INSTRUCTIONS2 {
			get {
				return ResourceManager.GetString("CLICENSEAGREEMENTDLG_INSTRUCTIONS2", resourceCulture);
			}
		}
		
		internal static string CLICENSEAGREEMENTDLG_TITLE {
			get {
				return ResourceManager.GetString("CLICENSEAGREEMENTDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_ADMIN_REQUIRED {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_ADMIN_REQUIRED", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_BAD_DOTNET_INSTALL {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_BAD_DOTNET_INSTALL", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_BTNLABEL_EXIT {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_BTNLABEL_EXIT", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_BTNLABEL_OK {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_BTNLABEL_OK", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_MINIMUM_OS_LIST {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_MINIMUM_OS_LIST", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_NO_MIN_OS_REQUIRED {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_NO_MIN_OS_REQUIRED", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_NONE {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_NONE", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_RECOMMENDED_OS_LIST {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_RECOMMENDED_OS_LIST", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_SERVICEPACK {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_SERVICEPACK", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_TITLE {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_WIS_CANCELLED {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_WIS_CANCELLED", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_WIS_FILE_NOT_EXIST {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_WIS_FILE_NOT_EXIST", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_WIS_GENERIC_ERROR {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_WIS_GENERIC_ERROR", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_WIS_SUCCESS_REBOOT_REQUIRED {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_WIS_SUCCESS_REBOOT_REQUIRED", resourceCulture);
			}
		}
		
		internal static string CMINREQUIREMENTSDLG_WIS_WRONG_VERSION {
			get {
				return ResourceManager.GetString("CMINREQUIREMENTSDLG_WIS_WRONG_VERSION", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLER_DRVRONLY_PARAM_BAD {
			get {
				return ResourceManager.GetString("CNORMALINSTALLER_DRVRONLY_PARAM_BAD", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLER_DRVRONLY_PROD_NAME {
			get {
				return ResourceManager.GetString("CNORMALINSTALLER_DRVRONLY_PROD_NAME", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLER_EXCP_ICOMPARABLE {
			get {
				return ResourceManager.GetString("CNORMALINSTALLER_EXCP_ICOMPARABLE", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLER_EXCP_ILLEGAL_PRODUCTIDCODE {
			get {
				return ResourceManager.GetString("CNORMALINSTALLER_EXCP_ILLEGAL_PRODUCTIDCODE", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLER_MEDIACMP_NUMCHILDREN_BADMATCH {
			get {
				return ResourceManager.GetString("CNORMALINSTALLER_MEDIACMP_NUMCHILDREN_BADMATCH", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLERSCOLLECTION_EXCP_CANNOT_ADD {
			get {
				return ResourceManager.GetString("CNORMALINSTALLERSCOLLECTION_EXCP_CANNOT_ADD", resourceCulture);
			}
		}
		
		internal static string CNORMALINSTALLERSCOLLECTION_INSTALLING_PRODUCT {
			get {
				return ResourceManager.GetString("CNORMALINSTALLERSCOLLECTION_INSTALLING_PRODUCT", resourceCulture);
			}
		}
		
		internal static string CPATCHINSTALLER_EXCP_BAD_NATIVE_INFO {
			get {
				return ResourceManager.GetString("CPATCHINSTALLER_EXCP_BAD_NATIVE_INFO", resourceCulture);
			}
		}
		
		internal static string CPATCHINSTALLER_EXCP_ICOMPARABLE {
			get {
				return ResourceManager.GetString("CPATCHINSTALLER_EXCP_ICOMPARABLE", resourceCulture);
			}
		}
		
		internal static string CPATCHINSTALLER_INSTALL_ERROR {
			get {
				return ResourceManager.GetString("CPATCHINSTALLER_INSTALL_ERROR", resourceCulture);
			}
		}
		
		internal static string CPATCHINSTALLERSCOLLECTION_EXCP_CANNOT_ADD {
			get {
				return ResourceManager.GetString("CPATCHINSTALLERSCOLLECTION_EXCP_CANNOT_ADD", resourceCulture);
			}
		}
		
		internal static string CPATCHINSTALLERSCOLLECTION_INSTALLING_PATCH {
			get {
				return ResourceManager.GetString("CPATCHINSTALLERSCOLLECTION_INSTALLING_PATCH", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_CLICK_BACK_TO_REVIEW {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_CLICK_BACK_TO_REVIEW", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_CLICK_CANCEL_TO_EXIT {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_CLICK_CANCEL_TO_EXIT", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_CLICK_DETAILS {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_CLICK_DETAILS", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_CLICK_NEXT_TO_PROCEED {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_CLICK_NEXT_TO_PROCEED", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_ERR_TO {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_ERR_TO", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_ERROR_WHILE_CREATING_LOGGING_FOLDER {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_ERROR_WHILE_CREATING_LOGGING_FOLDER", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_ERROR_WHILE_SAVING {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_ERROR_WHILE_SAVING", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_FORCE_ONLY_ONE_DRIVER_SELECTED {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_FORCE_ONLY_ONE_DRIVER_SELECTED", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_GO_BACK_THRU_WIZARD {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_GO_BACK_THRU_WIZARD", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_IMPORTANT {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_IMPORTANT", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_INSTRUCTIONS {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_INSTRUCTIONS", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_SETUP_CANT_CONTINUE {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_SETUP_CANT_CONTINUE", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_TITLE {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_TITLE", resourceCulture);
			}
		}
		
		internal static string CREADYTOINSTALLDLG_UNABLE_TO_SET_REGVAL {
			get {
				return ResourceManager.GetString("CREADYTOINSTALLDLG_UNABLE_TO_SET_REGVAL", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_CORRUPT_MISSING_PLUGINS {
			get {
				return ResourceManager.GetString("CSETUPINIT_CORRUPT_MISSING_PLUGINS", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_EXCP_ADDED_TOO_MANY {
			get {
				return ResourceManager.GetString("CSETUPINIT_EXCP_ADDED_TOO_MANY", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_INVALIDDATA {
			get {
				return ResourceManager.GetString("CSETUPINIT_INVALIDDATA", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_MULTIPLESETUPINFOFILES {
			get {
				return ResourceManager.GetString("CSETUPINIT_MULTIPLESETUPINFOFILES", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_PRODPATH_LABEL_0 {
			get {
				return ResourceManager.GetString("CSETUPINIT_PRODPATH_LABEL_0", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_PRODPATH_LABEL_1 {
			get {
				return ResourceManager.GetString("CSETUPINIT_PRODPATH_LABEL_1", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_PRODPATH_LABEL_2 {
			get {
				return ResourceManager.GetString("CSETUPINIT_PRODPATH_LABEL_2", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_PRODPATH_LABEL_3 {
			get {
				return ResourceManager.GetString("CSETUPINIT_PRODPATH_LABEL_3", resourceCulture);
			}
		}
		
		internal static string CSETUPINIT_PRODPATH_LABEL_4 {
			get {
				return ResourceManager.GetString("CSETUPINIT_PRODPATH_LABEL_4", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_COMPLETE_CANNOT_CONTINUE {
			get {
				return ResourceManager.GetString("CSTARTUP_COMPLETE_CANNOT_CONTINUE", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_DETAILS {
			get {
				return ResourceManager.GetString("CSTARTUP_DETAILS", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_INVALIDDSIG {
			get {
				return ResourceManager.GetString("CSTARTUP_INVALIDDSIG", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_SERIOUS_ERROR {
			get {
				return ResourceManager.GetString("CSTARTUP_SERIOUS_ERROR", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_STACKTRACE {
			get {
				return ResourceManager.GetString("CSTARTUP_STACKTRACE", resourceCulture);
			}
		}
		
		internal static string CSTARTUP_THREAD_EXCP {
			get {
				return ResourceManager.GetString("CSTARTUP_THREAD_EXCP", resourceCulture);
			}
		}
		
		internal static string CUSTOM_EXCP_FILE {
			get {
				return ResourceManager.GetString("CUSTOM_EXCP_FILE", resourceCulture);
			}
		}
		
		internal static string CUSTOM_EXCP_LOCATION {
			get {
				return ResourceManager.GetString("CUSTOM_EXCP_LOCATION", resourceCulture);
			}
		}
		
		internal static string CUSTOM_EXCP_PARAM {
			get {
				return ResourceManager.GetString("CUSTOM_EXCP_PARAM", resourceCulture);
			}
		}
		
		internal static string CUSTOM_EXCP_SUMMARY {
			get {
				return ResourceManager.GetString("CUSTOM_EXCP_SUMMARY", resourceCulture);
			}
		}
		
		internal static string CUSTOM_EXCP_VALUE {
			get {
				return ResourceManager.GetString("CUSTOM_EXCP_VALUE", resourceCulture);
			}
		}
	}
}
