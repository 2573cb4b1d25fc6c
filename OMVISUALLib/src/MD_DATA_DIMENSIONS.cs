/*
 * Zero-based dimension selectors passed to the chunk's range, point-count and label methods.
 */
namespace OMVISUALLib
{
    public enum MD_DATA_DIMENSIONS
    {
        DDIM_X = 0,
        DDIM_Y = 1,
        DDIM_Z = 2,
        DDIM_4th = 3,
        DDIM_5th = 4,
        DDIM_6th = 5,
    }
}
