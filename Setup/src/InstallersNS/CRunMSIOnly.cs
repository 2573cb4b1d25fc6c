using System;
using System.Text;
using System.Windows.Forms;
using BackgroundWinNS;
using GeneralUtilsNS;
using GlobalConstantsNS;

namespace InstallersNS
{
	/// <summary>
	/// The main installer class. Run when either called by the entrance Main method or through "KEY"
	/// API function.
	/// </summary>
	public class CRunMSIOnly: CBaseNormalRunBehavior, IRunInstaller
	{
		/// <summary>
		/// Standard constructor. Normal installer is running in MSI mode only (i.e.
		/// two setup(.exe) files named "Setup.exe" and "Setup.msi").
		/// </summary>
		public CRunMSIOnly( CNormalInstaller ownerInstaller ) : base( ownerInstaller )
		{
		}

		#region IRunInstaller Members
		/// <summary>
		/// Removes any older product first. On failure, or when only removal was requested, it
		/// returns that status without installing.
		/// </summary>
		public CGlobalConsts.InstallationCompleteStatus RunInstallProcess( )
		{ // called from InstallDriver to run the installation.
			SendSetCursorEvent( new CSendSetCursorEventArgs( Cursors.WaitCursor ) );
			CGlobalConsts.InstallationCompleteStatus status;

			status = OwnerInstaller.UninstallOldProductAsNeeded();
			if( status != CGlobalConsts.InstallationCompleteStatus.Success ||
			    OwnerInstaller.RemoveOnly  )
			{ // failure or there is no product to install.
				return( status );
			}

			// Runs msiexec again each time the result is UserContinue; the arguments are rebuilt
			// on every pass.
			do
			{
				string logFilespec = OwnerInstaller.SetupInit.EnableMSILogging ?
									 OwnerInstaller.GenerateMSILoggingStr() : string.Empty;
				// /qn is the fully silent Windows Installer UI and /qr shows reduced UI with
				// progress. A non-empty InstallCMDLine replaces both.
				string strCmdLineIn = OwnerInstaller.Hidden ? "/qn" : "/qr";
				if ( !string.IsNullOrEmpty(OwnerInstaller.InstallCMDLine.Trim()) )
				{
					strCmdLineIn = OwnerInstaller.InstallCMDLine.Trim();
				}
				StringBuilder strProperties = new StringBuilder("KEY=YES");
				// MSIFASTINSTALL=7 is a standard Windows Installer property that skips the restore
				// point and file costing and reduces progress messages.
				strProperties.AppendFormat( " {0}", "MSIFASTINSTALL=7" );
				if ( !string.IsNullOrEmpty(OwnerInstaller.MSIProperties.Trim()) )
				{
					strProperties.AppendFormat( " {0}", OwnerInstaller.MSIProperties.Trim() );
				}
				if ( !string.IsNullOrEmpty(OwnerInstaller.CmdLinePlugInArgs.Trim()) )
				{
					strProperties.AppendFormat( " {0}", OwnerInstaller.CmdLinePlugInArgs.Trim() );
				}
				StringBuilder arguments = new StringBuilder();
				// The package path is quoted so that paths with spaces stay one argument.
				arguments.AppendFormat( "/i \"{0}\"" , OwnerInstaller.InstallerFilespec );
				if ( !string.IsNullOrEmpty(strCmdLineIn) )
					arguments.AppendFormat( " {0}", strCmdLineIn ); // {"/qr" or "/qn" or user entered}
				if ( !string.IsNullOrEmpty(logFilespec) )
					arguments.AppendFormat( " {0}", logFilespec );
				if ( strProperties.Length > 0 )
					arguments.AppendFormat( " {0}", strProperties.ToString() );

				status = OwnerInstaller.RunInstallProc( CGenUtils.MSIExecPath, arguments.ToString() );
			}
			while ( status == CGlobalConsts.InstallationCompleteStatus.UserContinue );

			return ( status );
		}
		#endregion // IRunInstaller Members
	}
}
