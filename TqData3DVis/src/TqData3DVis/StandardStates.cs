/*
 * Short-backed states of a standard, with explicit values 0 through 3.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public enum StandardStates : short
    {
        Ignored = 0,
        Calibration = 1,
        Validation = 2,
        OtherFixed = 3
    }
}
