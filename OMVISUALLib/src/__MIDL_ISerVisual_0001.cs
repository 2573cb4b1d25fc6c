/*
 * Graph style bit flags combined with bitwise OR; Clean is zero, meaning no style flag set.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0001
    {
        GraphStyle_Clean = 0,
        /// <summary>
        /// No member has value 1, so bit 0 is never named here.
        /// </summary>
        GraphStyle_ShowWarped = 2,
        GraphStyle_SolidSurface = 4,
        GraphStyle_WireFrame = 8,
        GraphStyle_Smooth = 0x10,
        GraphStyle_Contour = 0x20,
        GraphStyle_GouraudShading = 0x40,
        GraphStyle_Triangulate = 0x80,
        GraphStyle_ProfileContour = 0x100
    }
}
