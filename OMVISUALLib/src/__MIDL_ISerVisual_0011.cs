/*
 * Profile planes numbered 1 to 3; zero, the default value, matches none.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0011
    {
        ProfilePlane_XZ = 1,
        ProfilePlane_YZ = 2,
        ProfilePlane_XY = 3
    }
}
