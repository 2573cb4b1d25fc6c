using System.Runtime.InteropServices;

namespace OMVISUALLib
{
    /// <summary>
    /// Invoked periodically to update the progress display of a longrunning operation in the
    /// viewer (such as loading or filtering data)
    /// </summary>
    /// <param name="percent">Percent completion of the operation</param>
    [ComVisible(false)]
    public delegate void ISerVisualEvents_OnProgressChangeEventHandler([In] int percent);
}
