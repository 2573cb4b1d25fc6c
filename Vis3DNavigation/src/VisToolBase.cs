/*
 * Forms the common base of interactive viewport tools: each tool holds a parameter object, an
 * observer for the viewport, and a current state object to which mouse, redraw, remove and clean
 * events are forwarded. Behaviour changes by passing another state to ChangeState, and while no
 * state is set every event handler does nothing and returns false. The tool's screen bounds live
 * in m_BoundRect, which is kept normalized. Any real change to the bounds marks the shared
 * parameter object as modified, which callers see through IsModified.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace Vis3DNavigation
{
    public abstract class VisToolBase : Vis3DNavigation.IToolObserver
    {
        #region Constructors and class members
        /// <summary>
        /// Stores both references as given; the state stays null until ChangeState is called, so
        /// events arriving before that are ignored.
        /// </summary>
        public VisToolBase(IViewportObserver observer, VisToolParams paramHolder)
        {
            m_pObserver = observer;
            m_pToolParams = paramHolder;
        }

    // Main member attributes
    protected VisToolState      m_pToolState;
    protected VisToolParams     m_pToolParams;
    protected IViewportObserver m_pObserver;

    protected TOOL_STATES       m_ToolStateId;
    protected bool              m_IsActive;

    protected System.Drawing.Rectangle m_BoundRect = new System.Drawing.Rectangle();
        #endregion

        #region Access methods
        public TOOL_STATES State { get { return m_ToolStateId; } set { m_ToolStateId = value; } }
        public ToolTypes Type { get { return m_pToolParams.ToolType; } }
        public bool IsActive { get { return m_IsActive; } set { m_IsActive = value; } }
        /// <summary>
        /// Both directions go through the parameter object, so the tool and its params share one
        /// modified flag.
        /// </summary>
        public bool IsModified { get { return m_pToolParams.IsModified; } set { m_pToolParams.SetModified(value); } }
        public VisToolParams ToolParams { get { return m_pToolParams; } }
        #endregion

        /// <summary>
        /// Works on a copy of BoundRect, because Rectangle is a value type, so inflating it leaves
        /// the stored bounds alone. Inflating by one pixel on each side makes rectangles that
        /// merely touch the bound count as inside; for example, bound X 10..20 becomes 9..21, so a
        /// rect with Left 21 is not out of area but one with Left 22 is.
        /// </summary>
        public virtual bool IsOutOfArea(System.Drawing.Rectangle rect)
        {
            System.Drawing.Rectangle bound = BoundRect;
            bound.Inflate(1, 1);

            return (bound.Right < rect.Left || rect.Right < bound.Left
              || bound.Bottom < rect.Top || rect.Bottom < bound.Top);
        }

        /// <summary>
        /// Asks the observer for a full screen redraw, passing no event data.
        /// </summary>
        private void RedrawDisplay() { m_pObserver.OnEvent(ObservEventIDs.REDRAW_SCREEN_REQUEST, null); }

        #region Main functionality
        /// <summary>
        /// Replaces the state without notifying the old one; all later events go to the new state.
        /// </summary>
        public virtual void ChangeState(VisToolState pNewState) { m_pToolState = pNewState; }

        /// <summary>
        /// Reversed corners are swapped first, so (30,5,10,15) yields X=10, Y=5, Width=20,
        /// Height=10. The rectangle and the modified flag change only when some edge actually
        /// differs from the stored one.
        /// </summary>
        protected void SetBoundRect(int xLeft, int yTop, int xRight, int yBottom)
        {
            bool changed = false;
            if (xLeft > xRight)
            {
                int helper = xLeft;
                xLeft = xRight;
                xRight = helper;
            }

            if (m_BoundRect.Left != xLeft || m_BoundRect.Right != xRight)
            {
                changed = true;
            }

            if (yTop > yBottom)
            {
                int helper = yTop;
                yTop = yBottom;
                yBottom = helper;
            }

            if (m_BoundRect.Top != yTop || m_BoundRect.Bottom != yBottom)
            {
                changed = true;
            }

            if (changed)
            {
                m_BoundRect.X = xLeft;
                m_BoundRect.Y = yTop;
                m_BoundRect.Width = xRight - xLeft;
                m_BoundRect.Height = yBottom - yTop;

                SetModifiedOn();
            }
        }

        protected void SetBoundRect(System.Drawing.Rectangle rect)
        {
            SetBoundRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /**
         * Checks if any side of the given rectangle area lies within the span
         * of the tool's bound rect.
         */
        public bool DoesIntersectBorder(System.Drawing.Rectangle testArea)
        {
            // Each clause tests one edge of testArea against the bound's span on its own axis:
            // left edge in [Left, Right), right edge in (Left, Right], top in [Top, Bottom),
            // bottom in (Top, Bottom]. For example, bound X 0..10 and testArea Left 5 gives true
            // whatever the vertical positions are.
            return    !(m_BoundRect.Left > testArea.Left || testArea.Left >= m_BoundRect.Right)
                   || !(m_BoundRect.Left >= testArea.Right || testArea.Right > m_BoundRect.Right)
                   || !(m_BoundRect.Top  > testArea.Top || testArea.Top >= m_BoundRect.Bottom)
                   || !(m_BoundRect.Top >= testArea.Bottom || testArea.Bottom > m_BoundRect.Bottom);
        }

        public System.Drawing.Rectangle BoundRect { get { return m_BoundRect; } }
        public IViewportObserver GetMainObserver() { return m_pObserver; }
        #endregion

        /// <summary>
        /// Inclusive on all four edges, so points lying on Right or Bottom count as inside.
        /// </summary>
        protected bool IsInsideBoundRect(int x, int y)
        {
            return (m_BoundRect.Left <= x && x <= m_BoundRect.Right
                    && m_BoundRect.Top <= y && y <= m_BoundRect.Bottom);
        }

        public void SetModifiedOn() { m_pToolParams.SetModifiedOn(); }
        public void RestoreCursor() { m_pObserver.RestoreCursor(); }
        public void SetCursor( System.Windows.Forms.Cursor cursor ) { m_pObserver.SetCursor(cursor); }

        #region Event Handlers
        /// <summary>
        /// With no state set, nothing is being redrawn.
        /// </summary>
        public bool IsRedrawing() { return (m_pToolState != null) ? m_pToolState.IsRedrawing() : false; }

        public void OnRedraw( System.Drawing.Graphics hDC, System.Drawing.Rectangle clientRect)
        {
            if (m_pToolState != null)
            {
                m_pToolState.OnRedraw(hDC, clientRect);
            }
        }

        public bool OnMouseButtonDown(System.Drawing.Graphics hDC, int x, int y, bool bDblClick)
        {
            return (m_pToolState != null) ? m_pToolState.OnMouseButtonDown( hDC, x, y, bDblClick) : false;
        }

        public bool OnMouseMove(System.Drawing.Graphics hDC, int x, int y)
        {
            return (m_pToolState != null) ? m_pToolState.OnMouseMove(hDC, x, y) : false;
        }

        public bool OnMouseButtonUp(System.Drawing.Graphics hDC, int x, int y)
        {
            return (m_pToolState != null) ? m_pToolState.OnMouseButtonUp(hDC, x, y) : false;
        }

        public virtual void Remove(System.Drawing.Graphics hDC)
        {
            if (m_pToolState != null) { m_pToolState.Remove(hDC); }
        }

        public virtual void OnClean() 
        {
            if( m_pToolState != null ) { m_pToolState.OnClean(); }
        }
        #endregion Event Handlers

        public abstract int InProximity(int x, int y);
        public abstract void ResetToInitialState();
        public abstract void OnToolUpdate();
    }
}
