#region USES
using System;
#endregion USES

namespace TqData3DVis
{
    /// <summary>
    /// One sample row of a sample file: its category (block), index within the block, the value
    /// columns and its usage state. Samples order by category, then by sample index, then by the
    /// order they were read in.
    /// </summary>
    public class CatSample : IComparable<CatSample>
    {
        private readonly int m_OrigOrderIndx;
        private int m_CategoryIndx;
        private readonly uint m_SampleIndx;
        private readonly float[] m_FpParameterVals;
        private readonly StandardTypes m_StandardType;
        private StandardStates m_SampleState;
        private readonly OrigUsageStates m_OrigUsageState;
        private readonly string m_StdTitle;
        private readonly string m_SampleDescript;

        public CatSample(int origOrderIndx, int categoryIndx, uint sampleIndx, float[] values, StandardTypes stdType,
                         StandardStates sampleState, OrigUsageStates origUsageState, string stdTitle, string sampleDescript)
        {
            m_OrigOrderIndx = origOrderIndx;
            m_CategoryIndx = categoryIndx;
            m_SampleIndx = sampleIndx;
            m_FpParameterVals = values;
            m_StandardType = stdType;
            m_SampleState = sampleState;
            m_OrigUsageState = origUsageState;
            m_StdTitle = stdTitle;
            m_SampleDescript = sampleDescript;
        }

        public int CompareTo(CatSample other)
        {
            int res = m_CategoryIndx.CompareTo(other.m_CategoryIndx);
            if (res == 0)
                res = m_SampleIndx.CompareTo(other.m_SampleIndx);
            if (res == 0)
                res = m_OrigOrderIndx.CompareTo(other.m_OrigOrderIndx);
            return res;
        }

        /// <summary>
        /// Position of the sample in the file, so that saving can write in the file's order.
        /// </summary>
        public int OrigOrderIndx
        {
            get { return m_OrigOrderIndx; }
        }
        public int CategoryIndx
        {
            get { return m_CategoryIndx; }
            set { m_CategoryIndx = value; }
        }
        public uint SampleIndx
        {
            get { return m_SampleIndx; }
        }
        /// <summary>
        /// The value (concentration and PC score) columns, in file column order.
        /// </summary>
        public float[] FpParameterVals
        {
            get { return m_FpParameterVals; }
        }
        public StandardTypes StandardType
        {
            get { return m_StandardType; }
        }
        public StandardStates SampleState
        {
            get { return m_SampleState; }
            set { m_SampleState = value; }
        }
        public OrigUsageStates OrigUsageState
        {
            get { return m_OrigUsageState; }
        }
        public string StdTitle
        {
            get { return m_StdTitle; }
        }
        public string SampleDescript
        {
            get { return m_SampleDescript; }
        }
    }
}
