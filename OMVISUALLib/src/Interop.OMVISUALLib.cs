/*
 * Connects COM connection-point events from a visualization object to .NET delegates.
 * ISerVisualEvents_EventProvider wraps the source object's IConnectionPointContainer. The first
 * handler added looks up the connection point in Init. Each add creates a new
 * ISerVisualEvents_SinkHelper, advises it to that point and keeps it in a list with its cookie. A
 * remove finds the first sink holding an equal delegate for that event and unadvises it by cookie;
 * once the last sink is gone it releases the connection point, so the next add starts again with
 * Init. The enums and ISerVisCallBack declare option values and a callback interface used
 * alongside it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OMVISUALLib
{
	/// <summary>
	/// COM event sink that forwards each ISerVisualEvents callback to at most one delegate. The
	/// provider creates one instance per handler added and sets just one of the five delegate
	/// fields. The other callbacks still reach this sink but are dropped by their null checks.
	/// ClassInterfaceType.None exposes only the implemented interface to COM.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class ISerVisualEvents_SinkHelper : ISerVisualEvents
	{
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise. The provider passes it back to Unadvise to
		/// detach this sink. It stays 0 until the add accessor assigns it.
		/// </summary>
		public int m_dwCookie;

		public ISerVisualEvents_OnProgressChangeEventHandler m_OnProgressChangeDelegate;

		public ISerVisualEvents_OnPointPickEventHandler m_OnPointPickDelegate;

		public ISerVisualEvents_OnRightButtonClickEventHandler m_OnRightButtonClickDelegate;

		public ISerVisualEvents_OnCursorStateChangeEventHandler m_OnCursorStateChangeDelegate;

		public ISerVisualEvents_OnCameraViewChangeEventHandler m_OnCameraViewChangeDelegate;

		/// <summary>
		/// Each callback tests only its own field, so a sink registered for another event ignores
		/// this call.
		/// </summary>
		public void OnProgressChange(int a)
		{
			if (m_OnProgressChangeDelegate != null)
			{
				m_OnProgressChangeDelegate(a);
			}
		}

		/// <summary>
		/// Passes the four values through unchanged and in the order received.
		/// </summary>
		public void OnPointPick(int a, double b, double c, double d)
		{
			if (m_OnPointPickDelegate != null)
			{
				m_OnPointPickDelegate(a, b, c, d);
			}
		}

		public void OnRightButtonClick()
		{
			if (m_OnRightButtonClickDelegate != null)
			{
				m_OnRightButtonClickDelegate();
			}
		}

		public void OnCursorStateChange(int a)
		{
			if (m_OnCursorStateChangeDelegate != null)
			{
				m_OnCursorStateChangeDelegate(a);
			}
		}

		public void OnCameraViewChange(SV_CameraViewChangeEvents a)
		{
			if (m_OnCameraViewChangeDelegate != null)
			{
				m_OnCameraViewChangeDelegate(a);
			}
		}

		/// <summary>
		/// Internal, so only this assembly creates sinks. The resets match the field defaults and
		/// leave every delegate null until the provider assigns one.
		/// </summary>
		internal ISerVisualEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnProgressChangeDelegate = null;
			m_OnPointPickDelegate = null;
			m_OnRightButtonClickDelegate = null;
			m_OnCursorStateChangeDelegate = null;
			m_OnCameraViewChangeDelegate = null;
		}
	}
	internal sealed partial class ISerVisualEvents_EventProvider : ISerVisualEvents_Event, IDisposable
	{
		/// <summary>
		/// Sinks currently advised, in the order they were added. It is null before Init and again
		/// after the last one is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Null also marks the provider as uninitialised; every add accessor checks it before
		/// calling Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint conn = null;
			// Interface ID passed to FindConnectionPoint to pick the event interface's connection
			// point on the container.
			Guid iIDSource = new Guid(new byte[]
			{
				48,
				243,
				146,
				1,
				54,
				54,
				215,
				66,
				149,
				78,
				28,
				163,
				26,
				136,
				185,
				207
			});
			this.m_ConnectionPointContainer.FindConnectionPoint(ref iIDSource, out conn);
			this.m_ConnectionPoint = (conn as System.Runtime.InteropServices.ComTypes.IConnectionPoint);
			// Starts an empty sink list together with the newly found connection point.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event ISerVisualEvents_OnProgressChangeEventHandler OnProgressChange
		{
		add
		{
			// Locks on the provider itself, so adds and removes for all five events run one at a
			// time and the lazy Init cannot run twice at once.
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISerVisualEvents_SinkHelper sh = new ISerVisualEvents_SinkHelper();
				int cookie = 0;
				// Advise runs before the delegate is stored and the sink is listed. If it throws,
				// the sink is never listed and finally still releases the lock.
				this.m_ConnectionPoint.Advise(sh, out cookie);
				sh.m_dwCookie = cookie;
				sh.m_OnProgressChangeDelegate = value;
				this.m_aEventSinkHelpers.Add(sh);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		remove
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// A remove before any add, or after the last sink was released, finds a null list
				// and does nothing.
				if (this.m_aEventSinkHelpers != null)
				{
					int ctr = this.m_aEventSinkHelpers.Count;
					int tcp = 0;
					// Only the first matching sink is removed, so a handler added twice needs two
					// removes.
					while (tcp < ctr)
					{
						ISerVisualEvents_SinkHelper sh = (ISerVisualEvents_SinkHelper)this.m_aEventSinkHelpers[tcp];
						// Delegate Equals compares target and method, so a new delegate for the
						// same method on the same object matches one added earlier.
						if (sh.m_OnProgressChangeDelegate != null && sh.m_OnProgressChangeDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(tcp);
							this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
							// ctr holds the count from before RemoveAt, so ctr <= 1 means the list
							// is now empty. For example, with one sink ctr is 1; after removal the
							// point is released and both fields are reset, so the next add calls
							// Init again.
							if (ctr <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							break;
						}
						else
						{
							tcp++;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Same add and remove scheme as OnProgressChange; the handler is kept in
		/// m_OnPointPickDelegate.
		/// </summary>
		public event ISerVisualEvents_OnPointPickEventHandler OnPointPick
		{
		add
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISerVisualEvents_SinkHelper sh = new ISerVisualEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sh, out cookie);
				sh.m_dwCookie = cookie;
				sh.m_OnPointPickDelegate = value;
				this.m_aEventSinkHelpers.Add(sh);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		remove
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int ctr = this.m_aEventSinkHelpers.Count;
					int tcp = 0;
					while (tcp < ctr)
					{
						ISerVisualEvents_SinkHelper sh = (ISerVisualEvents_SinkHelper)this.m_aEventSinkHelpers[tcp];
						if (sh.m_OnPointPickDelegate != null && sh.m_OnPointPickDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(tcp);
							this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
							if (ctr <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							break;
						}
						else
						{
							tcp++;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Same scheme; the handler is kept in m_OnRightButtonClickDelegate.
		/// </summary>
		public event ISerVisualEvents_OnRightButtonClickEventHandler OnRightButtonClick
		{
		add
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISerVisualEvents_SinkHelper sh = new ISerVisualEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sh, out cookie);
				sh.m_dwCookie = cookie;
				sh.m_OnRightButtonClickDelegate = value;
				this.m_aEventSinkHelpers.Add(sh);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		remove
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int ctr = this.m_aEventSinkHelpers.Count;
					int tcp = 0;
					while (tcp < ctr)
					{
						ISerVisualEvents_SinkHelper sh = (ISerVisualEvents_SinkHelper)this.m_aEventSinkHelpers[tcp];
						if (sh.m_OnRightButtonClickDelegate != null && sh.m_OnRightButtonClickDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(tcp);
							this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
							if (ctr <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							break;
						}
						else
						{
							tcp++;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Same scheme; the handler is kept in m_OnCursorStateChangeDelegate.
		/// </summary>
		public event ISerVisualEvents_OnCursorStateChangeEventHandler OnCursorStateChange
		{
		add
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISerVisualEvents_SinkHelper sh = new ISerVisualEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sh, out cookie);
				sh.m_dwCookie = cookie;
				sh.m_OnCursorStateChangeDelegate = value;
				this.m_aEventSinkHelpers.Add(sh);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		remove
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int ctr = this.m_aEventSinkHelpers.Count;
					int tcp = 0;
					while (tcp < ctr)
					{
						ISerVisualEvents_SinkHelper sh = (ISerVisualEvents_SinkHelper)this.m_aEventSinkHelpers[tcp];
						if (sh.m_OnCursorStateChangeDelegate != null && sh.m_OnCursorStateChangeDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(tcp);
							this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
							if (ctr <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							break;
						}
						else
						{
							tcp++;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// Same scheme; the handler is kept in m_OnCameraViewChangeDelegate.
		/// </summary>
		public event ISerVisualEvents_OnCameraViewChangeEventHandler OnCameraViewChange
		{
		add
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISerVisualEvents_SinkHelper sh = new ISerVisualEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sh, out cookie);
				sh.m_dwCookie = cookie;
				sh.m_OnCameraViewChangeDelegate = value;
				this.m_aEventSinkHelpers.Add(sh);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		remove
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int ctr = this.m_aEventSinkHelpers.Count;
					int tcp = 0;
					while (tcp < ctr)
					{
						ISerVisualEvents_SinkHelper sh = (ISerVisualEvents_SinkHelper)this.m_aEventSinkHelpers[tcp];
						if (sh.m_OnCameraViewChangeDelegate != null && sh.m_OnCameraViewChangeDelegate.Equals(value))
						{
							this.m_aEventSinkHelpers.RemoveAt(tcp);
							this.m_ConnectionPoint.Unadvise(sh.m_dwCookie);
							if (ctr <= 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
							break;
						}
						else
						{
							tcp++;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		}

		/// <summary>
		/// The cast throws InvalidCastException if source lacks IConnectionPointContainer. No
		/// connection point is looked up until the first handler is added.
		/// </summary>
		public ISerVisualEvents_EventProvider(object source)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)source;
		}

		/// <summary>
		/// Runs ReleaseConnection, then tells the GC not to call a finalizer for this instance.
		/// </summary>
		public void Dispose()
		{
			this.ReleaseConnection();
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Values 0 to 4 are mutually exclusive modes. The two masks sit above them and can be OR'd in,
	/// e.g. Autoscaling_ZToX | NumericScalingModeMask gives 0x102.
	/// </summary>
	public enum AutoscalingOptions
	{
		Autoscaling_Off,
		Autoscaling_YToX,
		Autoscaling_ZToX,
		Autoscaling_YToMaxXZ,
		Autoscaling_ZToMaxXY,
		NumericScalingModeMask = 0x100,
		MinMaxCoordRangeEnabledMask = 0x200
	}
	public enum Blanking_Options
	{
		Blanking_Off,
		Blanking_BelowMinimum,
		Blanking_AboveMaximum
	}
	public enum CallBackEventIDs
	{
		/// <summary>
		/// Distinct powers of two (1, 2, 4, 8, 16), so IDs can be combined as a bit set.
		/// Event_PointPicked takes 2 by following 1.
		/// </summary>
		Event_Progress = 1,
		Event_PointPicked,
		Event_CameraViewChanged = 4,
		Event_MouseClickForwarded = 8,
		Event_CursorStateChanged = 16,
		/// <summary>
		/// 16777215 is 0xFFFFFF, which sets the low 24 bits and so covers every flag above.
		/// </summary>
		Event_All = 16777215,
		/// <summary>
		/// Aliases with the same values as the Event_ names, so either spelling compares equal.
		/// </summary>
		PointPick = Event_PointPicked,
		CameraViewChange = Event_CameraViewChanged,
		MouseRightClick = Event_MouseClickForwarded,
		CursorStateChange = Event_CursorStateChanged
	}
	public enum ColorSchemeScaleTypes
	{
		ColorSchemeScale_Linear,
		ColorSchemeScale_Logarithmic
	}
	public enum ColorSchemes
	{
		ColorScheme_Default,
		ColorScheme_GrayScale,
		ColorScheme_Rainbow,
		ColorScheme_Omnic,
		ColorScheme_BlueToRed,
		ColorScheme_Green,
		ColorScheme_RedGradient,
		/// <summary>
		/// No names are defined for values 7 to 9.
		/// </summary>
		ColorScheme_Custom = 10,
		/// <summary>
		/// The custom palette, one colour per category.
		/// </summary>
		CustomCategoricalColorScheme = ColorScheme_Custom
	}
	public enum CoordinateAxes
	{
		CoordAxis_X,
		CoordAxis_Y,
		CoordAxis_Z,
		/// <summary>
		/// Aliases for the three axis values 0, 1 and 2.
		/// </summary>
		XAxisCoordinate = CoordAxis_X,
		YAxisCoordinate = CoordAxis_Y,
		ZAxisCoordinate = CoordAxis_Z
	}
	public enum CursorOptions
	{
		/// <summary>
		/// Numbering starts at 1 and skips 2, so 0 and 2 have no name here.
		/// </summary>
		Cursor_BoxCrosshair = 1,
		Cursor_ExtendedCrosshair = 3,
		Cursor_RectangFrame_XY = 4,
		Cursor_RectangFrame_XZ = 5,
		Cursor_RectangFrame_YZ = 6,
		CircleWithSpotCursor = 7
	}
	public enum DisplayCopyTypes
	{
		CopyAsBitmap = 1,
		CopyAsMetafile = 2,
		/// <summary>
		/// Alias of CopyAsBitmap; both are 1.
		/// </summary>
		BitmapCopyType = CopyAsBitmap
	}
	public enum DrawInWinDC_Options
	{
		DrawInWinDC_Off,
		DrawInWinDC_WhenLostFocus,
		DrawInWinDC_WhenMotionless
	}
	/// <summary>
	/// Bit flags that can be OR'd together; GraphStyle_Clean is 0, meaning no flag is set. Bit 0x1
	/// has no name.
	/// </summary>
	public enum GraphStyles
	{
		GraphStyle_Clean = 0,
		GraphStyle_ShowWarped = 2,
		GraphStyle_SolidSurface = 4,
		GraphStyle_WireFrame = 8,
		GraphStyle_Smooth = 0x10,
		GraphStyle_Contour = 0x20,
		GraphStyle_GouraudShading = 0x40,
		GraphStyle_Triangulate = 0x80,
		GraphStyle_ProfileContour = 0x100,
		Style2DPointField = 0x200,
		StyleNoSetCenterAsOrigin = 0x400
	}
	/// <summary>
	/// IUnknown-based COM interface imported by GUID. Its one method takes an event ID by value and
	/// an int by reference.
	/// </summary>
	[ComImport, Guid("139B3A0A-EDA0-4727-A92B-A70DCB42DDE8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISerVisCallBack
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnEvent([In] int eventId, [In] ref int param);
	}
}
