/*
 * Shading choices; NoLighting and DefaultLighting are aliases sharing the values 0 and 1.
 */
namespace OMVISUALLib
{
    public enum LightingOptions
    {
        Lighting_NoShading = 0,
        Lighting_Default = 1,
        Lighting_Headlight = 2,
        NoLighting = Lighting_NoShading,
        DefaultLighting = Lighting_Default,
    }
}
