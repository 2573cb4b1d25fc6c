using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Notifies the client application that a 3D coordinate was picked using the mouse
    /// Fires only if using interactor
    /// </summary>
    /// <param name="datasetID">ID of the dataset associated with the picked position</param>
    /// <param name="x">X coordinate of the picked point</param>
    /// <param name="y">Y coordinate of the picked point</param>
    /// <param name="z">Z coordinate of the picked point</param>
    [ComVisible(false)]
    public delegate void ISerVisualEvents_OnPointPickEventHandler([In] int datasetID, [In] double x, [In] double y, [In] double z);
}
