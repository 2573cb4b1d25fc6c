using VtkMathFunctions;

namespace Vis3DNavigation
{
    /**
     * Defines parameters feature of the tool SelectBox
     */
    public class SelectBoxParams : VisToolParams
    {
        private struct Default
        {
            public static float PenWidth = 1.0f;
            public static System.Drawing.Drawing2D.PenType PenType = System.Drawing.Drawing2D.PenType.SolidColor;
        };

        public SelectBoxParams(ToolTypes toolType) : base(toolType)
        {
            // Initializing with different than base class' values
            this.PenWidth = Default.PenWidth;
            this.PenType = Default.PenType;

            // A virtual call from the constructor: the field initializers have already run, so the
            // range arrays exist here.
            ResetToInitialState();

            m_bModified = false;
        }

        public override void ResetToInitialState()
        {
            // Initial ranges are all empty
            m_XRange[0] = m_YRange[0] = double.PositiveInfinity;
            // An empty range: From is +infinity and To is -infinity. GetWorldRectArea also returns
            // false until an area is set.
            m_XRange[1] = m_YRange[1] = double.NegativeInfinity;
            m_bRangesAreValid = false;
        }

        #region External access methods

        public SelectBoxFeatures BoxFeatures { get { return m_BoxFeatures; }
            set { if (m_BoxFeatures != value) { m_BoxFeatures = value; SetModifiedOn(); }}
        }

        /**
         * Sets the world grid steps (deltaX and deltaY)
         */
        public void SetWorldGridSteps( double deltaX, double deltaY)
        {
            // Any change raises the flag. Zero or negative steps are stored as given; only
            // GetWorldGridSteps' return shows them as unusable.
            if (m_XGridStep != deltaX || m_YGridStep != deltaY)
            {
                m_XGridStep = deltaX;
                m_YGridStep = deltaY;
                SetModifiedOn();
            }
        }

        /**
         * Gets the world grid steps (deltaX and deltaY)
         * Note: It's up to the caller to check the returned values
         * @return Whether both steps are positive
         */
        public bool GetWorldGridSteps(out double deltaX, out double deltaY)
        {
            deltaX = m_XGridStep;
            deltaY = m_YGridStep;
            return m_XGridStep > 0.0d && m_YGridStep > 0.0d;
        }

        /**
         *  Sets the Selecting box in the world coordinates.
         *  @return Whether new range area has been set (had to be changes)
         */
        public bool SetWorldRectArea(double XFrom, double XTo, double YFrom, double YTo)
        {
            // Bounds are put in order, so From <= To on each axis.
            if (XFrom > XTo) { BasicMath.Swap(ref XFrom, ref XTo); }
            if (YFrom > YTo) { BasicMath.Swap(ref YFrom, ref YTo); }
            // The first call after a reset always counts as a change, even if the values match the
            // stored ones.
            if( !m_bRangesAreValid || XFrom != m_XRange[0] || XTo  != m_XRange[1] || YFrom != m_YRange[0] || YTo  != m_YRange[1] )
            {
                m_XRange[0] = XFrom;
                m_XRange[1] = XTo;
                m_YRange[0] = YFrom;
                m_YRange[1] = YTo;
                m_bRangesAreValid = true;
                SetModifiedOn();
                return true;
            }
            return false;
        }

        /**
         * Gets the Selecting box in the world coordinates.
         */
        public bool GetWorldRectArea(out double XFrom, out double XTo, out double YFrom, out double YTo)
        {
            XFrom = m_XRange[0];
            XTo  =  m_XRange[1];
            YFrom = m_YRange[0];
            YTo  =  m_YRange[1];
            return m_bRangesAreValid;
        }
        #endregion External access methods

        public void CopyFrom(SelectBoxParams SrcParams)
        {
            // The base copy always raises the modified flag. Later setters only add to it, so the
            // result stays modified even if nothing differed.
            base.CopyFrom(SrcParams);      // works whether SrcParams is actually our class or not

            // Our attributes follow
            BoxFeatures = SrcParams.BoxFeatures;
            // If the source was never set, our ranges are reset to the empty, not valid state.
            if (SrcParams.m_bRangesAreValid)
                SetWorldRectArea(SrcParams.m_XRange[0], SrcParams.m_XRange[1], SrcParams.m_YRange[0], SrcParams.m_YRange[1]);
            else
                ResetToInitialState();
            SetWorldGridSteps(SrcParams.m_XGridStep, SrcParams.m_YGridStep);
        }

        private bool m_bRangesAreValid = false;
        /// <summary>
        /// Index 0 holds From and index 1 holds To.
        /// </summary>
        private double[] m_XRange = new double[2];
        private double[] m_YRange = new double[2];

        private double m_XGridStep = 0.0d;
        private double m_YGridStep = 0.0d;

        private SelectBoxFeatures m_BoxFeatures;
    }
}
