/*
 * Checks the navigation chart's behaviour end to end through ChartHost. Point sets are drawn on
 * axes scaled to the data, Reset and Clean redraw from scratch, mouse drags create, move and
 * resize a selection box, and a double-click requests the full range. Assertions read state (axis
 * limits from the private board, GetSelectXYRanges and the recorded events) and pixels of rendered
 * snapshots. Probe points come from the chart's own world-to-display mapping. Drag tolerances are
 * counted in world units per pixel, so they follow the layout.
 */
using System;
using System.Drawing;
using Vis3DNavigation;
using Xunit;

namespace SuiteTests.Vis3DNavigation
{
    /// <summary>
    /// The navigation chart's jobs, through Chart2DNavig as NavigationControl uses it.
    /// </summary>
    public class NavigationJobsTests
    {
        /// <summary>
        /// Reset first so each call starts on an empty board; together the sets span X 1..6 and Y
        /// 10..25.
        /// </summary>
        private static void AddSample(Chart2DNavig chart)
        {
            chart.Reset(GraphBoard.OriginPosition.BottomLeft, "XY projection view", "X", "Y");
            chart.AddPointSet(new float[] { 1, 3, 6 }, new float[] { 10, 14, 25 }, Color.Blue, ChartPoint.Types.SquarePoint);
            chart.AddPointSet(new float[] { 2, 4 }, new float[] { 12, 20 }, Color.Red, ChartPoint.Types.CirclePoint);
        }

        /// <summary>
        /// Alpha is ignored and RGB must match exactly, so probes aim at marker centres, not
        /// antialiased edges.
        /// </summary>
        private static bool IsColor(Bitmap bmp, Point pt, Color c)
        {
            Color p = bmp.GetPixel(pt.X, pt.Y);
            return p.R == c.R && p.G == c.G && p.B == c.B;
        }

        /// <summary>
        /// The area is clipped to the bitmap, so rectangles past an edge or with negative corners
        /// do not throw. A pixel counts when any channel is below 200; white and near-white such as
        /// (230, 230, 230) do not.
        /// </summary>
        private static int CountNonWhite(Bitmap bmp, Rectangle area)
        {
            int n = 0;
            for (int x = Math.Max(area.Left, 0); x < Math.Min(area.Right, bmp.Width); ++x)
                for (int y = Math.Max(area.Top, 0); y < Math.Min(area.Bottom, bmp.Height); ++y)
                {
                    Color p = bmp.GetPixel(x, y);
                    if (p.R < 200 || p.G < 200 || p.B < 200)
                        ++n;
                }
            return n;
        }

        /// <summary>
        /// Scans every pixel, showing that a colour is wholly gone after Reset or Clean.
        /// </summary>
        private static int CountColor(Bitmap bmp, Color c)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; ++x)
                for (int y = 0; y < bmp.Height; ++y)
                    if (IsColor(bmp, new Point(x, y), c))
                        ++n;
            return n;
        }

        [Fact]
        public void PointSetsAreDrawnOnAxesScaledToTheDataAndResetAndCleanStartAfresh()
        {
            using (ChartHost host = new ChartHost())
            {
                AddSample(host.Chart);
                host.Pump();
                // Data bounds on whole steps stay as the exact axis limits.
                Assert.Equal(1.0, host.Board.XAxis.Min, 9);
                Assert.Equal(6.0, host.Board.XAxis.Max, 9);
                Assert.Equal(10.0, host.Board.YAxis.Min, 9);
                Assert.Equal(25.0, host.Board.YAxis.Max, 9);
                using (Bitmap bmp = host.Snapshot())
                {
                    // Centres of the markers for (3, 14) in the blue set and (4, 20) in the red
                    // one.
                    Assert.True(IsColor(bmp, host.Displ(3, 14), Color.Blue));
                    Assert.True(IsColor(bmp, host.Displ(4, 20), Color.Red));
                    // Tick labels and titles below the x axis and left of the y axis.
                    RectangleF ar = host.Board.AxisRect;
                    // Strips start 2 pixels off the axis rectangle so the axis lines are not
                    // counted; more than 100 dark pixels are taken as drawn labels and titles.
                    Assert.True(CountNonWhite(bmp, Rectangle.FromLTRB(0, (int)ar.Bottom + 2, bmp.Width - 2, bmp.Height - 2)) > 100);
                    Assert.True(CountNonWhite(bmp, Rectangle.FromLTRB(2, (int)ar.Top, (int)ar.Left - 2, (int)ar.Bottom - 8)) > 100);
                }

                host.Chart.Reset(GraphBoard.OriginPosition.BottomLeft, "XZ projection view", "X", "Z");
                host.Chart.AddPointSet(new float[] { 100, 150, 200 }, new float[] { -5, 0, 5 }, Color.Green, ChartPoint.Types.TrianglePoint);
                host.Pump();
                Assert.Equal(100.0, host.Board.XAxis.Min, 9);
                Assert.Equal(200.0, host.Board.XAxis.Max, 9);
                using (Bitmap bmp = host.Snapshot())
                {
                    // Reset must drop earlier sets: not one pure blue pixel remains.
                    Assert.Equal(0, CountColor(bmp, Color.Blue));
                    Assert.True(IsColor(bmp, host.Displ(150, 0), Color.Green));
                }

                host.Chart.Clean();
                host.Pump();
                // With no data the axes fall back to 0..1.
                Assert.Equal(0.0, host.Board.XAxis.Min, 9);
                Assert.Equal(1.0, host.Board.XAxis.Max, 9);
                using (Bitmap bmp = host.Snapshot())
                    Assert.Equal(0, CountColor(bmp, Color.Green));
            }
        }

        private static void AssertSameRanges(Chart2DNavig chart, Chart2DNavig.XYRangesChangeEventArg e)
        {
            double xFrom, xTo, yFrom, yTo;
            Assert.True(chart.GetSelectXYRanges(out xFrom, out xTo, out yFrom, out yTo));
            Assert.Equal(e.XRange[0], xFrom, 9);
            Assert.Equal(e.XRange[1], xTo, 9);
            Assert.Equal(e.YRange[0], yFrom, 9);
            Assert.Equal(e.YRange[1], yTo, 9);
        }

        [Fact]
        public void DraggingMovingAndResizingTheBoxRaiseTheWorldRangesUnderIt()
        {
            using (ChartHost host = new ChartHost())
            {
                AddSample(host.Chart);
                host.Pump();
                Point a = host.Displ(2, 22);
                Point b = host.Displ(5, 12);
                // Both values are magnitudes: from a to b, X rises by 3 as pixels go right, and Y
                // falls by 10 as pixels go down.
                double pxX = 3.0 / (b.X - a.X);   // world units of one pixel
                double pxY = 10.0 / (b.Y - a.Y);

                host.Drag(a, b);
                // The whole drag yields exactly one event.
                Assert.Single(host.Events);
                Chart2DNavig.XYRangesChangeEventArg e = host.Events[0];
                // A 1.5-pixel tolerance covers rounding in Displ and in the chart's reverse
                // mapping.
                Assert.Equal(2.0, e.XRange[0], 1.5 * pxX);
                Assert.Equal(5.0, e.XRange[1], 1.5 * pxX);
                Assert.Equal(12.0, e.YRange[0], 1.5 * pxY);
                Assert.Equal(22.0, e.YRange[1], 1.5 * pxY);
                // The event and the stored selection must agree to 9 decimals.
                AssertSameRanges(host.Chart, e);

                // Grip the box in its middle and move it 40 pixels right and 30 down.
                Point mid = new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                host.Drag(mid, new Point(mid.X + 40, mid.Y + 30));
                Assert.Equal(2, host.Events.Count);
                e = host.Events[1];
                Assert.Equal(2.0 + 40 * pxX, e.XRange[0], 2.5 * pxX);
                Assert.Equal(5.0 + 40 * pxX, e.XRange[1], 2.5 * pxX);
                // Moving down lowers world Y, so both Y bounds drop by 30 pixels' worth; 2.5
                // pixels covers rounding at both grip and release.
                Assert.Equal(12.0 - 30 * pxY, e.YRange[0], 2.5 * pxY);
                Assert.Equal(22.0 - 30 * pxY, e.YRange[1], 2.5 * pxY);
                AssertSameRanges(host.Chart, e);

                // Pull the bottom-right handle 30 pixels right: only the X upper bound grows.
                Point corner = host.Displ(e.XRange[1], e.YRange[0]);
                // Grabbed 2 pixels right of and below the corner, then pulled straight right, so Y
                // does not change.
                host.Drag(new Point(corner.X + 2, corner.Y + 2), new Point(corner.X + 32, corner.Y + 2));
                Assert.Equal(3, host.Events.Count);
                Chart2DNavig.XYRangesChangeEventArg r = host.Events[2];
                Assert.Equal(e.XRange[0], r.XRange[0], 1.5 * pxX);
                Assert.Equal(e.XRange[1] + 30 * pxX, r.XRange[1], 2.5 * pxX);
                // The grabbed bottom edge gets the wider tolerance; the top and left edges stay
                // within 1.5 pixels.
                Assert.Equal(e.YRange[0], r.YRange[0], 2.5 * pxY);
                Assert.Equal(e.YRange[1], r.YRange[1], 1.5 * pxY);
                AssertSameRanges(host.Chart, r);
            }
        }

        [Fact]
        public void DoubleClickRequestsTheFullRangeAndResetToFullViewHidesTheBox()
        {
            using (ChartHost host = new ChartHost())
            {
                AddSample(host.Chart);
                host.Pump();
                // a becomes the box's top-left corner (X 2.5, Y 23); the handle probe is the 5 by
                // 5 square just above and left of it, pixels a.X-5 to a.X-1.
                Point a = host.Displ(2.5, 23);
                host.Drag(a, host.Displ(5, 11));
                host.Events.Clear();
                Rectangle handle = new Rectangle(a.X - 5, a.Y - 5, 5, 5);
                using (Bitmap bmp = host.Snapshot())
                    Assert.True(CountNonWhite(bmp, handle) > 0);

                host.Chart.ResetToFullView();
                host.Pump();
                double xFrom, xTo, yFrom, yTo;
                // After ResetToFullView there is no selection, and the handle area draws blank.
                Assert.False(host.Chart.GetSelectXYRanges(out xFrom, out xTo, out yFrom, out yTo));
                using (Bitmap bmp = host.Snapshot())
                    Assert.Equal(0, CountNonWhite(bmp, handle));

                // A double-click comes as down, up, down, double-click, up; the clicks alone report
                // no range, only the full-range request follows.
                Point p = host.Displ(5.5, 15);
                host.Mouse("MouseDown", p);
                host.Mouse("MouseUp", p);
                host.Mouse("MouseDown", p);
                host.Mouse("MouseDoubleClick", p, 2);
                host.Mouse("MouseUp", p);
                // Waits up to 3 seconds for the request, then pumps 200 ms more so that any extra
                // event would show.
                Assert.True(host.PumpUntil(() => host.Events.Count > 0));
                host.Pump(200);
                Assert.Single(host.Events);
                Chart2DNavig.XYRangesChangeEventArg e = host.Events[0];
                // The full range is sent as infinite bounds on both axes.
                Assert.True(double.IsNegativeInfinity(e.XRange[0]) && double.IsPositiveInfinity(e.XRange[1]));
                Assert.True(double.IsNegativeInfinity(e.YRange[0]) && double.IsPositiveInfinity(e.YRange[1]));
            }
        }
    }
}
