/*
 * Installs a package whose setup.exe wraps an MSI, for a CNormalInstaller. Like the MSI-only path,
 * it first uninstalls an older product as needed and returns early on failure or when RemoveOnly
 * is set. It then builds two layers of arguments: switches for setup.exe itself, and msiexec-style
 * switches packed into one /V"..." argument. The build-and-run step repeats while RunInstallProc
 * returns UserContinue.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace InstallersNS
{
    public class CIRunMSISetup : CBaseNormalRunBehavior, IRunInstaller
    {
        public CIRunMSISetup(ref CNormalInstaller OwnerInstaller)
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

            do
            {
                retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;

                string msiCmdLine = string.Empty;
                string setupExeCmdLine = string.Empty;
                // Hidden picks /qn for the MSI part and /S for setup.exe. Otherwise the MSI part
                // gets /qr and setup.exe gets the owner's SetupOnlyArgs, which may be empty.
                if (this.OwnerInstaller.Hidden)
                {
                    msiCmdLine = "/qn";
                    setupExeCmdLine = "/S";
                }
                else
                {
                    msiCmdLine = "/qr";
                    setupExeCmdLine = this.OwnerInstaller.SetupOnlyArgs.Trim();
                }

                // A non-blank InstallCMDLine replaces only the MSI switch. The setup.exe switch
                // chosen above is kept.
                if (!String.IsNullOrEmpty(this.OwnerInstaller.InstallCMDLine.Trim()))
                {
                    msiCmdLine = this.OwnerInstaller.InstallCMDLine.Trim();
                }

                // propVals always starts with KEY=YES, so the properties are never empty and
                // always reach msiArgs.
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

                // The logging switches come from the shared setup settings and the product name.
                // An empty result adds nothing.
                string msiLoggingStr = CBaseInstaller.GenerateMSILoggingStr(
                                            OwnerInstaller.SetupInit.MSILoggingFolder,
                                            OwnerInstaller.MSIProductName,
                                            OwnerInstaller.SetupInit.EnableMSILogging);
                msiLoggingStr = msiLoggingStr.Trim();

                // Every piece is prefixed with a space, so msiArgs starts with one. It is trimmed
                // wherever it is read.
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

                if (propVals.ToString().Length > 0)
                {
                    msiArgs.Append(" ");
                    msiArgs.Append(propVals.ToString().Trim());
                }


                StringBuilder arguments = new StringBuilder();

                //setup.exe cmdline args
                if (!String.IsNullOrEmpty(setupExeCmdLine))
                {
                    arguments.Append(setupExeCmdLine);
                }

                // "/V" + "\"" + cmdline + "\"" 
                if (!String.IsNullOrEmpty(msiArgs.ToString().Trim()))
                {
                    // msiArgs always holds KEY=YES, so the /V part is always added. When
                    // setupExeCmdLine is empty, the leading space is removed by the Trim on
                    // arguments.
                    arguments.Append(" ");
                    arguments.Append("/V");
                    arguments.Append("\"");
                    // Any double quote inside the MSI arguments is escaped as \" so it does not
                    // end the surrounding /V"..." early. Example: hidden, no logging and
                    // MSIProperties DIR="C:\a" give /S /V"/qn KEY=YES DIR=\"C:\a\"".
                    arguments.Append(msiArgs.ToString().Trim().Replace("\"", "\\\""));
                    arguments.Append("\"");
                }


                // The setup path is quoted in the displayed command line so paths containing spaces survive as
                // one token; the process itself is started with the bare path.
                StringBuilder cmdLine = new StringBuilder("\"");
                //setup.exe full path
                cmdLine.Append(this.OwnerInstaller.InstallerFilespecSetup);
                //setup.exe full path with quotes
                cmdLine.Append("\"");

                // params1 joins the quoted path and the arguments into the single text passed as
                // the third value.
                StringBuilder params1 = new StringBuilder(cmdLine.ToString().Trim());
                params1.Append(" ");
                params1.Append(arguments.ToString().Trim());
                retVal = this.OwnerInstaller.RunInstallProc(
                                cmdLine.ToString().Trim().Trim('"'),
                                arguments.ToString().Trim(),
                                params1.ToString().Trim());

            } while (retVal == GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.UserContinue);

            return retVal;
        }
        #endregion
    }
}
