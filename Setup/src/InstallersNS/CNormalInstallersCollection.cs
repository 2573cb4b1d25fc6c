/*
 * Holds nested sets of product installers and patch installers for a setup program, runs them in
 * priority order, and removes entries that cannot apply on this machine.
 * CNormalInstallersCollection and CPatchInstallersCollection each walk their own List and recurse
 * into each item's ChildInstallers, so most queries and updates cover a whole tree. A run first
 * calls SetMaxPriorityOrder to find the highest priority, then visits priorities 0 up to it,
 * raising progress-bar and cursor events and recording successes on the shared BackWindow. Patches
 * later read those records to decide whether their target exists. Patch pruning looks for each
 * patch's target on the PC, among the normal installers, or as the result of an earlier patch in
 * the same chain, and CConflictingInstallersCollection reuses the normal collection unchanged.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;     //StringBuilder
using System.Windows.Forms;
using System.Security.Permissions;

using GlobalConstantsNS;
using LocalStrNS;
using BackgroundWinNS;
using GeneralUtilsNS;
using StatusProgressBarNS;
using SetupInitNS;

using System.Threading;

namespace InstallersNS
{
    #region CNormalInstallersCollection class
/// <summary>
/// Typed collection of CNormalInstaller items; the indexer and Add enforce the element type, and
/// operations over the whole tree recurse through each installer's ChildInstallers, which expose
/// the same operations.
/// </summary>
public class CNormalInstallersCollection : CBaseInstallersCollection, ICloneable, IInstallerCollectionOSBitnessFilter
{
    /// <summary>
    /// Highest PriorityOrder among this collection's top-level items, set by SetMaxPriorityOrder;
    /// -1 means none, so the run loop makes zero passes. It is recomputed at the start of every run
    /// because items can be added or removed after the last calculation.
    /// </summary>
    private int m_MaxPriorityOrder = -1;

    #region Constructor

    public CNormalInstallersCollection()
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Hides the base indexer to return the typed item; the cast throws InvalidCastException if
    /// List holds something that is not a CNormalInstaller.
    /// </summary>
    public new CNormalInstaller this[int index]
    {
        get {return (CNormalInstaller)List[index];}
    }

    #endregion
     
    #region Private methods

    /// <summary>
    /// Runs selected installers one priority level at a time: the outer loop covers levels 0 to
    /// m_MaxPriorityOrder and the inner loop scans the whole list, so installers with equal
    /// priority run in list order. Example: priorities {1,0,1} run item 2 first, then items 1 and
    /// 3. An item with a negative PriorityOrder never matches a level and so never runs.
    /// </summary>
    private CGlobalConsts.InstallationCompleteStatus RunAllNormalInstallers(bool UpdateStatusBar)
    {
        // Starts as Success, so an empty list or one with no eligible item reports Success; only
        // UserCancelled or ErrorAbort can replace it.
        CGlobalConsts.InstallationCompleteStatus RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
        CGlobalConsts.InstallationCompleteStatus AtomicVal = CGlobalConsts.InstallationCompleteStatus.NotStarted;
        // Localized label passed to GetFormattedSPBUpdateStr for every progress step, including
        // the closing one.
        string AtomicValStr = CLocalStr.GetRCStr("CNORMALINSTALLERSCOLLECTION_INSTALLING_PRODUCT");

        // Initialize the status bar
        if (UpdateStatusBar)
        {
            SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
            // With three pending installers the arguments are 0, 4 and 1, leaving one slot for the
            // closing step after the loop.
            SendStatusProgressBarSetupEvent(new CStatusProgressBarSetupEventArgs(0, BackWindow.TotalPendingInstallers + 1, 1));   // Add 1 extra for "setup complete" step
        }

        // These track the last product run and the bar index before it was advanced, so the
        // closing step after the loop can repeat that last label.
        string DisplayProductName = string.Empty;
        int SaveCurrentInstallerIdx = 0;

        for (int i = 0; i <= m_MaxPriorityOrder; i++)
        {
            foreach (CNormalInstaller InstallerScan in List)
            {
                // Eligible only if selected, at the current priority, and not already recorded as
                // successful on BackWindow, so a product code that succeeded earlier is not run
                // again.
                if (InstallerScan.PriorityOrder == i && InstallerScan.IsSelected
                    && !BackWindow.SafeProductCodeIsInSuccessfulCollection(InstallerScan.MediaProductCode))
                {
                    DisplayProductName = InstallerScan.UIProductName;

                    // Saved before the increment below.
                    SaveCurrentInstallerIdx = BackWindow.CurrentInstallerIdx;

                    if (UpdateStatusBar)
                    {
                        // The step label uses the index before this installer runs, so the first
                        // installer shows BackWindow.CurrentInstallerIdx as it stood on entry.
                        SendStatusProgressBarPerformStepEvent(
                            new CStatusProgressBarPerformStepEventArgs(GetFormattedSPBUpdateStr(AtomicValStr, DisplayProductName, BackWindow.CurrentInstallerIdx)));
                    }

                    // Raised before every launch, whether or not the status bar is updated.
                    SendSetBackWinFocusEvent(new CSendSetBackWinFocusEventArgs());

                    // Blocking call; the outcome is stored on the installer and also evaluated
                    // below.
                    AtomicVal = InstallerScan.PerformRunInstallProcess();
                    InstallerScan.InstallCompleteStatus = AtomicVal;

                    if (UpdateStatusBar)
                    {
                        // Child runs pass false, so only top-level runs advance the shared index
                        // and nested installers do not count toward the bar.
                        BackWindow.CurrentInstallerIdx++;
                    }

                    // These outcomes are not fatal: the scan goes on to the next installer, and
                    // the product code is not recorded as successful.
                    if( (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UnableToStart)
                        || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserContinue)
                        || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext))
                    {
                        RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                    }
                    else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                    {
                        // Recorded before the children run, so later eligibility checks against
                        // the successful collection already see this product.
                        BackWindow.SafeAddProductCodeToSuccessfulCollection(InstallerScan.MediaProductCode);

                        RetValue = CGlobalConsts.InstallationCompleteStatus.Success;

                        // Children run only after their parent succeeded, without status-bar
                        // updates; their combined result decides whether this collection
                        // continues.
                        AtomicVal = InstallerScan.ChildInstallers.RunAllInstallersInCollection(false);

                        // Any non-fatal child result keeps the run going.
                        if ((AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                            || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UnableToStart)
                            || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserContinue)
                            || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext))
                        {
                            RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                        }
                        else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                        {
                            RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                        }
                        else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserCancelled)
                        {
                            RetValue = CGlobalConsts.InstallationCompleteStatus.UserCancelled;
                            // This break leaves only the foreach; the check after the foreach then
                            // ends the priority loop as well.
                            break;
                        }
                        else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorAbort)
                        {
                            RetValue = CGlobalConsts.InstallationCompleteStatus.ErrorAbort;
                            break;
                        }
                    }
                    else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserCancelled)
                    {
                        RetValue = CGlobalConsts.InstallationCompleteStatus.UserCancelled;
                        // Same two-level exit as for a failed child run.
                        break;
                    }
                    else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorAbort)
                    {
                        RetValue = CGlobalConsts.InstallationCompleteStatus.ErrorAbort;
                        break;
                    }
                } // if we need to install
            } // foreach

            // Stops higher priorities once a cancel or abort was recorded; at this point RetValue
            // can only be Success, UserCancelled or ErrorAbort.
            if (RetValue != CGlobalConsts.InstallationCompleteStatus.Success) break;
        } // for

        // Just for visual effect
        if (UpdateStatusBar && BackWindow.TotalPendingInstallers > 0)
        {
            // The closing step repeats the last installer's label with its saved index and fills
            // the extra slot reserved at setup; it is skipped when nothing was pending.
            SendStatusProgressBarPerformStepEvent(
                new CStatusProgressBarPerformStepEventArgs(GetFormattedSPBUpdateStr(AtomicValStr, DisplayProductName, SaveCurrentInstallerIdx)));

            // Blocks the calling thread for DEF_COMPLETE_DELAY milliseconds before the bar is
            // reset to the ready text.
            System.Threading.Thread.Sleep(DEF_COMPLETE_DELAY);

            SendStatusProgressBarResetReadyEvent(
                new CStatusProgressBarResetReadyEventArgs(CLocalStr.GetRCStr("CBACKGROUNDWIN_SB_READY")));
        }

        return RetValue;
    } // private CGlobalConsts.InstallationCompleteStatus RunAllNormalInstallers(bool UpdateStatusBar)

    #endregion

    #region Public methods

    /// <summary>
    /// Sets IsInstalled on each installer, at any depth, whose MediaProductCode matches
    /// SearchProductCode ignoring case, using CGenUtils.ProductIsInstalled on the searched code.
    /// Installers that do not match keep their value. Children are searched under every item,
    /// matched or not.
    /// </summary>
    public void UpdateInstallerIsInstalled(string SearchProductCode)
    {
        foreach(CNormalInstaller Installer in List)
        {
            if( string.Compare(Installer.MediaProductCode, SearchProductCode, true, CultureInfo.InvariantCulture) == 0 )
            {
                if( CGenUtils.ProductIsInstalled(SearchProductCode) )
                {
                    Installer.IsInstalled = true;
                }
                else
                {
                    Installer.IsInstalled = false;
                }
            }
            
            Installer.ChildInstallers.UpdateInstallerIsInstalled(SearchProductCode);
        } // foreach
    } // public void UpdateInstallerIsInstalled(string SearchProductCode)

    /// <summary>
    /// Appends extra command-line arguments to each matching installer in the tree. All three keys
    /// must match: product code ignoring case, and the UI and MSI product names exactly. Any null
    /// or empty argument makes the call do nothing.
    /// </summary>
    public void UpdatePlugInArgs(string SchProductCode, string SrchUIProdName, string SrchMSIProduName, string CmdPlugInArgs)
    {
        if( (string.IsNullOrEmpty(SchProductCode)) 
            || (string.IsNullOrEmpty(SrchUIProdName)) 
            || (string.IsNullOrEmpty(SrchMSIProduName)) 
            || (string.IsNullOrEmpty(CmdPlugInArgs)) )
        {
            return;
        }

        StringBuilder WorkingString;

        foreach (CNormalInstaller Installer in List)
        {
            if (   string.Compare(SchProductCode, Installer.MediaProductCode, true, CultureInfo.InvariantCulture) == 0 
                && string.Compare(SrchUIProdName, Installer.UIProductName, false, CultureInfo.InvariantCulture) == 0
                && string.Compare(SrchMSIProduName, Installer.MSIProductName, false, CultureInfo.InvariantCulture) == 0)
            {
                // Trimming both parts and the result leaves a single space between them; e.g.
                // existing "A=1 " plus " B=2" gives "A=1 B=2", and an empty existing value gives
                // just "B=2".
                WorkingString = new StringBuilder(Installer.CmdLinePlugInArgs.Trim());
                WorkingString.Append(" ");
                WorkingString.Append(CmdPlugInArgs.Trim());

                Installer.CmdLinePlugInArgs = WorkingString.ToString().Trim();
            }

            // Recursion happens for every item, so a match and its descendants can all receive the
            // arguments.
            Installer.ChildInstallers.UpdatePlugInArgs(SchProductCode, SrchUIProdName, SrchMSIProduName, CmdPlugInArgs);
        } // foreach
    } // public void UpdatePlugInArgs(string MediaProductName, CmdPlugInArgs)

    /// <summary>
    /// Depth-first search for the installer whose MediaProductCode equals the patch's
    /// TargetProductCode, ignoring case. Each item is tested before its children, and the first hit
    /// anywhere wins. Returns null when nothing matches; the ref parameter is only read.
    /// </summary>
    public CNormalInstaller GetPatchTargetFromCollection(ref CPatchInstaller CurrPatch)
    {
        CNormalInstaller RetVal = null;

        foreach (CNormalInstaller Installer in List)
        {
            if (string.Compare(Installer.MediaProductCode, CurrPatch.TargetProductCode, true, CultureInfo.InvariantCulture) == 0)
            {
                RetVal = Installer;
                break;
            }
            else
            {
                // Only reached when this item did not match; a non-null result from the children
                // ends the scan.
                RetVal = Installer.ChildInstallers.GetPatchTargetFromCollection(ref CurrPatch);
                if (RetVal != null) break;
            }
        } // foreach

        return RetVal;
    } // public CNormalInstaller GetPatchTargetFromCollection(ref CPatchInstaller CurrPatch)

    /// <summary>
    /// Removes the given object from List; RemoveIneligibleInstallers calls this only after its
    /// enumeration has finished.
    /// </summary>
    public void Remove(CNormalInstaller Installer)
    {
        this.List.Remove(Installer);
    }

    /// <summary>
    /// Keeps only top-level installers of the given product type; children are not filtered.
    /// Matches are collected first and removed in a second pass, so List is never changed while it
    /// is being enumerated.
    /// </summary>
    public void RemoveIneligibleInstallers(CGlobalConsts.RepresentedProductType ProductTypeToKeep)
    {
        ArrayList RemoveList = new System.Collections.ArrayList();

        foreach (CNormalInstaller Installer in this.List)
        {
            if (Installer.ProductType != ProductTypeToKeep)
            {
                RemoveList.Add(Installer);
            }
        }

        foreach (CNormalInstaller RemoveItem in RemoveList)
        {
            this.Remove(RemoveItem);
        }
    }

    /// <summary>
    /// Returns true if a selected installer anywhere in the tree matches all three keys: product
    /// code ignoring case, and both names exactly. Subtrees under unselected installers are not
    /// searched, so a selected child of an unselected parent is not found. Null or empty keys
    /// return false.
    /// </summary>
    public bool IsInstallerSelectedAnywhere(string SchProductCode, string SrchUIProdName, string SrchMSIProduName)
    {
        bool RetVal = false;

        if ((string.IsNullOrEmpty(SchProductCode))
            || (string.IsNullOrEmpty(SrchUIProdName))
            || (string.IsNullOrEmpty(SrchMSIProduName)))
        {
            return RetVal;
        }

        foreach (CNormalInstaller Installer in List)
        {
            if (Installer.IsSelected)
            {
                if (string.Compare(SchProductCode, Installer.MediaProductCode, true, CultureInfo.InvariantCulture) == 0
                    && string.Compare(SrchUIProdName, Installer.UIProductName, false, CultureInfo.InvariantCulture) == 0
                    && string.Compare(SrchMSIProduName, Installer.MSIProductName, false, CultureInfo.InvariantCulture) == 0)
                {
                    RetVal = true;
                    break;
                }

                // Only reached for a selected item that did not match; RetVal can be overwritten
                // here because the loop exits as soon as it is true.
                RetVal = Installer.ChildInstallers.IsInstallerSelectedAnywhere(SchProductCode, SrchUIProdName, SrchMSIProduName);
                if (RetVal == true) break;
            }
        }

        return RetVal;
    }

    /// <summary>
    /// Searches only the top level, comparing MSIProductName case-sensitively, and returns the
    /// first match or null.
    /// </summary>
    public CNormalInstaller GetTopLevelInstallerByMSIProductName(string MSIProductName)
    {
        CNormalInstaller RetVal = null;

        foreach (CNormalInstaller Installer in List)
        {
            if (string.Compare(MSIProductName, Installer.MSIProductName, false, CultureInfo.InvariantCulture) == 0)
            {
                RetVal = Installer;
                break;
            }
        }

        return RetVal;
    }

    /// <summary>
    /// True only when the list is non-empty and every top-level item is hidden; an empty collection
    /// returns false because RetVal starts from the count test. Children are not examined.
    /// </summary>
    public bool AllTopLevelInstallersHidden()
    {
        bool RetVal = List.Count > 0;

        foreach (CNormalInstaller Installer in List)
        {
            if (!Installer.Hidden)
            {
                RetVal = false;
            }
        }

        return RetVal;
    }

    /// <summary>
    /// Re-queries the installed state of every installer at every depth using its own
    /// MediaProductCode, whereas UpdateInstallerIsInstalled targets one code.
    /// </summary>
    public void RefreshAllIsInstalled()
    {
        foreach (CNormalInstaller Installer in List)
        {
            Installer.IsInstalled = CGenUtils.ProductIsInstalled(Installer.MediaProductCode);
            
            Installer.ChildInstallers.RefreshAllIsInstalled();
        }
    }

    /// <summary>
    /// Appends an element named by XMLTAG_COLLECTION, upper-cased with the current thread's
    /// culture, whose name attribute is fixed to this class name. Each top-level installer writes
    /// its own content inside it, and SelectedOnly is passed to each installer unchanged. The
    /// builder is only appended to, never cleared.
    /// </summary>
    public void LogAllInstallersInCollection(ref System.Text.StringBuilder AllData, bool SelectedOnly)
    {
        AllData.Append("<");
        AllData.Append(XMLTAG_COLLECTION.ToUpper(Thread.CurrentThread.CurrentCulture));
        AllData.Append(" " + XMLATTRIB_NAME.ToUpper(Thread.CurrentThread.CurrentCulture) + @"=""" + @"CNormalInstallersCollection" + @""">");

        foreach (CNormalInstaller Installer in List)
        {
            Installer.GetLogInstallerInfo(ref AllData, SelectedOnly);
        }

        AllData.Append("</");
        AllData.Append(XMLTAG_COLLECTION.ToUpper(Thread.CurrentThread.CurrentCulture));
        AllData.Append(">");
    }

    /// <summary>
    /// Gives every installer at every depth the same selection state.
    /// </summary>
    public void SetAllInstallersSelected(bool Status)
    {
        foreach (CNormalInstaller Installer in List)
        {
            Installer.IsSelected = Status;

            Installer.ChildInstallers.SetAllInstallersSelected(Status);
        }
    }

    /// <summary>
    /// Accepts any object but throws InvalidOperationException with a localized message for
    /// anything that is not a CNormalInstaller; null also fails the type test and throws.
    /// </summary>
    public void Add(object Installer)
    {
        if ( !(Installer is CNormalInstaller) )
        {
            throw new InvalidOperationException(CLocalStr.GetRCStr("CNORMALINSTALLERSCOLLECTION_EXCP_CANNOT_ADD"));
        }
        else
        {
            List.Add(Installer);
        }
    }

    /// <summary>
    /// Public entry point for a run: shows the wait cursor, recomputes priorities for this level
    /// and all descendants, runs, then restores the default cursor. Child collections are run
    /// through this same method, so each nested run recomputes its own maximum and sends its own
    /// cursor events.
    /// </summary>
    public CGlobalConsts.InstallationCompleteStatus RunAllInstallersInCollection(bool UpdateStatusBar)
    {
        CGlobalConsts.InstallationCompleteStatus RetVal = CGlobalConsts.InstallationCompleteStatus.NotStarted;

        SendSetCursorEvent(new CSendSetCursorEventArgs(Cursors.WaitCursor));

        // Must come before the run, which iterates priorities only up to the stored maximum.
        SetMaxPriorityOrder();

        RetVal = RunAllNormalInstallers(UpdateStatusBar);

        SendSetCursorEvent(new CSendSetCursorEventArgs(Cursors.Default));

        return RetVal;
    }

    /// <summary>
    /// Counts selected top-level items and, with IncludeChildren, adds every selected descendant
    /// whether or not its parent is selected. Example: two top-level items, only the first
    /// selected, each with one selected child: true gives 3, false gives 1.
    /// </summary>
    public int GetTotalNumSelectedInstallers(bool IncludeChildren)
    {
        int RetVal = 0;

        foreach (CNormalInstaller installer in List)
        {
            if (installer.IsSelected)
            {
                RetVal += 1;
            }

            if (IncludeChildren)
            {
                // The parameterless overload always includes children, so the recursion counts the
                // full subtree.
                RetVal += installer.ChildInstallers.GetTotalNumSelectedInstallers();
            }
        } // foreach

        return RetVal;
    } // public int GetTotalNumSelectedInstallers(bool IncludeChildren)

    public int GetTotalNumSelectedInstallers()
    {
        return GetTotalNumSelectedInstallers(true);
    }

    /// <summary>
    /// Resets to -1 and keeps the largest PriorityOrder found; with priorities {2,0,1} it ends at
    /// 2, so the run loop visits 0, 1 and 2. Priorities below zero never raise it. Each child
    /// collection computes its own value recursively.
    /// </summary>
    public void SetMaxPriorityOrder()
    {
        m_MaxPriorityOrder = -1;

        foreach (CNormalInstaller Installer in List)
        {
            if (Installer.PriorityOrder >= m_MaxPriorityOrder)
            {
                m_MaxPriorityOrder = Installer.PriorityOrder;
            }

            Installer.ChildInstallers.SetMaxPriorityOrder();
        }
    } // public void SetMaxPriorityOrder()

    /// <summary>
    /// Creates a new collection, sets it up through FinalConstruction with the owner from
    /// CBackgroundWin.GetThisAsOwner, and fills it in order with each item's Clone result. Items
    /// are added through List directly, bypassing the type check in Add.
    /// </summary>
    public object Clone()
    {
        CNormalInstallersCollection CloneCollection = new CNormalInstallersCollection();
        CloneCollection.FinalConstruction((CBackgroundWin)CBackgroundWin.GetThisAsOwner());

        foreach (CNormalInstaller Installer in this.List)
        {
            object Clone = Installer.Clone();
            CloneCollection.List.Add(Clone);
        }

        return CloneCollection;
    }

    /// <summary>
    /// Drops top-level installers that require the other bitness: on a 64-bit OS those needing
    /// 32-bit, on a 32-bit OS those needing 64-bit; any other OSBitsInformation value is kept. The
    /// OS is queried once per call, and children are filtered only under installers that stay.
    /// </summary>
    public void RemoveOSBitsIneligibleInstallers()
    {
        ArrayList RemoveList = new System.Collections.ArrayList();
        bool is64BitOS = CGenUtils.Is64BitOperatingSystem();

        foreach (CNormalInstaller Installer in this.List)
        {
            if (((is64BitOS == true) && (Installer.OSBitsInformation == OSBitsInfo.Requires32Bit))
                || ((is64BitOS == false) && (Installer.OSBitsInformation == OSBitsInfo.Requires64Bit)) )
            {
                RemoveList.Add(Installer);
            }
        }

        // Remove any installers from this collection that aren't eligible to run on this operating system
        foreach (CNormalInstaller RemoveItem in RemoveList)
        {
            this.List.Remove(RemoveItem);
        }

        // Now remove any installers in any children collection that aren't eligible to run on this operating system
        foreach (CNormalInstaller Installer in this.List)
        {
            Installer.ChildInstallers.RemoveOSBitsIneligibleInstallers();
        }
    }

    #endregion
} // public class CNormalInstallersCollection : CBaseInstallersCollection
    #endregion //CNormalInstallersCollection class

    #region CPatchInstallersCollection class
    /// <summary>
    /// Typed collection of CPatchInstaller items with the same run, selection, counting, cloning
    /// and bitness operations as the normal collection, plus pruning of patches whose target
    /// version cannot be reached.
    /// </summary>
    public class CPatchInstallersCollection : CBaseInstallersCollection, ICloneable, IInstallerCollectionOSBitnessFilter
    {
        #region Fields

        /// <summary>
        /// Static, so one flag is shared by every instance. Once a patch in the current chain finds
        /// no predecessor in the patch list, later patches in that chain no longer accept a
        /// predecessor from the list. RemoveIneligiblePatches resets it for each chain, and
        /// FindPatchTargetInPatchesList sets it.
        /// </summary>
        private static bool m_PreviousPatchTargetRemoved = false;
        /// <summary>
        /// Same role as in the normal collection: highest top-level PriorityOrder, or -1 when
        /// empty.
        /// </summary>
        private int m_MaxPriorityOrder = -1;

        #endregion

        #region Constructors

        public CPatchInstallersCollection()
        {
        }
        #endregion //default constructor


        #region Public properties

        public new CPatchInstaller this[int index]
        {
            get {return (CPatchInstaller)List[index];}
        }
        #endregion

        #region Public Methods
        public void RemoveIneligiblePatches()
        {
            // This method works by maintaining a list of patches, representing a patch chain.
            // The default is to upgrade 1 "minor version move", which for example could be 1.0 to 1.0.5 or
            // 1.0.5 to 1.2.1.0, but the path could be 1.0 to 1.1 to 1.1.5, which is what's represented
            // here by the chain.
            // When an ineligible patch is removed, all patches for that product are removed from the list too.

            ArrayList RemoveListForTargetProduct = new System.Collections.ArrayList();
            // Despite its name, this collects the patches that are kept, and those replace the
            // list contents at the end.
            ArrayList RemoveList = new System.Collections.ArrayList();

            CPatchInstaller SrchPatchTemplate;
            ArrayList SearchPatchList;
            CPatchInstaller SrchPatch;

            // Find all patches for a specific target product and MSI ProductName
            if (List.Count > 0)
            {
                // Grouping works on runs of neighbouring items only: neighbours with equal
                // TargetProductCode and MSIProductName, both compared ignoring case, form one
                // chain. The same pair appearing again after a different one starts a new chain.
                SrchPatchTemplate = (CPatchInstaller)(this[0].Clone());
                for (int i = 0; i < List.Count; i++)
                {
                    SearchPatchList = new ArrayList();
                    for (int j = i; j < List.Count; j++)
                    {
                        // Chains are built from clones, not from the objects held in List.
                        SrchPatch = (CPatchInstaller)(this[j].Clone());
                        if (string.Compare(SrchPatchTemplate.TargetProductCode, SrchPatch.TargetProductCode, true, CultureInfo.InvariantCulture) == 0
                            && string.Compare(SrchPatchTemplate.MSIProductName, SrchPatch.MSIProductName, true, CultureInfo.InvariantCulture) == 0)
                        {
                            // found another matching entry, maintain this subchain
                            SearchPatchList.Add(SrchPatch.Clone());
                        }
                        else
                        {
                            // done with this subchain
                            SrchPatchTemplate = SrchPatch;
                            // i advances together with j; on a mismatch it is stepped back one so
                            // the outer i++ lands on the mismatching item, which starts the next
                            // chain. Example with A,A,B: the first pass collects both A items and
                            // leaves i at 1, the outer increment makes it 2, and the second pass
                            // collects B.
                            i--;
                            break;
                        }

                        i++;
                    }

                    // Each chain is a list of clones; all chains are filtered in the loop below.
                    RemoveListForTargetProduct.Add(SearchPatchList);
                }
            }

            // Now iterate through and keep only the eligible patches for each target product and MSI ProductName
            foreach (ArrayList PatchList in RemoveListForTargetProduct)
            {
                // Reset for each chain so that a failure in one product's chain does not affect
                // the next.
                m_PreviousPatchTargetRemoved = false;
                foreach (CPatchInstaller CurrPatch in PatchList)
                {
                    // Kept when the target is found on the PC, among the normal installers, or as
                    // another patch's result. Example: chain 1.0 to 1.1, then 1.1 to 1.2, with the
                    // product neither installed nor among the normal installers. The first patch
                    // finds no predecessor and sets the flag, so the second is also dropped even
                    // though the first patch's UpdatedVersion matches.
                    if (LocatePatchTarget(CurrPatch) != PatchTargetLocation.NotFound)
                    {
                        RemoveList.Add(CurrPatch.Clone());
                    }
                }
            }

            // Rebuild the main list from the eligible patches
            this.Clear();
            foreach (CPatchInstaller CurrPatch in RemoveList)
            {
                this.Add(CurrPatch.Clone());
            }
        }   // public void RemoveIneligiblePatches()

        public void Remove(CPatchInstaller Installer)
        {
            this.List.Remove(Installer);
        }
        #endregion

        /// <summary>
        /// Returns TargetPC only when the target product is installed and its installed version,
        /// after CGenUtils.FormatProductVersionStr formats it, equals TargetVersion ignoring case.
        /// A different installed version, or a "ProductNotInstalled" or empty answer from either
        /// lookup, gives NotFound.
        /// </summary>
        private static PatchTargetLocation FindPatchTargetOnPC(CPatchInstaller SrchPatch)
        {
            PatchTargetLocation RetVal = PatchTargetLocation.NotFound;

            // Check to see if the product is installed on the pc and if so,
            // if the version on the pc is exactly the target version for the patch
            string ProductName = InstalledMSIProductsNS.CInstalledMSIProductsCollection.GetInstalledProductName(SrchPatch.TargetProductCode);
            if (string.Compare(ProductName, "ProductNotInstalled", true, CultureInfo.InvariantCulture) != 0 && ProductName.Length > 0)
            {
                string ProductVersion = InstalledMSIProductsNS.CInstalledMSIProductsCollection.GetInstalledProductVersion(SrchPatch.TargetProductCode);
                if (string.Compare(ProductVersion, "ProductNotInstalled", true, CultureInfo.InvariantCulture) != 0 && ProductVersion.Length > 0)
                {
                    CGenUtils.FormatProductVersionStr(ref ProductVersion);
                    if (string.Compare(SrchPatch.TargetVersion, ProductVersion, true, CultureInfo.InvariantCulture) == 0)
                    {
                        RetVal = PatchTargetLocation.TargetPC;
                    }
                }
            }

            return RetVal;
        }   // private static PatchTargetLocation FindPatchTargetOnPC(CPatchInstaller SrchPatch)

        #region Private methods

        /// <summary>
        /// Tries the three places in a fixed order and returns the first hit. The patch-list
        /// search, and with it any change to m_PreviousPatchTargetRemoved, runs only when both the
        /// PC and the normal installers miss.
        /// </summary>
        private PatchTargetLocation LocatePatchTarget(CPatchInstaller CurrPatch)
        {
            PatchTargetLocation RetVal = PatchTargetLocation.NotFound;

            if (FindPatchTargetOnPC(CurrPatch) == PatchTargetLocation.TargetPC)
            {
                RetVal = PatchTargetLocation.TargetPC;
            }
            else if (FindPatchTargetInInstallersList(CurrPatch) == PatchTargetLocation.NormalCollection)
            {
                RetVal = PatchTargetLocation.NormalCollection;
            }
            else if (FindPatchTargetInPatchesList(CurrPatch) == PatchTargetLocation.PatchCollection)
            {
                RetVal = PatchTargetLocation.PatchCollection;
            }

            return RetVal;
        }   // private PatchTargetLocation LocatePatchTarget(CPatchInstaller CurrPatch)

        /// <summary>
        /// Scans only the top-level entries of BackWindow.AllNormalInstallersCollection for one
        /// whose MediaProductCode, MSIProductName and MediaProductVersion match the patch's target
        /// code, MSI name and TargetVersion, all ignoring case. The loop does not stop at a hit,
        /// which does not change the result.
        /// </summary>
        private PatchTargetLocation FindPatchTargetInInstallersList(CPatchInstaller SrchPatch)
        {
            PatchTargetLocation RetVal = PatchTargetLocation.NotFound;

            foreach (CNormalInstaller SrchInstallerItem in BackWindow.AllNormalInstallersCollection)
            {
                if (    
                        string.Compare
                        (
                            SrchPatch.TargetProductCode, 
                            SrchInstallerItem.MediaProductCode, 
                            true, 
                            CultureInfo.InvariantCulture
                        )
                        == 0
                        
                     && 
                         string.Compare
                         (
                            SrchPatch.MSIProductName, 
                            SrchInstallerItem.MSIProductName, 
                            true, 
                            CultureInfo.InvariantCulture
                         )
                         == 0

                     &&
                         string.Compare
                         (
                            SrchPatch.TargetVersion, 
                            SrchInstallerItem.MediaProductVersion, 
                            true, 
                            CultureInfo.InvariantCulture
                         )
                         == 0

                    )
                {
                    RetVal = PatchTargetLocation.NormalCollection;
                }
            }

            return RetVal;
        }   // FindPatchTargetInInstallersList(CPatchInstaller SrchPatch)

        /// <summary>
        /// Looks for another patch of the same product whose UpdatedVersion equals this patch's
        /// TargetVersion, meaning its predecessor in the chain; an item that is the same object as
        /// SrchPatch is skipped. When the flag is already set, a predecessor that is found still
        /// yields NotFound. Every NotFound result sets the flag for the rest of the chain.
        /// </summary>
        private PatchTargetLocation FindPatchTargetInPatchesList(CPatchInstaller SrchPatch)
        {
            PatchTargetLocation RetVal = PatchTargetLocation.NotFound;

            foreach (CPatchInstaller SrchPatchItem in List)
            {
                if (object.ReferenceEquals(SrchPatch, SrchPatchItem)) continue;

                if (    
                        string.Compare
                        (
                            SrchPatch.TargetProductCode, 
                            SrchPatchItem.TargetProductCode, 
                            true, 
                            CultureInfo.InvariantCulture
                        )
                        == 0
                        
                     && 
                         string.Compare
                         (
                            SrchPatch.MSIProductName, 
                            SrchPatchItem.MSIProductName, 
                            true, 
                            CultureInfo.InvariantCulture
                         )
                         == 0

                     &&
                         string.Compare
                         (
                            SrchPatch.TargetVersion, 
                            SrchPatchItem.UpdatedVersion,  // yes here SrchPatchItem is correct
                            true, 
                            CultureInfo.InvariantCulture
                         )
                         == 0

                    )
                {
                    if (m_PreviousPatchTargetRemoved == true)
                    {
                        break;
                    }

                    RetVal = PatchTargetLocation.PatchCollection;
                    break;
                }
            }

            if (RetVal == PatchTargetLocation.NotFound)
            {
                m_PreviousPatchTargetRemoved = true;
            }

            return RetVal;
        }   // FindPatchTargetInPatchesList(CPatchInstaller SrchPatch)

        /// <summary>
        /// Same priority-level run as the normal collection, with two differences: eligibility
        /// comes from IsOKToRunPatch, and a success records a clone of the patch on BackWindow
        /// instead of a product code. An empty list returns Success at once, without any
        /// progress-bar events.
        /// </summary>
        private CGlobalConsts.InstallationCompleteStatus RunAllPatchInstallers(bool UpdateStatusBar)
        {
            CGlobalConsts.InstallationCompleteStatus RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
            CGlobalConsts.InstallationCompleteStatus AtomicVal = CGlobalConsts.InstallationCompleteStatus.NotStarted;
            string AtomicValStr = CLocalStr.GetRCStr("CPATCHINSTALLERSCOLLECTION_INSTALLING_PATCH");

            if (List.Count > 0)
            {
                // Initialize the status bar
                if (UpdateStatusBar)
                {
                    SendStatusProgressBarResetEvent(new CStatusProgressBarResetEventArgs());
                    SendStatusProgressBarSetupEvent(new CStatusProgressBarSetupEventArgs(0, BackWindow.TotalPendingInstallers + 1, 1));   // Add 1 extra for "setup complete" step
                }

                string DisplayProductName = string.Empty;
                int SaveCurrentInstallerIdx = 0;

                for (int i = 0; i <= m_MaxPriorityOrder; i++)
                {
                    foreach (CPatchInstaller InstallerScan in List)
                    {
                        // IsOKToRunPatch is evaluated only when the item's priority comes up,
                        // after lower levels have run, so a target product installed at a lower
                        // priority already counts.
                        if (InstallerScan.PriorityOrder == i && IsOKToRunPatch(InstallerScan))
                        {
                            DisplayProductName = InstallerScan.UIProductName;

                            SaveCurrentInstallerIdx = BackWindow.CurrentInstallerIdx;

                            if (UpdateStatusBar)
                            {
                                SendStatusProgressBarPerformStepEvent(
                                    new CStatusProgressBarPerformStepEventArgs(GetFormattedSPBUpdateStr(AtomicValStr, DisplayProductName, BackWindow.CurrentInstallerIdx)));
                            }

                            SendSetBackWinFocusEvent(new CSendSetBackWinFocusEventArgs());

                            AtomicVal = InstallerScan.PerformRunInstallProcess();
                            InstallerScan.InstallCompleteStatus = AtomicVal;


                            if (UpdateStatusBar)
                            {
                                BackWindow.CurrentInstallerIdx++;
                            }

                            if( (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UnableToStart)
                                || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserContinue)
                                || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext))
                            {
                                RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                            }
                            else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                            {
                                // Recorded before the children run, as the normal collection does
                                // with product codes.
                                BackWindow.SafeAddSuccessfulPatchToCollection((CPatchInstaller)InstallerScan.Clone());

                                RetValue = CGlobalConsts.InstallationCompleteStatus.Success;

                                AtomicVal = InstallerScan.ChildInstallers.RunAllInstallersInCollection(false);

                                if ((AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                                    || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UnableToStart)
                                    || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserContinue)
                                    || (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext))
                                {
                                    RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                                }
                                else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.Success)
                                {
                                    RetValue = CGlobalConsts.InstallationCompleteStatus.Success;
                                }
                                else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserCancelled)
                                {
                                    RetValue = CGlobalConsts.InstallationCompleteStatus.UserCancelled;
                                    // As in the normal collection, this break leaves only the
                                    // inner scan; the check after the foreach ends the priority
                                    // loop.
                                    break;
                                }
                                else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorAbort)
                                {
                                    RetValue = CGlobalConsts.InstallationCompleteStatus.ErrorAbort;
                                    break;
                                }
                            }
                            else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.UserCancelled)
                            {
                                RetValue = CGlobalConsts.InstallationCompleteStatus.UserCancelled;
                                break;
                            }
                            else if (AtomicVal == CGlobalConsts.InstallationCompleteStatus.ErrorAbort)
                            {
                                RetValue = CGlobalConsts.InstallationCompleteStatus.ErrorAbort;
                                break;
                            }
                        } // if we need to install
                    }

                    if (RetValue != CGlobalConsts.InstallationCompleteStatus.Success) break;

                } // for

                // Just for visual effect
                if (UpdateStatusBar && BackWindow.TotalPendingInstallers > 0)
                {
                    SendStatusProgressBarPerformStepEvent(
                        new CStatusProgressBarPerformStepEventArgs(GetFormattedSPBUpdateStr(AtomicValStr, DisplayProductName, SaveCurrentInstallerIdx)));

                    // Blocks the calling thread for DEF_COMPLETE_DELAY milliseconds before the bar
                    // goes back to the ready text.
                    System.Threading.Thread.Sleep(DEF_COMPLETE_DELAY);

                    SendStatusProgressBarResetReadyEvent(
                        new CStatusProgressBarResetReadyEventArgs(CLocalStr.GetRCStr("CBACKGROUNDWIN_SB_READY")));
                }
            } // if

            return RetValue;
        } // private CGlobalConsts.InstallationCompleteStatus RunAllPatchInstallers(bool UpdateStatusBar)

        /// <summary>
        /// Decides whether a patch may run at its priority. On patch-only media with patches
        /// registered on BackWindow, it must be selected and not reported by
        /// SafePatchIsInCollection; with none registered, it runs unconditionally. On other media
        /// with both normal installers and patches registered, it must be selected and its target
        /// must be a successful product, reported by SafePatchIsInCollection, or installed at
        /// exactly TargetVersion. Otherwise it runs unconditionally, whether selected or not.
        /// </summary>
        private bool IsOKToRunPatch(CPatchInstaller CurrPatch)
        {
            bool RetBool = false;

            // Only MediaType is read from the shared setup settings.
            CSetupInit PIClassLocal = CSetupInit.GetInstance();

            // If the setup type is patch either the patch is selected or not (the user can remove them)
            if (PIClassLocal.MediaType == CGlobalConsts.SetupType.PatchOnly)
            {
                if (BackWindow.AllPatchInstallersCollection.Count > 0)
                {
                    if (!BackWindow.SafePatchIsInCollection(CurrPatch) && CurrPatch.IsSelected)
                    {
                        RetBool = true;
                    }
                }
                else
                {
                    RetBool = true;
                }
            }
            // If the setup type is install and patch, the patch must be selected *and* the 
            // patch target code must be in the successful collection
            else
            {
                if (BackWindow.AllNormalInstallersCollection.Count > 0
                    && BackWindow.AllPatchInstallersCollection.Count > 0)
                {
                    if (   (BackWindow.SafeProductCodeIsInSuccessfulCollection(CurrPatch.TargetProductCode)
                            || BackWindow.SafePatchIsInCollection(CurrPatch)
                            || (FindPatchTargetOnPC(CurrPatch) == PatchTargetLocation.TargetPC) )
                        && CurrPatch.IsSelected)
                    {
                        RetBool = true;
                    }
                } // if any install and patch
                else
                {
                    RetBool = true;
                }
            } // else

            return RetBool;
        } // IsOKToRunPatch(CPatchInstaller CurrPatch)

        #endregion

        #region Public methods

        /// <summary>
        /// Same XML wrapper as the normal collection, with the name attribute set to this class
        /// name.
        /// </summary>
        public void LogAllInstallersInCollection(ref System.Text.StringBuilder AllData, bool SelectedOnly)
        {
            AllData.Append("<");
            AllData.Append(XMLTAG_COLLECTION.ToUpper(Thread.CurrentThread.CurrentCulture));
            AllData.Append(" " + XMLATTRIB_NAME.ToUpper(Thread.CurrentThread.CurrentCulture) + @"=""" + @"CPatchInstallersCollection" + @""">");

            foreach (CPatchInstaller Installer in List)
            {
                Installer.GetLogInstallerInfo(ref AllData, SelectedOnly);
            }

            AllData.Append("</");
            AllData.Append(XMLTAG_COLLECTION.ToUpper(Thread.CurrentThread.CurrentCulture));
            AllData.Append(">");
        }

        /// <summary>
        /// Gives every patch and its descendants the same selection state.
        /// </summary>
        public void SetAllInstallersSelected(bool Status)
        {
            foreach (CPatchInstaller Installer in List)
            {
                Installer.IsSelected = Status;

                Installer.ChildInstallers.SetAllInstallersSelected(Status);
            }
        }

        /// <summary>
        /// Type-checked like the normal Add; RemoveIneligiblePatches re-adds its kept patches
        /// through this method.
        /// </summary>
        public void Add(object Installer)
        {
            if ( !(Installer is CPatchInstaller) )
            {
                throw new InvalidOperationException(CLocalStr.GetRCStr("CPATCHINSTALLERSCOLLECTION_EXCP_CANNOT_ADD"));
            }
            else
            {
                List.Add(Installer);
            }
        }

        /// <summary>
        /// Same entry sequence as the normal collection: wait cursor, priority recomputation across
        /// the tree, run, default cursor.
        /// </summary>
        public CGlobalConsts.InstallationCompleteStatus RunAllInstallersInCollection(bool UpdateStatusBar)
        {
            CGlobalConsts.InstallationCompleteStatus RetVal = CGlobalConsts.InstallationCompleteStatus.NotStarted;

            SendSetCursorEvent(new CSendSetCursorEventArgs(Cursors.WaitCursor));

            SetMaxPriorityOrder();

            RetVal = RunAllPatchInstallers(UpdateStatusBar);

            SendSetCursorEvent(new CSendSetCursorEventArgs(Cursors.Default));

            return RetVal;
        }

        /// <summary>
        /// Counts selected patches the same way as the normal collection, including selected
        /// descendants of unselected parents when IncludeChildren is true.
        /// </summary>
        public int GetTotalNumSelectedInstallers(bool IncludeChildren)
        {
            int RetVal = 0;

            foreach (CPatchInstaller installer in List)
            {
                if (installer.IsSelected)
                {
                    RetVal += 1;
                }

                if (IncludeChildren)
                {
                    RetVal += installer.ChildInstallers.GetTotalNumSelectedInstallers();
                }
            } // foreach

            return RetVal;
        } // public int GetTotalNumSelectedInstallers(bool IncludeChildren)

        public int GetTotalNumSelectedInstallers()
        {
            return GetTotalNumSelectedInstallers(true);
        }

        /// <summary>
        /// Same -1 reset and maximum rule as the normal collection; each child collection computes
        /// its own maximum.
        /// </summary>
        public void SetMaxPriorityOrder()
        {
            m_MaxPriorityOrder = -1;

            foreach (CPatchInstaller Installer in List)
            {
                if (Installer.PriorityOrder >= m_MaxPriorityOrder)
                {
                    m_MaxPriorityOrder = Installer.PriorityOrder;
                }

                Installer.ChildInstallers.SetMaxPriorityOrder();
            }
        } // public void SetMaxPriorityOrder()

        /// <summary>
        /// Builds a new collection set up for the background window owner and filled in list order
        /// with each patch's Clone result.
        /// </summary>
        public object Clone()
        {
            CPatchInstallersCollection CloneCollection = new CPatchInstallersCollection();
            CloneCollection.FinalConstruction((CBackgroundWin)CBackgroundWin.GetThisAsOwner());

            foreach (CPatchInstaller Installer in List)
            {
                object Clone = Installer.Clone();
                CloneCollection.List.Add(Clone);
            }

            return CloneCollection;
        }

        // Remove installer(s) that are not eligible to run on the detected operating system
        public void RemoveOSBitsIneligibleInstallers()
        {
            // Same bitness rule as the normal collection: 64-bit systems drop Requires32Bit
            // patches, 32-bit systems drop Requires64Bit ones, and only the patches that stay have
            // their children filtered.
            ArrayList RemoveList = new System.Collections.ArrayList();
            bool is64BitOS = CGenUtils.Is64BitOperatingSystem();

            foreach (CPatchInstaller Installer in this.List)
            {
                if (((is64BitOS == true) && (Installer.OSBitsInformation == OSBitsInfo.Requires32Bit))
                    || ((is64BitOS == false) && (Installer.OSBitsInformation == OSBitsInfo.Requires64Bit)) )
                {
                    RemoveList.Add(Installer);
                }
            }

            // Remove any installers from this collection that aren't eligible to run on this operating system
            foreach (CPatchInstaller RemoveItem in RemoveList)
            {
                this.List.Remove(RemoveItem);
            }

            // Now remove any installers in any children collection that aren't eligible to run on this operating system
            foreach (CPatchInstaller Installer in this.List)
            {
                Installer.ChildInstallers.RemoveOSBitsIneligibleInstallers();
            }
        }
        #endregion

    } // public class CPatchInstallersCollection : CBaseInstallersCollection
    #endregion //CPatchInstallersCollection class

    #region CConflictingInstallersCollection class

    /// <summary>
    /// Adds no members of its own; the typed indexer, the Add check and all operations come from
    /// CNormalInstallersCollection, so it holds CNormalInstaller items.
    /// </summary>
    public class CConflictingInstallersCollection : CNormalInstallersCollection
    {
        public CConflictingInstallersCollection()
        {
        }

    } // public class CConflictingInstallersCollection : CNormalInstallersCollection
    #endregion //CConflictingInstallersCollection class
}
