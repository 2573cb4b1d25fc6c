/*
 * Axis kinds as plain values numbered 0 to 9, with UNDEF at zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL___MIDL_itf_OmVisual_0000_0007_0004
    {
        AXIS_UNDEF = 0,
        AXIS_SPATIAL_X = 1,
        AXIS_SPATIAL_Y = 2,
        AXIS_SPATIAL_Z = 3,
        AXIS_TIME = 4,
        AXIS_SPECTRAL = 5,
        AXIS_ORDINAL = 6,
        AXIS_TEMPERATURE = 7,
        AXIS_INTENSITY = 8,
        AXIS_OTHER = 9,
        /// <summary>
        /// 0x105 is 0x100 plus 5, so its low byte equals AXIS_SPECTRAL's value.
        /// </summary>
        AXIS_SPECTRAL_2 = 0x105
    }
}
