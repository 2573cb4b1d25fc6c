/*
 * Numeric dispatch IDs, one per event method, matching the DispId attributes on ISerVisualEvents.
 */
namespace OMVISUALLib
{
    public enum ISerVisualEvents_DISPIDs
    {
        SV_DISPID_ON_PROGRESS_CHANGE = 1,
        SV_DISPID_ON_POINT_PICK = 2,
        SV_DISPID_ON_RIGHT_CLICK = 3,
        SV_DISPID_ON_CURSOR_STATE_CHANGE = 4,
        SV_DISPID_ON_CAMERA_VIEW_CHANGE = 5,
    }
}
