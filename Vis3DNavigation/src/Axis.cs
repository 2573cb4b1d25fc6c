using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Vis3DNavigation
{
  /// <summary>
  /// Base of the chart axes. Each subclass places the axis' own frame with SetTransformMatrix: its
  /// x runs along the axis from Min to Max and its y across it. Draw keeps that placement, so after
  /// the axis has been drawn Transform and InverseTransform map world values to display pixels and
  /// back.
  /// </summary>
  public abstract class Axis
  {
    private struct Default
    {
      public static string FontFamily = "Tahoma";
      public static float ScaleFontSize = 16.0F;
      public static float TitleFontSize = 18.0F;
      public static Color FontColor = Color.Black;
      public static Color Color = Color.Black;
      /// <summary>Tick length at scale factor 1.</summary>
      public static float TickSize = 10.0F;
      /// <summary>Gap between tick, scale labels and title at scale factor 1.</summary>
      public static float Gap = 6.0F;
      /// <summary>About this many steps are wanted between Min and Max.</summary>
      public static int TargetSteps = 5;
    }

    /// <summary>Ticks, scale labels and title lie on the -y side of the axis' own frame.</summary>
    private bool _isTop;
    private string _title = "";
    private FontPlus _scaleFontPlus;
    private FontPlus _titleFontPlus;
    private double _min = 0.0;
    private double _max = 1.0;
    /// <summary>Distance between ticks; in decades when IsLog.</summary>
    private double _step = 0.2;
    private bool _isLog = false;

    // Placement on the display, kept by Draw: the point of Min, which display coordinate the axis
    // runs along and in which direction, and its length in pixels.
    private PointF _origin;
    private bool _isHorizontal = true;
    private int _sign = 1;
    private float _length = 0.0F;

    /// <summary>
    /// isTop puts ticks, scale labels and title on the -y side of the axis' own frame. isRight, as
    /// the subclasses give it, marks an axis that runs against the display coordinates (upward or
    /// leftward); Draw reads that direction from the frame itself, so it is not kept.
    /// </summary>
    public Axis(bool isTop, bool isRight)
    {
      _isTop = isTop;
      _scaleFontPlus = new FontPlus(Default.FontFamily, Default.ScaleFontSize,
        Default.FontColor, false, false, false);
      _titleFontPlus = new FontPlus(Default.FontFamily, Default.TitleFontSize,
        Default.FontColor, true, false, false);
    }

    public Axis(Axis rhs)
    {
      _isTop = rhs._isTop;
      _title = rhs._title;
      _scaleFontPlus = new FontPlus(rhs._scaleFontPlus);
      _titleFontPlus = new FontPlus(rhs._titleFontPlus);
      _min = rhs._min;
      _max = rhs._max;
      _step = rhs._step;
      _isLog = rhs._isLog;
      _origin = rhs._origin;
      _isHorizontal = rhs._isHorizontal;
      _sign = rhs._sign;
      _length = rhs._length;
    }

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }
    public FontPlus ScaleFontPlus
    {
      get { return _scaleFontPlus; }
    }
    public FontPlus TitleFontPlus
    {
      get { return _titleFontPlus; }
    }
    public double Min
    {
      get { return _min; }
    }
    public double Max
    {
      get { return _max; }
    }
    /// <summary>
    /// A log axis scales by decades; points with a non-positive value on it are not drawn.
    /// </summary>
    public bool IsLog
    {
      get { return _isLog; }
      set { _isLog = value; }
    }

    /// <summary>
    /// Moves and turns the graphics context into the axis' own frame.
    /// </summary>
    public abstract void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor);

    /// <summary>
    /// Chooses Min, Max and the tick step so that [min, max] lies within whole steps of a round
    /// size (1, 2 or 5 times a power of ten); a log axis takes whole decades. A single value gets a
    /// span around it.
    /// </summary>
    public void PickScale(double min, double max)
    {
      if (_isLog)
      {
        if (min <= 0.0)
          min = (max > 0.0) ? max / 10.0 : 1.0;
        if (max < min)
          max = min;
        _step = 1.0;
        _min = Math.Pow(10.0, Math.Floor(Math.Log10(min) + 1e-10));
        _max = Math.Pow(10.0, Math.Ceiling(Math.Log10(max) - 1e-10));
        if (_max <= _min)
          _max = _min * 10.0;
        return;
      }
      if (max <= min)
      {
        double pad = (min == 0.0) ? 1.0 : Math.Abs(min) / 10.0;
        min -= pad;
        max += pad;
      }
      double raw = (max - min) / Default.TargetSteps;
      double mag = Math.Pow(10.0, Math.Floor(Math.Log10(raw)));
      double norm = raw / mag;
      _step = ((norm <= 1.0) ? 1.0 : (norm <= 2.0) ? 2.0 : (norm <= 5.0) ? 5.0 : 10.0) * mag;
      // The small allowance keeps a bound that is already a whole step, e.g. 0.3 for step 0.1.
      _min = Math.Floor(min / _step + 1e-10) * _step;
      _max = Math.Ceiling(max / _step - 1e-10) * _step;
    }

    /// <summary>
    /// Display coordinate (x for a horizontal axis, y for a vertical one) of a world value.
    /// </summary>
    public float Transform(double x)
    {
      double along = Fraction(x) * _length;
      return (float)((_isHorizontal ? _origin.X : _origin.Y) + _sign * along);
    }

    /// <summary>
    /// World value at a display coordinate; the reverse of Transform.
    /// </summary>
    public double InverseTransform(float displ)
    {
      double frac = _sign * (displ - (_isHorizontal ? _origin.X : _origin.Y)) / _length;
      if (_isLog)
        return Math.Pow(10.0, Math.Log10(_min) + frac * (Math.Log10(_max) - Math.Log10(_min)));
      return _min + frac * (_max - _min);
    }

    /// <summary>
    /// Converts the display coordinates into world values written from world[startIndex] on,
    /// growing the array if it is too short. The values are given in ascending order, so a display
    /// span gives its world range From..To whichever way the axis runs on the display.
    /// </summary>
    public void TransformDisplay2World(float[] displ, ref double[] world, int startIndex)
    {
      if (world == null || world.Length < startIndex + displ.Length)
        Array.Resize(ref world, startIndex + displ.Length);
      for (int i = 0; i < displ.Length; ++i)
        world[startIndex + i] = InverseTransform(displ[i]);
      Array.Sort(world, startIndex, displ.Length);
    }

    /// <summary>
    /// Draws the axis line, the ticks with their scale labels and the title, in the axis' own
    /// frame, and keeps the placement that Transform uses.
    /// </summary>
    public void Draw(Graphics g, GraphBoard pane, double scaleFactor)
    {
      Matrix saved = g.Transform;
      SetTransformMatrix(g, pane, scaleFactor);
      KeepPlacement(g, saved, pane);

      float side = _isTop ? -1.0F : 1.0F;
      float tick = (float)(Default.TickSize * scaleFactor);
      float gap = (float)(Default.Gap * scaleFactor);
      FontPlus.FontAlignH alignH;
      FontPlus.FontAlignV alignV;
      using (Pen pen = new Pen(Default.Color, 1.0F))
      {
        g.DrawLine(pen, 0.0F, 0.0F, _length, 0.0F);
        Align(_scaleFontPlus.Angle, side, out alignH, out alignV);
        for (int i = 0; i < TickCount; ++i)
        {
          double val = TickValue(i);
          float pos = (float)(Fraction(val) * _length);
          g.DrawLine(pen, pos, 0.0F, pos, side * tick);
          _scaleFontPlus.Draw(g, ScaleText(val), pos, side * (tick + gap), alignH, alignV, scaleFactor);
        }
      }
      if (!string.IsNullOrEmpty(_title))
      {
        Align(_titleFontPlus.Angle, side, out alignH, out alignV);
        _titleFontPlus.Draw(g, _title, _length / 2, side * (tick + gap + ScaleDepth(g, scaleFactor) + gap),
          alignH, alignV, scaleFactor);
      }
      g.Transform = saved;
    }

    /// <summary>
    /// Space the axis takes across its line: ticks, scale labels, title and the gaps between.
    /// </summary>
    public float CalcSpace(Graphics g, GraphBoard pane, double scaleFactor)
    {
      float space = (float)((Default.TickSize + 2 * Default.Gap) * scaleFactor) + ScaleDepth(g, scaleFactor);
      if (!string.IsNullOrEmpty(_title))
        space += _titleFontPlus.BoundingBox(g, _title, scaleFactor).Height;
      return space;
    }

    private double Fraction(double x)
    {
      if (_isLog)
        return (Math.Log10(x) - Math.Log10(_min)) / (Math.Log10(_max) - Math.Log10(_min));
      return (x - _min) / (_max - _min);
    }

    private int TickCount
    {
      get
      {
        double span = _isLog ? Math.Log10(_max) - Math.Log10(_min) : _max - _min;
        return (int)Math.Floor(span / _step + 1e-9) + 1;
      }
    }

    private double TickValue(int i)
    {
      if (_isLog)
        return Math.Pow(10.0, Math.Log10(_min) + i * _step);
      double val = _min + i * _step;
      // A sum that should be zero prints as 0, not as a tiny or negative number.
      return (Math.Abs(val) < _step * 1e-9) ? 0.0 : val;
    }

    private string ScaleText(double val)
    {
      if (_isLog)
        return val.ToString("G");
      int decimals = Math.Max(0, -(int)Math.Floor(Math.Log10(_step) + 1e-9));
      return val.ToString("F" + decimals);
    }

    /// <summary>
    /// Largest extent of the scale labels across the axis line.
    /// </summary>
    private float ScaleDepth(Graphics g, double scaleFactor)
    {
      float depth = 0.0F;
      for (int i = 0; i < TickCount; ++i)
        depth = Math.Max(depth, _scaleFontPlus.BoundingBox(g, ScaleText(TickValue(i)), scaleFactor).Height);
      return depth;
    }

    /// <summary>
    /// Keeps where the axis' own frame lies in the display coordinates of the caller (its frame
    /// before SetTransformMatrix): the display point of Min, and along which coordinate and
    /// direction the axis runs.
    /// </summary>
    private void KeepPlacement(Graphics g, Matrix saved, GraphBoard pane)
    {
      PointF[] pts = { new PointF(0.0F, 0.0F), new PointF(1.0F, 0.0F) };
      using (Matrix own = g.Transform)
        own.TransformPoints(pts);
      using (Matrix inv = saved.Clone())
      {
        inv.Invert();
        inv.TransformPoints(pts);
      }
      _origin = pts[0];
      float dx = pts[1].X - pts[0].X;
      float dy = pts[1].Y - pts[0].Y;
      _isHorizontal = Math.Abs(dx) > Math.Abs(dy);
      _sign = Math.Sign(_isHorizontal ? dx : dy);
      _length = _isHorizontal ? pane.AxisRect.Width : pane.AxisRect.Height;
    }

    /// <summary>
    /// Alignment that puts text on the outward side (0, side) of the axis' frame. FontPlus turns the
    /// text by -angle, so the outward direction in the text's own frame is (-side sin, side cos).
    /// </summary>
    private static void Align(float angle, float side, out FontPlus.FontAlignH alignH, out FontPlus.FontAlignV alignV)
    {
      double rad = angle * Math.PI / 180.0;
      double ux = -side * Math.Sin(rad);
      double uy = side * Math.Cos(rad);
      if (Math.Abs(ux) > Math.Abs(uy))
      {
        alignH = (ux > 0) ? FontPlus.FontAlignH.Left : FontPlus.FontAlignH.Right;
        alignV = FontPlus.FontAlignV.Center;
      }
      else
      {
        alignH = FontPlus.FontAlignH.Center;
        alignV = (uy > 0) ? FontPlus.FontAlignV.Top : FontPlus.FontAlignV.Bottom;
      }
    }
  }
}
