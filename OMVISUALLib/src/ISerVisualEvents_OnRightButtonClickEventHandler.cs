using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Notifies the client application that the user clicked the right mouse button
    /// Fires only if using interactor
    /// </summary>
    [ComVisible(false)]
    public delegate void ISerVisualEvents_OnRightButtonClickEventHandler();
}
