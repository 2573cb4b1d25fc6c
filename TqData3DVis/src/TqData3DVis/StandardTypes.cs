/*
 * Two short-backed standard kinds, where Transfer takes the implicit value 1.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public enum StandardTypes : short
    {
        Normal = 0,
        Transfer
    }
}
