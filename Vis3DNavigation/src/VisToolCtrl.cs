using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vis3DNavigation
{
    /// <summary>
    /// Base class of visual tools.
    /// </summary>
    public abstract class VisToolCtrl
    {
        /// <summary>
        /// A referring to the relevant VisViewport object.
        /// </summary>
        protected IViewportObserver m_pObserver;
        /// <summary>
        /// The visual presentation in associated with the tool.
        /// </summary>
        protected VisToolBase m_pVisTool;
        /// <summary>
        /// Arbitrary parameters which are associated with the visual presentation of the tool.
        /// </summary>
        protected VisToolParams m_pParams;
        /// <summary>
        /// Boudning rectangle of the tool.
        /// </summary>
        protected Rectangle m_BoundRect;
        /// <summary>
        /// Whether the tool should be re-created at next update.
        /// </summary>
        private bool m_bReset;
        /// <summary>
        /// Whether the tool should be updated at next update.
        /// </summary>
        private bool m_bUpdate;

        /// <summary>
        /// Whether the tool should be re-created at next update, *ONLY* if the tool is active.
        /// </summary>
        private bool m_bUpdateOnlyActive;

        /// <summary>
        /// Whether the tool should be updated or rendered at the update.
        /// </summary>
        private bool m_bEnabled;

        /// <summary>
        /// Initializes an instance of VisToolCtrl.
        /// </summary>
        /// <param name="pObserver">An instance of IViewportObserver instance.</param>
        public VisToolCtrl(IViewportObserver pObserver)
        {
            m_pObserver = pObserver;
        }

        /// <summary>
        /// Returns class of the tool.
        /// </summary>
        public abstract ToolClasses ToolClass { get; }

        /// <summary>
        /// Destroys associated instance of VisTool class.
        /// </summary>
        public abstract void ReleaseTool();

        /// <summary>
        /// Creates the associated instance of VisTool class.
        /// </summary>
        /// <param name="bForceToDraw">True to render the tool immediately; False to render it during successive update.</param>
        public abstract void CreateVisTool(bool bForceToDraw);

        /// <summary>
        /// Updates relevant visual presentation for next redraw.
        /// </summary>
        /// <param name="limitArea">Area, in which to-be-rendered primitives appears.</param>
        /// <param name="bForceToRedraw">Whether to redraws the tool with new objects on next redraw.</param>
        public abstract void UpdateTool(Rectangle limitArea, bool bForceToRedraw);

        /// <summary>
        /// Clears the visual presentation from the Graphics object.
        /// </summary>
        /// <param name="hDC">Graphics object from which the visual presentation should be removed.</param>
        /// <returns>Returns True if old visual presentation exits.</returns>
        public virtual bool EraseTool(Graphics hDC)
        {
            // Disabling first means a later RenderTool returns Rejected until SetUpdateRequest or
            // SetActivateRequest enables the tool again.
            m_bEnabled = false;
            if (m_pVisTool != null)
            {
                // Erase old tool.
                m_pVisTool.Remove(hDC);
                // Dropping the instance means the next ActivateTool or mouse-down builds a fresh
                // one through CreateVisTool.
                m_pVisTool = null;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes this tool from the visual tool list.
        /// </summary>
        /// <returns>True if the tool has been removed; otherwise False.</returns>
        public virtual bool RemoveTool()
        {
            // Unlike EraseTool, nothing is drawn or removed from a Graphics here; only the
            // reference and the enabled flag change.
            m_bEnabled = false;
            if (m_pVisTool != null)
            {
                // Remove this tool.
                m_pVisTool = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Activates this tool.
        /// </summary>
        public virtual void ActivateTool()
        {
            // Create the visual presentation, if not yet exits.
            if (m_pVisTool == null)
                CreateVisTool(false);
            // Set state to initial one.
            m_pVisTool.State = TOOL_STATES.INITIAL;
        }


        /// <summary>
        /// Makes this tool hide.
        /// </summary>
        public void HideTool()
        {
            // m_pParams is read without a null check, so a subclass must assign it in its
            // constructor before HideTool is called.
            m_pParams.ResetToInitialState();
            if (m_pVisTool != null)
            {
                // The instance is kept but marked REMOVED, so the next activation reuses it
                // instead of creating a new one.
                m_pVisTool.ResetToInitialState();
                m_pVisTool.State = TOOL_STATES.REMOVED;
            }
        }

        /// <summary>
        /// Updates relevant visual presentation for next redraw, and then redraw this tool if need.
        /// </summary>
        /// <param name="hDC">Associated Graphics object for drawing tools.</param>
        /// <param name="limitArea">Area, in which to-be-rendered primitives appears.</param>
        /// <param name="bUpdateView">Whether to synchronize the visual presentation with the viewport (world parameters) or the viewport to it.</param>
        /// <returns>Returns result of update operation.</returns>
        public virtual VisToolCtrl.UpdateResult RenderTool(Graphics hDC, Rectangle limitArea, bool bUpdateView)
        {
            // A disabled tool is neither updated nor drawn; callers must enable it through
            // SetUpdateRequest or SetActivateRequest first.
            if (!m_bEnabled) return VisToolCtrl.UpdateResult.Rejected;

            // Both request flags are copied and cleared before any work, so each request is used
            // by exactly one render pass.
            bool bModified = m_bUpdate;
            bool bReset = m_bReset;
            m_bUpdate = m_bReset = false;

            // A modified flag on the visual instance also forces an update, even without a pending
            // request.
            if (m_pVisTool != null)
                bModified |= m_pVisTool.IsModified;

            // Draw this tool, if need.
            if (bModified || bUpdateView)
            {
                // Update this tool, if need.
                UpdateTool(limitArea, !bReset);
                // Reset modified flag of the relevant VisTool.
                if (m_pVisTool != null)
                    m_pVisTool.IsModified = false;
            }
            // Succeeded is returned even when nothing was drawn, for example when the tool lies
            // outside limitArea.
            VisToolCtrl.UpdateResult result = VisToolCtrl.UpdateResult.Succeeded;
            if (m_pVisTool != null)
            {
                m_pVisTool.OnClean();
                if(!m_pVisTool.IsOutOfArea(limitArea))
                {
                    // Only when the tool crosses the border and the view itself is updating does
                    // the caller get NeedsBackgroundUpdate.
                    if (m_pVisTool.DoesIntersectBorder(limitArea))
                    {
                        if (bUpdateView)
                            result = VisToolCtrl.UpdateResult.NeedsBackgroundUpdate;
                    }
                    // OnRedraw may change IsModified, so the flag is saved and restored to keep
                    // the redraw from hiding a real change.
                    bool bModif = m_pVisTool.IsModified;
                    m_pVisTool.OnRedraw(hDC, limitArea);
                    m_pVisTool.IsModified = bModif;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes this tool to send update-request.
        /// </summary>
        public void SetUpdateRequest()
        {
            // Enabling comes before setting m_bUpdate, so the next RenderTool will not reject the
            // request.
            m_bEnabled = true;
            if (m_pVisTool != null)
                m_pVisTool.OnToolUpdate();

            m_bUpdate = true;
        }

        /// <summary>
        /// Makes this tool to send activation-request.
        /// </summary>
        /// <returns>Returns False if the visual presentation already exists; otherwise True.</returns>
        public bool SetActivateRequest()
        {
            m_bEnabled = true;

            // An existing instance keeps its state; only a missing one gets the update and reset
            // requests.
            if (m_pVisTool != null)
                return false;

            m_bUpdate = true;
            // Together with m_bUpdate this makes RenderTool call UpdateTool with bForceToRedraw
            // false, as for a new tool.
            m_bReset = true;

            return true;
        }

        /// <summary>
        /// Action to response on mouse-down event.
        /// </summary>
        /// <param name="hDC">Graphics object for update visual objects.</param>
        /// <param name="XPos">X-position of mouse-down event.</param>
        /// <param name="YPos">Y-position of mouse-down event.</param>
        /// <param name="bDblClick">Whether this event is caused by double-click.</param>
        /// <returns>Returns True if this tool has changed; otherwise False.</returns>
        public bool OnMouseButtonDown(Graphics hDC, int XPos, int YPos, bool bDblClick)
        {
            bool bRet;

            if (m_pVisTool == null)
                CreateVisTool(false);

            if (m_pVisTool != null)
            {
                // The reset request makes the next render rebuild the tool from the click instead
                // of redrawing old geometry.
                SetResetRequest();

                bRet = m_pVisTool.OnMouseButtonDown(hDC, XPos, YPos, bDblClick);

                // Change state.
                m_pVisTool.State = TOOL_STATES.UPDATED;
            }
            else
                bRet = false;

            return bRet;
        }

        /// <summary>
        /// Action to response on mouse-move event.
        /// </summary>
        /// <param name="hDC">Graphics object for update visual objects.</param>
        /// <param name="XPos">X-position of mouse-move event.</param>
        /// <param name="YPos">Y-position of mouse-move event.</param>
        /// <returns>Returns True if this tool has changed; otherwise False.</returns>
        public bool OnMouseMove(Graphics hDC, int XPos, int YPos)
        {
            bool bRet;

            if (m_pVisTool != null)
                bRet = m_pVisTool.OnMouseMove(hDC, XPos, YPos);
            else
                bRet = false;

            return bRet;
        }

        /// <summary>
        /// Action to response on mouse-button-up event.
        /// </summary>
        /// <param name="hDC">Graphics object for update visual objects.</param>
        /// <param name="XPos">X-position of mouse-up event.</param>
        /// <param name="YPos">Y-position of mouse-up event.</param>
        /// <returns>Returns True if this tool has changed; otherwise False.</returns>
        public virtual bool OnMouseButtonUp(Graphics hDC, int XPos, int YPos)
        {
            bool bRet=false;

            if (m_pVisTool != null)
            {
                // The observer is told only when the tool reports a change; the tool ID sent is
                // always zero.
                bRet = m_pVisTool.OnMouseButtonUp(hDC, XPos, YPos);
                if (bRet)
                {
                    SToolInfo info = new SToolInfo();
                    info.ToolType = m_pVisTool.Type;
                    info.ToolID = 0;
                    info.ToolState = m_pVisTool.State;
                    m_pObserver.OnEvent(ObservEventIDs.UPDATE_SELECTED_TOOL_STATE, info);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Turns activeness of this tool ON or OFF.
        /// </summary>
        /// <param name="bOn">Decides whether the tool should active or not.</param>
        public void SetActive(bool bOn)
        {
            if (m_pVisTool != null)
                m_pVisTool.IsActive = bOn;
        }

        /// <summary>
        /// Checks the tool is active or not.
        /// </summary>
        /// <returns>Returns True if active; False if inactive.</returns>
        public bool IsToolActive()
        {
            // A tool that has not been created counts as inactive.
            return (m_pVisTool == null) ? false : m_pVisTool.IsActive;
        }

        /// <summary>
        /// Calculates whether the input-point lies in proximity of this tool.
        /// </summary>
        /// <param name="x">X-position of input-point.</param>
        /// <param name="y">Y-position of input-point.</param>
        /// <returns>Returns whether the point lies in proxmity of the tool.</returns>
        public int InProximity(int x, int y)
        {
            // Zero is returned when there is no visual instance.
            if (m_pVisTool == null)
                return 0;
            return m_pVisTool.InProximity(x, y);
        }

        /// <summary>
        /// Returns whether the tool is redrwaing.
        /// </summary>
        /// <returns>Returns True if redrawing now.</returns>
        public bool IsRedrawing()
        {
            if (m_pVisTool == null)
                return false;
            return m_pVisTool.IsRedrawing();
        }

        /// <summary>
        /// Returns current state ID of this tool.
        /// </summary>
        /// <returns>Returns the state of the tool, or UNAVAILABLE if not created.</returns>
        private TOOL_STATES GetToolStateID()
        {
            if (m_pVisTool == null)
                return TOOL_STATES.UNAVAILABLE;
            return m_pVisTool.State;
        }

        /// <summary>
        /// Returns tool color which was set by the user.
        /// </summary>
        public Color GetToolColor()
        {
            return m_pParams.ToolColor;
        }

        /// <summary>
        /// Returns pen-type by the user.
        /// </summary>
        /// <returns>Returns the type of the pen by the user.</returns>
        private System.Drawing.Drawing2D.PenType GetPenType()
        {
            return m_pParams.PenType;
        }

        /// <summary>
        /// Returns pen-wdith by the user.
        /// </summary>
        /// <returns>Returns the width of the pen by the user.</returns>
        public float GetPenWidth()
        {
            return m_pParams.PenWidth;
        }

        /// <summary>
        /// Sends the reset-request.
        /// </summary>
        private void SetResetRequest()
        {
            // Consumed and cleared by the next RenderTool.
            m_bReset = true;
        }

        /// <summary>
        /// Result value of updation.
        /// </summary>
        public enum UpdateResult
        {
            /// <summary>Failed because the tool is not initialized.</summary>
            Rejected = -1,
            /// <summary>Update has been done, but it still needs redrawing.</summary>
            Succeeded = 0,
            /// <summary>Update has been done, and this tool needs background redraw.</summary>
            NeedsBackgroundUpdate = 1,
        }
        
        /// <summary>
        /// Sets color of visual presentation corresponding to this tool.
        /// </summary>
        /// <param name="penColor">Color of drawing.</param>
        /// <param name="XORColor">Color of eraseing.</param>
        public virtual void SetToolColors(Color penColor, Color XORColor)
        {
            m_pParams.SetToolColors(penColor, XORColor);
        }

        /// <summary>
        /// Sets pen type of the primitives.
        /// </summary>
        /// <param name="penType">Type of the pen.</param>
        public virtual void SetPenType(System.Drawing.Drawing2D.PenType penType)
        {
            m_pParams.PenType = penType;
        }

        /// <summary>
        /// Sets pen width of the primitives.
        /// </summary>
        /// <param name="width">Width of the pen.</param>
        public virtual void SetPenWidth(float width)
        {
            m_pParams.PenWidth = width;
        }
    }
}
