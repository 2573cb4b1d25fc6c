/*
 * Builds a command line for a WiX-style bootstrapper executable and runs it through the owning
 * installer, after first removing any older product as the owner decides. Each pass assembles a
 * quiet or passive switch, an optional log switch, a chaining-package name and any extra
 * properties, then hands them to the owner's process runner. The run repeats while the owner
 * reports that the user chose to continue.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using BackgroundWinNS;

using UtilsCommonNS;
using GeneralUtilsNS;
using CollectionBuilderNS;
using GlobalConstantsNS;
using CustomSettingsNS;
using SetupNS;

namespace InstallersNS
{
	/// <summary>
	/// The main installer class. Run when either called by the entrance Main method or through "KEY"
	/// API function.
	/// </summary>
	internal class RunWiXSetup : CBaseNormalRunBehavior, IRunInstaller
	{
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public RunWiXSetup( CNormalInstaller ownerInstaller ) : base( ownerInstaller )
		{
		}

		#region IRunInstaller Members
		/// <summary>
		/// Returns the owner's uninstall status unchanged on failure or remove-only runs; otherwise
		/// the status of the last bootstrapper run, which is never UserContinue because that value
		/// loops.
		/// </summary>
		public CGlobalConsts.InstallationCompleteStatus RunInstallProcess()
		{ // called from InstallDriver to run the installation.
			CGlobalConsts.InstallationCompleteStatus status;
			
			status = OwnerInstaller.UninstallOldProductAsNeeded();
			// A RemoveOnly run stops here even on success, because the old product has already
			// been removed and there is nothing to install.
			if ( status != CGlobalConsts.InstallationCompleteStatus.Success ||
			     OwnerInstaller.RemoveOnly  )
			{ // failure or there is no product to install.
				return( status );
			}

			do
			{
				// The owner's logging text has its "/l*v" switch rewritten to "/log"; the
				// backslash escapes the asterisk so only that literal text matches. All arguments
				// are rebuilt inside the loop, so each retry picks up the owner's current
				// settings.
				string logFilespec = OwnerInstaller.SetupInit.EnableMSILogging ?
									 Regex.Replace(OwnerInstaller.GenerateMSILoggingStr(), "/l\\*v","/log") : string.Empty;
				// A non-blank user command line replaces the quiet or passive switch entirely
				// instead of being added to it.
				string strCmdLineIn = OwnerInstaller.Hidden ? "/quiet" : "/passive";
				if ( !string.IsNullOrEmpty(OwnerInstaller.InstallCMDLine.Trim()) )
				{
					strCmdLineIn = OwnerInstaller.InstallCMDLine.Trim();
				}
				// Each property group gets a leading space, so MSIProperties "A=1" and plug-in
				// args "B=2" give " A=1 B=2"; blank groups add nothing and leave the builder
				// empty.
				StringBuilder strProperties = new StringBuilder();
				if ( !string.IsNullOrWhiteSpace(OwnerInstaller.MSIProperties) )
				{
					strProperties.AppendFormat( " {0}", OwnerInstaller.MSIProperties.Trim() );
				}
				if ( !string.IsNullOrWhiteSpace(OwnerInstaller.CmdLinePlugInArgs) )
				{
					strProperties.AppendFormat( " {0}", OwnerInstaller.CmdLinePlugInArgs.Trim() );
				}
				StringBuilder arguments = new StringBuilder("/install /norestart /ChainingPackage ");
				// The chaining-package name is quoted so a product name with spaces stays one
				// argument, e.g. "P for M".
				arguments.AppendFormat( " \"{0} for {1}\"", Program.AppProductName,OwnerInstaller.SetupInit.MainProductName );

				if ( !string.IsNullOrEmpty(strCmdLineIn) )
					arguments.AppendFormat( " {0}", strCmdLineIn ); // {"/passive" or "/quiet" or user entered}
				if ( !string.IsNullOrWhiteSpace(logFilespec) )
					arguments.AppendFormat( " {0}", logFilespec );
				if ( strProperties.Length > 0 )
					arguments.AppendFormat( " {0}", strProperties.ToString() );

				// With Hidden set, no user command line, logging off and properties " A=1", the
				// arguments read /install /norestart /ChainingPackage  "P for M" /quiet  A=1, the
				// doubled spaces coming from the prefix's trailing space and the leading space
				// already in the properties.
				status = OwnerInstaller.RunInstallProc( OwnerInstaller.InstallerFilespecSetup, arguments.ToString() );
			}
			while ( status == CGlobalConsts.InstallationCompleteStatus.UserContinue );

			return ( status );
		}
		#endregion // IRunInstaller Members
	}
}
