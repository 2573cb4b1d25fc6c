/*
 * Drives the viewer's main form end to end through ViewerSession: tests read the form's private
 * fields by name with Get, press menu items and buttons with PerformClick, call protected handlers
 * of grids, charts and menus by reflection, and raise the 3D view's events through its event
 * multicaster. Redraws do not finish inside the triggering call, so RenderAgain and Pump run the
 * message loop until the form has replaced its view-ID array or a set time has passed. Pixel
 * counts of one colour in the 3D view's picture show what was drawn. Tests that need their own
 * Form1 use a session built with false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxOMVISUALLib;
using TqData3DVis;
using Xunit;

namespace SuiteTests.TqData3DVis
{
    /// <summary>
    /// The viewer's jobs, each through Form1 started on the shipped sample file: its menu
    /// items, buttons and tables, and the events of the 3D view as the wrapper raises them.
    /// </summary>
    public class ViewerJobsTests
    {
        /// <summary>
        /// Reaches the protected handlers of Control, DataGridView and ToolStrip and the private
        /// fields of the colour dialog and the 2D chart.
        /// </summary>
        private static readonly BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// A render is detected only by the form assigning a new array to m_arr3DViewDataIDs; a
        /// change that merely rewrote the old array's contents would fail with "no new render".
        /// </summary>
        private static void RenderAgain(ViewerSession s, Action change)
        {
            int[][,] before = s.Get<int[][,]>("m_arr3DViewDataIDs");
            change();
            Assert.True(ViewerSession.PumpUntil(() => s.Get<int[][,]>("m_arr3DViewDataIDs") != before), "no new render");
        }

        private static double[] XRangeOf3DView(ViewerSession s)
        {
            double[] range = new double[2];
            // The control hands back the range through two ref arguments, written straight into
            // the array's slots.
            s.Get<AxSerVisual>("axSerVisual1").GetXAxisRange(ref range[0], ref range[1]);
            return range;
        }

        /// <summary>
        /// Picks the sample with this index of the first selected category as the 3D view reports
        /// a click on it; returns the sample.
        /// </summary>
        private static CatSample Pick(ViewerSession s, uint sampleIndx)
        {
            CatSample[] samples = s.Get<CatSample[]>("m_arrSamples");
            // Links are indexed by selected category, then by group, and hold positions in
            // m_arrSamples; group 0 of the first category is searched, which is where sample 2
            // sits in the marking test until it moves to group 2.
            int[] links = s.Get<int[][][]>("m_arrCatDataLinks")[0][0];
            int src = Array.Find(links, i => samples[i].SampleIndx == sampleIndx);
            float[] v = samples[src].FpParameterVals;
            // The pick is reported with the first data ID of that group and the sample's first
            // three values as coordinates.
            new AxSerVisualEventMulticaster(s.Get<AxSerVisual>("axSerVisual1"))
                .OnPointPick(s.Get<int[][,]>("m_arr3DViewDataIDs")[0][0, 0], v[0], v[1], v[2]);
            return samples[src];
        }

        /// <summary>
        /// Counts the pixels of this colour in the 3D view's picture.
        /// </summary>
        private static int PixelsOfColourIn3DView(ViewerSession s, Color colour)
        {
            // The wrapper's first child is the control that draws the picture.
            Control view = s.Get<AxSerVisual>("axSerVisual1").Controls[0];
            int count = 0;
            using (Bitmap bmp = new Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                // Comparison is by exact ARGB, so blended edge pixels are not counted; counts are
                // only compared between pictures drawn the same way.
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        if (bmp.GetPixel(x, y).ToArgb() == colour.ToArgb())
                            count++;
            }
            return count;
        }

        [Fact]
        public void OpeningListsCategoriesFillsAxesAndDrawsThePoints_WrongFilesFail()
        {
            using (ViewerSession s = new ViewerSession())
            {
                ResultTableCtrl categories = s.Get<ResultTableCtrl>("ctrlResultComps");
                Assert.Equal(new[] { "Blend A", "Blend B", "Blend C" },
                             new[] { categories.Rows[0].Cells[1].Value, categories.Rows[1].Cells[1].Value, categories.Rows[2].Cells[1].Value });
                // All three categories start selected.
                Assert.Equal(3, s.Get<ResultTableCtrl>("ctrlSelectedComps").Rows.Count);
                ComboBox x = s.Get<ComboBox>("comboBoxX");
                Assert.Equal(4, x.Items.Count);
                Assert.Equal("PC 1", x.Text);
                Assert.Equal("PC 3", s.Get<ComboBox>("comboBoxZ").Text);
                Assert.Equal("Wheat blends", s.Form.Text);

                CatSample[] samples = s.Get<CatSample[]>("m_arrSamples");
                Assert.Equal(24, samples.Length);
                double[] range = XRangeOf3DView(s);
                Assert.Equal(-2.870, range[0], 3);
                Assert.Equal(2.364, range[1], 3);
            }
            using (ViewerSession s = new ViewerSession(false))
            {
                // The copy has the sample's content with only the extension changed; the second
                // file declares four header lines but holds three.
                string wrongExt = Path.ChangeExtension(s.FilePath, ".dat");
                File.Copy(s.FilePath, wrongExt);
                string malformed = Path.Combine(s.Dir, "short.txt");
                File.WriteAllText(malformed, "1.0\t4\nA\tB\n0\t1\n");
                foreach (string path in new[] { wrongExt, malformed })
                {
                    Form1 form = null;
                    // RunClosingMessageBoxes returns the caption of each box it closed followed by
                    // a semicolon; the form is still constructed after the failed open, so the
                    // test disposes it.
                    Assert.Equal("Open failed;", ViewerSession.RunClosingMessageBoxes(() => form = new Form1(new[] { path })));
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void ChangingAnAxisComboRedrawsWithThatColumn()
        {
            using (ViewerSession s = new ViewerSession())
            {
                // Index 3 is the last of the four columns; the x range afterwards, 8.60 to 13.89,
                // is that column's.
                RenderAgain(s, () => s.Get<ComboBox>("comboBoxX").SelectedIndex = 3);

                double[] range = XRangeOf3DView(s);
                Assert.Equal(8.60, range[0], 2);
                Assert.Equal(13.89, range[1], 2);
            }
        }

        [Fact]
        public void AddRemoveReorderAndColourRedraw_TooDarkColourIsRefused()
        {
            using (ViewerSession s = new ViewerSession())
            {
                ResultTableCtrl selected = s.Get<ResultTableCtrl>("ctrlSelectedComps");
                selected.GridView.ClearSelection();
                selected.Rows[1].Selected = true;
                // Removing the second selected row leaves two categories, so the form builds two
                // ID arrays.
                RenderAgain(s, () => s.Get<Button>("btnRemove").PerformClick());
                Assert.Equal(2, s.Get<int[][,]>("m_arr3DViewDataIDs").Length);

                ResultTableCtrl categories = s.Get<ResultTableCtrl>("ctrlResultComps");
                categories.GridView.ClearSelection();
                categories.Rows[1].Selected = true;
                RenderAgain(s, () => s.Get<Button>("btnAdd").PerformClick());
                // Row tags hold category indices: category 1 was removed and added back, so it
                // goes last, giving 0, 2, 1.
                Assert.Equal(new object[] { 0, 2, 1 }, new[] { selected.Rows[0].Tag, selected.Rows[1].Tag, selected.Rows[2].Tag });

                // Sorting descending by the first column redraws, and the colour array follows the
                // rows' new order.
                RenderAgain(s, () => selected.GridView.Sort(selected.Columns[0], System.ComponentModel.ListSortDirection.Descending));
                Assert.Equal(new[] { Color.Lime.ToArgb(), Color.Blue.ToArgb(), Color.Red.ToArgb() }, s.Get<int[]>("m_SelectArgbs"));

                // A colour as dark as (0, 0, 60) brings a box captioned Warning and row 1 keeps
                // blue; Orange is accepted and reaches both the cell and m_SelectArgbs.
                Assert.Equal("Warning;", ChooseColour(s, 1, Color.FromArgb(0, 0, 60)));
                Assert.Equal(Color.Blue, selected.Rows[1].Cells[2].Style.BackColor);

                RenderAgain(s, () => ChooseColour(s, 1, Color.Orange));
                Assert.Equal(Color.Orange.ToArgb(), selected.Rows[1].Cells[2].Style.BackColor.ToArgb());
                Assert.Equal(Color.Orange.ToArgb(), s.Get<int[]>("m_SelectArgbs")[1]);
            }
        }

        /// <summary>
        /// Clicks the colour button of a selected-categories row and picks colour in the dialog;
        /// returns the captions of the message boxes that followed.
        /// </summary>
        private static string ChooseColour(ViewerSession s, int row, Color colour)
        {
            string captions = "";
            ResultTableCtrl selected = s.Get<ResultTableCtrl>("ctrlSelectedComps");
            // The cell click opens the dialog modally and blocks, so a WinForms timer, which ticks
            // on the UI thread inside the modal loop, answers it.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
            answer.Interval = 100;
            answer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Each tick handles only the first modal form it finds, then breaks.
                    if (!f.Modal)
                        continue;
                    // The colour dialog's form is known by its private owner field holding the
                    // ColorDialog; the colour is set on the dialog's private panel and OK is
                    // clicked. Any other modal form has its caption recorded and is closed.
                    FieldInfo owner = f.GetType().GetField("owner", Hidden);
                    ColorDialog dlg = owner != null ? owner.GetValue(f) as ColorDialog : null;
                    if (dlg != null)
                    {
                        ((Control)typeof(ColorDialog).GetField("selectedColorPanel", Hidden).GetValue(dlg)).BackColor = colour;
                        ((Button)typeof(ColorDialog).GetField("okButton", Hidden).GetValue(dlg)).PerformClick();
                    }
                    else
                    {
                        captions += f.Text + ";";
                        f.Close();
                    }
                    break;
                }
            };
            answer.Start();
            try
            {
                // Column 3 holds the colour buttons; the protected OnCellClick is called directly.
                typeof(DataGridView).GetMethod("OnCellClick", Hidden).Invoke(selected.GridView, new object[] { new DataGridViewCellEventArgs(3, row) });
            }
            finally
            {
                // Stopped and disposed in finally, so a failing click leaves no timer ticking into
                // later tests.
                answer.Stop();
                answer.Dispose();
            }
            return captions;
        }

        [Fact]
        public void SelectBoxClipsThe3DViewAndDoubleClickOrFullRangeReturnsToFullView()
        {
            using (ViewerSession s = new ViewerSession())
            {
                // Lets the first render draw before the reference count is taken.
                ViewerSession.Pump(300);
                int blueFull = PixelsOfColourIn3DView(s, Color.Blue);

                // A box over the upper half of the XY chart (PC 2 > 0) leaves Blend B (blue, PC 2 < 0) out.
                NavigationControl nav = s.Get<NavigationControl>("navigationControl1");
                Control chart = (Control)typeof(NavigationControl).GetField("chart2DNavig1", Hidden).GetValue(nav);
                object graph = chart.GetType().GetField("_graph", Hidden).GetValue(chart);
                object xAxis = graph.GetType().GetProperty("XAxis").GetValue(graph);
                object yAxis = graph.GetType().GetProperty("YAxis").GetValue(graph);
                // Transform's boxed result is a float, so it must be unboxed as float before
                // truncating to whole pixels.
                Func<object, double, int> px = (axis, v) => (int)(float)axis.GetType().GetMethod("Transform").Invoke(axis, new object[] { v });
                // The box spans (-3.0, 2.9) to (2.9, 0.0) in chart values; screen y grows
                // downward, so from is top left and to is bottom right.
                Point from = new Point(px(xAxis, -3.0) + 1, px(yAxis, 2.9));
                Point to = new Point(px(xAxis, 2.9), px(yAxis, 0.0));
                Mouse(chart, "OnMouseDown", from, 1);
                Mouse(chart, "OnMouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), 0);
                Mouse(chart, "OnMouseMove", to, 0);
                Mouse(chart, "OnMouseUp", to, 1);
                ViewerSession.Pump(300);
                int blueClipped = PixelsOfColourIn3DView(s, Color.Blue);
                Assert.True(blueClipped < blueFull, "the box did not clip the 3D view");

                // Twenty pixels below the box's lower edge, outside it; a click then a double
                // click there returns to the full view.
                Point below = new Point((from.X + to.X) / 2, to.Y + 20);
                Mouse(chart, "OnMouseDown", below, 1);
                Mouse(chart, "OnMouseUp", below, 1);
                Mouse(chart, "OnMouseDown", below, 2);
                Mouse(chart, "OnMouseDoubleClick", below, 2);
                Mouse(chart, "OnMouseUp", below, 2);
                ViewerSession.Pump(500);
                Assert.Equal(blueFull, PixelsOfColourIn3DView(s, Color.Blue));

                // Draws the box again so the Full Range item has a clipped view to reset.
                Mouse(chart, "OnMouseDown", from, 1);
                Mouse(chart, "OnMouseMove", to, 0);
                Mouse(chart, "OnMouseUp", to, 1);
                ViewerSession.Pump(300);
                s.Get<ToolStripMenuItem>("fullRangeToolStripMenuItem").PerformClick();
                ViewerSession.Pump(300);
                Assert.Equal(blueFull, PixelsOfColourIn3DView(s, Color.Blue));
            }
        }

        /// <summary>
        /// Left button each time; clicks is 1 for press and release, 2 for the double click and 0
        /// for moves; the 50 ms pump lets the chart handle each event before the next.
        /// </summary>
        private static void Mouse(Control c, string handler, Point pt, int clicks)
        {
            typeof(Control).GetMethod(handler, Hidden).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, pt.X, pt.Y, 0) });
            ViewerSession.Pump(50);
        }

        [Fact]
        public void ResolutionSetsGlyphSizeOpacityAndLighting()
        {
            using (ViewerSession s = new ViewerSession())
            {
                AxSerVisual view = s.Get<AxSerVisual>("axSerVisual1");
                // Each resolution item sets scale, opacity and lighting together and unchecks the
                // other items.
                s.Get<ToolStripMenuItem>("lowToolStripMenuItem").PerformClick();
                Assert.False(s.Get<ToolStripMenuItem>("mediumToolStripMenuItem").Checked);
                Assert.Equal(1.72f, view.ScatterPointScale);
                Assert.Equal(0.5f, view.GraphOpacity);
                Assert.Equal(OMVISUALLib.LightingOptions.DefaultLighting, view.Shading);

                s.Get<ToolStripMenuItem>("highToolStripMenuItem").PerformClick();
                Assert.False(s.Get<ToolStripMenuItem>("lowToolStripMenuItem").Checked);
                Assert.Equal(0.64f, view.ScatterPointScale);
                Assert.Equal(1.0f, view.GraphOpacity);
                Assert.Equal(OMVISUALLib.LightingOptions.NoLighting, view.Shading);
            }
        }

        [Fact]
        public void PickingAPointFillsStatusBarAndTooltip_StatusButtonCopiesIt()
        {
            using (ViewerSession s = new ViewerSession())
            {
                Pick(s, 2);

                Assert.Equal("Index: 2; File name: blend1_02.spa; Title: Std 1-2; Usage: Calibration; PC 1: -2.204; PC 2: 1.503; PC 3: 0.118",
                             s.Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
                Assert.True(s.Get<ToolTip>("m_toolTip4Comp").Active);

                // The copied text puts one field per line and adds a Category line the status bar
                // lacks.
                s.Get<ToolStripMenuItem>("copyToClipboardToolStripMenuItem1").PerformClick();
                Assert.Equal(string.Join(Environment.NewLine, "Index: 2", "File name: blend1_02.spa", "Title: Std 1-2", "Usage: Calibration",
                                         "Category: Blend A", "PC 1: -2.204", "PC 2: 1.503", "PC 3: 0.118"), Clipboard.GetText());
            }
        }

        [Fact]
        public void MarkingAPointMovesItToThatStateAndUndoRestoresTheFileStates()
        {
            using (ViewerSession s = new ViewerSession())
            {
                CatSample sample = Pick(s, 2);
                new AxSerVisualEventMulticaster(s.Get<AxSerVisual>("axSerVisual1")).OnRightButtonClick();
                ContextMenuStrip menu = s.Get<ContextMenuStrip>("contextMenuStrip1");
                Assert.Equal("Index: 2", menu.Items[0].Text);
                ToolStripItem ignore = menu.Items[1];
                Assert.Equal("Mark as Ignored", ignore.Text);

                int[][,] ids = s.Get<int[][,]>("m_arr3DViewDataIDs");
                int ignoredBefore = s.Get<int[][][]>("m_arrCatDataLinks")[0][2].Length;
                // The context menu's ItemClicked is raised through ToolStrip's protected handler
                // rather than by a click on the item.
                typeof(ToolStrip).GetMethod("OnItemClicked", Hidden).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(ignore) });

                Assert.Equal(StandardStates.Ignored, sample.SampleState);
                int[][] links = s.Get<int[][][]>("m_arrCatDataLinks")[0];
                Assert.Equal(ignoredBefore + 1, links[2].Length);
                // The sample's position in m_arrSamples has left group 0.
                Assert.DoesNotContain(Array.IndexOf(s.Get<CatSample[]>("m_arrSamples"), sample), links[0]);
                Assert.NotEqual(0, ids[0][2, 0]);

                // Undo restores the state read from the file and rebuilds the links.
                RenderAgain(s, () => s.Get<ToolStripMenuItem>("undoToolStripMenuItem").PerformClick());
                Assert.Equal(StandardStates.Calibration, sample.SampleState);
                Assert.Equal(ignoredBefore, s.Get<int[][][]>("m_arrCatDataLinks")[0][2].Length);
            }
            using (ViewerSession s = new ViewerSession(false))
            {
                // A form started with no file; undo must leave it with no samples.
                s.Form = new Form1(new string[0]);
                s.Get<ToolStripMenuItem>("undoToolStripMenuItem").PerformClick();
                Assert.Null(s.Get<CatSample[]>("m_arrSamples"));
            }
        }

        [Fact]
        public void CopyToClipboardCopiesThe3DViewPicture()
        {
            using (ViewerSession s = new ViewerSession())
            {
                // Cleared first, so ContainsImage shows the menu item's copy, not an older one.
                Clipboard.Clear();
                s.Get<ToolStripMenuItem>("copyToClipboardToolStripMenuItem").PerformClick();

                Assert.True(Clipboard.ContainsImage());
            }
        }

        [Fact]
        public void AboutOpensOnceAndCloses()
        {
            using (ViewerSession s = new ViewerSession())
            {
                ToolStripMenuItem about = s.Get<ToolStripMenuItem>("aboutToolStripMenuItem");
                about.PerformClick();
                AboutDlg dlg = s.Get<AboutDlg>("m_AboutDlg");
                Assert.True(dlg.Visible);
                about.PerformClick();
                // A second click reuses the open dialog rather than making another.
                Assert.Same(dlg, s.Get<AboutDlg>("m_AboutDlg"));

                dlg.Close();
                // Closing the dialog clears the form's field.
                Assert.Null(s.Get<AboutDlg>("m_AboutDlg"));
            }
        }

        [Fact]
        public void ExitWritesTheStatesBesideTheInput()
        {
            using (ViewerSession s = new ViewerSession())
            {
                s.Get<ToolStripMenuItem>("exitToolStripMenuItem").PerformClick();

                // The form may be either disposed or hidden after Exit.
                Assert.True(s.Form.IsDisposed || !s.Form.Visible);
                // The states are written to blends_mod.txt in the session directory, one line per
                // sample.
                string[] written = File.ReadAllLines(Path.Combine(s.Dir, "blends_mod.txt"));
                Assert.Equal(24, written.Length);
                Assert.Equal("1\t0\t0", written[0]);
                Assert.Equal("5\t0\t3", written[4]);
                Assert.Equal("8\t0\t2", written[23]);
            }
        }
    }
}
