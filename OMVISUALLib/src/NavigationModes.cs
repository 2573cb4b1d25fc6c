/*
 * Mouse navigation mode; 0, the enum's default value, is the combined mode.
 */
namespace OMVISUALLib
{
    public enum NavigationModes
    {
        NavigationMode_Combined = 0,
        NavigationMode_Rotate = 1,
        NavigationMode_Zoom = 2,
        NavigationMode_Move = 3,
    }
}
