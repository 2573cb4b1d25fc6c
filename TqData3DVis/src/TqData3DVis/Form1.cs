/*
 * Loads a delimited text file of categorized samples and draws the samples of the chosen
 * categories as coloured glyphs, using three user-chosen numeric columns as X, Y and Z, both in
 * the 3D ActiveX view and in the navigation control. OpenFile fills the sample array, the category
 * maps and both grids. Almost every later change (axis, category list, colour, row order) restarts
 * timer1, and its tick calls RenderData, which rebuilds every dataset. RenderData records, for
 * each shown category and usage state, the 3D dataset id, the navigation point set id and the
 * sample indices behind the points; picking, the context menu and clipboard copy all read those
 * maps through m_SelectPoint. Re-marking a point's state rebuilds only the two datasets involved,
 * and closing the form writes the samples to a sibling _mod.txt file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Diagnostics;

using VtkUtilities;
using Vis3DNavigation;


namespace TqData3DVis
{
    public partial class Form1 : Form, IMainFormFeedBack
    {
        /// <summary>
        /// The three arrays below are parallel: position k in each describes the same usage state,
        /// and that position is also the second index of m_arr3DViewDataIDs and m_arrCatDataLinks.
        /// Samples whose state is not listed here are never drawn.
        /// </summary>
        private readonly StandardStates[] m_PtStateOrder = {StandardStates.Calibration, StandardStates.Validation,
                                                            StandardStates.Ignored, StandardStates.OtherFixed};
        /// <summary>
        /// Glyph per state position: Calibration gets a star, Validation a diamond, Ignored a
        /// triangle and OtherFixed a circle. ConvertShapeId turns each into the matching navigation
        /// chart point type.
        /// </summary>
        private readonly OMVISUALLib.PointGlyphs[] m_PtStateShapes = {OMVISUALLib.PointGlyphs.StarGlyph, OMVISUALLib.PointGlyphs.DiamondGlyph, 
                                                                      OMVISUALLib.PointGlyphs.TriangleGlyph, OMVISUALLib.PointGlyphs.CircleGlyph};
        /// <summary>
        /// Display names shown on the Usage line of the tooltip and in the clipboard text.
        /// </summary>
        private readonly string[] m_PtStateNames = {"Calibration", "Validation", "Ignored", "Other non-editable"};
        /// <summary>
        /// Points whose state has enum value 0 are drawn in this colour instead of their category
        /// colour. For this reason the colour dialog handler refuses near-black category colours.
        /// </summary>
        private readonly System.Drawing.Color m_Color4Ignored = System.Drawing.Color.Black;
        /// <summary>
        /// Linear search over m_PtStateOrder that returns the parallel name, or "?" for a state not
        /// in that list.
        /// </summary>
        private string StateIdToName(StandardStates state)
        {
            for(int nind = 0; nind < m_PtStateOrder.Length; nind++)
            {
                if (state == m_PtStateOrder[nind])
                    return m_PtStateNames[nind];
            }
            return "?";
        }
        private string m_FileName;
        /// <summary>
        /// After OpenFile, CategoryIndx is shifted so that the smallest category present is 0.
        /// SampleState is changed in place by the context menu and by Undo, and this whole array is
        /// what closing the form saves.
        /// </summary>
        private CatSample[] m_arrSamples;
        private string[] m_hdrColumnHeaders;
        private string[] m_hdrCategories;
        /// <summary>
        /// Maps a grid row Tag (0-based position among the categories present) to a category index
        /// that matches both CategoryIndx and m_hdrCategories. Example: a file using categories 2,
        /// 5 and 9 is shifted to 0, 3 and 7, so this holds {0, 3, 7} and row Tag 1 means category
        /// 3.
        /// </summary>
        private int[] m_ActivCategories;
        /// <summary>
        /// Indexed [selected-row position][state position]; each entry lists sample indices in the
        /// same order their coordinates were passed to the views, so the k-th point of a dataset is
        /// sample links[k].
        /// </summary>
        private int[][][] m_arrCatDataLinks;//category in vis 3D to data link by created catalogs
        /// <summary>
        /// Indexed [selected-row position][state position, 0 or 1]: column 0 holds the 3D dataset
        /// id, or 0 when that state had no points; column 1 holds the navigation point set id.
        /// </summary>
        private int[][,] m_arr3DViewDataIDs;
        
        /// <summary>
        /// ARGB of each selected-row position as of the last RenderData. The context menu uses it
        /// to redraw datasets in the same colours without a full render.
        /// </summary>
        private int[] m_SelectArgbs;
        private SampleParamTypes[] m_hdrColumnTypes;
        private string m_title;
        private DisplayColorPalette m_AvailColorPalette;
        /// <summary>
        /// Category palette indexed by row Tag modulo its length. It starts from
        /// DisplayColorPalette's palette, OpenFile may lengthen it, and the colour dialog handler
        /// edits it.
        /// </summary>
        private System.Drawing.Color[] m_SelColors;

        /// <summary>
        /// Created on the first render and reused by later ones.
        /// </summary>
        private WaitMsg m_modelessWaitPrompt;
        /// <summary>
        /// Recreated at the end of every RenderData and null before the first one. While it is
        /// null, HideToolTip and the pick handler skip all tooltip work.
        /// </summary>
        private ToolTip m_toolTip4Comp = null;
        private bool m_toolTipIsNew;
        AboutDlg m_AboutDlg;
        struct XYZ
        {
            public float _x, _y, _z;
            public XYZ(float x, float y, float z)
            {
                _x = x; _y = y; _z = z;
            }
        }

        /// <summary>
        /// Remembers the last picked point. SelCategIndx is the selected-table row position, which
        /// is also the first index of the id and link maps; SrcPointIndx indexes m_arrSamples. A
        /// category index of -1 marks it invalid. Invalidate leaves the sample index untouched, so
        /// read SrcPointIndx only when IsValid is true.
        /// </summary>
        struct SelectedPoint
        {
            private int _selCategIndx;
            private int _srcPointIndx;
            public void SetParams(int selCatIndx, int srcPtIndx)
            {
                _selCategIndx = selCatIndx; _srcPointIndx = srcPtIndx;
            }
            public void Invalidate()
            {
                _selCategIndx = -1;
            }
            public bool IsValid
            {
                get { return _selCategIndx != -1; }
            }
            public int SelCategIndx
            {
                get { return _selCategIndx; }
            }
            public int SrcPointIndx
            {
                get { return _srcPointIndx; }
            } 
        }
        private SelectedPoint m_SelectPoint = new  SelectedPoint();
        /// <summary>
        /// Guards the colour button handler so a second click while its dialog is open is ignored.
        /// </summary>
        private SoftLock m_slock = new SoftLock();
        /// <summary>
        /// Builds the grid columns, configures the 3D control and wires the navigation and
        /// cell-button events. If the first argument names a file, it opens that file and schedules
        /// the first render.
        /// </summary>
        public Form1(string[] args)
        {
            InitializeComponent();
            m_AvailColorPalette = new DisplayColorPalette();
            this.Text = "";
            ctrlResultComps.MultiSelect = true;
            ctrlSelectedComps.MultiSelect = true;

            // The Categories table gets an integer "#" column and a name column. The selected
            // table gets clones of both, a colour text column and a button column, giving indices
            // 0 id, 1 name, 2 colour and 3 button. SetSelectionColorCells, RenderData and the
            // colour handler address these columns by number.
            DataGridViewColumn IDcol = new DataGridViewColumn();
            IDcol.HeaderText = "#";
            IDcol.Name = "id";
            IDcol.ReadOnly = true;
            IDcol.SortMode = DataGridViewColumnSortMode.Automatic;
            DataGridViewCell dgvc;
            dgvc = new DataGridViewTextBoxCell();
            dgvc.ValueType = typeof(int);
            IDcol.CellTemplate = dgvc;
            ctrlResultComps.Columns.Add(IDcol);
            IDcol.Width = 40;

            DataGridViewColumn Namecol = new DataGridViewColumn();
            Namecol.HeaderText = "Category name";
            Namecol.Name = "name";
            Namecol.ReadOnly = true;
            Namecol.SortMode = DataGridViewColumnSortMode.Automatic;
            Namecol.Width = 240;
            
            dgvc = new DataGridViewTextBoxCell();
            dgvc.ValueType = typeof(string);
            Namecol.CellTemplate = dgvc;
            ctrlResultComps.Columns.Add(Namecol);

            DataGridViewColumn idc = (DataGridViewColumn)IDcol.Clone(); //The name and ID is the same.
            DataGridViewColumn namec = (DataGridViewColumn)Namecol.Clone(); //The name and ID is the same.
            // After these assignments, both tables use the same cell template objects for their id
            // and name columns.
            idc.CellTemplate = IDcol.CellTemplate;
            namec.CellTemplate = Namecol.CellTemplate;
            ctrlSelectedComps.Columns.Add(idc);
            ctrlSelectedComps.Columns.Add(namec);

            DataGridViewColumn coloc = new DataGridViewColumn();
            coloc.HeaderText = "Color";
            coloc.Name = "color";
            coloc.ReadOnly = true;
            coloc.DividerWidth = 0;
            coloc.Width = 120;
            coloc.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            
            dgvc = new DataGridViewTextBoxCell();
            coloc.CellTemplate = dgvc;
            ctrlSelectedComps.Columns.Add(coloc);
            // The button column lands at index 3. SetSelectionColorCells paints its cells in the
            // category colour.
            ctrlSelectedComps.AddButtonColumn("...", "Color", BackColor);

            // Gives each selected-table column the width of the Categories column at the same
            // index, so the id and name columns line up.
            for (int nCol = 0; nCol < ctrlResultComps.GridView.Columns.Count; nCol++)
            {
                ctrlSelectedComps.GridView.Columns[nCol].Width = ctrlResultComps.GridView.Columns[nCol].Width;
            }

            m_SelColors = m_AvailColorPalette.ColorPaletteCopy;
            axSerVisual1.Shading = OMVISUALLib.LightingOptions.NoLighting;
            axSerVisual1.ViewOptions = (int)(OMVISUALLib.ViewOptionsDef.ClipSurfacesView | OMVISUALLib.ViewOptionsDef.CameraViewAwaireness |
                OMVISUALLib.ViewOptionsDef.CameraRotateResetAllAxesMode);
            axSerVisual1.CursorType = OMVISUALLib.CursorOptions.CircleWithSpotCursor;
            axSerVisual1.UseAutomaticCursorColor = false;
            axSerVisual1.CustomCursorColor = System.Drawing.Color.LightGray;
            // Enables the callbacks for camera change, cursor state, right click and point pick,
            // the four events the designer wires to handlers. The flags are combined as shorts and
            // cast back to the enum.
            axSerVisual1.EnabledCallbackEvents = (OMVISUALLib.CallBackEventIDs)((short)OMVISUALLib.CallBackEventIDs.CameraViewChange |
                     (short)OMVISUALLib.CallBackEventIDs.CursorStateChange | (short)OMVISUALLib.CallBackEventIDs.MouseRightClick |
                     (short)OMVISUALLib.CallBackEventIDs.PointPick);
            
            // No point counts as selected until a pick happens.
            m_SelectPoint.Invalidate();

            navigationControl1.OnXYZRangeChangeEvent += new XYZRangesChangeEventHandler(navigationControl1_OnXYZRangeChangeEvent);
            navigationControl1.OnFullViewRequestEvent += new FullViewRequestEventHandler(navigationControl1_OnFullViewRequestEvent);
            ctrlSelectedComps.OnCellButtonClick += new DataGridViewCellEventHandler(ctrlSelectedComps_OnCellButtonClick);
            // Only a non-empty first argument is used. When that file opens, the Open menu item is
            // hidden, and timer1 defers the render until the message loop runs.
            if (args != null && args.Length > 0 && args[0].Length > 0)
            {
                m_FileName = args[0];
                if (OpenFile())
                {
                    openToolStripMenuItem.Visible = false;
                    timer1.Interval = 10;
                    timer1.Start();
                }
            }
            // timer2 is started by HideToolTip and, 300 ms later, refreshes the 3D view once.
            timer2.Interval = 300;
        }

        /// <summary>
        /// A full-view request from the navigation control resets both the navigation ranges and
        /// the 3D view's min/max and numeric scales, the same pair of calls as View &gt; Full
        /// Range.
        /// </summary>
        void navigationControl1_OnFullViewRequestEvent(object sender)
        {
            navigationControl1.ResetToFullView();
            axSerVisual1.ResetView(OMVISUALLib.ResetViewParams.ResetMinMaxAndNumericScales);
        }

        /// <summary>
        /// Part of IMainFormFeedBack. Dropping the reference makes the next About click create a
        /// new dialog instead of raising a closed one.
        /// </summary>
        public void AboutClosed()
        {
            m_AboutDlg = null;
        }
        /// <summary>
        /// Each non-null range in eventArg becomes a clipping range on the matching 3D axis, with
        /// [0] as the minimum and [1] as the maximum. Clipping is removed only when all three
        /// ranges are null, and then from all three axes. An axis whose range is null while another
        /// axis has one keeps whatever clipping it already had.
        /// </summary>
        void navigationControl1_OnXYZRangeChangeEvent(object sender, XYZRanges eventArg)
        {
            Boolean X_isActive = false, Y_isActive = false, Z_isActive = false;
            if ( eventArg.XRange != null )
            {
                axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.XAxisCoordinate, eventArg.XRange[0], eventArg.XRange[1]);
                X_isActive = true;
            }
            if ( eventArg.YRange != null )
            {
                axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.YAxisCoordinate, eventArg.YRange[0], eventArg.YRange[1]);
                Y_isActive = true;
            }
            if ( eventArg.ZRange != null )
            {
                axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.ZAxisCoordinate, eventArg.ZRange[0], eventArg.ZRange[1]);
                Z_isActive = true;
            }
            if ( !X_isActive && !Y_isActive && !Z_isActive )
            {
                //disable clipping used by the depth sorting
                axSerVisual1.RemoveClippingRanges(!X_isActive, !Y_isActive, !Z_isActive);
            }
        }
        /// <summary>
        /// Starts the dialog at the previous file name and extension, then schedules a render 10 ms
        /// later.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            if (m_FileName != null)
            {
                openFileDlg.DefaultExt = Path.GetExtension(m_FileName);
            }
            openFileDlg.Filter = "Delimited ASCII text files (CSV,TXT)|*.CSV;*.TXT;*.csv;*.txt";
            openFileDlg.FileName = m_FileName;
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                m_FileName = openFileDlg.FileName;
                OpenFile();
                timer1.Interval = 10;
                timer1.Start();
            }
        }
        private bool OpenFile()
        {
            // Path.GetExtension includes the dot, so a missing extension or a one-letter one such
            // as ".c" is rejected here before the CSV/TXT check.
            string fileExt = Path.GetExtension(m_FileName);
            if (fileExt == null || fileExt.Length < 3) 
                return false;
            string fileOnlyName = Path.GetFileName(m_FileName);
            if (string.Compare(fileExt, ".CSV", true) == 0 || string.Compare(fileExt, ".TXT", true) == 0)
            {
                // The old data and both views are cleared before reading, so a failed read leaves
                // nothing from the previous file on screen.
                m_arrSamples = null;
                m_hdrColumnHeaders = null;
                m_hdrCategories = null;
                m_hdrColumnTypes = null;
                m_title = null;

                m_SelectPoint.Invalidate();
                axSerVisual1.RemoveAllDatasets(true);
                navigationControl1.ResetData("", "", "");

                try
                {
                    List<CatSample> samples;
                    TsvFileRdr.LoadTQSamplesFromTextFile(m_FileName, out m_hdrColumnTypes, out m_hdrColumnHeaders, out m_hdrCategories, out m_title, out samples);
                    m_arrSamples = samples.ToArray();

                    // The window caption is the file's title when it has one, otherwise the file
                    // name without its extension.
                    this.Text = (m_title.Length > 0) ? m_title : Path.GetFileNameWithoutExtension(m_FileName);

                    // All three axis combos list the same qualifying columns, preselecting the
                    // first, second and third of them.
                    LoadComponCombo(comboBoxX, 0);
                    LoadComponCombo(comboBoxY, 1);
                    LoadComponCombo(comboBoxZ, 2);

                    ctrlResultComps.GridView.Rows.Clear();
                    ctrlSelectedComps.GridView.Rows.Clear();

                    // Collects the distinct CategoryIndx values present in the samples, each once,
                    // in first-seen order.
                    List<int> indecesOfActCat = new List<int>();
                    foreach (CatSample  cs in m_arrSamples)
                    {
                        int categ = cs.CategoryIndx;
                        if (indecesOfActCat.Count == 0
                            || !indecesOfActCat.Exists(delegate(int it) { return it == categ; }))
                        {
                            indecesOfActCat.Add(categ);
                        }
                    }

                    // After sorting, every index is shifted so the smallest becomes 0, both in the
                    // samples and in m_ActivCategories. An empty sample list makes
                    // indecesOfActCat[0] throw, and the catch below reports that as an open
                    // failure.
                    indecesOfActCat.Sort();
                    int nFirstInd = indecesOfActCat[0];
                    if (nFirstInd != 0)
                    {
                        for (int nk = 0; nk < m_arrSamples.Length; nk++)
                            m_arrSamples[nk].CategoryIndx -= nFirstInd;
                    }
                    m_ActivCategories = new int[indecesOfActCat.Count];

                    int nInd = 0;
                    foreach (int nIndx in indecesOfActCat)
                    {
                        m_ActivCategories[nInd++] = nIndx - nFirstInd;
                    }

                    // If there are more categories than palette colours (at most 10000 counted),
                    // the palette is lengthened by repeating it. Example: 5 colours and 12
                    // categories give 12 entries, and entry 7 reuses colour 7 % 5 = 2.
                    int maxUnique = Math.Min(indecesOfActCat.Count, 10000);
                    if (maxUnique > m_SelColors.Length)
                    {
                        System.Drawing.Color[] newColorPalette = new System.Drawing.Color[maxUnique];
                        for (int nk = 0; nk < newColorPalette.Length; nk++)
                            newColorPalette[nk] = m_SelColors[nk % m_SelColors.Length];
                        m_SelColors = newColorPalette; 
                    }

                    // Every category present gets a Categories row with a 1-based "#" and Tag =
                    // its position. The first maxUnique of them also go into the selected table,
                    // so a freshly opened file shows all of its categories.
                    for (int nk = 0; nk < m_ActivCategories.Length; nk++)
                    {
                        DataGridViewRow row = new DataGridViewRow();
                        row.CreateCells(ctrlResultComps.GridView);
                        row.Cells[0].Value = nk + 1;
                        row.Cells[1].Value = m_hdrCategories[m_ActivCategories[nk]];
                        row.Tag = nk;
                        ctrlResultComps.GridView.Rows.Add(row);

                        if (nk < maxUnique)
                        {
                            row = new DataGridViewRow();
                            row.CreateCells(ctrlSelectedComps.GridView);
                            row.Cells[0].Value = nk + 1;
                            row.Cells[1].Value = m_hdrCategories[m_ActivCategories[nk]];
                            row.Tag = nk;
                            SetSelectionColorCells(row, m_SelColors[nk % m_SelColors.Length]);
                            ctrlSelectedComps.GridView.Rows.Add(row);
                        }
                    }
                    
                    int width = ctrlResultComps.GridView.Width;
                    // Rendering happens 1 ms later from the timer tick, after OpenFile has
                    // returned.
                    timer1.Interval = 1;
                    timer1.Start();
                }
                catch (Exception e)
                {
                    // The message carries the full exception text and is also written to the
                    // console; returning false keeps the constructor from hiding the Open menu.
                    string strMsg = "Error reading " + fileOnlyName + ":\n" + e.ToString();
                    Console.WriteLine(strMsg);
                    MessageBox.Show(strMsg, "Open failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                StringBuilder strMsg = new StringBuilder();
                strMsg.AppendFormat("Unsupported file extension: {0} ", fileExt);
                MessageBox.Show(strMsg.ToString(), "Open failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Rebuilds every 3D dataset and navigation point set from the selected table, the axis
        /// combos and the samples' current states. It refills m_arr3DViewDataIDs, m_arrCatDataLinks
        /// and m_SelectArgbs, and restores the navigation zoom when the data extent is unchanged.
        /// </summary>
        private void RenderData()
        {
            // The 3D axis ranges are captured before the datasets go, so they can later be
            // compared with the new data's bounds to decide whether the navigation zoom is kept.
            double[,] prevRanges  = new double[3,2];
            axSerVisual1.GetXAxisRange(ref prevRanges[0, 0], ref prevRanges[0, 1]);
            axSerVisual1.GetYAxisRange(ref prevRanges[1, 0], ref prevRanges[1, 1]);
            axSerVisual1.GetZAxisRange(ref prevRanges[2, 0], ref prevRanges[2, 1]);

            axSerVisual1.RemoveClippingRanges(true, true, true); //otherwise clipping range blocks render creation
            axSerVisual1.RemoveAllDatasets(true);

            axSerVisual1.ResetView(OMVISUALLib.ResetViewParams.ResetMinMaxAndNumericScales);

            //===================================
            // Render the data
            if (m_arrSamples == null || m_arrSamples.Length == 0)
                return;

            // With no samples or no selected categories, the view is left empty and the maps keep
            // their previous values.
            int nSelIndx;
            int nSelectCnt = ctrlSelectedComps.GridView.Rows.Count;
            if (nSelectCnt == 0)
                return;
            // The selection and maps are dropped because the datasets they pointed at were just
            // removed.
            m_SelectPoint.Invalidate();
            m_arr3DViewDataIDs = null;
            m_arrCatDataLinks = null;

            // intrCatSel maps a category index to the 1-based position of its row in the selected
            // table, or 0 when it is not shown. Example: rows tagged 2 then 0, with
            // m_ActivCategories {0, 3, 7}, give intrCatSel[7] = 1 and intrCatSel[0] = 2. drawCol
            // and baseSelCatIDs fill in the same row order.
            int[] intrCatSel = new int[m_hdrCategories.Length];
            int[] baseSelCatIDs = new int[ctrlSelectedComps.Rows.Count];
            System.Drawing.Color[] drawCol = new System.Drawing.Color[ctrlSelectedComps.Rows.Count];

            int nSelSetCur = 0;
            foreach (DataGridViewRow selRow in ctrlSelectedComps.Rows)
            {
                nSelIndx = (int)selRow.Tag;
                intrCatSel[m_ActivCategories[nSelIndx]] = nSelSetCur + 1;
                // The drawing colour is read from the colour cell, which SetSelectionColorCells
                // keeps equal to the chosen category colour.
                drawCol[nSelSetCur] = (System.Drawing.Color)(selRow.Cells[2].Style.BackColor);
                baseSelCatIDs[nSelSetCur] = m_ActivCategories[nSelIndx];
                nSelSetCur++;
            }
            // A combo's value is a header column index, and subtracting 1 gives the
            // FpParameterVals index. Example: column 3 reads FpParameterVals[2].
            Int32 activeParam1 = (Int32)comboBoxX.SelectedValue - 1;
            Int32 activeParam2 = (Int32)comboBoxY.SelectedValue - 1;
            Int32 activeParam3 = (Int32)comboBoxZ.SelectedValue - 1;

            String axs1DspName = comboBoxX.Text;
            String axs2DspName = comboBoxY.Text;
            String axs3DspName = comboBoxZ.Text;
            
            navigationControl1.ResetData(axs1DspName, axs2DspName, axs3DspName);

            // Init with 3 matches the three UpdateBar calls that follow.
            if (m_modelessWaitPrompt == null)
                m_modelessWaitPrompt = new WaitMsg();
            m_modelessWaitPrompt.Show(this);
            
            SetResolution();
            
            System.Drawing.Rectangle cltRect = this.ClientRectangle;
            System.Drawing.Point ptWait = new System.Drawing.Point(cltRect.Width / 2 - 100, cltRect.Height / 2 + 100);
            m_modelessWaitPrompt.Init(ptWait, 3);

            axSerVisual1.Refresh();
            m_modelessWaitPrompt.UpdateBar();

            // Bounds cover only the samples of shown categories. If none of those categories has
            // samples, the minimums stay at Double.MaxValue and the maximums at -Double.MaxValue.
            Double minXAxis = Double.MaxValue, maxXAxis = -Double.MaxValue;
            Double minYAxis = Double.MaxValue, maxYAxis = -Double.MaxValue;
            Double minZAxis = Double.MaxValue, maxZAxis = -Double.MaxValue;
            foreach (CatSample item in m_arrSamples)
            {
                if (intrCatSel[item.CategoryIndx] > 0)
                {
                    Single X = item.FpParameterVals[activeParam1];
                    Single Y = item.FpParameterVals[activeParam2];
                    Single Z = item.FpParameterVals[activeParam3];
                    minXAxis = Math.Min(minXAxis, X);
                    maxXAxis = Math.Max(maxXAxis, X);
                    minYAxis = Math.Min(minYAxis, Y);
                    maxYAxis = Math.Max(maxYAxis, Y);
                    minZAxis = Math.Min(minZAxis, Z);
                    maxZAxis = Math.Max(maxZAxis, Z);
                }
            }
            m_modelessWaitPrompt.UpdateBar();
            
            // The legend lists at most 30 categories, tab separated, each name cut to 15
            // characters. With 45 selected, the legend gets a final entry "...more items (31-45)".
            int nActCatNum = Math.Min(baseSelCatIDs.Length, 30);
            System.Text.StringBuilder labelsBuilder = new StringBuilder("");
            for (int nLbl = 0; nLbl < nActCatNum; nLbl++)
            {
                if (nLbl != 0)
                    labelsBuilder.Append("\t");
                int to_act_indx = baseSelCatIDs[nLbl];
                labelsBuilder.Append(m_hdrCategories[to_act_indx].Substring(0, Math.Min(15, m_hdrCategories[to_act_indx].Length)));
            }
            m_modelessWaitPrompt.UpdateBar();
            if (baseSelCatIDs.Length > 30)
            {
                labelsBuilder.AppendFormat("\t...more items ({0:d}-{1:d})", 31, baseSelCatIDs.Length);
            }
           
            #region Actual Render of Points
            
            // One ARGB per selected-row position, in row order; the custom palette and every
            // dataset colour come from this array.
            int[] selArgbs = new int[nSelectCnt];
            for (int nk = 0; nk < drawCol.Length; nk++)
            {
                selArgbs[nk] = drawCol[nk].ToArgb();
            }
            
            m_SelectArgbs = selArgbs;
                        
            // nActCatNum equals 30 exactly when 30 or more categories are selected. The palette
            // then holds the first 30 colours plus white, one per legend entry including the "more
            // items" entry. Otherwise it is selArgbs unchanged.
            if ( nActCatNum == 30 )
            {
                int[] extendedPaletteArgbs = new int[nActCatNum+1];
                for (int nk = 0; nk < extendedPaletteArgbs.Length-1; nk++)
                {
                    extendedPaletteArgbs[nk] = selArgbs[nk];
                }
                extendedPaletteArgbs[nActCatNum] = System.Drawing.Color.White.ToArgb();
                axSerVisual1.SetCustomARGBPalette(extendedPaletteArgbs);
                axSerVisual1.ColorScheme= OMVISUALLib.ColorSchemes.CustomCategoricalColorScheme;
            }
            else
            {
                axSerVisual1.SetCustomARGBPalette(selArgbs);
                axSerVisual1.ColorScheme = OMVISUALLib.ColorSchemes.CustomCategoricalColorScheme;
            }
            axSerVisual1.AxesFontFactor = 0.75F; // 3D Axis label font
            
            //legend labels
            axSerVisual1.SetLegendWithLabels((m_hdrColumnHeaders.Length > 0) ?  m_hdrColumnHeaders[0] : "Categories", //title
                                   labelsBuilder.ToString(), OMVISUALLib.LabelPositions.LabelsInColumn);
            
            // Axis titles come from the header at each combo's key; the plain letters remain when
            // that index is past the end of the headers.
            string xName = "X", yName = "Y", zName = "Z";
            if (activeParam1 + 1 < m_hdrColumnHeaders.Length)
                xName = m_hdrColumnHeaders[activeParam1 + 1];
            if (activeParam2 + 1 < m_hdrColumnHeaders.Length)
                yName = m_hdrColumnHeaders[activeParam2 + 1];
            if (activeParam3 + 1 < m_hdrColumnHeaders.Length)
                zName = m_hdrColumnHeaders[activeParam3 + 1];

            axSerVisual1.SetAxesLabels(xName, yName, zName);
            axSerVisual1.GraphStyle = (int)(OMVISUALLib.GraphStyles.Style2DPointField | OMVISUALLib.GraphStyles.StyleNoSetCenterAsOrigin);
            axSerVisual1.SetAutoScaling(OMVISUALLib.AutoscalingOptions.NumericScalingModeMask, 1.0);
            axSerVisual1.SetAutoScaling(OMVISUALLib.AutoscalingOptions.MinMaxCoordRangeEnabledMask, 1.0);
 
            // render Data Point Sets with 3D View and with Navigation Control
            List<int>[] lstCatsIndeces = new List<int>[baseSelCatIDs.Length];
            for (int nInd = 0; nInd < lstCatsIndeces.Length; nInd++)
                lstCatsIndeces[nInd] = new List<int>();
            // Sample indices are distributed into one list per selected-row position, keeping
            // their file order.
            for (int nk = 0; nk < m_arrSamples.Length; nk++)
            {//sorting by categories being show
                nSelIndx = intrCatSel[m_arrSamples[nk].CategoryIndx];
                if (nSelIndx > 0)
                    lstCatsIndeces[nSelIndx - 1].Add(nk);
            }


            m_arr3DViewDataIDs = new Int32[lstCatsIndeces.Length][,];
            m_arrCatDataLinks = new Int32[lstCatsIndeces.Length][][];
            for (int nCur = 0; nCur < lstCatsIndeces.Length; nCur++)
            {
                //Render points
                List<int>[] lstCatsStateIndeces = new List<int>[m_PtStateOrder.Length];
                List<XYZ>[] lstCatsStateParams = new List<XYZ>[m_PtStateOrder.Length];
                for (int nk = 0; nk < m_PtStateOrder.Length; nk++)
                {
                    lstCatsStateParams[nk] = new List<XYZ>();
                    lstCatsStateIndeces[nk] = new List<int>();
                }
                foreach( int index in lstCatsIndeces[nCur])
                {
                    CatSample item = m_arrSamples[index];
                    // A sample goes into the list of the first state position its state matches. A
                    // sample whose state matches none of the four is dropped and appears in no
                    // dataset.
                    for (int nk = 0; nk < m_PtStateOrder.Length; nk++)
                    {
                        if (item.SampleState == m_PtStateOrder[nk])
                        {
                            XYZ xyz = new XYZ(item.FpParameterVals[activeParam1], item.FpParameterVals[activeParam2],
                                                       item.FpParameterVals[activeParam3]);
                            lstCatsStateParams[nk].Add(xyz);
                            lstCatsStateIndeces[nk].Add(index);
                            break;
                        }
                    }
                }
                m_arr3DViewDataIDs[nCur]= new Int32[m_PtStateOrder.Length,2];
                m_arrCatDataLinks[nCur] = new Int32[m_PtStateOrder.Length][];
                
                for (int ptstate = 0; ptstate < m_PtStateOrder.Length; ptstate++)
                {
                    // The state with enum value 0 is drawn in m_Color4Ignored; every other state
                    // uses the category colour.
                    int argb = ((short)m_PtStateOrder[ptstate] == 0) ? m_Color4Ignored.ToArgb() : selArgbs[nCur];
                    Vis3DNavigation.ChartPoint.Types shapeType = ConvertShapeId(m_PtStateShapes[ptstate]);
                    if (lstCatsStateIndeces[ptstate].Count > 0)
                    {
                        // The links are copied in the same order the coordinates are flattened
                        // below as x, y, z triples, which lets the pick handler and the context
                        // menu map a point back to its sample.
                        m_arrCatDataLinks[nCur][ptstate] = new int[lstCatsStateIndeces[ptstate].Count];
                        lstCatsStateIndeces[ptstate].CopyTo(m_arrCatDataLinks[nCur][ptstate]);

                        int nInd = 0;
                        float[] array3d= new float[lstCatsStateParams[ptstate].Count*3];
                        foreach (XYZ xyz in lstCatsStateParams[ptstate])
                        {
                            array3d[nInd++] = xyz._x;
                            array3d[nInd++] = xyz._y;
                            array3d[nInd++] = xyz._z;
                        }

                        // The 3D control's id is stored in column 0 and the navigation control's
                        // id in column 1.
                        int datasetId =axSerVisual1.Add3DScatteredXYZGlyphicPoints(array3d, m_PtStateShapes[ptstate], argb);
                        m_arr3DViewDataIDs[nCur][ptstate, 0] = datasetId;

                        datasetId = (int)navigationControl1.AddPointSet(shapeType, System.Drawing.Color.FromArgb(argb), array3d);
                        m_arr3DViewDataIDs[nCur][ptstate, 1] = datasetId;
                    }
                    else
                    {
                        // An empty state gets 3D id 0, which the pick handler and the context menu
                        // treat as "no dataset". An empty navigation point set is still created,
                        // so ReplacePointSet has an id to update once points move into this state.
                        m_arrCatDataLinks[nCur][ptstate] = new int[0];
                        m_arr3DViewDataIDs[nCur][ptstate, 0] = 0;

                        int datasetId = (int)navigationControl1.AddPointSet(shapeType, System.Drawing.Color.FromArgb(argb), new float[] { });
                        m_arr3DViewDataIDs[nCur][ptstate, 1] = datasetId;
                    }               
                }
            }
            #endregion

            // If any new bound differs from the previous 3D axis range, the navigation control
            // goes back to full view. Otherwise every valid navigation range narrower than the
            // bounds is reapplied as clipping, so a zoom survives a re-render over the same data,
            // such as after a colour change.
            bool fullResetView = !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[0, 0], minXAxis) ||
                                 !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[0, 1], maxXAxis) ||
                                 !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[1, 0], minYAxis) ||
                                 !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[1, 1], maxYAxis) ||
                                 !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[2, 0], minZAxis) ||
                                 !VtkMathFunctions.BasicMath.EqualApproximately(prevRanges[2, 1], maxZAxis);
            if ( fullResetView )
            {
                navigationControl1.ResetToFullView();
            }
            else
            {
                XYZRanges prevNavRanges = navigationControl1.GetCurrentRanges();
                if ( !Double.IsInfinity(prevNavRanges.XRange[0]) && !Double.IsNaN(prevNavRanges.XRange[0]) )
                {
                    if ( !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.XRange[0], minXAxis) ||
                         !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.XRange[1], maxXAxis) )
                    {
                        axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.XAxisCoordinate, prevNavRanges.XRange[0], prevNavRanges.XRange[1]);
                    }
                }
                if ( !Double.IsInfinity(prevNavRanges.YRange[0]) && !Double.IsNaN(prevNavRanges.YRange[0]) )
                {
                    if ( !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.YRange[0], minYAxis) ||
                         !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.YRange[1], maxYAxis) )
                    {
                        axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.YAxisCoordinate, prevNavRanges.YRange[0], prevNavRanges.YRange[1]);
                    }
                }
                if ( !Double.IsInfinity(prevNavRanges.ZRange[0]) && !Double.IsNaN(prevNavRanges.ZRange[0]) )
                {
                    if ( !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.ZRange[0], minZAxis) ||
                         !VtkMathFunctions.BasicMath.EqualApproximately(prevNavRanges.ZRange[1], maxZAxis) )
                    {
                        axSerVisual1.SetClippingRange(OMVISUALLib.CoordinateAxes.ZAxisCoordinate, prevNavRanges.ZRange[0], prevNavRanges.ZRange[1]);
                    }
                }
            }
            // The new tooltip stays inactive until the next point pick.
            m_modelessWaitPrompt.Hide();
            m_toolTip4Comp = new ToolTip();
            m_toolTip4Comp.IsBalloon = true;
            m_toolTip4Comp.Active = false;
            m_toolTipIsNew = true;
        }

        private void fullRangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            navigationControl1.ResetToFullView();
            axSerVisual1.ResetView(OMVISUALLib.ResetViewParams.ResetMinMaxAndNumericScales);
        }

        /// <summary>
        /// The three resolution items act as a radio group: each click checks one and clears the
        /// other two, and SetResolution reads whichever is checked.
        /// </summary>
        private void lowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lowToolStripMenuItem.Checked = true;
            mediumToolStripMenuItem.Checked = false;
            highToolStripMenuItem.Checked = false;
            SetResolution();
        }
        private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mediumToolStripMenuItem.Checked = true;
            lowToolStripMenuItem.Checked = false;
            highToolStripMenuItem.Checked = false;
            SetResolution();
        }
        private void highToolStripMenuItem_Click(object sender, EventArgs e)
        {
            highToolStripMenuItem.Checked = true;
            lowToolStripMenuItem.Checked = false;
            mediumToolStripMenuItem.Checked = false;
            SetResolution();
        }
        private void resultTableCtrl2_Load(object sender, EventArgs e)
        {
        }
        private void Form1_Load(object sender, EventArgs e)
        {
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The timer is stopped before rendering, so each tick renders once however many changes
        /// asked for a render before it fired.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            RenderData();
        }
        /// <summary>
        /// Lists only columns from index 1 on whose type is a PC score or a concentration value,
        /// keyed by header index. Setting SelectedIndex past the row count throws, so a file with
        /// fewer than three such columns fails inside OpenFile's try and is reported there.
        /// </summary>
        private void LoadComponCombo(ComboBox cmbx, int select)
        {
            System.Data.DataTable dt = new System.Data.DataTable("Components");
            dt.Columns.Add(new System.Data.DataColumn("Key", typeof(int)));
            dt.Columns.Add(new System.Data.DataColumn("String", typeof(string)));

            for (int nInd = 1; nInd < m_hdrColumnHeaders.Length; nInd++)
            {
                if (m_hdrColumnTypes[nInd] == SampleParamTypes.PCScoreVal
                    || m_hdrColumnTypes[nInd] == SampleParamTypes.ConcentVal)
                {
                    dt.Rows.Add(new object[] { nInd, m_hdrColumnHeaders[nInd] });
                }
            }
            cmbx.DataSource = dt;
            // With ValueMember set to Key, SelectedValue returns the header column index that
            // RenderData, the pick handler and the copy handler subtract 1 from.
            cmbx.ValueMember = "Key";
            cmbx.DisplayMember = "String";
            cmbx.SelectedIndex = select;
        }
        /// <summary>
        /// An axis change waits one second before rendering, leaving time for another change.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer1.Interval = 1000;
            timer1.Start();
        }

        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer1.Interval = 1000;
            timer1.Start(); 
        }

        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer1.Interval = 1000;
            timer1.Start(); 
        }

        /// <summary>
        /// Clicking a combo cancels the pending render, so opening the drop-down to pick again does
        /// not render a choice about to be replaced; the next selection change re-arms the timer.
        /// </summary>
        private void comboBox1_MouseClick(object sender, MouseEventArgs e)
        {
            timer1.Stop();
        }
        private void comboBox2_MouseClick(object sender, MouseEventArgs e)
        {
            timer1.Stop();
        }

        private void comboBox3_MouseClick(object sender, MouseEventArgs e)
        {
            timer1.Stop();
        }

        private void copyToClipboardToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            axSerVisual1.CopyToClipboard(OMVISUALLib.DisplayCopyTypes.BitmapCopyType);
        }

        // Methods to work with color selection dialog
        private void SetSelectionColorCells(DataGridViewRow gridRow, System.Drawing.Color compColor)
        {
            // Cell 2 holds the colour that RenderData draws with. Its selection colour is set the
            // same, so the colour stays visible while the row is selected. Cell 3 is the button,
            // and it is painted only when it really is a DataGridViewButtonCell.
            int cell_id = 2;

            gridRow.Cells[cell_id].Style.BackColor = compColor;
            gridRow.Cells[cell_id].Style.SelectionBackColor = compColor;

            cell_id = 3;
            DataGridViewButtonCell btnCell = gridRow.Cells[cell_id] as DataGridViewButtonCell;
            if (btnCell != null)
            {
                btnCell.Style.ForeColor = btnCell.Style.BackColor = compColor;
            }
        }
        private static System.Drawing.Color BlendColor(System.Drawing.Color color)
        {
            int nRed = (System.Convert.ToInt32(color.R) * 155 / 255) + 100;
            int nGreen = (System.Convert.ToInt32(color.G) * 155 / 255) + 100;
            int nBlue = (System.Convert.ToInt32(color.B) * 155 / 255) + 100;
            return System.Drawing.Color.FromArgb(nRed, nGreen, nBlue);
        }

        /// <summary>
        /// Swaps the red and blue bytes and drops alpha, turning ARGB into the 0x00BBGGRR COLORREF
        /// form that ColorDialog.CustomColors uses. Example: 0xFF112233 becomes 0x00332211.
        /// </summary>
        private int RgbaToColorref(int rgba)
        {
            return (rgba & 0xFF00) | ((rgba & 0xFF0000) >> 16) | ((rgba & 0xFF) << 16);
        }
        /// <summary>
        /// The inverse, with alpha forced to opaque. Example: 0x00332211 becomes 0xFF112233.
        /// </summary>
        private int ColorrefToRgba(int colorref)
        {
            uint uclref = (uint)colorref;
            return (int)(uclref & 0xFF00) | (int)((uclref & 0xFF0000) >> 16) | (int)((uclref & 0xFF) << 16) | unchecked((int)0xFF000000);
        }

        // user clicked on a cell having button - assigining color
        private void ctrlSelectedComps_OnCellButtonClick(object sender, DataGridViewCellEventArgs e)
        {
            // The row index is -1 when the click was on the header.
            if (m_slock.IsLocked()) return;
            if (e.RowIndex < 0) return; //Clicked on header;

            try
            {
                m_slock.Lock();
                // select color
                ColorDialog colorDialog = new ColorDialog();
                // Seeds the dialog's custom colours with the first palette entries, up to 16, and
                // keeps the seeded copy for comparison after the dialog closes.
                int[] arrCustomColr = new int[Math.Min(m_SelColors.Length, 16)]; // the dialog holds 16 custom colours
                for (int nInd = 0; nInd < arrCustomColr.Length; nInd++)
                    arrCustomColr[nInd] = RgbaToColorref(m_SelColors[nInd].ToArgb());
                colorDialog.CustomColors = (int[])arrCustomColr.Clone();

                DataGridViewRow row = ctrlSelectedComps.GridView.Rows[e.RowIndex];
                if (row.Cells[0].Value is int) // not a header
                {
                    // The button cell's back colour is the same as the colour cell's, so the
                    // dialog opens on the current category colour.
                    System.Drawing.Color origColor = row.Cells[3].Style.BackColor;
                    colorDialog.Color = origColor;
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        System.Drawing.Color newColor = colorDialog.Color;
                        // Colours with brightness under 0.1 are refused. Returning here still runs
                        // the finally block, which releases the lock.
                        if (DisplayColorPalette.CalcBrihghtness(newColor) < 0.1)
                        {
                            MessageBox.Show("The selected color cannot be assigned because it is too dark.\nBlack color is reserved for the Ignored state."
                                + "\nSelect different color", "Warning", MessageBoxButtons.OK);
                            return;
                        }

                        // Compares each seeded custom colour with what the dialog returns. Any
                        // difference copies the dialog's custom colours into the first palette
                        // entries, so custom-colour edits become category defaults.
                        bool boCustomPaletteChanged = false;
                        for (int nInd = Math.Min(arrCustomColr.Length, colorDialog.CustomColors.Length) - 1; nInd >= 0; nInd--)
                        {
                            if (arrCustomColr[nInd] != colorDialog.CustomColors[nInd])
                            {
                                boCustomPaletteChanged = true;
                                break;
                            }
                        }
                        if (boCustomPaletteChanged)
                        {
                            // Copies the custom colours back from the dialog, up to the number of
                            // entries m_SelColors holds.
                            for (int nInd = 0; nInd < Math.Min(m_SelColors.Length, colorDialog.CustomColors.Length); nInd++)
                                m_SelColors[nInd] = System.Drawing.Color.FromArgb(ColorrefToRgba(colorDialog.CustomColors[nInd]));
                        }
                        // Only a real change repaints the row, stores the colour in the palette
                        // slot for the row's Tag (modulo palette length) for later Add clicks, and
                        // re-renders 10 ms later.
                        if (newColor != origColor)
                        {
                            SetSelectionColorCells(row, newColor);

                            int nIndx = -1;
                            if (row.Tag is int)
                                nIndx = (int)row.Tag;
                            else if (row.Cells[0].Value is uint)
                                nIndx = (int)(uint)row.Cells[0].Value - 1;
                            if (nIndx >= 0)
                                m_SelColors[nIndx % m_SelColors.Length] = newColor;

                            timer1.Interval = 10; timer1.Start();
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                m_slock.Unlock();
            }
        }

        /// <summary>
        /// Appends every selected Categories row that is not already in the selected table, in
        /// ascending Tag order and in its palette colour. It re-renders only when at least one row
        /// was added.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                SortedList<int> lstAddition = new SortedList<int>();
                foreach (System.Windows.Forms.DataGridViewRow row in ctrlResultComps.GridView.SelectedRows)
                {
                    if (row.Tag is int)
                        lstAddition.AddSorted((int)row.Tag);
                }
                SortedList<int> lstSelected = new SortedList<int>();
                foreach (System.Windows.Forms.DataGridViewRow row in ctrlSelectedComps.GridView.Rows)
                {
                    if (row.Tag is int)
                        lstSelected.AddSorted((int)row.Tag);
                }
                // Merge walk over two ascending lists. Example: selected {1, 4, 7} and addition
                // {2, 4, 9}: for 2 the enumerator stops at 4, so 2 is added; for 4 the values
                // match, so it is skipped; for 9 the enumerator runs out at 7, so 9 is added. This
                // depends on both lists coming out in ascending order.
                SortedList<int> lstUnique = new SortedList<int>();
                {
                    List<int>.Enumerator en = lstSelected.GetEnumerator();
                    int nPrev = -1;
                    foreach (int nIndx in lstAddition)
                    {
                        while (nPrev < nIndx && en.MoveNext())
                        {
                            nPrev = en.Current;
                        }
                        if (nPrev != nIndx)
                        {
                            lstUnique.AddSorted(nIndx);
                        }
                    }
                    System.Windows.Forms.DataGridViewRow row;
                    foreach (int nIndx in lstUnique)
                    {
                        row = new DataGridViewRow();
                        row.CreateCells(ctrlSelectedComps.GridView);
                        row.Cells[0].Value = nIndx + 1;
                        row.Cells[1].Value = m_hdrCategories[m_ActivCategories[nIndx]];
                        SetSelectionColorCells(row, m_SelColors[nIndx % m_SelColors.Length]);
                        row.Tag = nIndx;

                        ctrlSelectedComps.GridView.Rows.Add(row);
                    }

                    // Clears the selection in the selected table after the additions.
                    foreach (System.Windows.Forms.DataGridViewRow selRow in ctrlSelectedComps.GridView.SelectedRows)
                        selRow.Selected = false;
                    ctrlSelectedComps.ResizeControl();

                    if (lstUnique.Count > 0)
                    {
                        timer1.Interval = 10; timer1.Start();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes the selected rows and re-renders when any were removed.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // Row indices are removed in descending order so each RemoveAt does not shift rows
                // still to be removed. Example: with rows 1 and 3 selected, row 3 goes first, then
                // row 1.
                SortedList<int> lstOrderDesc = new SortedList<int>();
                lstOrderDesc.IsAscending = false;

                foreach (System.Windows.Forms.DataGridViewRow row in ctrlSelectedComps.GridView.SelectedRows)
                {
                    lstOrderDesc.AddSorted(row.Index);
                }
                foreach (int rowID in lstOrderDesc)
                {
                    ctrlSelectedComps.GridView.Rows.RemoveAt(rowID);
                }
                if (lstOrderDesc.Count > 0)
                {
                    timer1.Interval = 10; timer1.Start();
                }

            }
            catch (Exception) { }

        }

        /// <summary>
        /// Low draws points at scale 1.72, half opacity and default lighting; High uses scale 0.64;
        /// Medium, and any state with neither checked, uses 1.0. Medium and High are fully opaque
        /// with no lighting.
        /// </summary>
        private void SetResolution()
        {
            float ScatterPointScale = 1.0F;
            float GraphOpacity = 1.0F;
            if (lowToolStripMenuItem.Checked)
            {
                ScatterPointScale = 1.72F;
                GraphOpacity = 0.5F;
                axSerVisual1.Shading = OMVISUALLib.LightingOptions.DefaultLighting;
            }
            else if (highToolStripMenuItem.Checked)
            {
                ScatterPointScale = 0.64F;
                axSerVisual1.Shading = OMVISUALLib.LightingOptions.NoLighting;
            }
            else
            {
                axSerVisual1.Shading = OMVISUALLib.LightingOptions.NoLighting; ;
            }

            axSerVisual1.ScatterPointScale = ScatterPointScale;
            axSerVisual1.GraphOpacity = GraphOpacity;
        }

        /// <summary>
        /// Row order fixes the selected-row positions, the legend order and the map indices, so any
        /// reorder needs a full render.
        /// </summary>
        private void ctrlSelectedComps_OnRowOrderChanged(object sender, EventArgs e)
        {
            timer1.Interval = 10; timer1.Start();
        }

        /// <summary>
        /// Finds which category and state the picked 3D dataset belongs to, then the sample nearest
        /// the picked coordinates. It writes a one-line summary to the status bar, shows a coloured
        /// multi-line tooltip and remembers the point in m_SelectPoint.
        /// </summary>
        private void axSerVisual1_OnPointPick(object sender, AxOMVISUALLib.ISerVisualEvents_OnPointPickEvent e)
        {
            toolStripStatusLabel1.Text = "";
            m_SelectPoint.Invalidate();

            int datasetID = e.datasetID;
            // Id 0 is the value the maps use for "no dataset", so it can never match a real one.
            if (m_arr3DViewDataIDs == null || datasetID == 0)
                return;
            int catind = 0;
            int internalIndex = -1;
            // Linear search over column 0 of every map entry. On a match, catind is left at the
            // category position and internalIndex at the state position.
            for (; catind < m_arr3DViewDataIDs.GetLength(0); catind++)
            {
                for (int ptstate = 0; ptstate < m_arr3DViewDataIDs[catind].GetLength(0); ptstate++)
                {
                    if (m_arr3DViewDataIDs[catind][ptstate, 0] == datasetID)
                    {
                        internalIndex = ptstate;
                        break;
                    }
                }
                if (internalIndex != -1)
                    break;
            }
            int srcPtIndx = -1;
            if (internalIndex != -1)
            {
                Int32 activeParam1 = (Int32)comboBoxX.SelectedValue - 1;
                Int32 activeParam2 = (Int32)comboBoxY.SelectedValue - 1;
                Int32 activeParam3 = (Int32)comboBoxZ.SelectedValue - 1;
                // catind doubles as a row index in the selected table, because the map positions
                // came from that table's row order in the last render.
                DataGridViewRow rowCat = ctrlSelectedComps.Rows[catind];
                int nSelIndx = (int)rowCat.Tag;
                int to_act_indx = m_ActivCategories[nSelIndx];
                System.Drawing.Color catCol = (System.Drawing.Color)rowCat.Cells[2].Style.BackColor;
                // Among the samples linked to the picked dataset, the one with the smallest
                // squared distance to the picked point (e.x, e.y, e.z) is chosen. The strict
                // comparison keeps the first of equal distances.
                double minDist = double.PositiveInfinity;
                for (int nInd = 0; nInd < m_arrCatDataLinks[catind][internalIndex].Length; nInd++)
                {
                    int srcIndex = m_arrCatDataLinks[catind][internalIndex][nInd];
                    double distX = m_arrSamples[srcIndex].FpParameterVals[activeParam1];
                    double distY = m_arrSamples[srcIndex].FpParameterVals[activeParam2];
                    double distZ = m_arrSamples[srcIndex].FpParameterVals[activeParam3];
                    double sqDist = Math.Pow(distX - e.x, 2.0) + Math.Pow(distY - e.y, 2.0) + Math.Pow(distZ - e.z, 2.0);
                    if (sqDist < minDist)
                    {
                        minDist = sqDist;
                        srcPtIndx = srcIndex;
                    }
                }
                if (srcPtIndx >= 0)
                {
                    StringBuilder strBld = new StringBuilder();
                    StringBuilder toolTipAndStBrd = new StringBuilder();
                    CatSample item = m_arrSamples[srcPtIndx];
                    double xVal= item.FpParameterVals[activeParam1];
                    double yVal = item.FpParameterVals[activeParam2];
                    double zVal = item.FpParameterVals[activeParam3];
                    // Two texts are built: a multi-line one for the tooltip that includes the
                    // category, and a single line for the status bar without it. CapString
                    // shortens long fields in both.
                    string s = "Index: " + CapString(item.SampleIndx.ToString()); ;
                    strBld.AppendLine(s);
                    toolTipAndStBrd.Append(s + "; ");
                    s = "File name: " + CapString(item.SampleDescript);
                    strBld.AppendLine(s);
                    toolTipAndStBrd.Append(s + "; ");
                    s = "Title: " + CapString(item.StdTitle);
                    strBld.AppendLine(s);
                    toolTipAndStBrd.Append(s + "; ");
                    s = "Usage: " + CapString(StateIdToName(item.SampleState));
                    strBld.AppendLine(s);
                    toolTipAndStBrd.Append(s + "; ");
                    s = "Category: " + CapString(m_hdrCategories[to_act_indx]);
                    strBld.AppendLine(s);

                    // The format shows at least one decimal and at most five: 2 becomes "2.0" and
                    // 0.1234567 becomes "0.12346".
                    const string numFrmtStr = "0.0####";
                    string xName = comboBoxX.Text + ": " + xVal.ToString(numFrmtStr);
                    string yName = comboBoxY.Text + ": " + yVal.ToString(numFrmtStr);
                    string zName = comboBoxZ.Text + ": " + zVal.ToString(numFrmtStr);
                    strBld.AppendLine(xName);
                    toolTipAndStBrd.Append(xName + "; ");
                    strBld.AppendLine(yName);
                    toolTipAndStBrd.Append(yName + "; ");
                    strBld.Append(zName);
                    toolTipAndStBrd.Append(zName);
                    toolStripStatusLabel1.ToolTipText = "";
                    toolStripStatusLabel1.Text = toolTipAndStBrd.ToString();

                    float disPlX, dispY;
                    axSerVisual1.ConvertWorldXYZToDisplayXY(xVal, yVal, zVal, out disPlX, out dispY);
                    System.Drawing.Point topLeftCor = this.axSerVisual1.Location;
                    //point is specified in screen coordinates, we have to provide correct screen coordinates considering our Form location
                    topLeftCor.X += (int)disPlX;
                    topLeftCor.Y += (int)dispY;
                    if (m_toolTip4Comp != null)
                    {
                        int lifeTime = 15000;

                        // The tip is first shown inactive for 1 ms, one pixel off the point, then
                        // activated and shown at the point for 15 seconds. Its background is the
                        // category colour.
                        m_toolTip4Comp.Active = false;
                        m_toolTip4Comp.BackColor = catCol;
                        m_toolTip4Comp.Show(strBld.ToString(), this.axSerVisual1, new System.Drawing.Point(topLeftCor.X + 1, topLeftCor.Y + 1), 1);
                        m_toolTip4Comp.Active = true;
                        m_toolTip4Comp.Show(strBld.ToString(), this.axSerVisual1, topLeftCor, lifeTime);
                        m_toolTipIsNew = false;
                        // Text is black on backgrounds brighter than 0.47 and white otherwise.
                        m_toolTip4Comp.ForeColor = (DisplayColorPalette.CalcBrihghtness(catCol) > 0.47) ? System.Drawing.Color.Black : System.Drawing.Color.White;
                    }
                    // The remembered point is what the context menu and status-bar Copy To
                    // Clipboard act on.
                    m_SelectPoint.SetParams(catind, srcPtIndx);
                    return;
                }
           
            }
            else
            {
                // A pick that matches no known dataset hides the tip; the selection was already
                // cleared above.
                HideToolTip();
            }
        }

        private void axSerVisual1_OnRightButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu();
        }

        /// <summary>
        /// Shows a menu only when a point is selected. It rebuilds the items each time, replacing
        /// the designer's items. The title label has no Tag, so clicking it does nothing in
        /// contextMenuStrip1_ItemClicked.
        /// </summary>
        private void ShowContextMenu()
        {
            HideToolTip();

            if (m_SelectPoint.IsValid)
            {
                this.contextMenuStrip1.Items.Clear();
                System.Windows.Forms.ToolStripLabel lbItem = new ToolStripLabel();
                int nSelIndx = m_SelectPoint.SrcPointIndx;
                string title = "Index: " + m_arrSamples[nSelIndx].SampleIndx.ToString();
                lbItem.Text = title;
                lbItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                lbItem.Font =  new System.Drawing.Font( System.Drawing.FontFamily.GenericSansSerif, 8.0F, System.Drawing.FontStyle.Bold);
                this.contextMenuStrip1.Items.Add(lbItem);

                System.Windows.Forms.ToolStripItem item1 = new System.Windows.Forms.ToolStripButton();
                item1.Text = "Mark as Ignored";
                item1.Tag = StandardStates.Ignored;
                this.contextMenuStrip1.Items.Add(item1);
                System.Windows.Forms.ToolStripItem item2 = new System.Windows.Forms.ToolStripButton();
                item2.Text = "Mark as Validation";
                item2.Tag = StandardStates.Validation;
                this.contextMenuStrip1.Items.Add(item2);
                System.Windows.Forms.ToolStripItem item3 = new System.Windows.Forms.ToolStripButton();
                item3.Text = "Mark as Calibration";
                item3.Tag = StandardStates.Calibration;
                this.contextMenuStrip1.Items.Add(item3);
                this.contextMenuStrip1.Show(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            }
        }

        /// <summary>
        /// Moves the selected sample to the state held in the clicked item's Tag. It rebuilds only
        /// the two 3D datasets and the two navigation point sets involved, then commits the new
        /// state and link lists.
        /// </summary>
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            contextMenuStrip1.Hide();
            ToolStripItem menuItem = e.ClickedItem;
            if (menuItem.Tag is StandardStates)
            {
                StandardStates ptState = (StandardStates)menuItem.Tag;
                if (m_SelectPoint.IsValid)
                {
                    int dataPointIndx = m_SelectPoint.SrcPointIndx;
                    try
                    {
                        StandardStates state = m_arrSamples[dataPointIndx].SampleState;
                        if (state != ptState)
                        {
                            int catind = m_SelectPoint.SelCategIndx;

                            int fromInd = -1, intoInd = -1;
                            // One pass finds the position of the point's current state (fromInd)
                            // and of the requested state (intoInd) in m_PtStateOrder.
                            for (int index = 0; index < m_PtStateOrder.Length; index++)
                            {
                                if (ptState == m_PtStateOrder[index])
                                {
                                    intoInd = index;
                                    if (fromInd == -1) continue;
                                    break;
                                }
                                else if (state == m_PtStateOrder[index])
                                {
                                    fromInd = index;
                                    if (intoInd != -1) break;
                                }
                            }
                            int nCur = 0;
                            // The new link lists drop the point from its current state and append
                            // it to the requested one. Example: from {4, 9, 12} and into {3},
                            // moving sample 9, give {4, 12} and {3, 9}.
                            int[] arrLstFrom = new int[m_arrCatDataLinks[catind][fromInd].Length - 1];
                            for (int nind = 0; nind < m_arrCatDataLinks[catind][fromInd].Length; nind++)
                            {
                                int linked_ind = m_arrCatDataLinks[catind][fromInd][nind];
                                if (linked_ind != dataPointIndx)
                                {
                                    arrLstFrom[nCur++] = linked_ind;
                                }
                            }
                            int[] arrLstInto = new int[m_arrCatDataLinks[catind][intoInd].Length + 1];
                            m_arrCatDataLinks[catind][intoInd].CopyTo(arrLstInto, 0);
                            arrLstInto[arrLstInto.Length - 1] = dataPointIndx;

                            // Both 3D datasets are removed and re-added from the new lists, which
                            // gives them new ids; an id of 0 means that dataset did not exist.
                            int datasetIDfrom = m_arr3DViewDataIDs[catind][fromInd, 0];
                            int datasetIDinto = m_arr3DViewDataIDs[catind][intoInd, 0];
                            //remove items from first dataset
                            if (datasetIDfrom != 0)
                            {
                                axSerVisual1.RemoveDataset(datasetIDfrom);
                            }
                            //remove items from second dataset
                            if (datasetIDinto != 0)
                            {
                                axSerVisual1.RemoveDataset(datasetIDinto);
                            }
                            Int32 activeParam1 = (Int32)comboBoxX.SelectedValue - 1;
                            Int32 activeParam2 = (Int32)comboBoxY.SelectedValue - 1;
                            Int32 activeParam3 = (Int32)comboBoxZ.SelectedValue - 1;

                            int nInd = 0;
                            Vis3DNavigation.ChartPoint.Types SomeFromShapeType = ConvertShapeId(m_PtStateShapes[fromInd]);
                            int argbFrom= ((short)m_PtStateOrder[fromInd] == 0) ? m_Color4Ignored.ToArgb() : m_SelectArgbs[catind];
                            // Navigation point sets are replaced in place under their existing
                            // ids. RenderData creates them even when empty so this update always
                            // has an id to target.
                            uint somePointSetId = (uint)m_arr3DViewDataIDs[catind][fromInd, 1];

                            //update first
                            float[] array3dFrom;
                            if (arrLstFrom.Length > 0)
                            {
                                array3dFrom = new float[arrLstFrom.Length * 3];
                                foreach (int index in arrLstFrom)
                                {
                                    array3dFrom[nInd++] = m_arrSamples[index].FpParameterVals[activeParam1];
                                    array3dFrom[nInd++] = m_arrSamples[index].FpParameterVals[activeParam2];
                                    array3dFrom[nInd++] = m_arrSamples[index].FpParameterVals[activeParam3];
                                }
                                datasetIDfrom = axSerVisual1.Add3DScatteredXYZGlyphicPoints(array3dFrom, m_PtStateShapes[fromInd], argbFrom);
                                //update pointSet into Vis 3D
                                navigationControl1.ReplacePointSet(somePointSetId, SomeFromShapeType, System.Drawing.Color.FromArgb(argbFrom), array3dFrom);
                            }
                            else
                            {
                                // An emptied current state gets 3D id 0 while keeping its
                                // navigation point set.
                                datasetIDfrom = 0;
                                navigationControl1.ReplacePointSet(somePointSetId, SomeFromShapeType, System.Drawing.Color.FromArgb(argbFrom), new float[] { });
                            }
                            
                            m_arr3DViewDataIDs[catind][fromInd, 0] = datasetIDfrom;
                            //update second
                            nInd = 0;
                            float[] array3dInto = new float[arrLstInto.Length * 3];
                            foreach (int index in arrLstInto)
                            {
                                array3dInto[nInd++] = m_arrSamples[index].FpParameterVals[activeParam1];
                                array3dInto[nInd++] = m_arrSamples[index].FpParameterVals[activeParam2];
                                array3dInto[nInd++] = m_arrSamples[index].FpParameterVals[activeParam3];
                            }
                            int argbInto= ((short)m_PtStateOrder[intoInd] == 0) ? m_Color4Ignored.ToArgb() : m_SelectArgbs[catind];
                            datasetIDinto = axSerVisual1.Add3DScatteredXYZGlyphicPoints(array3dInto, m_PtStateShapes[intoInd], argbInto);
                            //update dataset id in the controller
                            m_arr3DViewDataIDs[catind][intoInd, 0] = datasetIDinto;

                            // second: update pointSet into Vis3D
                            somePointSetId = (uint)m_arr3DViewDataIDs[catind][intoInd, 1];
                            SomeFromShapeType = ConvertShapeId(m_PtStateShapes[intoInd]);
                            navigationControl1.ReplacePointSet(somePointSetId, SomeFromShapeType, System.Drawing.Color.FromArgb(argbInto), array3dInto);

                            // The sample's state and the link lists are written only after both
                            // views have been rebuilt.
                            m_arrSamples[dataPointIndx].SampleState = ptState;//mark new point state
                            m_arrCatDataLinks[catind][fromInd] = arrLstFrom;
                            m_arrCatDataLinks[catind][intoInd] = arrLstInto;
                        }

                    }
                    catch (Exception e1)
                    {
                        MessageBox.Show(e1.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            HideToolTip();
        }

        private void Form1_Move(object sender, EventArgs e)
        {
            HideToolTip();
        }

        private void axSerVisual1_OnCameraViewChange(object sender, AxOMVISUALLib.ISerVisualEvents_OnCameraViewChangeEvent e)
        {
            HideToolTip();
        }

        private void axSerVisual1_OnCursorStateChange(object sender, AxOMVISUALLib.ISerVisualEvents_OnCursorStateChangeEvent e)
        {
            // A value of 0 means the 3D cursor was hidden, and the tooltip goes with it.
            if ( e.isShown == 0 )
                HideToolTip();
        }
        /// <summary>
        /// Called from move, resize, deactivate, camera-change and menu events. It deactivates and
        /// hides the tooltip, then arms timer2 to refresh the 3D view 300 ms later. Before the
        /// first render there is no tooltip and nothing happens.
        /// </summary>
        private void HideToolTip()
        {
            if ( m_toolTip4Comp != null )
            {
                m_toolTip4Comp.Active = false;
                m_toolTip4Comp.Hide(this);
                timer2.Start();
            }
        }

        private void Form1_Deactivate(object sender, EventArgs e)
        {
            HideToolTip();
        }

        /// <summary>
        /// On every close with a file name set, all samples are written next to the source file:
        /// run.csv is saved as run_mod.txt in the same folder. A write failure is reported but does
        /// not stop the form from closing.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            HideToolTip();
            if (m_FileName != null && m_FileName.Length > 0)
            {
                string strPath = Path.GetFileNameWithoutExtension(m_FileName);
                strPath += "_mod.txt";
                string onlyDir = Path.GetDirectoryName(Path.GetFullPath(m_FileName));
                string strFullPerFNm = Path.Combine(onlyDir, strPath);
                try
                {
                    TsvFileRdr.SaveModTQSamplesToTextFile(strFullPerFNm, m_arrSamples);
                }
                catch (Exception exc)
                {
                    string strMsg = "Error writing " + strFullPerFNm + ":\n" + exc.ToString();
                    Console.WriteLine(strMsg);
                    MessageBox.Show(strMsg, "Modification saving is failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sets every sample back to the state derived from its original usage in the file, then
        /// re-renders at once rather than through timer1.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_arrSamples == null)
                return;
            for (int nInd = 0; nInd < m_arrSamples.Length; nInd++)
            {
                m_arrSamples[nInd].SampleState = TsvFileRdr.UsageState2Internal(m_arrSamples[nInd].OrigUsageState);
            }
            RenderData();
        }

        /// <summary>
        /// Keeps a single modeless About dialog; later clicks bring the existing one to the front.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( m_AboutDlg == null )
            {
                m_AboutDlg = new AboutDlg(this);
                m_AboutDlg.Show();
            }
            m_AboutDlg.BringToFront();
        }
        /// <summary>
        /// Maps a 3D glyph to the navigation control's point type. Diamond pairs with square, and
        /// star and any unlisted glyph fall to CircleStar.
        /// </summary>
        private static Vis3DNavigation.ChartPoint.Types ConvertShapeId(OMVISUALLib.PointGlyphs a3DGlyph)
        {
            switch (a3DGlyph)
            {
                case OMVISUALLib.PointGlyphs.DiamondGlyph:
                    return ChartPoint.Types.SquarePoint;
                case OMVISUALLib.PointGlyphs.TriangleGlyph:
                    return ChartPoint.Types.TrianglePoint;
                case OMVISUALLib.PointGlyphs.CircleGlyph:
                    return ChartPoint.Types.CirclePoint;
                case OMVISUALLib.PointGlyphs.StarGlyph:
                default:
                    return ChartPoint.Types.CircleStar;
            }
        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {
            HideToolTip();
        }

        /// <summary>
        /// Text of 35 characters or more keeps its first and last (35 - 3) / 2 = 16 characters
        /// around "...". Example: a 50-character name becomes 16 + 3 + 16 = 35 characters.
        /// </summary>
        private string CapString(string text)
        {
            if (text.Length < 35)
                return text;
            int cnt = (35 - "...".Length) / 2;
            return text.Substring(0, cnt) + "..." + text.Substring(text.Length - cnt, cnt);
        }

        /// <summary>
        /// Copies the same fields as the tooltip, without CapString shortening. It finds the
        /// category through the selected row's Tag, and any failure is only traced.
        /// </summary>
        private void copyToClipboardToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (m_SelectPoint.IsValid)
            {
                try
                {
                    int dataPointIndx = m_SelectPoint.SrcPointIndx;
                    Int32 activeParam1 = (Int32)comboBoxX.SelectedValue - 1;
                    Int32 activeParam2 = (Int32)comboBoxY.SelectedValue - 1;
                    Int32 activeParam3 = (Int32)comboBoxZ.SelectedValue - 1;
                    int catind = m_SelectPoint.SelCategIndx;
                    int to_act_indx = m_ActivCategories[(int)ctrlSelectedComps.Rows[catind].Tag];

                    StringBuilder strBld = new StringBuilder();
                    CatSample item = m_arrSamples[dataPointIndx];
                    double xVal = item.FpParameterVals[activeParam1];
                    double yVal = item.FpParameterVals[activeParam2];
                    double zVal = item.FpParameterVals[activeParam3];
                    string s = "Index: " + item.SampleIndx.ToString(); ;
                    strBld.AppendLine(s);
                    s = "File name: " + item.SampleDescript;
                    strBld.AppendLine(s);
                    s = "Title: " + item.StdTitle;
                    strBld.AppendLine(s);
                    s = "Usage: " + StateIdToName(item.SampleState);
                    strBld.AppendLine(s);
                    s = "Category: " + m_hdrCategories[to_act_indx];
                    strBld.AppendLine(s);

                    const string numFrmtStr = "0.0####";
                    string xName = comboBoxX.Text + ": " + xVal.ToString(numFrmtStr);
                    string yName = comboBoxY.Text + ": " + yVal.ToString(numFrmtStr);
                    string zName = comboBoxZ.Text + ": " + zVal.ToString(numFrmtStr);
                    strBld.AppendLine(xName);
                    strBld.AppendLine(yName);
                    strBld.Append(zName);

                    Clipboard.SetData(DataFormats.Text, strBld.ToString());
                }
                catch (Exception cbexc)
                {
                    Trace.WriteLine(cbexc.Message);
                }
            }
        }
        /// <summary>
        /// One-shot: it stops itself, so each HideToolTip call causes at most one refresh per
        /// arming.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            axSerVisual1.Refresh();
        }

    }
}
