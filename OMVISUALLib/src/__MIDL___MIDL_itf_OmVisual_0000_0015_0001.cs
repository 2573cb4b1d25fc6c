/*
 * Five event identifiers numbered 1 to 5; unlike the Event flags, these run sequentially rather
 * than as bit values.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0015_0001
    {
        SV_DISPID_ON_PROGRESS_CHANGE = 1,
        SV_DISPID_ON_POINT_PICK = 2,
        SV_DISPID_ON_RIGHT_CLICK = 3,
        SV_DISPID_ON_CURSOR_STATE_CHANGE = 4,
        SV_DISPID_ON_CAMERA_VIEW_CHANGE = 5
    }
}
