namespace Vis3DNavigation
{
    /// <summary>
    /// Flags combine by OR; CleanStatic is zero, so it means no other feature is set and cannot be
    /// tested with a bitwise AND.
    /// </summary>
    public enum SelectBoxFeatures
    {
	    CleanStatic		    = 0x0000,		// transparent box fixed on a resize operation
	    Resizable		    = 0x0001,		// visible frame around the selection rectangle
	    Handles			    = 0x0002,		// drag handles present
	    CenteredWithMark	= 0x0004,		// Box is automatically masked (cross) at viewport center,drag handles present for x,y extension
	    TickMarks			= 0x0008,		// tick marks present
	    PointGrid			= 0x0010,		// permit display and selection of data points
	    HiliteSelection	    = 0x0020,		// display highlighted handles
	    Movable			    = 0x0040,		// box can be moved
        /// <summary>
        /// Each flag takes its own bit; a new one has to use the next free bit, 0x0100.
        /// </summary>
        ZoomBox             = 0x0080,       // box can be used for picture zooming
        // Defines selection modes (joined from SelectBoxParams.cs)
        ORTHO_SELECTION = 0x01,
        FREE_SELECTION  = 0x02,
        /// <summary>
        /// Every feature that keeps the box drawn from a corner by dragging. CenteredWithMark (box
        /// grows around the press point) and HiliteSelection (a press beside the box moves it)
        /// start a box another way and stay out.
        /// </summary>
        All                 = Resizable | Handles | TickMarks | PointGrid | Movable | ZoomBox
    };
}
