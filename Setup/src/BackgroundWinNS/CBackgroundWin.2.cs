/*
 * Declares three event-handler delegate types in the background-window namespace. The focus and
 * cursor handlers return nothing. The message-box handler returns the DialogResult it produces.
 */
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using LocalStrNS;
using GlobalConstantsNS;
using SetupInitNS;
using AppExceptionsNS;

namespace BackgroundWinNS
{
  public delegate void SendSetBackWinFocusEventHandler(
    object sender, CSendSetBackWinFocusEventArgs e);

  public delegate void SendSetCursorEventHandler(
    object sender, CSendSetCursorEventArgs e);

  public delegate DialogResult SendSafeMessageBoxEventHandler(
    object sender, CSendMessageBoxEventArgs e);
}
