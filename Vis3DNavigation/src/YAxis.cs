/*
 * A Y axis whose scale labels are rotated -90 degrees; drawing moves the origin to the bottom-left
 * of the axis rectangle and rotates -90 degrees, so the axis runs upward.
 */
using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы Y с вертикально ориентированной инкурсией
  /// </summary>
  /// 
  public class YAxis : Axis
  {
    public YAxis(string title)
      : base(true, true)
    {
      Title = title;
      ScaleFontPlus.Angle = -90;
    }

    public YAxis(YAxis rhs)
      : base(rhs)
    { }

    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Bottom);
      g.RotateTransform(-90.0F);
    }
  }
}
