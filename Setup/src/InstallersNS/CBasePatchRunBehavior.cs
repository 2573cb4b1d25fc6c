/*
 * Base class for run behaviors that drive a CPatchInstaller. The constructor stores the owner
 * patch installer and the shared background window, and it subscribes that window to this object's
 * set-cursor event.
 */
namespace InstallersNS
{
    public class CBasePatchRunBehavior : BackgroundWinNS.CBaseSendCustomEvents
    {
        private CPatchInstaller m_OwnerInstaller;
        private BackgroundWinNS.CBackgroundWin m_BackWin;
        public CBasePatchRunBehavior(ref CPatchInstaller OwnerInstaller)
        {
            this.m_OwnerInstaller = OwnerInstaller;
            this.m_BackWin = BackgroundWinNS.CBackgroundWin.GetInstance();
            // Cursor changes that subclasses send with SendSetCursorEvent reach the background
            // window's handler through this subscription.
            this.OnSetCursorEvent += new BackgroundWinNS.SendSetCursorEventHandler(this.BackWin.OnSetCursorEvent);
        }

        protected CPatchInstaller OwnerInstaller
        {
            get { return m_OwnerInstaller; }
        }
        protected BackgroundWinNS.CBackgroundWin BackWin
        {
            get { return m_BackWin; }
        }
    }
}
