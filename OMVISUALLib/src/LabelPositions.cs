/*
 * Label and legend placements, numbered row by row from top left (1) to bottom right (9), with 0
 * as default; LabelsInColumn's 0x10 lies outside that range.
 */
namespace OMVISUALLib
{
    public enum LabelPositions
    {
        LabelPosition_Default = 0,
        LabelPosition_TopLeft = 1,
        LabelPosition_TopCenter = 2,
        LabelPosition_TopRight = 3,
        LabelPosition_MiddleLeft = 4,
        LabelPosition_MiddleRight = 6,
        LabelPosition_BottomLeft = 7,
        LabelPosition_BottomCenter = 8,
        LabelPosition_BottomRight = 9,
        /// <summary>
        /// Legend labels one under another.
        /// </summary>
        LabelsInColumn = 0x10,
    }
}
