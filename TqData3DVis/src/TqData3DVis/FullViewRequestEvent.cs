/*
 * Declares a handler signature for full-view requests that carries only the sender.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public delegate void FullViewRequestEventHandler(object sender);

}
