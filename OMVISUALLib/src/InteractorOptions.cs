/*
 * Interactor off or default; the pick, cursor and camera events require the interactor.
 */
namespace OMVISUALLib
{
    public enum InteractorOptions
    {
        Interactor_Off = 0,
        Interactor_Default = 1,
    }
}
