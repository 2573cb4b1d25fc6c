/*
 * Runs a setup.exe described by a text settings file, for a CNormalInstaller. If the owner reports
 * a setup.exe that wraps an MSI, the work is handed to a new CIRunMSISetup, which also becomes the
 * owner's RunInstallerBehavior. Otherwise setup.exe is started with "magicupdate" unless
 * ForceNonMSISetup is set, and the run repeats while RunInstallProc returns UserContinue.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace InstallersNS
{
    public class CIRunTextSetup : CBaseNormalRunBehavior, IRunInstaller
    {
        public CIRunTextSetup(ref CNormalInstaller OwnerInstaller)
                : base(ref OwnerInstaller)
        {
        }

        #region IRunInstaller Members
        public GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus RunInstallProcess()
        {
            // No wait cursor is sent on this path. The delegated MSI setup path sends its own.
            GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;

            if (this.OwnerInstaller.IsSetupExeMSIType())
            {
                retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;
                // The owner is copied to a local variable because a property cannot be passed by
                // ref.
                CNormalInstaller ownerInstaller = this.OwnerInstaller;
                CIRunMSISetup setupExeMSIInst = new CIRunMSISetup(ref ownerInstaller);
                // The owner's behavior is replaced before running, so RunInstallerBehavior then
                // refers to the MSI setup path.
                ownerInstaller.RunInstallerBehavior = setupExeMSIInst;
                retVal = setupExeMSIInst.RunInstallProcess();
                return retVal;
            }

            do
            {
                retVal = GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.NotStarted;

                string setupExeCmdLine = string.Empty;
                if (!this.OwnerInstaller.ForceNonMSISetup)
                {
                    setupExeCmdLine = "magicupdate";
                }

                // A non-blank InstallCMDLine replaces "magicupdate" as the argument that setup.exe
                // receives.
                if (!String.IsNullOrEmpty(this.OwnerInstaller.InstallCMDLine.Trim()))
                {
                    setupExeCmdLine = this.OwnerInstaller.InstallCMDLine.Trim();
                }

                StringBuilder cmdLine = new StringBuilder("\"");
                cmdLine.Append(this.OwnerInstaller.InstallerFilespecSetup);
                cmdLine.Append("\"");

                //full link to setup.exe with quotes
                StringBuilder params1 = new StringBuilder(cmdLine.ToString().Trim());

                //magicupdate string
                if (!this.OwnerInstaller.ForceNonMSISetup)
                {
                    // The joined text adds "magicupdate" after the quoted path whenever
                    // ForceNonMSISetup is false. Example: InstallCMDLine "/x" gives
                    // "C:\s\setup.exe" magicupdate /x.
                    params1.Append(" ");
                    params1.Append("magicupdate");
                }

                //setup.exe args magicupdate or what else
                if (!String.IsNullOrEmpty(setupExeCmdLine))
                {
                    params1.Append(" ");
                    params1.Append(setupExeCmdLine);
                }
                //params for debug msg

                retVal = this.OwnerInstaller.RunInstallProc(
                            cmdLine.ToString().Trim().Trim('"'),
                            setupExeCmdLine,
                            params1.ToString().Trim());

            } while (retVal == GlobalConstantsNS.CGlobalConsts.InstallationCompleteStatus.UserContinue);


            return retVal;
        }
        #endregion
    }
}
