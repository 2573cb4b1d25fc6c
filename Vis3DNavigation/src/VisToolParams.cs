/*
 * Holds the drawing settings shared by every tool kind: the tool type, the pen color and its
 * complement for XOR drawing, the pen type and width, and a modified flag. The property setters
 * and SetToolColors raise the flag only when a value really changes, while CopyFrom raises it
 * unconditionally. Callers read and clear the flag in one step through CheckResetModified.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using VtkMathFunctions;

namespace Vis3DNavigation
{
    public abstract class VisToolParams
    {
        public VisToolParams(ToolTypes toolType)
        {
            m_ToolType = toolType;
        }

        /// <summary>
        /// CopyFrom marks the object modified, so the flag is cleared afterwards to make a fresh
        /// copy start unmodified.
        /// </summary>
        public VisToolParams(VisToolParams srcParams)
        {
            CopyFrom(srcParams);
            m_bModified = false;
        }

        #region override set of three standard methods
        // This function is invoked by a constructor defined in a descendant class
        public abstract void ResetToInitialState();
        #endregion

        #region Basic access methods
        public ToolTypes ToolType { get { return m_ToolType; } }

        // Colors functions
        public static Color GetComplemColor(Color color)
        {
            uint clr = (uint)color.ToArgb();
            // Inverts the red, green and blue bytes and keeps alpha; for example, 0xFF102030
            // becomes 0xFFEFDFCF.
            uint cmp = (~clr & (uint)0x00ffffff) | (clr & (uint)0xff000000);

            return Color.FromArgb((int)cmp);
       }

        public static Color GetComplemColor(int argb)
        {
            uint clr = (uint)argb;
            uint cmp = (~clr &  (uint)0x00ffffff) | (clr & (uint)0xff000000);

            return Color.FromArgb((int)cmp);
        }

        /// <summary>
        /// Change is judged by the pen color alone: if it equals the current one, the given XOR
        /// color is not stored either.
        /// </summary>
        public virtual void SetToolColors( Color penColor, Color XORColor)
        {
            if (m_PenColor != penColor)
            {
                this.m_PenColor = penColor;
                m_XORPenColor   = XORColor;
                SetModifiedOn();
            }
        }

        public Color ToolColor { get { return m_PenColor; } }

        public Color ComplemToolColor { get { return m_XORPenColor; } }

        public PenType PenType { get { return m_PenType; }
            set { if (m_PenType != value) { m_PenType = value; SetModifiedOn(); }}
        }

        public float PenWidth { get { return m_PenWidth; }
            set { if (m_PenWidth != value) { m_PenWidth = value; SetModifiedOn(); }}
        }
        #endregion

        #region Copy & Modified Set/Reset methods
        /**
         * Copies the attributes held by the base class; descendant classes copy their own.
         */
        public virtual void CopyFrom( VisToolParams pSrcParams)
        {
                // Copies the tool type too, so the target takes on the source's kind; the flag is
                // raised even when every value was already equal.
                m_ToolType = pSrcParams.m_ToolType;
                m_PenColor = pSrcParams.m_PenColor;
                m_XORPenColor = pSrcParams.m_XORPenColor;
                m_PenType = pSrcParams.m_PenType;
                m_PenWidth = pSrcParams.m_PenWidth;

                SetModifiedOn();
        }

        public bool IsModified { get { return m_bModified; } }

        /**
         * Provides simultaneous check & reset operations
         */
        public bool CheckResetModified()
        {
            // Returns the flag as it was and clears it, so each change is reported once.
            bool bResult = m_bModified;
            m_bModified = false;
            return bResult;
        }

        public void SetModified(bool onOff) { m_bModified = onOff; }
        public virtual void SetModifiedOn() { m_bModified = true; }
        #endregion

        #region Member attributes
            private ToolTypes m_ToolType;

            // Pen color and its complementary color used for XOR drawing
            private Color m_PenColor = Color.FromArgb( Default.ToolArgbColor);
            /// <summary>
            /// Starts as the complement of the default pen color, as GetComplemColor computes it.
            /// </summary>
            private Color m_XORPenColor = GetComplemColor( Default.ToolArgbColor);

            private System.Drawing.Drawing2D.PenType m_PenType;

            private float m_PenWidth = 1f;

            /// <summary>
            /// Protected so derived constructors can clear it after their own setters have raised
            /// it.
            /// </summary>
            protected bool m_bModified = false;

            private struct Default
            {
                public static int ToolArgbColor = 0x7F201030;
            }
        #endregion
    }
}
