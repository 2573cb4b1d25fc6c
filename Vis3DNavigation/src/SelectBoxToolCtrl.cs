using System;
using System.Drawing;

namespace Vis3DNavigation
{
    /// <summary>
    /// Tool class controlling a rectangular selection-box.
    /// </summary>
    public class SelectBoxToolCtrl : VisToolCtrl
    {
        /// <summary>
        /// Initializes an instance of SelectBoxToolCtrl.
        /// </summary>
        /// <param name="pObserver">An instance of IViewportObserver instance.</param>
        public SelectBoxToolCtrl(IViewportObserver pObserver)
            : base(pObserver)
        {
            // Params is cast to SelectBoxParams elsewhere, so this field must keep that type.
            m_pParams = new SelectBoxParams(ToolTypes.SelectRect);
        }

        /// <summary>
        /// Destroys associated instance of VisTool class.
        /// </summary>
        public override void ReleaseTool()
        {
            m_pVisTool = null;
        }

        /// <summary>
        /// Returns class of the tool.
        /// </summary>
        public override ToolClasses ToolClass
        {
            get { return ToolClasses.SelectionBox; }
        }

        /// <summary>
        /// Returns reference to tool parameters.
        /// </summary>
        public SelectBoxParams Params
        {
            get { return (SelectBoxParams)m_pParams; }
        }

        /// <summary>
        /// Gets the World-area specified by current image.
        /// </summary>
        /// <param name="XFrom">Address where the min X-coordinate of the area will be stored.</param>
        /// <param name="XTo">Address where the max X-coordinate of the area will be stored.</param>
        /// <param name="YFrom">Address where the min Y-coordinate of the area will be stored.</param>
        /// <param name="YTo">Address where the max Y-coordinate of the area will be stored.</param>
        /// <returns>Returns whether any bound are specified.</returns>
        public bool GetWorldRectArea(out double XFrom, out double XTo, out double YFrom, out double YTo)
        {
            if (m_pVisTool != null)
            {
                // The cast assumes m_pVisTool was made by CreateVisTool, which only ever builds a
                // SelectBoxTool.
                SelectBoxTool BoxTool = (SelectBoxTool)m_pVisTool;
                // After a mouse-down the stored world area is stale, so it is recomputed from the
                // display rectangle before reading.
                if (BoxTool.State == TOOL_STATES.UPDATED)
                    UpdateWorldParams(BoxTool);
                return BoxTool.Params.GetWorldRectArea(out XFrom, out XTo, out YFrom, out YTo);
            }
            // With no visual instance the area comes from the control's own params, which
            // CreateVisTool passes to each new tool.
            return Params.GetWorldRectArea(out XFrom, out XTo, out YFrom, out YTo);
        }

        /// <summary>
        /// Sets World-area specified by current image.
        /// </summary>
        /// <param name="XFrom">Min X-coordinate of the area will be stored.</param>
        /// <param name="XTo">Max X-coordinate of the area will be stored.</param>
        /// <param name="YFrom">Min Y-coordinate of the area will be stored.</param>
        /// <param name="YTo">Max Y-coordinate of the area will be stored.</param>
        public void SetWorldRectArea(double XFrom, double XTo, double YFrom, double YTo)
        {
            if (m_pVisTool != null)
            {
                SelectBoxTool BoxTool = (SelectBoxTool)m_pVisTool;
                // INITIAL keeps GetWorldRectArea from overwriting the new world area with the old
                // display rectangle.
                BoxTool.State = TOOL_STATES.INITIAL;
                BoxTool.Params.SetWorldRectArea(XFrom, XTo, YFrom, YTo);

                SetUpdateRequest();
            }
            else
                Params.SetWorldRectArea(XFrom, XTo, YFrom, YTo);
        }

        /// <summary>
        /// Gets the area (in the display coordinates) specified by current image.
        /// </summary>
        /// <returns>Returns The rectangular display-area specified by current image.</returns>
        public Rectangle GetSelectedRect()
        {
            // Throws if no visual instance exists; callers must make sure the tool was created.
            return m_pVisTool.BoundRect;
        }

        /// <summary>
        /// Let the tool be inactive, and renders it, so that the rectangular area disappears.
        /// </summary>
        public void RemoveSelectionAndInitialize()
        {
            SelectBoxParams Params = (SelectBoxParams)m_pParams;
            Params.ResetToInitialState();
            // The next mouse-down or update creates a new tool from the reset params.
            m_pVisTool = null;
        }

        /// <summary>
        /// Creates the associated instance of VisTool class.
        /// </summary>
        /// <param name="bForceToDraw">True to render the tool immediately; False to render it during successive update.</param>
        public override void CreateVisTool(bool bForceToDraw)
        {
            m_pVisTool = new SelectBoxTool(m_pObserver, m_pParams, bForceToDraw);
        }
        /// <summary>
        /// Computes World-parameters from the selected display area.
        /// </summary>
        /// <param name="BoxTool">An instance of SelectBoxTool class.</param>
        protected void UpdateWorldParams(SelectBoxTool BoxTool)
        {
            if (BoxTool.State == TOOL_STATES.UPDATED)
            {
                // Update World parameter within SelectionBox params.
                BoxTool.State = TOOL_STATES.INITIAL;
                SelectBoxTool Box = BoxTool;
                Boolean bModified = Box.IsModified;
                // Get selected area from the tool.
                Rectangle rectDispl = GetSelectedRect();
                // Convert Display-Coordinates to World-coordinates.
                double x1, x2, y1, y2;
                m_pObserver.ConvDispl2World(rectDispl.Left, rectDispl.Top, out x1, out y1);
                // Left/Top and Right/Bottom are converted separately, so if the viewport flips Y
                // the world "from" value can exceed the "to" value.
                m_pObserver.ConvDispl2World(rectDispl.Right, rectDispl.Bottom, out x2, out y2);

                // Save calculated rect area.
                BoxTool.Params.SetWorldRectArea(x1, x2, y1, y2);
                // Writing params may set IsModified; restoring it stops this sync from causing an
                // extra redraw.
                BoxTool.IsModified = bModified;
            }
        }

        /// <summary>
        /// Updates relevant visual presentation for next redraw.
        /// </summary>
        /// <param name="limitArea">Area, in which to-be-rendered primitives appears.</param>
        /// <param name="bForceToRedraw">Whether to redraws the tool with new objects on next redraw.</param>
        public override void UpdateTool(Rectangle limitArea, bool bForceToRedraw)
        {
            SelectBoxParams I = (SelectBoxParams)Params;

            if (m_pVisTool == null)
                CreateVisTool(bForceToRedraw);

            bool bModif=false;

            // Cast to a concrete tool class.
            SelectBoxTool BoxTool = (SelectBoxTool)m_pVisTool;

            // Update display parameters.
            {
                bModif = BoxTool.IsModified;

                double x1, x2, y1, y2;
                // The world area is converted back to display coordinates each time so the box
                // follows viewport pan and zoom.
                if (GetWorldRectArea(out x1, out x2, out y1, out y2))
                {
                    // Convert World-coordinates to Display-coordinates.
                    int xf, xt, yf, yt;
                    m_pObserver.ConvWorld2Displ(x1, y1, out xf, out yf);
                    m_pObserver.ConvWorld2Displ(x2, y2, out xt, out yt);
                    // Set specified parameters to the tool.
                    BoxTool.SetBoxRect(new PointF(xf, yf), new PointF(xt, yt));
                }
            }

            BoxTool.SetLimitRect(limitArea);
            
            // The saved flag is restored so this refresh does not itself count as a modification
            // on the next render.
            BoxTool.IsModified = bModif;
        }
    }
}
