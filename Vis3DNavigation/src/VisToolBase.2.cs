namespace Vis3DNavigation
{
    interface IToolObserver
    {
        // interface of main observer (parent window)
        IViewportObserver GetMainObserver();

        // interface of observed subject (mouse events (typically Viewport outer window))
        bool OnMouseButtonDown(System.Drawing.Graphics grf, int XPos, int YPos, bool bDblClick);
        bool OnMouseMove(System.Drawing.Graphics grf, int XPos, int YPos);
        bool OnMouseButtonUp(System.Drawing.Graphics grf, int XPos, int YPos);
    }

     
    public enum ObservEventIDs
    {
	    VOID_EVENT_ID = 0,
	    PARAMETER_CHANGED,
	    SET_DEFAULT_REQUEST,
	    REDRAW_SCREEN_REQUEST,
        ZOOM_REQUEST,
	    UPDATE_VIEW_REQUEST,
	    UPDATE_BACKGROUND_REQUEST,
	    UPDATE_INTERACT_TOOL_REQUEST,
	    UPDATE_SELECTED_TOOL_STATE,
	    DISPLAY_RANGES_CHANGED,
	    CURSOR_MOVED,
	    POINT_PICKED,
	    SET_MOUSE_CURSOR,
	    FULL_VIEW_REQUEST,
        DELETE_OBJ
    };

    /// <summary>
    /// Identifies a tool to observers: its type, its id and the state it is in.
    /// </summary>
    public struct SToolInfo
    {
        public ToolTypes ToolType;
        public long  ToolID;
        public TOOL_STATES ToolState;
    }

    /// <summary>
    /// Implemented by the view that hosts the tools; tools call it to report events, convert
    /// coordinates and get colours and cursors.
    /// </summary>
    public interface IViewportObserver
    {
        // interface for observed subject

        // events management
	    void OnFinished(uint functionId);
	    void OnEvent(ObservEventIDs eventId, object pParam);
        
        // coordinate conversions
        // in world space parameters mean real object space => actual coordinate system is left unspecified for generality. 
        // Mostly, but not necessarily, world space means geographic longitude and latitude.
        // Display coordinates are integer coordinates on the device screen:
        // I. The viewport's upper left corner has the coordinate pair (0, 0).
        // II. The actual pixel value lies always in the middle of the displayed pixel, thus at floating point value +.5;
        // example: device value 1 maps to floating point value 1.5 (XView-axis), 0 to 0.5 and -1 to -0.5.
        // III. X axis coordinates are positive to the right orientation, Y axis coordinates are positive to the down orientation (Might be inverted if 3D rotation is used).
	    void ConvWorld2Displ(double XWorld, double YWorld, out int XDispl, out int YView); // convert from world space to display space
	    /// <summary>
	    /// Display integers map to pixel centres, so device 3 equals 3.5 in continuous display
	    /// units and world values rounded back land on the nearest centre.
	    /// </summary>
	    void ConvDispl2World(int XDispl, int YDispl, out double XWorld, out double YWorld);	// convert from display space to world space

        void SetCursor(System.Windows.Forms.Cursor cursor);
        /// <summary>
        /// Pairs with SetCursor and brings back the cursor that was active before it.
        /// </summary>
        void RestoreCursor();
        
        // color management
        System.Drawing.Color GetDefaultColor();
        /// <summary>
        /// Colour used when drawing by XOR, so drawing the same shape twice erases it.
        /// </summary>
        System.Drawing.Color GetDefaultXORColor();
        System.Drawing.Color GetBackgrColor();
        
        // returns a client point in screen coordinates
        System.Drawing.Point ClientToScreen(System.Drawing.Point cliRect);
    };

    public enum TOOL_STATES
    {
        INITIAL = 0,
        DISABLED,              // idle (tool is disabled)
        CREATED,               // tool is running but in an inital state
        UPDATED,               // tool has been changed (geometry)
        REMOVED,               // tool was removed from screen
        SELECTED,              // tool is selected for parameter setting
        UNAVAILABLE             // tool is unavailable (implement pure abstract SelectToolAt(...) to 
                                // remove the visual repreaentation of a tool)
    };

    public enum ToolClasses    // all existing blocks
    {
        Unspecified = 0,
        Cursor,
        SelectionBox,
        Ranges
    };

    /// <summary>
    /// Values are powers of two, so several types can be combined into one mask, e.g. Cursor |
    /// RangeBars gives 5.
    /// </summary>
    public enum ToolTypes
    {
        Undefined = 0,
        Cursor = 1,
        SelectRect = 2,
        RangeBars = 4,
        SelectPolygon = 8
    };
 
}
