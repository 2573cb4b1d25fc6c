/*
 * Declares a handler signature for range changes that passes the sender and an XYZRanges argument.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public delegate void XYZRangesChangeEventHandler(object sender, XYZRanges eventArg);

}
