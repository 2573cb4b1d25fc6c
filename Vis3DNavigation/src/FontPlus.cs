using System;
using System.Drawing;
using System.Drawing.Drawing2D;
 using System.Drawing.Text;

namespace Vis3DNavigation
{
	/// <summary>
	/// Wraps a Font with a color, a rotation angle and an unscaled size. The Font object is rebuilt
	/// only when the scaled size changes.
	/// </summary>
	public class FontPlus
	{
		#region Fields

		/// <summary>
		/// Private storage for the Font property
		/// </summary>
		private Font _font;
		/// <summary>
		/// Private storage for the FontColor property
		/// </summary>
		private Color _fontColor;
		/// <summary>
		/// Private storage for the Angle property
		/// </summary>
		private float _angle;
		/// <summary>
		/// The initial font size, as defined by the user, without any
		/// scaling for image size effects.
		/// </summary>
		private float _initSize;
		/// <summary>
		/// The scaled font size, where tha actual font itself is scaled
		/// for text size effects as the graph image size changes
		/// </summary>
		private float _scaledSize;

		#endregion

    /// <summary>
    /// Initialize a new <see cref="FontPlus" />
    /// </summary>
    /// <param name="family">The font family name to use for this
    /// <see cref="FontPlus" /> font.</param>
    /// <param name="size">The font size to use for this <see cref="FontPlus" />.</param>
    /// <param name="color">The color to use for this <see cref="FontPlus" /></param>
    /// <param name="isBold">True to use the bold font attribute,
    /// false otherwise.</param>
    /// <param name="isItalic">True to use the italic font attribute,
    /// false otherwise.</param>
    /// <param name="isUnderline">True to use the underline font attribute,
    /// false otherwise.</param>
    public FontPlus(string family, float size, Color color, bool isBold, bool isItalic, bool isUnderline)
    {
      FontStyle fs = FontStyle.Regular;
      if (isBold)
        fs |= FontStyle.Bold;
      if (isItalic)
        fs |= FontStyle.Italic;
      if (isUnderline)
        fs |= FontStyle.Underline;

      _font = new Font(family, size, fs);
      // Scaled and initial sizes start equal, so the starting scale factor is 1.
      _scaledSize = _initSize = size;
      _fontColor = color;
      _angle = 0;
    }

		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The <see cref="FontPlus" /> object from which to copy</param>
		public FontPlus(FontPlus rhs)
		{
			FontStyle fs = FontStyle.Regular;
			if (rhs.IsBold)
				fs |= FontStyle.Bold;
			if (rhs.IsItalic)
				fs |= FontStyle.Italic;
			if (rhs.IsUnderline)
				fs |= FontStyle.Underline;

			// Builds a new Font from the source's current scaled size, so the two instances never
			// share one Font object.
			_font = new Font(rhs._font.FontFamily, rhs._font.Size, fs);
			_initSize = rhs._initSize;
			_scaledSize = rhs._scaledSize;
			_fontColor = rhs._fontColor;
			_angle = rhs._angle;
		}

		/// <summary>
		/// Get or set the color of the font.
		/// </summary>
		public Color FontColor
		{
			get { return _fontColor; }
			set { _fontColor = value; }
		}

		public FontFamily Family
		{
			get { return _font.FontFamily; }
		}

		/// <summary>
		/// Query the bold status of the font.
		/// </summary>
		/// 
		/// <returns>true for bold, false for non-bold</returns>
		public bool IsBold
		{
			get { return _font.Bold; }
		}

		/// <summary>
		/// Query the italic status of the font.
		/// </summary>
		/// 
		/// <returns>true for italic, false for non-italic</returns>
		public bool IsItalic
		{
			get { return _font.Italic; }
		}

		/// <summary>
		/// Query the underline status of the font.
		/// </summary>
		/// 
		/// <returns>true for underline, false for non-underline</returns>
		public bool IsUnderline
		{
			get { return _font.Underline; }
		}

		/// <summary>
		/// Get or set the angle of the font.
		/// </summary>
		/// 
		/// <remarks>This value should be in degrees,
		/// with 0 being normal left-right text orientation
		/// </remarks>
		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		/// <summary>
		/// Get or set the initial (unscaled) size of the font in points.
		/// </summary>
		/// 
		/// <seealso cref="GetFont"/>
		public float Size
		{
			get { return _initSize; }
			set
			{
				// Setting the size it already has does nothing and keeps the current Font.
				if (value != _initSize)
				{
					double scaleFactor = (double)_scaledSize / (double)_initSize;
					_initSize = value;
					Rescale(scaleFactor);
				}
			}
		}

		/// <summary>
		/// Private method to rescale the font to the given scale factor.
		/// </summary>
		/// 
		/// <param name="scaleFactor">The desired scale factor.</param>
		private void Rescale(double scaleFactor)
		{
			float size = (float)(_initSize * scaleFactor);

			// A new Font is made only when the size moves by more than 0.1 point. For example,
			// initial size 10 and factor 1.005 give 10.05, which is within 0.1 of 10, so the
			// cached Font is reused.
			if (Math.Abs(size - _scaledSize) > 0.1)
			{
				FontStyle scaledStyle = FontStyle.Regular;

				if (_font.Bold)
					scaledStyle |= FontStyle.Bold;
				if (_font.Italic)
					scaledStyle |= FontStyle.Italic;
				if (_font.Underline)
					scaledStyle |= FontStyle.Underline;


				_scaledSize = _initSize * (float)scaleFactor;
				// The style is rebuilt from the current Font so that bold, italic and underline
				// carry over to the resized Font.
				_font = new Font(_font.FontFamily, _scaledSize, scaledStyle);
			}

		}
  
    public enum FontAlignH {Left, Center, Right} 
    public enum FontAlignV {Top, Center, Bottom} 
    /// <summary>
    /// Get a <see cref="System.Drawing.Font" /> object which reflects the
    /// settings in this class, and the specified scale factor
    /// </summary>
    /// <param name="scaleFactor">The Scale Factor to be applied to the size of the
    /// <see cref="System.Drawing.Font" />, according to the current graph settings
    /// </param>
    /// <seealso cref="Size"/>
    public Font GetFont(double scaleFactor)
		{
			// Returns the Font kept in this instance. A later rescale replaces it with a new
			// object.
			Rescale(scaleFactor);

			return _font;
		}

    /// <summary>
    /// (x, y) is the anchor. Text rotates about the anchor, and the alignment offsets are applied
    /// in the rotated frame.
    /// </summary>
    public void Draw(Graphics g, string text, float x, float y, 
      FontAlignH alignH, FontAlignV alignV, double scaleFactor)
    {
      Rescale(scaleFactor);

      SizeF  size = g.MeasureString(text, _font);
      Matrix transformSave = g.Transform;
      g.TranslateTransform(x, y);
      float tx, ty;

      // DrawString below centers the text on the origin. Left therefore shifts right by half the
      // width so the text starts at the anchor, e.g. 20 for a width of 40.
      if (alignH == FontAlignH.Left) tx = size.Width / 2;
      else if (alignH == FontAlignH.Right) tx = -size.Width / 2;
      else tx = 0;
      if (alignV == FontAlignV.Center) ty = -size.Height / 2;
      else if (alignV == FontAlignV.Bottom) ty = -size.Height;
      else ty = 0;

      if (_angle != 0.0F)
      {
        // GDI+ turns clockwise for a positive angle on screen, so the sign is flipped to make a
        // positive Angle turn counterclockwise.
        g.RotateTransform(-_angle);
      }
      // The offset comes after the rotation so it runs along the text's own axes, not the screen
      // axes.
      g.TranslateTransform(tx, ty);

      SolidBrush brush = new SolidBrush(_fontColor);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;

      g.DrawString(text, _font, brush, 0.0f, 0.0f, format);
      // Restores the caller's transform so later drawing is not translated or rotated.
      g.Transform = transformSave;
    }

    public float GetHeight(double scaleFactor)
    {
      Rescale(scaleFactor);
      return _font.Height;
    }

    public float GetWidth(Graphics g, double scaleFactor)
    {
      Rescale(scaleFactor);
      // The width of "x" stands in for one typical character width.
      return g.MeasureString("x", _font).Width;
    }

    public float GetWidth(Graphics g, string text, double scaleFactor)
    {
      Rescale(scaleFactor);
      return g.MeasureString(text, _font).Width;
    }

    public SizeF MeasureString(Graphics g, string text, double scaleFactor)
    {
      Rescale(scaleFactor);
      return g.MeasureString(text, _font);
    }

    public SizeF BoundingBox(Graphics g, string text, double scaleFactor)
    {
      Rescale(scaleFactor);

      SizeF size = g.MeasureString(text, _font);
      // Size of the axis-aligned box around the rotated text. At 90 degrees width and height swap.
      // At 45 degrees, 40x10 text gives about 35.4 by 35.4.
      float cx = (float)Math.Abs(Math.Cos(_angle * Math.PI / 180));
      float sy = (float)Math.Abs(Math.Sin(_angle * Math.PI / 180));

      SizeF box = new SizeF(size.Width*cx + size.Height*sy,
                            size.Width*sy + size.Height*cx);

      return box;
    }
  }
}
