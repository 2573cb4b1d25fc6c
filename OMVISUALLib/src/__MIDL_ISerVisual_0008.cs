/*
 * Two states, Off as 0 and Default as 1; an unset field reads Off.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0008
    {
        Interactor_Off,
        Interactor_Default
    }
}
