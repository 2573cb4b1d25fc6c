/*
 * Runs an executable patch for a CPatchInstaller in a single pass, with no old-product removal and
 * no retry loop. The setup.exe switches come straight from SetupOnlyArgs. The msiexec-style
 * switches are wrapped into one /V"..." argument with inner quotes escaped. The quotes around the
 * path are then stripped before the path is handed to RunInstallProc.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace InstallersNS
{
    public class CIRunPatchEXE : CBasePatchRunBehavior, IRunInstaller
    {
        public CIRunPatchEXE(ref CPatchInstaller OwnerInstaller)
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

            // There is no Hidden check here, so the setup switches are always SetupOnlyArgs,
            // possibly empty.
            string setupExeCmdLine = this.OwnerInstaller.SetupOnlyArgs.Trim();

            // The basic UI switch /qb is the default. A non-blank InstallCMDLine replaces it.
            string msiCmdLine = "/qb";
            if (!String.IsNullOrEmpty(this.OwnerInstaller.InstallCMDLine.Trim()))
            {
                msiCmdLine = this.OwnerInstaller.InstallCMDLine.Trim();
            }

            string msiLoggingStr = CBaseInstaller.GenerateMSILoggingStr(
                                        OwnerInstaller.SetupInit.MSILoggingFolder,
                                        OwnerInstaller.MSIProductName,
                                        OwnerInstaller.SetupInit.EnableMSILogging).Trim();

            // Unlike the normal installers, no KEY=YES or MSIProperties are added. msiArgs holds
            // only the UI switch and any logging switches.
            StringBuilder msiArgs = new StringBuilder();
            if (!String.IsNullOrEmpty(msiCmdLine))
            {
                msiArgs.Append(" ");
                msiArgs.Append(msiCmdLine);
            }

            if (!String.IsNullOrEmpty(msiLoggingStr))
            {
                msiArgs.Append(" ");
                msiArgs.Append(msiLoggingStr);
            }

            StringBuilder arguments = new StringBuilder();

            if (!String.IsNullOrEmpty(setupExeCmdLine))
            {
                arguments.Append(setupExeCmdLine);
            }

            // "/V" + "\"" + cmdline + "\"" 
            if (!String.IsNullOrEmpty(msiArgs.ToString().Trim()))
            {
                arguments.Append(" ");
                arguments.Append("/V");
                arguments.Append("\"");
                // Example: SetupOnlyArgs "-a", no logging and no InstallCMDLine give -a /V"/qb".
                arguments.Append(msiArgs.ToString().Trim().Replace("\"", "\\\""));
                arguments.Append("\"");
            }

            StringBuilder cmdLine = new StringBuilder("\"");
            cmdLine.Append(this.OwnerInstaller.InstallerFilespecSetup);
            cmdLine.Append("\"");

            StringBuilder params1 = new StringBuilder(cmdLine.ToString().Trim());
            params1.Append(" ");
            params1.Append(arguments.ToString().Trim());

            // The quotes are trimmed from the path for the program value. params1 keeps them in
            // the joined text.
            retVal = this.OwnerInstaller.RunInstallProc(
                            cmdLine.ToString().Trim().Trim('"'),
                            arguments.ToString().Trim(),
                            params1.ToString().Trim());

            return retVal;
        }
        #endregion
    }
}
