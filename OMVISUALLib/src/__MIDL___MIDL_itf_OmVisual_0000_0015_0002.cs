/*
 * View change states numbered 0 to 4, with ResetToInitial at zero as the default.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0015_0002
    {
        SV_View_ResetToInitial = 0,
        SV_View_Rotated = 1,
        SV_View_Zoomed = 2,
        SV_View_Panned = 3,
        SV_View_Spinning = 4
    }
}
