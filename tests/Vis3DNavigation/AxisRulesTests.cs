using System.Drawing;
using Vis3DNavigation;
using Xunit;

namespace SuiteTests.Vis3DNavigation
{
    /// <summary>
    /// The axis rules the chart's jobs rest on: the scale picked for the data, and the mapping
    /// between world values and display pixels for each origin corner.
    /// </summary>
    public class AxisRulesTests
    {
        [Theory]
        [InlineData(1.0, 6.0, 1.0, 6.0)]             // whole steps already
        [InlineData(0.3, 0.71, 0.3, 0.8)]            // a bound on a step stays despite rounding
        [InlineData(-7.0, 3.0, -8.0, 4.0)]           // across zero
        [InlineData(5.0, 5.0, 4.4, 5.6)]             // a single value gets a span
        [InlineData(0.0, 0.0, -1.0, 1.0)]
        [InlineData(1234.0, 98765.0, 0.0, 100000.0)]
        public void PickScaleEnclosesTheDataInRoundSteps(double min, double max, double axisMin, double axisMax)
        {
            Axis axis = new XAxis("X");
            axis.PickScale(min, max);
            Assert.Equal(axisMin, axis.Min, 9);
            Assert.Equal(axisMax, axis.Max, 9);
        }

        [Theory]
        [InlineData(GraphBoard.OriginPosition.BottomLeft)]
        [InlineData(GraphBoard.OriginPosition.TopLeft)]
        [InlineData(GraphBoard.OriginPosition.BottomRight)]
        [InlineData(GraphBoard.OriginPosition.TopRight)]
        public void AxesMapWorldToDisplayFromTheOriginCornerAndBack(GraphBoard.OriginPosition origin)
        {
            GraphBoard board = new GraphBoard(origin, new RectangleF(0, 0, 600, 500), "T", "X", "Y");
            board.AddPointSet(new float[] { 1, 6 }, new float[] { 10, 25 }, Color.Blue, ChartPoint.Types.CirclePoint);
            board.AxisChange();
            using (Bitmap bmp = new Bitmap(700, 600))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The board is painted into a shifted frame; the mapping stays in the board's own
                // coordinates.
                g.TranslateTransform(40, 25);
                board.Draw(g);
            }
            RectangleF ar = board.AxisRect;
            bool right = origin == GraphBoard.OriginPosition.BottomRight || origin == GraphBoard.OriginPosition.TopRight;
            bool top = origin == GraphBoard.OriginPosition.TopLeft || origin == GraphBoard.OriginPosition.TopRight;
            Axis x = board.XAxis, y = board.YAxis;
            Assert.Equal(right ? ar.Right : ar.Left, x.Transform(x.Min), 3);
            Assert.Equal(right ? ar.Left : ar.Right, x.Transform(x.Max), 3);
            Assert.Equal(top ? ar.Top : ar.Bottom, y.Transform(y.Min), 3);
            Assert.Equal(top ? ar.Bottom : ar.Top, y.Transform(y.Max), 3);
            Assert.Equal(3.7, x.InverseTransform(x.Transform(3.7)), 4);
            Assert.Equal(17.3, y.InverseTransform(y.Transform(17.3)), 4);

            // A display span gives its world range in ascending order, from the index asked for,
            // the array grown to hold it.
            double[] world = new double[1];
            y.TransformDisplay2World(new float[] { ar.Top, ar.Bottom }, ref world, 1);
            Assert.Equal(3, world.Length);
            Assert.Equal(y.Min, world[1], 4);
            Assert.Equal(y.Max, world[2], 4);
        }
    }
}
