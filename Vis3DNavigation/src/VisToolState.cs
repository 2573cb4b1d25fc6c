/*
 * Abstract base for the states of a tool's mouse-driven state machine: subclasses handle mouse and
 * redraw events, while this base keeps the linked tool, forwards Remove, OnClean and ChangeState
 * to it (doing nothing if it is null), and tracks whether the left button is down.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Vis3DNavigation
{
	public abstract class VisToolState
	{
		public VisToolState(VisToolBase toolBase)
		{
			m_pTool = toolBase;
		}

		/// <summary>
		/// The new state shares the source's tool, but its button-down mark starts false.
		/// </summary>
		public VisToolState(VisToolState srcState)
		{
			m_pTool = srcState.m_pTool;
		}
	
		// state machine functions
		public abstract bool OnMouseButtonDown(Graphics hDC, int XPos, int YPos, bool bDblClick);
		public abstract bool OnMouseMove(Graphics hDC, int XPos, int YPos);
		public abstract bool OnMouseButtonUp(Graphics hDC, int x, int y);
		public abstract void OnRedraw(Graphics hDC, Rectangle clientRect);
		public abstract bool IsRedrawing();

		public virtual void Remove(Graphics hDC)
		{
			if (m_pTool != null)
			{
				m_pTool.Remove(hDC);
			}
		}

		public virtual void OnClean()
		{
			if (m_pTool != null)
			{
				m_pTool.OnClean();
			}
		}

		// attributes
		public VisToolBase LinkedTool   // property
        {
            get { return m_pTool; }
        }

        public virtual bool IsStartState() { return false; }

        public virtual void ChangeState(VisToolState pNewState)
        {
            if (m_pTool != null)
            {
                m_pTool.ChangeState(pNewState);
            }
        }

		public void MarkButtonDown() { m_bButtonDown = true; }
		public bool IsButtonDown() { return m_bButtonDown; }
		/// <summary>
		/// Returns the mark it clears, so a button-up handler can tell whether this state saw the
		/// press.
		/// </summary>
		public bool ResetButtonDownMark() { bool bDown = m_bButtonDown; m_bButtonDown = false; return bDown; }

		private VisToolBase m_pTool = null;
		private bool m_bButtonDown = false;      // "left" button pressed state

	}	// endclass VisToolState
}
