/*
 * Declares six event-handler delegate types for a status progress bar, for perform-step, reset,
 * reset-ready, sizing, text and setup events. Each takes the sender and its own matching
 * event-args class, and returns nothing.
 */
namespace StatusProgressBarNS
{
  public delegate void StatusProgressBarPerformStepEventHandler(
    object sender, CStatusProgressBarPerformStepEventArgs e);

  public delegate void StatusProgressBarResetEventHandler(
    object sender, CStatusProgressBarResetEventArgs e);

  public delegate void StatusProgressBarResetReadyEventHandler(
    object sender, CStatusProgressBarResetReadyEventArgs e);

  public delegate void StatusProgressBarSetSizingEventHandler(
    object sender, CStatusProgressBarSetSizingEventArgs e);

  public delegate void StatusProgressBarSetTextEventHandler(
    object sender, CStatusProgressBarSetTextEventArgs e);

  public delegate void StatusProgressBarSetupEventHandler(
    object sender, CStatusProgressBarSetupEventArgs e);
}
