/*
 * Models one installable product for a setup program. Its settings come either from a product text
 * file of keys or, when no text file path is given, from the MSI database's Property and Upgrade
 * tables. The constructor picks the source. The reader methods then fill identity codes, command
 * lines, flags and upgrade ranges, and finally decide IsEligibleInList, InstalledProductVersion
 * and UpgradeTargetVersion by comparing installed Windows Installer products, or a version-checked
 * file, against the configured range. That state then drives running the installer, uninstalling
 * an old product, writing a tagged log, regenerating text files, comparing two media trees,
 * cloning and sorting by display name. The log, text-file, comparison and clone members recurse
 * into nested child installers of the same type.
 */
namespace InstallersNS
{
	using System;
	using System.IO;
	using System.Text;
	using System.Threading;
	using System.Collections;
	using System.Globalization;
	using System.Management;
	using GlobalConstantsNS;
	using NativeMethodsNS;
	using GeneralUtilsNS;
	using AppExceptionsNS;
	using InstalledMSIProductsNS;
	using BackgroundWinNS;
	using LocalStrNS;

    public class CNormalInstaller :
		CBaseInstaller,
		System.ICloneable,
		System.IComparable
	{
		// UpgradeFileToCheckPath:
		// A quick full path filespec to the MOST representative file for the product
		// being installed.   All versions of the file being compared against
		// should be identical.  A increasing version number of this file should also
		// denote (or be highly correlated with) upgrade capability with this product.
		private bool m_ForcedUpgrade;
		/// <summary>
		/// Backing value for IsEligibleInList; it is computed during parsing by the MSI or the
		/// text-file eligibility logic.
		/// </summary>
		private bool m_IsEligibleInList;
		private bool m_Hidden;
		private bool m_IsInstalled;
		/// <summary>
		/// Parsing only ever sets this to true, either from a /x in CmdLine or from MSIMode
		/// RemoveOnly.
		/// </summary>
		private bool m_RemoveOnly;
		private bool m_IsDrvrChild;
		private bool m_IsKeyProduct;

		private string m_SrcInstallCMDLine   = string.Empty;
		private string m_UninstallCMDLine    = string.Empty;
		/// <summary>
		/// Starts true, but SetUninstallParams replaces it during parsing; it stays true only for
		/// ignored installers, which skip that step.
		/// </summary>
		private bool m_RequiresUninstall     = true;

		private string m_InstalledProductVersion         = string.Empty;
		private string m_MediaProductVersion = string.Empty;

		/// <summary>
		/// Lowercased full paths built by SetTxtFileUpgradeInfo from a translated folder plus a
		/// file name; empty or the marker when unusable.
		/// </summary>
		private string m_UpgradeFileToCheckPath          = string.Empty;
		private string m_UpgradeFileToVerCheckPath       = string.Empty;
		/// <summary>
		/// The Src values keep the untranslated text-file entries so that
		/// CreateNormalInstallerTextFile can write them back as they were given.
		/// </summary>
		private string m_SrcUpgradeDirCheckID            = string.Empty;
		private string m_SrcUpgradeFileToCheck           = string.Empty;
		private string m_SrcUpgradeFileToVerCheck        = string.Empty;
		private string m_SrcUpgradeFileExistsCheckPathID = string.Empty;
		private string m_UpgradeMinVer                   = string.Empty;
		private string m_UpgradeMaxVer                   = string.Empty;
		private string m_MSIProperties                   = string.Empty;

		/// <summary>
		/// Colon-joined Upgrade-table columns, one entry per recorded row and aligned by position;
		/// they are filled only for MSI-sourced installers.
		/// </summary>
		private string m_UTUpgradeCodes                  = string.Empty;
		private string m_UTVerMins                       = string.Empty;
		private string m_UTVerMaxs                       = string.Empty;
		private string m_UTLanguages                     = string.Empty;
		private string m_UTAttributes                    = string.Empty;

		private string m_MediaUpgradeCode				 = string.Empty;
		private string m_MediaProductCode				 = string.Empty;

		private string m_CmdLinePlugInArgs				 = string.Empty;

		/// <summary>
		/// Nested installers of the same type. The log, text-file generation, comparison and clone
		/// members walk into them recursively.
		/// </summary>
		private CNormalInstallersCollection m_NestedInstallers = new CNormalInstallersCollection();

		private string m_UpgradeTargetVersion			 = string.Empty;
		private string m_Conflicts						 = string.Empty;
		private string m_AltOldIDs						 = string.Empty;


		/// <summary>
		/// Parsing runs inside the constructor, so an instance is fully read when construction
		/// ends. A non-empty text file path selects the text-file reader, otherwise the MSI reader
		/// runs, and each reader throws if it is handed the other kind of source.
		/// </summary>
		public CNormalInstaller(string InstallerFilespec, string InstallerFilespecSetup, string TextFilePath) :
			base(InstallerFilespec, InstallerFilespecSetup, TextFilePath)
		{
			// The child collection is tied to the background window owner before any parsing
			// starts.
			m_NestedInstallers.FinalConstruction((CBackgroundWin)CBackgroundWin.GetThisAsOwner());

			if (this.TextFilePath.Length > 0)
				GetAllNormalTxtFileParams();
			else
				GetAllMSIFileParams();
		}

		// This function should be called by the installer behaviors.
		public CGlobalConsts.InstallationCompleteStatus UninstallOldMSIProductAsNeeded()
		{
			// Returns Success without doing anything unless the installer is marked Uninstall or
			// RemoveOnly and its product code was found installed. Otherwise msiexec runs with /x
			// and the media product code; a configured UninstallCmdLine replaces the default quiet
			// switch. Example: code {P} and no UninstallCmdLine give the arguments "/x {P} /qn";
			// with UninstallCmdLine "/qb" they become "/x {P} /qb".
			CGlobalConsts.InstallationCompleteStatus Result = CGlobalConsts.InstallationCompleteStatus.Success;

			if(RequiresUninstall || RemoveOnly == true)
			{
				if (IsInstalled == true)
				{
					string CmdLineArgs = "/qn";
					if (UninstallCMDLine.Length > 0)
						CmdLineArgs = UninstallCMDLine;

					string MSICmdLineArgs = "/x " + MediaProductCode + " " + CmdLineArgs;
					// Trimming only affects the ends of the argument string. The same arguments
					// are then passed twice: once apart from the program name and once joined into
					// a full raw command line.
					MSICmdLineArgs = MSICmdLineArgs.Trim();

					string MSISystemRawCmdLine = "msiexec.exe " + MSICmdLineArgs;

					Result = RunInstallProc("msiexec.exe", MSICmdLineArgs, MSISystemRawCmdLine);
				}
			}

			return Result;
		}

		#region GetParams
		/// <summary>
		/// Reader for the MSI source. Base parameters come first because they decide Ignore; an
		/// ignored installer skips the product reads and the Upgrade-table eligibility check.
		/// CloseMSIDB is called on both paths, including before the wrong-source exception.
		/// </summary>
		private void GetAllMSIFileParams()
		{
			if (TextFilePath.Length <= 0)
			{
				GetBaseMSIFileParams();

				if(!Ignore)
				{
					GetNormalMSIFileParams();
					// Eligibility is evaluated last because it needs MediaProductCode,
					// MSIProductName and MediaProductVersion, which GetNormalMSIFileParams sets.
					SetIsEligibleUpgradeTargetVersionMSI();
				}
				CloseMSIDB();
			}
			else
			{
				// Reaching here means a text file path was supplied. The database is closed before
				// throwing so that the open handle is released.
				CloseMSIDB();
				throw new System.InvalidOperationException(CLocalStr.GetRCStr("CBASENORMALINSTALLER_EXCP_MSI_WRONG_INSTALLER_TYPE") + Environment.NewLine + this.GetType().ToString());
			}
		}

		/// <summary>
		/// Reader for the text-file source, and the order of its steps matters.
		/// GetNormalTxtFileParams sets the product codes, names and AltOldIDs.
		/// GetNormalUpgradeTxtFileParams then sets the version range and check paths. Only after
		/// both can the old names and codes be collected and the installed target version be
		/// computed from them.
		/// </summary>
		private void GetAllNormalTxtFileParams()
		{
			if (TextFilePath.Length > 0)
			{
				GetBaseTxtFileParams();

				if(!Ignore)
				{
					GetNormalTxtFileParams();
					GetNormalUpgradeTxtFileParams();

					// Empty arrays are passed instead of null, because the collector returns early
					// on null and the version lookup returns ProductNotInstalled on null.
					string[] AllOldProductNames = new string[0];
					string[] AllOldProductCodes = new string[0];
					GetAllNormalUpgradeOld_MSIProdNames_ProdCodesTxt(ref AllOldProductNames, ref AllOldProductCodes);

					string RawUpgradeTargetVersion = GetNormalUpgradeTargetVersionTxt(AllOldProductNames, AllOldProductCodes, UpgradeMinVer, UpgradeMaxVer);
					SetUpgradeTargetVersionTxt(RawUpgradeTargetVersion);
				}
			}
			else
			{
				throw new System.InvalidOperationException(CLocalStr.GetRCStr("CBASENORMALINSTALLER_EXCP_TXT_WRONG_INSTALLER_TYPE") + Environment.NewLine + this.GetType().ToString());
			}
		}
		#endregion

		#region IsEligibleUpgradeDetermination
		/// <summary>
		/// Builds the names and codes that identify older versions of this product. The media's own
		/// MSI product name and product code are always first. AltOldIDs adds more entries, split
		/// on semicolons: those that pass the GUID check go to the codes list and the rest go to
		/// the names list. Example: AltOldIDs "Old Tool;{C}", with {C} a valid GUID string, gives
		/// names [MSIProductName, "Old Tool"] and codes [MediaProductCode, "{C}"].
		/// </summary>
		private void GetAllNormalUpgradeOld_MSIProdNames_ProdCodesTxt(ref string[] AllOldProductNames, ref string[] AllOldProductCodes)
		{
			if (AllOldProductNames == null || AllOldProductCodes == null)
				return;

			ArrayList ProdNames = new ArrayList();
			ArrayList ProdCodes = new ArrayList();

			ProdNames.Add(MSIProductName);
			ProdCodes.Add(MediaProductCode);

			if (AltOldIDs.Length > 0)
			{
				string[] IDs = AltOldIDs.Split(";".ToCharArray());
				foreach (string ID in IDs)
				{
					// The GUID test sees the entry as split, while the value stored in either list
					// is trimmed.
					if (CGenUtils.IsValidMSIGUIDString(ID) == false)
					{
						ProdNames.Add(ID.Trim());
					}
					else
					{
						ProdCodes.Add(ID.Trim());
					}
				}
			}

			// Both lists already hold the media entry, so every call that gets past the null check
			// replaces both of the caller's arrays.
			if (ProdNames.Count > 0)
				AllOldProductNames = (string[])ProdNames.ToArray(Type.GetType("System.String"));

			if (ProdCodes.Count > 0)
				AllOldProductCodes = (string[])ProdCodes.ToArray(Type.GetType("System.String"));
		}

		private void SetUpgradeTargetVersionTxt(string Raw)
		{
			string ProdVer = "ProductNotInstalled";

			if (String.Compare("ProductNotInstalled", Raw, true, CultureInfo.InvariantCulture) != 0 &&
				String.Compare("0.0.0.0", Raw, true, CultureInfo.InvariantCulture) != 0 &&
				String.IsNullOrEmpty(Raw) == false)
			{
				ProdVer = Raw;
			}

			UpgradeTargetVersion = ProdVer;
		}

		/// <summary>
		/// The flag is cleared first so every path leaves a defined value. In Upgrade mode a Forced
		/// entry makes the installer eligible without any file check; in all other cases the
		/// check-file existence and version-range test decides.
		/// </summary>
		private void SetIsEligibleUpgradeTxt()
		{
			IsEligibleInList = false;
			// Check to see if media is indeed previous version

			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade &&
				m_ForcedUpgrade == true)
			{
				IsEligibleInList = true;
				return;
			}

			IsEligibleInList = CheckTxtUpgradeEligibilityUseFileToCheck();
		}

		/// <summary>
		/// Eligibility for the MSI source. It reads the media's Upgrade table row by row, and for
		/// each usable row it enumerates the products installed under that row's upgrade code,
		/// looking up each one's name, version and language. It stops at the first product that
		/// settles the case: the media's own product code already installed, a related product
		/// whose language and version fit the row (upgradable), or one whose language fits but
		/// whose version does not (obsolete).
		/// </summary>
		private void SetIsEligibleUpgradeTargetVersionMSI()
		{
			IsEligibleInList = false;

			bool IsAnyRelatedGUIDFound = false;
			bool IsRelatedObsoleteGUIDFound = false;

			string InstalledRelatedGUIDVer = string.Empty;
			string MaxInstalledRelatedGUIDVer = "0.0.0.0";

			UpgradeTargetVersion = "ProductNotInstalled";

			// Set only when the very first row read is unusable. In Upgrade mode that becomes a
			// bad-parameter error; in other modes the media counts as a first release and is
			// eligible.
			bool IsFirstMediaProductRunThru = false;
			int CounterRunRelatedGUIDs = 0;

			// Without an open MSI database nothing below runs, and the installer stays ineligible
			// with UpgradeTargetVersion set to ProductNotInstalled.
			if (this.MSIDBHandle != IntPtr.Zero)
			{
				StringBuilder CurrUpgrdUpgradeCode = new StringBuilder();
				StringBuilder CurrUpgrdVerMin      = new StringBuilder();
				StringBuilder CurrUpgrdVerMax      = new StringBuilder();
				StringBuilder CurrUpgrdLanguage    = new StringBuilder();
				StringBuilder CurrUpgrdAttributes  = new StringBuilder();

				// Only the call's effect matters here; the returned instance is not kept.
				CInstalledMSIProductsCollection.GetInstance();

				StringBuilder SQL_upgradetable = new StringBuilder("SELECT * FROM ");
				SQL_upgradetable.Append(MSI_UPGRRADE_TABLE_NAME);

				IntPtr hDB_UpgrdView = IntPtr.Zero;
				// Windows Installer calls return 0 on success. Any other code, or a zero view
				// handle, skips the whole evaluation, including the UT lists.
				uint rc = CNativeMethods.MsiDatabaseOpenView(MSIDBHandle, SQL_upgradetable.ToString(), ref hDB_UpgrdView);
				
				if (rc == 0 && hDB_UpgrdView != System.IntPtr.Zero)
				{
					IntPtr hRec_Upgrd = IntPtr.Zero;

					rc = CNativeMethods.MsiViewExecute(hDB_UpgrdView, IntPtr.Zero);
					// Rows keep being fetched until a fetch returns non-zero or until a related
					// product has settled the outcome in the inner loop.
					while (rc == 0 && 
							IsAnyRelatedGUIDFound != true &&
							IsRelatedObsoleteGUIDFound != true)
					{
						rc = CNativeMethods.MsiViewFetch(hDB_UpgrdView, ref hRec_Upgrd);

						// The per-row values are reset on each pass so nothing carries over from
						// the previous row.
						string CurrUpgradeCode = string.Empty;
						string CurrVersionMin = string.Empty;
						string CurrVersionMax = string.Empty;
						string CurrLang = string.Empty;
						int CurrAttribs = 0;
						string CurrActionProperty = string.Empty;

						RetrieveUpgradeTableRow(hRec_Upgrd, ref CurrUpgradeCode, ref CurrVersionMin, ref CurrVersionMax, ref CurrLang, ref CurrAttribs, ref CurrActionProperty);

						// A row is unusable if it has an empty upgrade code, a null Attributes
						// value (MsiRecordGetInteger reports a null integer as Int32.MinValue) or
						// an empty action property. On the first row this stops the loop as a
						// first release. Later unusable rows are not rejected here; they go on to
						// the test below.
						if (String.IsNullOrEmpty(CurrUpgradeCode) == true ||
							CurrAttribs == Int32.MinValue ||
							String.IsNullOrEmpty(CurrActionProperty) == true)
						{
							if (CounterRunRelatedGUIDs <= 0)
							{
								IsFirstMediaProductRunThru = true;
								break;
							}
						}

						// Rows with bit 2 set in Attributes, and rows whose Attributes value is
						// null, are neither matched against installed products nor recorded in the
						// UT lists.
						if ((CurrAttribs & 2) == 0 &&
							CurrAttribs != Int32.MinValue)
						{
							CGenUtils.FormatProductVersionStr(ref CurrVersionMin);
							CGenUtils.FormatProductVersionStr(ref CurrVersionMax);

							if (String.IsNullOrEmpty(CurrVersionMax) ||
								String.Compare("0.0.0.0", CurrVersionMax, true, CultureInfo.InvariantCulture) == 0)
							{
								CurrVersionMax = MediaProductVersion;
							}

							// Each recorded row appends one entry plus a colon to all five
							// builders, so the UT lists stay aligned by position. The trailing
							// colon is trimmed after the loop.
							CurrUpgrdUpgradeCode.Append(CurrUpgradeCode + ":");
							CurrUpgrdVerMin.Append(CurrVersionMin + ":");
							CurrUpgrdVerMax.Append(CurrVersionMax + ":");
							CurrUpgrdLanguage.Append(CurrLang + ":");
							CurrUpgrdAttributes.Append(CurrAttribs.ToString(Thread.CurrentThread.CurrentCulture) + ":");

							// Enumeration index for MsiEnumRelatedProducts. It grows by one after
							// every call until the API returns non-zero, which ends the inner
							// loop.
							uint index_RelatedGUIDs = 0;
							uint rcEnumRelatedProd = 0;
							while (rcEnumRelatedProd == 0 &&
									IsAnyRelatedGUIDFound != true &&
									IsRelatedObsoleteGUIDFound != true)
							{
								// A braced product code GUID is 38 characters, so 39 leaves room
								// for the terminating null that the API writes.
								StringBuilder currRelatedGUID = new StringBuilder(39);
								currRelatedGUID.EnsureCapacity(39);

								rcEnumRelatedProd = CNativeMethods.MsiEnumRelatedProducts(CurrUpgradeCode, 0, index_RelatedGUIDs, currRelatedGUID);

								if (rcEnumRelatedProd == 0)
								{
									string currInstalledProdCode = currRelatedGUID.ToString();

									string CurrInstalledProdName = string.Empty;
									// Default language, replaced by the installed product's
									// Language property; the language and range tests below run
									// only when that lookup succeeds.
									int CurrProdDesiredLang = 1033;

									StringBuilder currInstalledProductName = new StringBuilder(1024);
									currInstalledProductName.EnsureCapacity(1024);
									uint uiLenInstalledProductName = 1024;
									// The size variable is an in/out character count for
									// MsiGetProductInfo, so it is reset before each of the three
									// lookups. If the name, version or language lookup fails, this
									// related product is skipped and the next index is tried.
									uint rcGetInstalledProdName = CNativeMethods.MsiGetProductInfo(currInstalledProdCode, "InstalledProductName", currInstalledProductName, ref uiLenInstalledProductName);
									if (rcGetInstalledProdName == 0)
									{
										CurrInstalledProdName = currInstalledProductName.ToString();

										StringBuilder currInstalledProductVer = new StringBuilder(30);
										currInstalledProductVer.EnsureCapacity(30);
										uiLenInstalledProductName = 30;
										uint rcGetInstalledProdVer = CNativeMethods.MsiGetProductInfo(currInstalledProdCode, "VersionString", currInstalledProductVer, ref uiLenInstalledProductName);
										if (rcGetInstalledProdVer == 0)
										{
											InstalledRelatedGUIDVer = currInstalledProductVer.ToString();
											CGenUtils.FormatProductVersionStr(ref InstalledRelatedGUIDVer);

											StringBuilder currInstalledProductLanguage = new StringBuilder(30);
											currInstalledProductLanguage.EnsureCapacity(30);
											uiLenInstalledProductName = 30;
											uint rcGetCurrInstalledProdLang = CNativeMethods.MsiGetProductInfo(currInstalledProdCode, "Language", currInstalledProductLanguage, ref uiLenInstalledProductName);
											if (rcGetCurrInstalledProdLang == 0 &&
												currInstalledProductLanguage.Length > 0 &&
												currInstalledProductLanguage != null)
											{
												// A Language value that is not an integer makes
												// Int32.Parse throw, and nothing in this method
												// catches it.
												CurrProdDesiredLang = Int32.Parse(currInstalledProductLanguage.ToString(), Thread.CurrentThread.CurrentCulture);

												// The media product itself is already installed. The
												// case is settled as found, with its installed
												// version reported, and no language or range test is
												// made.
												if (String.Compare(currInstalledProdCode, MediaProductCode, true, CultureInfo.InvariantCulture) == 0)
												{
													IsAnyRelatedGUIDFound = true;
													MaxInstalledRelatedGUIDVer = InstalledRelatedGUIDVer;
													break;
												}

												// Any other related product is tested against this
												// row's language list and version range. A product
												// that fails the language test is passed over and
												// enumeration continues. One that passes settles the
												// case either way: in range it counts as upgradable,
												// out of range as obsolete.
												if (String.Compare(currInstalledProdCode, MediaProductCode, true, CultureInfo.InvariantCulture) != 0 ||
													String.Compare(CurrInstalledProdName, MSIProductName, false, CultureInfo.InvariantCulture) == 0)
												{
													// Check to see if media is indeed previous version:
													// Language Range OK
													if (IsLanguageCmpOK(CurrLang, CurrProdDesiredLang, CurrAttribs) == true)
													{
														if (IsMSIProductVerInRange(CurrAttribs, CurrVersionMin, CurrVersionMax, InstalledRelatedGUIDVer) == true)
														{
															IsAnyRelatedGUIDFound = true;
														}
														else
														{
															IsRelatedObsoleteGUIDFound = true;
														}

														// The version of whichever related product ended the
														// search is reported, whether or not it was in
														// range.
														MaxInstalledRelatedGUIDVer = InstalledRelatedGUIDVer;
														break;
													}
												}
											}
										}
									}
								}
								index_RelatedGUIDs++;
							}
						}
						// Counts every fetched row, used or not, so only the first row can trigger
						// the first-release case.
						CounterRunRelatedGUIDs++;
					}

					// In Upgrade mode the media is eligible only when the media product or an
					// in-range related product was found. An unusable first row also captures a
					// bad-parameter error naming the MSI file.
					if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
					{
						if (IsFirstMediaProductRunThru == true)
						{
							IsEligibleInList = false;
							CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException,
								CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"),
								InstallerFilespec,
								CLocalStr.GetRCStr("CINSTALLERFACTORY_BAD_UPGRADETABLE_INFO"),
								CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_INVALID_UPGRADETABLE"));
						}
						else if (IsAnyRelatedGUIDFound == true)
						{
							IsEligibleInList = true;
						}
						else
						{
							IsEligibleInList = false;
						}
					}
					else
					{
						// Outside Upgrade mode the media is eligible in every case except one: the
						// product that ended the search was related but out of range (obsolete).
						if (IsFirstMediaProductRunThru == true)
						{
							IsEligibleInList = true;
						}
						else if (IsAnyRelatedGUIDFound == true)
						{
							IsEligibleInList = true;
						}
						else if (IsRelatedObsoleteGUIDFound != true)
						{
							IsEligibleInList = true;
						}
						else
						{
							IsEligibleInList = false;
						}
					}

					InstalledProductVersion = MaxInstalledRelatedGUIDVer;
					UpgradeTargetVersion = MaxInstalledRelatedGUIDVer;

					if (hRec_Upgrd != System.IntPtr.Zero)
						CNativeMethods.MsiCloseHandle(hRec_Upgrd);

					// The view is closed before its handle is released.
					if (hDB_UpgrdView != System.IntPtr.Zero)
					{
						CNativeMethods.MsiViewClose(hDB_UpgrdView);
						CNativeMethods.MsiCloseHandle(hDB_UpgrdView);
					}

					// The final separator is removed, so two recorded rows with upgrade codes A
					// and B give "A:B". With no recorded rows every UT list is an empty string.
					if (CurrUpgrdUpgradeCode.ToString().EndsWith(":"))
						CurrUpgrdUpgradeCode.Remove(CurrUpgrdUpgradeCode.Length - 1, 1);

					if (CurrUpgrdVerMin.ToString().EndsWith(":"))
						CurrUpgrdVerMin.Remove(CurrUpgrdVerMin.Length - 1, 1);

					if (CurrUpgrdVerMax.ToString().EndsWith(":"))
						CurrUpgrdVerMax.Remove(CurrUpgrdVerMax.Length - 1, 1);

					if (CurrUpgrdLanguage.ToString().EndsWith(":"))
						CurrUpgrdLanguage.Remove(CurrUpgrdLanguage.Length - 1, 1);

					if (CurrUpgrdAttributes.ToString().EndsWith(":"))
						CurrUpgrdAttributes.Remove(CurrUpgrdAttributes.Length - 1, 1);

					UTUpgradeCodes = CurrUpgrdUpgradeCode.ToString();
					UTVerMins = CurrUpgrdVerMin.ToString();
					UTVerMaxs = CurrUpgrdVerMax.ToString();
					UTLanguages = CurrUpgrdLanguage.ToString();
					UTAttributes = CurrUpgrdAttributes.ToString();
				}
			}
		}

		/// <summary>
		/// Decides whether an installed version lies in an Upgrade-table row's range. Bit 256 in
		/// Attributes makes the minimum inclusive and bit 512 makes the maximum inclusive; without
		/// a bit that bound is exclusive. The comparison results are used only by their sign, and
		/// as the code uses them a negative result means the installed version is lower.
		/// </summary>
		private bool IsMSIProductVerInRange(int CurrUpgrdAttribs, string CurrUpgrdVerMin, string CurrUpgrdVerMax, string CurrInstalledProdVer)
		{
			bool IsEligibleInRange = false;

			string currUpgrdVerMin = CurrUpgrdVerMin;
			string currUpgrdVerMax = CurrUpgrdVerMax;

			int VersionCharRes_Min = CGenUtils.CompareVersionStrings(CurrInstalledProdVer, currUpgrdVerMin);
			int VersionCharRes_Max = CGenUtils.CompareVersionStrings(CurrInstalledProdVer, currUpgrdVerMax);

			if ((CurrUpgrdAttribs & 256) != 0 &&
				(CurrUpgrdAttribs & 512) != 0)
			{
				if (VersionCharRes_Min >= 0 && VersionCharRes_Max <= 0)
					IsEligibleInRange = true;
			}
			else if ((CurrUpgrdAttribs & 256) != 0 &&
					(CurrUpgrdAttribs & 512) == 0)
			{
				if (VersionCharRes_Min >= 0 && VersionCharRes_Max < 0)
					IsEligibleInRange = true;
			}
			else if ((CurrUpgrdAttribs & 256) == 0 &&
					(CurrUpgrdAttribs & 512) != 0)
			{
				if (VersionCharRes_Min > 0 && VersionCharRes_Max <= 0)
					IsEligibleInRange = true;
			}
			else
			{
				// Neither bit set: both bounds exclusive, min < installed < max.
				if (VersionCharRes_Min > 0 && VersionCharRes_Max < 0)
					IsEligibleInRange = true;
			}

			return IsEligibleInRange;
		}

		/// <summary>
		/// Checks an installed product's language against a row's semicolon-separated Language
		/// list. An empty list or the single value "0" accepts any language. Without bit 1024 the
		/// installed language must appear in the list; with it the list excludes languages.
		/// Example: with list "10;20", installed 20 passes without the bit and fails with it, while
		/// installed 30 fails without the bit and passes with it.
		/// </summary>
		private bool IsLanguageCmpOK(string CurrUpgrdLangs, int CurrInstalledProdLang, int CurrUpgrdAttribs)
		{
			bool IsLanguageOK = true;

			int i = 0;
			// The language number is turned into text with the current culture and compared as
			// text against each entry, ignoring case; entries are not trimmed.
			string CurrInstalledProdStr = CurrInstalledProdLang.ToString(Thread.CurrentThread.CurrentCulture);
			string[] LangCodes = CurrUpgrdLangs.Split(";".ToCharArray());

			if (CurrUpgrdLangs == null ||
				String.Compare(CurrUpgrdLangs, string.Empty, true, CultureInfo.InvariantCulture) == 0 ||
				CurrUpgrdLangs == "0")
			{
				return IsLanguageOK;
			}

			if ((CurrUpgrdAttribs & 1024) == 0)
			{
				IsLanguageOK = false;
				for (i = 0; i < LangCodes.Length; i++)
				{
					if (String.Compare(LangCodes[i], CurrInstalledProdStr, true, CultureInfo.InvariantCulture) == 0)
					{
						IsLanguageOK = true;
						break;
					}
				}
			}
			else if ((CurrUpgrdAttribs & 1024) != 0)
			{
				for (i = 0; i < LangCodes.Length; i++)
				{
					if (String.Compare(LangCodes[i], CurrInstalledProdStr, true, CultureInfo.InvariantCulture) == 0)
					{
						IsLanguageOK = false;
						break;
					}
				}
			}

			return IsLanguageOK;
		}

		/// <summary>
		/// Reads one Upgrade-table record by field number: 1 upgrade code, 2 minimum version, 3
		/// maximum version, 4 languages, 5 attributes and 7 action property. Field 6 is not read.
		/// The string return codes are not checked; the value is taken from the buffer either way.
		/// </summary>
		private void RetrieveUpgradeTableRow(IntPtr RecordHandle,
											ref string UpgradeCode,
											ref string VersionMin,
											ref string VersionMax,
											ref string Lang,
											ref int Attribs,
											ref string ActionProperty)
		{
			int length = 1024;
			StringBuilder Buffer = new StringBuilder(length);
			Buffer.EnsureCapacity(length);
			uint rc = CNativeMethods.MsiRecordGetString(RecordHandle, 1, Buffer, ref length);
			UpgradeCode = String.Empty;
			UpgradeCode = Buffer.ToString();

			// The length is in/out and the call overwrites it with the count of characters
			// written. So before each further field, the length is reset to the buffer size and
			// the buffer is emptied.
			length = 1024;
			Buffer.Remove(0, Buffer.Length);
			Buffer.EnsureCapacity(length);
			rc = CNativeMethods.MsiRecordGetString(RecordHandle, 2, Buffer, ref length);
			VersionMin = Buffer.ToString();

			length = 1024;
			Buffer.Remove(0, Buffer.Length);
			Buffer.EnsureCapacity(length);
			rc = CNativeMethods.MsiRecordGetString(RecordHandle, 3, Buffer, ref length);
			VersionMax = Buffer.ToString();

			length = 1024;
			Buffer.Remove(0, Buffer.Length);
			Buffer.EnsureCapacity(length);
			rc = CNativeMethods.MsiRecordGetString(RecordHandle, 4, Buffer, ref length);
			Lang = Buffer.ToString();

			// A null Attributes field comes back as Int32.MinValue, which the caller treats as an
			// unusable row.
			Attribs = 0;
			Attribs = CNativeMethods.MsiRecordGetInteger(RecordHandle, 5);

			length = 1024;
			Buffer.Remove(0, Buffer.Length);
			Buffer.EnsureCapacity(length);
			rc = CNativeMethods.MsiRecordGetString(RecordHandle, 7, Buffer, ref length);
			ActionProperty = Buffer.ToString();
		}
		#endregion

		#region MSI_File
		private void GetNormalMSIFileParams()
		{
			// Wait-window settings are cleared; only the text-file reader sets them, and only for
			// setup-executable installs.
			this.WaitWinClass = string.Empty;
			this.WaitWinName = string.Empty;

			// Identity comes first because the installed check on the next line needs
			// MediaProductCode.
			SetGUIDsProdNamesVerInfo();

			this.IsInstalled = CInstalledMSIProductsCollection.ProductCodeIsInstalled(this.MediaProductCode);

			string RawStringVal = string.Empty;

			// Property names match the text-file keys, so the same setters handle both sources.
			// AltOldIDs is not read here, so it stays empty for MSI-sourced installers.
			RawStringVal = GetMSIDBProperty("CmdLine", string.Empty);
			SetNormalInstallCmdLines(RawStringVal);

			this.UninstallCMDLine = GetMSIDBProperty("UninstallCmdLine", string.Empty);

			this.MSIProperties = GetMSIDBProperty("Properties", string.Empty);

			// A missing MSIMode yields the lowercase marker badrequiredparam, which matches
			// neither Uninstall nor RemoveOnly, so RequiresUninstall becomes false.
			RawStringVal = GetMSIDBProperty("MSIMode", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
			SetUninstallParams(RawStringVal);

			RawStringVal = GetMSIDBProperty("Hidden", string.Empty);
			SetHidden(RawStringVal);

			SetIsDriverChild();
			// SuiteMode is applied here, and it writes the setup-wide SpecialOnly mode through
			// SetupInit rather than a field of this installer.
			SetTypicalOrCustomOnly();

			this.Conflicts = GetMSIDBProperty("Conflicts", string.Empty);

			this.SetupOnlyArgs = GetMSIDBProperty("SetupOnlyArgs", string.Empty);

			RawStringVal = GetMSIDBProperty("IsKeyProduct", string.Empty);
			SetIsKeyProduct(RawStringVal);

			RawStringVal = GetMSIDBProperty("ForceNonMSISetup", string.Empty);
			SetForceNonMSISetup(RawStringVal);

			RawStringVal = GetMSIDBProperty("ExitCodeOK", string.Empty);
			SetExitCodeOK(RawStringVal);

			RawStringVal = GetMSIDBProperty("OSBits", string.Empty);
			SetOSBitInfo(RawStringVal);
		}
		#endregion // MSI_File

		#region Text_File
		// Used to Set UpgradeVer, UpgradeDirCheckID and UpgradeFileToCheck
		private void GetNormalUpgradeTxtFileParams()
		{
			// In Upgrade mode, SetupInit.UpgradeLabelSuffix is appended to every upgrade key (so
			// with suffix S the minimum is read from UpgradeMinVerS), and the range and file keys
			// go through the required reader. In other modes the same keys are optional. Missing
			// values default to the lowercase marker badrequiredparam, which later comparisons
			// recognise ignoring case.
			string RawUpgradeMin				 = string.Empty;
			string RawUpgradeMax				 = string.Empty;
			string RawUpgradeDirCheckID			 = string.Empty;
			string RawUpgradeFileToCheck		 = string.Empty;
			string RawUpgradeFileToVerCheck		 = string.Empty;
			string RawUpgradeFileExistsCheckPath = string.Empty;

			string KeyLblUpgradeMin				    = "UpgradeMinVer";
			string KeyLblUpgradeMax					= "UpgradeMaxVer";
			string KeyLblSrcUpgradeDirCheckID		= "UpgradeDirCheckID";
			string KeyLblSrcUpgradeFileToCheck		= "UpgradeFileToCheck";
			string KeyLblSrcUpgradeFileToVerCheck   = "UpgradeFileToVerCheck";
			string KeyLblSrcUpgradeFileExistsDirCheckID   = "UpgradeFileExistsDirCheckID";

			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
			{
				KeyLblUpgradeMin				 += SetupInit.UpgradeLabelSuffix;
				KeyLblUpgradeMax				 += SetupInit.UpgradeLabelSuffix;
				KeyLblSrcUpgradeDirCheckID		 += SetupInit.UpgradeLabelSuffix;
				KeyLblSrcUpgradeFileToCheck		 += SetupInit.UpgradeLabelSuffix;
				KeyLblSrcUpgradeFileToVerCheck   += SetupInit.UpgradeLabelSuffix;
				KeyLblSrcUpgradeFileExistsDirCheckID   += SetupInit.UpgradeLabelSuffix;
			}

			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
			{
				RawUpgradeMin                  = GetTxtFileParamRequired(KeyLblUpgradeMin, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeMax                  = GetTxtFileParamRequired(KeyLblUpgradeMax, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeDirCheckID           = GetTxtFileParamRequired(KeyLblSrcUpgradeDirCheckID, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeFileToCheck          = GetTxtFileParamRequired(KeyLblSrcUpgradeFileToCheck, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeFileToVerCheck	   = GetTxtFileParamRequired(KeyLblSrcUpgradeFileToVerCheck, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
			}
			else
			{
				RawUpgradeMin                  = GetTxtFileParam(KeyLblUpgradeMin, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeMax                  = GetTxtFileParam(KeyLblUpgradeMax, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeDirCheckID           = GetTxtFileParam(KeyLblSrcUpgradeDirCheckID, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeFileToCheck          = GetTxtFileParam(KeyLblSrcUpgradeFileToCheck, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
				RawUpgradeFileToVerCheck	   = GetTxtFileParam(KeyLblSrcUpgradeFileToVerCheck, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
			}

			// The existence-check folder key is optional in every mode. When it is absent,
			// SetTxtFileUpgradeInfo falls back to the UpgradeDirCheckID folder.
			RawUpgradeFileExistsCheckPath  = GetTxtFileParam(KeyLblSrcUpgradeFileExistsDirCheckID, "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));

			// Forced has no mode suffix, and it defaults to empty, which means not forced.
			string RawForcedUpgrade        = GetTxtFileParam("Forced", string.Empty);

			// The folder ID is kept only when a file to check is also given, so a missing or
			// marker UpgradeFileToCheck clears both Src values together.
			if (RawUpgradeFileToCheck.Length <= 0 ||
				String.Compare("BadRequiredParam", RawUpgradeFileToCheck, true, CultureInfo.InvariantCulture) == 0)
			{
				SrcUpgradeDirCheckID = string.Empty;
			}
			else
			{
				SrcUpgradeDirCheckID = RawUpgradeDirCheckID;
			}

			if (RawUpgradeFileToCheck.Length <= 0 ||
				String.Compare("BadRequiredParam", RawUpgradeFileToCheck, true, CultureInfo.InvariantCulture) == 0)
			{
				SrcUpgradeFileToCheck = string.Empty;
			}
			else
			{
				SrcUpgradeFileToCheck = RawUpgradeFileToCheck;
			}

			// The version-check file name is kept as given unless it is missing or the marker.
			if (RawUpgradeFileToVerCheck.Length <= 0 ||
				String.Compare("BadRequiredParam", RawUpgradeFileToVerCheck, true, CultureInfo.InvariantCulture) == 0)
			{
				SrcUpgradeFileToVerCheck = string.Empty;
			}
			else
			{
				SrcUpgradeFileToVerCheck = RawUpgradeFileToVerCheck;
			}

			if(RawUpgradeFileExistsCheckPath.Length < 0 ||
				String.Compare("BadRequiredParam",
								RawUpgradeFileExistsCheckPath,
								true, CultureInfo.InvariantCulture) == 0)
			{
				SrcUpgradeFileExistsCheckPathID = string.Empty;
			}
			else
			{
				SrcUpgradeFileExistsCheckPathID = RawUpgradeFileExistsCheckPath;
			}

			// All raw values are passed on, markers included. The translated paths and formatted
			// versions are built there.
			SetTxtFileUpgradeInfo(RawUpgradeMin,
												RawUpgradeMax,
												RawUpgradeDirCheckID,
												RawUpgradeFileToCheck,
												RawUpgradeFileToVerCheck,
												RawUpgradeFileExistsCheckPath,
												RawForcedUpgrade);
		}

		private void GetNormalTxtFileParams()
		{
			// Wait-window settings start empty and are filled only for a setup-executable install:
			// no MSI filespec, but a setup filespec and a text file.
			this.WaitWinClass = string.Empty;
			this.WaitWinName = string.Empty;
			string RawStringVal;

			if (base.InstallerFilespec.Length <= 0 &&
				base.InstallerFilespecSetup.Length > 0 &&
				base.TextFilePath.Length > 0)
			{
				RawStringVal                = GetTxtFileParam("WaitWinClass", string.Empty);
				string rawStringVal2        = GetTxtFileParam("WaitWinName", string.Empty);

				// If either wait-window key is present, both are read again through the required
				// reader, so giving only one of them goes through the missing-parameter handling.
				if (RawStringVal.Length > 0 || rawStringVal2.Length > 0)
				{
					this.WaitWinClass     = GetTxtFileParamRequired("WaitWinClass", string.Empty);
					this.WaitWinName      = GetTxtFileParamRequired("WaitWinName", string.Empty);
				}
				else
				{
					this.WaitWinClass     = string.Empty;
					this.WaitWinName      = string.Empty;
				}
			}

			// Identity codes and names come before the installed check, which needs
			// MediaProductCode.
			SetGUIDsProdNamesVerInfo();

			this.IsInstalled = CInstalledMSIProductsCollection.ProductCodeIsInstalled(this.MediaProductCode);

			RawStringVal = GetTxtFileParam("CmdLine", string.Empty);
			SetNormalInstallCmdLines(RawStringVal);
			
			this.UninstallCMDLine = GetTxtFileParam("UninstallCmdLine", string.Empty);

			this.MSIProperties = GetTxtFileParam("Properties", string.Empty);

			RawStringVal = GetTxtFileParam("MSIMode", "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture));
			SetUninstallParams(RawStringVal);
			
			RawStringVal = GetTxtFileParam("Hidden", string.Empty);
			SetHidden(RawStringVal);

			SetIsDriverChild();

			// For an MSI install described by a text file, ProductDir and InstallName must rebuild
			// the MSI filespec. The expected path joins SetupInit.RootSetupFolder, the cleaned
			// ProductDir and InstallName, both lowercased, and it is compared with the filespec
			// ignoring case. If either key is missing the expected path stays empty, which cannot
			// match the non-empty filespec, so the parameter error is captured.
			if (InstallerFilespec.Length > 0 &&
				InstallerFilespec.EndsWith((".msi").ToLower(Thread.CurrentThread.CurrentCulture)) &&
				TextFilePath.Length > 0)
			{
				// We dont actually use the remaining values, but they need to work or 
				// else UnattendNS/Setups may fail.
				StringBuilder RawValues = new StringBuilder();
				string RawProdDir = GetTxtFileParam("ProductDir", string.Empty);
				string RawInstallName = GetTxtFileParam("InstallName", string.Empty);

				if (!String.IsNullOrEmpty(RawProdDir) && !String.IsNullOrEmpty(RawInstallName))
				{
					RawProdDir = RawProdDir.ToLower(CultureInfo.InvariantCulture);
					RawInstallName = RawInstallName.ToLower(CultureInfo.InvariantCulture);
					// We have to translate the section so we can do
					// comparisions against the path and directory within media list
					RawValues.Append(SetupInit.RootSetupFolder);
					RawValues.Append(CGenUtils.FixPath(CGenUtils.CleanLeadingFolderSep(RawProdDir)));
					RawValues.Append(RawInstallName);
				}

				if (String.Compare(InstallerFilespec, RawValues.ToString(), true, CultureInfo.InvariantCulture) != 0)
				{
					CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException,
						CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_PRODDIR_OR_INSTALLNAME"),
						TextFilePath, "ProductDir " + CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_OR") + " InstallName", InstallerFilespec);
				}
			}

			// SuiteMode may come from the MSI database when an MSI filespec exists; the text file
			// is consulted only if that gives no recognised value.
			SetTypicalOrCustomOnly();

			this.Conflicts = GetTxtFileParam("Conflicts", string.Empty);

			// AltOldIDs is read only from the text file, and it later feeds the old-product
			// search.
			this.AltOldIDs = GetTxtFileParam("AltOldIDs", string.Empty);

			this.SetupOnlyArgs = GetTxtFileParam("SetupOnlyArgs", string.Empty);

			RawStringVal = GetTxtFileParam("IsKeyProduct", string.Empty);
			SetIsKeyProduct(RawStringVal);

			RawStringVal = GetTxtFileParam("ForceNonMSISetup", string.Empty);
			SetForceNonMSISetup(RawStringVal);

			RawStringVal = GetTxtFileParam("ExitCodeOK", string.Empty);
			SetExitCodeOK(RawStringVal);

			RawStringVal = GetTxtFileParam("OSBits", string.Empty);
			SetOSBitInfo(RawStringVal);
		}
		
		// Called after GetNormalTxtFileParams() sets: UpgradeVerMin/UpgradeVerMax
		// and CurrBaseInstaller.UpgradeFileToCheck/UpgradeDirCheckID
		private bool CheckTxtUpgradeEligibilityUseFileToCheck()
		{
			bool IsUpgradedPrevMedia = false;
			string currMediaVerInfo = string.Empty;

			if (File.Exists(this.UpgradeFileToCheckPath) == true)
			{
				currMediaVerInfo = CGenUtils.GetFileVersionInfoStr(UpgradeFileToVerCheckPath);
				int VersionCharRes_Min = CGenUtils.CompareVersionStrings(currMediaVerInfo, UpgradeMinVer);
				int VersionCharRes_Max = CGenUtils.CompareVersionStrings(currMediaVerInfo, UpgradeMaxVer);
				
				if (VersionCharRes_Min >= 0 && VersionCharRes_Max <= 0)
				{
					IsUpgradedPrevMedia = true;
				}
			}

			return IsUpgradedPrevMedia;
		}

		// Used to Set UpgradeFileToCheck, UpgradeFileToVerCheck, UpgradeMaxVer, UpgradeMinVer, and Forced
		private void SetTxtFileUpgradeInfo(string RawUpgradeMin, string RawUpgradeMax, string RawUpgradeDirCheckID, string RawUpgradeFileToCheck, string RawUpgradeFileToVerCheck, string RawUpgradeFileExistsCheckPath, string RawForcedUpgrade)
		{
			// Versions are normalised before they are stored, so the later range checks and
			// IsUpgradeVerInfoComplete all see the same format.
			string RawUptVer = RawUpgradeMin;
			CGenUtils.FormatProductVersionStr(ref RawUptVer);
			UpgradeMinVer = RawUptVer;

			RawUptVer = RawUpgradeMax;
			CGenUtils.FormatProductVersionStr(ref RawUptVer);
			UpgradeMaxVer = RawUptVer;

			// Only folder IDs are translated into real folders; the file names are used as given.
			string TranUpgDirID = SetupInit.TranslateCustomFolder(RawUpgradeDirCheckID);
			string TranFileToCheck = RawUpgradeFileToCheck;
			string TranFileToVerCheck = RawUpgradeFileToVerCheck;
			string TranFileExists = RawUpgradeFileExistsCheckPath;

			// Without its own existence-check folder, the check file is looked for in the same
			// translated folder as the version-check file.
			if(String.Compare(TranFileExists, "BadRequiredParam",
								 true, CultureInfo.InvariantCulture) == 0 ||
								String.IsNullOrEmpty(TranFileExists))
			{
				TranFileExists = TranUpgDirID;
			}
			else
			{
				TranFileExists = SetupInit.TranslateCustomFolder(TranFileExists);
			}

			string BAD_PARAM_STR = "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture);

			// We will let CBaseInstaller.UpgradeFileToCheck & UpgradeDirCheckID be
			// overwritten via INI file
			UpgradeFileToCheckPath = CGenUtils.FixPath(TranFileExists) +
				CGenUtils.CleanLeadingFolderSep(TranFileToCheck);

			UpgradeFileToCheckPath = UpgradeFileToCheckPath.ToLower(Thread.CurrentThread.CurrentCulture);

			// If any part still holds the marker, the path is unusable. In Upgrade mode it is set
			// to the marker and a bad-parameter error is captured; otherwise it becomes empty,
			// which IsUpgradeVerInfoComplete counts as incomplete. The marker is searched in
			// lowercase because the path was just lowercased.
			if(UpgradeFileToCheckPath.IndexOf(BAD_PARAM_STR) >= 0)
			{
				// Check for upgrade run.
				if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
				{
					UpgradeFileToCheckPath = BAD_PARAM_STR;
					CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException,
						CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"),
						TextFilePath, "UpgradeFileToCheck", BAD_PARAM_STR);
				}
				else
				{
					UpgradeFileToCheckPath = string.Empty;
				}
			}

			// We will let CBaseInstaller.UpgradeFileToCheck & UpgradeDirCheckID be
			// overwritten via INI file
			UpgradeFileToVerCheckPath = CGenUtils.FixPath(TranUpgDirID) +
				CGenUtils.CleanLeadingFolderSep(TranFileToVerCheck);

			UpgradeFileToVerCheckPath = UpgradeFileToVerCheckPath.ToLower(Thread.CurrentThread.CurrentCulture);

			if(UpgradeFileToVerCheckPath.IndexOf(BAD_PARAM_STR) >= 0)
			{
				// Check for upgrade run.
				if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
				{
					UpgradeFileToVerCheckPath = BAD_PARAM_STR;
					CExceptionHandler.CaptureParamError(CaptureParamErrType.CBadRequiredParamException,
						CLocalStr.GetRCStr("CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM"),
						TextFilePath, "UpgradeFileToVerCheck", BAD_PARAM_STR);
				}
				else 
				{
					UpgradeFileToVerCheckPath = string.Empty;
				}
			}

			// Only the value 1 sets Forced; anything else, including empty, clears it.
			if(String.Compare(RawForcedUpgrade, "1", true, CultureInfo.InvariantCulture) == 0)
			{
				ForcedUpgrade = true;
			}
			else
			{
				ForcedUpgrade = false;
			}
		}

		// Called after GetNormalTxtFileParams() sets: UpgradeVerMin/UpgradeVerMax
		// and CurrBaseInstaller.UpgradeFileToCheck/UpgradeDirCheckID
		private string GetNormalUpgradeTargetVersionTxt(string[] AllMSIProductNames, string[] AllProductCodes, string MinVer, string MaxVer)
		{
			// Finds the installed version this media would upgrade, and sets IsEligibleInList and
			// InstalledProductVersion. With complete file-based info and no AltOldIDs (or, in
			// Upgrade mode, a Forced entry), the version-check file decides and its version is
			// returned. Otherwise the old names and codes are looked up among installed products,
			// and each installed one is compared with the formatted range.
			string ProdVer = "ProductNotInstalled";

			bool IsAnyRelatedGUIDFound = false;
			string InstalledRelatedGUIDVer = "0.0.0.0";

			string currUpgMinVer = MinVer;
			string currUpgMaxVer = MaxVer;

			if (AllMSIProductNames == null || AllProductCodes == null)
				return ProdVer;

			if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.Upgrade)
			{
				// The Forced shortcut applies only in Upgrade mode. SetIsEligibleUpgradeTxt then
				// grants eligibility for Forced and otherwise runs the file check.
				if (this.ForcedUpgrade == true || (IsUpgradeVerInfoComplete() == true && AltOldIDs.Length <= 0))
				{
					SetIsEligibleUpgradeTxt();

					string currProdVer = CGenUtils.GetFileVersionInfoStr(UpgradeFileToVerCheckPath);
					InstalledProductVersion = currProdVer;

					return currProdVer;
				}
			}
			else
			{
				// Outside Upgrade mode, complete file info makes the media eligible without
				// checking that the file exists, yet the file's version is still read and
				// returned.
				if (IsUpgradeVerInfoComplete() == true && AltOldIDs.Length <= 0)
				{
					IsEligibleInList = true;

					string currProdVer = CGenUtils.GetFileVersionInfoStr(UpgradeFileToVerCheckPath);
					InstalledProductVersion = currProdVer;

					return currProdVer;
				}
			}

			// The candidates are the codes of installed products that carry any old name, plus the
			// explicit old codes; each code is kept only once.
			ArrayList PossibleCodesArray = new ArrayList();
			ArrayList PossibleCodes2Array = new ArrayList();

			PossibleCodesArray.AddRange(CInstalledMSIProductsCollection.GetRelatedInstalledProductCodes(AllMSIProductNames));
			PossibleCodesArray.AddRange(AllProductCodes);

			foreach (string currCode in PossibleCodesArray)
			{
				if (CGenUtils.StringIsElementInArrayList(ref PossibleCodes2Array, currCode, false) == false)
				{
					PossibleCodes2Array.Add(currCode);
				}
			}

			string[] PossibleCodes = (string[])PossibleCodes2Array.ToArray(Type.GetType("System.String"));

			if (PossibleCodes.GetLength(0) > 0)
			{
				CGenUtils.FormatProductVersionStr(ref currUpgMinVer);
				CGenUtils.FormatProductVersionStr(ref currUpgMaxVer);

				foreach (string Code in PossibleCodes)
				{
					string CurrInstalledProdVer = CInstalledMSIProductsCollection.GetInstalledProductVersion(Code);
					if (CurrInstalledProdVer.Length > 0 &&
						String.Compare("ProductNotInstalled", CurrInstalledProdVer, true, CultureInfo.InvariantCulture) != 0)
					{
						string currInstalledRelatedGUIDVer = CurrInstalledProdVer;
						CGenUtils.FormatProductVersionStr(ref currInstalledRelatedGUIDVer);

						int VersionCharRes_Min = CGenUtils.CompareVersionStrings(currInstalledRelatedGUIDVer, currUpgMinVer);
						int VersionCharRes_Max = CGenUtils.CompareVersionStrings(currInstalledRelatedGUIDVer, currUpgMaxVer);

						if (VersionCharRes_Min >= 0 && VersionCharRes_Max <= 0)
						{
							ProdVer = currInstalledRelatedGUIDVer;
						}

						// Any installed candidate counts as found, whether in range or not. Once
						// set, the flag stays true for later candidates that are not installed.
						IsAnyRelatedGUIDFound = true;
						if (CGenUtils.CompareVersionStrings(currInstalledRelatedGUIDVer, InstalledRelatedGUIDVer) > 0)
						{
							InstalledRelatedGUIDVer = currInstalledRelatedGUIDVer;
						}
					}
					else if (IsAnyRelatedGUIDFound == true)
					{
						IsAnyRelatedGUIDFound = true;
					}
					else
					{
						IsAnyRelatedGUIDFound = false;
					}
				}
			}
			else
			{
				IsAnyRelatedGUIDFound = false;
			}

			// With a related product installed, Upgrade mode and complete file info both defer to
			// SetIsEligibleUpgradeTxt, while incomplete info outside Upgrade mode makes the media
			// eligible. With nothing installed, the media is eligible except in Upgrade mode.
			if (IsAnyRelatedGUIDFound == true)
			{
				if (SetupInit.ExecMode != CGlobalConsts.ExecutionMode.Upgrade)
				{
					if (IsUpgradeVerInfoComplete() == true)
					{
						SetIsEligibleUpgradeTxt();
					}
					else
					{
						IsEligibleInList = true;
					}
				}
				else
				{
					SetIsEligibleUpgradeTxt();
				}
			}
			else
			{
				if (SetupInit.ExecMode != CGlobalConsts.ExecutionMode.Upgrade)
				{
					IsEligibleInList = true;
				}
				else
				{
					IsEligibleInList = false;
				}
			}

			InstalledProductVersion = InstalledRelatedGUIDVer;

			return ProdVer;
		}

		private bool IsUpgradeVerInfoComplete()
		{
			bool IsUpgradeVerInfo = true;

			if(String.IsNullOrEmpty(this.UpgradeFileToCheckPath) ||
				String.Compare(this.UpgradeFileToCheckPath, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(this.UpgradeFileToCheckPath, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0)
				IsUpgradeVerInfo = false;

			if(String.IsNullOrEmpty(this.UpgradeFileToVerCheckPath) ||
				String.Compare(this.UpgradeFileToVerCheckPath, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(this.UpgradeFileToVerCheckPath, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0)
				IsUpgradeVerInfo = false;

			if(String.IsNullOrEmpty(this.UpgradeMaxVer) ||
				String.Compare(this.UpgradeMaxVer, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(this.UpgradeMaxVer, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0)
				IsUpgradeVerInfo = false;

			if(String.IsNullOrEmpty(this.UpgradeMinVer) ||
				String.Compare(this.UpgradeMinVer, "0.0.0.0", true, CultureInfo.InvariantCulture) == 0 ||
				String.Compare(this.UpgradeMinVer, "BadRequiredParam", true, CultureInfo.InvariantCulture) == 0)
				IsUpgradeVerInfo = false;

			return IsUpgradeVerInfo;
		}
		#endregion // Text_file

		/// <summary>
		/// MSIMode Uninstall (compared ignoring case) sets RequiresUninstall, and any other value
		/// clears it. RemoveOnly is only ever set here, never cleared, so a /x found earlier in
		/// CmdLine survives.
		/// </summary>
		private void SetUninstallParams(string RawVal)
		{
			if(String.Compare(RawVal, "Uninstall", true, CultureInfo.InvariantCulture) == 0)
			{
				this.RequiresUninstall = true; 
			}
			else
			{
				this.RequiresUninstall = false;
			}

			if(String.Compare(RawVal, "RemoveOnly", true, CultureInfo.InvariantCulture) == 0)
			{
				this.RemoveOnly = true;
			}
		}

		private void SetHidden(string RawVal)
		{
			// Only the value 1 hides the installer; anything else, including empty, shows it.
			if(String.Compare(RawVal, "1", true, CultureInfo.InvariantCulture) == 0)
			{
				this.Hidden = true;
			}
			else
			{
				this.Hidden = false;
			}
		}

		/// <summary>
		/// Reads the product's identity: upgrade code, product code, names and media version.
		/// Driver installers, or children of a driver root, in a driver-only-capable setup that is
		/// neither driver-only media nor a media comparison always use the text file. Otherwise an
		/// MSI filespec means the MSI database, and without one the text file is used. From the
		/// text file, UIProductName comes from ProductName; from the MSI database, MSIProductName
		/// comes from ProductName.
		/// </summary>
		private void SetGUIDsProdNamesVerInfo()
		{
			// Lowercase marker used as the default for required values, so a missing value can be
			// recognised later.
			string BAD_REQUIRED_STR = "BadRequiredParam".ToLower(Thread.CurrentThread.CurrentCulture);
			string RawVal = string.Empty;

			if(SetupInit.SupportDriverOnlyModel == true &&
				SetupInit.MediaType != GlobalConstantsNS.CGlobalConsts.SetupType.DriverOnly &&
				SetupInit.IsComparingMedia == false)
			{
				if(ProductType == CGlobalConsts.RepresentedProductType.Driver ||
					CInstallerFactory.RootParentInstallerIsDriver == true)
				{
					// The codes are required when the install is MSI-based, meaning an MSI-type
					// setup executable or an .msi filespec. Otherwise they are read optionally,
					// with the marker as default.
					if (IsSetupExeMSIType() == true ||
						InstallerFilespec.EndsWith(".msi".ToLower(Thread.CurrentThread.CurrentCulture)))
					{
						this.MediaUpgradeCode = GetTxtFileParamRequired(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, false, false);

						this.MediaProductCode = GetTxtFileParamRequired("ProductCode", BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, false, false);

						this.UIProductName = GetTxtFileParamRequired("ProductName", BAD_REQUIRED_STR);

						// Not entirely reqd b/c can use MediaProductCode to rerieve from media
						RawVal = GetTxtFileParam("MSIProductName", string.Empty);
						SetMSIProductNameTxtFile(RawVal);

						RawVal = string.Empty;
						RawVal = GetTxtFileParamRequired("Ver", string.Empty);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
					else
					{
						this.MediaUpgradeCode = GetTxtFileParam(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, false, true);

						this.MediaProductCode = GetTxtFileParam("ProductCode", BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, false, true);

						this.UIProductName = GetTxtFileParamRequired("ProductName", BAD_REQUIRED_STR);

						// Not entirely reqd b/c can use MediaProductCode to rerieve from media
						RawVal = GetTxtFileParam("MSIProductName", string.Empty);
						SetMSIProductNameTxtFile(RawVal);

						RawVal = string.Empty;
						RawVal = GetTxtFileParamRequired("Ver", string.Empty);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
					// Returning here skips the general branches below, so the MSI database is not
					// opened for these driver installers.
					return;
				}
			}

			// With driver-only support but outside the driver case above, the source is chosen
			// only by whether an MSI filespec exists.
			if(SetupInit.SupportDriverOnlyModel == true)
			{
				if(InstallerFilespec.Length > 0)
				{
					// The database opened here is also used by the later property reads of the MSI
					// reader.
					if(OpenMSIDB() == true)
					{
						MediaUpgradeCode = GetMSIDBPropertyRequired(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, true, false);

						this.MediaProductCode = GetMSIDBPropertyRequired("ProductCode", BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, true, false);

						this.MSIProductName = GetMSIDBPropertyRequired("ProductName", BAD_REQUIRED_STR);

						RawVal = GetMSIDBProperty("UIProductName", string.Empty);
						SetUIProductNameMSIFile(RawVal);

						RawVal = string.Empty;
						RawVal = GetMSIDBPropertyRequired("ProductVersion", BAD_REQUIRED_STR);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
					else
					{
						// If the database cannot be opened, a file-not-found parameter error is
						// captured and the identity fields keep their empty defaults.
						CloseMSIDB();
						CExceptionHandler.CaptureParamError(CaptureParamErrType.CFileNotFoundException,
							CLocalStr.GetRCStr("CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB"),
							InstallerFilespec, string.Empty, string.Empty);
					}
				}
				else
				{
					this.MediaUpgradeCode = GetTxtFileParamRequired(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
					// Do required check
					ValidateGUIDParam(this.MediaUpgradeCode, false, false);

					this.MediaProductCode = GetTxtFileParamRequired("ProductCode", BAD_REQUIRED_STR);
					// Do required check
					ValidateGUIDParam(this.MediaProductCode, false, false);

					this.UIProductName = GetTxtFileParamRequired("ProductName", BAD_REQUIRED_STR);

					// Not entirely reqd b/c can use MediaProductCode to rerieve from media
					RawVal                = GetTxtFileParam("MSIProductName", string.Empty);
					SetMSIProductNameTxtFile(RawVal);

					RawVal                = string.Empty;
					RawVal                = GetTxtFileParamRequired("Ver", string.Empty);
					CGenUtils.FormatProductVersionStr(ref RawVal);
					MediaProductVersion = RawVal;
				}
			}
			else
			{
				// Without driver-only support the same MSI or text choice applies, but text-file
				// codes are required only for an MSI-type setup executable; other setup
				// executables default them to empty.
				if(InstallerFilespec.Length > 0)
				{
					if(OpenMSIDB() == true)
					{
						MediaUpgradeCode = GetMSIDBPropertyRequired(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, true, false);

						this.MediaProductCode = GetMSIDBPropertyRequired("ProductCode", BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, true, false);

						this.MSIProductName = GetMSIDBPropertyRequired("ProductName", BAD_REQUIRED_STR);

						RawVal = GetMSIDBProperty("UIProductName", string.Empty);
						SetUIProductNameMSIFile(RawVal);

						RawVal = string.Empty;
						RawVal = GetMSIDBPropertyRequired("ProductVersion", BAD_REQUIRED_STR);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
					else
					{
						CloseMSIDB();
						CExceptionHandler.CaptureParamError(CaptureParamErrType.CFileNotFoundException,
							CLocalStr.GetRCStr("CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB"),
							InstallerFilespec, string.Empty, string.Empty);
					}
				}
				else
				{
					if (IsSetupExeMSIType() == true)
					{
						this.MediaUpgradeCode = GetTxtFileParamRequired(MSI_UPGRADE_KEYCOLUMN, BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, false, false);

						this.MediaProductCode = GetTxtFileParamRequired("ProductCode", BAD_REQUIRED_STR);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, false, false);

						this.UIProductName = GetTxtFileParamRequired("ProductName", BAD_REQUIRED_STR);

						// Not entirely reqd b/c can use MediaProductCode to rerieve from media
						RawVal = GetTxtFileParam("MSIProductName", string.Empty);
						SetMSIProductNameTxtFile(RawVal);

						RawVal = string.Empty;
						RawVal = GetTxtFileParamRequired("Ver", string.Empty);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
					else
					{
						this.MediaUpgradeCode = GetTxtFileParam(MSI_UPGRADE_KEYCOLUMN, string.Empty);
						// Do required check
						ValidateGUIDParam(this.MediaUpgradeCode, false, true);

						this.MediaProductCode = GetTxtFileParam("ProductCode", string.Empty);
						// Do required check
						ValidateGUIDParam(this.MediaProductCode, false, true);

						this.UIProductName = GetTxtFileParamRequired("ProductName", BAD_REQUIRED_STR);

						// Not entirely reqd b/c can use MediaProductCode to rerieve from media
						RawVal                = GetTxtFileParam("MSIProductName", string.Empty);
						SetMSIProductNameTxtFile(RawVal);

						RawVal                = string.Empty;
						RawVal                = GetTxtFileParamRequired("Ver", string.Empty);
						CGenUtils.FormatProductVersionStr(ref RawVal);
						MediaProductVersion = RawVal;
					}
				}
			}
		}

		/// <summary>
		/// Records the driver's product code, version and display name as string values under the
		/// setup's registry key. PerformRunInstallProcess calls this instead of running a selected
		/// driver installer.
		/// </summary>
		private void SetRegDriverOnlyInfo()
		{
			CGenUtils.SetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT,
														"Software\\Brimerel\\Setup",
														"DrvrProductCode",
														MediaProductCode);
			CGenUtils.SetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT,
														"Software\\Brimerel\\Setup",
														"DrvrVersion",
														MediaProductVersion);
			CGenUtils.SetRegSTR(CGlobalConsts.REG_MAIN_SETUP_ROOT,
														"Software\\Brimerel\\Setup",
														"DrvrUIProductName",
														UIProductName);
		}

		#region Auto_Gen_Text_File
		/// <summary>
		/// Writes this installer's settings to a generated text file in the FileSettings section,
		/// using key names that the text-file readers in this class read.
		/// </summary>
		private void CreateNormalInstallerTextFile(string RootFolderspec)
		{
			string TextFileFilespec = AutoGenTextFileFilespec(RootFolderspec, ".txt");
			string DevInstallRoot = string.Empty;
			string ProductInstallFolder = string.Empty;

			// ProductDir and InstallName are derived from the installer's location rather than
			// taken from stored fields.
			AutoGenTextFileProdDirInstallName(ref DevInstallRoot, ref ProductInstallFolder);

			CGenUtils.SetPrivateProfileStr("FileSettings", "ProductDir", DevInstallRoot, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "ProductName", UIProductName, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "MSIProductName", MSIProductName, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "InstallName", ProductInstallFolder, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "CmdLine", SrcInstallCMDLine, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UninstallCmdLine", UninstallCMDLine, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "Properties", MSIProperties, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "PriorityOrder", PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture), TextFileFilespec);

			// MSIMode is rebuilt with RemoveOnly taking precedence over Uninstall; a plain install
			// writes an empty value.
			string RawVal = string.Empty;
			if (RemoveOnly == true)
				RawVal = "RemoveOnly";
			else if (RequiresUninstall == true)
				RawVal = "Uninstall";
			else if (RequiresUninstall == false)
				RawVal = string.Empty;

			CGenUtils.SetPrivateProfileStr("FileSettings", "MSIMode", RawVal, TextFileFilespec);

			// Ver is written under its real key only for drivers and driver children. Others get
			// the key ";Ver", a different name, so a lookup of Ver does not find it.
			if(ProductType == CGlobalConsts.RepresentedProductType.Driver || IsDrvrChild == true)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "Ver", MediaProductVersion, TextFileFilespec);
			}
			else
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", ";Ver", MediaProductVersion, TextFileFilespec);
			}

			// Skip writing value if none exists.
			if(ProductType == 0)
			{
				// A ProductType of 0 is written as an empty Type value rather than as its name.
				RawVal = string.Empty;
			}
			else
			{
			    RawVal = ProductType.ToString();
			}

			CGenUtils.SetPrivateProfileStr("FileSettings", "Type", RawVal, TextFileFilespec);

			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeDirCheckID", SrcUpgradeDirCheckID, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeFileToCheck", SrcUpgradeFileToCheck, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeFileToVerCheck", SrcUpgradeFileToVerCheck, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeFileExistsDirCheckID", SrcUpgradeFileExistsCheckPathID, TextFileFilespec);
			RawVal = AutoGenFormatVerStr(UpgradeMinVer);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeMinVer", RawVal, TextFileFilespec);
			RawVal = AutoGenFormatVerStr(UpgradeMaxVer);
			CGenUtils.SetPrivateProfileStr("FileSettings", "UpgradeMaxVer", RawVal, TextFileFilespec);

			if(ForcedUpgrade == true)
			{
				RawVal = "1";
			}
			else
			{
				RawVal = string.Empty;
			}

			CGenUtils.SetPrivateProfileStr("FileSettings", "Forced", RawVal, TextFileFilespec);

			if(Hidden == true)
			{
				RawVal = "1";
			}
			else
			{
				RawVal = string.Empty;
			}
			
			CGenUtils.SetPrivateProfileStr("FileSettings", "Hidden", RawVal, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "WaitWinClass", WaitWinClass, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "WaitWinName", WaitWinName, TextFileFilespec);

			// Both codes are written even when they are empty.
			CGenUtils.SetPrivateProfileStr("FileSettings", MSI_UPGRADE_KEYCOLUMN, MediaUpgradeCode, TextFileFilespec);
			CGenUtils.SetPrivateProfileStr("FileSettings", "ProductCode", MediaProductCode, TextFileFilespec);

			// From here on, keys are written only when they carry a value.
			if (!String.IsNullOrEmpty(Conflicts))
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "Conflicts", Conflicts, TextFileFilespec);
			}

			if (!String.IsNullOrEmpty(AltOldIDs))
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "AltOldIDs", AltOldIDs, TextFileFilespec);
			}

			if (!String.IsNullOrEmpty(SetupOnlyArgs))
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "SetupOnlyArgs", SetupOnlyArgs, TextFileFilespec);
			}

			if (IsKeyProduct == true)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "IsKeyProduct", 1.ToString(), TextFileFilespec);
			}

			if (ForceNonMSISetup == true)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "ForceNonMSISetup", 1.ToString(), TextFileFilespec);
			}

			if (ExitCodeOK != 0)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "ExitCodeOK", ExitCodeOK.ToString(), TextFileFilespec);
			}

			if (OSBitsInformation != 0)
			{
				CGenUtils.SetPrivateProfileStr("FileSettings", "OSBits", OSBitsInformation.ToString(), TextFileFilespec);
			}
		}

		private string AutoGenFormatVerStr(string VerStr)
		{
			string Result = VerStr;

			if (VerStr.Length <= 0 ||
				String.Compare("0.0.0.0", VerStr, true, CultureInfo.InvariantCulture) == 0)
			{
				return string.Empty;
			}

			Result = VerStr;

			string TestVerStr = VerStr;
			CGenUtils.FormatProductVersionStr(ref TestVerStr);

			StringBuilder CurrRes = new StringBuilder();
			string[] VerNumbers = TestVerStr.ToString().Split(".".ToCharArray());

			// Every part gets a trailing dot, and the last one is removed after the loop.
			for (int i = 0; i < VerNumbers.GetLength(0); i++)
			{
				CurrRes.Append(VerNumbers[i].PadLeft(5, '0') + ".");
			}
			Result = CurrRes.ToString();

			if (Result.EndsWith("."))
				Result = Result.Remove(Result.Length - 1, 1);

			return Result;
		}
		#endregion

		/// <summary>
		/// Stores CmdLine twice: SrcInstallCMDLine keeps it trimmed but otherwise as written, and
		/// InstallCMDLine gets the arguments actually used. A /x anywhere in it marks the installer
		/// RemoveOnly and strips /x and the quiet-mode switches. Example: "/x /qn FOO=1" sets
		/// RemoveOnly and leaves "FOO=1". Empty or marker input clears SrcInstallCMDLine and
		/// returns without touching InstallCMDLine.
		/// </summary>
		private void SetNormalInstallCmdLines(string RawVal)
		{
			if (RawVal.Length <= 0 ||
				String.Compare("BadRequiredParam", RawVal, true, CultureInfo.InvariantCulture) == 0)
			{
				m_SrcInstallCMDLine = string.Empty;
				return;
			}

			// This is required because we need to know if the user tries to specify an remove only operation.
			m_SrcInstallCMDLine = RawVal.Trim();
			StringBuilder InstallCmdArgs = new StringBuilder(RawVal.Trim());

			// Check to see if someone specified a removal operation or other uninstall silent 
			// command and handle it accordingly.
			if (InstallCmdArgs.ToString().Contains("/x"))
			{
				RemoveOnly = true;
				InstallCmdArgs.Replace("/x", string.Empty);
				InstallCmdArgs.Replace("/qn", string.Empty);
				InstallCmdArgs.Replace("/qr", string.Empty);
				InstallCmdArgs.Replace("/qb", string.Empty);
				InstallCmdArgs.Replace("/qf", string.Empty);
				// /q is removed last, so the longer /qn, /qr, /qb and /qf switches come out whole
				// instead of leaving n, r, b or f behind. Matching is case-sensitive.
				InstallCmdArgs.Replace("/q", string.Empty);
			}

			InstallCMDLine = InstallCmdArgs.ToString().Trim();
		}

		private void SetIsDriverChild()
		{
			// A non-driver installer is a driver child when the factory's root parent installer is
			// a driver; a driver itself is never a driver child.
			if (ProductType != CGlobalConsts.RepresentedProductType.Driver &&
				CInstallerFactory.RootParentInstallerIsDriver == true)
			{
				IsDrvrChild = true;
			}
			else
			{
				IsDrvrChild = false;
			}
		}

		private void SetTypicalOrCustomOnly()
		{
			// Maps SuiteMode 1, 2 and 3 to TypicalOnly, CustomOnly and TypicalNoSelect in the
			// setup-wide SpecialOnly mode. The MSI database is consulted first when an MSI
			// filespec exists, and the first recognised value wins. An absent or other value
			// leaves SpecialOnly as it was.
			string RawVal = string.Empty;

			if (InstallerFilespec.Length > 0)
			{
				RawVal = GetMSIDBProperty("SuiteMode", string.Empty);
		
				if (!String.IsNullOrEmpty(RawVal))
				{
					if (String.Compare("1", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.TypicalOnly;
						return;
					}

					if (String.Compare("2", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.CustomOnly;
						return;
					}

					if (String.Compare("3", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.TypicalNoSelect;
						return;
					}
				}
			}

			if (TextFilePath.Length > 0)
			{
				RawVal = GetTxtFileParam("SuiteMode", string.Empty);
			
				if (!String.IsNullOrEmpty(RawVal))
				{
					if (String.Compare("1", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.TypicalOnly;
						return;
					}

					if (String.Compare("2", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.CustomOnly;
						return;
					}

					if (String.Compare("3", RawVal, true, CultureInfo.InvariantCulture) == 0)
					{
						SetupInit.SpecialOnly = SetupInitNS.SpecialOnlyMode.TypicalNoSelect;
						return;
					}
				}
			}
		}

		private void SetIsKeyProduct(string RawVal)
		{
			// Any integer other than 0 marks a key product. Zero, empty or non-numeric text leaves
			// IsKeyProduct unchanged instead of clearing it.
			if (String.IsNullOrEmpty(RawVal) == false)
			{
				int i = 0;
				if (Int32.TryParse(RawVal, out i) == true)
				{
					if (i != 0)
					{
						IsKeyProduct = true;
					}
				}
			}
		}

		#region Public_Properties
		/// <summary>
		/// CmdLine as written in the source, kept for regenerating text files; InstallCMDLine holds
		/// the cleaned arguments actually used.
		/// </summary>
		public string SrcInstallCMDLine
		{
			get
			{
				return m_SrcInstallCMDLine;
			}
			set
			{
				m_SrcInstallCMDLine = value;
			}
		}

		/// <summary>
		/// Arguments for the msiexec uninstall. When empty, UninstallOldMSIProductAsNeeded uses
		/// /qn.
		/// </summary>
		public string UninstallCMDLine
		{
			get
			{
				return m_UninstallCMDLine;
			}
			set
			{
				m_UninstallCMDLine = value;
			}
		}

		public bool RequiresUninstall
		{
			get
			{
				return m_RequiresUninstall;
			}
			set
			{
				m_RequiresUninstall = value;
			}
		}

		public bool ForcedUpgrade
		{
			get
			{
				return m_ForcedUpgrade;
			}
			set
			{
				m_ForcedUpgrade = value;
			}
		}

		public string InstalledProductVersion
		{
			get
			{
				return m_InstalledProductVersion;;
			}
			set
			{
				m_InstalledProductVersion = value;
			}
		}

		public string MediaProductVersion
		{
			get
			{
				return m_MediaProductVersion;;
			}
			set
			{
				m_MediaProductVersion = value;
			}
		}

		public string UpgradeFileToCheckPath
		{
			get
			{
				return m_UpgradeFileToCheckPath;;
			}
			set
			{
				m_UpgradeFileToCheckPath = value;
			}
		}

		public string UpgradeFileToVerCheckPath
		{
			get
			{
				return m_UpgradeFileToVerCheckPath;
			}
			set
			{
				m_UpgradeFileToVerCheckPath = value;
			}
		}

		public string SrcUpgradeDirCheckID
		{
			get
			{
				return m_SrcUpgradeDirCheckID;
			}
			set
			{
				m_SrcUpgradeDirCheckID = value;
			}
		}

		public string SrcUpgradeFileToCheck
		{
			get
			{
				return m_SrcUpgradeFileToCheck;
			}
			set
			{
				m_SrcUpgradeFileToCheck = value;
			}
		}

		public string SrcUpgradeFileToVerCheck
		{
			get
			{
				return m_SrcUpgradeFileToVerCheck;
			}
			set
			{
				m_SrcUpgradeFileToVerCheck = value;
			}
		}

		public string SrcUpgradeFileExistsCheckPathID
		{
			get
			{
				return m_SrcUpgradeFileExistsCheckPathID;;
			}
			set
			{
				m_SrcUpgradeFileExistsCheckPathID = value;
			}
		}

		/// <summary>
		/// Formatted lower bound of the installed-version range accepted for upgrade in the
		/// file-based and text-file checks.
		/// </summary>
		public string UpgradeMinVer
		{
			get
			{
				return m_UpgradeMinVer;;
			}
			set
			{
				m_UpgradeMinVer = value;
			}
		}

		public string UpgradeMaxVer
		{
			get
			{
				return m_UpgradeMaxVer;
			}
			set
			{
				m_UpgradeMaxVer = value;
			}
		}

		public bool IsEligibleInList
		{
			get
			{
				return m_IsEligibleInList;
			}
			set
			{
				m_IsEligibleInList = value;
			}
		}

		public string MSIProperties
		{
			get
			{
				return m_MSIProperties;
			}
			set
			{
				m_MSIProperties = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return m_Hidden;
			}
			set
			{
				m_Hidden = value;
			}
		}

		/// <summary>
		/// Colon-separated upgrade codes of the recorded Upgrade-table rows. UTVerMins, UTVerMaxs,
		/// UTLanguages and UTAttributes line up with it by position.
		/// </summary>
		public string UTUpgradeCodes
		{
			get
			{
				return m_UTUpgradeCodes;
			}
			set
			{
				m_UTUpgradeCodes = value;
			}
		}

		public string UTVerMins
		{
			get
			{
				return m_UTVerMins;
			}
			set
			{
				m_UTVerMins = value;
			}
		}

		public string UTVerMaxs
		{
			get
			{
				return m_UTVerMaxs;
			}
			set
			{
				m_UTVerMaxs = value;
			}
		}

		public string UTLanguages
		{
			get
			{
				return m_UTLanguages;
			}
			set
			{
				m_UTLanguages = value;
			}
		}

		public string UTAttributes
		{
			get
			{
				return m_UTAttributes;
			}
			set
			{
				m_UTAttributes = value;
			}
		}
				
		/// <summary>
		/// Setting this replaces the collection instance, including the owner that the constructor
		/// set on it.
		/// </summary>
		public CNormalInstallersCollection ChildInstallers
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

		public string MediaUpgradeCode
		{
			get
			{
				return m_MediaUpgradeCode;
			}
			set
			{
				m_MediaUpgradeCode = value;
			}
		}

		public string MediaProductCode
		{
			get
			{
				return m_MediaProductCode;
			}
			set
			{
				m_MediaProductCode = value;
			}
		}

		public string CmdLinePlugInArgs
		{
			get
			{
				return m_CmdLinePlugInArgs;
			}
			set
			{
				m_CmdLinePlugInArgs = value;
			}
		}

		public bool IsInstalled
		{
			get
			{
				return m_IsInstalled;
			}
			set
			{
				m_IsInstalled = value;
			}
		}

		public bool RemoveOnly
		{
			get
			{
				return m_RemoveOnly;
			}
			set
			{
				m_RemoveOnly = value;
			}
		}

		public bool IsDrvrChild
		{
			get
			{
				return m_IsDrvrChild;
			}
			set
			{
				m_IsDrvrChild = value;
			}
		}

		public string UpgradeTargetVersion
		{
			get
			{
				return m_UpgradeTargetVersion;
			}
			set
			{
				m_UpgradeTargetVersion = value;
			}
		}

		public string Conflicts
		{
			get
			{
				return m_Conflicts;
			}
			set
			{
				m_Conflicts = value;
			}
		}

		public string AltOldIDs
		{
			get
			{
				return m_AltOldIDs;
			}
			set
			{
				m_AltOldIDs = value;
			}
		}

		public bool IsKeyProduct
		{
			get
			{
				return m_IsKeyProduct;
			}
			set
			{
				m_IsKeyProduct = value;
			}
		}
		#endregion

		#region Public_Methods
		// This needs to be overridden because we do NOT have
		// os specifiers now that we dont filter when building our lists.
		public override CGlobalConsts.InstallationCompleteStatus PerformRunInstallProcess()
		{
			// In a driver-only-capable setup running CustomBatchNormal media, a selected driver is
			// not installed: its identity is written to the registry and Success is returned. A
			// selected driver child also returns Success without running anything. Every other
			// case, unselected ones included, goes to the configured RunInstallerBehavior.
			if (SetupInit.SupportDriverOnlyModel == true &&
				SetupInit.MediaType == CGlobalConsts.SetupType.CustomBatchNormal)
			{
				if (this.ProductType == CGlobalConsts.RepresentedProductType.Driver &&
					this.IsSelected == true)
				{
					SetRegDriverOnlyInfo();
					return CGlobalConsts.InstallationCompleteStatus.Success;
				}
				else if (IsDrvrChild == true && this.IsSelected == true)
				{
					return CGlobalConsts.InstallationCompleteStatus.Success;
				}
			}

			return this.RunInstallerBehavior.RunInstallProcess();
		}

		// Classes that inherit need to override to save more child info.
		public override void GetLogInstallerInfo(ref StringBuilder InstallerData, bool SelectedOnly)
		{
			// && binds before ||, so an installer is written when SelectedOnly is false or when it
			// is selected. An unselected parent is skipped together with all its children when
			// SelectedOnly is true.
			if (SelectedOnly == false || base.IsSelected == true && SelectedOnly == true)
			{
				InstallerData.Append("<");
				InstallerData.Append(XMLTAG_INSTALLER.ToUpper(Thread.CurrentThread.CurrentCulture));
				InstallerData.Append(">");

				GetBaseLogParams(ref InstallerData);
				AddParamToLogBuilder(ref InstallerData, "SrcInstallCMDLine", this.SrcInstallCMDLine);
				AddParamToLogBuilder(ref InstallerData, "UninstallCMDLine", this.UninstallCMDLine);
				AddParamToLogBuilder(ref InstallerData, "RequiresUninstall", this.RequiresUninstall.ToString(Thread.CurrentThread.CurrentCulture));
				AddParamToLogBuilder(ref InstallerData, "ForcedUpgrade", this.ForcedUpgrade.ToString(Thread.CurrentThread.CurrentCulture));

				AddParamToLogBuilder(ref InstallerData, "InstalledProductVersion", this.InstalledProductVersion);
				AddParamToLogBuilder(ref InstallerData, "MediaProductVersion", this.MediaProductVersion);

				AddParamToLogBuilder(ref InstallerData, "UpgradeFileToCheckPath", this.UpgradeFileToCheckPath);
				AddParamToLogBuilder(ref InstallerData, "UpgradeFileToVerCheckPath", this.UpgradeFileToVerCheckPath);

				AddParamToLogBuilder(ref InstallerData, "SrcUpgradeDirCheckID", this.SrcUpgradeDirCheckID);
				AddParamToLogBuilder(ref InstallerData, "SrcUpgradeFileToCheck", this.SrcUpgradeFileToCheck);
				AddParamToLogBuilder(ref InstallerData, "SrcUpgradeFileToVerCheck", this.SrcUpgradeFileToVerCheck);
				AddParamToLogBuilder(ref InstallerData, "SrcUpgradeFileExistsCheckPathID", this.SrcUpgradeFileExistsCheckPathID);

				
				AddParamToLogBuilder(ref InstallerData, "UpgradeMinVer", this.UpgradeMinVer);
				AddParamToLogBuilder(ref InstallerData, "UpgradeMaxVer", this.UpgradeMaxVer);
				
				AddParamToLogBuilder(ref InstallerData, "IsEligibleInList", this.IsEligibleInList.ToString(Thread.CurrentThread.CurrentCulture));

				AddParamToLogBuilder(ref InstallerData, "MSIProperties", this.MSIProperties);

				AddParamToLogBuilder(ref InstallerData, "IsDrvrChild", IsDrvrChild.ToString(Thread.CurrentThread.CurrentCulture));

				AddParamToLogBuilder(ref InstallerData, "Hidden", Hidden.ToString(Thread.CurrentThread.CurrentCulture));

				AddParamToLogBuilder(ref InstallerData, "UTUpgradeCodes", UTUpgradeCodes);
				AddParamToLogBuilder(ref InstallerData, "UTVerMins", UTVerMins);
				AddParamToLogBuilder(ref InstallerData, "UTVerMaxs", UTVerMaxs);
				AddParamToLogBuilder(ref InstallerData, "UTLanguages", UTLanguages);
				AddParamToLogBuilder(ref InstallerData, "UTAttributes", UTAttributes);
				AddParamToLogBuilder(ref InstallerData, "MediaUpgradeCode", MediaUpgradeCode); // can be different than UTUpgradeCode when multiple rows exist in Upgrade Table.
				AddParamToLogBuilder(ref InstallerData, "MediaProductCode", MediaProductCode); // can be different than UTUpgradeCode when multiple rows exist in Upgrade Table.
				AddParamToLogBuilder(ref InstallerData, "IsInstalled", IsInstalled.ToString(Thread.CurrentThread.CurrentCulture));
				AddParamToLogBuilder(ref InstallerData, "RemoveOnly", RemoveOnly.ToString(Thread.CurrentThread.CurrentCulture));
				AddParamToLogBuilder(ref InstallerData, "CmdLinePlugInArgs", CmdLinePlugInArgs);
				AddParamToLogBuilder(ref InstallerData, "UpgradeTargetVersion", UpgradeTargetVersion);
				AddParamToLogBuilder(ref InstallerData, "Conflicts", Conflicts);
				AddParamToLogBuilder(ref InstallerData, "AltOldIDs", AltOldIDs);
				AddParamToLogBuilder(ref InstallerData, "IsKeyProduct", IsKeyProduct.ToString(Thread.CurrentThread.CurrentCulture));

				// Children are written inside the parent's element, before its closing tag, so the
				// nesting of the log mirrors ChildInstallers.
				foreach (CNormalInstaller NestedInstaller in ChildInstallers)
				{
					NestedInstaller.GetLogInstallerInfo(ref InstallerData, SelectedOnly);
				}

				InstallerData.Append("</");
				InstallerData.Append(XMLTAG_INSTALLER.ToUpper(Thread.CurrentThread.CurrentCulture));
				InstallerData.Append(">");
			}
		}

		// We have overridden the method here because we have
		// extra info being sent back from child classes.
		public override void AutoGenerateTextFiles(string RootFolderspec)
		{
			// The parent's file is written before its children's, depth first, all under the same
			// root folder.
			CreateNormalInstallerTextFile(RootFolderspec);

			foreach (CNormalInstaller NestedInstaller in ChildInstallers)
			{
				NestedInstaller.AutoGenerateTextFiles(RootFolderspec);
			}
		}

		// We have overridden the method here because we have
		// extra info being sent back from child classes.
		// The ref object Installer needs to be passed in as that is what
		// is returned from the IComparable impletentation.
		public override bool CompareAllProperties(ref object Installer)
		{
			// Compares this installer with another field by field. Results are combined with &=,
			// so each comparison runs even after a mismatch and every difference is captured; most
			// labels are the text-file key names. The argument is cast with as and used at once,
			// so it must be a CNormalInstaller.
			bool SameAllRes = true;

			CNormalInstaller currentInstallerMSI = Installer as CNormalInstaller;
			SameAllRes &= CmpInstallerPropertyBools(Ignore, currentInstallerMSI.Ignore, "Ignore");
			SameAllRes &= CmpInstallerPropertyBools(IsInstalled, currentInstallerMSI.IsInstalled, "IsInstalled");
			SameAllRes &= CmpInstallerPropertyBools(RemoveOnly, currentInstallerMSI.RemoveOnly, "RemoveOnly");
			SameAllRes &= CmpInstallerPropertyBools(IsSelected, currentInstallerMSI.IsSelected, "IsSelected");
			SameAllRes &= CmpInstallerPropertyBools(RequiresUninstall, currentInstallerMSI.RequiresUninstall, "MSIMode");
			SameAllRes &= CmpInstallerPropertyBools(ForcedUpgrade, currentInstallerMSI.ForcedUpgrade, "Forced");
			SameAllRes &= CmpInstallerPropertyBools(IsEligibleInList, currentInstallerMSI.IsEligibleInList, "IsEligibleFList");
			SameAllRes &= CmpInstallerPropertyBools(Hidden, currentInstallerMSI.Hidden, "Hidden");
			SameAllRes &= CmpInstallerPropertyBools(IsDrvrChild, currentInstallerMSI.IsDrvrChild, "IsDrvrChild");

			SameAllRes &= CmpInstallerPropertyFilespecs(InstallerFilespec, currentInstallerMSI.InstallerFilespec, "InstallerFilespec",
				true, true);
			SameAllRes &= CmpInstallerPropertyFilespecs(InstallerFilespecSetup, currentInstallerMSI.InstallerFilespecSetup, "InstallerFilespecSetup",
				true, true);
			SameAllRes &= CmpInstallerPropertyFilespecs(TextFilePath, currentInstallerMSI.TextFilePath, "TextFilePath",
				true, true);

			SameAllRes &= CmpInstallerPropertyStrings(UIProductName, currentInstallerMSI.UIProductName, "UIProductName",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(MSIProductName, currentInstallerMSI.MSIProductName, "MSIProductName",
				false, false);

			SameAllRes &= CmpInstallerPropertyStrings(WaitWinClass, currentInstallerMSI.WaitWinClass, "WaitWinClass",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(WaitWinName, currentInstallerMSI.WaitWinName, "WaitWinName",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(InstallCMDLine, currentInstallerMSI.InstallCMDLine, "CmdLine",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(SrcInstallCMDLine, currentInstallerMSI.SrcInstallCMDLine, "SrcCmdLine",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(UninstallCMDLine, currentInstallerMSI.UninstallCMDLine, "UninstallCmdLine",
				false, false);

			SameAllRes &= CmpInstallerPropertyStrings(InstalledProductVersion, currentInstallerMSI.InstalledProductVersion, "InstalledProductVersion",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(MediaProductVersion, currentInstallerMSI.MediaProductVersion, "MediaProductVersion",
				true, false);

			SameAllRes &= CmpInstallerPropertyStrings(UpgradeFileToCheckPath, currentInstallerMSI.UpgradeFileToCheckPath, "UpgradeFileToCheckPath",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UpgradeFileToVerCheckPath, currentInstallerMSI.UpgradeFileToVerCheckPath, "UpgradeFileToVerCheckPath",
				true, false);

			SameAllRes &= CmpInstallerPropertyStrings(SrcUpgradeDirCheckID, currentInstallerMSI.SrcUpgradeDirCheckID, "SrcUpgradeDirCheckID",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(SrcUpgradeFileToCheck, currentInstallerMSI.SrcUpgradeFileToCheck, "SrcUpgradeFileToCheck",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(SrcUpgradeFileToVerCheck, currentInstallerMSI.SrcUpgradeFileToVerCheck, "SrcUpgradeFileToVerCheck",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(SrcUpgradeFileExistsCheckPathID, currentInstallerMSI.SrcUpgradeFileExistsCheckPathID, "SrcUpgradeFileExistsDirCheckID",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UpgradeMinVer, currentInstallerMSI.UpgradeMinVer, "UpgradeMinVer",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UpgradeMaxVer, currentInstallerMSI.UpgradeMaxVer, "UpgradeMaxVer",
				true, false);
			
			SameAllRes &= CmpInstallerPropertyStrings(MSIProperties, currentInstallerMSI.MSIProperties, "Properties",
				false, false);

			SameAllRes &= CmpInstallerPropertyStrings(UTUpgradeCodes, currentInstallerMSI.UTUpgradeCodes, "UTUpgradeCodes",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(UTVerMins, currentInstallerMSI.UTVerMins, "UTVerMins",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UTVerMaxs, currentInstallerMSI.UTVerMaxs, "UTVerMaxs",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UTLanguages, currentInstallerMSI.UTLanguages, "UTLanguages",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(UTAttributes, currentInstallerMSI.UTAttributes, "UTAttributes",
				true, false);
			SameAllRes &= CmpInstallerPropertyStrings(MediaUpgradeCode, currentInstallerMSI.MediaUpgradeCode, MSI_UPGRADE_KEYCOLUMN,
				false, false);// can be different than UTUpgradeCode when multiple rows exist in Upgrade Table.
			SameAllRes &= CmpInstallerPropertyStrings(MediaProductCode, currentInstallerMSI.MediaProductCode, "ProductCode",
				false, false);// can be different than UTUpgradeCode when multiple rows exist in Upgrade Table.
			SameAllRes &= CmpInstallerPropertyStrings(CmdLinePlugInArgs, currentInstallerMSI.CmdLinePlugInArgs, "CmdLinePlugInArgs",
				false, false);
			SameAllRes &= CmpInstallerPropertyFilespecs(SourceFolder, currentInstallerMSI.SourceFolder, "SourceFolder",
				true, true);
			SameAllRes &= CmpInstallerPropertyStrings(UpgradeTargetVersion, currentInstallerMSI.UpgradeTargetVersion, "UpgradeTargetVersion",
				true, false);

			SameAllRes &= CmpInstallerPropertyStrings(Conflicts, currentInstallerMSI.Conflicts, "Conflicts",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(AltOldIDs, currentInstallerMSI.AltOldIDs, "AltOldIDs",
				false, false);
			SameAllRes &= CmpInstallerPropertyStrings(SetupOnlyArgs, currentInstallerMSI.SetupOnlyArgs, "SetupOnlyArgs",
				false, false);
			SameAllRes &= CmpInstallerPropertyBools(IsKeyProduct, currentInstallerMSI.IsKeyProduct, "IsKeyProduct");
			SameAllRes &= CmpInstallerPropertyBools(ForceNonMSISetup, currentInstallerMSI.ForceNonMSISetup, "ForceNonMSISetup");
			SameAllRes &= CmpInstallerPropertyStrings(ExitCodeOK.ToString(), currentInstallerMSI.ExitCodeOK.ToString(), "ExitCodeOK",
				true, true);
			SameAllRes &= CmpInstallerPropertyStrings(OSBitsInformation.ToString(), currentInstallerMSI.OSBitsInformation.ToString(), "OSBitInfo",
				true, true);

			// The generic message is built once and reused for the status, type and priority
			// mismatches.
			StringBuilder GenericErrorStr = new StringBuilder(GetCmpInstallerPropsErrorString());

			if(InstallCompleteStatus != currentInstallerMSI.InstallCompleteStatus)
			{
				CExceptionHandler.CaptureParamError(AppExceptionsNS.CaptureParamErrType.CBadRequiredParamException,
					GenericErrorStr.ToString(),
					InstallCompleteStatus.ToString(), "InstallCompleteStatus", currentInstallerMSI.InstallCompleteStatus.ToString());
				SameAllRes = false;
			}

			if (this.ProductType != currentInstallerMSI.ProductType)
			{
				CExceptionHandler.CaptureParamError(AppExceptionsNS.CaptureParamErrType.CBadRequiredParamException,
					GenericErrorStr.ToString(),
					ProductType.ToString(), "Type", currentInstallerMSI.ProductType.ToString());
				SameAllRes = false;
			}

			if (this.PriorityOrder != currentInstallerMSI.PriorityOrder)
			{
				CExceptionHandler.CaptureParamError(AppExceptionsNS.CaptureParamErrType.CBadRequiredParamException,
					GenericErrorStr.ToString(),
					PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture), "PriorityOrder", currentInstallerMSI.PriorityOrder.ToString(Thread.CurrentThread.CurrentCulture));
				SameAllRes = false;
			}

			// When the child counts differ, the children are not compared at all and false is
			// returned at once.
			if (ChildInstallers.Count != currentInstallerMSI.ChildInstallers.Count)
			{
				GenericErrorStr.AppendLine();
				GenericErrorStr.Append(CLocalStr.GetRCStr("CNORMALINSTALLER_MEDIACMP_NUMCHILDREN_BADMATCH"));
				CExceptionHandler.CaptureParamError(AppExceptionsNS.CaptureParamErrType.CBadRequiredParamException,
				GenericErrorStr.ToString(),
				ChildInstallers.Count.ToString(Thread.CurrentThread.CurrentCulture), "Child installers count", currentInstallerMSI.ChildInstallers.Count.ToString(Thread.CurrentThread.CurrentCulture));
				SameAllRes = false;

				return SameAllRes;
			}

			// Now compare the nested children:
			for (int i = 0; i < ChildInstallers.Count; i++)
			{
				object CNormalInstallerMSINestedObj = currentInstallerMSI.ChildInstallers[i];
				SameAllRes &= ChildInstallers[i].CompareAllProperties(ref CNormalInstallerMSINestedObj);
			}

			return SameAllRes;
		}
		#endregion

		#region IClonable_Members
		public object Clone()
		{
			// The new instance is built from the same filespecs, which re-runs the whole parsing
			// against the files and the installed products. The listed properties are then
			// overwritten with this instance's values, so the copy reflects this object rather
			// than the files' current state.
			CNormalInstaller CurrInstaller = new CNormalInstaller(InstallerFilespec, InstallerFilespecSetup, TextFilePath);

			CurrInstaller.ForcedUpgrade = this.ForcedUpgrade;
			CurrInstaller.Hidden = this.Hidden;
			CurrInstaller.Ignore = this.Ignore;
			CurrInstaller.InstallCMDLine = InstallCMDLine;
			CurrInstaller.SrcInstallCMDLine = this.SrcInstallCMDLine;
			CurrInstaller.InstalledProductVersion = this.InstalledProductVersion;
			CurrInstaller.IsEligibleInList = this.IsEligibleInList;
			CurrInstaller.IsSelected = this.IsSelected;
			CurrInstaller.IsDrvrChild = this.IsDrvrChild;
			CurrInstaller.MediaProductVersion = this.MediaProductVersion;
			CurrInstaller.MSIProductName = this.MSIProductName;
			CurrInstaller.MSIProperties = this.MSIProperties;
			CurrInstaller.PriorityOrder = this.PriorityOrder;
			CurrInstaller.ProductType = this.ProductType;
			CurrInstaller.RequiresUninstall = this.RequiresUninstall;
			CurrInstaller.UIProductName = this.UIProductName;
			CurrInstaller.UninstallCMDLine = this.UninstallCMDLine;
			CurrInstaller.UpgradeFileToCheckPath = this.UpgradeFileToCheckPath;
			CurrInstaller.UpgradeFileToVerCheckPath = this.UpgradeFileToVerCheckPath;
			CurrInstaller.SrcUpgradeDirCheckID = this.SrcUpgradeDirCheckID;
			CurrInstaller.SrcUpgradeFileToCheck = this.SrcUpgradeFileToCheck;
			CurrInstaller.SrcUpgradeFileToVerCheck = this.SrcUpgradeFileToVerCheck;
			CurrInstaller.SrcUpgradeFileExistsCheckPathID = this.SrcUpgradeFileExistsCheckPathID;
			CurrInstaller.UpgradeMaxVer = this.UpgradeMaxVer;
			CurrInstaller.UpgradeMinVer = this.UpgradeMinVer;
			CurrInstaller.WaitWinClass = this.WaitWinClass;
			CurrInstaller.WaitWinName = this.WaitWinName;
			CurrInstaller.UTUpgradeCodes = this.UTUpgradeCodes;
			CurrInstaller.UTVerMins = this.UTVerMins;
			CurrInstaller.UTVerMaxs = this.UTVerMaxs;
			CurrInstaller.UTLanguages = this.UTLanguages;
			CurrInstaller.UTAttributes = this.UTAttributes;
			CurrInstaller.MediaUpgradeCode = this.MediaUpgradeCode;
			CurrInstaller.MediaProductCode = this.MediaProductCode;
			CurrInstaller.IsInstalled = this.IsInstalled;
			CurrInstaller.RemoveOnly = this.RemoveOnly;
			// RunInstallerBehavior is assigned, not cloned.
			CurrInstaller.RunInstallerBehavior = this.RunInstallerBehavior;
			CurrInstaller.CmdLinePlugInArgs = this.CmdLinePlugInArgs;
			CurrInstaller.SourceFolder = this.SourceFolder;
			CurrInstaller.UpgradeTargetVersion = this.UpgradeTargetVersion;
			CurrInstaller.Conflicts = this.Conflicts;
			CurrInstaller.AltOldIDs = this.AltOldIDs;
			CurrInstaller.SetupOnlyArgs = this.SetupOnlyArgs;
			CurrInstaller.IsKeyProduct = this.IsKeyProduct;
			CurrInstaller.ForceNonMSISetup = this.ForceNonMSISetup;
			CurrInstaller.ExitCodeOK = this.ExitCodeOK;
			CurrInstaller.OSBitsInformation = this.OSBitsInformation;

			foreach (CNormalInstaller NestedInstaller in ChildInstallers)
			{
				// Each child is cloned through this same method, so the copy's tree holds new
				// child instances.
				CurrInstaller.ChildInstallers.Add(NestedInstaller.Clone());
			}

			return CurrInstaller;
		}
		#endregion

		#region IComparable_Members
		public int CompareTo(object obj)
		{
			// Orders installers by UIProductName, ignoring case, with the invariant culture. A
			// null argument or one that is not a CNormalInstaller raises an exception, which is
			// wrapped in an ArgumentException with a localised message.
			try
			{
				CNormalInstaller rhs = (CNormalInstaller)obj;
				return String.Compare(this.UIProductName, rhs.UIProductName, true, CultureInfo.InvariantCulture);
			}
			catch (Exception XcptNotUsed)
			{
				throw new ArgumentException(CLocalStr.GetRCStr("CNORMALINSTALLER_EXCP_ICOMPARABLE"), XcptNotUsed);
			}
		}
		#endregion
	}
}
