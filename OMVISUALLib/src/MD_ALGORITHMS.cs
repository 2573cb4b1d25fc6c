namespace OMVISUALLib
{
    /// <summary>
    /// To be used with ITnMultiDimDataChunk.SetDeresolveAlgorithm
    /// </summary>
    public enum MD_ALGORITHMS
    {
        /// <summary>
        /// Use the default deresolve algorithm
        /// </summary>
        MD_ALG_DEFAULT = 0,
        /// <summary>
        /// Fast deresolve algorithm that takes the first value
        /// when more than two original data points fall in between
        /// any two deresolved points
        /// </summary>
        MD_ALG_FAST_EXTREMUM = 0x1,
        /// <summary>
        /// Fast deresolve algorithm that takes the average
        /// of all values when more than two original data points
        /// fall in between any two deresolved points
        /// </summary>
        MD_ALG_FAST_AVERAGE = 0x2,
        /// <summary>
        /// Fast deresolve algorithm that takes the value 
        /// of the closest point when more than two original 
        /// data points fall in between any two deresolved points
        /// </summary>
        MD_ALG_FAST_CLOSEST = 0x4,
        /// <summary>
        /// Interpolation values continue the power-of-two series after the fast algorithms.
        /// </summary>
        MD_ALG_LINEAR_INTERPOLATION = 0x8,
        MD_ALG_SPLINE_INTERPOLATION = 0x10,
        MD_ALG_NATUR_SPLINE_INTERPOLATION = 0x20,
        MD_ALG_CLOSEST_INTERPOLATION = 0x40,
        /// <summary>
        /// 17 is 0x10 | 0x1, spline interpolation combined with fast extremum, as the name states.
        /// </summary>
        MD_ALG_SPLINE_INTERPOLATION_EXTREMUM_DECIMATION = 17,
        /// <summary>
        /// Alias of the value above; both names map to 17, so a switch on this enum cannot list
        /// both.
        /// </summary>
        MD_ALG_BEST_FOR_SPECTRA =	17,
        // features which has combinations of already available algorithms 
        MD_ALG_BEST_FOR_IMAGES = 18,
    }
}
