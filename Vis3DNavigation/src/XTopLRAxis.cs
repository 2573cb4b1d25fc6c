using System.Drawing;

namespace Vis3DNavigation
{
  /// <summary>
  /// Axis диаграмы X с осью наверху и метками с горизонтальной ориентацией
  /// </summary>
  public class XTopLRAxis : Axis
  {
    public XTopLRAxis(string title)
      : base(true, false)
    {
      Title = title;
      ScaleFontPlus.Angle = 0;
    }

    public XTopLRAxis(XTopLRAxis rhs)
      : base(rhs)
    { }
    
    /// <summary>
    /// Origin at the top-left of AxisRect with no rotation, so the axis runs rightward along the
    /// top edge.
    /// </summary>
    public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
    {
      g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Top);
    }

  }
}
