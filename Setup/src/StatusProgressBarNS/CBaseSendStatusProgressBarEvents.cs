using System;

namespace StatusProgressBarNS
{
    #region Event Definitions
    /// <summary>
    /// StatusProgressBar Event Argument Definitions.  Derived from generic .Net Event class.
    /// </summary>
    /// 
    public class CStatusProgressBarResetEventArgs : EventArgs
	{
		/// <summary>
		/// Always true, and no constructor changes it, so a reset through these arguments always
		/// leaves the bar shown.
		/// </summary>
		private bool m_ProgBarVisible = true;
        public CStatusProgressBarResetEventArgs()
		{
			m_ProgBarVisible = true;
		}

		public bool ProgressBarIsVisible
		{
			get { return m_ProgBarVisible; }
		}

	} // CStatusProgressBarResetEventArgs

    /// <summary>
    /// StatusProgressBar Event used to set up and setup the progress bar control.
    /// Derived from generic .Net Event class.
    /// </summary>
    public class CStatusProgressBarSetupEventArgs : EventArgs
	{
		// hold the settings for the progress bar.
		private int m_Min;
		private int m_Max;
		private int m_Step;

		/// <summary>
		/// The values go straight to the ProgressBar Minimum, Maximum and Step with no checks here.
		/// </summary>
		public CStatusProgressBarSetupEventArgs(int Min, int Max, int Step )
		{
			m_Min = Min;
			m_Max = Max;
			m_Step = Step;
		}

		public int Min
		{
			get { return m_Min; }
		}

		public int Max
		{
			get { return m_Max; }
		}

		public int Step
		{
			get { return m_Step; }
		}
	}

    /// <summary>
    /// StatusProgressBar Event to increment the progress bar.
    /// Derived from generic .Net Event class.
    /// </summary>
    public class CStatusProgressBarPerformStepEventArgs : EventArgs
	{
		// String to be displayed in the status bar
		private string m_Message = String.Empty;

		public CStatusProgressBarPerformStepEventArgs(string Message)
		{
			// This text replaces panel 0 on every step.
			m_Message = Message;
		}

		public string Message
		{
			get { return m_Message; }
		}
    } // CStatusProgressBarPerformStepEventArgs

    /// <summary>
    /// Progress Status bar event used to send the information about the sizing of the
    /// statusbar and progress bar.
    /// </summary>
    public class CStatusProgressBarSetSizingEventArgs : EventArgs
    {
        public CStatusProgressBarSetSizingEventArgs()
        { 
        }
    } // CStatusProgressBarSetSizingEventArgs
    
    /// <summary>
    /// Progress Status bar event used to reset the statusbar and progress bar
    /// and show a ready message.
    /// </summary>
    public class CStatusProgressBarResetReadyEventArgs : EventArgs
    {
		// Message that we received from the Backwin.  Only valid when the Backwin is ready.
		private string m_Message = String.Empty;
	    /// <summary>
	    /// The ResetReady handler does not read this flag. It builds its own reset and text
	    /// arguments, both visible.
	    /// </summary>
	    private bool m_ProgBarVisible = true;

		public CStatusProgressBarResetReadyEventArgs(string Message)
		{
			m_Message = Message;
			m_ProgBarVisible = true;
		}

		public string Message
		{
			get { return m_Message; }
		}

		public bool ProgressBarIsVisible
		{
			get { return m_ProgBarVisible; }
		}

	}

    /// <summary>
    /// StatusProgressBar Event used to the text in status bar.
    /// Derived from generic .Net Event class.
    /// </summary>
    public class CStatusProgressBarSetTextEventArgs : EventArgs
	{
		// String to be displayed in the status bar
		private string m_Message = String.Empty;
		private bool m_ProgBarVisible = true;

		/// <summary>
		/// The one-argument form always keeps the bar visible.
		/// </summary>
		public CStatusProgressBarSetTextEventArgs(string Message)
		{
			m_Message = Message;
			m_ProgBarVisible = true;
		}

		/// <summary>
		/// The only argument type shown that can hide the bar, by passing false.
		/// </summary>
		public CStatusProgressBarSetTextEventArgs(string Message, bool ProgBarVisible)
		{
			m_Message = Message;
			m_ProgBarVisible = ProgBarVisible;
		}

		public string Message
		{
			get { return m_Message; }
		}

		public bool ProgressBarIsVisible
		{
			get { return m_ProgBarVisible; }
		}

    } // CStatusProgressBarSetTextEventArgs
    #endregion // Event Arguments   

    #region Event Callback Methods

    /// <summary>
    /// StatusProgressBar Event Handlers
    /// </summary>
    public delegate void StatusProgressBarResetEventHandler(Object sender, CStatusProgressBarResetEventArgs e);
    /// <summary>
    /// These delegate types are also what the bar's handlers use to Invoke themselves on the UI
    /// thread.
    /// </summary>
    public delegate void StatusProgressBarSetupEventHandler(Object sender, CStatusProgressBarSetupEventArgs e);
    public delegate void StatusProgressBarSetTextEventHandler(Object sender, CStatusProgressBarSetTextEventArgs e);
    public delegate void StatusProgressBarPerformStepEventHandler(Object sender, CStatusProgressBarPerformStepEventArgs e);
    public delegate void StatusProgressBarSetSizingEventHandler(Object sender, CStatusProgressBarSetSizingEventArgs e);
    public delegate void StatusProgressBarResetReadyEventHandler (Object sender, CStatusProgressBarResetReadyEventArgs e);
    #endregion // Event Delegates


    /// <summary>
    /// Class that controls the calling of the statusbar events.
    /// </summary>
    public class CBaseSendStatusProgressBarEvents
    {
        #region Event Callbacks
		/// <summary>
		/// Event Method callbacks, only values settings allowed.
		/// </summary>
        public event StatusProgressBarResetEventHandler OnResetProgressStatusBarEvent;
        /// <summary>
        /// Subscribers run on the thread that raises the event. CStatusProgressBar's handlers
        /// marshal to its UI thread themselves.
        /// </summary>
        public event StatusProgressBarSetupEventHandler OnSetupProgressStatusBarEvent;
        public event StatusProgressBarSetTextEventHandler OnSetTextProgressStatusBarEvent;
        public event StatusProgressBarPerformStepEventHandler OnPerformStepProgressStatusBarEvent;
        public event StatusProgressBarSetSizingEventHandler OnSetSizingProgressStatusBarEvent;
        public event StatusProgressBarResetReadyEventHandler OnResetReadyProgressStatusBarEvent;

        #endregion // Event Callbacks
        #region Event Triggering Methods
		/// <summary>
		/// Internal Methods to trigger the events
		/// </summary>
        protected void SendStatusProgressBarResetEvent(CStatusProgressBarResetEventArgs e)
        {
            // With no subscriber the event is dropped and nothing happens.
            if(OnResetProgressStatusBarEvent != null)
                OnResetProgressStatusBarEvent(this, e);

        } // SendStatusProgressBarResetEvent

        protected void SendStatusProgressBarSetupEvent(CStatusProgressBarSetupEventArgs e)
        {
            if(OnSetupProgressStatusBarEvent != null)
                OnSetupProgressStatusBarEvent(this, e);

        } // SendStatusProgressBarSetupEvent

        protected void SendStatusProgressBarSetTextEvent(CStatusProgressBarSetTextEventArgs e)
        {
            if(OnSetTextProgressStatusBarEvent != null)
                OnSetTextProgressStatusBarEvent(this, e);

        } // SendStatusProgressBarSetTextEvent

        protected void SendStatusProgressBarPerformStepEvent(CStatusProgressBarPerformStepEventArgs e)
        {
			if(OnPerformStepProgressStatusBarEvent != null)
                OnPerformStepProgressStatusBarEvent(this, e);

        } // SendStatusProgressBarPerformStepEvent

        /// <summary>
        /// Progress Status bar event to send the size info to the status bar.
        /// </summary>
        protected void SendStatusProgressBarSetSizingEvent(CStatusProgressBarSetSizingEventArgs e)
        {
            // Sizing carries no data. The bar recomputes its size from its container form.
            if(OnSetSizingProgressStatusBarEvent != null)
                OnSetSizingProgressStatusBarEvent(this, e);
        
        } // SendStatusProgressBarSetSizingEvent

        /// <summary>
        /// ProgressStatus event custom message used to send initializing events 
        /// to the status bar.
        /// </summary>
        protected void SendStatusProgressBarResetReadyEvent(CStatusProgressBarResetReadyEventArgs e)
        {
            // Subscribers get a reset followed by this message as the panel text.
            if(OnResetReadyProgressStatusBarEvent != null)
                OnResetReadyProgressStatusBarEvent(this, e);
        
        } // SendStatusProgressBarResetReadyEvent
        #endregion // Event Triggering Methods
    } // CBaseSendStatusProgressBarEvents

} // namespace StatusProgressBarNS
