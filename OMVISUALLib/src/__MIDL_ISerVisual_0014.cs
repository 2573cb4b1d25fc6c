/*
 * Color scale type: Linear is 0 and so the default, Logarithmic is 1.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0014
    {
        ColorSchemeScale_Linear,
        ColorSchemeScale_Logarithmic
    }
}
