/*
 * Three coordinate axes numbered implicitly from zero: X is 0, Y is 1, Z is 2.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0005
    {
        CoordAxis_X,
        CoordAxis_Y,
        CoordAxis_Z
    }
}
