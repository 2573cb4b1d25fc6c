 using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы Y с осью наверху и вертикальной меткой слева
  /// </summary>
  public class YLefTBAxis : Axis
  {
    public YLefTBAxis(string title)
      : base(false, false)
    {
      Title = title;
      ScaleFontPlus.Angle = 90;
      TitleFontPlus.Angle = 180; 
    }

    public YLefTBAxis(YLefTBAxis rhs)
      : base(rhs)
    { }
    
    /// <summary>
    /// Origin at the top-left of AxisRect, rotated 90 degrees, so the axis runs downward along the
    /// left edge.
    /// </summary>
    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Top);
      g.RotateTransform(90.0F);
    }

  }
}
