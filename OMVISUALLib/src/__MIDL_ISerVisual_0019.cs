/*
 * Lighting modes numbered from zero; NoShading is zero and thus the default.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0019
    {
        Lighting_NoShading,
        Lighting_Default,
        Lighting_Headlight
    }
}
