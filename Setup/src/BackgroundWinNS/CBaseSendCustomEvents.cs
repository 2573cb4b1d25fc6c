/*
 * Base class that lets subclasses raise a cursor-change event and a message-box request through
 * protected helpers. Handlers are kept in private delegate fields through custom add and remove
 * accessors.
 */
using System.Windows.Forms;

namespace BackgroundWinNS
{
	/// <summary>
	/// Summary description for CBaseSendCustomEvents.
	/// </summary>
	public class CBaseSendCustomEvents
	{
		//Custom Event Handler, Send New Cursor
		private SendSetCursorEventHandler m_OnSetCursorEvent = null;
		public event SendSetCursorEventHandler OnSetCursorEvent
		{
			add
			{
				m_OnSetCursorEvent += value;
			}
			remove
			{
				m_OnSetCursorEvent -= value;
			}
		}

		//Custom Event Handler, Send SafeMessageBox
		private SendSafeMessageBoxEventHandler m_OnSafeMessageBoxEvent = null;
		public event SendSafeMessageBoxEventHandler OnSafeMessageBoxEvent
		{
			add
			{
				m_OnSafeMessageBoxEvent += value;
			}
			remove
			{
				m_OnSafeMessageBoxEvent -= value;
			}
		}

		protected void SendSetCursorEvent(CSendSetCursorEventArgs e)
		{
			// With no handler attached, the event is simply not raised.
			if (m_OnSetCursorEvent != null)
				m_OnSetCursorEvent(this, e);
		}

		/// <summary>
		/// With no handler the result is DialogResult.None; with several handlers the last one's
		/// result is returned.
		/// </summary>
		protected DialogResult SendSafeMessageBoxEvent(CSendMessageBoxEventArgs e)
		{
			DialogResult dlgResult = DialogResult.None;

			if (m_OnSafeMessageBoxEvent != null)
				dlgResult = m_OnSafeMessageBoxEvent(this, e);

			return dlgResult;
		}
	}
}
