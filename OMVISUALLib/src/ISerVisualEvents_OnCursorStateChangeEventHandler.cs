using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Notifies the client application that the position cursor has been toggled by the user.
    /// Fires only if using interactor
    /// </summary>
    /// <param name="isShown">Nonzero if the cursor has been turned on, zero if turned off</param>
    [ComVisible(false)]
    public delegate void ISerVisualEvents_OnCursorStateChangeEventHandler([In] int isShown);
}
