/*
 * Declares one parameterless callback, AboutClosed, for implementers to receive notifications.
 */
#region USES
#endregion USES

namespace TqData3DVis
{
    public interface IMainFormFeedBack
    {
        void AboutClosed();
    }
}
