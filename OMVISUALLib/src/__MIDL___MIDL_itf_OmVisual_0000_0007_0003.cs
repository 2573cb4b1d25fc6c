/*
 * Algorithm choices whose single-bit members combine with bitwise OR; Default is zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0007_0003
    {
        MD_ALG_DEFAULT = 0,
        MD_ALG_FAST_EXTREMUM = 1,
        MD_ALG_FAST_AVERAGE = 2,
        MD_ALG_FAST_CLOSEST = 4,
        MD_ALG_LINEAR_INTERPOLATION = 8,
        MD_ALG_SPLINE_INTERPOLATION = 0x10,
        MD_ALG_NATUR_SPLINE_INTERPOLATION = 0x20,
        MD_ALG_CLOSEST_INTERPOLATION = 0x40,
        /// <summary>
        /// 0x11 is SPLINE_INTERPOLATION (0x10) OR FAST_EXTREMUM (0x01); BEST_FOR_SPECTRA has the
        /// same value, so the two names compare equal.
        /// </summary>
        MD_ALG_SPLINE_INTERPOLATION_EXTREMUM_DECIMATION = 0x11,
        MD_ALG_BEST_FOR_SPECTRA = 0x11,
        /// <summary>
        /// 0x12 is SPLINE_INTERPOLATION (0x10) OR FAST_AVERAGE (0x02).
        /// </summary>
        MD_ALG_BEST_FOR_IMAGES = 0x12
    }
}
