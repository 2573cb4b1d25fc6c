/*
 * Implements an interactive selection box for a viewport as a small state machine: the tool object
 * holds the box geometry, drawing flags and helpers, and five nested state classes decide how each
 * mouse down, move and up is handled, replacing one another through ChangeState. A typical pass
 * starts in BoxStartState, where a click sets the pivot; BoxDrawState grows the box as the mouse
 * moves; BoxSelectState then sends later clicks to resizing, moving, a new box, or a zoom or
 * full-view request; and the drag states return to BoxSelectState on release. All states share the
 * tool's bound rectangle, pivot, drag point and resize direction, so a state must set these before
 * the next state reads them. Drawing goes through DrawTool, which toggles a reversible frame on
 * screen, so show and erase calls must come in pairs, tracked by m_BoxDrawn and m_HandlesDrawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Vis3DNavigation
{
    /// <summary>
    /// Selection box tool; the current state object in m_pToolState receives mouse events, and the
    /// private helpers below change the bound rectangle and draw it.
    /// </summary>
    public class SelectBoxTool : VisToolBase
    {
        #region Constructor, initialization methods
        public SelectBoxTool(
            IViewportObserver observer,
            VisToolParams paramHolder,
            bool bForceToDraw)
            : base(observer, paramHolder)
        {
            // With bForceToDraw the tool starts in BoxSelectState, so clicks go straight to
            // resizing, moving or starting a new box; otherwise it starts in BoxStartState, where
            // the first click only sets the pivot.
            if (bForceToDraw)
            {
                m_pToolState = new BoxSelectState(this);
            }
            else
            {
                m_pToolState = new BoxStartState(this);
            }
            IsModified = true;
        }
        #endregion

        #region Declarations
        private Pen m_BoxPen;                     // pen of the box rectangle
        private Pen m_HandlePen;                  // pen of the handles

        /// <summary>
        /// Fixed corner of the box while it is drawn by dragging; MoveTool and the rectangle
        /// overload of MoveTool also set it to the box's top-left corner.
        /// </summary>
        private Point m_PivotPoint = new Point();  // pivot point while drawing the box
        /// <summary>
        /// Offset of the grip point from the box's top-left corner, set by SetDragPoint;
        /// Int32.MinValue in X means no grip, and MoveTool then centres the box on the mouse.
        /// </summary>
        private Point m_DragPoint = new Point();  // to grip the box by handle
        /// <summary>
        /// Set by DrawTool to 5 when the Handles feature is on, else 1; GetHandleRect draws square
        /// corner handles when this is above 1 and tick marks otherwise.
        /// </summary>
        private int m_HandleHei = 1;              // handle size - square side

        /// <summary>
        /// Client area that bounds every move and resize; RedrawTool replaces it with the client
        /// rectangle it receives, and SetLimitRect sets it directly.
        /// </summary>
        private Rectangle m_LimitRect;            // bounding rectangle(client area)
        /// <summary>
        /// Saved box used by SelectAllOrUndo to toggle between the whole limit area and the earlier
        /// box; ResetUndoRect puts it in the "nothing saved" state (X and Y -1, size 0).
        /// </summary>
        private Rectangle m_UndoRect;             // rectangle before user selected all

        private int m_BoxPenWid;                  // box rectangle width in pixels 1 or 2
        /// <summary>
        /// Compared with the current pen colour in DrawTool; a difference forces new pens to be
        /// created.
        /// </summary>
        private Color m_LastPenColor = Color.FromArgb(0xFFFFFF);// to verify the saved pen

        // ResizeDirections: which handle did the user drag?
        // TopLeft..BottomLeft-corners; Top, Right, Bottom, Left-sides
        public enum ResizeDirections
        {
            /// <summary>
            /// NoResize means no handle is gripped; the eight directions run from 1 to 8, so Left
            /// is also the handle count used as loop bound in InHandlesProximity and DrawTool.
            /// </summary>
            NoResize = 0,
            StartEnum = 1,

            /// <summary>
            /// The order of the members matters: loops visit handles in this order and stop at the
            /// first hit, so corners are tested before sides.
            /// </summary>
            TopLeft = StartEnum,
            TopRight,
            BottomRight,
            BottomLeft,
            Top,
            Right,
            Bottom,
            Left
        };

        /// <summary>
        /// Written by InHandlesProximity as a side effect of hit-testing and read later by
        /// SetResizeCursor and ResizeByHandle, so the hit test must run before either of them.
        /// </summary>
        private ResizeDirections m_resizeType;
        /// <summary>
        /// Handles are drawn only while this is true; RedrawTool turns it on and the states turn it
        /// off before a new box is drawn.
        /// </summary>
        private bool m_ShowHandles;             // handles are optional 
        /// <summary>
        /// True while the reversible frame is on screen; DrawTool flips it on each real draw, and a
        /// second draw of the same frame erases it.
        /// </summary>
        private bool m_BoxDrawn;                // box is drawn (or not drawn)
        private bool m_HandlesDrawn;            // handles are drawn on the screen

        /// <summary>
        /// True when the box covers the whole limit area; while set, InMovingProximity refuses
        /// every point so the box cannot be gripped for moving.
        /// </summary>
        private bool m_Oversized;               // user dragged box over the visibe limit
        /// <summary>
        /// Set by RedrawTool when a non-zoom box reaches past the client area; DrawTool then clips
        /// drawing to the limit rectangle.
        /// </summary>
        private bool m_DoClipRect;              // box has been resized by user

        /// <summary>
        /// Read by FinishOnMouseButtonUp to choose between waiting for acceptance and finishing at
        /// once; SetLocationModifiedOff clears it.
        /// </summary>
        private bool m_bLocatModified;          // the box location has been changed since last set
        //                                         must be set if the client area changed

        // Proximity factors : tool gets the event if within the factors 
        private int GetProx
        {
            get { return 5; }
        }
        private int HandleProx
        {
            // Margin in pixels by which each handle rectangle is inflated for hit-testing in
            // InHandlesProximity.
            get { return 1; }
        }

        private int HandleWid
        {
            // Size of corner handles, and half the inner margin InMovingProximity strips from the
            // box before testing for a move grip.
            get { return 8; } // in pixels
        }

        private int HandleHei
        {
            get { return m_HandleHei; } 

        }
        private int HandleDeltaR
        {
            get { return 1; }      // position relative to box
        }
        private int HandleDeltaB
        {
            get { return 1; }      // position relative to box  
        }

        private int HandleThick
        {
            get { return 1; } // in pixels
        }

        private int BoxThick
        {
            get { return 1; } // in pixels 
        }

        #endregion

        #region State classes

        // box is started, handles are not displayed
        private class BoxStartState : VisToolState
        {
            /// <summary>
            /// Entering the start state clears both the grip point and the saved undo rectangle, so
            /// a later double-click select-all starts afresh.
            /// </summary>
            public BoxStartState(VisToolBase pVisTool) : base(pVisTool)
            {
                ResetDragPoint();
            }
            public BoxStartState(VisToolState prevState) : base(prevState)
            {
                ResetDragPoint();
            }
            // User double clicked inside:Zoom In
            // User clicked inside: user moved over top-left of frame
            // User clicks outside: start drag frame - Box Draw State
            public override bool OnMouseButtonDown(Graphics hDC, int x, int y, bool IsDblClick)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                if ( IsDblClick )
                {
                    // Request of full view!
                    IViewportObserver observ = tool.GetMainObserver();
                    observ.OnEvent(ObservEventIDs.FULL_VIEW_REQUEST, null);
                }
                else
                {
                    // The old box is erased before the pivot moves, because erasing redraws the
                    // frame at its current position to toggle it off.
                    tool.EraseTool(hDC);
                    tool.SetPivotPoint(x, y);
                    tool.RedrawToolDynamic(hDC);
                    // change state 
                    ChangeState( new BoxDrawState(this) );
                }
                return true;
            }

            /// <summary>
            /// Mouse moves and releases are not handled before a box is started, so these return
            /// false.
            /// </summary>
            public override bool OnMouseMove(Graphics hDC, int x, int y)
            {
                return false;
            }

            public override bool OnMouseButtonUp(Graphics hDC, int x, int y)
            {
                return false;
            }


            public override bool IsRedrawing()
            {
                return false;
            }

            public override void OnRedraw(Graphics hDC, Rectangle clientRect)
            {
            }

            /// <summary>
            /// OnToolUpdate checks this to switch an idle tool into BoxSelectState.
            /// </summary>
            public override bool IsStartState()
            {
                return true;
            }

            // to distinguish, when SelectBoxState has ended
            private void ResetDragPoint()
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.ResetDragPoint();
                tool.ResetUndoRect();
            }
        }

        // box is being drawn, handles are not displayed
        private class BoxDrawState : VisToolState
        {
            /// <summary>
            /// Remembers whether the press that started this state was a double-click, so the
            /// release can pass it to FinishOnMouseButtonUp.
            /// </summary>
            private bool _dblClick;
            public BoxDrawState(VisToolState prevState) : base(prevState)
            {
            }
            /// <summary>
            /// Only records the double-click flag; the box is grown in OnMouseMove, and false
            /// leaves the event unhandled.
            /// </summary>
            public override bool OnMouseButtonDown(Graphics hDC, int x, int y, bool IsDblClick)
            {
                _dblClick = IsDblClick;
                return false;
            }

            // Continuous Resizing of the box until completed:
            public override bool OnMouseMove(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                // ResizeTool erases the old frame, updates the rectangle from the pivot to (x, y)
                // and draws the new frame.
                tool.ResizeTool(hDC, x, y);
                return true;
            }

            public override bool OnMouseButtonUp(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RestoreCursor();

                // A box with a zero side or width plus height under 4 is dropped: it is erased and
                // the tool returns to the start state, still passing through FinishOnMouseButtonUp
                // so the observer hears of the release.
                if (tool.IsRectangleTooSmall())
                {
                    tool.EraseTool(hDC);
                    ChangeState( new BoxStartState(this) );
                    tool.FinishOnMouseButtonUp(hDC, x, y, _dblClick);
                    return false;
                }
                // Erases and redraws the box so it is freshly on screen before the tool switches
                // to the select state.
                tool.BoxToolRedraw(hDC);
                // The state is changed before FinishOnMouseButtonUp so the observer sees the tool
                // already in its select state when it is notified.
                ChangeState( new BoxSelectState(this) );
                return tool.FinishOnMouseButtonUp(hDC, x, y, _dblClick);
            }


            public override bool IsRedrawing()
            {
                return true;
            }

            public override void OnRedraw(Graphics hDC, Rectangle clientRect)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RedrawTool(hDC, clientRect);
            }
        }

        // box is started, handles may appear
        private class BoxSelectState : VisToolState
        {
            public BoxSelectState(VisToolBase pVisTool) : base(pVisTool)
            {
                ResetDragPoint();
            }
            /// <summary>
            /// Every switch into the select state clears the grip point, so a later move without a
            /// grip centres the box on the mouse.
            /// </summary>
            public BoxSelectState(VisToolState toolState)
                : base(toolState)
            {
                ResetDragPoint();
            }
            /// <summary>
            /// Clicks are tested in priority order: a handle (if resizable), then the move
            /// features, then a click inside a non-highlighted box, then everything else starts a
            /// new box.
            /// </summary>
            public override bool OnMouseButtonDown(Graphics hDC, int x, int y, bool IsDblClick)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                // InHandlesProximity also records which handle was hit in m_resizeType, which
                // SetResizeCursor and the new resize state read next.
                if ( tool.IsResizable() && tool.InHandlesProximity(x, y) )
                {
                    // Resize Draw State
                    tool.SetResizeCursor();
                    ChangeState( new BoxResizeState(this) );
                }
                else if ( tool.IsMovable() )
                {

                    // A double-click on a highlighted selection toggles between the whole limit
                    // area and the earlier box; MoveTool(hDC, rect) jumps there without clamping,
                    // and the observer is told the tool finished and asked to redraw.
                    if ( IsDblClick && tool.IsHilitedSelection() )
                    {
                        Rectangle newRect;
                        if (tool.SelectAllOrUndo(out newRect))
                        {
                            tool.MoveTool(hDC, newRect);
                            IViewportObserver observ = tool.GetMainObserver();
                            if (observ != null)
                            {
                                observ.OnFinished((uint)tool.Type);
                                observ.OnEvent(ObservEventIDs.REDRAW_SCREEN_REQUEST, null);
                            }
                        }
                    }
                    else if (tool.InMovingProximity(x, y))
                    {
                        // Move Tool State - can grip the box
                        tool.SetMovingCursor();
                        tool.SetDragPoint(x, y);
                        ChangeState( new BoxMovingState(this) );
                    }
                    else if (tool.IsRectangleTooSmall())
                    {
                        // erase the tiny box and draw the new one
                        tool.EraseTool(hDC);
                        tool.SetShowHandles(false);
                        tool.SetPivotPoint(x, y);
                        tool.SetCursor(Cursors.Arrow);
                        ChangeState( new BoxDrawState(this) );
                    }
                    else if (tool.IsHilitedSelection())
                    {
                        tool.MoveTool(hDC, x, y);
                        ChangeState( new BoxMovingState(this) );
                    }
                    else
                    {
                        // erase, hide handles and draw the new box
                        tool.EraseTool(hDC);
                        tool.SetShowHandles(false);
                        tool.SetPivotPoint(x, y);
                        tool.SetCursor(Cursors.Arrow);
                        ChangeState( new BoxDrawState(this) );
                    }

                }
                else if (!tool.IsHilitedSelection() && tool.IsInsideBoundRect(x, y))
                {
                    // request zoom-in
                    IViewportObserver observ = tool.GetMainObserver();
                    observ.OnEvent(ObservEventIDs.ZOOM_REQUEST, null);
                    tool.EraseTool(hDC);
                    tool.SetShowHandles(false);
                    tool.RestoreCursor();
                    // change state 
                    ChangeState( new BoxStartState(this) );
                }
                else // outside of bound rect : draw new box
                {
                    // Request of full view!
                    if ( IsDblClick )
                    {
                        IViewportObserver observ = tool.GetMainObserver();
                        observ.OnEvent(ObservEventIDs.FULL_VIEW_REQUEST, null);
                    }
                    tool.EraseTool(hDC);
                    tool.SetShowHandles(false);
                    tool.SetPivotPoint(x, y);
                    tool.SetCursor(Cursors.Arrow);
                    // change state 
                    ChangeState( new BoxDrawState(this) );
                }
                return true;
            }

            /// <summary>
            /// Only updates the cursor to show what a press here would do; returns true just when
            /// over a handle.
            /// </summary>
            public override bool OnMouseMove(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                if ( tool.IsResizable() && tool.InHandlesProximity(x, y) )                
                {
                    tool.SetResizeCursor();
                    return true;
                }
                else if ( tool.IsMovable() && tool.InMovingProximity(x, y) )
                {
                    tool.SetMovingCursor();
                }
                else
                {
                    tool.RestoreCursor();
                }
                return false;
            }


            public override bool OnMouseButtonUp(Graphics hDC, int x, int y)
            {
                return false;
            }

            public override bool IsRedrawing()
            {
                return false;
            }

            public override void OnRedraw(Graphics hDC, Rectangle clientRect)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RedrawTool(hDC, clientRect);
            }

            // to distinguish, when SelectBoxState has ended
            private void ResetDragPoint()
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.ResetDragPoint();
            }
        }        

        // box is being resized by user, handles are being drawn
        private class BoxResizeState : VisToolState
        {
            /// <summary>
            /// Remembers the double-click flag of a press in this state for the release handler.
            /// </summary>
            bool _dblClick;
            public BoxResizeState(VisToolState prevState)
                : base(prevState)
            {
            }          

            /// <summary>
            /// A press while in this state erases the box and moves the pivot to the press point.
            /// </summary>
            public override bool OnMouseButtonDown(Graphics hDC, int x, int y, bool IsDblClick)
            {
                _dblClick = IsDblClick;
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.EraseTool(hDC);
                tool.SetPivotPoint(x, y);
                return true;   
            }

            // Continuous Resizing of the box until completed:
            public override bool OnMouseMove(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                // ResizeByHandle moves only the edges that belong to the handle stored in
                // m_resizeType, clamped to the limit rectangle.
                tool.ResizeByHandle(hDC, x, y);
                return true; 
            }          

            public override bool OnMouseButtonUp(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RestoreCursor();

                bool res;
                // A box resized to below the minimum size is erased and the tool goes back to the
                // start state; otherwise it returns to the select state, and both paths end in
                // FinishOnMouseButtonUp.
                if (tool.IsRectangleTooSmall())
                {
                    tool.EraseTool(hDC);
                    ChangeState( new BoxStartState(this) );
                    res = true;
                }
                else
                {
                    ChangeState( new BoxSelectState(this) );
                }
                res = tool.FinishOnMouseButtonUp(hDC, x, y, _dblClick);
                return res;
            }

            public override bool IsRedrawing()
            {
                return true;
            }

            public override void OnRedraw(Graphics hDC, Rectangle clientRect)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RedrawTool(hDC, clientRect);
            }
        }

        // box is being moved by user, handles are not being drawn
        private class BoxMovingState : VisToolState
        {
            /// <summary>
            /// Remembers the double-click flag of a press in this state for the release handler.
            /// </summary>
            bool _dblClick;
            public BoxMovingState(VisToolState prevState)
                : base(prevState)
            {
            }
            public override bool OnMouseButtonDown(Graphics hDC, int x, int y, bool IsDblClick)
            {
                _dblClick = IsDblClick;
                return false;
            }

            public override bool OnMouseMove(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                // Each move erases the box, places it using the grip offset (or centres it when
                // there is none), clamps it to the limit area and draws it again.
                tool.MoveTool(hDC, x, y);
                return true; 
            }

            public override bool OnMouseButtonUp(Graphics hDC, int x, int y)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RestoreCursor();
                // A moved box always goes back to the select state, whatever its size.
                ChangeState( new BoxSelectState(this) );
                return tool.FinishOnMouseButtonUp(hDC, x, y, _dblClick);
            }

            public override bool IsRedrawing()
            {
                return true;
            }

            public override void OnRedraw(Graphics hDC, Rectangle clientRect)
            {
                SelectBoxTool tool = (SelectBoxTool)LinkedTool;
                tool.RedrawTool(hDC, clientRect);
            }
        }
        #endregion

        #region Implementations from Abstract Class VisToolBase
        // Remove tool from screen, if it was drawn. Used for changing tool
        public override void Remove(Graphics hDC)
        {
            EraseTool(hDC);
            m_pToolState = new BoxStartState(this);
        }       

        // set constraints to restore rectangle in its own rect
        public override void OnClean()
        {
            m_BoxDrawn = false;
            m_HandlesDrawn = false;
        }

        /// <summary>
        /// Restores parameters and cursor, reduces the bound rectangle to the pivot point and drops
        /// the gripped handle before returning to the start state.
        /// </summary>
        public override void ResetToInitialState()
        {
            // reset params
            this.Params.ResetToInitialState();
            // clear state
            m_pObserver.RestoreCursor();
            // drop the bound rectangle
            SetBoundRect(m_PivotPoint.X, m_PivotPoint.Y, m_PivotPoint.X, m_PivotPoint.Y);
            // drop resize state
            m_resizeType = ResizeDirections.NoResize;

            // change tool state
            m_pToolState = new BoxStartState(this);
        }
        #endregion

        #region Overridable interface

        public void SetLimitRect(Rectangle cliRect)
        {
            m_LimitRect = cliRect;
        }

        // points (x,y) is in proximity to any box elements?
        // return: 0 - no;  1 - resize handle;  2 - moving area
        public override Int32 InProximity(int x, int y)
        {
            if (InHandlesProximity(x, y))
                return 1;
            if (InMovingProximity(x, y))
                return 2;
            return 0;
        }
        #endregion

        #region Implementations (public)
        /// <summary>
        /// Rejects a zero width or height and any box whose sides add up to under 4, e.g. 1x2 (sum
        /// 3) is too small, 2x2 (sum 4) is not, and 0x100 is too small.
        /// </summary>
        public bool IsRectangleTooSmall(Rectangle rect)
        {
            int width, height;
            width = rect.Width;
            height = rect.Height;
            return ( width == 0 || height == 0 || width + height < 4 );
        }
        public bool IsRectangleTooSmall()
        {
            return (IsRectangleTooSmall(BoundRect));
        }

        public SelectBoxParams Params
        {
            get { 
                return (SelectBoxParams)ToolParams;
            }
        }



        /// <summary>
        /// Re-fits the box to the given client area and draws it in static mode with handles;
        /// nothing happens for a box of zero or negative width or a tool in the REMOVED state.
        /// </summary>
        public void RedrawTool(Graphics hDC, Rectangle clientRect)
        {
            if (m_BoundRect.Width <= 0 || State == TOOL_STATES.REMOVED)
            {
                return;
            }
            m_LimitRect = clientRect;

            int overflow = 0;

            // A zoom box is clipped into the client area, each touching or crossing side counting
            // one overflow; e.g. box (-10, 20, 100, 50) in client (0, 0, 640, 480) moves to X 0,
            // counting one.
            if (IsZoomBox())
            {
                m_DoClipRect = false;
                if (m_BoundRect.Left <= clientRect.Left)
                {
                    m_BoundRect.X = clientRect.Left;
                    overflow++;
                }
                if (m_BoundRect.Top <= clientRect.Top)
                {
                    m_BoundRect.Y = clientRect.Top;
                    overflow++;
                }
                if (m_BoundRect.Right >= clientRect.Right)
                {
                    m_BoundRect.Width = (clientRect.Right - m_BoundRect.Left);
                    overflow++;
                }
                if (m_BoundRect.Bottom >= clientRect.Bottom)
                {
                    m_BoundRect.Height = (clientRect.Bottom - m_BoundRect.Top);
                    overflow++;
                }
            }
            else
            {
                // Other boxes keep their size; a side that touches or crosses the client edge
                // counts as overflow, and only a side strictly outside turns on clipping for
                // DrawTool.
                bool doClip = false;
                if (m_BoundRect.Left <= clientRect.Left)
                {
                    overflow++;
                    if (m_BoundRect.Left < clientRect.Left)
                        doClip = true;
                }
                if (m_BoundRect.Top <= clientRect.Top)
                {
                    overflow++;
                    if (m_BoundRect.Top < clientRect.Top)
                        doClip = true;
                }
                if (m_BoundRect.Right >= clientRect.Right)
                {
                    overflow++;
                    if (m_BoundRect.Right > clientRect.Right)
                        doClip = true;
                }
                if (m_BoundRect.Bottom >= clientRect.Bottom)
                {
                    overflow++;
                    if (m_BoundRect.Bottom > clientRect.Bottom)
                        doClip = true;
                }
                m_DoClipRect = doClip;
            }

            // Four overflows mean the box covers the whole client area on every side.
            m_Oversized = (overflow == 4);

            // redraw tool on screen
            SetShowHandles(true);
            DrawTool(hDC, true, true);
        }

        /// <summary>
        /// Erases the frame, reduces the bound rectangle to the pivot point and clears the gripped
        /// handle; callers that then start a new box set the pivot afterwards.
        /// </summary>
        public void EraseTool(Graphics hDC)
        {
            DrawTool(hDC, false, false);

            // flush the boundary rect
            SetBoundRect(m_PivotPoint.X, m_PivotPoint.Y,
                         m_PivotPoint.X, m_PivotPoint.Y);
            m_resizeType = ResizeDirections.NoResize;

            RestoreCursor();
        }

        //----------------------------------------------------------------
        // Resizing of the box:
        // Parameters: new left-right coordinates (x), top-bottom (y)
        public void ResizeTool(Graphics hDC, Int32 x, Int32 y)
        {
            // The dynamic draw shows only the reversible frame, which stays cheap while the mouse
            // moves.
            DrawTool(hDC, false, false);
            // Update box rectangle
            UpdateBoxRect(x, y);
            DrawTool(hDC, true, false);
        }

        public void SetPivotPoint(Int32 x, Int32 y)
        {
            m_PivotPoint.X = x;
            m_PivotPoint.Y = y;
        }

        // Move the tool, keeping the previous pivot point
        // Parameters: coordinates x, y of the moving state
        public void MoveTool(Graphics hDC, Int32 x, Int32 y)
        {
            DrawTool(hDC, false, false);

            // move rectangle keeping its size
            Rectangle rect = BoundRect;
            Int32 wid = rect.Width;
            Int32 hei = rect.Height;
            if (m_DragPoint.X == Int32.MinValue)
            {
                // mouse press was done not by handle: center the box 
                m_BoundRect.X = x - wid / 2;
                m_BoundRect.Y = y - hei / 2;
            }
            else
            {
                m_BoundRect.X = x - m_DragPoint.X;
                m_BoundRect.Y = y - m_DragPoint.Y;
            }

            // check whether client area exceeded
            int overflow = 0;
            // A box wider or taller than the limit area is shrunk to it; oversized is set only
            // when both dimensions had to shrink.
            if (m_LimitRect.Width < wid)
            {
                wid = m_LimitRect.Width;
                overflow++;
            }
            if (m_LimitRect.Height < hei)
            {
                hei = m_LimitRect.Height;
                overflow++;
            }
            m_Oversized = (overflow == 2);

            // Clamps the left edge, else pulls the right edge back inside; e.g. in a 640-wide
            // limit a 100-wide box at X 600 moves to X 540.
            if (m_BoundRect.Left < m_LimitRect.Left)
                m_BoundRect.X = m_LimitRect.Left;
            else if (m_BoundRect.Left + wid > m_LimitRect.Right)
                m_BoundRect.X = m_LimitRect.Right - wid;

            if (m_BoundRect.Top < m_LimitRect.Top)
                m_BoundRect.Y = m_LimitRect.Top;
            else if (m_BoundRect.Top + hei > m_LimitRect.Bottom)
                m_BoundRect.Y = m_LimitRect.Bottom - hei;

            m_BoundRect.Width = wid;
            m_BoundRect.Height = hei;

            // The pivot follows the top-left corner so a later resize or redraw starts from the
            // moved box.
            m_PivotPoint.X = m_BoundRect.Left;
            m_PivotPoint.Y = m_BoundRect.Top;

            DrawTool(hDC, true, false);
        }

        // Move the tool to new rectangular place, keeping the size and pivot point -
        // used for double-click in mode ForceToDraw.
        public void MoveTool(Graphics hDC, Rectangle rect)
        {
            DrawTool(hDC, false, false);

            m_BoundRect = rect;
            m_PivotPoint.X = m_BoundRect.Left;
            m_PivotPoint.Y = m_BoundRect.Top;

            DrawTool(hDC, true, false);
        }

        #endregion

        #region Implementations (private)

        // change cursor according to handle type
        private void SetResizeCursor()
        {
            Cursor crsr;
            // Maps the gripped handle to a sizing cursor: sides get horizontal or vertical arrows,
            // corners diagonal ones; with no handle the normal cursor is restored.
            switch (m_resizeType)
            {
                case ResizeDirections.Right:
                case ResizeDirections.Left:
                    crsr = Cursors.SizeWE;
                    break;

                case ResizeDirections.TopRight:
                case ResizeDirections.BottomLeft:
                    crsr = Cursors.SizeNESW;
                    break;

                case ResizeDirections.Top:
                case ResizeDirections.Bottom:
                    crsr = Cursors.SizeNS;
                    break;

                case ResizeDirections.TopLeft:
                case ResizeDirections.BottomRight:
                    crsr = Cursors.SizeNWSE;
                    break;

                default:
                    RestoreCursor();
                    return;
            }
            SetCursor(crsr);
        }

        // Show or hide handles:
        private void SetShowHandles(bool show)
        {
            m_ShowHandles = show;
        }


        //----------------------------------------------------------------
        // Test the mouse button press coordinates (can be moved to imerface):

        // Are points (x,y) in proximity to any box handle?
        private bool InHandlesProximity(Int32 x, Int32 y)
        {
            for (int ii = 0; ii < (int)ResizeDirections.Left; ii++)
            {
                ResizeDirections directn = (ResizeDirections)(ii + 1);
                Rectangle handleRect;
                GetHandleRect(directn, out handleRect);
                handleRect.Inflate(HandleProx, HandleProx);


                if (handleRect.Contains(x, y))
                {
                    m_resizeType = directn;
                    return (true);
                }
            }
            m_resizeType = ResizeDirections.NoResize;
            return (false);
        }

        // get handle rectable with type
        private void GetHandleRect(ResizeDirections type, out Rectangle rect)
        {
            rect = new Rectangle();
            Int32 extra, hei = HandleHei, wid, hei2;
            // Corner style: extra is 1 and corner squares use hei (5 after a static draw with
            // Handles), e.g. TopLeft of a box at (100, 100) is (96, 96, 5, 5).
            if (hei > 1) // handles on the corners
            {
                extra = 1;
                wid = HandleWid;
                hei2 = HandleWid;
            }
            else // tick marks
            {
                // Tick style: bars 6 pixels thick, straddling each side by 3 and running its
                // length less 6; e.g. for box (100, 100, 200, 80) the Top bar is (103, 97, 194,
                // 6).
                hei = 6;
                extra = hei / 2;
                wid = m_BoundRect.Width - 2 * extra;
                hei2 = m_BoundRect.Height - 2 * extra;
            }
            switch (type)
            {
                case ResizeDirections.Top:
                    rect.X = (m_BoundRect.Left + m_BoundRect.Right) / 2 - wid / 2;
                    rect.Y = m_BoundRect.Top - hei + extra;
                    rect.Width = wid;
                    rect.Height = hei;
                    break;

                case ResizeDirections.TopRight:
                    rect.X = m_BoundRect.Right + HandleDeltaR - extra;
                    rect.Y = m_BoundRect.Top - hei + extra;
                    rect.Width = hei;
                    rect.Height = hei;
                    break;

                case ResizeDirections.Right:
                    rect.X = m_BoundRect.Right + HandleDeltaR - extra;
                    rect.Y = (m_BoundRect.Top + m_BoundRect.Bottom) / 2 - hei2 / 2;
                    rect.Width = hei;
                    rect.Height = hei2;
                    break;

                case ResizeDirections.BottomRight:
                    rect.X = m_BoundRect.Right + HandleDeltaR - extra;
                    rect.Y = m_BoundRect.Bottom + HandleDeltaB - extra;
                    rect.Width = hei;
                    rect.Height = hei;
                    break;

                case ResizeDirections.Bottom:
                    rect.X = (m_BoundRect.Left + m_BoundRect.Right) / 2 - wid / 2;
                    rect.Y = m_BoundRect.Bottom + HandleDeltaB - extra;
                    rect.Width = wid;
                    rect.Height = hei;
                    break;

                case ResizeDirections.BottomLeft:
                    rect.X = m_BoundRect.Left - hei - extra;
                    rect.Y = m_BoundRect.Bottom + HandleDeltaB - extra;
                    rect.Width = hei;
                    rect.Height = hei;
                    break;

                case ResizeDirections.Left:
                    rect.X = m_BoundRect.Left - hei + extra;
                    rect.Y = (m_BoundRect.Top + m_BoundRect.Bottom) / 2 - hei2 / 2;
                    rect.Width = hei;
                    rect.Height = hei2;
                    break;

                case ResizeDirections.TopLeft:
                    rect.X = m_BoundRect.Left - hei + extra;
                    rect.Y = m_BoundRect.Top - hei + extra;
                    rect.Width = hei;
                    rect.Height = hei;
                    break;

                // An unknown direction yields an empty rectangle far off screen, which contains no
                // point.
                default: // mark as invalid rectangle
                    rect.X = -32768;
                    rect.Y = -32768;
                    rect.Width = 0;
                    rect.Height = 0;
                    break;
            }
            return;
        }

        //----------------------------------------------------------------
        // Service functions
        private void ResizeByHandle(Graphics hDC, Int32 x, Int32 y)
        {
            DrawTool(hDC, false, false);

            // resize rectangle according to handle
            Int32 left, top, right, bottom;
            Rectangle handleRect;
            Rectangle rect = BoundRect;

            left = rect.Left;
            right = rect.Right;
            top = rect.Top;
            bottom = BoundRect.Bottom;

            switch (m_resizeType)
            {
                case ResizeDirections.Top:
                    top = Math.Max(y, m_LimitRect.Top);
                    break;

                case ResizeDirections.TopRight:
                    top = Math.Max(y, m_LimitRect.Top);
                    right = Math.Min(x, m_LimitRect.Right);
                    break;

                case ResizeDirections.Right:
                    right = Math.Min(x, m_LimitRect.Right);
                    break;

                case ResizeDirections.BottomRight:
                    bottom = Math.Min(y, m_LimitRect.Bottom);
                    right = Math.Min(x, m_LimitRect.Right);
                    break;

                case ResizeDirections.Bottom:
                    bottom = Math.Min(y, m_LimitRect.Bottom);
                    break;

                case ResizeDirections.BottomLeft:
                    bottom = Math.Min(y, m_LimitRect.Bottom);
                    left = Math.Max(x, m_LimitRect.Left);
                    break;

                case ResizeDirections.Left:
                    left = Math.Max(x, m_LimitRect.Left);
                    break;

                case ResizeDirections.TopLeft:
                    top = Math.Max(y, m_LimitRect.Top);
                    left = Math.Max(x, m_LimitRect.Left);
                    break;

                default:
                    break;
            }
            handleRect = new Rectangle(left, top,
                right - left, bottom - top);
            // The box counts as oversized only when it equals the limit rectangle exactly.
            m_Oversized = (handleRect == m_LimitRect);
            SetBoundRect(handleRect);

            DrawTool(hDC, true, false);
        }

        /// <summary>
        /// Erase followed by a dynamic draw leaves the frame freshly on screen, whatever its state
        /// before.
        /// </summary>
        private void BoxToolRedraw(Graphics hDC)
        {
            // clean up old box & its handles
            DrawTool(hDC, false, false);

            // pure draw box & handles
            DrawTool(hDC, true, false);
        }

        // set cursor to indicate box moving on screen
        private void SetMovingCursor()
        {
            SetCursor(Cursors.Hand);
        }

        // Are points (x,y) in proximity to any box body area? 
        private bool InMovingProximity(Int32 x, Int32 y)
        {
            if (m_Oversized)
                return false;
            
            Rectangle rect = m_BoundRect;
            // marginal width equals to twice the handle extend
            Int32 mar = 2 * HandleWid;
            rect.Inflate(-mar, -mar);
            return (rect.Contains(x, y));
        }

        // remember distance between point (x,y) and bounding rect top-left corner
        // points on a bounding rect boundaries are considered inside
        private void SetDragPoint(Int32 x, Int32 y)
        {
            // Stores the offset of the press from the box's top-left corner so MoveTool keeps that
            // point under the mouse.
            m_DragPoint.X = x - BoundRect.Left;
            m_DragPoint.Y = y - BoundRect.Top;
        }

        // reset drag point and temporary rectangle
        private void ResetDragPoint()
        {
            m_DragPoint.X = m_DragPoint.Y = Int32.MinValue;
        }

        // if box rect was small or divergent with limit rect:
        // make it entire
        // else :
        // "to select all image area with box " in terms of user,
        // index to limit rect into temporary variable
        // and return to the caller - Rect to select.
        private bool SelectAllOrUndo(out Rectangle NewRect)
        {
            if (IsRectangleTooSmall(m_UndoRect))
            {
                // first time
                m_UndoRect = m_BoundRect;
                if (m_BoundRect.Left != m_LimitRect.Left ||
                    m_BoundRect.Right != m_LimitRect.Right ||
                    m_BoundRect.Top != m_LimitRect.Top ||
                    m_BoundRect.Bottom != m_LimitRect.Bottom)
                {
                    NewRect = m_LimitRect;
                    return true;
                }
                else
                {
                    NewRect = m_UndoRect;
                    return false;
                }
            }
            else
            {
                if (m_BoundRect.Left != m_LimitRect.Left ||
                    m_BoundRect.Right != m_LimitRect.Right ||
                    m_BoundRect.Top != m_LimitRect.Top ||
                    m_BoundRect.Bottom != m_LimitRect.Bottom)
                {
                    m_UndoRect = m_BoundRect;
                    NewRect = m_LimitRect;
                }
                else
                {
                    NewRect = m_UndoRect;
                }
                return true;
            }
        }

        // set undo rectangle in invalid state
        private void ResetUndoRect()
        {
            // X and Y -1 with zero size make IsRectangleTooSmall true, which SelectAllOrUndo reads
            // as nothing saved.
            m_UndoRect.X = m_UndoRect.Y = -1;
            m_UndoRect.Height = m_UndoRect.Width = 0;
        }

        // Set the box rectangle from two opposite corner points
        public void SetBoxRect(PointF pt1, PointF pt2)
        {
            Int32 left, top, wid, hei;
            if (pt1.X < pt2.X)
            {
                left = (int)pt1.X;
                wid = (int)pt2.X - left;
            }
            else
            {
                left = (int)pt2.X;
                wid = (int)pt1.X - left;
            }

            if (pt1.Y < pt2.Y)
            {
                top = (int)pt1.Y;
                hei = (int)pt2.Y - top;
            }
            else
            {
                top = (int)pt2.Y;
                hei = (int)pt1.Y - top;
            }
            m_BoundRect.X = left;
            m_BoundRect.Y = top;
            m_BoundRect.Width = wid;
            m_BoundRect.Height = hei;
        }

        #region --  internals
        // Draw rectangle inside the client area 
        private void UpdateBoxRect(Int32 x, Int32 y)
        {
            Int32 left, right, top, bottom;
            Rectangle rect = BoundRect;
            left = rect.Left;
            right = rect.Right;
            top = rect.Top;
            bottom = rect.Bottom;

            // Centred mode mirrors the mouse about the pivot; e.g. pivot (100, 100) and mouse
            // (130, 80) give left 70, right 130, top 80, bottom 120.
            if (IsCentered())  // symmetry relative pivot point
            {
                // start with small box being centered in pivot point
                // and roaming the mouse over client area
                if (x > m_PivotPoint.X)
                {
                    left = 2 * m_PivotPoint.X - x;
                    right = x;
                }
                else
                {
                    left = x;
                    right = 2 * m_PivotPoint.X - x;
                }

                if (y > m_PivotPoint.Y)
                {
                    top = 2 * m_PivotPoint.Y - y;
                    bottom = y;
                }
                else
                {
                    top = y;
                    bottom = 2 * m_PivotPoint.Y - y;
                }
                // The values built above go on to the clamp and the write to m_BoundRect.
            }
            else
            {
                // Normal mode spans pivot to mouse in whichever direction the mouse went; e.g.
                // pivot (100, 100) and mouse (60, 150) give left 60, right 100, top 100, bottom
                // 150.
                if (y <= m_PivotPoint.Y)
                {
                    top = y;
                    bottom = m_PivotPoint.Y;
                }
                else
                {
                    top = m_PivotPoint.Y;
                    bottom = y;
                }

                if (x <= m_PivotPoint.X)
                {
                    left = x;
                    right = m_PivotPoint.X;
                }
                else
                {
                    left = m_PivotPoint.X;
                    right = x;
                }
            }
            // min-max box against limitation rectangle
            left = Math.Max(left, m_LimitRect.Left);
            right = Math.Min(right, m_LimitRect.Right);
            top = Math.Max(top, m_LimitRect.Top);
            bottom = Math.Min(bottom, m_LimitRect.Bottom);

            m_BoundRect.X = left;
            m_BoundRect.Y = top;
            m_BoundRect.Width = right - left;
            m_BoundRect.Height = bottom - top;
            m_Oversized = (m_BoundRect.Left <= m_LimitRect.Left &&
                m_BoundRect.Right >= m_LimitRect.Right &&
                m_BoundRect.Top <= m_LimitRect.Top &&
                m_BoundRect.Bottom >= m_LimitRect.Bottom);
        }

        // Is the box resizable?
        private bool IsResizable()
        {
            // These predicates read feature bits from SelectBoxParams; each one turns on its
            // behaviour when its bit is set.
            return ((Params.BoxFeatures & SelectBoxFeatures.Resizable) != 0);
        }

        // Is the box centered with symbol? 
        private bool IsCentered()
        {
            return ((Params.BoxFeatures & SelectBoxFeatures.CenteredWithMark)
                    != 0);
        }

        // Does the box draw tick marks on its sides? 
        private bool DrawTickMarks()
        {
            return ((Params.BoxFeatures & SelectBoxFeatures.TickMarks) != 0);
        }
        // Does the box draw pixel grid? 
        private bool DrawGrid()
        {
            return ((Params.BoxFeatures & SelectBoxFeatures.PointGrid) != 0);
        }
        // Is the box allowed to be moved? 
        private bool IsMovable()
        {
            return ((Params.BoxFeatures & SelectBoxFeatures.Movable) != 0);
        }

        private bool IsOversized()
        {
            return m_Oversized;
        }
        // Highlight bounding area with gray transp. - selection mode 
        private bool IsHilitedSelection()
        {
            return ((Params.BoxFeatures & SelectBoxFeatures.HiliteSelection)
                    != 0);
        }
        // The box is used for zooming only - ignore handles and move posibility
        private bool IsZoomBox()
        {
            // When set, RedrawTool clips the box into the client area instead of clipping the
            // drawing.
            return ((Params.BoxFeatures & SelectBoxFeatures.ZoomBox) != 0);
        }
        #endregion

        #region -- drawing - colors

        /// <summary>
        /// Colour for the pens DrawTool creates; DrawTool compares it with the last pen colour to
        /// decide whether new pens are needed.
        /// </summary>
        public Color GetCurrPenColor()
        {
             return Params.ToolColor;
        }

        // complemental color:
        public Color GetCurrXORPenColor()
        {
            return Params.ComplemToolColor;
        }
        #endregion

        // mouse button up, time to apply - clean up, notify observer if needed
        public bool FinishOnMouseButtonUp(Graphics hDC, Int32 x, Int32 y, bool bDblClick)
        {
            DrawTool(hDC, false, false);

            bool res = false;

            // A double-click returns false and so skips the redraw request; the full-view request
            // takes its place.
            if (bDblClick)
            {
                State = TOOL_STATES.UPDATED;
                m_pObserver.OnEvent(ObservEventIDs.FULL_VIEW_REQUEST, null);
            }
            else if (IsLocationModified())
            {
                // wait till user clicks "Accept" button
                res = true;
            }
            else // nothing changed visually
            {
                State = TOOL_STATES.UPDATED;
                if (!(IsZoomBox() && IsRectangleTooSmall()))
                {
                    m_pObserver.OnFinished((uint)Type);
                }
                res = true;
            }
            RestoreCursor();
            if (res)
            {
                m_pObserver.OnEvent(ObservEventIDs.REDRAW_SCREEN_REQUEST, null);
            }
            return res;
        }

        public bool IsLocationModified()
        {
            return m_bLocatModified;
        }

        public void SetLocationModifiedOff()
        {
            m_bLocatModified = false;
        }

        // Clean up & redraw
        public void RedrawToolDynamic(Graphics hDC)
        {
            DrawTool(hDC, true, false);
        }

        /// <summary>
        /// When parameters change while the tool is idle, it moves into BoxSelectState so the
        /// existing box can be worked on at once.
        /// </summary>
        public override void OnToolUpdate()
        {
            if (m_pToolState != null && m_pToolState.IsStartState())
                m_pToolState = new BoxSelectState(this);
        }

        private bool CheckResetModified()
        {
            return m_pToolParams.CheckResetModified();
        }

        // Draw selection rectangle and handles on the screen
        private void DrawTool(Graphics grf, bool bShow, bool bStatic)
        {
            // Empty boxes are never drawn; the second test lets a call through only when it
            // changes the visible state, so a show while shown or an erase while hidden does
            // nothing.
            if (m_BoundRect.Width <= 0 || m_BoundRect.Height <= 0)
                return;
            if (!(bShow && !m_BoxDrawn || !bShow && m_BoxDrawn))
                return;

            Color penCol = GetCurrPenColor();
            Color hiliteCol = m_pObserver.GetBackgrColor();
            Int16 wid = 1;
            Color col = penCol;

            if (bStatic) // tool is static on the screen
            {
                // New pens are made only when the parameters report a change, or the colour or
                // width differs from those saved, so repeated redraws reuse the same pens.
                if (CheckResetModified() || m_LastPenColor != col || wid != m_BoxPenWid)
                {
                    if ((Params.BoxFeatures & SelectBoxFeatures.Handles) == SelectBoxFeatures.Handles)
                    {
                        // hack to make white border box
                        m_HandleHei = 5;
                    }
                    else
                    {
                        m_HandleHei = 1;
                    }    
                    // create pens
                    m_BoxPen = new Pen(col, (float)wid);
                    m_HandlePen = new Pen(col, (float)HandleThick);

                    //  save for next use
                    m_LastPenColor = col;
                    m_BoxPenWid = wid;
                }
                Region clientRgn = null;

                // use also int. clipping region to avoid the pen drawing outside of client area
                if (m_DoClipRect)
                {
                    clientRgn = new Region(
                        new Rectangle(m_LimitRect.Left, m_LimitRect.Top,
                            m_LimitRect.Width + 1, m_LimitRect.Height + 1));
                    grf.Clip = clientRgn;
                }

                // use gray translucent
                if (IsHilitedSelection())
                {
                    Color hilite = Color.FromArgb(128, 192, 192, 192);
                    Brush hilitebr = new SolidBrush(hilite);
                    using (GraphicsPath gpath = new GraphicsPath())
                    {
                        Int32 left, right, top, bottom;
                        left = m_LimitRect.Left;
                        right = left + m_LimitRect.Width;
                        top = m_LimitRect.Top;
                        bottom = top + m_LimitRect.Height;
                        Point[] polygon = 
                        {
                            new Point(left, top),
                            new Point(left, bottom),
                            new Point(right, bottom),
                            new Point(right, top)        
                        };
                        gpath.AddPolygon(polygon);
                        left = m_BoundRect.Left;
                        right = left + m_BoundRect.Width;
                        top = m_BoundRect.Top;
                        bottom = top + m_BoundRect.Height;
                        Point[] polygon2 = 
                        {
                            new Point(left, top),
                            new Point(left, bottom),
                            new Point(right, bottom),
                            new Point(right, top)        
                        };
                        gpath.AddPolygon(polygon2);
                        grf.FillPath(hilitebr, gpath);
                    }
                }

                else if (m_ShowHandles &&
                    (Params.BoxFeatures & SelectBoxFeatures.Handles) ==
                    SelectBoxFeatures.Handles)
                {
                    // Handles are drawn or cleared only when their flag disagrees with bShow, and
                    // drawn only on boxes wider and taller than 5 pixels; the loop draws all eight
                    // in enum order.
                    if (bShow && !m_HandlesDrawn || !bShow && m_HandlesDrawn)
                    {
                        if (!bShow || (m_BoundRect.Width > 5 && m_BoundRect.Height > 5))
                        {
                            for (Int32 ii = 0; ii < (int)ResizeDirections.Left; ii++)
                            {
                                Rectangle rect;
                                ResizeDirections directn = (ResizeDirections)(ii + 1);
                                GetHandleRect(directn, out rect);
                                grf.DrawRectangle(m_HandlePen, rect.Left, rect.Top, rect.Width, rect.Height);
                            }
                            m_HandlesDrawn = !m_HandlesDrawn;
                        }
                    }
                }
                // The frame flag flips before drawing because the reversible frame toggles every
                // time: drawn over itself, it erases.
                m_BoxDrawn = !m_BoxDrawn;

                // draw selection rectangle
                Point btmLeft = m_pObserver.ClientToScreen(
                    new Point(m_BoundRect.X - 1, m_BoundRect.Y - 1));
                Rectangle extRect = new Rectangle(btmLeft,
                    new Size(m_BoundRect.Width + 2, m_BoundRect.Height + 2));
                // control toggles the rect
                ControlPaint.DrawReversibleFrame(extRect, hiliteCol,
                    FrameStyle.Dashed);

                if (clientRgn != null)
                {
                    clientRgn.Dispose();
                }
            }
            else // pure draw
            {
                // Dynamic mode flips the flag and toggles the frame exactly as static mode does,
                // so a frame drawn in one mode can be erased in the other.
                m_BoxDrawn = !m_BoxDrawn;

                // draw selection rectangle
                Point btmLeft = m_pObserver.ClientToScreen(
                    new Point(m_BoundRect.X - 1, m_BoundRect.Y - 1));
                Rectangle extRect = new Rectangle(btmLeft,
                    new Size(m_BoundRect.Width + 2, m_BoundRect.Height + 2));
                    // control toggles the rect
                ControlPaint.DrawReversibleFrame(extRect, hiliteCol,
                    FrameStyle.Dashed);
            }
        }
        #endregion

    }
}
