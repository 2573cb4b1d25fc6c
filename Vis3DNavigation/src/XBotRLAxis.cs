using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы X с осью внизу, идущей справа налево, и горизонтальными метками
  /// </summary>
  public class XBotRLAxis : Axis
  {
    public XBotRLAxis(string title)
      : base(true, true)
    {
      Title = title;
      // The frame is turned half round, so 180 keeps labels and title upright.
      ScaleFontPlus.Angle = 180;
      TitleFontPlus.Angle = 180;
    }

    public XBotRLAxis(XBotRLAxis rhs)
      : base(rhs)
    { }

    /// <summary>
    /// Origin at the bottom-right of AxisRect, rotated 180 degrees, so the axis runs leftward along
    /// the bottom edge.
    /// </summary>
    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Right, pane.AxisRect.Bottom);
      g.RotateTransform(180.0F);
    }

  }
}
