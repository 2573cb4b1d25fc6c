namespace OMVISUALLib
{
    public enum ResetViewParams
    {
        /// <summary>
        /// Zero only redraws; 1 also restores the default camera.
        /// </summary>
        RefreshView = 0,
        ResetToDefaultView = 1,
        /// <summary>
        /// Also takes the axis ranges and scales anew from the datasets.
        /// </summary>
        ResetMinMaxAndNumericScales = 2,
    }
}
