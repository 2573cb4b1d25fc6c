using System;
using System.Windows.Forms;
using System.Drawing;

namespace StatusProgressBarNS
{
	/// <summary>
	/// Status bar that hosts a progress bar in its second panel.
	/// </summary>
	/// 
	/// This custom class was created to overcome limitations in standard windows
	/// progress bar.  Two main limitations is the disappearing progress bar and 
	/// the font size.  There is no way to change the font.  
	/// Fix the progress bar -> Encapsulate the progress bar in a status bar.
	/// You can change the height, and width and the font for both the progress bar and the 
	/// status bar.
	/// This custom class defines a class that contains both a status bar and a progress bar.
	/// 
	/// The functionality should be the same as regular statusbar and regular progress bar.
	public class CStatusProgressBar : System.Windows.Forms.StatusBar
	{
		/// <summary>
		/// Width as a fraction of the container form when the size grip is shown. Example: a
		/// 600-pixel form gives a 570-pixel bar.
		/// </summary>
		const float DEF_PARENTFRM_PREC_WIDTH = 0.95f;

		private System.Windows.Forms.ProgressBar m_ProgressBar;
		private System.Windows.Forms.StatusBarPanel m_PanelText;

		// Add a second panel that contains the progress bar.  When a
        // Status message is sent to the status bar, it needs to update the other panel.
		private System.Windows.Forms.StatusBarPanel m_PanelProgBar;
		private System.Windows.Forms.Form m_ContainerFrm;



		/// <summary>
		/// Constructor.
		/// </summary>
        public CStatusProgressBar(ref System.Windows.Forms.Form ContainerFrm)
        {
			// Must be set before InitializeComponent, which sizes against this form and adds the
			// bar to its Controls.
			m_ContainerFrm = ContainerFrm;

			// The bar and both panels are created before InitializeComponent, because it
			// configures them and adds them to Panels.
			m_ProgressBar = new System.Windows.Forms.ProgressBar();
			m_PanelText = new System.Windows.Forms.StatusBarPanel();
			m_PanelProgBar = new System.Windows.Forms.StatusBarPanel();
			InitializeComponent();


			// Add the progress bar to the status bar (the current custom class object).
			this.Controls.Add(m_ProgressBar);
		}


		/// <summary>
		/// Called on all status bar updates to size the progress bar
		/// to match the size of the current status panel.
		/// </summary>
		private void StatusProgressBar_Update(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs e)
		{
			// Only update the progress bar, display the new status message
			// in the correct panel.

			// PAINT THE PROGRESS BAR
			// Set the progress bar to the width and position
			//	of the current status bar.
			// Must manually place it over the region of the status bar
			//	that the progress bar is in.
			m_ProgressBar.Location = new Point(e.Bounds.X, e.Bounds.Y);
			// The progress bar is a child control placed over the owner-drawn panel. It follows
			// the panel's bounds only when DrawItem fires.
			m_ProgressBar.Size = new Size(e.Bounds.Width, e.Bounds.Height);

			// Make sure the progress bar displays.
			// Do not want it showing in second panel when there is no
			//	progress bar status update message.
			m_ProgressBar.Show();
		}

		/// <summary>
		/// Keeps the panel widths split to the new width.
		/// </summary>
		private void StatusProgressBar_Resize(object sender, System.EventArgs e)
		{
			SetStatusBarSizes();
		}

		/// <summary>
		/// Event handler for the StatusProgressBarResetEvent
		/// </summary>
        public void OnStatusProgressBarResetEventHandler(object sender, CStatusProgressBarResetEventArgs e)
        {
			// Calls from other threads are marshalled to the UI thread. Invoke blocks the caller
			// until the handler has run there.
			if (this.InvokeRequired)
			{
				this.Invoke(new StatusProgressBarResetEventHandler(this.OnStatusProgressBarResetEventHandler), new object[] { sender, e });
				return;
			}

			// Clear the text in panel 1 set by previous operations
			Panels[0].Text = String.Empty;

			// Set the progress bar back to its minimum.
			m_ProgressBar.Value = m_ProgressBar.Minimum;

			// Check if we should display it.
			if(!e.ProgressBarIsVisible)
			{
				// Do not display the progress bar.
				ProgressBarObj.Visible = false;
				// Text style stops DrawItem for this panel. StatusProgressBar_Update calls Show,
				// so this is what keeps the bar hidden.
				Panels[1].Style = StatusBarPanelStyle.Text;
			}
			else
			{
				// Display the progress bar.
				ProgressBarObj.Visible = true;
			
				// If a progress bar update message is sent via the 
				// status bar update, the progress bar should show until
				// it receives a reset message.
				Panels[1].Style = StatusBarPanelStyle.OwnerDraw;
			}

			// Pumps messages so the change repaints even when the caller is busy on the UI thread.
			// Other queued events, including re-entrant ones, can run here.
			Application.DoEvents();
        }

		/// <summary>
		/// Event handler for the StatusProgressBarSetupEvent
		/// </summary>
        public void OnStatusProgressBarSetupEventHandler(Object sender, CStatusProgressBarSetupEventArgs e)
        {
			if (this.InvokeRequired)
			{
				// Same marshalling as the reset handler. Min, Max and Step are handed to the
				// ProgressBar unchanged.
				this.Invoke(new StatusProgressBarSetupEventHandler(this.OnStatusProgressBarSetupEventHandler), new object[] { sender, e });
				return;
			}

			// Display the progress bar.
			ProgressBarObj.Visible = true;

			// If a progress bar update message is sent via the 
			// status bar update, the progress bar should show until
			// it receives a reset message.
			Panels[1].Style = StatusBarPanelStyle.OwnerDraw;

			// Set the new values.
			m_ProgressBar.Minimum = e.Min;
			m_ProgressBar.Maximum = e.Max;
			m_ProgressBar.Step = e.Step;
			Application.DoEvents();

        }

		/// <summary>
		/// Event handler for the StatusProgressBarSetTextEvent
		/// </summary>
        public void OnStatusProgressBarSetTextEventHandler(Object sender, CStatusProgressBarSetTextEventArgs e)
        {
			if (this.InvokeRequired)
			{
				this.Invoke(new StatusProgressBarSetTextEventHandler(this.OnStatusProgressBarSetTextEventHandler), new object[] { sender, e });
				return;
			}

			// Always replaces panel 0 text. A null Message leaves the panel empty.
			Panels[0].Text = e.Message;

			// Check if we should display the progress bar.
			if(!e.ProgressBarIsVisible)
			{
				// Do not display the progress bar.
				ProgressBarObj.Visible = false;
				Panels[1].Style = StatusBarPanelStyle.Text;
			}
			else
			{
				// Display the progress bar.
				ProgressBarObj.Visible = true;
				// If a progress bar update message is sent via the 
				// status bar update, the progress bar should show until
				// it receives a reset message.
				Panels[1].Style = StatusBarPanelStyle.OwnerDraw;
			}

			Application.DoEvents();

        }

		/// <summary>
		/// Event handler for the StatusProgressBarPerformStepEvent
		/// </summary>
        public void OnStatusProgressBarPerformStepEventHandler(Object sender, CStatusProgressBarPerformStepEventArgs e)
        {
			if (this.InvokeRequired)
			{
				this.Invoke(new StatusProgressBarPerformStepEventHandler(this.OnStatusProgressBarPerformStepEventHandler), new object[] {sender, e});
				return;
			}

			// Display the progress bar.
			ProgressBarObj.Visible = true;

			// If a progress bar update message is sent via the 
			// status bar update, the progress bar should show until
			// it receives a reset message.
			Panels[1].Style = StatusBarPanelStyle.OwnerDraw;

			Panels[0].Text = e.Message;
			// Adds Step to Value, and ProgressBar clamps the result at Maximum.
			m_ProgressBar.PerformStep();
			Application.DoEvents();

		}

		/// <summary>
		/// Event handler for the StatusProgressBarSetSizingEvent
		/// </summary>
        public void OnProgressStatusBarSetSizingEventHandler(Object sender, CStatusProgressBarSetSizingEventArgs e)
        {
			if (this.InvokeRequired)
			{
                this.Invoke(new StatusProgressBarSetSizingEventHandler(this.OnProgressStatusBarSetSizingEventHandler), new object[] { sender, e });
				return;
			}

			// Pumps messages before sizing so pending resizes of the container form are applied
			// first, then again so the new sizes repaint.
			Application.DoEvents();
			SetStatusBarSizes();
			Application.DoEvents();
		}


		/// <summary>
		/// Event handler for the StatusProgressBarResetReadyEvent
		/// </summary>
        public void OnProgressStatusBarResetReadyEventHandler(Object sender, CStatusProgressBarResetReadyEventArgs e)
        {
			// Reset must run first because it clears panel 0. The text is set afterwards, and the
			// bar stays visible because both argument objects default to visible.
			OnStatusProgressBarResetEventHandler(sender, new CStatusProgressBarResetEventArgs());
			OnStatusProgressBarSetTextEventHandler(sender, new CStatusProgressBarSetTextEventArgs(e.Message));
		}



		/// <summary>
		/// Required designer method to set up the custom control.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_PanelText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_PanelProgBar)).BeginInit();


			// Set the default settings for the external status bar.
			// By default there is two panels: the left hand panel - panel1 - is used
			// to display text, and the second panel - panel2 - is used to show the
			// progress bar.
            m_PanelText.MinWidth = 1;
			m_PanelText.Alignment = HorizontalAlignment.Left;
			m_PanelText.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Sunken;
			m_PanelText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.None;
            m_PanelText.Style = System.Windows.Forms.StatusBarPanelStyle.Text;

            m_PanelProgBar.MinWidth = 1;
			m_PanelProgBar.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.None;
            m_PanelProgBar.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			m_PanelProgBar.Alignment = HorizontalAlignment.Left;
            m_PanelProgBar.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Sunken;

			// Set the external status bar to the default state.
			this.Name = "StatusProgessBar";
			// Added the two panels that this control owns.
            Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { m_PanelText, m_PanelProgBar });

			ShowPanels = true;
			this.TabIndex = 0;
			this.SizingGrip = false;
			this.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Enabled = true;


			// Over write the definition for DrawItem.  This enables us to 
			// change the status bar.  The status bar has custom styles allowed
			// StatusBarPanelStyle.OwnerDraw.  By assigning this to the progress bar
			// panel we can update the progres bar everytime the status is updated
			// so that the position is correct.
			
			// The colors may looked messed up.  This is standard windows bar messed up by
			// turning of colors, visual styles and styles settings.  This is not visible
			// for forms created with visual styles.  We turned off visual styles so that 
			// we could set the Titlebar background to a custom color and still have the 
			// control button shine through.  If the control button is disabled, all of the
			// buttons will look normal i.e., minimize, maximize and close.

			// When a Status Update is received for this control the event is sent.
			// By default windows will repaint the status bar.  But we need to repaint
			// the progress bar as well.  This event handler allows us to size the progress
			// bar as well as repaint the StatusBar
            DrawItem += new StatusBarDrawItemEventHandler(StatusProgressBar_Update);


			// Set the initial size.
			this.Resize += new System.EventHandler(this.StatusProgressBar_Resize);
			SetStatusBarSizes();

			((System.ComponentModel.ISupportInitialize)(this.m_PanelText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_PanelProgBar)).EndInit();
			this.ResumeLayout(false);

            m_ContainerFrm.Controls.Add(this);
		}

		/// <summary>
		/// property to return the progress bar object
		/// </summary>
        public ProgressBar ProgressBarObj
        {
			get
			{
                return m_ProgressBar;
			}
		}


		/// <summary>
		/// Set the size of both the Statusbar and the progress bar.
		/// Font sizes are maintained outside this call.
		/// </summary>
		private void SetStatusBarSizes()
		{
			// Height is 25 with a size grip and 28 without. Without a grip the width is the form
			// width less 6 pixels.
			if(m_ContainerFrm.SizeGripStyle == SizeGripStyle.Show)
			{
				// set the height.
				this.Height = 25;
				this.Width = (int) (m_ContainerFrm.Width * DEF_PARENTFRM_PREC_WIDTH);
			}
			else
			{
				// set the height.
				this.Height = 28;
				this.Width = m_ContainerFrm.Width - 6;
			}

			// Set the size of the panels.
			m_PanelText.Width = this.Width/2;
			// The progress panel takes the remainder, so odd widths still fill the bar. Example:
			// 571 splits into 285 and 286.
			m_PanelProgBar.Width = this.Width - m_PanelText.Width;

		}

	}

}
