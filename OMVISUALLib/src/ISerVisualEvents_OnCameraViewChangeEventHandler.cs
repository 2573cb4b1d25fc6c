using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Notifies the client application that the user has changed the view
    /// of the viewer either by rotating, zooming, panning, or
    /// requesting to reset the view
    /// Fires only if using interactor
    /// </summary>
    /// <param name="viewChangeEvents">The event that occurred</param>
    [ComVisible(false)]
    public delegate void ISerVisualEvents_OnCameraViewChangeEventHandler([In, ComAliasName("OMVISUALLib.SV_CameraViewChangeEvents")] SV_CameraViewChangeEvents viewChangeEvents);
}
