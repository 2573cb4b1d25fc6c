using System;
using System.Text;
using System.Windows.Forms;
using BackgroundWinNS;
using CollectionBuilderNS;
using GeneralUtilsNS;
using GlobalConstantsNS;

namespace InstallersNS
{
	/// <summary>
	/// The main installer class. Run when either called by the entrance Main method or through "KEY"
	/// API function.
	/// </summary>
	public class CRunMSISetup: CBaseNormalRunBehavior, IRunInstaller
	{
		/// <summary>
		/// Standard constructor. Normal installer is running in MSI maker setup.exe mode.
		/// </summary>
		public CRunMSISetup( CNormalInstaller ownerInstaller ) : base( ownerInstaller )
		{
		}

		#region IRunInstaller Members
		public CGlobalConsts.InstallationCompleteStatus RunInstallProcess( )
		{ // called from InstallDriver to run the installation.
			SendSetCursorEvent( new CSendSetCursorEventArgs( Cursors.WaitCursor ) );
			CGlobalConsts.InstallationCompleteStatus status;

			// Same rule as the MSI-only runner: stop after a failed uninstall or when only removal
			// was asked for.
			status = OwnerInstaller.UninstallOldProductAsNeeded();
			if( status != CGlobalConsts.InstallationCompleteStatus.Success ||
			    OwnerInstaller.RemoveOnly  )
			{ // failure or there is no product to install.
				return( status );
			}

			do
			{
				string strCmdLineIn, strCmdLine; // only used by setup(.exe)
				// setup.exe gets its own switch (/S when hidden, otherwise SetupOnlyArgs). The
				// msiexec switches are collected separately and passed through /V.
				if ( OwnerInstaller.Hidden )
				{ // Install silently.
					strCmdLineIn = "/qn";
					strCmdLine = "/S";
				}
				else
				{
					strCmdLineIn = "/qr";
					strCmdLine = OwnerInstaller.SetupOnlyArgs.Trim(); // passive, activity progress, no dialogs,
				}
				if ( !string.IsNullOrEmpty(OwnerInstaller.InstallCMDLine.Trim()) )
					strCmdLineIn = OwnerInstaller.InstallCMDLine.Trim();
				StringBuilder strProperty = new StringBuilder(@"KEY=YES");
				if ( !string.IsNullOrEmpty(OwnerInstaller.MSIProperties.Trim()) )
				{ // Ex: "DIRECTORY=\"SomeDirectory\"".
					strProperty.AppendFormat( " {0}", OwnerInstaller.MSIProperties.Trim() );
				}
				if ( !string.IsNullOrEmpty(OwnerInstaller.CmdLinePlugInArgs.Trim()) )
				{
					strProperty.AppendFormat( " {0}", OwnerInstaller.CmdLinePlugInArgs.Trim() );
				}
				string strLogFilespec = OwnerInstaller.SetupInit.EnableMSILogging ?
							 OwnerInstaller.GenerateMSILoggingStr() : string.Empty;

				// Builds the msiexec part (UI level, log switch, properties) that setup.exe passes
				// on to the Windows Installer.
				StringBuilder msiArgs = new StringBuilder();
				if ( !string.IsNullOrEmpty(strCmdLineIn) )
					msiArgs.AppendFormat( " {0}", strCmdLineIn ); // example(s): /qr, /qn
				if ( !string.IsNullOrEmpty(strLogFilespec) )
					msiArgs.AppendFormat( " {0}", strLogFilespec );
				if ( strProperty.Length > 0 )
					msiArgs.AppendFormat( " {0}", strProperty.ToString().Trim() );
				StringBuilder arguments = new StringBuilder();
				if ( !string.IsNullOrEmpty( strCmdLine ) )
					arguments.Append( strCmdLine );  // Ex: "/s" has to be followed by "-v ..." (char between is a space).
				if ( !string.IsNullOrEmpty(msiArgs.ToString().Trim()) )
					arguments.AppendFormat( @" /V""{0}""", msiArgs.ToString().Trim().Replace( "\"", "\\\"" ) );
				status = OwnerInstaller.RunInstallProc( OwnerInstaller.InstallerFilespecSetup,
														arguments.ToString() );
			}
			while ( status == CGlobalConsts.InstallationCompleteStatus.UserContinue );

			return ( status );
		}
		#endregion // IRunInstaller Members
	}
}
