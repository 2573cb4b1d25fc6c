using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы X с осью наверху, идущей справа налево, и горизонтальными метками
  /// </summary>
  public class XTopRLAxis : Axis
  {
    public XTopRLAxis(string title)
      : base(false, true)
    {
      Title = title;
      // The frame is turned half round, so 180 keeps labels and title upright.
      ScaleFontPlus.Angle = 180;
      TitleFontPlus.Angle = 180;
    }

    public XTopRLAxis(XTopRLAxis rhs)
      : base(rhs)
    { }

    /// <summary>
    /// Origin at the top-right of AxisRect, rotated 180 degrees, so the axis runs leftward along the
    /// top edge.
    /// </summary>
    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Right, pane.AxisRect.Top);
      g.RotateTransform(180.0F);
    }

  }
}
