/*
 * Event bit flags combined with bitwise OR.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0010
    {
        Event_Progress = 1,
        Event_PointPicked = 2,
        Event_CameraViewChanged = 4,
        Event_MouseClickForwarded = 8,
        Event_CursorStateChanged = 0x10,
        /// <summary>
        /// 0xffffff sets the low 24 bits, so it includes every flag above, 0x1 through 0x10.
        /// </summary>
        Event_All = 0xffffff
    }
}
