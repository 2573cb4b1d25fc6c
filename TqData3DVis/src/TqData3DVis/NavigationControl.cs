/*
 * Keeps point sets given as interleaved XYZ floats and shows each one as two 2D projections, XY
 * and XZ, on two navigation charts. Adding or replacing a set stores it, drops every point that
 * has a NaN coordinate, and only flags a rebuild; the Paint handler clears that flag atomically
 * and redraws both charts. A selection on either chart copies its X range to the other chart and
 * is raised as an XYZRanges event. A range that starts at negative infinity is raised as a
 * full-view request instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using Vis3DNavigation;
namespace TqData3DVis
{
  /// <summary>
  /// Plain holder for [min, max] arrays; any axis the sender does not fill stays null, so readers
  /// must check each range.
  /// </summary>
  public class XYZRanges
  {
    private double[] _xRange;
    private double[] _yRange;
    private double[] _zRange;

    public XYZRanges() { }
    public double[] XRange
    {
      get { return _xRange; }
      set { _xRange = value; }
    }
    public double[] YRange
    {
      get { return _yRange; }
      set { _yRange = value; }
    }
    public double[] ZRange
    {
      get { return _zRange; }
      set { _zRange = value; }
    }
  }
  public partial class NavigationControl : UserControl
  {
    /// <summary>
    /// Splits an interleaved XYZ array into three per-axis columns, so each chart can take two
    /// columns directly; for example, {1,2,3,4,5,6} becomes X {1,4}, Y {2,5} and Z {3,6}.
    /// </summary>
    private class PointDataSet
    {
      private uint _dsID;
      private ChartPoint.Types _shape;
      private Color _color;
      private float[][] _pointXYZs;
      
      public PointDataSet(uint dsID, ChartPoint.Types shape, Color color, float[] pointXYZs)
      {
        _dsID = dsID;
        _shape = shape;
        _color = color;
        _pointXYZs = new float[3][];
        _pointXYZs[0] = new float[pointXYZs.Length/3];
        _pointXYZs[1] = new float[_pointXYZs[0].Length];
        _pointXYZs[2] = new float[_pointXYZs[0].Length];
        for (int ii = 0; ii < _pointXYZs[0].Length; ii++)
        {
          _pointXYZs[0][ii] = pointXYZs[3 * ii];
          _pointXYZs[1][ii] = pointXYZs[3 * ii+1];
          _pointXYZs[2][ii] = pointXYZs[3 * ii+2];
        }
      }
      public ChartPoint.Types Shape
      {
        get { return _shape; }
      }
      public System.Drawing.Color Color
      {
        get { return _color; }
      }
      /// <summary>
      /// Index 0, 1 or 2 selects the X, Y or Z column, and the stored array itself is returned.
      /// </summary>
      public float[] GetDataSlice(int indx)
      {
        return _pointXYZs[indx];
      }
      public uint DatasetID
      {
        get { return _dsID; }
      }
    }
    private List<PointDataSet> _ptDataSets = new List<PointDataSet>();
    private string[] _axisLabels = new string[] { "", "", "" };
    /// <summary>
    /// Each pair holds the column indices (0 = X, 1 = Y, 2 = Z) plotted on a chart's horizontal and
    /// vertical axes; both index _axisLabels and GetDataSlice.
    /// </summary>
    private Int16[] _FirstCtrlDims  = new Int16[2];
    private Int16[] _SecondCtrlDims = new Int16[2];
    public event XYZRangesChangeEventHandler OnXYZRangeChangeEvent;
    public event FullViewRequestEventHandler OnFullViewRequestEvent;
    public NavigationControl()
    {
      InitializeComponent();
      chart2DNavig1._OnRangeChangeEvent += chart2DNavig1__OnRangeChangeEvent;
      chart2DNavig2._OnRangeChangeEvent += chart2DNavig2__OnRangeChangeEvent;
    }

    private void NavigationControl_Load(object sender, EventArgs e)
    {
      SetControlLayout();
    }

    private void chart2DNavig1__OnRangeChangeEvent(object sender, Vis3DNavigation.Chart2DNavig.XYRangesChangeEventArg eventArg)
    {
      // A negative-infinity lower X bound marks a full-view request, which is forwarded without
      // touching the other chart.
      if (Double.IsNegativeInfinity(eventArg.XRange[0]))
      {
        if (this.OnFullViewRequestEvent != null) 
          this.OnFullViewRequestEvent(this);
        return;
      }
      // Both charts share the X axis, so the other chart is kept in step before listeners are
      // told.
      this.chart2DNavig2.UpdateWorldXRange(eventArg.XRange[0], eventArg.XRange[1]);

      if (this.OnXYZRangeChangeEvent != null)
      {
        XYZRanges navigXYZRange = new XYZRanges();
        // Only X and Y are set here, so ZRange in the event is null.
        navigXYZRange.XRange = eventArg.XRange;
        navigXYZRange.YRange = eventArg.YRange;
        this.OnXYZRangeChangeEvent(this, navigXYZRange);
      }
    }

    private void chart2DNavig2__OnRangeChangeEvent(object sender, Vis3DNavigation.Chart2DNavig.XYRangesChangeEventArg eventArg)
    {
      if (Double.IsNegativeInfinity(eventArg.XRange[0]))
      {
        if (this.OnFullViewRequestEvent != null) 
          this.OnFullViewRequestEvent(this);
        return;
      }
      this.chart2DNavig1.UpdateWorldXRange(eventArg.XRange[0], eventArg.XRange[1]);

      if (this.OnXYZRangeChangeEvent != null)
      {
        XYZRanges navigXYZRange = new XYZRanges();
        navigXYZRange.XRange = eventArg.XRange;
        // The vertical axis of this chart is Z, so its YRange is reported as ZRange; YRange stays
        // null.
        navigXYZRange.ZRange = eventArg.YRange;
        this.OnXYZRangeChangeEvent(this, navigXYZRange);
      }
    }

    private void NavigationControl_Resize(object sender, EventArgs e)
    {
    }

    public UInt32 AddPointSet(ChartPoint.Types shape, System.Drawing.Color color, float[] pointXYZs)
    {
      if (pointXYZs.Length % 3 != 0) throw new ArgumentException("The array length must be multiple of 3");
      
      // IDs are 1-based list positions, so the third set added gets ID 3; ReplacePointSet
      // subtracts 1 to find it again.
      UInt32 ptDsID = (UInt32)(_ptDataSets.Count + 1);
      
      // A quick scan first lets a NaN-free array go straight on without building a filtered copy.
      bool bHasNAN = false;
      foreach (float val in pointXYZs)
      {
        float ff = (float)val;
        if (Single.IsNaN(ff))
        {
          bHasNAN = true;
          break;
        }
      }
      if (bHasNAN)
      {
        List<float> lstValidVals = new List<float>();
        int nPtCount = pointXYZs.Length/3;
        for (int ii = 0; ii < nPtCount; ii++)
        {
          // A point is dropped whole if any coordinate is NaN, so the triples stay aligned;
          // {1,2,3, NaN,5,6} becomes {1,2,3}.
          if (Single.IsNaN(pointXYZs[3 * ii]) || Single.IsNaN(pointXYZs[3 * ii + 1]) || Single.IsNaN(pointXYZs[3 * ii + 2])) continue;
          lstValidVals.Add(pointXYZs[3 * ii]);
          lstValidVals.Add(pointXYZs[3 * ii + 1]);
          lstValidVals.Add(pointXYZs[3 * ii + 2]);
        }
        pointXYZs = new float[lstValidVals.Count];
        lstValidVals.CopyTo(pointXYZs);
      }
      _ptDataSets.Add(new PointDataSet(ptDsID, shape, color, pointXYZs));

      RequiestRebuild();
      return ptDsID;
    }
    public void ReplacePointSet(UInt32 pointSetID, ChartPoint.Types shape, System.Drawing.Color color, float[] pointXYZs)
    {
      if (pointXYZs.Length % 3 != 0) throw new ArgumentException("The array length must be multiple of 3");
      
      int index = (int)pointSetID-1;
      // ID 0 maps to index -1 and is rejected here, as is any ID past the current count.
      if (index < 0 || index >= _ptDataSets.Count) throw new ArgumentException("Invalid the pointset ID");

      bool bHasNAN = false;
      foreach (float val in pointXYZs)
      {
        float ff = (float)val;
        if (Single.IsNaN(ff))
        {
          bHasNAN = true;
          break;
        }
      }
      if (bHasNAN)
      {
        List<float> lstValidVals = new List<float>();
        int nPtCount = pointXYZs.Length / 3;
        for (int ii = 0; ii < nPtCount; ii++)
        {
          if (Single.IsNaN(pointXYZs[3 * ii]) || Single.IsNaN(pointXYZs[3 * ii + 1]) || Single.IsNaN(pointXYZs[3 * ii + 2])) continue;
          lstValidVals.Add(pointXYZs[3 * ii]);
          lstValidVals.Add(pointXYZs[3 * ii + 1]);
          lstValidVals.Add(pointXYZs[3 * ii + 2]);
        }
        pointXYZs = new float[lstValidVals.Count];
        lstValidVals.CopyTo(pointXYZs);
      }
      // The set is removed and reinserted at the same index, so the IDs of all other sets stay
      // valid.
      _ptDataSets.RemoveAt(index);
      _ptDataSets.Insert(index, new PointDataSet((UInt32)(index + 1), shape, color, pointXYZs));
      RequiestRebuild();
    }
    public void ResetToFullView()
    {
      this.chart2DNavig2.ResetToFullView();
      this.chart2DNavig1.ResetToFullView();
    }
    /// <summary>
    /// Clears the stored sets and both charts, and resets the ID count to 1; the labels are applied
    /// on the next LockedDraw.
    /// </summary>
    public void ResetData(string xLabel, string yLabel, string zLabel)
    {
      this._ptDataSets.Clear();
      this.chart2DNavig2.Clean();
      this.chart2DNavig1.Clean();
      this._axisLabels[0] = xLabel;
      this._axisLabels[1] = yLabel;
      this._axisLabels[2] = zLabel;
    }
    public XYZRanges GetCurrentRanges()
    {
      XYZRanges currWorldRange = new XYZRanges();
      currWorldRange.XRange = new double[2];
      currWorldRange.YRange = new double[2];
      currWorldRange.ZRange = new double[2];

      // Both calls write XRange, so the XY chart's X values, read second, are the ones returned.
      chart2DNavig2.GetSelectXYRanges(out currWorldRange.XRange[0], out currWorldRange.XRange[1], out currWorldRange.ZRange[0], out currWorldRange.ZRange[1]);
      chart2DNavig1.GetSelectXYRanges(out currWorldRange.XRange[0], out currWorldRange.XRange[1], out currWorldRange.YRange[0], out currWorldRange.YRange[1]);

      return currWorldRange;
    }
    /// <summary>
    /// Rebuilds both charts from scratch: Reset clears each chart and sets its title and axis
    /// labels, then every stored set's two columns are added to each chart.
    /// </summary>
    private void LockedDraw()
    {
      chart2DNavig1.Reset(GraphBoard.OriginPosition.BottomLeft, "XY projection view",
                          _axisLabels[_FirstCtrlDims[0]], _axisLabels[_FirstCtrlDims[1]]);

      chart2DNavig2.Reset(GraphBoard.OriginPosition.BottomLeft, "XZ projection view",
                          _axisLabels[_SecondCtrlDims[0]], _axisLabels[_SecondCtrlDims[1]]);

      foreach (PointDataSet ptSet in _ptDataSets)
      {
        chart2DNavig1.AddPointSet(ptSet.GetDataSlice(_FirstCtrlDims[0]), ptSet.GetDataSlice(_FirstCtrlDims[1]), 
                                  ptSet.Color, ptSet.Shape);
        chart2DNavig2.AddPointSet(ptSet.GetDataSlice(_SecondCtrlDims[0]), ptSet.GetDataSlice(_SecondCtrlDims[1]), 
                                  ptSet.Color, ptSet.Shape);
      }
    }
    private void NavigationControl_Paint(object sender, PaintEventArgs e)
    {
      // Resets _modified to 0 only if it was 1 and returns the old value, so a pending rebuild is
      // drawn once however many paints follow.
      if (Interlocked.CompareExchange(ref _modified, 0, 1) != 0) LockedDraw();
    }
    private void RequiestRebuild()
    {
      // The flag is set before Invalidate so the paint that follows sees the pending rebuild.
      _modified = 1;
      this.Invalidate();
    }
    /// <summary>
    /// Called on Load; until then both pairs are {0,0}, so LockedDraw would plot X against X.
    /// </summary>
    private void SetControlLayout()
    {
      this._FirstCtrlDims[0] = 0;
      this._FirstCtrlDims[1] = 1;
      this._SecondCtrlDims[0] = 0;
      this._SecondCtrlDims[1] = 2;
    }
    /// <summary>
    /// Set to 1 when point sets change and reset to 0 when they are drawn; it is an int so that
    /// Interlocked can swap it.
    /// </summary>
    private int _modified;
  }
}
