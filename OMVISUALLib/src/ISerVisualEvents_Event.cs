using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// The events of the ISerVisualEvents source interface as .NET events; on a COM object the
    /// runtime hands the subscriptions to ISerVisualEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(ISerVisualEvents), typeof(ISerVisualEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface ISerVisualEvents_Event
    {
        event ISerVisualEvents_OnProgressChangeEventHandler OnProgressChange;

        event ISerVisualEvents_OnPointPickEventHandler OnPointPick;

        event ISerVisualEvents_OnRightButtonClickEventHandler OnRightButtonClick;

        event ISerVisualEvents_OnCursorStateChangeEventHandler OnCursorStateChange;

        event ISerVisualEvents_OnCameraViewChangeEventHandler OnCameraViewChange;
    }
}
