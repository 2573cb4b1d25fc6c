/*
 * Blanking modes numbered from zero; Off is zero and thus the default.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0017
    {
        Blanking_Off,
        Blanking_BelowMinimum,
        Blanking_AboveMaximum
    }
}
