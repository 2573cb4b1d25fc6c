using System.Drawing;
using System.Drawing.Drawing2D;

namespace Vis3DNavigation
{
    /// <summary>
    /// X axis in normal orientation (going to right for positive values).
    /// </summary>
    public class XAxis : Axis
    {
        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="title">Title of axis.</param>
        public XAxis(string title) : 
            base(false, false) // X:isTop=false, Y:isRight=false
        {
            Title = title;
            // Angle 0 keeps the x-axis labels horizontal.
            ScaleFontPlus.Angle = 0.0F;
        }
        
        /// <summary>
        /// Initializes instance from another one.
        /// </summary>
        /// <param name="rhs">Source X-axis.</param>
        public XAxis(XAxis rhs) : base(rhs)
        {
        }

        /// <summary>
        /// Sets transform matrix of the graphics-context.
        /// </summary>
        /// <param name="g">Graphics-context for calculation.</param>
        /// <param name="pane">GraphBoard of destination to draw.</param>
        /// <param name="scaleFactor">Ratio between base distance of board and resized one.</param>
        public override void SetTransformMatrix(Graphics g, GraphBoard pane, double scaleFactor)
        {
            // The origin moves to the bottom-left of the axis area, so the axis draws rightward
            // along the bottom edge.
            g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Bottom);
        }
    }
}
