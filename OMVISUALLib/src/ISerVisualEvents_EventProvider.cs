using System;

namespace OMVISUALLib
{
	internal sealed partial class ISerVisualEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink still registered and releases the connection point; run by Dispose
		/// and, if Dispose was not called, by the finalizer.
		/// </summary>
		private void ReleaseConnection()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint != null)
				{
					foreach (ISerVisualEvents_SinkHelper sh in this.m_aEventSinkHelpers)
					{
						this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
					this.m_ConnectionPoint = null;
					this.m_aEventSinkHelpers = null;
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		~ISerVisualEvents_EventProvider()
		{
			this.ReleaseConnection();
		}
	}
}
