/*
 * Holds a sortable list of installers and relays progress-bar, cursor and focus notifications to a
 * background window. FinalConstruction must run first: it stores the window and subscribes the
 * window's status-bar, cursor and focus handlers to the six events. Derived collections then raise
 * those events through the protected Send methods, which do nothing while no handler is attached.
 * GetFormattedSPBUpdateStr also depends on FinalConstruction, because it reads the
 * pending-installer total from the stored window.
 */
namespace InstallersNS
{
	using System;
	using System.Windows.Forms;
	using System.Threading;
	using System.Security.Permissions;
	using System.Collections;
	using LocalStrNS;
	using AppExceptionsNS;
	using GlobalConstantsNS;
	using StatusProgressBarNS;
	using BackgroundWinNS;

	//-------------------------------------------------------------------------
	// CLASS: CBaseInstallersCollection
	//-------------------------------------------------------------------------
	public class CBaseInstallersCollection : CollectionBase
	{
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<  XML LOG CONSTANTS    >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		protected const string	XMLTAG_COLLECTION = "COLLECTION";
		protected const string	XMLATTRIB_NAME    = "NAME";

		/// <summary>
		/// Declared as an instance field rather than a const, so a derived collection can change it
		/// for each instance.
		/// </summary>
		protected int			DEF_COMPLETE_DELAY = 1000;
		
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<    PRIVATE DATA        >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		private CBackgroundWin										m_BackWin;
		/// <summary>
		/// Backing delegates for the custom events below; each stays null until a handler is added.
		/// </summary>
		private StatusProgressBarResetEventHandler					m_ResetProgressStatusBarHandler;
		private StatusProgressBarSetupEventHandler					m_SetupProgressStatusBarHandler;
		private StatusProgressBarPerformStepEventHandler			m_PerformStepProgressStatusBarHandler;
		private StatusProgressBarResetReadyEventHandler				m_ResetReadyProgressStatusBarHandler;
		private SendSetCursorEventHandler							m_SetCursorHandler;
		private SendSetBackWinFocusEventHandler						m_SetBackWinFocusHandler;


		//-----------------------------------------------------------------
		// FUNCTION: CBaseInstallersCollection
		//-----------------------------------------------------------------
		public CBaseInstallersCollection()
		{
		}


		//-----------------------------------------------------------------
		// FUNCTION: Sort
		//-----------------------------------------------------------------
		public void Sort()
		{
			// The order comes from each element's IComparable, so every element must implement it.
			// For CPatchInstaller, that means UIProductName followed by UpdatedVersion, compared
			// without regard to case.
			InnerList.Sort();
		}


		//-----------------------------------------------------------------
		// FUNCTION: FinalConstruction
		//-----------------------------------------------------------------
		public void FinalConstruction( CBackgroundWin BackWin )
		{
			// Set our data member
			m_BackWin = BackWin;

			// Create the delegates then attach them to the UI handlers
			OnResetProgressStatusBarEvent		+= new StatusProgressBarResetEventHandler		( BackWindow.StatusProgressBar.OnStatusProgressBarResetEventHandler );
			OnSetupProgressStatusBarEvent		+= new StatusProgressBarSetupEventHandler		( BackWindow.StatusProgressBar.OnStatusProgressBarSetupEventHandler );
			OnPerformStepProgressStatusBarEvent	+= new StatusProgressBarPerformStepEventHandler	( BackWindow.StatusProgressBar.OnStatusProgressBarPerformStepEventHandler);
			OnResetReadyProgressStatusBarEvent	+= new StatusProgressBarResetReadyEventHandler	( BackWindow.StatusProgressBar.OnProgressStatusBarResetReadyEventHandler );
			// Cursor and focus requests go to the window itself rather than its status bar.
			// Calling FinalConstruction again adds every handler a second time, so each event
			// would then reach the window twice.
			OnSetCursorEvent					+= new SendSetCursorEventHandler				( BackWindow.OnSetCursorEvent );
			OnSetBackWinFocusEvent				+= new SendSetBackWinFocusEventHandler			( BackWindow.OnSetBackWinFocusEvent );
		}


		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<    PRIVATE METHODS     >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		protected string GetFormattedSPBUpdateStr(	string BaseStr, 
													string CurrProdName, 
													int CurrIdx )
		{
			// Builds a progress line from the base text, product name and position. For example,
			// "Installing", "Foo", index 2 and 5 pending give "Installing" + colon text + "  Foo
			// (2 " + of-text + " 5)", with the colon and "of" taken from localized resources.
			System.Text.StringBuilder ResStr = new System.Text.StringBuilder( BaseStr );
	
			ResStr.Append( CLocalStr.GetRCStr("CGLOBALCONSTS_COLON") );
			ResStr.Append( " " );
			ResStr.Append( " " );
			ResStr.Append( CurrProdName );
			ResStr.Append( " " );
			ResStr.Append( " (" );
			// Both numbers are formatted with the current thread's culture, so digit shapes follow
			// the user's locale.
			ResStr.Append( CurrIdx.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) );
			ResStr.Append( " " );
			ResStr.Append( CLocalStr.GetRCStr("CBASEINSTALLERSCOLLECTION_OF"));
			ResStr.Append( " " );
			// The total comes from the background window, so this throws if FinalConstruction has
			// not yet supplied one.
			ResStr.Append( BackWindow.TotalPendingInstallers.ToString(System.Threading.Thread.CurrentThread.CurrentCulture) );
			ResStr.Append( ")" );

			return ResStr.ToString();
		}


		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<  PROPERTY METHODS     >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		protected CBackgroundWin BackWindow
		{
			// Returns null until FinalConstruction has been called.
			get 
			{
				return m_BackWin;
			}
		}

							  


		
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		// <<<  STATUS BAR DELGATES  / EVENTS >>>
		// <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
		public event StatusProgressBarResetEventHandler OnResetProgressStatusBarEvent 
		{
			// Synchronized on an instance accessor locks this collection object. As a result,
			// every add and remove across all six events is serialized against the others.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_ResetProgressStatusBarHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_ResetProgressStatusBarHandler -= value;
			}
		}

		/// <summary>
		/// Same locked add/remove pattern, backing the setup notification.
		/// </summary>
		public event StatusProgressBarSetupEventHandler OnSetupProgressStatusBarEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_SetupProgressStatusBarHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_SetupProgressStatusBarHandler -= value;
			}
		}

		/// <summary>
		/// Same pattern, backing the step notification that advances the bar.
		/// </summary>
		public event StatusProgressBarPerformStepEventHandler OnPerformStepProgressStatusBarEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_PerformStepProgressStatusBarHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_PerformStepProgressStatusBarHandler -= value;
			}
		}

		/// <summary>
		/// Same pattern, backing the reset-ready notification.
		/// </summary>
		public event StatusProgressBarResetReadyEventHandler OnResetReadyProgressStatusBarEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_ResetReadyProgressStatusBarHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_ResetReadyProgressStatusBarHandler -= value;
			}
		}

		/// <summary>
		/// Same pattern; FinalConstruction attaches the window's cursor handler here.
		/// </summary>
		public event SendSetCursorEventHandler	OnSetCursorEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_SetCursorHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_SetCursorHandler -= value;
			}
		}

		/// <summary>
		/// Same pattern; FinalConstruction attaches the window's focus handler here.
		/// </summary>
		public event SendSetBackWinFocusEventHandler	OnSetBackWinFocusEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_SetBackWinFocusHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_SetBackWinFocusHandler -= value;
			}
		}

		/// <summary>
		/// Handlers run synchronously on the caller's thread, with this collection as the sender.
		/// If no handler is attached, the call does nothing.
		/// </summary>
		protected void SendStatusProgressBarResetEvent(CStatusProgressBarResetEventArgs e)
		{
			if(m_ResetProgressStatusBarHandler != null) 
				m_ResetProgressStatusBarHandler(this, e);
		}

		/// <summary>
		/// Passes the setup arguments to the status bar when a handler is attached.
		/// </summary>
		protected void SendStatusProgressBarSetupEvent(CStatusProgressBarSetupEventArgs e)
		{
			if(m_SetupProgressStatusBarHandler != null) 
				m_SetupProgressStatusBarHandler(this, e);
		}

		/// <summary>
		/// Each call advances the bar by one step as defined by the arguments, so callers raise it
		/// once per completed unit.
		/// </summary>
		protected void SendStatusProgressBarPerformStepEvent(CStatusProgressBarPerformStepEventArgs e)
		{
			if(m_PerformStepProgressStatusBarHandler != null) 
				m_PerformStepProgressStatusBarHandler(this, e);
		}

		/// <summary>
		/// Raises the reset-ready notification, which returns the bar to its idle state through the
		/// attached handler.
		/// </summary>
		protected void SendStatusProgressBarResetReadyEvent(CStatusProgressBarResetReadyEventArgs e)
		{
			if(m_ResetReadyProgressStatusBarHandler != null) 
				m_ResetReadyProgressStatusBarHandler(this, e);
		}

		/// <summary>
		/// The cursor change is done by the window's handler; without FinalConstruction, the
		/// request is silently dropped.
		/// </summary>
		protected void SendSetCursorEvent(CSendSetCursorEventArgs e)
		{
			if(m_SetCursorHandler != null) 
				m_SetCursorHandler(this, e);
		}

		/// <summary>
		/// Asks the background window to take focus; as with the other events, nothing happens when
		/// no handler is attached.
		/// </summary>
		protected void SendSetBackWinFocusEvent(CSendSetBackWinFocusEventArgs e)
		{
			if(m_SetBackWinFocusHandler != null) 
				m_SetBackWinFocusHandler(this, e);
		}

	} // classCBaseInstallersCollection  
}	// namespace
