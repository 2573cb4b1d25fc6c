/*
 * Profile plane; values start at 1, so zero names no plane.
 */
namespace OMVISUALLib
{
    public enum ProfileDirections
    {
        ProfilePlane_XZ = 1,
        ProfilePlane_YZ = 2,
        ProfilePlane_XY = 3,
    }
}
