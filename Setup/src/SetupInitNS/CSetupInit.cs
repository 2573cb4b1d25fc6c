/*
 * Builds one shared object of setup settings: the constructor takes the setup root folder and the
 * AutoExit registry flag, then parses the setup-info XML and finally reads two logging flags. The
 * XML's MEDIA element sets the execution mode and media type. An all-combined media code is
 * accepted only after a plug-in DLL in the root folder is found and its listed XML files pass a
 * signature check. An InstalIt.tmp file in the Windows folder can then override the mode and is
 * deleted once read. MAINPRODUCT supplies the product name, licensee and company registry strings,
 * and the collections of required registry parameters, product paths and interpretable folders.
 * Any parsing failure surfaces as a CInvalidXMLDataException with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Drawing;

using System.Globalization;
using System.Threading;
using System.Reflection;
using Microsoft.Win32;
using LocalStrNS;
using GeneralUtilsNS;
using InstallersNS;
using GlobalConstantsNS;
using AppExceptionsNS;
using System.Xml;
using BackgroundWinNS;
using SetupNS;


namespace SetupInitNS
{
	/// <summary>
	/// Holds the parsed setup settings as a single instance reached through GetInstance; most
	/// settings are read-only properties fixed at construction, while a few flags have setters for
	/// later screens.
	/// </summary>
	public class CSetupInit : BackgroundWinNS.CBaseSendCustomEvents
	{
		// XML strings
		private const string XML_MEDIA_TAG = "MEDIA";

		/// <summary>
		/// Attribute on MEDIA whose trimmed value SetMediaType matches against the 10x codes below.
		/// </summary>
		private const string XML_ATTR_INSTALLERS_TAG = "INSTALLERS";
        /// <summary>
        /// Matched exactly and case-sensitively by the switch in SetMediaType; any unlisted value
        /// falls back to CustomBatchNormal.
        /// </summary>
        private const string INSTALLERS_CUSTOM = "101";
        private const string INSTALLERS_LIBRARYONLY = "102";
        private const string INSTALLERS_DRIVERONLY = "103";
        private const string INSTALLERS_PATCHONLY = "104";
        private const string INSTALLERS_ALLCOMBINED = "105";
        
        
        
        /// <summary>
        /// Matched against the trimmed inner text of MEDIA in SetExecMode; for example "202" gives
        /// Upgrade, and any other text gives CustomNormal.
        /// </summary>
        private const string MEDIA_CUSTOM = "201";
        private const string MEDIA_UPGRADE = "202";
        private const string MEDIA_SERVEKEY = "203";

        // To dominate whatever was set in the XML file
        // For example: it could have been marked to be CUSTOM but TSE or INS needs
        // to have it running in UPGRADE mode, just in case the keyproduct was selected.
        private const string INSTALIT_TMP_FILENAME = "InstalIt.tmp";
        /// <summary>
        /// Section and key read from InstalIt.tmp by SetServeKeyOverrideMode.
        /// </summary>
        private const string INSTALIT_TMP_SECTIONNAME = "Install";
        private const string INSTALIT_TMP_UPGRADEKEY = "Upgrade";


        /// <summary>
        /// Any of these three values, compared case-insensitively, triggers the override. Because
        /// "No" is also the default passed to the profile read, a file that lacks the Upgrade key
        /// triggers the override too.
        /// </summary>
        private const string INSTALIT_TMP_DEF_UPGRADE_VAL = "No";
        private const string INSTALIT_TMP_DEF_AUTO_VAL = "Auto";
        private const string INSTALIT_TMP_DEF_INSTALLOK_VAL = "Yes";

        /// <summary>
        /// Registry string naming the folder that replaces the setup root while driver media is
        /// compared.
        /// </summary>
        private const string REG_DRVR_COMPARE_ROOT_FOLDER_VAL = "DrvrCmprRootFolder";

        private const string REG_NWINSTALL_VAL = "NwInstall";
        /// <summary>
        /// Read as a DWORD in the constructor; any nonzero value sets AutoExit, and a missing value
        /// reads as 0.
        /// </summary>
        private const string REG_AUTO_EXIT = "AutoExit";	// continue even if SetupInit fails.

		/// <summary>
		/// Tag and attribute names are upper-cased with the current culture before each XPath
		/// lookup, and XPath matching is case-sensitive, so the XML must use these upper-case
		/// names.
		/// </summary>
		private const string XML_MAINPRODUCT_TAG = "MAINPRODUCT";
		private const string XML_PATH_TAG = "PATH";
		private const string XML_INTERPRETABLE_FOLDER_TAG = "INTERPRETABLE_FOLDER";
		private const string XML_LICENSEE_TAG = "LICENSEE";
		private const string XML_COMPANY_TAG = "COMPANY";
		private const string XML_REQUIREDREGPARAM_TAG = "REQUIREDREGPARAM";
		private const string XML_ATTR_NAME = "NAME";
		private const string XML_ATTR_LABEL = "LABEL";
		private const string XML_ATTR_KEYNAME = "KEYNAME";
		private const string XML_ATTR_VALUENAME = "VALUENAME";
		private const string XML_ATTR_TYPE = "TYPE";
		private const string XML_ATTR_ROOTKEY = "ROOTKEY";
		/// <summary>
		/// Any DOE value other than empty or "0" marks a required registry parameter for deletion
		/// on exit.
		/// </summary>
		private const string XML_ATTR_DELONEXIT = "DOE";
		private const string XML_ATTR_IDKEY = "IDKEY";
		private const string XML_ATTR_FILENAME = "FILENAME";
        /// <summary>
        /// On MEDIA, a value of "0" turns SupportDriverOnlyModel off and any other value turns it
        /// on; without the attribute the field keeps its initial true.
        /// </summary>
        private const string XML_ATTR_DRVRONLY_TAG = "DRIVERONLY";

        /// <summary>
        /// On MEDIA, "1", "2" and "3" select the SpecialOnly modes; other values leave SpecialOnly
        /// at None.
        /// </summary>
        private const string XML_ATTR_SPECIALONLY_TAG = "SPECIALONLY";
        /// <summary>
        /// Subfolder beside the default SetupInfo.xml that is searched for one alternative settings
        /// file.
        /// </summary>
        public const string DEF_ALTSETUPINFOXML_SUBFOLDER = "ProductInfo";

        /// <summary>
        /// Only the value "1" has an effect: it sets ForceRemoveAll to false.
        /// </summary>
        private const string XML_ATTR_DISABLEREMOVEALL_TAG = "DISABLEREMOVEALL";
        /// <summary>
        /// A non-empty value becomes UpgradeLabelSuffix.
        /// </summary>
        private const string XML_ATTR_LABEL_SUFFIX_TAG = "LBLSFFX";

        /// <summary>
        /// Instance shared by every GetInstance call until ForceCreateNew replaces it.
        /// </summary>
        private static CSetupInit m_Instance = null;
		/// <summary>
		/// The order of steps matters. The root folder must be set before ReadXMLInfo, because
		/// DetectAllCombinedMode scans it for DLLs. Its length is captured before
		/// SetRootFolderForDrvrOnlyCompare can replace it. Clearing the static filespec makes
		/// ReadXMLInfo locate the XML again on every construction.
		/// </summary>
		CSetupInit()
		{
            m_XMLFilespec = string.Empty;

            m_SetupFolder = GeneralUtilsNS.CGenUtils.GetRootFolder();
            m_RootFolderOriginalLen = m_SetupFolder.Length;
            // The final argument is the default, so a missing value reads as 0 and AutoExit stays
            // false.
            int AutoExitVal = CGenUtils.GetRegDWORD(GlobalConstantsNS.CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                REG_AUTO_EXIT, 0);
            if (0 != AutoExitVal)
                m_AutoExit = true;

            // Exceptions from ReadXMLInfo leave the constructor, so GetInstance throws and
            // m_Instance keeps its previous value.
            ReadXMLInfo();

            // Read after the XML parsing, so a parsing exception prevents these registry reads.
            m_LoggingIsEnabled = SetIsLoggingEnabled();
            m_RunTimeLoggingIsEnabled = SetIsRunTimeLoggingEnabled();
		}
		/// <summary>
		/// Returns the cached instance and builds it on the first call.
		/// </summary>
		public static CSetupInit GetInstance()
		{
			return GetInstance(false);
		}

		/// <summary>
		/// Starts from the SetupInfo.xml path resolved by CStartup. If exactly one valid file
		/// exists in the ProductInfo subfolder beside it, that file is used instead. The chosen
		/// path is stored for ReadXMLInfo and returned lower-cased.
		/// </summary>
		public static string GetSetupInfoXMLFilespec()
		{
            // normally SetupInfo.xml is located in CWD
            string Filespec = SetupNS.CStartup.GetRequiredXMLFilepec("SetupInfo.xml");

			List<System.IO.FileInfo> validFiles = new List<System.IO.FileInfo>();
			// Subfolder path built next to the default file's folder; if the folder does not
			// exist, the default file is kept.
			string RootSubFldr = CGenUtils.FixPath(Path.GetDirectoryName(Filespec)) + DEF_ALTSETUPINFOXML_SUBFOLDER + Path.DirectorySeparatorChar.ToString();
			if (System.IO.Directory.Exists(RootSubFldr))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(RootSubFldr);
				// Every top-level file is tried regardless of extension; IsValidSetupInfoXMLFile
				// decides from the content, so other files are ignored.
				FileInfo[] allFiles = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);
				foreach (FileInfo file in allFiles)
				{
                    if (IsValidSetupInfoXMLFile(file.FullName))
						validFiles.Add(file);
				}
			}

			// Two or more valid files are rejected outright, because no file is preferred over
			// another; zero valid files keep the default path.
			if (1 < validFiles.Count)
			{
				string ErrStrMultiple = LocalStrNS.CLocalStr.GetRCStr("CSETUPINIT_MULTIPLESETUPINFOFILES") + Environment.NewLine;
				throw new CInvalidXMLDataException(ErrStrMultiple, string.Empty);
			}
			else if (1 == validFiles.Count)
				Filespec = validFiles[0].FullName;

			// save, in case we need it granularly
            m_XMLFilespec = Filespec;
			// The stored value keeps its case while the returned value is lower-cased with the
			// invariant culture.
			return Filespec.ToLower(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// ForceCreateNew rebuilds the instance, re-reading the XML and registry. Values changed
		/// through setters on the old instance are lost.
		/// </summary>
		public static CSetupInit GetInstance(bool ForceCreateNew)
		{
			if (ForceCreateNew)
				m_Instance = new CSetupInit();
			else if (m_Instance == null)
				m_Instance = new CSetupInit();
			return m_Instance;
		}

		/// <summary>
		/// Compares the working area of the screen showing the form with 740 by 540. For example, a
		/// 1024 by 500 working area counts as small, because its height is under 540.
		/// </summary>
		public static bool IsSpecialSmallResolution(Form CurrentForm)
		{
            bool IsSmallResolution = false; ;
            Rectangle wrkArea = Screen.FromControl(CurrentForm).WorkingArea;
            if (wrkArea.Width < 740 || Screen.FromControl(CurrentForm).WorkingArea.Height < 540)
                IsSmallResolution = true;
            return IsSmallResolution;
		}

        /// <summary>
        /// Delegates to the folders collected from INTERPRETABLE_FOLDER entries in ReadXMLInfo.
        /// </summary>
        public string TranslateCustomFolder(string UpgradeIDKey)
        {
            return m_CustomFoldersCollection.TranslateFolder(UpgradeIDKey);
        }

        /// <summary>
        /// Swaps the setup root for the registry-configured comparison folder. This applies only
        /// when the driver-only model is supported, CStartup asks for driver media comparison, and
        /// the media is not itself driver-only. Returns true only when the root was replaced.
        /// </summary>
        public bool SetRootFolderForDrvrOnlyCompare()
		{
            bool FolderReplaced = false;
            if (SupportDriverOnlyModel && (true == SetupNS.CStartup.CompareDriverMedia) && (CGlobalConsts.SetupType.DriverOnly != MediaType))
            {
                // Set before the folder checks, so IsComparingMedia stays true even when the
                // method then returns false because the folder is missing.
                IsComparingMedia = true;
                string src = CGenUtils.GetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                    REG_DRVR_COMPARE_ROOT_FOLDER_VAL, string.Empty);
                if (string.IsNullOrEmpty(src) || !Directory.Exists(src))
                    return FolderReplaced;
                // Lower-cased with the invariant culture so the replacement root has the same case
                // as the path returned by GetSetupInfoXMLFilespec.
                m_SetupFolder = CGenUtils.FixPath(src).ToLower(CultureInfo.InvariantCulture);
                FolderReplaced = true;
            }
            return FolderReplaced;
		}

        /// <summary>
        /// Checks run in a fixed order, so ServeKey and AllCombined modes win over the media type.
        /// For example, ServeKey with DriverOnly media returns true. Upgrade mode or LibraryOnly,
        /// DriverOnly or PatchOnly media return false. Only CustomNormal mode then consults the
        /// selected installers. A null collection returns false.
        /// </summary>
        public bool WriteLocationsToRegIsRequired(ref CNormalInstallersCollection AllNormalInstallers)
        {
            bool IsRequired = false;
            if (AllNormalInstallers == null)
                return IsRequired;

            if (CGlobalConsts.ExecutionMode.ServeKey == m_ExecMode)
                IsRequired = true;
            else if (CGlobalConsts.ExecutionMode.AllCombined == m_ExecMode)
                IsRequired = true;
            else if (CGlobalConsts.ExecutionMode.Upgrade == m_ExecMode ||
                CGlobalConsts.SetupType.LibraryOnly == m_MediaType ||
                CGlobalConsts.SetupType.DriverOnly == m_MediaType ||
                CGlobalConsts.SetupType.PatchOnly == m_MediaType)
                IsRequired = false;
            else if (CGlobalConsts.ExecutionMode.CustomNormal == m_ExecMode && IsKeyProductSelected(ref AllNormalInstallers))
                IsRequired = true;
            return IsRequired;
        }

        /// <summary>
        /// Runs only for the "105" code, compared case-insensitively. Loads each top-level DLL in
        /// the setup root and looks for a type that implements three interfaces, found by simple
        /// name, and reports single media. Returns true for the first such type whose listed XML
        /// files all exist and pass XMLDSigIsOk, and false as soon as one listed file fails. A DLL
        /// that throws is logged and the scan moves on.
        /// </summary>
        private bool DetectAllCombinedMode(string RawVal)
        {
            bool RetVal=false;
            if (string.Compare(CSetupInit.INSTALLERS_ALLCOMBINED, RawVal, true) == 0)
            {
                DirectoryInfo root = new DirectoryInfo(m_SetupFolder);
                // Runs before any root replacement, so the DLLs come from the original setup
                // folder.
                FileInfo[] allFiles = root.GetFiles("*.dll");
                foreach (FileInfo file in allFiles)
                {
                    try
                    {
                        Assembly newAssembly = Assembly.LoadFile(file.FullName);
                        Type[] allTypes = newAssembly.GetTypes();
                        foreach (Type aType in allTypes)
                        {
                            // must have a provider
                            Type plugInIntfc = aType.GetInterface("ISetupPlugIn");
                            Type plugInCollectionsIntfc = aType.GetInterface("ISetupPlugInInstallerCollections");
                            Type plugInIsSingleMediaIntfc = aType.GetInterface("ISetupPlugInSingleMedia");
                            if (plugInIntfc != null && plugInCollectionsIntfc != null && plugInIsSingleMediaIntfc!=null)
                            {
                                MethodInfo isSingleMedia = aType.GetMethod("GetIsSingleMedia");
                                if (isSingleMedia != null)
                                {
                                    // Could be multiple 
                                    object instance = Activator.CreateInstance(aType);
                                    // CreateInstance needs a public parameterless constructor, and
                                    // the cast needs a bool result. Either failure lands in the
                                    // catch below and skips the rest of that DLL.
                                    bool IsSing = (bool)isSingleMedia.Invoke(instance, null);
                                    if (IsSing && instance != null)
                                    {
                                        MethodInfo dependents = aType.GetMethod("GetValidatingXMLFileNames");
                                        if (dependents != null)
                                        {
                                            bool IsGood = true;
                                            // The result must be a List<string>; each entry names
                                            // an XML file to verify.
                                            List<string> XMLDSigCheckNeeded = (List<string>)dependents.Invoke(instance, null);
                                            foreach (string aStr in XMLDSigCheckNeeded)
                                            {
                                                // Leading separators are removed so each name
                                                // resolves through GetRequiredXMLFilepec the same
                                                // way as SetupInfo.xml.
                                                string Filespec = aStr.TrimStart(Path.DirectorySeparatorChar);
                                                Filespec = SetupNS.CStartup.GetRequiredXMLFilepec(Filespec);
                                                // One missing or badly signed file ends the whole
                                                // detection with false, without trying the remaining
                                                // DLLs.
                                                if (!File.Exists(Filespec) || !BackgroundWinNS.CBackgroundWin.XMLDSigIsOk(Filespec))
                                                    return false;
                                            }
                                            if (IsGood)
                                                return true;
                                        }                                        
                                    }                                    
                                }                                
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        CExceptionHandler.LogGeneralException(e);
                    }                    
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Sets the execution mode from MEDIA's text. SetServeKeyOverrideMode can still replace it
        /// afterwards.
        /// </summary>
        private void SetExecMode(string RawVal)
        {
            switch (RawVal)
            {
                case CSetupInit.MEDIA_CUSTOM:
                    m_ExecMode = CGlobalConsts.ExecutionMode.CustomNormal;
                    break;
                case CSetupInit.MEDIA_UPGRADE:
                    m_ExecMode = CGlobalConsts.ExecutionMode.Upgrade;
                    break;
                case CSetupInit.MEDIA_SERVEKEY:
                    m_ExecMode = CGlobalConsts.ExecutionMode.ServeKey;
                    break;
                default:
                    m_ExecMode = CGlobalConsts.ExecutionMode.CustomNormal;
                    break;
            }
        }
        /// <summary>
        /// The all-combined code keeps CustomBatchNormal as the media type and records the switch
        /// for SetServeKeyOverrideMode. If no verified plug-in is found, it throws
        /// FileNotFoundException, which ReadXMLInfo reports as corrupt or missing plug-ins.
        /// </summary>
        private void SetMediaType(string RawVal)
        {
            // Reset first so a rebuilt instance does not carry a switch from an earlier parse.
            m_SwitchToAllCombinedMode = false;
            switch (RawVal)
            {
                case CSetupInit.INSTALLERS_CUSTOM:
                    m_MediaType = CGlobalConsts.SetupType.CustomBatchNormal;
                    break;
                case CSetupInit.INSTALLERS_LIBRARYONLY:
                    m_MediaType = CGlobalConsts.SetupType.LibraryOnly;
                    break;
                case CSetupInit.INSTALLERS_DRIVERONLY:
                    m_MediaType = CGlobalConsts.SetupType.DriverOnly;
                    break;
                case CSetupInit.INSTALLERS_PATCHONLY:
                    m_MediaType = CGlobalConsts.SetupType.PatchOnly;
                    break;
                case CSetupInit.INSTALLERS_ALLCOMBINED:
                    m_MediaType = CGlobalConsts.SetupType.CustomBatchNormal;
                    if (DetectAllCombinedMode(RawVal))
                        m_SwitchToAllCombinedMode = true;
                    else
                        throw new FileNotFoundException();
                    break;
                default:
                    m_MediaType = CGlobalConsts.SetupType.CustomBatchNormal;
                    break;
            }
        }
        /// <summary>
        /// Must run after SetExecMode and SetMediaType, because it reads both of their results.
        /// With a trigger value, Upgrade mode deletes the file and throws; otherwise the mode
        /// becomes AllCombined (flagging a warning) or ServeKey. With any other value, or with no
        /// file, only the all-combined switch applies.
        /// </summary>
        private void SetServeKeyOverrideMode()
        {
            // The file name is appended directly to the Windows folder path returned by CGenUtils.
            string TmpFilepec = CGenUtils.GetWindowsFolder() + CSetupInit.INSTALIT_TMP_FILENAME;
            if (File.Exists(TmpFilepec))
            {
                // The capacity of 2048 is the buffer size offered to the profile-string read.
                StringBuilder Pending = new StringBuilder(2048);
                CGenUtils.GetPrivateProfileStr(CSetupInit.INSTALIT_TMP_SECTIONNAME,
                    CSetupInit.INSTALIT_TMP_UPGRADEKEY, CSetupInit.INSTALIT_TMP_DEF_UPGRADE_VAL, ref Pending, TmpFilepec);

                if (string.Compare(Pending.ToString(), CSetupInit.INSTALIT_TMP_DEF_UPGRADE_VAL, true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(Pending.ToString(), CSetupInit.INSTALIT_TMP_DEF_AUTO_VAL, true, CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(Pending.ToString(), CSetupInit.INSTALIT_TMP_DEF_INSTALLOK_VAL, true, CultureInfo.InvariantCulture) == 0)
                {

                    // Upgrade media cannot take the override. The file is removed before throwing,
                    // and ReadXMLInfo turns the InvalidOperationException into the
                    // incompatible-mode message.
                    if (m_ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
                    {
                        CGenUtils.DeleteFile(TmpFilepec);
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        if (m_SwitchToAllCombinedMode)
                        {
                            m_ExecMode = CGlobalConsts.ExecutionMode.AllCombined;
                            // Marks that AllCombined was reached through the override, so
                            // NeedsAllCombinedServKeyWarning becomes true.
                            m_NeedsAllCombinedServKeyWarning = true;
                        }
                        else
                            m_ExecMode = CGlobalConsts.ExecutionMode.ServeKey;
                    }
                }
                else if (m_SwitchToAllCombinedMode)
                    m_ExecMode = CGlobalConsts.ExecutionMode.AllCombined;

                // The file is deleted once read, whatever it contained, so it does not affect
                // later runs.
                CGenUtils.DeleteFile(TmpFilepec);
            }
            else if (m_SwitchToAllCombinedMode)
                m_ExecMode = CGlobalConsts.ExecutionMode.AllCombined;
        }
        
		/// <summary>
		/// Parses the XML in a fixed order. MEDIA comes first, together with the mode override,
		/// because the override needs both results. MAINPRODUCT follows with its licensee, company
		/// and repeating entries. Required nodes or attributes that are missing raise null
		/// dereferences, which the final catch reports as invalid data.
		/// </summary>
		private void ReadXMLInfo()
		{
            if (string.IsNullOrEmpty(m_XMLFilespec))
                m_XMLFilespec = GetSetupInfoXMLFilespec();

			RegistryKey RootKey;
            XmlDocument Doc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities.
            Doc.XmlResolver = null;
            try
            {
				// if it was upgrade mode, we need to do this to circumvent security issues
				RootKey = Registry.CurrentUser;
                
                Doc.Load(m_XMLFilespec);
                XmlNode topNode = Doc.DocumentElement;
				// MEDIA must be a direct child of the root element.
				XmlNode media = topNode.SelectSingleNode(XML_MEDIA_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                SetExecMode(media.InnerText.Trim());
				
                // INSTALLERS is required; without it Value is read from null and the general catch
                // reports invalid data.
                string raw = media.SelectSingleNode("@" + XML_ATTR_INSTALLERS_TAG.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                SetMediaType(raw);           
                
                // Optional attribute; when it is absent, SupportDriverOnlyModel keeps its current
                // value.
                XmlNode AttrNode = media.SelectSingleNode("@" + XML_ATTR_DRVRONLY_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
				if (AttrNode != null)
				{
					string DrvrOnlyVal=AttrNode.Value.Trim();
					if (DrvrOnlyVal!=null)
					{
						if (string.Compare("0", DrvrOnlyVal,true,CultureInfo.InvariantCulture)==0)
							m_SupportDriverOnlyModel = false;
						else
							m_SupportDriverOnlyModel = true;
					}
				}
                // "1" means typical-only and installs all products; "2" and "3" clear
                // InstallAllProducts.
                AttrNode = media.SelectSingleNode("@" + XML_ATTR_SPECIALONLY_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                if (AttrNode != null)
                {
                    string SpecialOnlyVal = AttrNode.Value.Trim();
                    if (!string.IsNullOrEmpty(SpecialOnlyVal))
                    {
						if (string.Compare("1", SpecialOnlyVal,true,CultureInfo.InvariantCulture)==0)
						{
							m_SpecialOnly = SpecialOnlyMode.TypicalOnly;
							m_InstallAllProducts = true;
						}
						else if (string.Compare("2", SpecialOnlyVal,true,CultureInfo.InvariantCulture)==0)
						{
							m_SpecialOnly = SpecialOnlyMode.CustomOnly;
							m_InstallAllProducts = false;
						}
						else if (string.Compare("3", SpecialOnlyVal,true,CultureInfo.InvariantCulture)==0)
						{
							m_SpecialOnly = SpecialOnlyMode.TypicalNoSelect;
							m_InstallAllProducts = false;
						}
                    }
                }

                // Optional attribute; only "1" changes ForceRemoveAll.
                AttrNode = media.SelectSingleNode("@" + XML_ATTR_DISABLEREMOVEALL_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                if (null != AttrNode)
                {
                    string RemoveAllVal = AttrNode.Value.Trim();
                    if (null != RemoveAllVal && 0 == string.Compare("1", RemoveAllVal, true, CultureInfo.InvariantCulture))
                        m_ForceRemoveAll = false;
                }

                AttrNode = media.SelectSingleNode("@" + CSetupInit.XML_ATTR_LABEL_SUFFIX_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                if (null != AttrNode)
                {
                    string Suffix = AttrNode.Value.Trim();
                    if (!string.IsNullOrEmpty(Suffix))
                        m_UpgradeLabelSuffix = Suffix;
                }
                // Placed after every MEDIA attribute is read; an InvalidOperationException from
                // here is caught below.
                SetServeKeyOverrideMode();
                
				XmlNode product = topNode.SelectSingleNode(XML_MAINPRODUCT_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                // MAINPRODUCT and its NAME attribute are required.
                m_MainProductName = product.SelectSingleNode("@" + XML_ATTR_NAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
				
                XmlNode licensee = product.SelectSingleNode(XML_LICENSEE_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                string keyname = licensee.SelectSingleNode("@" + XML_ATTR_KEYNAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                // Surrounding backslashes are trimmed, for example "\Software\Key\" becomes
                // "Software\Key", so the key name is relative to the hive.
                keyname = keyname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                string valname = licensee.SelectSingleNode("@" + XML_ATTR_VALUENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                string defVal = licensee.InnerText.Trim();
				// The ROOTKEY attribute on the LICENSEE element chooses the hive, with CurrentUser
				// as the default.
				RootKey = GetRegRootKey(licensee, Registry.CurrentUser);
                m_LicenseeName = new CSpecialRegStr(RootKey, keyname, valname, defVal);
				
                XmlNode company = product.SelectSingleNode(XML_COMPANY_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
                keyname = company.SelectSingleNode("@" + XML_ATTR_KEYNAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                keyname = keyname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                valname = company.SelectSingleNode("@" + XML_ATTR_VALUENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                defVal = company.InnerText.Trim();
				RootKey = GetRegRootKey(company, Registry.CurrentUser);
				m_CompanyName = new CSpecialRegStr(RootKey, keyname, valname, defVal);

				// we have multiples
                foreach (XmlNode Reg in product.SelectNodes(XML_REQUIREDREGPARAM_TAG.ToUpper(Thread.CurrentThread.CurrentCulture)))
                {
                    // TYPE and DOE are required on every REQUIREDREGPARAM. A DOE of "1" or "yes"
                    // sets Del, while "" or "0" leaves it false.
                    string Typ = Reg.SelectSingleNode("@" + XML_ATTR_TYPE.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    string deleteVal = Reg.SelectSingleNode("@" + XML_ATTR_DELONEXIT.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    bool Del = false;
					if (string.Compare(deleteVal, string.Empty, true, CultureInfo.InvariantCulture) != 0 && 
						string.Compare(deleteVal, "0", true, CultureInfo.InvariantCulture) != 0)
						Del = true;
                    keyname = Reg.SelectSingleNode("@" + XML_ATTR_KEYNAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    keyname = keyname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    valname = Reg.SelectSingleNode("@" + XML_ATTR_VALUENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    valname = valname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    // The inner text may contain [ProgramFiles32] or [ProgramFiles64] segments;
                    // these are expanded into real folders.
                    defVal = this.EvaluateTokenizedProgramFilesFolder(Reg.InnerText.Trim());
					RootKey = GetRegRootKey(Reg, Registry.CurrentUser);
                    CRequiredRegParam Param = new CRequiredRegParam(RootKey, Typ, Del, keyname, valname, defVal);
                    m_RequiredRegSettings.Add(Param);
                }

				// for custom screen only. NON upgrade
				// not required, but if no SetupPath, we use winsetup.exe:Path parent folder as default
                foreach (XmlNode Reg in product.SelectNodes(XML_PATH_TAG.ToUpper(Thread.CurrentThread.CurrentCulture)))
                {
					// LABEL must parse as an integer, otherwise the general catch reports invalid
					// data. LABEL="2" looks up the resource CSETUPINIT_PRODPATH_LABEL_2 for the
					// display text.
					int labelIndex = int.Parse(Reg.SelectSingleNode("@" + XML_ATTR_LABEL.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim(), Thread.CurrentThread.CurrentCulture);
					string labelKey = "CSETUPINIT_PRODPATH_LABEL_" + labelIndex.ToString(Thread.CurrentThread.CurrentCulture);
					string labelStr = LocalStrNS.CLocalStr.GetRCStr(labelKey);
                    keyname = Reg.SelectSingleNode("@" + XML_ATTR_KEYNAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    keyname = keyname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    valname = Reg.SelectSingleNode("@" + XML_ATTR_VALUENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    valname = valname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    defVal = this.EvaluateTokenizedProgramFilesFolder(Reg.InnerText.Trim());
					RootKey = GetRegRootKey(Reg, Registry.CurrentUser);
					CProductPath Param = new CProductPath(RootKey, labelStr, keyname, valname, defVal);
                    m_ProductPaths.Add(Param);
                }
				// custom upgrade option folders
                foreach (XmlNode Reg in product.SelectNodes(XML_INTERPRETABLE_FOLDER_TAG.ToUpper(Thread.CurrentThread.CurrentCulture)))
                {
                    // TYPE is lower-cased and matched by prefix, so "IniFile" gives IniFile,
                    // "Environment" gives EnvironmentVar, and unknown values become RegistryVal.
                    string rawType = Reg.SelectSingleNode("@" + XML_ATTR_TYPE.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim().ToLower(Thread.CurrentThread.CurrentCulture);
					CustomUpgradeFolderType typ = CustomUpgradeFolderType.RegistryVal;
                    if (rawType.StartsWith("ini"))
                        typ = CustomUpgradeFolderType.IniFile;
                    else if (rawType.StartsWith("reg"))
                        typ = CustomUpgradeFolderType.RegistryVal;
                    else if (rawType.StartsWith("env"))
                        typ = CustomUpgradeFolderType.EnvironmentVar;
                    else
                        typ = CustomUpgradeFolderType.RegistryVal;

                    // IDKEY and FILENAME are required on every entry, even entries of registry or
                    // environment type.
                    string idKey = Reg.SelectSingleNode("@" + XML_ATTR_IDKEY.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    keyname = Reg.SelectSingleNode("@" + XML_ATTR_KEYNAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    keyname = keyname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    valname = Reg.SelectSingleNode("@" + XML_ATTR_VALUENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    valname = valname.TrimStart("\\".ToCharArray()).TrimEnd("\\".ToCharArray());
                    string filename = Reg.SelectSingleNode("@" + XML_ATTR_FILENAME.ToUpper(Thread.CurrentThread.CurrentCulture)).Value.Trim();
                    defVal = this.EvaluateTokenizedProgramFilesFolder(Reg.InnerText.Trim());
					RootKey = GetRegRootKey(Reg, Registry.CurrentUser);
					CCustomUpgradeFolder Folder = new CCustomUpgradeFolder(RootKey, keyname, valname, defVal, filename, typ, idKey);
                    m_CustomFoldersCollection.Add(Folder);
                }
            }
            catch (System.InvalidOperationException)
            {
                string ErrStr = LocalStrNS.CLocalStr.GetRCStr("CBACKGROUNDWIN_INCOMPATIBLE_SERVKEY");
                // Puts the product name into the message at the placeholder, using substitution
                // index 1.
                LocalStrNS.CLocalStr.SubstituteStrByIndex(ref ErrStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
                throw new CInvalidXMLDataException(ErrStr, string.Empty);
            }
            catch (System.IO.FileNotFoundException)
            {
                string ErrStr = LocalStrNS.CLocalStr.GetRCStr("CSETUPINIT_CORRUPT_MISSING_PLUGINS")+Environment.NewLine;
                LocalStrNS.CLocalStr.SubstituteStrByIndex(ref ErrStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
                throw new CInvalidXMLDataException(ErrStr, string.Empty);
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                string ErrStr = LocalStrNS.CLocalStr.GetRCStr("CSETUPINIT_INVALIDDATA")+
                                Environment.NewLine+Environment.NewLine+ex.Message+Environment.NewLine;
                LocalStrNS.CLocalStr.SubstituteStrByIndex(ref ErrStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
                throw new CInvalidXMLDataException(ErrStr, m_XMLFilespec);
            }
            catch
            {
                string ErrStr = LocalStrNS.CLocalStr.GetRCStr("CSETUPINIT_INVALIDDATA");
                LocalStrNS.CLocalStr.SubstituteStrByIndex(ref ErrStr, "DONOTTRANSLATETHISTEXT", SetupNS.CStartup.AppProductName, 1);
                throw new CInvalidXMLDataException(ErrStr, m_XMLFilespec);
            }
		}

		/// <summary>
		/// True when any selected installer is a key product, has the Library product type, or has
		/// an MSI product name equal to MainProductName ignoring case. The loop stops at the first
		/// match, and a null collection gives false.
		/// </summary>
		private bool IsKeyProductSelected(ref CNormalInstallersCollection AllNormalInstallers)
		{
			bool KeyProductIsSelected = false;
			if (AllNormalInstallers == null)
				return KeyProductIsSelected;

            foreach (CNormalInstaller ThisNormalInstaller in AllNormalInstallers)
            {
				if ((ThisNormalInstaller.IsKeyProduct && ThisNormalInstaller.IsSelected) ||
					(CGlobalConsts.RepresentedProductType.Library == ThisNormalInstaller.ProductType && ThisNormalInstaller.IsSelected) ||
					string.Compare(this.MainProductName, ThisNormalInstaller.MSIProductName, true) == 0 && ThisNormalInstaller.IsSelected)
				{
					KeyProductIsSelected = true;
					break;
				}
            }
			return KeyProductIsSelected;
		}
		/// <summary>
		/// Splits the text on the directory separator and replaces whole segments that match a
		/// token, ignoring case. It rejoins the segments with a trailing separator and passes the
		/// result through FixPath. Empty input returns empty. If the environment variable is not
		/// set, the ProgramFiles special folder is used.
		/// </summary>
		private string EvaluateTokenizedProgramFilesFolder(string Token)
		{
			string ResultDir = string.Empty;
			if (string.Compare(string.Empty, Token, true, CultureInfo.InvariantCulture) == 0)
				return ResultDir;

			// Example: "[ProgramFiles32]\App" becomes the 32-bit program files folder, then "App", then a
			// trailing separator.
			string[] tokens = Token.Split(Path.DirectorySeparatorChar.ToString().ToCharArray());
			for (int i = 0; i < tokens.Length; ++i)
			{
				if (string.Compare("[ProgramFiles32]", tokens[i], true, CultureInfo.InvariantCulture) == 0)
					tokens[i] = Environment.GetEnvironmentVariable("ProgramFiles(x86)") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				else if (string.Compare("[ProgramFiles64]", tokens[i], true, CultureInfo.InvariantCulture) == 0)
					tokens[i] = Environment.GetEnvironmentVariable("ProgramW6432") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			}
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (string token in tokens)
			{
				builder.Append(token);
				builder.Append(Path.DirectorySeparatorChar);
			}
			ResultDir = CGenUtils.FixPath(builder.ToString());
			return ResultDir;
		}
		/// <summary>
		/// With no ROOTKEY attribute or an empty one, the method returns the given default, or
		/// CurrentUser when the default is null. "HKLM" gives LocalMachine; "HKCU" and any other
		/// value give CurrentUser.
		/// </summary>
		private static RegistryKey GetRegRootKey(XmlNode xParentTagNode, RegistryKey DefRoot)
		{
			string rawRoot = string.Empty;
			RegistryKey ret = DefRoot;
			if (ret == null)
				ret = Registry.CurrentUser;
			XmlNode tmp = xParentTagNode.SelectSingleNode("@" + XML_ATTR_ROOTKEY.ToUpper(Thread.CurrentThread.CurrentCulture));
			if (tmp != null)
			{
				rawRoot = tmp.Value.Trim();
				if (rawRoot != null && rawRoot.Length > 0)
				{

					if (string.Compare("HKLM", rawRoot, true, CultureInfo.InvariantCulture) == 0)
						ret = Registry.LocalMachine;
					else if (string.Compare("HKCU", rawRoot, true, CultureInfo.InvariantCulture) == 0)
						ret = Registry.CurrentUser;
					else
						ret = Registry.CurrentUser;
				}
			}
			return ret;
		}
        /// <summary>
        /// A nonzero LogInstallersInfo DWORD enables logging; a missing value reads as 0.
        /// </summary>
        private static bool SetIsLoggingEnabled()
        {
            bool RetVal = false;
            int Val = GeneralUtilsNS.CGenUtils.GetRegDWORD(GlobalConstantsNS.CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                "LogInstallersInfo", 0);
            if (0 != Val)
                RetVal=true;
            return RetVal;
        }
        /// <summary>
        /// Same rule for the LogRunTimeInfo DWORD.
        /// </summary>
        private static bool SetIsRunTimeLoggingEnabled()
        {
            bool RetVal = false;
            int Val = GeneralUtilsNS.CGenUtils.GetRegDWORD(GlobalConstantsNS.CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                "LogRunTimeInfo", 0);
            if (0 != Val)
                RetVal = true;
            return RetVal;
        }
		/// <summary>
		/// A file counts as valid only when it loads as XML and its root element has OS, WIS, MEDIA
		/// and MAINPRODUCT children. Any load or parse exception is swallowed and gives false, so
		/// non-XML files are ignored.
		/// </summary>
		private static bool IsValidSetupInfoXMLFile(string Filespec)
		{
			bool RetVal = false;
			try
			{
				XmlDocument Doc = new XmlDocument();
				Doc.XmlResolver = null;
				
				Doc.Load(Filespec);
                XmlNode topNode = Doc.DocumentElement;
				if (topNode != null)
				{
                    XmlNode os = topNode.SelectSingleNode("OS".ToUpper(Thread.CurrentThread.CurrentCulture));
					if (os != null)
					{
                        XmlNode wis = topNode.SelectSingleNode("WIS".ToUpper(Thread.CurrentThread.CurrentCulture));
						if (wis != null)
						{
							XmlNode media = topNode.SelectSingleNode(XML_MEDIA_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
							if (media != null)
							{
								XmlNode product = topNode.SelectSingleNode(XML_MAINPRODUCT_TAG.ToUpper(Thread.CurrentThread.CurrentCulture));
								if (product != null)
									RetVal = true;
							}
						}
					}
				}
			}
			catch
			{
			}
			return RetVal;
		}


		public CGlobalConsts.SetupType MediaType
		{
			get{return m_MediaType;}
		}
		public string MainProductName
		{
			get{return m_MainProductName;}
		}
		/// <summary>
		/// Either the original root or, after SetRootFolderForDrvrOnlyCompare, the lower-cased
		/// comparison folder.
		/// </summary>
		public string RootSetupFolder
		{
			get{return m_SetupFolder;}
		}
		public CProductPathsCollection ProductPaths
		{
			get{return m_ProductPaths;}
		}
		/// <summary>
		/// The final mode after SetServeKeyOverrideMode, which can differ from the MEDIA text.
		/// </summary>
		public CGlobalConsts.ExecutionMode ExecMode
		{
			get{return m_ExecMode;}
		}
		public bool EnableMSILogging
		{
			get{return m_EnableMSILogging;}
			set{m_EnableMSILogging=value;}
		}
		public string MSILoggingFolder
		{
			get{return m_MSILoggingFolder;}
			set{m_MSILoggingFolder=value;}
		}
		public bool LicenseAgreed
		{
			get{return m_LicenseAgreed;}
			set{m_LicenseAgreed=value;}
		}
		

		public CSpecialRegStr LicenseeName
		{
			get{return m_LicenseeName;}
		}
		public CSpecialRegStr CompanyName
		{
			get{return m_CompanyName;}
		}

		/// <summary>
		/// Starts true; SPECIALONLY values "2" and "3" set it to false during parsing.
		/// </summary>
		public bool InstallAllProducts
		{
			get{return m_InstallAllProducts;}
			set{m_InstallAllProducts=value;}
		}
		
		public CRequiredRegParamsCollection RequiredRegSettings
		{
			get{return m_RequiredRegSettings;}
		}

		public bool LoggingIsEnabled
		{
			get{return m_LoggingIsEnabled;}
			set{m_LoggingIsEnabled=value;}
		}
		public bool RunTimeLoggingIsEnabled
		{
			get{return m_RunTimeLoggingIsEnabled;}
		}

		/// <summary>
		/// Starts true; DISABLEREMOVEALL="1" sets it to false.
		/// </summary>
		public bool ForceRemoveAll
		{
			get{return m_ForceRemoveAll;}
			set{m_ForceRemoveAll=value;}
		}
        public bool SupportDriverOnlyModel
        {
            get { return m_SupportDriverOnlyModel; }
            set { m_SupportDriverOnlyModel = value; }
        }
        public bool IsComparingMedia
        {
            get { return m_IsComparingMedia; }
            set { m_IsComparingMedia = value; }
        }
        /// <summary>
        /// Length of the root folder as first read; it is kept even after the root is replaced.
        /// </summary>
        public int RootFolderOriginalLen
        {
            get { return m_RootFolderOriginalLen; }
        }
		public SpecialOnlyMode SpecialOnly
		{
			get{return m_SpecialOnly;}
			set{m_SpecialOnly=value;}
		}
		public bool AutoExit
		{
			get{return m_AutoExit;}
		}
        public bool EnforceOSCheck
        {
            get { return m_EnforceOSCheck; }
            set { m_EnforceOSCheck = value; }
        }
        public string UpgradeLabelSuffix
        {
            get { return m_UpgradeLabelSuffix; }
        }

        /// <summary>
        /// True only when the InstalIt.tmp override met an all-combined media switch.
        /// </summary>
        public bool NeedsAllCombinedServKeyWarning
        {
            get { return m_NeedsAllCombinedServKeyWarning; }
        }


        private bool m_LicenseAgreed = false;
        private bool m_EnableMSILogging = false;
		private string m_SetupFolder = string.Empty;
		private CSpecialRegStr m_LicenseeName = null;
		private CSpecialRegStr m_CompanyName = null;
		private string m_MainProductName = string.Empty;
		private CProductPathsCollection m_ProductPaths = new CProductPathsCollection();
		private CRequiredRegParamsCollection m_RequiredRegSettings = new CRequiredRegParamsCollection();
		private CGlobalConsts.SetupType m_MediaType=CGlobalConsts.SetupType.CustomBatchNormal;
		private CGlobalConsts.ExecutionMode m_ExecMode = CGlobalConsts.ExecutionMode.CustomNormal;
		private string m_MSILoggingFolder = string.Empty;
		private bool m_InstallAllProducts = true;
        private bool m_LoggingIsEnabled = false;
        private bool m_RunTimeLoggingIsEnabled = false;
		private bool m_ForceRemoveAll = true;
        private bool m_SupportDriverOnlyModel = true; // default always true
        private bool m_IsComparingMedia = false;
        private int m_RootFolderOriginalLen=0;
		private SpecialOnlyMode m_SpecialOnly = SpecialOnlyMode.None;
		private bool m_AutoExit = false;
        /// <summary>
        /// Filled from INTERPRETABLE_FOLDER entries and queried by IDKEY through
        /// TranslateCustomFolder.
        /// </summary>
        private CCustomUpgradeFoldersCollection m_CustomFoldersCollection = new CCustomUpgradeFoldersCollection();
        private bool m_EnforceOSCheck = true;
        private string m_UpgradeLabelSuffix = string.Empty;
        private bool m_NeedsAllCombinedServKeyWarning = false;
        /// <summary>
        /// Set by SetMediaType and read by SetServeKeyOverrideMode to choose AllCombined.
        /// </summary>
        private bool m_SwitchToAllCombinedMode = false;
        /// <summary>
        /// Static, so the located path is shared by all instances; each constructor clears it
        /// before ReadXMLInfo locates the file again.
        /// </summary>
        private static string m_XMLFilespec;
		
    }
}
