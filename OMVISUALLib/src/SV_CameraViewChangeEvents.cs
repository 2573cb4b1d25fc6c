/*
 * Kind of view change reported through OnCameraViewChange to the client.
 */
namespace OMVISUALLib
{
    public enum SV_CameraViewChangeEvents
    {
        SV_View_ResetToInitial = 0,
        SV_View_Rotated = 1,
        SV_View_Zoomed = 2,
        SV_View_Panned = 3,
        SV_View_Spinning = 4,
    }
}
