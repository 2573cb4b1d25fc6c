/*
 * Installs a plain MSI package through msiexec.exe for a CNormalInstaller. It first asks the owner
 * to uninstall an older product, and it stops there if that step fails or if only removal was
 * requested. Otherwise it builds an "/i" argument string from the owner's settings and hands it to
 * RunInstallProc. The build-and-run step repeats while RunInstallProc answers UserContinue.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace InstallersNS
{
    //Run msi on msipackage
    public class CIRunMSIOnly : CBaseNormalRunBehavior, IRunInstaller
    {
        public CIRunMSIOnly(ref CNormalInstaller OwnerInstaller)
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
            // The old product is handled once, before the loop. Any status other than Success is
            // returned unchanged, and nothing is installed.
            retVal = this.OwnerInstaller.UninstallOldMSIProductAsNeeded();
            if (retVal != GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.Success)
            {
                return retVal;
            }

            if (this.OwnerInstaller.RemoveOnly)
            {
                retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.Success;
                return retVal;
            }

            // Each pass rebuilds the command line from the owner's current properties, so a
            // repeated pass reads them again.
            do
            {
                retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;

                string msiLoggingStr = CBaseInstaller.GenerateMSILoggingStr(
                                            OwnerInstaller.SetupInit.MSILoggingFolder,
                                            OwnerInstaller.MSIProductName,
                                            OwnerInstaller.SetupInit.EnableMSILogging).Trim();

                // The default UI switch is /qr, or /qn when Hidden is set. A non-blank
                // InstallCMDLine replaces that switch outright rather than being added to it.
                string msiCmdLine = "/qr";
                if (this.OwnerInstaller.Hidden)
                {
                    msiCmdLine = "/qn";
                }

                if (!String.IsNullOrEmpty(this.OwnerInstaller.InstallCMDLine.Trim()))
                {
                    msiCmdLine = this.OwnerInstaller.InstallCMDLine.Trim();
                }

                // propVals always starts with KEY=YES, so the length check further down always
                // passes. MSIProperties and then CmdLinePlugInArgs follow, each after one space.
                StringBuilder propVals = new StringBuilder("KEY=YES");
                if (!String.IsNullOrEmpty(this.OwnerInstaller.MSIProperties.Trim()))
                {
                    propVals.Append(" ");
                    propVals.Append(this.OwnerInstaller.MSIProperties.Trim());
                }

                if (!String.IsNullOrEmpty(this.OwnerInstaller.CmdLinePlugInArgs.Trim()))
                {
                    propVals.Append(" ");
                    propVals.Append(this.OwnerInstaller.CmdLinePlugInArgs.Trim());
                }


                // Example: file C:\a b\x.msi, not hidden, no logging and no extra properties give
                // /i "C:\a b\x.msi" /qr KEY=YES. The quotes keep a path with spaces as one token.
                StringBuilder arguments = new StringBuilder();
                arguments.Append("/i \"");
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

                if (propVals.ToString().Length > 0)
                {
                    arguments.Append(" ");
                    arguments.Append(propVals.ToString());
                }
                StringBuilder cmdLine = new StringBuilder("msiexec.exe");
                cmdLine.Append(" ");
                cmdLine.Append(arguments.ToString().Trim());
                // The program name, the argument string and the joined "msiexec.exe ..." text are
                // passed as three separate values.
                retVal = this.OwnerInstaller.RunInstallProc(
                                "msiexec.exe",
                                arguments.ToString().Trim(),
                                cmdLine.ToString().Trim());

            } while (retVal == GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.UserContinue);

            return retVal;
        }
        #endregion
    }
}
