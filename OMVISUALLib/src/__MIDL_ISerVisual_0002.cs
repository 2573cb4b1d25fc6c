/*
 * View option bit flags whose names and values match ViewOptions member for member; zero means
 * none set.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0002
    {
        ViewOption_Clean = 0,
        ViewOption_Perspective = 1,
        ViewOption_ShowCursor = 2,
        ViewOption_ClipDataInColorRange = 4,
        ViewOption_ShowOutlineBox = 8,
        ViewOption_AutoZoomClipped = 0x10
    }
}
