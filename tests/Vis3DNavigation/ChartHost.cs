/*
 * Hosts a navigation chart that fills a 600 by 500 client area of a form at the screen origin,
 * with a bottom-left axis origin. Every range-change event it raises is recorded in Events. Tests
 * drive it by calling the control's protected mouse handlers by reflection, so no real input or
 * focus is needed, and then Pump repaints and processes messages. Board reads the chart's private
 * GraphBoard so axes and the axis rectangle can be checked. Displ maps world values to chart
 * pixels for aiming the mouse and reading Snapshot bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vis3DNavigation;

namespace SuiteTests.Vis3DNavigation
{
    /// <summary>
    /// A Chart2DNavig shown in a form as NavigationControl holds it; feeds it mouse events through
    /// the control's own handlers and keeps the range events it raises.
    /// </summary>
    internal sealed class ChartHost : IDisposable
    {
        public readonly Form Form = new Form();
        public readonly Chart2DNavig Chart = new Chart2DNavig();
        public readonly List<Chart2DNavig.XYRangesChangeEventArg> Events = new List<Chart2DNavig.XYRangesChangeEventArg>();

        public ChartHost()
        {
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new Point(0, 0);
            Form.ClientSize = new Size(600, 500);
            Chart.Dock = DockStyle.Fill;
            Chart.OriginPosition = GraphBoard.OriginPosition.BottomLeft;
            // Subscribed before the form is shown, so events from the first interaction onward are
            // kept in order.
            Chart._OnRangeChangeEvent += (s, e) => Events.Add(e);
            Form.Controls.Add(Chart);
            Form.Show();
            // Lets the form lay out and paint before any test step.
            Pump();
        }

        public GraphBoard Board
        {
            // Read anew on each access, so it gives whatever board the chart holds now, for
            // example after Reset.
            get { return (GraphBoard)typeof(Chart2DNavig).GetField("_graph", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Chart); }
        }

        /// <summary>Paints the chart and runs the message loop for a moment.</summary>
        public void Pump(int ms = 100)
        {
            // Refresh paints at once; the loop then calls DoEvents without sleeping until ms has
            // passed.
            Chart.Refresh();
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
                Application.DoEvents();
        }

        public bool PumpUntil(Func<bool> cond, int timeoutMs = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!cond() && DateTime.Now < end)
                Application.DoEvents();
            // Evaluated once more after the deadline, so a condition that turned true on the last
            // round still counts.
            return cond();
        }

        /// <summary>Raises MouseDown, MouseMove, MouseUp or MouseDoubleClick on the chart.</summary>
        public void Mouse(string what, Point pt, int clicks = 1)
        {
            // "MouseDown" finds OnMouseDown on Control; invoking it dispatches virtually to the
            // chart's override.
            MethodInfo m = typeof(Control).GetMethod("On" + what, BindingFlags.Instance | BindingFlags.NonPublic);
            // Always the left button with zero wheel delta; pt is in chart client pixels.
            m.Invoke(Chart, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, pt.X, pt.Y, 0) });
        }

        public void Drag(Point from, Point to)
        {
            Mouse("MouseDown", from);
            for (int i = 1; i <= 4; ++i)
                Mouse("MouseMove", new Point(from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4));
            Mouse("MouseUp", to);
            Pump();
        }

        public Bitmap Snapshot()
        {
            // The caller owns the returned bitmap and disposes it.
            Bitmap bmp = new Bitmap(Chart.Width, Chart.Height);
            Chart.DrawToBitmap(bmp, new Rectangle(0, 0, Chart.Width, Chart.Height));
            return bmp;
        }

        public Point Displ(double x, double y)
        {
            int px, py;
            // Pixel rounding is done by the chart's own conversion, the same one its hit-testing
            // sees.
            Chart.ConvWorld2Displ(x, y, out px, out py);
            return new Point(px, py);
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
