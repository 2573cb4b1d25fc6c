/*
 * Base class for run behaviors that drive a CNormalInstaller. The constructor stores the owner
 * installer and the shared background window, and it subscribes that window to this object's
 * set-cursor event.
 */
namespace InstallersNS
{
    public class CBaseNormalRunBehavior : BackgroundWinNS.CBaseSendCustomEvents
    {
        private CNormalInstaller m_OwnerInstaller;
        private BackgroundWinNS.CBackgroundWin m_BackWin;

        public CBaseNormalRunBehavior(ref CNormalInstaller OwnerInstaller)
        {
            this.m_OwnerInstaller = OwnerInstaller;
            this.m_BackWin = BackgroundWinNS.CBackgroundWin.GetInstance();
            // Cursor changes that subclasses send with SendSetCursorEvent reach the background
            // window's handler through this subscription.
            this.OnSetCursorEvent += new BackgroundWinNS.SendSetCursorEventHandler(this.BackWin.OnSetCursorEvent);
        }

        protected CNormalInstaller OwnerInstaller
        {
            get { return m_OwnerInstaller; }
        }
        protected BackgroundWinNS.CBackgroundWin BackWin
        {
            get { return m_BackWin; }
        }
    }
}
