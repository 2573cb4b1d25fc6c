/////////////////////////////////////////////////////////////////////////////////////
//
// Has Unicode Support - Yes
//
/////////////////////////////////////////////////////////////////////////////////////
//
// Comments:
// Class that implements the Installation Details Dialog window - Normal Installs tab
//
// NOTE: The UI element dimensions have been purposefully hardcoded in this file, because
// dynamic UI generation may produce undesirable effects in how the Installation Details
// window looks from run to run, such as different sized columns in the list view.
// Also, hard coding the dialog elements will greatly decrease the amount of code execution
// time.
//
/////////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

namespace InstallationDetailsDlgNS
{
	/// <summary>
	/// Summary description for InstallationDetailsDlg.
	/// </summary>
	public class CInstallationDetailsDlg: BaseDlgNS.CBaseDlg
	{
        private const int LVLEFT_OFFSET = 20;
        private const int LVTOP_OFFSET = 20;
        private const int LVDEF_HEIGHT = 300;
        private const float COL2_LEFT_OFFSET = 320f;
        private const float COL3_LEFT_OFFSET = 470f;
        /// <summary>
        /// This holds the index of the next row to print across PrintPage callbacks. It is 0 only
        /// between print jobs and on the first page, and it is static, so all dialog instances
        /// share it.
        /// </summary>
        private static int m_StartLineIdx = 0;
        /// <summary>
        /// These tables are static and filled while printing is in progress. SendDataTableToPrinter
        /// clears them after the last page, so they hold rows only partway through a job.
        /// </summary>
        private static CPrintDataTable m_NormalDataTable = new CPrintDataTable();
        private static CPrintDataTable m_PatchDataTable = new CPrintDataTable();
        private static string m_NormalColHdr1 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_NORMALCOLHDR1");
        private static string m_NormalColHdr2 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_NORMALCOLHDR2");
        private static string m_NormalColHdr3 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_NORMALCOLHDR3");
        private static string m_PatchColHdr1 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_PATCHCOLHDR1");
        private static string m_PatchColHdr2 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_PATCHCOLHDR2");
        private static string m_PatchColHdr3 = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDLG_PATCHCOLHDR3");
        private const string DEF_LV_INSTALLERS_NAME = "m_lvNormalInstallers";
        private const string DEF_LV_PATCHES_NAME = "m_lvPatchInstallers";
        private const string DEF_TABCTRL_NAME = "m_TabDetails";
        private static string m_NormalTitle = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_TABTITLE_NORMAL");
        private static string m_PatchTitle = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_TABTITLE_PATCHES");
        private readonly int[] LV_COL_WIDTHS_NOTAB = new int[] {0,275,105,105};
        private readonly int[] LV_COL_WIDTHS_TABS = new int[] {0,265,100,100};
        private Font m_BldFnt = new Font("Arial", 10, FontStyle.Bold, GraphicsUnit.Point);
        private Font m_BldULFnt = new Font("Arial", 10, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);
        private Font m_NormalFnt = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point);
        private ListView m_lvNormalInstallers;
        private ListView m_lvPatchInstallers;
        private TabControl m_tabDetails;
        private InstallersNS.CPatchInstallersCollection m_LocalPatchesCollection = new InstallersNS.CPatchInstallersCollection();
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnOK;

        public CInstallationDetailsDlg()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            LastControl = null;

            WindowTitle = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_TITLE");

            InstructionsRtb.Text = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_INSTRUCTIONS");
            SetInstructionsVertAlign();
			
            //copy patch installers info to local private variable because of custom sorting requirements
            CopyPatchInstallersInfoToLocal();

			GenerateUI();

            //load dynamic info
            LoadDlgInfo();

            ActiveControl = btnOK;
		    Activate();
		}

        private void CopyPatchInstallersInfoToLocal()
        {
            string InstVer = string.Empty;
            string NotInstStr = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_NOT_INSTALLED");

            // This keeps only the patches whose IsSelected is set. The source collection's flags
            // must already be up to date when the constructor runs.
            foreach (InstallersNS.CPatchInstaller PInst in BackWindow.AllPatchInstallersCollection)
            {
                //NOTE: we're using new isSelected flags to make sure that patch is applicable;
                //BackWindows.UpdatePatchAttributes() function must be
                //called before gettign here
                //also, display only Selected patches
                if (PInst.IsSelected)
                {
                    // Each patch is cloned so that later changes to the patch objects in the
                    // shared collection do not affect what this dialog shows.
                    m_LocalPatchesCollection.Add((InstallersNS.CPatchInstaller)PInst.Clone());
                }
            }
        }

        private void LoadDlgInfo()
        {
            string InstVer = string.Empty;
            string NotInstStr = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_NOT_INSTALLED");

            string[] NormalItemArr;
            ListViewItem CurLvItem;
            string[] PatchesItemArr;
            ListViewItem PatchesLvItem;
            
            //build Normal Products detail listview
            foreach (InstallersNS.CNormalInstaller NInst in BackWindow.AllNormalInstallersCollection)
            {
                //NOTE: we're using new isSelected flags to make sure that patch is applicable;
                //BackWindows.UpdateAllPatchesAttributes() function must be
                //called before gettign here
                //also, display only Selected installers
                if (NInst.IsSelected && !NInst.Hidden)
                {
                    // For a forced upgrade the installed column shows the localized "N/A" text and
                    // no version is checked.
                    if (NInst.ForcedUpgrade)
                    {
                        InstVer = LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_NA");
                    }
                    else if (SetupInit.ExecMode != GlobalConstantsNS.CGlobalConsts.ExecutionMode.Upgrade)
                    {
                        if ((string.Compare(NInst.InstalledProductVersion, "ProductNotInstalled", true, System.Globalization.CultureInfo.InvariantCulture) == 0) ||
                                string.IsNullOrEmpty(NInst.InstalledProductVersion) ||
                                (string.Compare(NInst.InstalledProductVersion, "0.0.0.0", true, System.Globalization.CultureInfo.InvariantCulture) == 0) 
                            )
                        {
                            InstVer = NotInstStr;
                        }
                        else
                        {
                            InstVer = StripLastVersionSegment(NInst.InstalledProductVersion);
                        }
                    }
                    else
                    {
                        if ((string.Compare(NInst.UpgradeTargetVersion, "ProductNotInstalled", true, System.Globalization.CultureInfo.InvariantCulture) == 0) ||
                                string.IsNullOrEmpty(NInst.UpgradeTargetVersion) ||
                                (string.Compare(NInst.UpgradeTargetVersion, "0.0.0.0", true, System.Globalization.CultureInfo.InvariantCulture) == 0) 
                            )
                        {
                            InstVer = NotInstStr;
                        }
                        else
                        {
                            InstVer = StripLastVersionSegment(NInst.UpgradeTargetVersion);
                        }
                    }

                    // Column 0 is empty with width 0 and is never shown. The visible data is in
                    // SubItems 1 to 3, which the copy and print code read by those indexes.
                    NormalItemArr = new string[4] { string.Empty, NInst.UIProductName, InstVer, StripLastVersionSegment(NInst.MediaProductVersion) };

                    CurLvItem = new ListViewItem(NormalItemArr);
                    m_lvNormalInstallers.Items.Add(CurLvItem);
                  }

                        } // end foreach - populate NormalProducts

            //build Patch info detail list view
            foreach (InstallersNS.CPatchInstaller PInst in m_LocalPatchesCollection)
            {
                if ((string.Compare(PInst.TargetVersion, "ProductNotInstalled", true, System.Globalization.CultureInfo.InvariantCulture) == 0) ||
                    string.IsNullOrEmpty(PInst.TargetVersion) ||
                    (string.Compare(PInst.TargetVersion, "0.0.0.0", true, System.Globalization.CultureInfo.InvariantCulture) == 0) 
                    )
                {
                    InstVer = NotInstStr;
                }
                else
                {
                    InstVer = StripLastVersionSegment(PInst.TargetVersion);
                }

                PatchesItemArr = new string[4] { string.Empty, PInst.UIProductName, InstVer, StripLastVersionSegment(PInst.UpdatedVersion) };

                PatchesLvItem = new ListViewItem(PatchesItemArr);
                m_lvPatchInstallers.Items.Add(PatchesLvItem);

            }
        }

        /// <summary>
        /// Takes the product version string and removes the build version number (last period and segment)
        /// </summary>
        /// <param name="VerStr">product version</param>
        /// <returns>Shortened version</returns>
        private string StripLastVersionSegment(string VerStr)
        {
            string ReturnStr = VerStr;

            // The last '.' and everything after it are removed, for example "5.2.10.1234" becomes
            // "5.2.10". A string with no dot is returned unchanged. A null VerStr throws.
            int LastIdx = VerStr.LastIndexOf(".");

            if (LastIdx >= 0)
            {
                ReturnStr = VerStr.Substring(0, LastIdx);
            }

            return ReturnStr;
        }

        /// <summary>
        /// Creates and aligns all list view dynamically
        /// </summary>
        private void GenerateUI()
        {

            // The list or tab control is placed below the instructions panel, so InstructionsPnl
            // must already have its final height when this runs.
            Point LstViewLocPt = new Point(LVLEFT_OFFSET, InstructionsPnl.Height + LVTOP_OFFSET);
            Size LstViewSize;
            int FactoredListViewHeight = LVDEF_HEIGHT;

            //scale the listview height if required
            if (SetupInitNS.CSetupInit.IsSpecialSmallResolution(this))
            {
                // On special small resolutions the height is scaled to 70 percent, so 300 becomes
                // 210.
                FactoredListViewHeight = (int)((float)FactoredListViewHeight * .7f);
            }

            // The width is the form width minus 2 and minus a 20 pixel margin on each side. For
            // example, a 600 pixel form gives 600 - 2 - 40 = 558.
            LstViewSize = new Size(((Width - 2) - (2 * LVLEFT_OFFSET)), FactoredListViewHeight);

            //if neither of the two patch types (Normal or Custom) exists, don't bother with tab control

            if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) <= 0) && 
                (m_LocalPatchesCollection.Count <= 0))
            {
                //generate and show only the normal installers, no tab control
                m_lvNormalInstallers = GenerateListView(DEF_LV_INSTALLERS_NAME, LstViewLocPt, LstViewSize, false, false);

                //add to the main controls collection
                Controls.Add(m_lvNormalInstallers);

                //tabbing order
                m_lvNormalInstallers.TabStop = true;
                m_lvNormalInstallers.TabIndex = (int)TabIndexNS.EInstIdx.dlgListVw;

                LastControl = m_lvNormalInstallers;
            }
            else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) &&
                     (m_LocalPatchesCollection.Count <= 0))
            {
                //generate and show only the normal installers, no tab
                m_lvNormalInstallers = GenerateListView(DEF_LV_INSTALLERS_NAME, LstViewLocPt, LstViewSize, false, false);

                //add to the main controls collection
                Controls.Add(m_lvNormalInstallers);

                //tabbing order
                m_lvNormalInstallers.TabStop = true;
                m_lvNormalInstallers.TabIndex = (int)TabIndexNS.EInstIdx.dlgListVw;

                LastControl = m_lvNormalInstallers;
            }
            else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) <= 0) &&
                     (m_LocalPatchesCollection.Count > 0))
            {
                //no products selected, show all patches
                m_lvPatchInstallers = GenerateListView(DEF_LV_PATCHES_NAME, LstViewLocPt, LstViewSize, false, true);

                //add to the main controls collection
                Controls.Add(m_lvPatchInstallers);

                //tabbing order
                m_lvPatchInstallers.TabStop = true;
                m_lvPatchInstallers.TabIndex = (int)TabIndexNS.EInstIdx.dlgListVw;

                LastControl = m_lvPatchInstallers;
            }
            else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) &&
                     (m_LocalPatchesCollection.Count > 0))
            {
                //need tab chooser with update installers

                m_tabDetails = new TabControl();
                m_tabDetails.Name = DEF_TABCTRL_NAME;
                m_tabDetails.Location = LstViewLocPt;
                m_tabDetails.Size = LstViewSize;
                m_tabDetails.TabStop = true;
                m_tabDetails.TabIndex = (int)TabIndexNS.EInstIdx.dlgListVw;

                //create the two tabs - normal and patch tabs
                TabPage NormalInstallerPage = new TabPage(m_NormalTitle);
                TabPage PatchesPage = new TabPage(m_PatchTitle);

                //generate each ListView and put in appropriate Tab Ctrl

                //adjust location and sizing
                LstViewLocPt.X = 10;
                LstViewLocPt.Y = 12;
                // For example, a 558 pixel wide tab control gives 558 - 1 - 27 = 530 pixels for
                // the list.
                LstViewSize.Width = (m_tabDetails.Width - 1) - 27; // 27 = 20 (width of vertical scroll bar ) + 6 (left border) + 1 (right border)
                // For example, a 300 pixel high tab control gives 300 - 37 - 10 = 253 pixels for
                // the list.
                LstViewSize.Height = (m_tabDetails.Height - 37) - 10;   // 37 = 24 (top tab control) + 10 (bottom border) + 3 (for the selected border?)

                //normal tab
                m_lvNormalInstallers = GenerateListView(DEF_LV_INSTALLERS_NAME, LstViewLocPt, LstViewSize, false, false);

                //tabbing order
                m_lvNormalInstallers.TabStop = true;
                // Both lists get the same TabIndex because each sits on its own tab page, so they
                // never compete in the same tab order.
                m_lvNormalInstallers.TabIndex = (int)TabIndexNS.EInstIdx.dlgTab + 1;
                m_lvNormalInstallers.ForeColor = SystemColors.ControlText;


                //add to the tab page
                NormalInstallerPage.Controls.Add(m_lvNormalInstallers);

                //patches tab
                m_lvPatchInstallers = GenerateListView(DEF_LV_PATCHES_NAME, LstViewLocPt, LstViewSize, true, true);

                //tabbing order
                m_lvPatchInstallers.TabStop = true;
                m_lvPatchInstallers.TabIndex = (int)TabIndexNS.EInstIdx.dlgTab + 1;
                m_lvPatchInstallers.ForeColor = SystemColors.ControlText;

                PatchesPage.Controls.Add(m_lvPatchInstallers);

                //add the tabs to the tab control
                m_tabDetails.TabPages.Add(NormalInstallerPage);
                m_tabDetails.TabPages.Add(PatchesPage);

                //add tabs to the main controls collection
                Controls.Add(m_tabDetails);

                // LastControl is the lowest control on the form. The Layout handler uses it to
                // place the hidden Cancel button, and the OK, Copy and Print buttons take their
                // position from that button.
                LastControl = m_tabDetails;

                //set current page as the normal tab
                m_tabDetails.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Generate the "normal" installers details list view
        /// </summary>
        /// <param name="Name">Object name used when the list view added to the UI</param>
        /// <param name="LocPt">X,Y location</param>
        /// <param name="LstVwSize">Size of list view</param>
        /// <param name="UseTabCtrl">true if the list view will be placed on a TabControl.TabPage, false otherwise</param>
        /// <param name="IsPatches">true if the listview will be used a list of patches, false otherwise</param>
        /// <returns>The list view control</returns>
        private ListView GenerateListView(string Name, Point LocPt, Size LstVwSize, bool UseTabCtrl, bool IsPatches)
        {
            ListView LstVw = new ListView();
            LstVw.Name = Name;
            LstVw.Location = LocPt;
            LstVw.Size = LstVwSize;
            LstVw.View = View.Details;
            LstVw.ForeColor = SystemColors.ControlText;
            LstVw.FullRowSelect = false;
            LstVw.TabIndex = 0;
            LstVw.TabStop = false;

            if (!UseTabCtrl)
            {
                LstVw.Columns.Add(string.Empty, LV_COL_WIDTHS_NOTAB[0], HorizontalAlignment.Center);

                if (!IsPatches)
                {
                    LstVw.Columns.Add(m_NormalColHdr1, LV_COL_WIDTHS_NOTAB[1], HorizontalAlignment.Left);
                    LstVw.Columns.Add(m_NormalColHdr2, LV_COL_WIDTHS_NOTAB[2], HorizontalAlignment.Center);
                    LstVw.Columns.Add(m_NormalColHdr3, LV_COL_WIDTHS_NOTAB[3], HorizontalAlignment.Center);
                }
                else
                {
                    LstVw.Columns.Add(m_PatchColHdr1, LV_COL_WIDTHS_NOTAB[1], HorizontalAlignment.Left);
                    LstVw.Columns.Add(m_PatchColHdr2, LV_COL_WIDTHS_NOTAB[2], HorizontalAlignment.Center);
                    LstVw.Columns.Add(m_PatchColHdr3, LV_COL_WIDTHS_NOTAB[3], HorizontalAlignment.Center);
                }
            }
            else
            {
                LstVw.Columns.Add(String.Empty, LV_COL_WIDTHS_TABS[0], HorizontalAlignment.Center);

                if (!IsPatches)
                {
                    LstVw.Columns.Add(m_NormalColHdr1, LV_COL_WIDTHS_TABS[1], HorizontalAlignment.Left);
                    LstVw.Columns.Add(m_NormalColHdr2, LV_COL_WIDTHS_TABS[2], HorizontalAlignment.Center);
                    LstVw.Columns.Add(m_NormalColHdr3, LV_COL_WIDTHS_TABS[3], HorizontalAlignment.Center);
                }
                else
                {
                    // For the patches list inside a tab, the widths come from LV_COL_WIDTHS_NOTAB,
                    // not from the tab widths.
                    LstVw.Columns.Add(m_PatchColHdr1, LV_COL_WIDTHS_NOTAB[1], HorizontalAlignment.Left);
                    LstVw.Columns.Add(m_PatchColHdr2, LV_COL_WIDTHS_NOTAB[2], HorizontalAlignment.Center);
                    LstVw.Columns.Add(m_PatchColHdr3, LV_COL_WIDTHS_NOTAB[3], HorizontalAlignment.Center);
                }
            }

            return LstVw;
        }

        /// <summary>
        /// Send all the data from the List Views over to the Clipboard (for pasting elsewhere)
        /// </summary>
        private void SendDataToClipboard()
        {
            Clipboard.SetDataObject(GetAllFormattedDetailsCopy().ToString(), false);
        }

        /// <summary>
        /// Send all the data from the List Views over to the printer.
        /// Includes formatting.
        /// </summary>
        private void SendDataToPrinter()
        {
            // Exceptions thrown by PrintDocument, such as one for a bad printer, are caught here
            // and shown as a message box.
            try
            {
                PrintDocument pd = new PrintDocument();

                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage); 
                pd.Print();
            }
            catch
            {
                //invalid printer name?
                SendSafeMessageBoxEvent(new BackgroundWinNS.CSendMessageBoxEventArgs(this,
                    LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_PRINTER") + Environment.NewLine +
                    LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_VERIFYPRINTER"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1));
            }
        }

        /// <summary>
        /// Returns a formatted string with both the Normal and Patch sections data in it. Used by
        /// copy operation.
        /// </summary>
        /// <returns>string with formatted data</returns>
        private StringBuilder GetAllFormattedDetailsCopy()
        {
            DateTime CurDTStamp = System.DateTime.Now;

            // The copied text starts with the local short date and time, followed by a blank line.
            StringBuilder FullCopyStr = new StringBuilder(CurDTStamp.ToShortDateString());
            FullCopyStr.AppendLine(" " + CurDTStamp.ToShortTimeString());
            FullCopyStr.AppendLine();

            // The branch conditions match the ones in GenerateUI, so a list view is only read when
            // it was created. When there are neither products nor patches, only the date and time
            // are copied.
            if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) &&
                (m_LocalPatchesCollection.Count > 0))
            {
                FormatHeaderCopy(ref FullCopyStr, m_NormalTitle, false);

                FullCopyStr.AppendLine(FormatListViewDataCopy(m_lvNormalInstallers).ToString());
                FullCopyStr.AppendLine();
                FormatHeaderCopy(ref FullCopyStr, m_PatchTitle, true);

                // The last section does not end with a line break, because FormatListViewDataCopy
                // removes the final newline.
                FullCopyStr.Append(FormatListViewDataCopy(m_lvPatchInstallers));
            }
            else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) && (m_LocalPatchesCollection.Count <= 0))
            {
                //if no "updated" products are used, just use normal tabs
                FormatHeaderCopy(ref FullCopyStr, m_NormalTitle, false);

                FullCopyStr.Append(FormatListViewDataCopy(m_lvNormalInstallers));
            }
            else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) <= 0) && (m_LocalPatchesCollection.Count > 0))
            {
                FormatHeaderCopy(ref FullCopyStr, m_PatchTitle, true);

                FullCopyStr.Append(FormatListViewDataCopy(m_lvPatchInstallers));
            }

            return FullCopyStr;
        }

        /// <summary>
        /// Converts a ListView details to CPrintLine object
        /// </summary>
        /// <param name="DataTable">Table to insert the LstVew Data into</param>
        /// <param name="LstVw">the list view object</param>
        /// <param name="e">PrintPageEventArgs object to be used for margin determinations</param>
        /// <param name="SectionTitle">Section Title to be used for the printed output</param>
        private void GetPrintDataTable(
            ref CPrintDataTable DataTable, 
            ref ListView LstVw, 
            PrintPageEventArgs e, 
            string SectionTitle, bool IsPatches)
        {
            CPrintDataRow DataRow = new CPrintDataRow();
          
            DateTime CurDTStamp = System.DateTime.Now;
            // Each print job starts with a date and time row, a gap, the section title, another
            // gap, the headers, one more gap, and then the data rows.
            CPrintDataItem DataItem = new CPrintDataItem(CurDTStamp.ToShortDateString() + " " + CurDTStamp.ToShortTimeString(), e.MarginBounds.Left, m_BldFnt);
            DataRow.Add(DataItem);

            DataTable.Add(DataRow);
            
            //Add empty row between date/time, section title and column headers
            DataItem = new CPrintDataItem(Environment.NewLine + Environment.NewLine, e.MarginBounds.Left, m_BldFnt);
            DataRow = new CPrintDataRow(DataItem);

            DataTable.Add(DataRow);
            
            //Title line
            DataItem = new CPrintDataItem(SectionTitle, e.MarginBounds.Left, m_BldFnt);
            DataRow = new CPrintDataRow(DataItem);

            DataTable.Add(DataRow);
            
            //Add empty row between date/time, section title and column headers
            DataItem = new CPrintDataItem(Environment.NewLine + Environment.NewLine, e.MarginBounds.Left, m_BldFnt);
            DataRow = new CPrintDataRow(DataItem);

            DataTable.Add(DataRow);
            
            //------------------
            //Add column headers
            string ColHdr = m_NormalColHdr1;

            //Product name
            if (IsPatches)
            {
                ColHdr = m_PatchColHdr1;
            }
            
            DataItem = new CPrintDataItem(ColHdr, e.MarginBounds.Left, m_BldULFnt);
            DataRow = new CPrintDataRow(DataItem);

            //Installed column 
            ColHdr = m_NormalColHdr2;

            if (IsPatches)
            {
                ColHdr = m_PatchColHdr2;
            }

            // The columns are placed at fixed offsets from the left margin, 320 and 470 units.
            // Long product names can run into the second column.
            DataItem = new CPrintDataItem(ColHdr, (int)(e.MarginBounds.Left + COL2_LEFT_OFFSET), m_BldULFnt);
            DataRow.Add(DataItem);
            
            //Install Media ver column

            ColHdr = m_NormalColHdr3;

            if (IsPatches)
            {
                ColHdr = m_PatchColHdr3;
            }

            DataItem = new CPrintDataItem(ColHdr, (int)(e.MarginBounds.Left + COL3_LEFT_OFFSET), m_BldULFnt);
            DataRow.Add(DataItem);

            DataTable.Add(DataRow);
            

            //Add empty row between column headers and detail rows
            DataItem = new CPrintDataItem(Environment.NewLine + Environment.NewLine, e.MarginBounds.Left, m_NormalFnt);
            DataRow = new CPrintDataRow(DataItem);

            DataTable.Add(DataRow);
            

            //-------------------
            //Add data rows
            foreach (ListViewItem LstViewItem in LstVw.Items)
            {
                //Product name
                DataItem = new CPrintDataItem(LstViewItem.SubItems[1].Text, e.MarginBounds.Left, m_NormalFnt);
                DataRow = new CPrintDataRow(DataItem);

                //Installed column 
                DataItem = new CPrintDataItem(LstViewItem.SubItems[2].Text, (int)(e.MarginBounds.Left + COL2_LEFT_OFFSET), m_NormalFnt);
                DataRow.Add(DataItem);

                //Install Media ver column
                DataItem = new CPrintDataItem(LstViewItem.SubItems[3].Text, (int)(e.MarginBounds.Left + COL3_LEFT_OFFSET), m_NormalFnt);
                DataRow.Add(DataItem);

                DataTable.Add(DataRow);
            } //end foreach
        }

        /// <summary>
        /// Send the rows of the data table to the printer, one page at a time
        /// </summary>
        /// <param name="DataTable">Table holding the rows to print</param>
        /// <param name="e">PrintPageEventArgs e</param>
        private static void SendDataTableToPrinter(ref CPrintDataTable DataTable, PrintPageEventArgs e)
        {
            float YPos;
            CPrintDataRow DataRow;
            int i, LastLineIdx;

            YPos = e.MarginBounds.Top;
            LastLineIdx = DataTable.Count - 1;

            // Rows are printed starting at m_StartLineIdx, which is static and carries over
            // between PrintPage calls. The first call prints from row 0 and each later call
            // resumes at the first row that did not fit. It is shared across instances, so two
            // print jobs running at once would disturb each other's position.
            for (i = m_StartLineIdx; i <= LastLineIdx; i++)
            {
                // The bottom is checked before a row is drawn, so the last row can begin just
                // above the margin and run past it. A page always gets at least one row, which
                // keeps a tall row from looping forever.
                if (YPos >= e.MarginBounds.Bottom)
                    break;

                DataRow = DataTable[i];

                foreach (CPrintDataItem DataItem in DataRow)
                {
                    //Add each field (cell) to the YPos (row), in the DataRow
                    e.Graphics.DrawString(DataItem.ItemText, DataItem.ItemFont, Brushes.Black, DataItem.ItemLeft, YPos, new StringFormat());
                }

                //calculate the next line position based on the height of the font according to the printer
                YPos += DataRow.GetFontHeight(e.Graphics);

            } //end for loop

            // If the loop broke out early because the page bottom was reached, i points at the
            // first row not yet printed. Setting HasMorePages asks the framework to raise
            // PrintPage again, and that call continues from this row.
            if (i <= LastLineIdx) //----------------> Not the last page (all rows printed)
            {
                //continue with the first row not yet printed on the next page
                m_StartLineIdx = i;
                e.HasMorePages = true;
            }
            else
            {
                // Clearing the table and resetting the index to 0 on the last page is required.
                // pd_PrintPage rebuilds the table only when m_StartLineIdx is 0, so without the
                // clear a second print would add a duplicate set of rows to the old ones.
                DataTable.Clear();
                m_StartLineIdx = 0; //--------------> Last page (all rows printed)
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Format a column headers and 
        /// </summary>
        /// <param name="FullTextStr">object containing all the headers (both normal and patch strings are stored here)</param>
        /// <param name="Title">the string to be used as the header for that particular collection of rows (data)</param>
        private static void FormatHeaderCopy(ref StringBuilder FullTextStr, string Title, bool IsPatches)
        {
            FullTextStr.Append(Title);
            FullTextStr.Append(Environment.NewLine);

            if (!IsPatches)
            {
                FullTextStr.Append(m_NormalColHdr1);
                FullTextStr.Append("\t");
                FullTextStr.Append(m_NormalColHdr2);
                FullTextStr.Append("\t");
                FullTextStr.Append(m_NormalColHdr3);
            }
            else
            {
                FullTextStr.Append(m_PatchColHdr1);
                FullTextStr.Append("\t");
                FullTextStr.Append(m_PatchColHdr2);
                FullTextStr.Append("\t");
                FullTextStr.Append(m_PatchColHdr3);
            }

            FullTextStr.Append(Environment.NewLine);
        }

        /// <summary>
        /// Deliver a formatted string of the output data of a list view. The format designed to 
        /// be pasted on a spreadsheet tool (Excel - where each tab corrensponds to a subject of 'columns' [known as fields].
        /// Data on each list view is send for pasting on its own column.
        /// </summary>
        /// <param name="LstVw"></param>
        /// <returns></returns>
        private static StringBuilder FormatListViewDataCopy(ListView LstVw)
        {
            StringBuilder DataCopyStr = new StringBuilder();

            foreach (ListViewItem LstViewItem in LstVw.Items)
            {
                DataCopyStr.Append(LstViewItem.SubItems[1].Text);
                DataCopyStr.Append("\t");
                DataCopyStr.Append(LstViewItem.SubItems[2].Text);
                DataCopyStr.Append("\t");
                DataCopyStr.AppendLine(LstViewItem.SubItems[3].Text);
            }

            // The trailing newline is removed so that the caller decides the spacing between
            // sections. An empty list gives an empty string.
            if (DataCopyStr.ToString().EndsWith(Environment.NewLine))
            {
                //remove last EOL 
                DataCopyStr.Remove((DataCopyStr.Length - Environment.NewLine.Length), Environment.NewLine.Length);
            }

            return DataCopyStr;
        }

		#region Event Handlers
		
        /// <summary>
        /// Event Handler when we want to print all the details to a printer
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">PrintPageEventArgs object</param>
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) &&
                    (m_LocalPatchesCollection.Count > 0))
                {
                    // When both lists exist, only the selected tab is printed: index 0 prints
                    // products and any other index prints patches.
                    if (m_tabDetails != null)
                    {
                        if (m_tabDetails.SelectedIndex == 0)
                        {
                            // The table is built only on the first page, when the index is 0.
                            // Later pages reuse the rows already built, because building again
                            // would append every row a second time.
                            if (m_StartLineIdx == 0)
                            {
                                GetPrintDataTable(ref m_NormalDataTable, ref m_lvNormalInstallers, e, m_NormalTitle, false);
                            }

                            SendDataTableToPrinter(ref m_NormalDataTable, e);
                        }
                        else
                        {
                            if (m_StartLineIdx == 0)
                            {
                                GetPrintDataTable(ref m_PatchDataTable, ref m_lvPatchInstallers, e, m_PatchTitle, true);
                            }

                            SendDataTableToPrinter(ref m_PatchDataTable, e);
                        }
                    }
                }
                else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) > 0) && (m_LocalPatchesCollection.Count <= 0))
                {
                    //if no "updated" products are used, use only normal tabs
                    if (m_StartLineIdx == 0)
                    {
                        GetPrintDataTable(ref m_NormalDataTable, ref m_lvNormalInstallers, e, m_NormalTitle, false);
                    }

                    SendDataTableToPrinter(ref m_NormalDataTable, e);
                }
                else if ((BackWindow.AllNormalInstallersCollection.GetTotalNumSelectedInstallers(false) <= 0) && (m_LocalPatchesCollection.Count > 0))
                {
                    if (m_StartLineIdx == 0)
                    {
                        GetPrintDataTable(ref m_PatchDataTable, ref m_lvPatchInstallers, e, m_PatchTitle, true);
                    }

                    SendDataTableToPrinter(ref m_PatchDataTable, e);
                }
            }
            catch
            {
                //invalid printer name?
                SendSafeMessageBoxEvent(new BackgroundWinNS.CSendMessageBoxEventArgs(this,
                    LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_PRINTER") + Environment.NewLine +
                    LocalStrNS.CLocalStr.GetRCStr("CINSTALLATIONDETAILSDLG_VERIFYPRINTER"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1));
            }
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {  
            SendDataToClipboard();
        }

        private void btnPrint_Click(object sender, System.EventArgs e)
        {
            SendDataToPrinter();
        }

       /// <summary>
        /// Repositions layout elements when the dialog form elements need to be recalculated
        /// </summary>
        private void CInstallationDetailsDlg_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            SuspendLayout();

            // On small resolutions the form is shrunk to fit just below LastControl. The Cancel
            // button is placed one button height below it, and the visible buttons copy its Top.
            if (SetupInitNS.CSetupInit.IsSpecialSmallResolution(this) && (LastControl != null))
            {
                Size = new Size(Width, LastControl.Bottom + (4 * CancelBtn.Height));
                CancelBtn.Top = LastControl.Bottom + CancelBtn.Height;
            }

            //move Print and Copy buttons
            btnOK.Top = CancelBtn.Top;
            btnCopy.Top = btnOK.Top;
            btnPrint.Top = btnCopy.Top;

            //hide inherited buttons
            BackBtn.Visible = false;
            // The inherited navigation buttons are hidden every time layout runs. CancelBtn stays
            // as the position reference even though it is not visible.
            CancelBtn.Visible = false;
            NextBtn.Visible = false;

            //reposition elements of this base dialog
            btnCopy.Left = (Width / 2) - (btnCopy.Width / 2);
            btnPrint.Left = (Width / 4) - (btnPrint.Width / 2);
            btnOK.Left = (3 * Width / 4) - (btnOK.Width / 2);

            ReCenterForm();

            ResumeLayout(true);
        }

		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CInstallationDetailsDlg));
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();

            resources.ApplyResources(btnPrint, "btnPrint");
            btnPrint.Name = "btnPrint";
            btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            resources.ApplyResources(btnCopy, "btnCopy");
            btnCopy.Name = "btnCopy";
            btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            AcceptButton = btnOK;
            CancelButton = btnOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(btnPrint);
            this.Controls.Add(btnCopy);
            this.Controls.Add(btnOK);
            this.Name = "CInstallationDetailsDlg";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CInstallationDetailsDlg_Layout);
            Controls.SetChildIndex(btnOK, 0);
            Controls.SetChildIndex(btnCopy, 0);
            Controls.SetChildIndex(btnPrint, 0);

            this.ResumeLayout(false);
        }
        #endregion
    }


    public class CPrintDataItem
    {
        private int m_ItemLeft;
        private string m_Text = string.Empty;
        private Font m_Font;

        public CPrintDataItem(string Text, int LocLeft, Font Fnt)
        {
            m_Text = Text;
            m_ItemLeft = LocLeft;
            m_Font = Fnt;
        }
        public string ItemText
        {
            get
            {
                return m_Text;
            }
        } // end ItemText

        public int ItemLeft
        {
            get
            {
                return m_ItemLeft;
            }
        } // end ItemLeft

        public Font ItemFont
        {
            get
            {
                return m_Font;
            }
        }
    }  // end CPrintDataItem

    public class CPrintDataRow : System.Collections.CollectionBase
    {
        public CPrintDataRow()
        { }

        public CPrintDataRow(CPrintDataItem Item)
        {
            Add(Item);
        }

        public void Add(CPrintDataItem Item)
        {
            List.Add(Item);
        }

        public float GetFontHeight(Graphics Grphs)
        {
            // The row height comes from the font of the first item only, so a row must never be
            // empty. Every row built in GetPrintDataTable starts with at least one item.
            CPrintDataItem Itm = (CPrintDataItem)List[0];
            return Itm.ItemFont.GetHeight(Grphs);
        }
    }

    public class CPrintDataTable : System.Collections.CollectionBase
    {
        public CPrintDataTable()
        { }

        public void Add(CPrintDataRow DataRow)
        {
            List.Add(DataRow);
        }

        public CPrintDataRow this[int index]  // Readonly property
        {
            get
            {
                return ((CPrintDataRow)List[index]);
            }
        }

    }
}
