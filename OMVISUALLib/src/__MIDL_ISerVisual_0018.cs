/*
 * Glyph shapes numbered 0 to 4, with Default at zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0018
    {
        Glyph_Default,
        Glyph_Ball,
        Glyph_3DCross,
        Glyph_Tetrahedron,
        Glyph_Cube
    }
}
