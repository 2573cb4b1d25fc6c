using System;
using System.IO;
using System.Threading;
using AppExceptionsNS;
using BackgroundWinNS;
using GeneralUtilsNS;
using GlobalConstantsNS;
using LocalStrNS;
using NativeMethodsNS;
using SetupInitNS;
using StatusProgressBarNS;


namespace InstallersNS
{
    /// <summary>
    /// Builds the install and patch lists by walking the tree under the setup root folder, and
    /// forwards progress to the background window's status bar. Use GetInstance to get it; the
    /// constructor is private.
    /// </summary>
    public class CInstallerFactory : CBaseSendStatusProgressBarEvents
    {
        private const int SELFDISCOVERY_UPDATE_DELAY = 5;
        private static CInstallerFactory m_Instance;
        private CBackgroundWin m_BackWin;
        private CSetupInit m_SetupInit;
        private static bool m_RootParentInstallerIsDriver = false;
        /// <summary>
        /// The starting driver folder is the normalized, lowercased root folder. Every installer
        /// folder sits under the root, so the first driver folder found always begins a new driver
        /// subtree.
        /// </summary>
        private static string m_PreviousParentDriverFolder = CGenUtils.FixPath(CGenUtils.GetRootFolder()).ToLower(System.Globalization.CultureInfo.InvariantCulture);

        private CInstallerFactory()
        {
            m_BackWin = CBackgroundWin.GetInstance();
            m_SetupInit = CSetupInit.GetInstance();
            OnResetProgressStatusBarEvent += new StatusProgressBarResetEventHandler(m_BackWin.StatusProgressBar.OnStatusProgressBarResetEventHandler);
            OnSetupProgressStatusBarEvent += new StatusProgressBarSetupEventHandler(m_BackWin.StatusProgressBar.OnStatusProgressBarSetupEventHandler);
            OnPerformStepProgressStatusBarEvent += new StatusProgressBarPerformStepEventHandler(m_BackWin.StatusProgressBar.OnStatusProgressBarPerformStepEventHandler);
            OnResetReadyProgressStatusBarEvent += new StatusProgressBarResetReadyEventHandler(m_BackWin.StatusProgressBar.OnProgressStatusBarResetReadyEventHandler);
        }

        #region Public Shared Methods

        /// <summary>
        /// Gets the one and only instance of the installer factory.
        /// </summary>
        public static CInstallerFactory GetInstance()
        {
            return GetInstance(false);
        }

        /// <summary>
        /// Gets the one and only instance of the installer factory.
        /// </summary>
        /// <param name="ForceCreateNew"></param>
        public static CInstallerFactory GetInstance(bool ForceCreateNew)
        {
            if (ForceCreateNew)
            {
                m_Instance = new CInstallerFactory();
            }
            else if (m_Instance == null)
            {
                m_Instance = new CInstallerFactory();
            }
            return m_Instance;

        }


        /// <summary>
        /// Reads KeyName from the [FileSettings] section of an INI-style text file. It returns the
        /// trimmed DefStr when the file is missing. Callers pass "BadRequiredParam" or an empty
        /// string as the "not found" marker.
        /// </summary>
        public static string GetParamFromTxtFile(string KeyName, string DefStr, string TxtFilespec)
        {
            string ResultStr = DefStr;

            if (File.Exists(TxtFilespec))
            {
                System.Text.StringBuilder SB = new System.Text.StringBuilder(DefStr);
                CGenUtils.GetPrivateProfileStr("FileSettings", KeyName, DefStr, ref SB, TxtFilespec);
                ResultStr = SB.ToString();
            }
            return ResultStr.Trim();
        }

        /// <summary>
        /// Retrieves a value from Property table of a MSI Database given a property.
        /// </summary>
        /// <param name="PropertyName"></param>
        /// <param name="DefStr"></param>
        /// <param name="hMSIDB"></param>
        /// <returns></returns>
        public static string GetMSIPropertyFromDB(string PropertyName, string DefStr, IntPtr hMSIDB)
        {
            string ResultStr = DefStr;
            if (hMSIDB == IntPtr.Zero || PropertyName == null ||
                     PropertyName.Length <= 0 || DefStr == null ||
                     PropertyName.IndexOf('\'') >= 0)
            {
                return ResultStr;
            }

            // Build the sql.
            System.Text.StringBuilder sql = new System.Text.StringBuilder("SELECT");
            sql.Append(" ");
            sql.Append("Value");
            sql.Append(" ");
            sql.Append("FROM");
            sql.Append(" ");
            sql.Append("Property");
            sql.Append(" ");
            sql.Append("WHERE");
            sql.Append(" ");
            sql.Append("Property");
            sql.Append("=");
            sql.Append("'");
            sql.Append(PropertyName);
            sql.Append("'");

            // Open the View on Property Table
            IntPtr hView = IntPtr.Zero;
            uint lres = CNativeMethods.MsiDatabaseOpenView(hMSIDB, sql.ToString(), ref hView);
            if (lres == CNativeMethods.ERROR_SUCCESS && hView != IntPtr.Zero)
            {
                // Retrieve the Primary Key of the Property Table
                IntPtr hResultRecord = IntPtr.Zero;                
                // The primary-key record is only used as a handle slot. MsiViewExecute receives
                // it, and MsiViewFetch overwrites hResultRecord with the fetched row, so the close
                // below releases the fetched record.
                lres = CNativeMethods.MsiDatabaseGetPrimaryKeys(hMSIDB, "Property", ref hResultRecord);
                if (lres == CNativeMethods.ERROR_SUCCESS && hResultRecord != IntPtr.Zero)
                {
                    lres = CNativeMethods.MsiViewExecute(hView, hResultRecord);
                    if (lres == CNativeMethods.ERROR_SUCCESS)
                    {
                        lres = CNativeMethods.MsiViewFetch(hView, ref hResultRecord);
                        if (lres == CNativeMethods.ERROR_SUCCESS)
                        {
                            int BufferSize = 256;
                            int Field = 1;
                            System.Text.StringBuilder Buffer = new System.Text.StringBuilder(BufferSize);
                            lres = CNativeMethods.MsiRecordGetString(hResultRecord, Field, Buffer, ref BufferSize);
                            if (lres == CNativeMethods.ERROR_SUCCESS)
                            {
                                ResultStr = Buffer.ToString();
                            }
                        }
                    }
                    if (hResultRecord != IntPtr.Zero)
                    {
                        CNativeMethods.MsiCloseHandle(hResultRecord);
                    }
                }
                

                // The view must be closed before its handle is released.
                if (hView != IntPtr.Zero)
                {
                    CNativeMethods.MsiViewClose(hView);
                    CNativeMethods.MsiCloseHandle(hView);
                }
                
            }
            return ResultStr.Trim();
        }

        ///<summary>
        ///Based on the case-insensitive RawVal, returns the productType.
        ///i.e. furnishes the actual type.
        ///Note: If the type is unknown, GlobalConstantsNS.CGlobalConsts.RepresentedProductType defaults to Normal.   
        ///</summary>
        public static CGlobalConsts.RepresentedProductType GetProductType(string RawVal)
        {
            CGlobalConsts.RepresentedProductType ResultVal = CGlobalConsts.RepresentedProductType.Normal;
            if (RawVal == null)
            {
                return ResultVal;
            }
            switch (RawVal.ToLower(Thread.CurrentThread.CurrentCulture))
            {
                case "":
                    ResultVal = CGlobalConsts.RepresentedProductType.Normal;
                    break;
                case "normal":
                    ResultVal = CGlobalConsts.RepresentedProductType.Normal;
                    break;
                case "library":
                    ResultVal = CGlobalConsts.RepresentedProductType.Library;
                    break;
                case "lib":
                    ResultVal = CGlobalConsts.RepresentedProductType.Library;
                    break;
                case "driver":
                    ResultVal = CGlobalConsts.RepresentedProductType.Driver;
                    break;
                case "patchdriverchild":
                    ResultVal = CGlobalConsts.RepresentedProductType.PatchDriverChild;
                    break;
                default:
                    ResultVal = CGlobalConsts.RepresentedProductType.Normal;
                    break;
            }
            return ResultVal;
        }




        #endregion // Public Shared Methods






        #region Public Methods



        /// <summary>
        /// Gets all subfolders which contain any flavor of normal, eligible installer (ie msi, setup.exe, combinations, or
        /// text file pointer to either) and all subfolders which contain any flavor of eligible Product Specific or Platform-wide patches.
        /// </summary>
        public void GetAllEligibleInstallers(ref CNormalInstallersCollection NormalInstallers, 
                                                                    ref CPatchInstallersCollection PatchInstallers)
        {
            // Get upper bound of ProgressBar by counting top level install folders in the top level folder.  The folders will then be iterated a second time when doing the actual work.
            // Method: Count top level folders, which becomes upper bound on the determinate progress bar.  Then, while doing actual work, iterate the top level directories again 
            // and use the progress bar here.

            string[] RootSubFolders = Directory.GetDirectories(m_SetupInit.RootSetupFolder);
            // GetDirectories never returns a negative length, so this clamp only matters as a
            // guard. An empty root gives a bar running from 0 to 0.
            int Max = RootSubFolders.Length;
            if (Max <= 0)
            {
                Max = 0;
            }

            SendStatusProgressBarSetupEvent(new CStatusProgressBarSetupEventArgs(0, Max, 1));// Min, Max, Increment properties - Making determinate from recursive iterator in this case.

            GetAllNormalInstallers(m_SetupInit.RootSetupFolder, ref NormalInstallers);

            // The bar is reset and set up again with the same range, because the patch pass steps
            // through the same top-level folders a second time.
            SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs()); // Per now, resets complete bar, naming field, and process activity message to "".

            SendStatusProgressBarSetupEvent(new CStatusProgressBarSetupEventArgs(0, Max, 1));// Min, Max, Increment properties - Making determinate from recursive iterator in this case.

            GetAllPatchInstallers(m_SetupInit.RootSetupFolder, ref PatchInstallers);


            

            // Per media type, remove ineligible ProductTypes.
            if (m_SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
            {
                NormalInstallers.RemoveIneligibleInstallers(CGlobalConsts.RepresentedProductType.Driver);
            }
            else if (m_SetupInit.MediaType == CGlobalConsts.SetupType.LibraryOnly)
            {
                NormalInstallers.RemoveIneligibleInstallers(CGlobalConsts.RepresentedProductType.Library);
            }
            else if (m_SetupInit.MediaType == CGlobalConsts.SetupType.PatchOnly)
            {
                NormalInstallers.Clear();
            }
            NormalInstallers.Sort();
            PatchInstallers.Sort();
            // Ineligible patches are removed after sorting. The ordering between these two steps
            // is kept as written.
            PatchInstallers.RemoveIneligiblePatches();

            // Clean up and tell those interested that we are done.
            SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs()); // Per now, resets complete bar, naming field, and process activity message to "".
            SendStatusProgressBarResetReadyEvent( new CStatusProgressBarResetReadyEventArgs( CLocalStr.GetRCStr( "CBACKGROUNDWIN_SB_READY" ) ) );

        } // End of method GetAllEligibleInstallers().

        #endregion // Public Methods











        #region Private Methods


        /// <summary>
        /// Builds one normal installer from the folder's .txt pointer files, *.msi files and
        /// *setup.exe files. Returns null when the folder holds none of these, or when a parameter
        /// error is captured and LogParamErrors is true. If LogParamErrors is false, processing
        /// continues after the error.
        /// </summary>
        private CNormalInstaller GenerateNormalInstallerFromFolderInfo(string CurrFolder)
        {

            CNormalInstaller Result = null;
            bool thisInstallerIsDriver = false;

            

            // Get all the possible file url candidates and the target values, if applicable.
            string[] availTXTFiles = Directory.GetFiles(CurrFolder, "*.txt");
            CGenUtils.SetFilespecsArrayLowerCase(ref availTXTFiles);
            string[] availMSIFiles = Directory.GetFiles(CurrFolder, "*.msi");
            CGenUtils.SetFilespecsArrayLowerCase(ref availMSIFiles);
            string[] availEXEFiles = Directory.GetFiles(CurrFolder, "*setup.exe");
            CGenUtils.SetFilespecsArrayLowerCase(ref availEXEFiles);

            // A folder with no candidate files is not an error. It returns null so that recursion
            // still descends into its subfolders through the caller.
            if (availTXTFiles.Length <= 0 && availMSIFiles.Length <=0 && availEXEFiles.Length <= 0)
            {
                return Result;
            }

            // Mulitiple MSI packages in the same folder is an error.
            if (availMSIFiles.Length > 1)
            {
                CExceptionHandler.CaptureParamError( CaptureParamErrType.CMultipleMSIPackagesException,
                                                             CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_MULTIPLE_MSI_PACKAGES" ) ,
                                                             CurrFolder, String.Empty, String.Empty);
                if (CExceptionHandler.LogParamErrors == true)
                {
                    return null;
                }
            }


            // "BadRequiredParam" is the sentinel for "no usable pointer file". It is compared by
            // reference value below, so the literal must match what LocateValidTextFile returns.
            string txtFileToUse = "BadRequiredParam";
           
            // Handle text file pointer to installer.
            bool combinationIsAvail = false;
            if (availTXTFiles.Length > 0)
            {
                txtFileToUse = LocateValidTextFile(availTXTFiles);
                if (txtFileToUse != "BadRequiredParam")
                {
                    combinationIsAvail = true;
                }
            }

            // Target is just text file, no msis or exes available.
            if (combinationIsAvail == true && availMSIFiles.Length <=0 && availEXEFiles.Length <= 0)
            {
                // The default is lowercased, so the comparison that follows must be
                // case-insensitive to detect a missing key.
                string tmpTarget = GetParamFromTxtFile("ProductDir", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), txtFileToUse);
                if (String.Compare( tmpTarget, "BadRequiredParam", true,
                     System.Globalization.CultureInfo.InvariantCulture ) == 0 || tmpTarget.Length <= 0)
                {
                    CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException,
                                                                 CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                                                 txtFileToUse, "ProductDir", tmpTarget);
                    if (CExceptionHandler.LogParamErrors == true)
                    {
                        return null;
                    }

                }


                // Cache the TPI's IsDriver value - for checking error cases below.
                thisInstallerIsDriver = GetIsDriverType(txtFileToUse, String.Empty);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                string[] targetMSIs = new string[0];
                string[] targetEXEs = new string[0];
                // ProductDir may carry a leading separator. It is stripped so that concatenating
                // it with RootSetupFolder does not double the separator. Example: root "c:\media\"
                // with "\drv\a" gives "c:\media\drv\a\".
                string fullTargetURL = this.m_SetupInit.RootSetupFolder + CGenUtils.FixPath(CGenUtils.CleanLeadingFolderSep(tmpTarget));
                fullTargetURL = fullTargetURL.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                // The directory of the target is scanned only when the driver-only model is off
                // and this is not a driver nested inside a driver subtree. Otherwise the exact
                // package is built from InstallName without checking that it exists.
                if (!this.m_SetupInit.SupportDriverOnlyModel == true &&
                    !((thisInstallerIsDriver == true) && (m_RootParentInstallerIsDriver == true)))
                {
                    if (!Directory.Exists(fullTargetURL))
                    {
                        CExceptionHandler.CaptureParamError( CaptureParamErrType.CTextPointerFileException,
                                CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                txtFileToUse, fullTargetURL, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER" ) );
                        if (CExceptionHandler.LogParamErrors == true)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        targetMSIs = Directory.GetFiles(fullTargetURL, "*.msi");
                        targetEXEs = Directory.GetFiles(fullTargetURL, "*setup.exe");
                    }
                }
                else
                {
                    string driverFracturedInstallName = GetParamFromTxtFile("InstallName", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), txtFileToUse);

                    if (String.Compare(driverFracturedInstallName, "BadRequiredParam", true,
                         System.Globalization.CultureInfo.InvariantCulture) == 0 || driverFracturedInstallName.Length <= 0)
                    {
                        CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException,
                                                                     CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                                                     txtFileToUse, "InstallName", driverFracturedInstallName);
                        if (CExceptionHandler.LogParamErrors == true)
                        {
                            return null;
                        }

                    }

                    // fullTargetURL ends with a separator from FixPath, so InstallName is appended
                    // as a file name. The result is lowercased only through fullTargetURL, so the
                    // suffix tests below see InstallName in its original case.
                    string tmpStr = fullTargetURL + driverFracturedInstallName;
                    if (tmpStr.EndsWith( "setup.exe".ToLower(Thread.CurrentThread.CurrentCulture)) == true)
                    {
                        // Found a setup.exe name.  Setup the targets for the normal installer to build from.
                        targetEXEs = new string[1];
                        targetEXEs[0] = tmpStr;
                    }
                    else if (tmpStr.EndsWith( ".msi".ToLower(Thread.CurrentThread.CurrentCulture)) == true)
                    {
                        // Found a MSI name.  Setup the targets for the normal installer to build from.
                        targetMSIs = new string[1];
                        targetMSIs[0] = tmpStr;
                    }
                    else
                    {
                        CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException,
                                    CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_DVR_INVALID_PACKAGE_NAME" ) ,
                                    txtFileToUse, "InstallName", driverFracturedInstallName);
                        if (CExceptionHandler.LogParamErrors == true)
                        {
                            return null;
                        }
                    }

                }

                // Set normal installer to use the preferred mixture.
                CGenUtils.SetFilespecsArrayLowerCase(ref targetMSIs);
                CGenUtils.SetFilespecsArrayLowerCase(ref targetEXEs);
                // Pointer targets pick their run behavior from what the target holds: MSI only,
                // setup.exe only, or both. With multiple matches, only the first of each kind is
                // used.
                if (targetMSIs.Length <= 0 && targetEXEs.Length <= 0)
                {
                    CExceptionHandler.CaptureParamError( CaptureParamErrType.CTextPointerFileException,
                                                                CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                                                txtFileToUse, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_NOMSIORSETUP_FOUND" ) ,
                                                                CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER" ) );
                    if (CExceptionHandler.LogParamErrors == true)
                    {
                        return null;
                    }
                }
                else if (targetMSIs.Length > 0 && targetEXEs.Length <= 0)
                {
                    Result = new CNormalInstaller(targetMSIs[0], String.Empty, txtFileToUse);                    
                    Result.RunInstallerBehavior = new CIRunMSIOnly(ref Result);
                }
                else if (targetMSIs.Length <= 0 && targetEXEs.Length > 0)
                {
                    Result = new CNormalInstaller( String.Empty, targetEXEs[0], txtFileToUse );
                    Result.RunInstallerBehavior = new CIRunTextSetup(ref Result);
                }
                else if (targetMSIs.Length > 0 && targetEXEs.Length > 0)
                {
                    // This combination is problemmatic.  Cross-registration (and un-cross registration during uninstall) is needed
                    // so the MSI can get its reg settings per setup.exe, which will then just leverage the existing (systems) settings.
                    Result = new CNormalInstaller( targetMSIs[0], targetEXEs[0], txtFileToUse );
                    Result.RunInstallerBehavior = new CIRunMSISetup(ref Result);

                }
                else
                {
                    CExceptionHandler.CaptureParamError( CaptureParamErrType.CTextPointerFileException,
                                                                        CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                                                        txtFileToUse, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_NOMSIORSETUP_FOUND" ) ,
                                                                        CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER" ) );
                    if (CExceptionHandler.LogParamErrors == true)
                    {
                        return null;
                    }
                }
                
            }
            // Normal folder with installer/textfile combos determined above.
            // Handle normal installers.  Note: Normal installer ctor handles IsDriver value normally.
            else if (combinationIsAvail == true && availMSIFiles.Length > 0 && availEXEFiles.Length <= 0)
            {
                thisInstallerIsDriver = GetIsDriverType(txtFileToUse, String.Empty);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                Result = new CNormalInstaller( availMSIFiles[0], String.Empty, txtFileToUse );
                Result.RunInstallerBehavior = new CIRunMSIOnly(ref Result);

            }
            else if (combinationIsAvail == true && availMSIFiles.Length <= 0 && availEXEFiles.Length > 0)
            {
                thisInstallerIsDriver = GetIsDriverType(txtFileToUse, String.Empty);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                Result = new CNormalInstaller( String.Empty, availEXEFiles[0], txtFileToUse );
                Result.RunInstallerBehavior = new CIRunTextSetup(ref Result);
            }
            else if (combinationIsAvail == true && availMSIFiles.Length > 0 && availEXEFiles.Length > 0)
            {
                thisInstallerIsDriver = GetIsDriverType(txtFileToUse, String.Empty);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                Result = new CNormalInstaller( availMSIFiles[0], availEXEFiles[0], txtFileToUse );
                Result.RunInstallerBehavior = new CIRunMSISetup(ref Result);
            }
            // Normal folder with some unknown installer (described only by no pointer text file) handling.
            else if (combinationIsAvail == false && availMSIFiles.Length > 0 && availEXEFiles.Length <= 0)
            {
                thisInstallerIsDriver = GetIsDriverType(String.Empty, availMSIFiles[0]);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                Result = new CNormalInstaller( availMSIFiles[0], String.Empty, String.Empty );
                Result.RunInstallerBehavior = new CIRunMSIOnly(ref Result);
            }
            else if (combinationIsAvail == false && availMSIFiles.Length > 0 && availEXEFiles.Length > 0)
            {
                thisInstallerIsDriver = GetIsDriverType(String.Empty, availMSIFiles[0]);
                SetRootParentInstallerIsDriver(CurrFolder, thisInstallerIsDriver); // Cache the value in case it is relevant to offset installers.

                Result = new CNormalInstaller( availMSIFiles[0], availEXEFiles[0], String.Empty );
                Result.RunInstallerBehavior = new CIRunMSISetup(ref Result);
            }  
            else
            {
                return null;
            }

            // SourceFolder is lowercased and normalized with FixPath so that later comparisons and
            // sorting see the same form as the other lowercased paths.
            if (Result != null)
            {
                Result.SourceFolder = CGenUtils.FixPath(CurrFolder.ToLower(System.Globalization.CultureInfo.InvariantCulture));
            }
            
            return Result;

        } // End GenerateNormalInstallerFromFolderInfo()


        /// <summary>
        /// Returns true only when the "Type" value equals "driver", ignoring case. When both files
        /// are given, the text file wins and the MSI is opened only if the key is missing. A
        /// missing value, or an MSI that fails to open, gives false.
        /// </summary>
        private bool GetIsDriverType(string TextFilespec, string MSIFilespec)
        {
            bool Result = false;

            string typeStr = string.Empty;

            IntPtr hMSI = IntPtr.Zero;
            uint Error = 0;
            
            if (!(TextFilespec.Length > 0 || MSIFilespec.Length > 0))
            {
                // Cannot open/extract NULL and/or empty filespecs.
                return Result;
            }
            if (TextFilespec.Length > 0 && MSIFilespec.Length > 0)
            {
                // First try to get "type" key data from the text pointer file.
                typeStr = GetParamFromTxtFile("Type", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), TextFilespec);

                // If not found, open the MSI and extract the type value from the main MSI database.
                if (String.Compare(typeStr, "BadRequiredParam", true,System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    // Requires native call.  Get MSI file and read from its Property table.

                    // Open it read only.
                    Error = CNativeMethods.MsiOpenDatabase(MSIFilespec, CNativeMethods.MSIDBOPEN_READONLY, ref hMSI);
                    if (Error == CNativeMethods.ERROR_SUCCESS && hMSI != IntPtr.Zero)
                    {
                        typeStr = GetMSIPropertyFromDB("Type", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), hMSI);

                        CNativeMethods.MsiCloseHandle(hMSI);
                        hMSI = IntPtr.Zero;

                    }
                   
                }
            }
            else if (TextFilespec.Length > 0)
            {
                typeStr = GetParamFromTxtFile("Type", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), TextFilespec);
            }
            else if (MSIFilespec.Length > 0)
            {
                Error = CNativeMethods.MsiOpenDatabase(MSIFilespec, CNativeMethods.MSIDBOPEN_READONLY, ref hMSI);
                if (Error == CNativeMethods.ERROR_SUCCESS && hMSI != IntPtr.Zero)
                {
                    typeStr = GetMSIPropertyFromDB("Type", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), hMSI);

                    CNativeMethods.MsiCloseHandle(hMSI);
                    hMSI = IntPtr.Zero;
                    
                }
            }

            if (String.Compare(typeStr, "driver", true,System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                Result = true;
            }


            return Result;
        }


        /// <summary>
        /// Recurses depth-first. A subfolder of an accepted installer becomes its child and is
        /// placed in ChildInstallers, not in the caller's list. Subfolders of a rejected or empty
        /// folder are not visited, so installers below a folder without an installer are never
        /// found.
        /// </summary>
        private void GetAllNormalInstallers(string CurrFolder, ref CNormalInstallersCollection NormalInstallers)
        {

            // Enumerate subfolders and recursively descend the tree from here.
            string[] SubFolders = Directory.GetDirectories(CurrFolder);

            foreach (string Folder in SubFolders)
            {

                // update status bar before recursion, but only do this on the top level folder contents.
                if (IsFolderTopLevel(Folder))
                {
                    SendStatusProgressBarPerformStepEvent(new CStatusProgressBarPerformStepEventArgs(Folder.ToLower(Thread.CurrentThread.CurrentCulture)));
                    // The short sleep gives the UI a moment to show each step; remove it and the
                    // bar may appear to jump.
                    Thread.Sleep(SELFDISCOVERY_UPDATE_DELAY);
                }

                CNormalInstaller newInstaller = GenerateNormalInstallerFromFolderInfo(Folder);
                if (newInstaller != null)
                {
                    /// See if the factory determined a text file/installers combinatiion, (or installer-only) is 
                    /// eligible to be represented by the model.
                    /// Can't locate .msi or setup.exe, or text parameter file issues are some of the reasons for ineligibility.
                    /// Also exclude objects based on "ignore" text file settings.  This is buried in the installer.
                    if (newInstaller.IsEligibleInList && newInstaller.Ignore == false && !String.IsNullOrEmpty(newInstaller.MSIProductName) &&
                              String.Compare(newInstaller.MSIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                              !String.IsNullOrEmpty(newInstaller.UIProductName) &&
                              String.Compare(newInstaller.UIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        // Add concrete child objects from subfolder level static CInstallerFactory method calls.
                        CNormalInstallersCollection tmpCollection = newInstaller.ChildInstallers;
                        GetAllNormalInstallers(Folder, ref tmpCollection);

                        // Add the successfully realized subfolder object to the collection passed into this iteration.
                        NormalInstallers.Add(newInstaller);
                    }
                }
            } // End foreach iteration.

        } // End GetAllNormalInstallers


        /// <summary>
        /// Finds patches in every folder, recursing into all subfolders regardless of what was
        /// found. Only files whose names match the VALBEZA_ prefix patterns count as patch
        /// executables and pointer files; *.msp is matched by any name.
        /// </summary>
        private void GetAllPatchInstallers(string CurrFolder, ref CPatchInstallersCollection PatchInstallers)
        {
            // Theee types
            // 1.  Pure text file pointer (does not need eg setup.exe and/or msp   )
            // 2.  Text file pointer to setup.exe and/or .msp
            // 3.  .msp and/or setup.exe (implicit text file)

            // Enumerate subfolders and recursively descend the tree from here.
            string[] SubFolders = Directory.GetDirectories(CurrFolder);
            string[] tmpMSPs;
            string[] tmpExes;
            string[] tmpTxts;
            string exeOrMSPExpectedTxtFilespec;



            foreach (string Folder in SubFolders)
            {
                // Visual feedback only since the recursive iterator doesn't know what's coming up to set the progress bar length correctly ahead of time.
                if (IsFolderTopLevel(Folder))
                {
                    SendStatusProgressBarPerformStepEvent(new CStatusProgressBarPerformStepEventArgs(Folder.ToLower(Thread.CurrentThread.CurrentCulture)));
                    Thread.Sleep(SELFDISCOVERY_UPDATE_DELAY);
                }
               
                tmpMSPs = Directory.GetFiles(CGenUtils.FixPath(Folder), "*.msp");
                CGenUtils.SetFilespecsArrayLowerCase(ref tmpMSPs);
                tmpExes = Directory.GetFiles(CGenUtils.FixPath(Folder), "VALBEZA_*patch.exe");
                CGenUtils.SetFilespecsArrayLowerCase(ref tmpExes);
                tmpTxts = Directory.GetFiles(CGenUtils.FixPath(Folder), "VALBEZA_*.tpi");
                CGenUtils.SetFilespecsArrayLowerCase(ref tmpTxts);


                // Case 1 = We have found a text pointer only.  Otherwise, the other usages below apply.
                if (tmpTxts.GetLength(0) > 0 && tmpExes.GetLength(0) <= 0 && tmpMSPs.GetLength(0) <= 0)
                {
                    // Process all tpi's.
                    foreach (string TxtFilespec in tmpTxts)
                    {
                        // Verify levels of target installers are apparent.                                                        

                        if (TextFileIsOk(TxtFilespec) == true)
                        {
                            string msiTarget = String.Empty;
                            string exeTarget = String.Empty;
                            string tmpTarget = String.Empty;

                            tmpTarget = GetParamFromTxtFile("ProductDir", String.Empty, TxtFilespec);

                            // Either condition is true exactly when tmpTarget is non-empty. A
                            // missing ProductDir or InstallName silently skips the .tpi without
                            // capturing an error.
                            if (String.Compare( String.Empty , tmpTarget, true,
                                 System.Globalization.CultureInfo.InvariantCulture ) != 0 || tmpTarget.Length > 0)
                            {
                                exeTarget = tmpTarget;
                                tmpTarget = GetParamFromTxtFile( "InstallName", String.Empty, TxtFilespec );

                                if (String.Compare( String.Empty, tmpTarget, true,
                                     System.Globalization.CultureInfo.InvariantCulture ) != 0 || tmpTarget.Length > 0)
                                {
                                    // An InstallName ending in .msp goes to the MSP slot and
                                    // clears the exe slot. Any other name is treated as an
                                    // executable.
                                    if (tmpTarget.EndsWith( ".msp".ToLower(Thread.CurrentThread.CurrentCulture) ))
                                    {
                                        msiTarget = this.m_SetupInit.RootSetupFolder + CGenUtils.FixPath(exeTarget) + tmpTarget;
                                        exeTarget = String.Empty;
                                    }
                                    else
                                    {
                                        exeTarget = this.m_SetupInit.RootSetupFolder + CGenUtils.FixPath(exeTarget) + tmpTarget;
                                    }

                                    msiTarget = msiTarget.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                                    exeTarget = exeTarget.ToLower(System.Globalization.CultureInfo.InvariantCulture);                                   

                                    // Existence is checked only outside the driver-only model, and
                                    // only for non-driver patches that have an MSP target. An
                                    // exe-only target is never checked here.
                                    if (!this.m_SetupInit.SupportDriverOnlyModel == true)
                                    {
                                        if (PatchIsDrvrOrChild(TxtFilespec) == false && msiTarget.Length > 0)
                                        {
                                            if (!File.Exists(msiTarget))
                                            {
                                                CExceptionHandler.CaptureParamError( CaptureParamErrType.CTextPointerFileException,
                                                                                                CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_PATCH_NOT_FOUND" ) ,
                                                                                                msiTarget, String.Empty, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER" ) );
                                                // A missing target skips only this .tpi. The
                                                // remaining pointer files in the folder are still
                                                // processed.
                                                continue;
                                            }
                                            if (exeTarget.Length > 0 && !File.Exists(exeTarget))
                                            {
                                                CExceptionHandler.CaptureParamError( CaptureParamErrType.CTextPointerFileException,
                                                                    CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_PATCH_NOT_FOUND" ) ,
                                                                    exeTarget, String.Empty, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_TEXTFILE_POINTS_TO_INVALID_INSTALLER" ) );
                                                continue;
                                            }
                                        }
                                    }


                                    CPatchInstaller newInstaller = new CPatchInstaller(msiTarget, exeTarget, TxtFilespec);

                                    if (newInstaller != null && newInstaller.Ignore == false && !String.IsNullOrEmpty(newInstaller.MSIProductName) &&
                                                String.Compare(newInstaller.MSIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                                                !String.IsNullOrEmpty(newInstaller.UIProductName) &&
                                                String.Compare(newInstaller.UIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                                    {
                                        // An exe-only target runs as an EXE patch. Every other
                                        // case, including both targets being empty, gets the MSP
                                        // behavior.
                                        if (msiTarget.Length <= 0 && exeTarget.Length > 0)
                                        {
                                            newInstaller.RunInstallerBehavior = new CIRunPatchEXE(ref newInstaller);
                                        }
                                        else
                                        {
                                            newInstaller.RunInstallerBehavior = new CIRunPatchMSP(ref newInstaller);
                                        }

                                        newInstaller.SourceFolder = CGenUtils.FixPath(Folder.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                                        PatchInstallers.Add(newInstaller);
                                    }
                                }

                            }

                        }
                        
                    }

                }
                else
                {
                    // All other pointer types.
                    foreach (string ExeOrMSPFilespec in tmpExes)
                    {
                        // Each exe or .msp is kept only if its expected companion pointer file
                        // exists and has a valid signature. Files without one are skipped
                        // silently.
                        exeOrMSPExpectedTxtFilespec = CPatchInstaller.GetExpectedPatchTxtFilespec(ExeOrMSPFilespec);
                        if (File.Exists(exeOrMSPExpectedTxtFilespec) && TextFileIsOk(exeOrMSPExpectedTxtFilespec))
                        {
                            CPatchInstaller newInstaller = new CPatchInstaller(
                                                            String.Empty, ExeOrMSPFilespec.ToLower(System.Globalization.CultureInfo.InvariantCulture), exeOrMSPExpectedTxtFilespec);

                            newInstaller.RunInstallerBehavior = new CIRunPatchEXE(ref newInstaller);

                            if (newInstaller != null && newInstaller.Ignore == false && !String.IsNullOrEmpty(newInstaller.MSIProductName) &&
                                        String.Compare(newInstaller.MSIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                                        !String.IsNullOrEmpty(newInstaller.UIProductName) &&
                                        String.Compare(newInstaller.UIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                            {
                                newInstaller.SourceFolder = CGenUtils.FixPath(Folder.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                                PatchInstallers.Add(newInstaller);
                            }
                           
                        }

                    }
                    foreach (string MSPFilespec in tmpMSPs)
                    {
                        exeOrMSPExpectedTxtFilespec = CPatchInstaller.GetExpectedPatchTxtFilespec(MSPFilespec);
                        if (File.Exists(exeOrMSPExpectedTxtFilespec) && TextFileIsOk(exeOrMSPExpectedTxtFilespec))
                        {
                            CPatchInstaller newInstaller = new CPatchInstaller(
                                                MSPFilespec.ToLower(System.Globalization.CultureInfo.InvariantCulture), String.Empty, exeOrMSPExpectedTxtFilespec);

                            newInstaller.RunInstallerBehavior = new CIRunPatchMSP(ref newInstaller);

                            if (newInstaller != null && newInstaller.Ignore == false && !String.IsNullOrEmpty(newInstaller.MSIProductName) &&
                                        String.Compare(newInstaller.MSIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                                        !String.IsNullOrEmpty(newInstaller.UIProductName) &&
                                        String.Compare(newInstaller.UIProductName, "BadRequiredParam", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                            {
                                newInstaller.SourceFolder = CGenUtils.FixPath(Folder.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                                PatchInstallers.Add(newInstaller);
                            }
                            
                        }

                    }

                }                    

                // Recursive decend to the next deeper level from the current folder.
                // Add concrete child objects from subfolder level static CInstallerFactory method calls.
                GetAllPatchInstallers(Folder, ref PatchInstallers);
                

            } // End foreach iteration.

        } // End GetAllPatchInstallers


        /// <summary>
        /// Returns true when the .tpi's TargetProductType maps to Driver or PatchDriverChild. A
        /// missing or unknown value maps to Normal, which gives false.
        /// </summary>
        private bool PatchIsDrvrOrChild(string PatchTPIFilespec)
        {
            bool Result = false;
            string targetPrdTypeKeyVal = GetParamFromTxtFile("TargetProductType", String.Empty, PatchTPIFilespec);

            CGlobalConsts.RepresentedProductType enumVal = CInstallerFactory.GetProductType(targetPrdTypeKeyVal);
            if (enumVal == CGlobalConsts.RepresentedProductType.PatchDriverChild ||
                                            enumVal == CGlobalConsts.RepresentedProductType.Driver)
            {
                Result = true;
            }
            
            return Result;
        }


        /// <summary>
        /// Return true iff the folderspec is the same as the root folder name, plus a single subfolder separator, plus one innermost subfolder.
        /// </summary>
        /// <param name="Folderspec"></param>
        /// <returns></returns>
        private bool IsFolderTopLevel(string Folderspec)
        {
            bool Result = false;
            if (String.IsNullOrEmpty(Folderspec) || String.IsNullOrEmpty(this.m_SetupInit.RootSetupFolder))
            {
                return Result;
            }
            char[] legalTrimChars;
            legalTrimChars = Path.DirectorySeparatorChar.ToString().ToCharArray();
            string[] StrArray1 = CGenUtils.FixPath(this.m_SetupInit.RootSetupFolder).Split(legalTrimChars, StringSplitOptions.RemoveEmptyEntries);
            string[] StrArray2 = CGenUtils.FixPath(Folderspec).Split(legalTrimChars, StringSplitOptions.RemoveEmptyEntries);

            if (StrArray1.Length > 0 && StrArray2.Length > 0 && StrArray2.Length > StrArray1.Length && (StrArray2.Length - StrArray1.Length) == 1)
            {
                int n;
                for (n = 0; n < StrArray1.Length; n++)
                {
                    if (String.Compare(StrArray1[n], StrArray2[n], true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        return Result;
                    }
                }
                Result = true;
            }

            return Result;

        } // End IsFolderTopLevel


        /// <summary>
        /// Tracks whether the nearest enclosing installer folder is a driver. The flag is turned on
        /// only when the current installer is a driver. While later folders lie strictly below that
        /// driver folder, the flag stays set. Any folder outside it clears the flag, and a driver
        /// outside it starts a new subtree. Because of this, GenerateNormalInstallerFromFolderInfo
        /// must call it in tree order, before it reads m_RootParentInstallerIsDriver.
        /// </summary>
        private static void SetRootParentInstallerIsDriver(string CurrFolder, bool CurrInstIsDriver)
        {
            // Note on algorithm:  Subsequently traversed installer folders may or may not be at the same level (odd pattern eg: 1.1.1.1, 1.2, 1.3.1) .
            // For cacheing purposes, we need to remember whether the highest level non-level folder was determined to be a driver, so that
            // all succeeding folders in the tree that contain drivers can be bypassed, unless we are in DriverOnly mode.
            // The method passes guidance to the NormalInstaller by way of the static CInstallerFactory singleton.

            string inFolder = CurrFolder.ToLower(System.Globalization.CultureInfo.InvariantCulture);


            // Removes one trailing separator so that Split does not add an empty last component.
            // Without it, the depth comparison below would be off by one.
            if (inFolder.EndsWith( Path.DirectorySeparatorChar.ToString() ))
            {
                inFolder = inFolder.Remove(inFolder.Length - 1);
            }
            string[] inFolderComponents = inFolder.Split(Path.DirectorySeparatorChar);
            int inFolderCompLen = inFolderComponents.GetLength(0);


            string prevFolder = m_PreviousParentDriverFolder.ToLower(System.Globalization.CultureInfo.InvariantCulture);

            if (prevFolder.EndsWith( Path.DirectorySeparatorChar.ToString() ))
            {
                prevFolder = prevFolder.Remove(prevFolder.Length - 1);
            }
            string[] prevFolderComponents = prevFolder.Split(Path.DirectorySeparatorChar);
            int prevFolderCompLen = prevFolderComponents.GetLength(0);

            // StartsWith is ordinal here and compares against the raw stored folder, which ends
            // with the separator added by FixPath. So a sibling such as "...\drv2" does not match
            // a stored "...\drv\". The depth check also requires inFolder to be at least one
            // component deeper. Example: stored "c:\root\drv\" and current "c:\root\drv\sub" give
            // 4 components against 3, which passes.
            if (inFolder.StartsWith(m_PreviousParentDriverFolder) == true && String.Compare(inFolder, prevFolder,
                 true, System.Globalization.CultureInfo.InvariantCulture ) != 0 && (inFolderCompLen - prevFolderCompLen) >= 1)
            {
                // Passing through coincidental related folders.                

                // Earlier folder installer determined to be a driver?.                
                if (CurrInstIsDriver == true && m_RootParentInstallerIsDriver == false)
                {
                    // CurrFolder is the first folder determined to be a driver (occurring in the same folder structure of the most recent other driver)
                    m_RootParentInstallerIsDriver = true;
                    m_PreviousParentDriverFolder = CGenUtils.FixPath(inFolder).ToLower(System.Globalization.CultureInfo.InvariantCulture);

                }
                
            }
            else
            {
                // Pass through innermost
                m_RootParentInstallerIsDriver = false;

                // Passed through but was not in the same folder structure context, reset to seek a new structure as needed

                // Set up for this folder, in case this is a driver. Whatever might be below must be checked against a new prior directory anyway.
                if (CurrInstIsDriver == true)
                {
                    m_RootParentInstallerIsDriver = true;
                    m_PreviousParentDriverFolder = CGenUtils.FixPath(inFolder).ToLower(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

        }


        /// <summary>
        /// Takes a list of candidate text files - Returns the name of the first text file with any
        /// recognized signature, i.e. either a "Ignore", a "PriorityOrder",
        /// or a "ProductName" key name, otherwise, it returns "BadRequiredParam" as the
        /// topmost installation denoting text file in the folder.
        /// </summary>
        /// <param name="CandidateTextFiles"></param>
        /// <returns></returns>
        private static string LocateValidTextFile(string[] CandidateTextFiles)
        {
            string Result = "BadRequiredParam";


            if (CandidateTextFiles.Length > 0)
            {

                // Loop through all text files in the current folder.
                foreach (string TxtFilespec in CandidateTextFiles)
                {                    

                    if (TextFileIsOk(TxtFilespec))
                    {
                        Result = TxtFilespec;
                        return Result;
                    }
                } // End foreach iteration.
            }

            return Result;

        } // End LocateValidTextFile




        /*
         * Evaluates whether the TXT file conforms to minumum standards
         */
        private static bool TextFileIsOk(string Filespec)
        {
            bool Result = false;
            FileInfo fileInfo = new FileInfo(Filespec);

            if (fileInfo.Exists)
            {
                StreamReader Reader = fileInfo.OpenText();
                string tmpStr = String.Empty;
                // ReadLine returns null for an empty file. The ?? keeps Trim from throwing in that
                // case.
                tmpStr = (Reader.ReadLine() ?? String.Empty).Trim().ToLower(Thread.CurrentThread.CurrentCulture);
                Reader.Close();
                if (tmpStr.StartsWith("Ignore", true, Thread.CurrentThread.CurrentCulture)
                     || tmpStr.StartsWith("PriorityOrder", true, Thread.CurrentThread.CurrentCulture)
                     || tmpStr.StartsWith("ProductName", true, Thread.CurrentThread.CurrentCulture))
                {
                    CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException,
                                                                 CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) ,
                                                                 Filespec, "Ignore " + CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_OR" ) + " PriorityOrder " + CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_OR" ) + " ProductName" ,
                                                                 String.Format( System.Globalization.CultureInfo.InvariantCulture, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_INVALID_TXT_FILE_STRUCTURE" ) , "FileSettings" ) );

                }

                System.Text.StringBuilder SB = new System.Text.StringBuilder();
                CGenUtils.GetPrivateProfileStr("FileSettings", "ProductName", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), ref SB, Filespec);
                bool nameFound = false;
                if (String.Compare(SB.ToString(), "BadRequiredParam", true,
                     System.Globalization.CultureInfo.InvariantCulture ) != 0 && SB.ToString().Length > 0)
                {
                    nameFound = true;

                }
                SB = new System.Text.StringBuilder();
                CGenUtils.GetPrivateProfileStr("FileSettings", "Ignore",
                    "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), ref SB, Filespec);
                bool ignoreFound = false;
                if (String.Compare(SB.ToString(), "BadRequiredParam", true,
                     System.Globalization.CultureInfo.InvariantCulture ) != 0 && SB.ToString().Length > 0)
                {
                    ignoreFound = true;

                }
                SB = new System.Text.StringBuilder();
                CGenUtils.GetPrivateProfileStr("FileSettings", "PriorityOrder", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture), ref SB, Filespec);
                bool priorityOrderFound = false;
                if (String.Compare(SB.ToString(), "BadRequiredParam", true,
                     System.Globalization.CultureInfo.InvariantCulture ) != 0 && SB.ToString().Length > 0)
                {
                    priorityOrderFound = true;
                }

                // We have one text pointer file with minimum, valid signatures.
                if (nameFound == true || ignoreFound == true || priorityOrderFound == true)
                {

                    Result = true;
                }
            }
            return Result;

        }// End TextFileIsOk(...)


        /// <summary>
        /// Driver state of the current ancestor installer, read by normal installers during the
        /// tree walk. It is only meaningful while the walk is in progress.
        /// </summary>
        public static bool RootParentInstallerIsDriver
        {
            get
            {
                return m_RootParentInstallerIsDriver;
            }
        }


        #endregion // Private Methods


    } // End CInstallerFactory
} // End namespace
