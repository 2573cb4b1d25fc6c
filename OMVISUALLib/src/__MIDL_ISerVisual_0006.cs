/*
 * All six orderings of three axes, numbered 0 through 5 in declaration order.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0006
    {
        AxesAs_XYZ,
        AxesAs_XZY,
        AxesAs_YXZ,
        AxesAs_YZX,
        AxesAs_ZXY,
        AxesAs_ZYX
    }
}
