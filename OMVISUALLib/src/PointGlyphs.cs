/*
 * Marker shape drawn for each point; 0 selects the default glyph.
 */
namespace OMVISUALLib
{
    public enum PointGlyphs
    {
        Glyph_Default = 0,
        Glyph_Ball = 1,
        Glyph_3DCross = 2,
        Glyph_Tetrahedron = 3,
        Glyph_Cube = 4,
        StarGlyph = 5,
        DiamondGlyph = 6,
        TriangleGlyph = 7,
        CircleGlyph = 8,
    }
}
