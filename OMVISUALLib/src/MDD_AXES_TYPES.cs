/*
 * Meaning of a data axis, used by the chunk's axis-type and coordinate methods.
 */
namespace OMVISUALLib
{
    public enum MDD_AXES_TYPES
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
        /// 0x0105 keeps AXIS_SPECTRAL's value 5 in its low byte.
        /// </summary>
        AXIS_SPECTRAL_2 = 0x0105,
    }
}
