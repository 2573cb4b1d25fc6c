/*
 * Drawing modes as plain values 0 to 2; Off is zero and thus the default.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0014_0001
    {
        DrawInWinDC_Off = 0,
        DrawInWinDC_WhenLostFocus = 1,
        DrawInWinDC_WhenMotionless = 2
    }
}
