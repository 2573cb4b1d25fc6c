/*
 * Navigation modes numbered from zero; Combined is zero and thus the default.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0015
    {
        NavigationMode_Combined,
        NavigationMode_Rotate,
        NavigationMode_Zoom,
        NavigationMode_Move
    }
}
