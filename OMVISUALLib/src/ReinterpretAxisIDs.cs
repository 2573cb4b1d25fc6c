/*
 * Permutation of the X, Y and Z axes; 0 keeps their original order.
 */
namespace OMVISUALLib
{
    public enum ReinterpretAxisIDs
    {
        AxesAs_XYZ = 0,
        AxesAs_XZY = 1,
        AxesAs_YXZ = 2,
        AxesAs_YZX = 3,
        AxesAs_ZXY = 4,
        AxesAs_ZYX = 5,
    }
}
