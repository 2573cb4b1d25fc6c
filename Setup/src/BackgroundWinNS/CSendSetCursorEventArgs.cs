/*
 * Carries one cursor, fixed at construction, from an event's sender to its handlers.
 */
using System;
using System.Windows.Forms;

namespace BackgroundWinNS
{
	public class CSendSetCursorEventArgs : System.EventArgs 
	{
		//Data
		Cursor m_SetCursor = null;

		public CSendSetCursorEventArgs (Cursor SetCursor)
		{
			m_SetCursor = SetCursor;
		}

		public Cursor SetCursor 
		{
			get 
			{
				return m_SetCursor;
			}
		}
	}
}
