/*
 * Cursor shapes as plain values starting at 1; value 2 has no member, and neither does zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0009
    {
        Cursor_BoxCrosshair = 1,
        Cursor_ExtendedCrosshair = 3,
        Cursor_RectangFrame_XY = 4,
        Cursor_RectangFrame_XZ = 5,
        Cursor_RectangFrame_YZ = 6
    }
}
