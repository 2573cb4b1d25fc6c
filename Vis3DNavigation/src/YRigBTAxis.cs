using System.Drawing;
using System.Drawing.Drawing2D;

namespace Vis3DNavigation
{
    /// <summary>
    /// Y-axis on the right side with axis oriented bottom to top.
    /// </summary>
    public class YRigBTAxis : Axis
    {
        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="title">Title of axis.</param>
        public YRigBTAxis(string title) :
            base(false, true) // X:isTop=false, Y:isRight=true
        {
            Title = title;
            // Rotating the labels 90 degrees fits them along the vertical axis.
            ScaleFontPlus.Angle = 90.0F;
        }
        
        /// <summary>
        /// Initializes instance from another one.
        /// </summary>
        /// <param name="rhs">Source Y-axis.</param>
        public YRigBTAxis(YRigBTAxis rhs) : base(rhs)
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
            g.TranslateTransform(pane.AxisRect.Right, pane.AxisRect.Bottom);
            // After moving to the bottom-right corner, rotating -90 degrees makes the local x
            // direction point up the right edge.
            g.RotateTransform(-90.0F);
        }
    }
}
