/*
 * Stores a private copy of a point list with one ChartPoint symbol for drawing it. Drawing maps
 * each point through the board's axes into display coordinates. Points that cannot be placed are
 * skipped: NaN X, and non-positive values on a log axis. Both constructors copy their input, so
 * later changes to the caller's arrays do not reach the set.
 */
using System;
using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Хранит граф-точки 
  /// </summary>
  /// 
  public class GraphPointSet
  {
    private ChartPoint _symbol;
    public PointF[] _XYs;

    public GraphPointSet(PointF[] arrXYPts)
    {
      _symbol = new ChartPoint();
      _XYs = new PointF[arrXYPts.Length];
      // Copies the points so that the set and the caller do not share one array.
      arrXYPts.CopyTo(_XYs, 0);
    }

    public GraphPointSet(float[] xVals, float[] yVals)
    {
      // Both arrays must have the same length, or an ArgumentException is thrown before anything
      // is stored.
      if (xVals.Length != yVals.Length)
        throw new ArgumentException();
      _symbol = new ChartPoint();
      _XYs = new PointF[xVals.Length];
      for (int i = 0; i < _XYs.Length; ++i)
      {
        _XYs[i].X = xVals[i];
        _XYs[i].Y = yVals[i];
      }
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="rhs">The GraphPointSet object from which to copy</param>
    public GraphPointSet(GraphPointSet rhs)
    {
      // Copies the symbol as well, so the two sets can be styled independently.
      _symbol = new ChartPoint(rhs.ChartPoint);
      _XYs = new PointF[rhs._XYs.Length];
      rhs._XYs.CopyTo(_XYs, 0);
    }

    public ChartPoint ChartPoint
    {
      get { return _symbol; }
    }

    public int NPts
    {
      get { return _XYs.Length; }
    }

    public void Draw(Graphics g, GraphBoard pane, double scaleFactor)
    {
      if (this.ChartPoint.IsVisible)
        DrawPoints(g, pane, scaleFactor);
    }

    public void DrawPoints (Graphics g, GraphBoard pane, double scaleFactor)
    {
      // With a log axis, points with X ≤ 0 on a log X axis or Y ≤ 0 on a log Y axis are skipped;
      // e.g. (0, 5) is not drawn when X is logarithmic.
      if (pane.XAxis.IsLog || pane.YAxis.IsLog)
      {
        foreach (PointF pt in _XYs)
        {
          if (!float.IsNaN(pt.X) && (!pane.XAxis.IsLog || pt.X > 0.0F) &&
                  (!pane.YAxis.IsLog || pt.Y > 0.0F))
          {
            float displX = pane.XAxis.Transform(pt.X);
            float displY = pane.YAxis.Transform(pt.Y);
            ChartPoint.Draw(g, displX, displY, scaleFactor);
          }
        }
        return;
      }

      // On linear axes, only points with NaN X are skipped.
      foreach (PointF pt in _XYs)
        if (!float.IsNaN(pt.X))
        {
          float displX = pane.XAxis.Transform(pt.X);
          float displY = pane.YAxis.Transform(pt.Y);
          this.ChartPoint.Draw(g, displX, displY, scaleFactor);
        }
    }

    public void GetRange(out float xMin, out float xMax, out float yMin, out float yMax)
    {
      // Starting at the opposite extremes means that if no point has both coordinates non-NaN,
      // including an empty set, the outputs stay inverted, with min greater than max.
      xMin = yMin = float.MaxValue;
      xMax = yMax = float.MinValue;
      foreach (PointF pt in _XYs)
      {
        if (!float.IsNaN(pt.X) && !float.IsNaN(pt.Y))
        {
          if (pt.X < xMin)
            xMin = pt.X;
          if (pt.X > xMax)
            xMax = pt.X;
          if (pt.Y < yMin)
            yMin = pt.Y;
          if (pt.Y > yMax)
            yMax = pt.Y;
        }
      }
    }
  }
}
