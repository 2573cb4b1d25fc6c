/*
 * Bit flags for view settings, combined with bitwise OR; Clean is zero, meaning no option set.
 */
namespace OMVISUALLib
{
    public enum ViewOptions
    {
        ViewOption_Clean = 0,
        ViewOption_Perspective = 1,
        ViewOption_ShowCursor = 2,
        ViewOption_ClipDataInColorRange = 4,
        ViewOption_ShowOutlineBox = 8,
        ViewOption_AutoZoomClipped = 0x10
    }
}
