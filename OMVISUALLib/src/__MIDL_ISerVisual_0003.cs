/*
 * Color scheme choices as plain values, not flags; Default is zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0003
    {
        ColorScheme_Default = 0,
        ColorScheme_GrayScale = 1,
        ColorScheme_Rainbow = 2,
        ColorScheme_Omnic = 3,
        ColorScheme_BlueToRed = 4,
        ColorScheme_Green = 5,
        ColorScheme_RedGradient = 6,
        /// <summary>
        /// Values 7 to 9 have no member, and casting such an integer still compiles but matches no
        /// name.
        /// </summary>
        ColorScheme_Custom = 10
    }
}
