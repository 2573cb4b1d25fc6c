/*
 * Holds a shared table of twenty distinct plot colors and chooses black or white text for a
 * background color from a weighted brightness. Instance accessors expose that one static table
 * either directly or as a fresh copy.
 */
#region USES
using System.Windows.Forms;
#endregion USES

namespace TqData3DVis
{
    public class DisplayColorPalette
    {
        public enum ColorPaletteTypes : int
        {
            GraphShortPalette = 1
        };

        private ColorPaletteTypes m_PalType = ColorPaletteTypes.GraphShortPalette;

        private static readonly System.Drawing.Color[] m_ShortColorPalette = new System.Drawing.Color[]
      {
      System.Drawing.Color.Red,
      System.Drawing.Color.Blue,
      System.Drawing.Color.Lime,
      System.Drawing.Color.Fuchsia,
      System.Drawing.Color.Aqua,
      System.Drawing.Color.Brown,
      System.Drawing.Color.Silver,
      System.Drawing.Color.Green,
      System.Drawing.Color.Orange,
      System.Drawing.Color.Purple,
      System.Drawing.Color.Pink,
      System.Drawing.Color.Olive,
      System.Drawing.Color.Chocolate,
      System.Drawing.Color.Salmon,
      System.Drawing.Color.Yellow,
      System.Drawing.Color.LightSeaGreen,
      System.Drawing.Color.Tan,
      System.Drawing.Color.BlueViolet,
      System.Drawing.Color.Goldenrod,
      System.Drawing.Color.SteelBlue
      };

        public ColorPaletteTypes PaletteType
        {
            get => m_PalType;
            set => m_PalType = value;
        }

        /// <summary>
        /// Clone gives a new array, so callers can edit it without touching the shared table.
        /// </summary>
        public System.Drawing.Color[] ColorPaletteCopy => (System.Drawing.Color[])m_ShortColorPalette.Clone();

        /// <summary>
        /// Returns the shared static array itself, so writes through it change the colors for every
        /// instance.
        /// </summary>
        public System.Drawing.Color[] ColorPalette => m_ShortColorPalette;

        public static float CalcBrihghtness(System.Drawing.Color clr)
        {
            double a = clr.A / 255.0;
            double r = clr.R / 255.0;
            double g = clr.G / 255.0;
            double b = clr.B / 255.0;
            // Weighted sum of the 0 to 1 channels, e.g. opaque Yellow (255,255,0) gives 0.299 +
            // 0.578 = 0.877.
            double brightness = (r * 0.299) + (g * 0.578) + (b * 0.114);
            // Scaling by alpha makes a fully transparent color score 0, which yields white text.
            return (float)(a * brightness);
        }

        public static System.Drawing.Color CalcTextColor(System.Drawing.Color clr)
        {
            float tmp = CalcBrihghtness(clr);
            // Opaque Red scores 0.299 and gets White; Yellow scores 0.877 and gets Black.
            if (tmp > 0.47)
                return System.Drawing.Color.Black;
            else
                return System.Drawing.Color.White;
        }

    }
}
