/*
 * Applies an .msp patch through msiexec.exe for a CPatchInstaller in one pass. It builds a "/p"
 * argument string from the patch path, a UI switch and any logging switches, and it returns
 * whatever RunInstallProc reports.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace InstallersNS
{
    public class CIRunPatchMSP : CBasePatchRunBehavior, IRunInstaller
    {
        public CIRunPatchMSP(ref CPatchInstaller OwnerInstaller)
                : base(ref OwnerInstaller)
        {
        }

        #region IRunInstaller Members
        public GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus RunInstallProcess()
        {
            this.SendSetCursorEvent(
                            new BackgroundWinNS.CSendSetCursorEventArgs(
                                Cursors.WaitCursor));
            GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;

            string msiLoggingStr = CBaseInstaller.GenerateMSILoggingStr(
                            OwnerInstaller.SetupInit.MSILoggingFolder,
                            OwnerInstaller.MSIProductName,
                            OwnerInstaller.SetupInit.EnableMSILogging).Trim();
        
            // The default is /qb. A non-blank InstallCMDLine replaces it outright.
            string msiCmdLine = "/qb";
            if (!String.IsNullOrEmpty(this.OwnerInstaller.InstallCMDLine.Trim()))
            {
                msiCmdLine = this.OwnerInstaller.InstallCMDLine.Trim();
            }

            // Example: patch C:\p\fix.msp with no logging and no InstallCMDLine gives /p
            // "C:\p\fix.msp" /qb. No KEY=YES or MSI properties are added for patches.
            StringBuilder arguments = new StringBuilder();
            arguments.Append("/p \"");
            arguments.Append(this.OwnerInstaller.InstallerFilespec);
            arguments.Append("\"");

            if (!String.IsNullOrEmpty(msiCmdLine))
            {
                arguments.Append(" ");
                arguments.Append(msiCmdLine);
            }

            if (!String.IsNullOrEmpty(msiLoggingStr))
            {
                arguments.Append(" ");
                arguments.Append(msiLoggingStr);
            }

            // The joined text is built only for the third value. The program and the arguments are
            // passed separately.
            StringBuilder cmdLine = new StringBuilder("msiexec.exe");
            cmdLine.Append(" ");
            cmdLine.Append(arguments.ToString().Trim());

            retVal = this.OwnerInstaller.RunInstallProc(
                            "msiexec.exe",
                            arguments.ToString().Trim(),
                            cmdLine.ToString().Trim());

            // A UserContinue status is not retried here. Every status goes straight back to the
            // caller.
            return retVal;
        }
        #endregion
    }
}
