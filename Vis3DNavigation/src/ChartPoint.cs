using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Glyph drawn for each point of a GraphPointSet: its shape, colour and visibility.
  /// </summary>
  public class ChartPoint
  {
    private struct Default
    {
      public static Types Type = Types.SquarePoint;
      public static Color Color = Color.Black;
      /// <summary>Side of the glyph in pixels at scale factor 1.</summary>
      public static float Size = 12.0F;
    }

    /// <summary>
    /// Shapes of the glyph.
    /// </summary>
    public enum Types
    {
      SquarePoint,
      TrianglePoint,
      CirclePoint,
      /// <summary>Circle outline with a star of four strokes inside.</summary>
      CircleStar
    }

    private Types _type;
    private Color _color;
    private bool _isVisible;

    public ChartPoint()
    {
      _type = Default.Type;
      _color = Default.Color;
      _isVisible = true;
    }

    public ChartPoint(ChartPoint rhs)
    {
      _type = rhs._type;
      _color = rhs._color;
      _isVisible = rhs._isVisible;
    }

    public Color Color
    {
      get { return _color; }
      set { _color = value; }
    }

    public Types Type
    {
      get { return _type; }
      set { _type = value; }
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      set { _isVisible = value; }
    }

    /// <summary>
    /// Draws the glyph centred on the display point (x, y); its size follows the board's scale factor.
    /// </summary>
    public void Draw(Graphics g, float x, float y, double scaleFactor)
    {
      float size = (float)(Default.Size * scaleFactor);
      float half = size / 2;
      using (SolidBrush brush = new SolidBrush(_color))
      using (Pen pen = new Pen(_color, 1.0F))
      {
        switch (_type)
        {
        case Types.SquarePoint:
          g.FillRectangle(brush, x - half, y - half, size, size);
          break;
        case Types.TrianglePoint:
          g.FillPolygon(brush, new PointF[] { new PointF(x, y - half),
            new PointF(x + half, y + half), new PointF(x - half, y + half) });
          break;
        case Types.CirclePoint:
          g.FillEllipse(brush, x - half, y - half, size, size);
          break;
        case Types.CircleStar:
          g.DrawEllipse(pen, x - half, y - half, size, size);
          float d = half * 0.7F;
          g.DrawLine(pen, x - half, y, x + half, y);
          g.DrawLine(pen, x, y - half, x, y + half);
          g.DrawLine(pen, x - d, y - d, x + d, y + d);
          g.DrawLine(pen, x - d, y + d, x + d, y - d);
          break;
        }
      }
    }
  }
}
