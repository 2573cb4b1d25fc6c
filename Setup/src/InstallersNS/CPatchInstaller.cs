namespace InstallersNS
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using System.Threading;
	using System.Globalization;
	using LocalStrNS;
	using AppExceptionsNS;
	using NativeMethodsNS;
	using GlobalConstantsNS;
	using GeneralUtilsNS;

	public class CPatchInstaller: CBaseInstaller, ICloneable, IComparable
	{	
		// <<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<     CONSTANTS      >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<
		private const string XML_NMSPC_PREFIX = "prfx";		// used in search of xml nodes
		private const string XML_TAG_TARGETPRODUCT = "TargetProduct";
		private const string XML_TAG_TARGETPRODUCTCODE = "TargetProductCode";
		private const string XML_TAG_TARGETVERSION = "TargetVersion";
		private const string XML_TAG_UPDATEDVERSION = "UpdatedVersion";
		private const uint   ERROR_SUCCESS = 0;
		private const uint   ERROR_MORE_DATA = 234;
        
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<     PRIVATE DATA    >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		private GlobalConstantsNS.CGlobalConsts.RepresentedProductType	m_TargetProductType;
		private String													m_TargetVersion = String.Empty;
		private String													m_UpdatedVersion = String.Empty;
		private String													m_TargetProductCode = String.Empty;
		private CPatchInstallersCollection								m_NestedInstallers = new CPatchInstallersCollection();


		public CPatchInstaller( String InstallerFilespec, String InstallerFilespecSetup, String TextFilePath ):
			base( InstallerFilespec, InstallerFilespecSetup, TextFilePath )
		{
			// All patch values are read from the patch package and settings file during
			// construction, so every instance is populated before it is returned.
			GetAllPatchParams ();
		}


        public String TargetVersion
        {
			get
			{
                return m_TargetVersion;
			}
			set
			{
				m_TargetVersion = value;
			}
        }

		
        public String UpdatedVersion
        {
			get
			{
                return m_UpdatedVersion;
			}
			set
			{
				m_UpdatedVersion = value;
			}
        }


		public String TargetProductCode
		{
			get
			{
				return m_TargetProductCode;
			}
			set
			{
				m_TargetProductCode = value;
			}
		}
		
		
		public CGlobalConsts.RepresentedProductType TargetProductType
		{
			get
			{
                return m_TargetProductType;
			}
			set
			{
				m_TargetProductType = value;
			}
		}


		public CPatchInstallersCollection ChildInstallers
		{
			get
			{
				return m_NestedInstallers;
			}
			set
			{
				m_NestedInstallers = value;
			}
		}

        
		//-----------------------------------------------------------------
		// FUNCTION: GetExpectedPatchTxtFilespec
		//-----------------------------------------------------------------
		static public String GetExpectedPatchTxtFilespec( String PatchInstallerFilespec )
		{
			String		ExpectedTxtFilespec = String.Empty;
			// The whole path is lower-cased first, so the prefix and suffix tests below are
			// case-insensitive and the returned path is always lower case.
			String		MySetupFilespec		= PatchInstallerFilespec.ToLower(Thread.CurrentThread.CurrentCulture);
			String      MySetupTxtPrefix	= "VALBEZA_".ToLower(Thread.CurrentThread.CurrentCulture);

			// Setup.exe must be renamed so that it has the following form:
			//		VALBEZA_MyPatchExe.exe
		
			// remove and save path
			String ReMySetupPath = CGenUtils.FixPath( Path.GetDirectoryName( MySetupFilespec ) );

			// remove name
			String ReMySetupFilename = Path.GetFileName( MySetupFilespec );

			// if the filename already starts with 'VALBEZA_' strip only the 'patch.exe'
			//	 VALBEZA's Patch.exe filename will begin with the 'VALBEZA_' prefix.
			if ( ReMySetupFilename.StartsWith( MySetupTxtPrefix ) &&
				 ReMySetupFilename.EndsWith	 ( "patch.exe".ToLower(Thread.CurrentThread.CurrentCulture) ))
			{
				// A name already of the form "valbeza_…patch.exe" keeps its name and only loses
				// the extension, e.g. "valbeza_abcpatch.exe" gives "valbeza_abcpatch.tpi".
				ReMySetupFilename = Path.GetFileNameWithoutExtension( MySetupFilespec );
			}
		
			// otherwise place 'VALBEZA_' at the beginning of the string and strip the '.exe'
			else
			{
				// Any other name gets the prefix added, e.g. "c:\p\setup.exe" gives
				// "c:\p\valbeza_setup.tpi".
				ReMySetupFilename = MySetupTxtPrefix + Path.GetFileNameWithoutExtension( MySetupFilespec );
			}

			// add path
			String PathReMySetupFilename = ReMySetupPath + ReMySetupFilename + ".tpi";

			ExpectedTxtFilespec = PathReMySetupFilename.ToLower(Thread.CurrentThread.CurrentCulture);
			return ExpectedTxtFilespec; 
		}


		//-----------------------------------------------------------------
		// FUNCTION: GetPatchErrorString
		//-----------------------------------------------------------------
		public static String GetPatchErrorString( CPatchInstaller ErroredPatch )
		{
			String RetVal;
			RetVal = CLocalStr.GetRCStr("CPATCHINSTALLER_INSTALL_ERROR");
			CLocalStr.SubstituteStrByIndex(ref RetVal, "DONOTTRANSLATETHISTEXT", ErroredPatch.UIProductName,	1);
			// Each substitution replaces the next placeholder, so product name, target version and
			// updated version must be passed in this order to match the resource string.
			CLocalStr.SubstituteStrByIndex(ref RetVal, "DONOTTRANSLATETHISTEXT", ErroredPatch.TargetVersion,	1); // not arbitrary.	
			CLocalStr.SubstituteStrByIndex(ref RetVal, "DONOTTRANSLATETHISTEXT", ErroredPatch.UpdatedVersion,	1); // not arbitrary.
			return RetVal;
		}


		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<   PRIVATE METHODS   >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<

		private void GetAllPatchParams()
		{
			// IMPORTANT: set pertinent parameters for all Installers
			GetBasePatchParams();

			// Ignored installers keep the default empty versions and product code.
			if (!Ignore)
			{
				//Note : MSI/MSP have to be handled specially due to extraction of patch data complexities
				//       other than that the code is collapsed for all other cases
				String	TmpStr				= String.Empty;
				String	TargetVersion		= String.Empty;
				String	TargetProductCode	= String.Empty;
				String	UpdatedVersion		= String.Empty;
				StringBuilder tmpMsg;

				// NATIVE INSTALLER PATCH
				if (InstallerFilespec.EndsWith(".msp".ToLower(Thread.CurrentThread.CurrentCulture)))
				{
					// CAPTURE VERSION/PRODUCT CODE
					//read product code, version values from the MSP
					if (GetNativeMSPPatchInfo(InstallerFilespec, 
											  ref TargetVersion, 
											  ref TargetProductCode,
											  ref UpdatedVersion))
					{
						// Set TargetProductCode:
						SetTargetProductCodeMSP( TargetProductCode );

						// Set TargetVersion:
						CGenUtils.FormatProductVersionStr( ref TargetVersion );
						SetTargetVersion		( TargetVersion, TextFilePath );

						// Set UpdatedVersion:
						if (String.Compare( UpdatedVersion, "ProductNotInstalled", true, CultureInfo.InvariantCulture) == 0 ||
							String.Compare( UpdatedVersion, "BadRequiredParam",     true, CultureInfo.InvariantCulture) == 0 ||
							UpdatedVersion.Length <= 0)
						{
							UpdatedVersion = GetTxtFileParamRequired( XML_TAG_UPDATEDVERSION, String.Empty );
						}
						CGenUtils.FormatProductVersionStr( ref UpdatedVersion );
						this.UpdatedVersion	= UpdatedVersion;
					}	

					// ERROR CASE: NATIVE MSP FAILURE
					else
					{
						tmpMsg = new StringBuilder(CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"));
						tmpMsg.Append(" ");
						tmpMsg.Append(CLocalStr.GetRCStr("CPATCHINSTALLER_EXCP_BAD_NATIVE_INFO"));

						// Empty values are replaced with the marker so the error report shows
						// which required value was absent.
						if (TargetVersion.Length <= 0)
						{
							TargetVersion = "BadRequiredParam";
						}

						if (TargetProductCode.Length <= 0)
						{
							TargetProductCode = "BadRequiredParam";
						}

						CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, tmpMsg.ToString(), InstallerFilespec, "TargetVersion, TargetProductCode", TargetVersion + ", " + TargetProductCode);
					}
				}

				// NATIVE INSTALLER BUILDER PATCH
				else
				{
					// Set TargetProductCode:
					TmpStr = GetTxtFileParamRequired(XML_TAG_TARGETPRODUCTCODE, String.Empty);
					this.TargetProductCode = TmpStr;
					// If the settings file product code is not a valid GUID, validation stops
					// processing here.
					ValidateGUIDParam(this.TargetProductCode, false, false);	// if invalid, bail

					// Set TargetVersion:
					TmpStr = GetTxtFileParamRequired(XML_TAG_TARGETVERSION, String.Empty);
					CGenUtils.FormatProductVersionStr( ref TmpStr );
					this.TargetVersion		= TmpStr;

					// Set UpdatedVersion:
					TmpStr = GetTxtFileParamRequired(XML_TAG_UPDATEDVERSION, String.Empty);
					CGenUtils.FormatProductVersionStr( ref TmpStr );
					this.UpdatedVersion		= TmpStr;
				}


				// the parameters for both MSI and setup.exe have been determined, we can now proceed		
				TmpStr = GetTxtFileParam("TargetProductType", String.Empty);
				TargetProductType = CInstallerFactory.GetProductType(TmpStr);
																			
				TmpStr = GetTxtFileParam("CmdLine", String.Empty);
				InstallCMDLine = TmpStr;
				// The installer itself is always marked as a patch; the product it targets is kept
				// separately in TargetProductType.
				ProductType = CGlobalConsts.RepresentedProductType.Patch;


                // multilanguage support - support for math.exe executables
				SetupOnlyArgs = GetTxtFileParam("SetupOnlyArgs", String.Empty);

                // these are always the latest overriding params desired by the customer; thus, these can  / MUST be set
                // after the initial MSI/Setup setting of values

                // ForceNonMSISetup?
				TmpStr = GetTxtFileParam("ForceNonMSISetup", String.Empty);
				// These optional settings are applied last so they override anything set earlier
				// from the patch or settings file.
				SetForceNonMSISetup(TmpStr);

                //ExitCodeOK
                TmpStr = GetTxtFileParam("ExitCodeOK", String.Empty);
                SetExitCodeOK(TmpStr);


                //OSBits
				TmpStr = GetTxtFileParam("OSBits", String.Empty);
				SetOSBitInfo( TmpStr );
			}
		}


		//-----------------------------------------------------------------
		// FUNCTION: SetTargetProductCode
		//-----------------------------------------------------------------
		private void SetTargetProductCodeMSP( String TargetProductCode )
		{
			// Check for error:
			//	CASE: Missing product code
			if (String.Compare( TargetProductCode, "BadRequiredParam",     true, CultureInfo.InvariantCulture) == 0 ||
				TargetProductCode.Length <= 0)
			{
				// CRITICAL ERROR: This parameter is required, (i.e., cannot run w/o it), 
				//				  so we could have implemented as a Fatal Exception, but chose not to.
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"), InstallerFilespec, XML_TAG_TARGETPRODUCTCODE, TargetProductCode);
			}

			// If no error, then set it
			else
			{
				this.TargetProductCode	= TargetProductCode;
				ValidateGUIDParam		( this.TargetProductCode, true, false );
			}
		}


		//-----------------------------------------------------------------
		// FUNCTION: SetTargetVersion
		//-----------------------------------------------------------------
		private void SetTargetVersion( String RawVal, String Filespec )
		{
			// The marker or an empty value is reported as an error but still stored unchanged as
			// TargetVersion.
			String	NormalizedVersionStr  = RawVal;

			// CHECK FOR ERROR:
			//	CASE: Missing Version string
			if (String.Compare( NormalizedVersionStr, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0 ||
				NormalizedVersionStr.Length <= 0)
			{
				// CRITICAL ERROR: This parameter is required, (i.e., cannot run w/o it), 
				//				  so we could have implemented as a Fatal Exception, but chose not to.
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"), Filespec, XML_TAG_TARGETVERSION, RawVal.ToString());
			}

			else
			{
				CGenUtils.FormatProductVersionStr( ref NormalizedVersionStr );
			}

			TargetVersion = NormalizedVersionStr;
		}


		//-----------------------------------------------------------------
		// FUNCTION: CreatePatchTextFile
		//-----------------------------------------------------------------
		private void CreatePatchInstallerTextFile( String RootFolderspec )
		{
			// Writes this patch's values into an INI-style settings file; the optional keys below
			// are written only when they differ from their defaults, so reading back yields the
			// same values.
			String TxtFilespec   = AutoGenTextFileFilespec( RootFolderspec, ".tpi" );
			String NormProdDir	 = String.Empty;
			String NormInstallName = String.Empty;
			AutoGenTextFileProdDirInstallName(ref NormProdDir, ref NormInstallName);
			
            // [FileSettings]
			CGenUtils.SetPrivateProfileStr( "FileSettings", "ProductDir",			NormProdDir,								TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "ProductName",			UIProductName,								TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "MSIProductName",		MSIProductName,								TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "InstallName",			NormInstallName,							TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "CmdLine",				InstallCMDLine,								TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "PriorityOrder",		PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture),	TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", "TargetProductType",	TargetProductType.ToString(),				TxtFilespec );

			CGenUtils.SetPrivateProfileStr( "FileSettings", XML_TAG_UPDATEDVERSION,		UpdatedVersion,												TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", XML_TAG_TARGETPRODUCTCODE,	TargetProductCode,											TxtFilespec );
			CGenUtils.SetPrivateProfileStr( "FileSettings", XML_TAG_TARGETVERSION,		TargetVersion,												TxtFilespec );

            // multilanguage support - support for math.exe executables
            if(!String.IsNullOrEmpty(SetupOnlyArgs))
            {
                CGenUtils.SetPrivateProfileStr( "FileSettings", "SetupOnlyArgs",    SetupOnlyArgs,   TxtFilespec );
            }
            if(ForceNonMSISetup == true)
            {
                // Written as "1"; the key is omitted when the value is false.
                CGenUtils.SetPrivateProfileStr( "FileSettings", "ForceNonMSISetup", 1.ToString(), TxtFilespec );
            }
            if((ExitCodeOK != 0))
            {
                CGenUtils.SetPrivateProfileStr("FileSettings", "ExitCodeOK", ExitCodeOK.ToString(), TxtFilespec);
            }
			if (OSBitsInformation != OSBitsInfo.None)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "OSBits", OSBitsInformation.ToString(), TxtFilespec);
			}
		}

		//-----------------------------------------------------------------
		// FUNCTION: GetNativeMSPPatchInfo
		//-----------------------------------------------------------------
		private bool GetNativeMSPPatchInfo(String Filespec, ref String TargetVersion, ref String TargetProductCode, ref String UpdatedVersion)
		{
			bool retVal = false;
			int cchValueSize = 0;
			int dwchValueBuf = 0;

			//Initialize the values
			TargetProductCode	= String.Empty;
			TargetVersion		= String.Empty;
			UpdatedVersion		= String.Empty;

			StringBuilder Values = new StringBuilder();
			//Bail if the MSP file is not present in the path
			if (!File.Exists(Filespec)) return retVal;

			try
			{
				///This attempt will always fail because the buffer is not filled
				///the reason for this being called is to determine the required buffer size
				uint returnval = CNativeMethods.MsiExtractPatchXMLData( Filespec, cchValueSize, Values, ref dwchValueBuf);
					
				///if we received ERROR_MORE_DATA we can proceed
				if(returnval == ERROR_MORE_DATA)
				{
					//resize the StringBuilder to it's required size
					Values = new StringBuilder(++dwchValueBuf);
					// Second call passes the size reported by the first plus one: the extra character leaves
					// room for the terminating null that the Windows Installer call writes.
					returnval = CNativeMethods.MsiExtractPatchXMLData(Filespec, cchValueSize, Values, ref dwchValueBuf);
					if(returnval == ERROR_SUCCESS)
					{
						//Get the actual data string
						string sValues = Values.ToString();
						//Load the xml file from string
						try
						{
							XmlDocument xmldoc = new XmlDocument();
							// No resolver is set, so external entities or DTDs referenced by the
							// patch XML are never fetched while loading.
							xmldoc.XmlResolver = null;
							xmldoc.LoadXml(sValues);
							// With logging enabled, the extracted patch XML is also saved to the
							// user temp folder as "<name>_PatchInfo.xml", e.g. "fix1.msp" gives
							// "fix1_PatchInfo.xml".
							if(SetupInit.LoggingIsEnabled)
							{
								string msiName = Path.GetFileNameWithoutExtension(Filespec);
								xmldoc.Save(CGenUtils.GetUserTempFolder() + msiName + "_PatchInfo.xml");
							}
							//Get the actual data node
							XmlNode mspinfo = xmldoc.DocumentElement;
							// Child nodes must be queried through the root element's own
							// namespace, so it is bound to the prefix used in every XPath below.
							string	nmsp = mspinfo.NamespaceURI;
							//Create a namespace manager
							XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
							//set up our namespace
							nsmgr.AddNamespace(XML_NMSPC_PREFIX, nmsp);
							//Select all the targetproduct nodes. Note: we need to access the last occurrence of the targetProduct (As per spec)
							//Otherwise if we were to select the first occurrence this will not work as in some msps a single patchsequence entry
							//can apply to multiple products each patch product gaurd filters the target installed product. For details refer
							//http://msdn.microsoft.com/library/default.asp?url=/library/en-us/msi/setup/patchsequence_table.asp
							XmlNodeList selectList = mspinfo.SelectNodes(XML_NMSPC_PREFIX + ":" + XML_TAG_TARGETPRODUCT, nsmgr);
							// The last TargetProduct entry is read, not the first, because one
							// patch can list several target products; with no entries all three
							// values stay empty and the method returns false.
							if (selectList.Count > 0)
							{
								//Get the targetproductcode node and value
								XmlNode pc = selectList[selectList.Count-1].SelectSingleNode(XML_NMSPC_PREFIX + ":" + XML_TAG_TARGETPRODUCTCODE, nsmgr);
								if(pc != null && pc.InnerText != null)
								{
									TargetProductCode = pc.InnerText;
								}
								else //the targetproductcode node returned null Error Case: BadRequiredParam exception
								{
									// A missing node becomes the marker "BadRequiredParam", which
									// the callers test to report a missing required value.
									TargetProductCode = "BadRequiredParam";
								}
								//Get the targetversion node and value
								pc = selectList[selectList.Count-1].SelectSingleNode(XML_NMSPC_PREFIX + ":" + XML_TAG_TARGETVERSION, nsmgr);
								if(pc != null && pc.InnerText != null) 
								{
									TargetVersion = pc.InnerText;
								}
								else //the targetversion node returned null Error Case: BadRequiredParam exception
								{
									TargetVersion = "BadRequiredParam";
								}
								pc = selectList[selectList.Count-1].SelectSingleNode(XML_NMSPC_PREFIX + ":" + XML_TAG_UPDATEDVERSION, nsmgr);
								if(pc != null && pc.InnerText != null)
								{
									UpdatedVersion = pc.InnerText;
								}
								else //the updatedversion node returned null
								{
									// UpdatedVersion is optional here; an empty value makes the
									// caller fall back to the settings file.
									UpdatedVersion = String.Empty;
								}
							}
						}
						catch(NullReferenceException ex)
						{
							// A null reference while parsing is only logged; the length check
							// below still decides the result from whatever values were already
							// read.
							CExceptionHandler.LogGeneralException(ex);
						}	// not a disaster....

						// Success needs both product code and target version non-empty; a
						// "BadRequiredParam" marker still counts as non-empty and is caught later
						// by the setters.
						if(TargetProductCode.Length > 0 && TargetVersion.Length > 0)
						{
							retVal = true;
                            return retVal;
						}
					}
				}
			}
			catch(Exception ex)
			{   
				// Any other failure during extraction is logged and reported as false rather than
				// thrown.
				CExceptionHandler.LogGeneralException(ex);
			}
			return retVal;
		}


		//-----------------------------------------------------------------
		// FUNCTION: PerformRunInstallProcess
		//-----------------------------------------------------------------
		public override CGlobalConsts.InstallationCompleteStatus PerformRunInstallProcess()
		{
			// In the driver-only batch mode, selected driver patches report success without
			// running their installer.
			if (SetupInit.SupportDriverOnlyModel &&
				SetupInit.MediaType == CGlobalConsts.SetupType.CustomBatchNormal)
			{
				if ((TargetProductType == CGlobalConsts.RepresentedProductType.Driver ||
					 TargetProductType == CGlobalConsts.RepresentedProductType.PatchDriverChild))
				{
					if (IsSelected)
					{
						return CGlobalConsts.InstallationCompleteStatus.Success;
					}
				}
			}

			return RunInstallerBehavior.RunInstallProcess();
		}


		//-----------------------------------------------------------------
		// FUNCTION: GetLogInstallerInfo
		//-----------------------------------------------------------------
		public override void GetLogInstallerInfo( ref StringBuilder InstallerData, bool SelectedOnly )
		{
			// Writes everything when SelectedOnly is false, otherwise only selected installers;
			// children are nested inside their parent's element.
			if (SelectedOnly == false || IsSelected && SelectedOnly != false)
			{
				// for installer (child) installers, (thus omitting the InstallerPreApply)
				InstallerData.Append("<");
				InstallerData.Append(XMLTAG_INSTALLER.ToUpper(Thread.CurrentThread.CurrentCulture));
				InstallerData.Append(">");

				// *must* call base 1st
				GetBaseLogParams(ref InstallerData);

				AddParamToLogBuilder( ref InstallerData, XML_TAG_TARGETVERSION,		TargetVersion );
				AddParamToLogBuilder( ref InstallerData, XML_TAG_UPDATEDVERSION,	UpdatedVersion );
				AddParamToLogBuilder( ref InstallerData, XML_TAG_TARGETPRODUCTCODE, TargetProductCode );
				AddParamToLogBuilder( ref InstallerData, "TargetProductType",       TargetProductType.ToString());

				// Children are checked independently against SelectedOnly, but they are only
				// reached when the parent itself is written.
				foreach(CPatchInstaller Install in ChildInstallers)
				{
					Install.GetLogInstallerInfo( ref InstallerData, SelectedOnly );
				}

			    // for installer (child) installers, (thus omitting the InstallerPreApply)
				InstallerData.Append("</");
				InstallerData.Append(XMLTAG_INSTALLER.ToUpper(Thread.CurrentThread.CurrentCulture));
				InstallerData.Append(">");
			}
		}


		//-----------------------------------------------------------------
		// FUNCTION: AutoGenerateTextFiles
		//-----------------------------------------------------------------
		public override void AutoGenerateTextFiles( String RootFolderspec )
		{
			// Writes this patch's settings file, then each child's into the same root folder.
			CreatePatchInstallerTextFile( RootFolderspec );

			foreach (CPatchInstaller Install in ChildInstallers)
			{
				Install.AutoGenerateTextFiles( RootFolderspec );
			}
	
		}

		//-----------------------------------------------------------------
		// FUNCTION: CompareAllProperties
		//-----------------------------------------------------------------
		public override Boolean CompareAllProperties(ref Object Installer)
		{
			Boolean             RetVal = true;
			// Every value is compared so that all differences are reported, not only the first;
			// the result is true only if nothing differs.
			CPatchInstaller     OtherInstaller = Installer as CPatchInstaller;
    
			RetVal &= CmpInstallerPropertyBools		( Ignore,					OtherInstaller.Ignore,					"Ignore" );
			RetVal &= CmpInstallerPropertyBools		( IsSelected,				OtherInstaller.IsSelected,				"IsSelected" );
			RetVal &= CmpInstallerPropertyFilespecs	( InstallerFilespec,		OtherInstaller.InstallerFilespec,		"InstallerFilespec",	true,	true );
			RetVal &= CmpInstallerPropertyFilespecs	( InstallerFilespecSetup,	OtherInstaller.InstallerFilespecSetup,	"InstallerFilespecSetup",	true,	true );
			RetVal &= CmpInstallerPropertyFilespecs	( TextFilePath,				OtherInstaller.TextFilePath,			"TextFilePath",			true,	true );
			RetVal &= CmpInstallerPropertyStrings	( UIProductName,			OtherInstaller.UIProductName,			"UIProductName",		false,	false );
			RetVal &= CmpInstallerPropertyStrings	( MSIProductName,			OtherInstaller.MSIProductName,			"MSIProductName",		false,	false );
			RetVal &= CmpInstallerPropertyStrings	( InstallCMDLine,			OtherInstaller.InstallCMDLine,			"CmdLine",				false,	false );
			RetVal &= CmpInstallerPropertyStrings	( WaitWinClass,				OtherInstaller.WaitWinClass,			"WaitWinClass",			false,	false );
			RetVal &= CmpInstallerPropertyStrings	( WaitWinName,				OtherInstaller.WaitWinName,				"WaitWinName",			false,	false );
			RetVal &= CmpInstallerPropertyStrings	( TargetVersion,			OtherInstaller.TargetVersion,			XML_TAG_TARGETVERSION,	true,	false );
			RetVal &= CmpInstallerPropertyStrings	( UpdatedVersion,			OtherInstaller.UpdatedVersion,			XML_TAG_UPDATEDVERSION,	true,	false );
			RetVal &= CmpInstallerPropertyStrings	( TargetProductCode,		OtherInstaller.TargetProductCode,		XML_TAG_TARGETPRODUCTCODE,	false,	false );
			RetVal &= CmpInstallerPropertyFilespecs	( SourceFolder,				OtherInstaller.SourceFolder,			"SourceFolder",			true,	true );
			RetVal &= CmpInstallerPropertyStrings	( SetupOnlyArgs,			OtherInstaller.SetupOnlyArgs,			"SetupOnlyArgs",		false,	false );
			RetVal &= CmpInstallerPropertyBools		( ForceNonMSISetup,			OtherInstaller.ForceNonMSISetup,		"ForceNonMSISetup" );
			RetVal &= CmpInstallerPropertyStrings	( ExitCodeOK.ToString(),	OtherInstaller.ExitCodeOK.ToString(),	"ExitCodeOK",			true,	true );
			RetVal &= CmpInstallerPropertyStrings	( OSBitsInformation.ToString(), OtherInstaller.OSBitsInformation.ToString(), "OSBitInfo", true, true);

			// ERROR MESSAGE 
			StringBuilder FailMsg = new StringBuilder(GetCmpInstallerPropsErrorString());

			// InstallCompleteStatus
			if (InstallCompleteStatus != OtherInstaller.InstallCompleteStatus)
			{
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, FailMsg.ToString(), InstallCompleteStatus.ToString(), "InstallCompleteStatus", OtherInstaller.InstallCompleteStatus.ToString());
				RetVal = false;
			}

			// ProductType
			if(ProductType != OtherInstaller.ProductType)
			{
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, FailMsg.ToString(), ProductType.ToString(), "Type", OtherInstaller.ProductType.ToString());
				RetVal = false;
			}

			// PriorityOrder
			if(PriorityOrder != OtherInstaller.PriorityOrder)
			{
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, FailMsg.ToString(), PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture), "PriorityOrder", OtherInstaller.PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture));
				RetVal = false;
			}

			// TargetProductType
			if(TargetProductType != OtherInstaller.TargetProductType)
			{
				CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException, FailMsg.ToString(), TargetProductType.ToString(), "TargetProductType", OtherInstaller.TargetProductType.ToString());
				RetVal = false;
			}

			return RetVal;
		}

		
		//-----------------------------------------------------------------
		// FUNCTION: Clone
		//-----------------------------------------------------------------
		public Object Clone()
		{
			// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<
			// <<<  SET BASE PARAMS    >>>
			// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<

			CPatchInstaller ReturnValue = new CPatchInstaller( InstallerFilespec, 
															   InstallerFilespecSetup, 
															   TextFilePath );

			// NOTE: the GetAllParams() call happens within the CPatchInstaller
			// constructor, so we must override *all* previously set params
			ReturnValue.Ignore						= Ignore;
			ReturnValue.IsSelected					= IsSelected;

			ReturnValue.MSIProductName				= MSIProductName;
			ReturnValue.PriorityOrder				= PriorityOrder;
			ReturnValue.ProductType					= ProductType;
			ReturnValue.TargetVersion				= TargetVersion;
			ReturnValue.InstallCMDLine				= InstallCMDLine;
			ReturnValue.TargetProductType			= TargetProductType;
			ReturnValue.UIProductName				= UIProductName;
			ReturnValue.UpdatedVersion				= UpdatedVersion;
			ReturnValue.TargetProductCode			= TargetProductCode;
			ReturnValue.RunInstallerBehavior		= RunInstallerBehavior;
			ReturnValue.WaitWinClass				= WaitWinClass;
			ReturnValue.WaitWinName					= WaitWinName;
			ReturnValue.SourceFolder				= SourceFolder;
            ReturnValue.SetupOnlyArgs		        = SetupOnlyArgs;
            ReturnValue.ForceNonMSISetup            = ForceNonMSISetup;
            ReturnValue.ExitCodeOK                  = ExitCodeOK;
			ReturnValue.OSBitsInformation = OSBitsInformation;

			// The clone's collection receives the same child instances, not copies of them.
			foreach(CPatchInstaller Install in ChildInstallers)
			{
				ReturnValue.ChildInstallers.Add(Install);
			}

			return ReturnValue;
		} // Clone()
		

		//-----------------------------------------------------------------
		// FUNCTION: CompareTo
		//-----------------------------------------------------------------
		public int CompareTo(Object obj)
		{
			try 
			{
				CPatchInstaller CompareToInstaller	= obj as CPatchInstaller;	  // argument
				// Ordering is by product name followed by updated version, case-insensitive, e.g.
				// "Tool1.2" sorts before "Tool1.3".
				String OtherProd				= CompareToInstaller.UIProductName + CompareToInstaller.UpdatedVersion;
				String MyProd					= UIProductName + UpdatedVersion;
				return String.Compare(MyProd, OtherProd, true, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// Any failure, including a null or non-patch argument, is rethrown as
				// ArgumentException as the IComparable contract expects.
				throw new ArgumentException(CLocalStr.GetRCStr("CPATCHINSTALLER_EXCP_ICOMPARABLE"), ex);
			}
		}
	}
}
