using GlobalConstantsNS;

namespace InstallersNS
{
	/// <summary>
	/// The Standard Installer where the installation is done by calling the
	/// user written "Setup.exe" file that can be converted from text format
	/// and added as a resource to this project file.
	/// </summary>
	public class CRunTextSetup : CBaseNormalRunBehavior, IRunInstaller
	{
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public CRunTextSetup( CNormalInstaller ownerInstaller ) : base( ownerInstaller )
		{
		}

	#region IRunInstaller Members
		/// <summary>
		/// Called from InstallDriver to run the installation.
		/// </summary>
		/// <returns>Returns an CGlobalConsts.InstallationCompleteStatus enum value.</returns>
		public CGlobalConsts.InstallationCompleteStatus RunInstallProcess( )
		{
			// A setup.exe that wraps an MSI hands over to the MSI setup runner and records it as
			// the current behavior, so any later runs use the MSI command line.
			if ( OwnerInstaller.IsSetupExeMSIType )
			{ // This is an MSI file with differnt command line.
				CRunMSISetup runner = new CRunMSISetup( OwnerInstaller );
				OwnerInstaller.RunInstallerBehavior = runner;
				return ( runner.RunInstallProcess() );
			}

			CGlobalConsts.InstallationCompleteStatus status;

			status = OwnerInstaller.UninstallOldProductAsNeeded();
			if( status != CGlobalConsts.InstallationCompleteStatus.Success ||
			    OwnerInstaller.RemoveOnly  )
			{ // failure or there is no product to install.
				return( status );
			}

			do
			{
				string userCMDLine = string.Empty;
				// A user command line wins. Otherwise "magicupdate" is passed unless
				// ForceNonMSISetup is set, in which case the program starts with no arguments.
				if ( !string.IsNullOrWhiteSpace(OwnerInstaller.InstallCMDLine) )
				{
					userCMDLine = OwnerInstaller.InstallCMDLine;
				}
				else if ( !OwnerInstaller.ForceNonMSISetup )
				{
					userCMDLine = "magicupdate";
				}
				status = OwnerInstaller.RunInstallProc( OwnerInstaller.InstallerFilespecSetup,
														userCMDLine ); // Command line or "magicupdate".
			}
			while ( status == CGlobalConsts.InstallationCompleteStatus.UserContinue );

			return ( status );
		}
	#endregion // IRunInstaller Members
	}
}
