/*
 * Carries everything needed to show a message box (owner form, text, buttons, icon and default
 * button) from the sender to the handler that displays it. The values are fixed at construction
 * and exposed read-only.
 */
using System;
using System.Windows.Forms;

namespace BackgroundWinNS
{
	public class CSendMessageBoxEventArgs : System.EventArgs 
	{
		//Data
		Form m_Owner; 
		/// <summary>
		/// Replaced by the constructor, so a null Message passed in stays null.
		/// </summary>
		string m_Message = string.Empty;
		MessageBoxButtons m_Buttons;
		MessageBoxIcon m_Icon;
		MessageBoxDefaultButton m_DefaultButton;

		public CSendMessageBoxEventArgs(Form Owner
									   ,string Message
									   ,MessageBoxButtons Buttons
									   ,MessageBoxIcon Icon
									   ,MessageBoxDefaultButton DefaultButton)
		{
			m_Owner = Owner;
			m_Message = Message;
			m_Buttons = Buttons;
			m_Icon = Icon;
			m_DefaultButton = DefaultButton;
		}

		public Form Owner 
		{
			get 
			{
				return m_Owner;
			}
		}
		
		public string Message 
		{
			get 
			{
				return m_Message;
			}
		}

		public MessageBoxButtons Buttons
		{
			get 
			{
				return m_Buttons;
			}
		}

		public MessageBoxIcon Icon
		{
			get 
			{
				return m_Icon;
			}
		}

		public MessageBoxDefaultButton DefaultButton
		{
			get 
			{
				return m_DefaultButton;
			}
		}
	}
}
