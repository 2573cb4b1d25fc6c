/*
 * Two view actions numbered implicitly: RefreshView is 0, ResetToDefaultView is 1.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0013
    {
        RefreshView,
        ResetToDefaultView
    }
}
