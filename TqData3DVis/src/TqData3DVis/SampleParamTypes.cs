/*
 * Short-backed parameter kinds numbered 0 to 5 implicitly, after which StdTitle jumps to 9.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public enum SampleParamTypes : short
    {
        CategoryIndex,
        PCScoreVal,
        ConcentVal,
        SampleType,
        SampleIndex,
        OrigUsageState,
        StdTitle   = 9,
        SampleDescr=10
    }
}
