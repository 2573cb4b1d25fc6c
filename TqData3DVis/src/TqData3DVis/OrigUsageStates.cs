/*
 * Short-backed usage codes in two sets whose values differ by exactly 20, e.g. Validation1 = 1 and
 * Validation2 = 21; codes 5, 6 and 8 are unassigned.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public enum OrigUsageStates : short
    {
        Calibration1 = 0,
        Validation1 = 1,
        Correction1 = 2,
        Ignored1 = 3,
        CrossCorrection1 = 4,
        Target1 = 7,
        Variational1 = 9,
        Calibration2 = 20,
        Validation2 = 21,
        Correction2 = 22,
        Ignored2 = 23,
        CrossCorrection2 = 24,
        Target2 = 27,
        Variational2 = 29
    }
}
