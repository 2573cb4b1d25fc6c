using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы Y справа, идущей сверху вниз, с вертикальной меткой
  /// </summary>
  public class YRigTBAxis : Axis
  {
    public YRigTBAxis(string title)
      : base(true, false)
    {
      Title = title;
      ScaleFontPlus.Angle = 90;
      TitleFontPlus.Angle = 180;
    }

    public YRigTBAxis(YRigTBAxis rhs)
      : base(rhs)
    { }

    /// <summary>
    /// Origin at the top-right of AxisRect, rotated 90 degrees, so the axis runs downward along the
    /// right edge.
    /// </summary>
    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Right, pane.AxisRect.Top);
      g.RotateTransform(90.0F);
    }

  }
}
