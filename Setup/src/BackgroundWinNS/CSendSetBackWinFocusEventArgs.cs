/*
 * Event arguments with no data; raising the event is the signal.
 */
using System;

namespace BackgroundWinNS
{
	public class CSendSetBackWinFocusEventArgs : System.EventArgs 
	{
		public CSendSetBackWinFocusEventArgs()
		{
		}
	}
}
