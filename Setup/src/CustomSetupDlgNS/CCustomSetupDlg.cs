/*
 * Runs the custom-setup wizard page, where the user ticks products in a checked list, edits
 * install folders on a generated Locations tab, and sets the logging and force-remove options.
 * Construction fills the controls from SetupInit and the BackWindow installer collection. Each
 * change to the list is pushed into the installers' IsSelected flags, and the Locations tab is
 * then shown or hidden. Next and Back validate drivers, conflicts and folders before storing
 * values into SetupInit, and any failure keeps the page open. Tabs are found by their localized
 * titles, and folder checks create the target on disk and then delete the newly made levels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using GeneralUtilsNS;
using PathFieldNS;
using InstallersNS;
using LocalStrNS;
using BackgroundWinNS;
using AppExceptionsNS;
using GlobalConstantsNS;
using SetupInitNS;
using System.Text;

namespace CustomSetupDlgNS
{
    public partial class CCustomSetupDlg : BaseDlgNS.CBaseDlg
    {
        // Members
        private System.Windows.Forms.TabPage m_tbpLocations;
        /// <summary>
        /// Set once the small-resolution shrink has been applied, so later Layout events leave the
        /// sizes as they are.
        /// </summary>
        private bool m_SmallResLayoutDone;
        #region Designer Variables
        /// <summary>
        /// Starts empty, so the loops in ValidateFolders and StoreDlgInfo do nothing when there are
        /// no product paths. GenerateLocationsUI replaces it with one field per
        /// SetupInit.ProductPaths entry, matched by index.
        /// </summary>
        private PathFieldNS.CPathField[] m_PathFields = new PathFieldNS.CPathField[0];
        private System.Windows.Forms.Button btnDeselectAll;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.TabControl tabCustomInfo;
        private System.Windows.Forms.TabPage tbpProducts;
        private System.Windows.Forms.CheckedListBox clbProducts;
        private System.Windows.Forms.TabPage tbpLogging;
        private System.Windows.Forms.CheckBox cbForceRemoveAll;
        private System.Windows.Forms.GroupBox grpLogging;
        private System.Windows.Forms.CheckBox cbEnableLogging;
        private CPathField pfLogging;
        /// <summary>
        /// Static, so a tab index saved by one instance is reselected when the next instance is
        /// built. LoadDlgInfo resets it to 0 when the products page is removed.
        /// </summary>
        private static int m_LastTabIdx;
        private Label lblInfo;
        #endregion

        public CCustomSetupDlg()
        {
            InitializeComponent();

            // Both handlers can stop the page from closing by clearing DialogResult after their
            // checks.
            NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
            BackBtn.Click += new System.EventHandler(this.BackBtn_Click);

            LastControl = tabCustomInfo;

            // Titles are assigned before LoadDlgInfo and GetDlgInstructionsStr run, because both
            // identify pages by comparing this text with the same resource strings.
            tbpLogging.Text = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_OPTIONS_TABPAGE_TITLE");
            tbpProducts.Text = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE");
            LoadDlgInfo();
            WindowTitle = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TITLE");
            // The instructions are built once, from the pages present after LoadDlgInfo; later
            // adding or removing the Locations tab does not rebuild them.
            InstructionsRtb.Text = GetDlgInstructionsStr();

            lblInfo.Text = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_CLICK_INFO");
            SetInstructionsVertAlign();
            this.Activate();
        }

        private void NextBtn_Click(object sender, System.EventArgs e)
        {
            // Syncs the installer flags with the checkboxes first, so the checks below and in
            // SaveValidateDlgSettings see the current choice.
            UpdateInstallerCollectionSelections();

            // This is only required when the user is not in SpecialOnlyMode.TypicalNoSelect
            // When TypicalNoSelect is on, nothing on the tab is selected
            if ((clbProducts.CheckedItems.Count <= 0) && (SetupInit.SpecialOnly != SetupInitNS.SpecialOnlyMode.TypicalNoSelect))
            {
                // In TypicalNoSelect mode LoadDlgInfo adds no items, so a zero count is expected
                // there and does not trigger this message.
                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this,
                    CLocalStr.GetRCStr("CCUSTOMSETUPDLG_MIN_SELECT_REQUIRED"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));

                // Switches to the products page and focuses the list, so the user lands where a
                // choice is missing.
                SelectTabByTitle(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE"));
                clbProducts.Focus();
                // Resetting DialogResult to None stops the modal form from closing after this
                // click.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else if (!SaveValidateDlgSettings())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void BackBtn_Click(object sender, System.EventArgs e)
        {
            // Back also validates and stores, so values entered here survive going back; a failed
            // check keeps the page open, as it does for Next.
            if (!SaveValidateDlgSettings())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void cbEnableLogging_CheckedChanged(object sender, System.EventArgs e)
        {
            // LoadDlgInfo relies on this event to enable the folder field when logging starts out
            // enabled.
            if (this.cbEnableLogging.Checked)
            {
                pfLogging.Enabled = true;
            }
            else
            {
                pfLogging.Enabled = false;
            }
        }

        private void btnSelectAll_Click(object sender, System.EventArgs e)
        {
            SetListBoxSelectedAll(true);
        }

        private void btnDeselectAll_Click(object sender, System.EventArgs e)
        {
            SetListBoxSelectedAll(false);
        }

        private void clbProducts_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Ctrl+A checks every product and marks the key handled; any other key is passed on
            // unhandled.
            if (e.Control == true)
            {
                // KeyValue is for 'A' key.  There is no way to distinguish 'A' from 'a'
                // However 'a' is indeed 97.
                if ((e.KeyValue == (int)'A') || (e.KeyValue == (int)'a'))
                {
                    SetListBoxSelectedAll(true);
                    e.Handled = true;
                    return;
                }
            }
            e.Handled = false;
        }

        private void clbProducts_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Space toggles the focused item, so the installer flags and the Locations tab are
            // resynced from the list's checked state.
            if (e.KeyChar == ' ')
            {
                UpdateInstallerCollectionSelections();
                AddRemoveLocationsTab(false);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void clbProducts_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // With CheckOnClick set, a single left click toggles an item; double clicks and other
            // buttons cause no resync here.
            if ((e.Clicks == 1) && (e.Button == MouseButtons.Left))
            {
                UpdateInstallerCollectionSelections();
                AddRemoveLocationsTab(false);
            }
        }

        #region Dialog Design Code
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on a managed Dispose, and it is nulled so a
            // later call skips it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods
        private void CCustomSetupDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Layout fires repeatedly, so the heights are scaled only on the first pass. Example: a
            // height of 400 becomes 300 and stays there.
            this.SuspendLayout();

            // The flag is set before anything is resized, because the size changes below lead to
            // further Layout passes that must not shrink again.
            if (!m_SmallResLayoutDone && CSetupInit.IsSpecialSmallResolution(this))
            {
                m_SmallResLayoutDone = true;
                this.tabCustomInfo.Height = (int)(this.tabCustomInfo.Height * (float)0.75);
                // Fixed factors: for example, a list box 200 high becomes 164.
                this.clbProducts.Height = (int)(this.clbProducts.Height * (float)0.82);

                // The form height ends 3.75 button heights below the tab control. With Bottom at
                // 300 and buttons 23 high, that is 300 + 86 = 386.
                this.Size = new System.Drawing.Size(this.Width, this.tabCustomInfo.Bottom + (int)(3.75f * this.NextBtn.Height));
                
                // vertically center the buttons at the bottom
                this.NextBtn.Top = this.tabCustomInfo.Bottom + this.NextBtn.Height;
                // Back and Cancel share Next's top, which sits one button height below the tabs
                // (300 + 23 = 323 in the example).
                this.CancelBtn.Top = this.NextBtn.Top;
                this.BackBtn.Top = this.NextBtn.Top;

                // Select All and Deselect All each move up by their own height to fit the shorter
                // products page.
                this.btnDeselectAll.Top = this.btnDeselectAll.Top - this.btnDeselectAll.Height;
                this.btnSelectAll.Top = this.btnSelectAll.Top - this.btnSelectAll.Height;
            }

            // Recentering runs on every Layout pass, not only the first.
            ReCenterForm();
            this.ResumeLayout(true);
        }

        private string GetDlgInstructionsStr()
        {
            string localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_ALLTABNAMES");

            // Examine the page names and modify the instructions accordingly
            bool selectProdsPg = false;
            bool locationsPg = false;
            bool optionsPg = false;
            // Pages are recognized only by a culture-aware, case-sensitive title match; a page
            // with any other title sets no flag.
            foreach (TabPage tp in this.tabCustomInfo.TabPages)
            {
                if (0 == String.Compare(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE"), tp.Text))
                {
                    selectProdsPg = true;
                }
                else if ((0 == String.Compare(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_SNGL"), tp.Text))
                    || (0 == String.Compare(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_PLRL"), tp.Text)))
                {
                    locationsPg = true;
                }
                else if (0 == String.Compare(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_OPTIONS_TABPAGE_TITLE"), tp.Text))
                {
                    optionsPg = true;
                }
            }

            // Set main part of instructions string based upon what tab pages are present
            if (selectProdsPg && locationsPg && optionsPg)
            {
                localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_ALLTABNAMES");
            }
            else if (!selectProdsPg && locationsPg && optionsPg)
            {
                // Example: in TypicalNoSelect mode the products page is removed, so with Locations
                // and Options still present this text is chosen.
                localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_LOCATIONSOPTIONS");
            }
            else if (!selectProdsPg && !locationsPg && optionsPg)
            {
                // Without the products page and with no Locations tab (no product paths, or none
                // required), only Options remains.
                localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_OPTIONSONLY");
            }
            else if (selectProdsPg && !locationsPg && optionsPg)
            {
                localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_SELECTPRODSOPTIONS");
            }
            else
            {
                // "Catch all" for any other combination of pages
                localTabNamesStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_ALLTABNAMES");
            }

            string dialogInstructionsTmpl;
            dialogInstructionsTmpl = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_INSTRUCTIONS_TMPL");
            {
                // The chosen list of tab names fills the template's first placeholder.
                return String.Format(dialogInstructionsTmpl, localTabNamesStr);
            }
        }

        private bool SaveValidateDlgSettings()
        {
            bool saveOK = false;

            // Multiple drivers only work for INF file based drivers
            if (IsMultiDrvrSelected())
            {
                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this,
                    CLocalStr.GetRCStr("CCUSTOMSETUPDLG_ONE_DRIVER_ONLY"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));

                SelectTabByTitle(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE"));
                clbProducts.Focus();

                return saveOK;
            }

            // Only a result with two or more entries blocks saving; null or a single entry passes.
            // The first entry is substituted into the message and the rest are listed one per
            // line. For example, A, B, C gives the message with A, followed by lines B and C.
            string[] selectedProducts = BackWindow.HandleSelectedConflicts(false);
            if ((selectedProducts != null) && (selectedProducts.GetLength(0) > 1))
            {
                string tempStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_CONFLICTING_PRODUCTS_NOT_ALLOWED");
                CLocalStr.SubstituteStrByIndex(ref tempStr, "DONOTTRANSLATETHISTEXT", selectedProducts[0], 1);
                StringBuilder msg = new StringBuilder(tempStr);
                msg.AppendLine();
                for (int i = 1; i < selectedProducts.GetLength(0); i++)
                {
                    msg.AppendLine(selectedProducts[i]);
                }

                SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this,
                    msg.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));

                SelectTabByTitle(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE"));
                clbProducts.Focus();

                return saveOK;
            }

            // Folder checks run only after both product checks pass. On success the values go into
            // SetupInit and the current tab index is kept for the next instance.
            if (ValidateFolders())
            {
                StoreDlgInfo();
                m_LastTabIdx = tabCustomInfo.SelectedIndex;
                saveOK = true;
            }

            // Recomputes whether the Locations tab is shown from the current selections, whether
            // or not the folders passed.
            AddRemoveLocationsTab(false);

            return saveOK;
        }

        private bool IsMultiDrvrSelected()
        {
            bool multiDrvSelected = false;

            int selectedCount = 0;
            // Counts selected Driver installers across the whole collection, hidden ones included.
            // For example, one checked driver plus a hidden driver, which is forced selected,
            // gives 2 and blocks saving.
            foreach (CNormalInstaller ni in BackWindow.AllNormalInstallersCollection)
            {
                if ((ni.IsSelected == true) &&
                    (ni.ProductType == CGlobalConsts.RepresentedProductType.Driver))
                {
                    selectedCount++;
                }
            }

            if (selectedCount > 1)
            {
                multiDrvSelected = true;
            }
            return multiDrvSelected;
        }

        private void SetListBoxSelectedAll(bool Status)
        {
            // Checking items in code raises no MouseUp or KeyPress, so the calls after the loop
            // are what update the installers and the Locations tab. With an empty list they still
            // run.
            this.SuspendLayout();

            for (int i = 0; i < clbProducts.Items.Count; i++)
            {
                clbProducts.SetItemChecked(i, Status);
            }

            this.ResumeLayout();
            UpdateInstallerCollectionSelections();
            AddRemoveLocationsTab(false);
            this.Refresh();
        }

        private void LoadDlgInfo()
        {
            // Populate the list box for product selection
            // Remember, if in ServeKey mode, then we handle only 
            // one product per SRL file and have already messaged the user
            // if execution got this far.
            if (SetupInit.SpecialOnly != SetupInitNS.SpecialOnlyMode.TypicalNoSelect)
            {
                // Only non-hidden installers get a list entry, in collection order, with the check
                // taken from IsSelected; hidden ones are forced selected and never listed.
                foreach (CNormalInstaller ni in BackWindow.AllNormalInstallersCollection)
                {
                    if (ni.Hidden == false)
                    {
                        clbProducts.Items.Add(ni.UIProductName);
                        if (ni.IsSelected == true)
                        {
                            clbProducts.SetItemChecked(clbProducts.Items.Count - 1, true);
                        }
                        else
                        {
                            clbProducts.SetItemChecked(clbProducts.Items.Count - 1, false);
                        }
                    }
                    else
                    {
                        ni.IsSelected = true;
                    }
                }
            }
            else
            {
                // Turn it all on
                SetListBoxSelectedAll(true);
            }

            pfLogging.FieldBtnText = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_LOGGING_BTNBROWSE_LABEL");
            pfLogging.FieldLabel = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_LOG_DIR") + CGlobalConsts.COLONCHAR;
            pfLogging.FolderBrowserDescription = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_LOG_FOLDER_BROWSER_DESCRIPT");
            pfLogging.FieldValue = SetupInit.MSILoggingFolder;
            // Disabled first. Setting the checkbox to true below fires CheckedChanged and enables
            // the field, while assigning false to an already unchecked box raises no event, so the
            // field stays disabled.
            pfLogging.Enabled = false;

            if (SetupInit.EnableMSILogging)
            {
                cbEnableLogging.Checked = true;
            }
            else
            {
                cbEnableLogging.Checked = false;
            }

            // Builds the Locations tab when product paths exist, and may hide it again at once if
            // no selected product needs it.
            GenerateLocationsUI();

            // Disable the Select All check box if in ServeKey mode because
            // only one product at a time is allowed.
            if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
            {
                // In ServeKey mode only Select All is changed, and Deselect All keeps its designer
                // state, as it also does in the DriverOnly branch.
                btnSelectAll.Enabled = false;
            }
            // Disable the Select All check box for DriverOnly media when
            // only the driver-only model is supported.
            else if (SetupInit.MediaType == CGlobalConsts.SetupType.DriverOnly)
            {
                // On DriverOnly media, Select All is disabled exactly when SupportDriverOnlyModel
                // is set.
                if (SetupInit.SupportDriverOnlyModel)
                {
                    btnSelectAll.Enabled = false;
                }
                else
                {
                    btnSelectAll.Enabled = true;
                }
            }
            else
            {
                btnSelectAll.Enabled = true;
                btnDeselectAll.Enabled = true;
                clbProducts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.clbProducts_KeyUp);
            }

            // Only show the ForceRemoveAll select box in Serve Key mode.
            if (SetupInit.ExecMode == CGlobalConsts.ExecutionMode.ServeKey)
            {
                cbForceRemoveAll.Visible = true;
            }
            else
            {
                cbForceRemoveAll.Visible = false;
            }

            if (SetupInit.ForceRemoveAll == true)
            {
                cbForceRemoveAll.Checked = true;
            }
            else
            {
                cbForceRemoveAll.Checked = false;
            }

            if (SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalNoSelect)
            {
                // Remove the Select Prods tab page
                for (int i = 0; i < tabCustomInfo.TabPages.Count; i++)
                {
                    string tempStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_SELECTPRODS_TABPAGE_TITLE");
                    // Case-sensitive match on the products title. The page is removed, the first
                    // remaining page is selected and the saved index is reset, and the early
                    // return skips the restore below.
                    if (0 == String.Compare(tempStr, tabCustomInfo.TabPages[i].Text, false))
                    {
                        tabCustomInfo.TabPages.RemoveAt(i);
                        tabCustomInfo.SelectedIndex = 0;
                        m_LastTabIdx = 0;
                        return;
                    }
                }
            }

            // Restores the tab saved by the last successful Next or Back; if nothing was saved
            // yet, the static value is 0.
            tabCustomInfo.SelectedIndex = m_LastTabIdx;
        }

        private void GenerateLocationsUI()
        {
            // Place in a separate tab because if the custom option is not taken,
            // then the values remain whatever the user has selected previously, either
            // in this session, or in another INI session.
            if (SetupInit.ProductPaths.Count > 0)
            {
                // Plural title for two or more paths, singular for one; ValidateFolders picks the
                // title by the same rule to find this page again.
                string tabTitle = String.Empty;
                if (SetupInit.ProductPaths.Count > 1)
                {
                    tabTitle = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_PLRL");
                }
                else
                {
                    tabTitle = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_SNGL");
                }

                m_tbpLocations = new System.Windows.Forms.TabPage(tabTitle); 
                m_tbpLocations.ForeColor = System.Drawing.SystemColors.ControlText;
                // Options is taken out and added back, so the order becomes products, Locations,
                // Options.
                tabCustomInfo.TabPages.Remove(tbpLogging);
                tabCustomInfo.TabPages.Add(m_tbpLocations);
                tabCustomInfo.TabPages.Add(tbpLogging);

                // One path field per product path; StoreDlgInfo and ValidateFolders use the array
                // index as the index into SetupInit.ProductPaths.
                m_PathFields = new PathFieldNS.CPathField[SetupInit.ProductPaths.Count];
                for (int idx = 0; idx < SetupInit.ProductPaths.Count; idx++)
                {
                    m_PathFields[idx] = new CPathField();
                    m_PathFields[idx].Parent = m_tbpLocations;
                    // Fields stack 2 pixels apart starting at y=20. With a field height of 25 they
                    // sit at 20, 47 and 74.
                    m_PathFields[idx].Location = new System.Drawing.Point(35, 20 + (idx * (m_PathFields[idx].Height + 2)));

                    string tempVal = string.Empty;
                    // An empty CurrentValue means no value has been chosen yet, so the value is
                    // read through GetRegSTR from HKLM using the entry's key, value name and
                    // DefValue, then passed through FixPath.
                    if (string.Compare(SetupInit.ProductPaths[idx].CurrentValue, string.Empty, true, 
                        CultureInfo.InvariantCulture) == 0)
                    {
                        tempVal = CGenUtils.GetRegSTR(Registry.LocalMachine,
                            SetupInit.ProductPaths[idx].KeyName, SetupInit.ProductPaths[idx].ValueName,
                            SetupInit.ProductPaths[idx].DefValue);
                        tempVal = CGenUtils.FixPath(tempVal);
                    }
                    else
                    {
                        tempVal = SetupInit.ProductPaths[idx].CurrentValue;
                    }

                    m_PathFields[idx].FieldLabel = SetupInit.ProductPaths[idx].UILabel + CGlobalConsts.COLONCHAR;
                    m_PathFields[idx].FieldValue = tempVal;
                    // Each button gets its own resource key ending in the field index, so the
                    // first field uses the key ending in _0.
                    m_PathFields[idx].FieldBtnText = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_BTNBROWSE_LABEL_" +
                        idx.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
                    string tempStr = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_PATHS_FOLDER_DESCRIP");
                    // The path's UILabel is substituted at index 1 of the marked placeholder in
                    // the folder browser description.
                    CLocalStr.SubstituteStrByIndex(ref tempStr, "DONOTTRANSLATETHISTEXT", SetupInit.ProductPaths[idx].UILabel, 1);
                    m_PathFields[idx].FolderBrowserDescription = tempStr;
                }
            }

            // Also runs when there are no product paths; m_tbpLocations is then null and the call
            // does nothing.
            AddRemoveLocationsTab(false);
            LastControl = tabCustomInfo;
        }

        private void StoreDlgInfo()
        {
            // The logging flag is always stored, but the folder only while logging is enabled, so
            // text in a disabled field is not saved.
            SetupInit.EnableMSILogging = cbEnableLogging.Checked;
            if (cbEnableLogging.Checked)
            {
                pfLogging.FieldValue = CGenUtils.FixPath(pfLogging.FieldValue);
                SetupInit.MSILoggingFolder = pfLogging.FieldValue;
            }

            for (int idx = 0; idx < m_PathFields.Length; idx++)
            {
                // Values are written back by index into SetupInit.ProductPaths, which the fields
                // were created from one to one.
                m_PathFields[idx].FieldValue = CGenUtils.FixPath(m_PathFields[idx].FieldValue);
                SetupInit.ProductPaths[idx].CurrentValue = CGenUtils.FixPath(m_PathFields[idx].FieldValue);
            }

            if (cbForceRemoveAll.Checked == true)
            {
                SetupInit.ForceRemoveAll = true;
            }
            else
            {
                SetupInit.ForceRemoveAll = false;
            }
        }

        private void UpdateInstallerCollectionSelections()
        {
            // In both Typical modes every installer is selected, regardless of the list.
            if ((SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalNoSelect) ||
                (SetupInit.SpecialOnly == SetupInitNS.SpecialOnlyMode.TypicalOnly))
            {
                BackWindow.AllNormalInstallersCollection.SetAllInstallersSelected(true);
            }
            else
            {
                // Starting from everything cleared means unchecked products end up deselected
                // without tracking what changed.
                BackWindow.AllNormalInstallersCollection.SetAllInstallersSelected(false);
                for (int clbItem = 0; clbItem < clbProducts.Items.Count; clbItem++)
                {
                    if (clbProducts.GetItemChecked(clbItem))
                    {
                        foreach (CNormalInstaller ni in BackWindow.AllNormalInstallersCollection)
                        {
                            // Matching is by exact, case-sensitive display name and stops at the
                            // first hit, so if two installers share a name only the earlier one in
                            // the collection is selected.
                            if (String.Compare(ni.UIProductName, clbProducts.Items[clbItem].ToString(),
                                                false, CultureInfo.InvariantCulture) == 0)
                            {
                                ni.IsSelected = true;
                                ni.ChildInstallers.SetAllInstallersSelected(true);
                                break;
                            }
                        }

                    }
                }

                // Now that we're past the user mods of the dialog, override the always display items.
                foreach (CNormalInstaller ni in BackWindow.AllNormalInstallersCollection)
                {
                    // Hidden installers have no list entry, so the clear above would leave them
                    // off; they are reselected here together with their children.
                    if (ni.Hidden == true)
                    {
                        ni.IsSelected = true;
                        ni.ChildInstallers.SetAllInstallersSelected(true);
                    }
                }
            }
        }

        private bool ValidateFolders()
        {
            bool pathsOk = true;
            string tempMsg = string.Empty;

            // Validate the UseMSILogging path
            if (cbEnableLogging.Checked)
            {
                // The field text is trimmed and normalized in place before the check, so the user
                // sees the adjusted path.
                pfLogging.FieldValue = CGenUtils.FixPath(pfLogging.FieldValue.Trim());
                if (!ValidateTargetLocation(pfLogging.FieldValue))
                {
                    tempMsg = CLocalStr.GetRCStr("CCUSTOMERDLG_PATH_CANNOT_BE_CREATED");
                    CLocalStr.SubstituteStrByIndex(ref tempMsg, "DONOTTRANSLATETHISTEXT",
                        CLocalStr.GetRCStr("CCUSTOMSETUPDLG_LOG_PATH"), 1);

                    // A trailing separator is removed from the field before it is shown in the
                    // message; for example, C:\Logs\ becomes C:\Logs.
                    if (pfLogging.FieldValue.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        pfLogging.FieldValue = pfLogging.FieldValue.Remove(pfLogging.FieldValue.Length - 1);
                    }
                    tempMsg += Environment.NewLine + pfLogging.FieldValue;

                    tempMsg += Environment.NewLine + CLocalStr.GetRCStr("CCUSTOMSETUPDLG_RELATIVE_PATHS_NOT_ALLOWED");

                    SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this,
                        tempMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));

                    pathsOk = false;
                    SelectTabByTitle(CLocalStr.GetRCStr("CCUSTOMSETUPDLG_OPTIONS_TABPAGE_TITLE"));
                    pfLogging.FieldFocus();

                    // Returns at the first failing folder, so at most one message is shown per
                    // attempt and the logging folder is checked first.
                    return pathsOk;
                }
            }

            // Now validate the locations on the Locations Tab page (a.k.a. m_pathFields).
            for (int ID = 0; ID < m_PathFields.Length; ID++)
            {
                // Each location field is trimmed and normalized in place, in the order of
                // SetupInit.ProductPaths.
                m_PathFields[ID].FieldValue = CGenUtils.FixPath(m_PathFields[ID].FieldValue.Trim());
                if (!ValidateTargetLocation(m_PathFields[ID].FieldValue))
                {
                    tempMsg = CLocalStr.GetRCStr("CCUSTOMERDLG_PATH_CANNOT_BE_CREATED");
                    CLocalStr.SubstituteStrByIndex(ref tempMsg, "DONOTTRANSLATETHISTEXT",
                        SetupInit.ProductPaths[ID].UILabel, 1);

                    tempMsg += Environment.NewLine + m_PathFields[ID].FieldValue;
                    tempMsg += Environment.NewLine + CLocalStr.GetRCStr("CCUSTOMSETUPDLG_RELATIVE_PATHS_NOT_ALLOWED");

                    SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(this,
                        tempMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1));

                    pathsOk = false;
                    string liTabTitle = string.Empty;
                    if (SetupInit.ProductPaths.Count > 1)
                    {
                        liTabTitle = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_PLRL");
                    }
                    else
                    {
                        liTabTitle = CLocalStr.GetRCStr("CCUSTOMSETUPDLG_TAB_LOCATIONS_TITLE_SNGL");
                    }

                    // Forces the Locations tab in even when it would otherwise be hidden, so the
                    // failing field can be shown and focused.
                    AddRemoveLocationsTab(true);
                    SelectTabByTitle(liTabTitle);
                    m_PathFields[ID].FieldFocus();

                    return pathsOk;
                }
            }

            return pathsOk;
        }

        private void SelectTabByTitle(string TabTitle)
        {
            int tabIdx = 0;
            foreach (System.Windows.Forms.TabPage tp in this.tabCustomInfo.TabPages)
            {
                // Case-insensitive invariant match; the first matching page wins, and no match
                // leaves the selection unchanged.
                if (String.Compare(tp.Text, TabTitle, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    this.tabCustomInfo.SelectedIndex = tabIdx;
                    this.tabCustomInfo.TabPages[tabIdx].Focus();
                    break;
                }
                tabIdx++;
            }
        }

        /// <summary>
        /// If the user changes the selection of a product, the set of
        /// location paths may change due to dependencies. Location
        /// paths are shown on the Locations tab. So, the Locations tab
        /// must be initialized and then shown if necessary.
        /// 
        /// Location paths are not always required by every product, in which
        /// case the Locations tab should not be displayed.
        /// </summary>
        private void AddRemoveLocationsTab(bool ForceShow)
        {
            // Null until GenerateLocationsUI finds product paths, so without any paths the dialog
            // never gets a Locations tab.
            if (m_tbpLocations != null)
            {
                CNormalInstallersCollection nic = BackWindow.AllNormalInstallersCollection;
                // ForceShow skips the WriteLocationsToRegIsRequired check entirely.
                if ((ForceShow == true) || (SetupInit.WriteLocationsToRegIsRequired(ref nic) == true))
                {
                    int idx = this.tabCustomInfo.TabPages.IndexOf(m_tbpLocations);
                    // Inserted only when absent, so repeated calls never duplicate the page; index
                    // 1 places it right after whichever page is first.
                    if (idx < 0)
                    {
                        // We'll insert the Locations page between the SelectProds and Logging Pages
                        this.tabCustomInfo.TabPages.Insert(1, m_tbpLocations);
                    }
                }
                else
                {
                    // Removing a page that is not in the collection does nothing, so hiding can be
                    // repeated.
                    tabCustomInfo.TabPages.Remove(m_tbpLocations);
                }
                this.Refresh();
            }
        }

        private static bool ValidateTargetLocation(string Folderspec)
        {
            // This function validates a target location by walking the folderspec and
            // creating it.  If at any point, the target location is determined as invalid,
            // function exits telling the caller that the Folderspec is invalid.
            // The folders that had to be created are removed again afterwards.

            bool validFolder = false;
            string rootPath = string.Empty;
            string branchPath = string.Empty;

            string[] branchSegs;
            StringBuilder sb;
            ArrayList PreBuildPathSegs = new ArrayList();
            ArrayList PostBuildPathSegs = new ArrayList();

            // An empty spec, or one with invalid path characters, fails before anything touches
            // the disk.
            if (Folderspec.Length <= 0)
            {
                return validFolder;
            }

            if (!FolderspecIsOK(Folderspec))
            {
                return validFolder;
            }

            // The operations used here to extract the path can occasionlly throw an exception
            // especially when we're still testing paths before they have been completed.
            // This will catch all exceptions and treat the folderspec as incomplete.
            try
            {
                // Specs starting with a dot or a colon are rejected outright.
                if (Folderspec.StartsWith(".") == true)
                {
                    return validFolder;
                }
                if (Folderspec.StartsWith(":") == true)
                {
                    return validFolder;
                }

                // Now that we know things aren't too goofy, we can start dissecting the path
                rootPath = Path.GetPathRoot(Folderspec);
                // Example: C:\A\B\C\ gives root C:\ and branch A\B\C, with separators trimmed from
                // both ends of the branch.
                string temp = Folderspec.Substring(rootPath.Length);
                branchPath = temp.TrimStart(Path.DirectorySeparatorChar);
                branchPath = branchPath.TrimEnd(Path.DirectorySeparatorChar);

                // A relative spec has an empty root, and a bare root such as C:\ leaves an empty
                // branch; both stay invalid. The root itself must already exist.
                if ((rootPath.Length > 0) && (System.IO.Directory.Exists(rootPath)) &&
                    (branchPath.Length > 0))
                {
                    //Decompose the foldespec into individual path elements
                    branchSegs = branchPath.Split(Path.DirectorySeparatorChar);

                    // Keep track of path elements we had to build
                    if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        rootPath = rootPath + Path.DirectorySeparatorChar.ToString();
                    }
                    sb = new StringBuilder(rootPath);

                    // Each cumulative prefix is checked: existing ones go to PreBuildPathSegs and
                    // missing ones to PostBuildPathSegs. With C:\A present and C:\A\B absent,
                    // target C:\A\B\C gives Pre [A] and Post [B, C].
                    foreach (string str in branchSegs)
                    {
                        sb.Append(str + Path.DirectorySeparatorChar);
                        if (System.IO.Directory.Exists(sb.ToString()))
                        {
                            PreBuildPathSegs.Add(str);
                        }
                        else
                        {
                            PostBuildPathSegs.Add(str);
                        }
                    }

                    // Creating the full path is the actual test; a failure here throws and ends in
                    // the catch with a false result.
                    DirectoryInfo diDirectory = System.IO.Directory.CreateDirectory(CGenUtils.FixPath(Folderspec));

                    if (diDirectory != null)
                    {
                        // Reassemble the original path segments into the pre-existing path
                        StringBuilder PreBuildPath = new StringBuilder(rootPath);
                        foreach (string str in PreBuildPathSegs)
                        {
                            PreBuildPath.Append(str + Path.DirectorySeparatorChar);
                        }
                        StringBuilder TestPath = new StringBuilder(CGenUtils.FixPath(Folderspec));
                        // The paths we're about to remove must be completely truncated before the paths we want to keep
                        // So, the path we want to keep must be less than or equal to the length of the path we are going to remove
                        // if it is greater than that it is a fatal error to remove it.

                        for (int removePathsIdx = PostBuildPathSegs.Count - 1;
                            (TestPath.Length > PreBuildPath.Length || String.Compare(TestPath.ToString(), PreBuildPath.ToString(), true) > 0) && removePathsIdx >= 0;
                            removePathsIdx--)
                        {
                            // Walking Post from its last segment, each pass deletes TestPath
                            // recursively, then cuts that segment plus one separator off its end.
                            // In the example, C:\A\B\C is deleted, then C:\A\B, and the loop stops
                            // once TestPath no longer extends past the kept prefix C:\A\ or Post
                            // is used up.
                            if (System.IO.Directory.Exists(TestPath.ToString()))
                            {
                                System.IO.Directory.Delete(TestPath.ToString(), true);
                            }
                            // Account for the extra "\"
                            int leftoverLength = TestPath.Length - (((String)PostBuildPathSegs[removePathsIdx]).Length + 1);
                            int truncateLength = ((String)PostBuildPathSegs[removePathsIdx]).Length + 1;

                            TestPath.Remove(leftoverLength, truncateLength);
                        }

                        // Reached only after creation succeeded and the newly made levels were
                        // deleted; the prefix that already existed is not deleted.
                        validFolder = true; // we tested out
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while dissecting, creating or deleting is logged, and the spec is
                // reported invalid, since validFolder is set only at the very end.
                CExceptionHandler.LogGeneralException(e);
            }

            return validFolder;
        }


        private static bool FolderspecIsOK(string Folderspec)
        {
            bool OK = true;
            // Reject any folderspec containing characters that are invalid in a path

            foreach (char c in Path.GetInvalidPathChars())
            {
                // Every invalid character is compared against each character of the spec. The
                // first hit returns false, and a spec with no hits passes.
                foreach (char cc in Folderspec.ToCharArray())
                {
                    if (c == cc)
                    {
                        OK = false;
                        return OK;
                    }
                }
            }

            return OK;
        }
        #endregion
    }
}
