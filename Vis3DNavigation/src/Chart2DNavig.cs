/*
 * A WinForms control that hosts a GraphBoard chart and a SelectBoxToolCtrl rectangle tool, and
 * serves as the tool's IViewportObserver. The board is created only in the Load handler, so
 * AddPointSet, Reset and Clean do nothing before then. Mouse events go to the tool. When the tool
 * reports a finished rectangle, its display corners are converted through the axes into world
 * ranges and raised via _OnRangeChangeEvent. Observer events are pushed onto _lastEvents, and the
 * next paint drains them; a FULL_VIEW_REQUEST there starts a timer whose tick raises the event
 * with infinite ranges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Интерактивный Chart компонент с навигацией: zoom, панорамирование, авто- оптимальный вид
  /// </summary>
  /// 
  public class Chart2DNavig : UserControl, IViewportObserver
  {
    /// <summary>
    /// Holds the initial tool color and a sentinel cursor (AppStarting) that means no cursor has
    /// been saved yet.
    /// </summary>
    private struct Default
    {
      public static Color ToolColor = Color.Red;
      public static Cursor UndefCursor = Cursors.AppStarting;
    }

    #region designer

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Delays the full-range notification: OnPaint starts it, and the tick stops it before raising
    /// the event, so each start yields one notification.
    /// </summary>
    private System.Windows.Forms.Timer time2Update;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.time2Update = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      this.time2Update.Tick += new System.EventHandler(this.time2Update_Tick);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "Chart2DNavig";
      this.Load += new System.EventHandler(this.Chart2DNavig_Load);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Chart2DNavig_MouseMove);
      this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Chart2DNavig_MouseDoubleClick);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Chart2DNavig_MouseDown);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Chart2DNavig_MouseUp);
      this.ResumeLayout(false);
    }

    #endregion //designer

    #region attributes

    private string _title = "Default";
    private string _xAxisTitle = "X";
    private string _yAxisTitle = "Y";
    private Color m_ToolColor = Default.ToolColor;
    /// <summary>
    /// Starts at the sentinel and keeps the first cursor passed to SetCursor that differs from it;
    /// RestoreCursor returns to that cursor.
    /// </summary>
    private Cursor m_savedCursor = Default.UndefCursor;

    private GraphBoard _graph;
    /// <summary>
    /// Read only when Load builds the board, so setting OriginPosition or the title properties
    /// afterwards does not affect the existing board; Reset takes its own values.
    /// </summary>
    private GraphBoard.OriginPosition _origPos;
    private SelectBoxToolCtrl _toolSelectBox;

    #endregion //attributes

    #region public inteface

    public Chart2DNavig()
    {
      InitializeComponent();
      
      this.Resize += new System.EventHandler(OnChangeSize);

      _toolSelectBox = new SelectBoxToolCtrl(this);
      // The control's own cursor becomes the saved cursor here, unless it equals the AppStarting
      // sentinel.
      SetCursor(this.Cursor); 
      // Interval in milliseconds between the paint that saw FULL_VIEW_REQUEST and the full-range
      // notification.
      time2Update.Interval = 30;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (_graph != null)
      {
        // Axis ranges are recomputed only when CheckResetDataModified returns true, not on every
        // paint.
        if (_graph.CheckResetDataModified())
          _graph.AxisChange();
        _graph.Draw(e.Graphics);
        Rectangle rect;
        RectangleF rf = _graph.AxisRect;
        // The axis rectangle becomes integer pixels, with X and Y truncated and width and height
        // rounded; e.g. X 10.7 becomes 10 and Width 99.6 becomes 100.
        rect = new System.Drawing.Rectangle((int)rf.X, (int)_graph.AxisRect.Y, 
          (int)Math.Round(_graph.AxisRect.Width), (int)Math.Round(_graph.AxisRect.Height));
        _toolSelectBox.RenderTool(e.Graphics, rect, true);
        bool updateImage = false;
        // Only the presence of a FULL_VIEW_REQUEST among the pending events matters, so stack
        // order is irrelevant; clearing afterwards makes each request start the timer on one paint
        // only.
        foreach (ObservEventIDs id in _lastEvents)
        {
          if (id == ObservEventIDs.FULL_VIEW_REQUEST)
          {
            updateImage = true;
            break;
          }
        }
        _lastEvents.Clear();
        if (updateImage)
          time2Update.Start();
      }
    }

    private void OnChangeSize(object sender, EventArgs e)
    {
      // Keeps the board's size in step with the control; before Load there is no board and only a
      // repaint happens.
      if (_graph != null)
        _graph.ChangeSize(this.Size);
      this.Invalidate();
    }

    private void Chart2DNavig_Load(object sender, System.EventArgs e)
    {
      Rectangle mRect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);
      // The board takes the current origin and titles and the control's full size, then AxisChange
      // computes the initial axes; the tool is enabled with all box features and asked to
      // activate.
      _graph = new GraphBoard(_origPos, mRect, _title, _xAxisTitle, _yAxisTitle);
      _graph.AxisChange();
      _toolSelectBox.Params.BoxFeatures = SelectBoxFeatures.All;
      _toolSelectBox.SetActivateRequest();
    }

    public void Clean()
    {
      if (_graph != null)
        _graph.Clean();
    }

    public GraphBoard.OriginPosition OriginPosition
    {
      get { return _origPos; }
      set { _origPos = value; }
    }
    public string GraphTitle
    {
      get { return _title; }
      set { _title = value; }
    }
    public string XAxisTitle
    {
      get { return _xAxisTitle; }
      set { _xAxisTitle = value; }
    }
    public string YAxisTitle
    {
      get { return _yAxisTitle; }
      set { _yAxisTitle = value; }
    }
    public Color ToolColor
    {
      get { return m_ToolColor; }
      set { m_ToolColor = value; }
    }

    public void AddPointSet(float[] xVals, float[] yVals, Color color, ChartPoint.Types symbolType)
    {
      if (_graph != null)
      {
        _graph.AddPointSet(xVals, yVals, color, symbolType);
        this.Invalidate();
      }
    }

    public void Reset(GraphBoard.OriginPosition originPos, string boardTitle, string xTitle, string yTitle)
    {
      if (_graph != null)
      {
        _graph.Reset(originPos, boardTitle, xTitle, yTitle);
        this.Invalidate();
      }
    }
    
    /// <summary>
    /// Keeps the current Y selection if the tool has one, otherwise spans the whole Y axis; e.g.
    /// with no selection and a Y axis of 0..50, a call with (2, 8) sets the box to X 2..8, Y 0..50.
    /// </summary>
    public void UpdateWorldXRange(double XFrom, double XTo)
    {
      double xFrom, xTo, yFrom, yTo;
      if (!GetSelectXYRanges(out xFrom, out xTo, out yFrom, out yTo))
      {
        yFrom = _graph.YAxis.Min;
        yTo = _graph.YAxis.Max;
      }

      _toolSelectBox.SetWorldRectArea(XFrom, XTo, yFrom, yTo);
      this.Invalidate();
    }
   
    #endregion //public inteface

    #region attributes

    /// <summary>
    /// Each range is a two-element [from, to] array. The parameterless constructor leaves zeros for
    /// OnFinished to fill through the public fields. The bool overload ignores its argument and
    /// sets both ranges to -∞..+∞, which time2Update_Tick sends as the full range.
    /// </summary>
    public class XYRangesChangeEventArg
    {
      public XYRangesChangeEventArg() { }
      public XYRangesChangeEventArg(bool setFullRange)
      {
        _xRange[0] = _yRange[0] = Double.NegativeInfinity;
        _xRange[1] = _yRange[1] = Double.PositiveInfinity;
      }
      
      public double[] _xRange = new double[2];
      public double[] _yRange = new double[2];
      public double[] XRange
      {
        get { return _xRange; }
      }
      public double[] YRange
      {
        get { return _yRange; }
      }
    }

    #endregion

    #region IViewportObserver Members

    public void OnFinished(uint functionId)
    {
      // The tool's function id is cast to ToolTypes; only SelectRect produces a range event.
      ToolTypes eCurTool = (ToolTypes)functionId;
      System.Diagnostics.Debug.Assert(eCurTool != ToolTypes.SelectPolygon);
      if (eCurTool == ToolTypes.SelectRect)
      {
        if (_OnRangeChangeEvent != null)
        { //обработка выбора области по rectangle
          Rectangle displRect = _toolSelectBox.GetSelectedRect();
          // Horizontal display span of the selection, left edge then right edge; e.g. X 40 and
          // Width 100 give pixels [40, 140] before conversion to world values.
          float[] displ = new float[] { displRect.X, displRect.X + displRect.Width };
          XYRangesChangeEventArg arg = new XYRangesChangeEventArg();
          _graph.XAxis.TransformDisplay2World(displ, ref arg._xRange, 0);
          // The same array is reused for the vertical span, top edge then bottom edge.
          displ[0] = displRect.Y;
          displ[1] = displRect.Y + displRect.Height;
          _graph.YAxis.TransformDisplay2World(displ, ref arg._yRange, 0);
          _OnRangeChangeEvent(this, arg);
        }
      }
      else
      {
        System.Diagnostics.Debug.Assert(false, "Unknown tool");
      }
    }

    public event RangesChangedEventHandler _OnRangeChangeEvent;
    public delegate void RangesChangedEventHandler(object sender, XYRangesChangeEventArg eventArg);

    /// <summary>
    /// Collects every observer event since the last paint, including ZOOM_REQUEST, which has no
    /// other effect.
    /// </summary>
    private Stack<ObservEventIDs> _lastEvents = new Stack<ObservEventIDs>();
    public void OnEvent(ObservEventIDs eventId, object pParam)
    {
      // Redraw, update and full-view requests all repaint; every id is pushed either way so that
      // OnPaint can find full-view requests.
      switch (eventId)
      {
      case ObservEventIDs.REDRAW_SCREEN_REQUEST:
      case ObservEventIDs.UPDATE_VIEW_REQUEST:
      case ObservEventIDs.FULL_VIEW_REQUEST:
        this.Invalidate();
        break;

      case ObservEventIDs.ZOOM_REQUEST:
        break;
      }
      _lastEvents.Push(eventId);
    }

    public void ConvWorld2Displ(double XWorld, double YWorld, out int XDispl, out int YDispl)
    {
      // Axis transforms return floating values; the casts truncate toward zero.
      XDispl = (int)_graph.XAxis.Transform(XWorld);
      YDispl = (int)_graph.YAxis.Transform(YWorld);
    }
    public void ConvDispl2World(int XDispl, int YDispl, out double XWorld, out double YWorld)
    {
      XWorld = _graph.XAxis.InverseTransform(XDispl);
      YWorld = _graph.YAxis.InverseTransform(YDispl);
    }

    public void SetCursor(Cursor cursor)
    {
      // Cursor.Current changes only when the requested cursor differs from the saved one, and the
      // first such cursor is saved.
      if (m_savedCursor != cursor)
      {
        if (m_savedCursor == Default.UndefCursor)
          m_savedCursor = cursor;
        Cursor.Current = cursor;
      }
    }

    public void RestoreCursor()
    {
      // Does nothing until some cursor has been saved.
      if (m_savedCursor != Default.UndefCursor)
        Cursor.Current = m_savedCursor;
    }

    public Color GetDefaultColor()
    {
      return m_ToolColor;
    }
    public Color GetDefaultXORColor()
    {
      // The XOR drawing color is the complement of the tool color, computed by
      // VisToolParams.GetComplemColor.
      return VisToolParams.GetComplemColor(GetDefaultColor());
    }
    public Color GetBackgrColor()
    {
      return _graph.BoardBackColor;
    }

    public Point ClientToScreen(Point pt)
    {
      return this.PointToScreen(pt);
    }

    public void ResetToFullView()
    {
      // Hides the selection box and repaints; no range event is raised here.
      _toolSelectBox.HideTool();
      this.Invalidate();
    }

    public bool GetSelectXYRanges(out double XFrom, out double XTo, out double YFrom, out double YTo)
    {
      // UpdateWorldXRange treats a false result as having no selection.
      return _toolSelectBox.GetWorldRectArea(out XFrom, out XTo, out YFrom, out YTo);
    }

    #endregion //IViewportObserver Members

    private void Chart2DNavig_MouseMove(object sender, MouseEventArgs e)
    {
      // Each move creates and disposes a Graphics, which the tool uses to draw interactive
      // feedback.
      using (Graphics g = this.CreateGraphics())
        _toolSelectBox.OnMouseMove(g, e.X, e.Y);
    }

    private void Chart2DNavig_MouseDown(object sender, MouseEventArgs e)
    {
      OnMouseBouttonEvent(false, e.X, e.Y, false);
    }

    private void Chart2DNavig_MouseUp(object sender, MouseEventArgs e)
    {
      _toolSelectBox.OnMouseButtonUp(this.CreateGraphics(), e.X, e.Y);
    }

    private void OnMouseBouttonEvent(bool bRightButton, int X, int Y, bool bDblClick)
    {
      // A press near the existing box (non-zero InProximity) goes straight to the box; anywhere
      // else the tool is reactivated first, so the press starts a new box.
      if (_toolSelectBox.InProximity(X, Y) != 0)
      {
        _toolSelectBox.OnMouseButtonDown(this.CreateGraphics(), X, Y, bDblClick);
        return;
      }

      _toolSelectBox.ActivateTool();
      _toolSelectBox.OnMouseButtonDown(this.CreateGraphics(), X, Y, bDblClick);
    }


    private void Chart2DNavig_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // A double click takes the same path as a press, with the double-click flag set.
      OnMouseBouttonEvent(false, e.X, e.Y, true);
    }

    private void time2Update_Tick(object sender, EventArgs e)
    {
      // Stopping first makes the timer fire once per start.
      time2Update.Stop();
      if (_OnRangeChangeEvent != null)
        _OnRangeChangeEvent(this, new XYRangesChangeEventArg(true));
    }
  }
}
