/*
 * Label positions as plain values numbered 1 to 9 in top-to-bottom, left-to-right order, with
 * Default at zero.
 */
namespace OMVISUALLib
{
    public enum __MIDL_ISerVisual_0004
    {
        LabelPosition_Default = 0,
        LabelPosition_TopLeft = 1,
        LabelPosition_TopCenter = 2,
        LabelPosition_TopRight = 3,
        LabelPosition_MiddleLeft = 4,
        /// <summary>
        /// Value 5, between MiddleLeft and MiddleRight, has no member.
        /// </summary>
        LabelPosition_MiddleRight = 6,
        LabelPosition_BottomLeft = 7,
        LabelPosition_BottomCenter = 8,
        LabelPosition_BottomRight = 9
    }
}
