using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Threading;
using System.Globalization;
using SetupNS;
using SetupInitNS;
using GlobalConstantsNS;
using GeneralUtilsNS;
using NativeMethodsNS;
using BackgroundWinNS;
using AppExceptionsNS;
using LocalStrNS;



namespace InstallersNS
{
	public abstract class CBaseInstaller : CBaseSendCustomEvents
	{
		private string m_InstallerFilespec = string.Empty;
		private string m_InstallerFilespecSetup = string.Empty;
		private string m_UIProductName = string.Empty;
		private string m_MSIProductName = string.Empty;
		private CGlobalConsts.RepresentedProductType m_ProductType;
		private int m_PriorityOrder = -1;
		private bool m_IgnoreFlag;
		private bool m_IsSelected;
		private string m_TextFilePath = string.Empty;
		private IntPtr m_DBHandle = IntPtr.Zero;
		private CSetupInit m_SetupInit;
		private CBackgroundWin m_BackWin;
		private CGlobalConsts.InstallationCompleteStatus m_InstallCompleteStatus;
		private IRunInstaller m_IRunInstaller;
		private readonly string MSISETUPWAIT_WINDOWNAME = string.Empty;
		private string m_WaitWinClass = string.Empty;
		private string m_WaitWinName = string.Empty;
		private string m_SourceFolder = string.Empty;
		private string m_InstallCMDLine = string.Empty;
		private string m_SetupOnlyArgs = string.Empty;
		private bool m_ForceNonMSISetup = false;
		private int m_ExitCodeOK = 0;
		private OSBitsInfo m_OSBitsInfo;


		// constants
		private const string MSISETUPWAIT_CLASSNAME = "MsiHiddenWindow";
		protected const string OSBITSINFO_NONE = "None";
		protected const string OSBITSINFO_32BITREQUIRED = "Req32";
		protected const string OSBITSINFO_64BITREQUIRED = "Req64";
		protected const string OSBITSINFO_IS32BIT = "Is32";
		protected const string OSBITSINFO_IS64BIT = "Is64";
		//
		protected const string XMLTAG_INSTALLER = "INSTALLER";
		protected const string XMLTAG_PARAM = "PARAM";
		protected const string XMLATTRIB_NAME = "NAME";
		//
		protected const string MSI_UPGRRADE_TABLE_NAME = "Upgrade";
		protected const string MSI_UPGRADE_KEYCOLUMN = "UpgradeCode";
		protected const string MSI_UPGRADE_COLUMNNAME_ATTRIBUTES = "Attributes";
		protected const string MSI_UPGRADE_COLUMNNAME_VERMIN = "VersionMin";
		protected const string MSI_UPGRADE_COLUMNNAME_VERMAX = "VersionMax";


		public CBaseInstaller( string InstallerFilespec, string InstallerFilespecSetup, string TextFilePath ) : base()
		{
			m_BackWin = CBackgroundWin.GetInstance();
			m_SetupInit = CSetupInit.GetInstance();

			m_InstallerFilespec = InstallerFilespec;
			m_TextFilePath = TextFilePath;
			m_InstallerFilespecSetup = InstallerFilespecSetup;
			this.OnSetCursorEvent += new SendSetCursorEventHandler( BackWindow.OnSetCursorEvent );
            this.OnSafeMessageBoxEvent += new SendSafeMessageBoxEventHandler(BackWindow.OnSafeMessageBoxEvent);
		}


		public abstract CGlobalConsts.InstallationCompleteStatus PerformRunInstallProcess();

		public abstract void GetLogInstallerInfo( ref StringBuilder InstallerData, bool SelectedOnly );

		public abstract void AutoGenerateTextFiles( string RootFolderspec );

		public abstract bool CompareAllProperties( ref object Installer );


		public CGlobalConsts.InstallationCompleteStatus RunInstallProc( string ExePath, string CmdLine, string FullCmdLine )
		{
			int ExitCode = 0;

			CGlobalConsts.InstallationCompleteStatus Result = CGlobalConsts.InstallationCompleteStatus.NotStarted;
			// set up to start the process
			ProcessStartInfo PSInfo = new ProcessStartInfo( ExePath, CmdLine );
			Process MyProcess = new Process();
			MyProcess.StartInfo = PSInfo;
			ShowCmdLineDlg( FullCmdLine );
			// start the process and wait for it to exit
			if( !MyProcess.Start() )
			{// process could not be started
				Result = CGlobalConsts.InstallationCompleteStatus.UnableToStart;
				InstallCompleteStatus = Result;
				LogRunTimeInstallerInfo( FullCmdLine );
				return Result;
			}// process could not be started

			// The wait strategy depends on what is known about the installer. A forced non-MSI
			// setup uses the process exit code. MSI and MSI-type setup.exe runs wait on the MSI
			// hidden window. Other setup programs wait on a configured window. Any remaining
			// behavior falls back to the process exit code.
			if( ForceNonMSISetup )
			{// normal setup wait
				MyProcess.WaitForExit();
				ExitCode = MyProcess.ExitCode;
				// This maps an installer-specific success code onto 0. With the default ExitCodeOK
				// of 0, this is a no-op, because SetExitCodeOK never stores 0.
				if( ExitCode == ExitCodeOK )
				{// some of our installers give a special ok code
					ExitCode = 0;
				}// some of our installers give a special ok code
			}// normal setup wait
			else if( RunInstallerBehavior is CIRunMSISetup )
			{
				ExitCode = CGenUtils.WaitForMSISetupExit( MSISETUPWAIT_CLASSNAME, MSISETUPWAIT_WINDOWNAME );
			}
			else if( RunInstallerBehavior is CIRunTextSetup )
			{
				if( IsSetupExeMSIType() )
				{
					ExitCode = CGenUtils.WaitForMSISetupExit( MSISETUPWAIT_CLASSNAME, MSISETUPWAIT_WINDOWNAME );
				}
				else
				{
					// setup.exe which is not msi (innosetup or other)
					ExitCode = WaitForNonMSISetup( WaitWinClass, WaitWinName );
				}
			}
			else
			{
				MyProcess.WaitForExit();
				ExitCode = MyProcess.ExitCode;
			}

			// Only the Process object is disposed here. On the window-wait paths the launched
			// process may still be running.
			MyProcess.Dispose();

			// evaluate results of the process
			if( ExitCode != 0 )
			{
				// 3010 counts as success but records a reboot-required marker in the registry, so
				// the restart is deferred until the whole suite has finished rather than happening
				// mid-sequence.
				if( ExitCode == 3010 )
				{
					// save a marker that we need to reboot at exit
					CGenUtils.SetRegDWORD( CGlobalConsts.REG_MAIN_VELTARA_ROOT, "Software\\Veltara Instrument\\Setup", "RequiresReboot", 1 );
					Result = CGlobalConsts.InstallationCompleteStatus.Success;
				}
				else
				{
					SendSetCursorEvent( new CSendSetCursorEventArgs( Cursors.Default ) );

					string MsgBoxMsg = String.Empty;
					StringBuilder MessageInfo = new StringBuilder();
					// 1602 is a user cancel. Answering Yes stops the whole suite (UserCancelled).
					// No and the default button continue with the next installer. A failed normal
					// installer offers ErrorAbort/ErrorContinueNext the same way, while a patch
					// failure only informs the user and always continues.
					if( ExitCode == 1602 )
					{// user cancelled overall install from the hardware
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_INSTALL_INTERRUPTED" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.UIProductName, 1 );
						MessageInfo.AppendLine( MsgBoxMsg );
						MessageInfo.AppendLine();
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_QUERY" );
						// The main product name is substituted twice because the query string
						// holds two placeholders. Each call replaces one occurrence.
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.SetupInit.MainProductName, 1 );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.SetupInit.MainProductName, 1 );
						MessageInfo.AppendLine( MsgBoxMsg );
						MessageInfo.AppendLine();
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_QUERY_QUESTION" );
						MessageInfo.AppendLine( MsgBoxMsg );
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_YESNO_INSTRUCTIONS" );
						MessageInfo.AppendLine( MsgBoxMsg );
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_NOTE_WILL_BE" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.UIProductName, 1 );
						MessageInfo.Append( MsgBoxMsg );
						if( this.SendSafeMessageBoxEvent( new CSendMessageBoxEventArgs( CBackgroundWin.GetThisAsOwner(), MessageInfo.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) ) == DialogResult.Yes )
						{
							Result = CGlobalConsts.InstallationCompleteStatus.UserCancelled;
						}
						else
						{
							this.SendSetCursorEvent( new CSendSetCursorEventArgs( Cursors.WaitCursor ) );
							Result = CGlobalConsts.InstallationCompleteStatus.UserContinue;
						}
					}// user cancelled overall install from the hardware
					else if( this is CNormalInstaller )
					{
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_INSTALL_UNKNOWN_ERR" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.UIProductName, 1 );
						MessageInfo.AppendLine( MsgBoxMsg );
						MessageInfo.AppendLine();
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_QUERY" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.SetupInit.MainProductName, 1 );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.SetupInit.MainProductName, 1 );
						MessageInfo.AppendLine( MsgBoxMsg );
						MessageInfo.AppendLine();
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_QUERY_QUESTION" );
						MessageInfo.AppendLine( MsgBoxMsg );
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_YESNO_INSTRUCTIONS" );
						MessageInfo.AppendLine( MsgBoxMsg );
						MsgBoxMsg = CLocalStr.GetRCStr( "CBASEINSTALLER_USERABORT_NOTE_WILL_NOT_BE" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", this.UIProductName, 1 );
						MessageInfo.Append( MsgBoxMsg );
						if( this.SendSafeMessageBoxEvent( new CSendMessageBoxEventArgs( CBackgroundWin.GetThisAsOwner(), MessageInfo.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) ) == DialogResult.Yes )
						{
							Result = CGlobalConsts.InstallationCompleteStatus.ErrorAbort;
						}
						else
						{
							this.SendSetCursorEvent( new CSendSetCursorEventArgs( Cursors.WaitCursor ) );
							Result = CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext;
						}
					}
					else if( this is CPatchInstaller )
					{
						// the setup goes ahead and continues the install when a patch installer fails
						CPatchInstaller PInstaller = this as CPatchInstaller;
						MsgBoxMsg = CPatchInstaller.GetPatchErrorString( PInstaller );
						MsgBoxMsg += Environment.NewLine + Environment.NewLine + CLocalStr.GetRCStr( "CBASEINSTALLER_PATCHERR_SETUPCONTINUES" );
						CLocalStr.SubstituteStrByIndex( ref MsgBoxMsg, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1 );
                        SendSafeMessageBoxEvent(new CSendMessageBoxEventArgs(CBackgroundWin.GetThisAsOwner(), MsgBoxMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1));

                        SendSetCursorEvent(new CSendSetCursorEventArgs(Cursors.WaitCursor));

						Result = CGlobalConsts.InstallationCompleteStatus.ErrorContinueNext;
					}
				}
			}
			else
			{
				Result = CGlobalConsts.InstallationCompleteStatus.Success;
			}

			// Status is stored and logged on every completed path, including the early
			// UnableToStart return, so the run-time log always reflects the final outcome.
			InstallCompleteStatus = Result;
			LogRunTimeInstallerInfo( FullCmdLine );

			return Result;
		}// end of func


		/////// public properties

		public bool Ignore
		{
			set{ m_IgnoreFlag = value; }
			get{ return m_IgnoreFlag; }
		}// end of prop

		public string InstallerFilespec
		{
			set{ m_InstallerFilespec = value; }
			get{ return m_InstallerFilespec; }
		}// end of prop

		public string InstallerFilespecSetup
		{
			set{ m_InstallerFilespecSetup = value; }
			get{ return m_InstallerFilespecSetup; }
		}// end of prop

		public string UIProductName
		{
			set{ m_UIProductName = value; }
			get{ return m_UIProductName; }
		}// end of prop

		public string MSIProductName
		{
			set{ m_MSIProductName = value; }
			get{ return m_MSIProductName; }
		}// end of prop

		public CGlobalConsts.RepresentedProductType ProductType
		{
			set{ m_ProductType = value; }
			get{ return m_ProductType; }
		}// end of prop

		public int PriorityOrder
		{
			set{ m_PriorityOrder = value; }
			get{ return m_PriorityOrder; }
		}// end of prop

		public bool IsSelected
		{
			set{ m_IsSelected = value; }
			get{ return m_IsSelected; }
		}// end of prop

		public string TextFilePath
		{
			set{ m_TextFilePath = value; }
			get{ return m_TextFilePath; }
		}// end of prop

		public CGlobalConsts.InstallationCompleteStatus InstallCompleteStatus
		{
			set{ m_InstallCompleteStatus = value; }
			get{ return m_InstallCompleteStatus; }
		}// end of prop

		public IRunInstaller RunInstallerBehavior
		{
			set{ m_IRunInstaller = value; }
			get{ return m_IRunInstaller; }
		}// end of prop

		public string WaitWinClass
		{
			set{ m_WaitWinClass = value; }
			get{ return m_WaitWinClass; }
		}// end of prop

		public string WaitWinName
		{
			set{ m_WaitWinName = value; }
			get{ return m_WaitWinName; }
		}// end of prop

		public string SourceFolder
		{
			set{ m_SourceFolder = value; }
			get{ return m_SourceFolder; }
		}// end of prop

		public string InstallCMDLine
		{
			set{ m_InstallCMDLine = value; }
			get{ return m_InstallCMDLine; }
		}// end of prop

		public CSetupInit SetupInit
		{
			get{ return m_SetupInit; }
		}// end of prop

		public string SetupOnlyArgs
		{
			set{ this.m_SetupOnlyArgs = value; }
			get{ return m_SetupOnlyArgs; }
		}// end of prop

		public bool ForceNonMSISetup
		{
			set{ m_ForceNonMSISetup = value; }
			get{ return m_ForceNonMSISetup; }
		}// end of prop

		public int ExitCodeOK
		{
			set{ m_ExitCodeOK = value; }
			get{ return m_ExitCodeOK; }
		}// end of prop

		public OSBitsInfo OSBitsInformation
		{
			set{ m_OSBitsInfo = value; }
			get{ return m_OSBitsInfo; }
		}// end of prop


		// useful utility functions


		public bool IsSetupExeMSIType()
		{
			bool IsMSIType = false;
			if( ForceNonMSISetup )
			{
				return IsMSIType;
			}
			if( (this.WaitWinClass == null || this.WaitWinClass.Length == 0) && (this.WaitWinName == null || this.WaitWinName.Length == 0) )
			{// assume MSI when no specific window to wait for was given
				IsMSIType = true;
			}
			return IsMSIType;
		}// end of func


		// useful file utility functions

		protected bool OpenMSIDB()
		{
			bool IsOK = false;
			if( this.MSIDBHandle != IntPtr.Zero )
			{// handle already valid
				return true;
			}// handle already valid
			uint Results = CNativeMethods.MsiOpenDatabase( this.InstallerFilespec, CNativeMethods.MSIDBOPEN_READONLY, ref m_DBHandle );
			if( Results == 0 && this.MSIDBHandle != IntPtr.Zero )
			{
				IsOK = true;
			}
			return IsOK;
		}// end of func

		protected void CloseMSIDB()
		{
            CNativeMethods.MsiCloseHandle(this.MSIDBHandle);
			// Resetting to zero lets OpenMSIDB reopen later, and it keeps the open check in
			// OpenMSIDB meaningful.
			MSIDBHandle = IntPtr.Zero;
		}// end of func

		/// <summary>
		/// Reads Ignore, PriorityOrder and Type from the MSI. Once Ignore is "1", nothing else is
		/// read, so an ignored package keeps its default priority (-1) and type. The database stays
		/// open on success for further reads by the caller.
		/// </summary>
		protected void GetBaseMSIFileParams()
		{
			// only open the MSI if we need to
			if( this.OpenMSIDB() )
			{
				if( File.Exists( this.InstallerFilespec ) )
				{
					// these are all required
					string RawVal = this.GetMSIDBProperty( "Ignore", string.Empty );
					this.SetIgnoreFlag( RawVal );
					if( this.Ignore )
					{// dont bother reading the rest of the props
						return;
					}// dont bother reading the rest of the props
					RawVal = this.GetMSIDBProperty( "PriorityOrder", string.Empty );
					this.SetPriorityOrder( RawVal, this.InstallerFilespec );
					RawVal = this.GetMSIDBProperty( "Type", string.Empty ); // possible required.
					this.ProductType = CInstallerFactory.GetProductType( RawVal );
				}// installer file present
				else
				{
					this.CloseMSIDB();
					CExceptionHandler.CaptureParamError( CaptureParamErrType.CFileNotFoundException, CLocalStr.GetRCStr( "CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB" ), this.InstallerFilespec, String.Empty, String.Empty );
				}
			}// open msi file
			else
			{
				// Closing after a failed open is harmless because the handle is still zero or is
				// reset to zero.
				this.CloseMSIDB();
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CFileNotFoundException, CLocalStr.GetRCStr( "CBASEINSTALLER_EXCP_CANT_OPEN_MSIDB" ), this.InstallerFilespec, String.Empty, String.Empty );
			}
		}// end of func

		protected void GetBaseTxtFileParams()
		{
			// only open the txt file if we need to
			if( File.Exists( this.TextFilePath ) )
			{
				// these are all required
				string RawVal = this.GetTxtFileParam( "Ignore", string.Empty );
				this.SetIgnoreFlag( RawVal );
				if( this.Ignore )
				{// dont bother reading the rest of the props
					return;
				}// dont bother reading the rest of the props
				RawVal = this.GetTxtFileParam( "PriorityOrder", string.Empty );
				this.SetPriorityOrder( RawVal, this.TextFilePath );
				RawVal = this.GetTxtFileParam( "Type", string.Empty ); // possible required
				this.ProductType = CInstallerFactory.GetProductType( RawVal );
			}// open text file
			else
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CFileNotFoundException, CLocalStr.GetRCStr( "CBASEINSTALLER_EXCP_CANT_READ_TEXTFILE" ), this.TextFilePath, String.Empty, String.Empty );
			}
		}// end of func

		/// <summary>
		/// Patch settings come only from the text file. ProductName is required, and MSIProductName
		/// falls back to it. That is why UIProductName must be set before SetMSIProductNameTxtFile
		/// runs.
		/// </summary>
		protected void GetBasePatchParams()
		{
			// only open the text file if we need to
			if( File.Exists( this.TextFilePath ) )
			{
				// these are all required
				string RawVal = this.GetTxtFileParam( "Ignore", string.Empty );
				this.SetIgnoreFlag( RawVal );
				if( this.Ignore )
				{// dont bother reading the rest of the props
					return;
				}// dont bother reading the rest of the props
				RawVal = this.GetTxtFileParam( "PriorityOrder", string.Empty );
				this.SetPriorityOrder( RawVal, this.TextFilePath );
				// The lowercase sentinel still matches the case-insensitive check in
				// GetTxtFileParamRequired, so a missing key is reported as a bad required
				// parameter.
				this.UIProductName = this.GetTxtFileParamRequired( "ProductName", "BadRequiredParam".ToLower( CultureInfo.CurrentCulture ) );
				RawVal = this.GetTxtFileParam( "MSIProductName", string.Empty );
				this.SetMSIProductNameTxtFile( RawVal );
			}// open text file
			else
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CFileNotFoundException, CLocalStr.GetRCStr( "CBASEINSTALLER_EXCP_CANT_READ_TEXTFILE" ), this.TextFilePath, String.Empty, String.Empty );
			}
		}// end of func


		// data retrieval functions for text files and msi files

		protected string GetTxtFileParamRequired( string KeyName, string DefStr )
		{
			string RetVal = DefStr;
			RetVal = this.GetTxtFileParam( KeyName, DefStr );
			// Both an empty value and the "BadRequiredParam" sentinel, compared
			// case-insensitively, count as missing. Whether reporting the error stops execution
			// depends on the exception handler.
			if( ( string.Compare( RetVal, "BadRequiredParam", true, CultureInfo.InvariantCulture ) == 0 ) || ( RetVal.Length <= 0 ) )
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ), this.TextFilePath, KeyName, RetVal );
			}
			return RetVal;
		}// end of func

		protected string GetTxtFileParam( string KeyName, string DefStr )
		{
			return CInstallerFactory.GetParamFromTxtFile( KeyName, DefStr, this.TextFilePath );
		}// end of func

		protected string GetMSIDBProperty( string PropertyName, string DefStr )
		{
			return CInstallerFactory.GetMSIPropertyFromDB( PropertyName, DefStr, this.MSIDBHandle );
		}// end of func
		
		protected string GetMSIDBPropertyRequired( string PropertyName, string DefStr )
		{
			string RetVal = DefStr;
			RetVal = this.GetMSIDBProperty( PropertyName, DefStr );
			if( ( string.Compare( RetVal, "BadRequiredParam", true, CultureInfo.InvariantCulture ) == 0 ) || ( RetVal.Length <= 0 ) )
			{
				// The database is closed before the error is reported so the handle does not leak
				// if the error handler throws.
				CloseMSIDB();
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ), this.InstallerFilespec, PropertyName, RetVal );
			}
			return RetVal;
		}// end of func


		// data logging and debug helpers

		protected void GetBaseLogParams( ref StringBuilder AllData )
		{
			this.AddParamToLogBuilder( ref AllData, "Ignore", this.Ignore.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "InstallerFilespec", this.InstallerFilespec );
			this.AddParamToLogBuilder( ref AllData, "InstallerFilespecSetup", this.InstallerFilespecSetup );
			this.AddParamToLogBuilder( ref AllData, "UIProductName", this.UIProductName );
			this.AddParamToLogBuilder( ref AllData, "MSIProductName", this.MSIProductName );
			this.AddParamToLogBuilder( ref AllData, "ProductType", this.ProductType.ToString() );
			this.AddParamToLogBuilder( ref AllData, "PriorityOrder", this.PriorityOrder.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "IsSelected", this.IsSelected.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "TextFilePath", this.TextFilePath );
			this.AddParamToLogBuilder( ref AllData, "InstallCMDLine", this.InstallCMDLine );
			this.AddParamToLogBuilder( ref AllData, "WaitWinClass", this.WaitWinClass );
			this.AddParamToLogBuilder( ref AllData, "WaitWinName", this.WaitWinName );
			this.AddParamToLogBuilder( ref AllData, "InstallCompleteStatus", this.InstallCompleteStatus.ToString() );
			this.AddParamToLogBuilder( ref AllData, "SourceFolder", this.SourceFolder );
			this.AddParamToLogBuilder( ref AllData, "SetupOnlyArgs", this.SetupOnlyArgs );
			this.AddParamToLogBuilder( ref AllData, "ForceNonMSISetup", this.ForceNonMSISetup.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "ExitCodeOK", this.ExitCodeOK.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "OSBitInfo", this.OSBitsInformation.ToString() );
		}// end of func

		protected void AddParamToLogBuilder( ref StringBuilder LogBuilder, string ParamName, string ParamValue )
		{
			// <PARAM NAME="Ignore">1</PARAM>
			LogBuilder.Append( "<" );
			LogBuilder.Append( XMLTAG_PARAM.ToUpper( CultureInfo.CurrentCulture ) );
			LogBuilder.Append( " " );
			LogBuilder.Append( XMLATTRIB_NAME.ToUpper( CultureInfo.CurrentCulture ) );
			LogBuilder.Append( "=" );
			LogBuilder.Append( "\"" );
			LogBuilder.Append( ParamName );
			LogBuilder.Append( "\">" );
			LogBuilder.Append( ParamValue );
			LogBuilder.Append( "</" );
			LogBuilder.Append( XMLTAG_PARAM.ToUpper( CultureInfo.CurrentCulture ) );
			LogBuilder.Append( ">" );
		}// end of func


		// auto generate txt files functions

		protected string AutoGenTextFileFilespec( string RootFolderspec, string FileExt )
		{
			// RootFolderspec has been quality checked already
			// FileExt comes with . or without is handled here

			string DataTxtSpec = this.SourceFolder;

			// When both filespecs are set, the MSI filespec takes precedence over the setup exe.
			if( this.InstallerFilespec.Length > 0 && this.InstallerFilespecSetup.Length > 0 )
			{
				DataTxtSpec += Path.GetFileName( this.InstallerFilespec );
			}
			else if( this.InstallerFilespec.Length <= 0 && this.InstallerFilespecSetup.Length <= 0 )
			{
				DataTxtSpec = string.Empty;
				return DataTxtSpec;
			}
			else if( this.InstallerFilespec.Length > 0 && this.InstallerFilespecSetup.Length <= 0 )
			{
				DataTxtSpec += Path.GetFileName( this.InstallerFilespec );
			}
			else if( this.InstallerFilespec.Length <= 0 && this.InstallerFilespecSetup.Length > 0 )
			{
				DataTxtSpec += Path.GetFileName( this.InstallerFilespecSetup );
			}

			string InstallerExt = Path.GetExtension( DataTxtSpec );
			if( ! InstallerExt.StartsWith( "." ) )
			{
				InstallerExt += ".";
			}
			// This assumes SourceFolder starts with RootSetupFolder. A shorter string would make
			// Remove throw.
			DataTxtSpec = DataTxtSpec.Remove( 0, this.SetupInit.RootSetupFolder.Length );
			DataTxtSpec = DataTxtSpec.Replace( Path.DirectorySeparatorChar.ToString(), "_" );
			if( DataTxtSpec.StartsWith( "_" ) )
			{
				DataTxtSpec = DataTxtSpec.Remove( 0, 1 );
			}
			if( ! FileExt.StartsWith( "." ) )
			{
				FileExt = "." + FileExt;
			}
			// remove the installerExt characters
			DataTxtSpec = DataTxtSpec.Remove( DataTxtSpec.Length - InstallerExt.Length, InstallerExt.Length );
			// and use the correct file extension
			DataTxtSpec = DataTxtSpec + FileExt;
			// its lower case
			DataTxtSpec = RootFolderspec.ToLower( CultureInfo.CurrentCulture ) + DataTxtSpec.ToLower( CultureInfo.CurrentCulture );

			return DataTxtSpec;

		}// end of func

		/// <summary>
		/// Splits the chosen installer filespec into its folder relative to the root setup folder,
		/// without a trailing separator, and its file name. The refs are left untouched when both
		/// filespecs are empty.
		/// </summary>
		protected void AutoGenTextFileProdDirInstallName( ref string ProdDir, ref string InstallName )
		{
			// ProdDir is a the path only after the root folder
			// InstallName is a the filname only for the install file
			
			// find out which of the filespecs to use, take advantage of the fact that
			// either one or both will contain a valid filepec

			string TrimorInstallerFilespec = string.Empty;
			string TrimmedInstallerFilespecFileName = string.Empty;
			if( this.InstallerFilespec.Length > 0 && this.InstallerFilespecSetup.Length > 0 )
			{
				TrimorInstallerFilespec = Path.GetDirectoryName( this.InstallerFilespec );
				TrimmedInstallerFilespecFileName = Path.GetFileName( this.InstallerFilespec );
			}
			else if( this.InstallerFilespec.Length <= 0 && this.InstallerFilespecSetup.Length <= 0 )
			{
				return;
			}
			else if( this.InstallerFilespec.Length > 0 && this.InstallerFilespecSetup.Length <= 0 )
			{
				TrimorInstallerFilespec = Path.GetDirectoryName( this.InstallerFilespec );
				TrimmedInstallerFilespecFileName = Path.GetFileName( this.InstallerFilespec );
			}
			else if( this.InstallerFilespec.Length <= 0 && this.InstallerFilespecSetup.Length > 0 )
			{
				TrimorInstallerFilespec = Path.GetDirectoryName( this.InstallerFilespecSetup );
				TrimmedInstallerFilespecFileName = Path.GetFileName( this.InstallerFilespecSetup );
			}

			TrimorInstallerFilespec = CGenUtils.FixPath( TrimorInstallerFilespec );
			if( TrimorInstallerFilespec.StartsWith( this.SetupInit.RootSetupFolder ) )
			{
				TrimorInstallerFilespec = TrimorInstallerFilespec.Remove( 0, this.SetupInit.RootSetupFolder.Length );
			}
			if( TrimorInstallerFilespec.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
			{// we don't want a trailing DirectorySeparatorChar
				TrimorInstallerFilespec = TrimorInstallerFilespec.Remove( TrimorInstallerFilespec.Length - 1, 1 );
			}

			ProdDir = TrimorInstallerFilespec;
			InstallName = TrimmedInstallerFilespecFileName;

		}// end of func



		// core installer parms validation functions, add to these and use them if needed
		// propagate the changes through all Installer classes

		protected void SetUIProductNameMSIFile( string RawVal )
		{
			// UiProductName comes from within the client installer
			// overall setup will not provide this value
			// method so that UIProductName can be required or not if necessary
			if( (RawVal.Length <= 0) || ( string.Compare( "BadRequiredParam", RawVal, true, CultureInfo.InvariantCulture ) == 0 ) )
			{
				UIProductName = this.MSIProductName;
				return;
			}
			UIProductName = RawVal;
		}// end of func

		protected void SetMSIProductNameTxtFile( string RawVal )
		{
			// msi product name comes from with the overall setup product name and not from the client installer
			// method so that UIProductName can be required or not if necessary
			if( (RawVal.Length <= 0) || ( string.Compare( "BadRequiredParam", RawVal, true, CultureInfo.InvariantCulture ) == 0 ) )
			{
				MSIProductName = this.UIProductName;
				return;
			}
			MSIProductName = RawVal;
		}// end of func


		/// <summary>
		/// When AllowEmpty is true, a missing value on either side counts as a match. Any mismatch
		/// is reported through the exception handler and also returned as false.
		/// </summary>
		protected bool CmpInstallerPropertyStrings( string PropertyStr1, string PropertyStr2, string ParamInfoStr, bool IgnoreCase, bool AllowEmpty )
		{
			bool IsOK = false;
			if( AllowEmpty )
			{// allows prop to be not there at all
				if( (PropertyStr1 == null || PropertyStr1.Length == 0) || (PropertyStr2 == null || PropertyStr2.Length == 0) )
				{
					IsOK = true;
				}
				else if( string.Compare( PropertyStr1, PropertyStr2, IgnoreCase, CultureInfo.InvariantCulture ) == 0 )
				{
					IsOK = true;
				}
			}// allows prop to be not there at all
			else
			{
				if( string.Compare( PropertyStr1, PropertyStr2, IgnoreCase, CultureInfo.InvariantCulture ) == 0 )
				{
					IsOK = true;
				}
			}
			if( ! IsOK )
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, this.GetCmpInstallerPropsErrorString(), PropertyStr1, ParamInfoStr, PropertyStr2 );
			}
			return IsOK;
		}// end of func

		protected bool CmpInstallerPropertyBools( bool Prop1, bool Prop2, string ParamInfoStr )
		{
			bool IsOK = true;
			if( Prop1 != Prop2 )
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, this.GetCmpInstallerPropsErrorString(), Prop1.ToString( CultureInfo.CurrentCulture ), ParamInfoStr, Prop2.ToString( CultureInfo.CurrentCulture ) );
				IsOK = false;
			}
			return IsOK;
		}// end of func

		protected string GetCmpInstallerPropsErrorString()
		{
			StringBuilder ErrStr = new StringBuilder( CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ) );
			ErrStr.AppendLine();
			ErrStr.AppendLine( CLocalStr.GetRCStr( "CNORMALINSTALLER_DRVRONLY_PARAM_BAD" ) );
			ErrStr.Append( CLocalStr.GetRCStr( "CNORMALINSTALLER_DRVRONLY_PROD_NAME" ) );
			ErrStr.Append( " " );
			ErrStr.Append( this.UIProductName );
			return ErrStr.ToString();
		}// end of func

		/// <summary>
		/// Compares two filespecs after removing their respective root prefixes. One side uses the
		/// original root length and the other uses the current root length, so builds made in
		/// different root folders still compare equal. Each trim keeps the separator before the
		/// relative part (length - 1).
		/// </summary>
		protected bool CmpInstallerPropertyFilespecs( string Filespec1, string Filespec2, string ParamInfoStr, bool IgnoreCase, bool AllowEmpty )
		{
			bool IsOK = false;
			string TrimmedPath1 = string.Empty;
			string TrimmedPath2 = string.Empty;
			int TrimLen1 = 0;
			int TrimLen2 = 0;
			if( AllowEmpty )
			{// allows prop to be not there at all
				if( string.IsNullOrEmpty( Filespec1 ) || string.IsNullOrEmpty( Filespec2 ) )
				{// either might be empty if build was done in different locations on different days
					IsOK = true;
				}
				else
				{
					if( ! string.IsNullOrEmpty( Filespec1 ) )
					{
						TrimLen1 = ( this.SetupInit.RootFolderOriginalLen - 1 );
						if( TrimLen1 < 0 )
							TrimLen1 = 0;
						// When the root is longer than the path, the trim is clamped so that
						// Substring stays in range and keeps just the last character.
						if( TrimLen1 > ( Filespec1.Length ) )
						{
							TrimLen1 = Filespec1.Length - 1;
						}
					}// not empty
					TrimmedPath1 = Filespec1.Substring( TrimLen1 );
					if( ! string.IsNullOrEmpty( Filespec2 ) )
					{
						TrimLen2 = ( this.SetupInit.RootSetupFolder.Length - 1 );
						if( TrimLen2 < 0 )
							TrimLen2 = 0;
						if( TrimLen2 > ( Filespec2.Length ) )
						{
							TrimLen2 = Filespec2.Length - 1;
						}
					}// not empty
					TrimmedPath2 = Filespec2.Substring( TrimLen2 );
					if( string.Compare( TrimmedPath1, TrimmedPath2, IgnoreCase, CultureInfo.InvariantCulture ) == 0 )
					{
						IsOK = true;
					}
				}
			}// allows prop to be not there at all
			else
			{// must be there
				// When AllowEmpty is false, a missing filespec on either side is a mismatch.
				if( !string.IsNullOrEmpty( Filespec1 ) && !string.IsNullOrEmpty( Filespec2 ) )
				{// assume both are there, if not, flag an error
					TrimLen1 = ( this.SetupInit.RootFolderOriginalLen - 1 );
					if( TrimLen1 < 0 )
						TrimLen1 = 0;
					if( TrimLen1 > ( Filespec1.Length ) )
					{
						TrimLen1 = Filespec1.Length - 1;
					}
					TrimmedPath1 = Filespec1.Substring( TrimLen1 );
					TrimLen2 = ( this.SetupInit.RootSetupFolder.Length - 1 );
					if( TrimLen2 < 0 )
						TrimLen2 = 0;
					if( TrimLen2 > ( Filespec2.Length ) )
					{
						TrimLen2 = Filespec2.Length - 1;
					}
					TrimmedPath2 = Filespec2.Substring( TrimLen2 );
					if( string.Compare( TrimmedPath1, TrimmedPath2, IgnoreCase, CultureInfo.InvariantCulture ) == 0 )
					{
						IsOK = true;
					}
				}// assume both are there, if not, flag an error
			}// must be there
			if( ! IsOK )
			{
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, this.GetCmpInstallerPropsErrorString(), Filespec1, ParamInfoStr, Filespec2 );
			}
			return IsOK;
		}// end of func


		protected void ValidateGUIDParam( string GuidStr, bool IsSrcMSIFile, bool AllowEmpty )
		{
			// throws error on invalid string
			// NOTE: CFG1 has never validated the actual Guid matches the name of the client installer, so we don't check either
			// this validation could only be done on MSI type packages, not text file packages unless
			// this prop were added to the txt file as someone may have put the GUID in there instead of the MSI
			bool IsOK = false;
			if( AllowEmpty )
			{// allows prop to be not there at all
				if( string.IsNullOrEmpty( GuidStr ) || CGenUtils.IsValidMSIGUIDString( GuidStr ) )
				{
					IsOK = true;
				}
			}// allows prop to be not there at all
			else
			{
				if( CGenUtils.IsValidMSIGUIDString( GuidStr ) )
				{
					IsOK = true;
				}
			}
			if( ! IsOK )
			{
				string InstallerPath = string.Empty;
				if( IsSrcMSIFile )
				{
					InstallerPath = this.InstallerFilespec;
				}
				else
				{
					// return the path to the txt ini file
					InstallerPath = this.TextFilePath;
				}
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ), InstallerPath, GuidStr, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_GUID" ) );
			}
		}// end of func

		/// <summary>
		/// Only a nonzero integer sets the flag. Blank, zero or non-numeric values leave the
		/// current value unchanged; they never clear it.
		/// </summary>
		protected void SetForceNonMSISetup( string RawVal )
		{
			// 1). don't force, is MSI
			// if blank or null or 0
			// 2). force, is not MSI, but some kind of other setup exe file
			// if is greater than 0
			if( (RawVal != null) && (RawVal.Length > 0) )
			{
				int Val = 0;
				if( int.TryParse( RawVal, out Val ) )
				{
					if( Val != 0 )
					{
						// we want to capture the exit code and bypass MSI waiting
						ForceNonMSISetup = true;
					}// set flag
				}// valid int
			}// something in param value
		}// end of func

		/// <summary>
		/// Zero and unparsable values are ignored, so ExitCodeOK keeps its previous value, which
		/// starts at 0.
		/// </summary>
		protected void SetExitCodeOK( string RawVal )
		{
			if( (RawVal != null) && (RawVal.Length > 0) )
			{
				int Val = 0;
				if( int.TryParse( RawVal, out Val ) )
				{
					if( Val != 0 )
					{
						ExitCodeOK = Val;
					}// set flag
				}// valid int
			}// something in param value
		}// end of func

		/// <summary>
		/// Unknown or empty values leave OSBitsInformation as None. The case-insensitive compares
		/// make the earlier ToLower irrelevant to matching.
		/// </summary>
		protected void SetOSBitInfo(string RawVal)
		{
			this.OSBitsInformation = OSBitsInfo.None;
			if( (RawVal != null) && (RawVal.Length > 0) )
			{
				RawVal = RawVal.ToLower();
				if( string.Compare( RawVal, OSBITSINFO_32BITREQUIRED, true ) == 0 )
				{
					this.OSBitsInformation = OSBitsInfo.Requires32Bit;
				}
				else if( string.Compare( RawVal, OSBITSINFO_64BITREQUIRED, true ) == 0 )
				{
					this.OSBitsInformation = OSBitsInfo.Requires64Bit;
				}
				else if( string.Compare( RawVal, OSBITSINFO_IS32BIT, true ) == 0 )
				{
					this.OSBitsInformation = OSBitsInfo.Is32Bit;
				}
				else if( string.Compare( RawVal, OSBITSINFO_IS64BIT, true ) == 0 )
				{
					this.OSBitsInformation = OSBitsInfo.Is64Bit;
				}
			}// something in param value
		}// end of func



		///// private methods and props


		protected CBackgroundWin BackWindow
		{
			get{ return m_BackWin; }
		}// end of prop

		protected IntPtr MSIDBHandle
		{
			set{ m_DBHandle = value; }
			get{ return m_DBHandle; }
		}// end of prop

		/// <summary>
		/// Only the exact value "1" ignores the installer. Anything else, including empty, clears
		/// the flag.
		/// </summary>
		private void SetIgnoreFlag( string RawVal )
		{
			if( string.Compare( RawVal, "1", true, CultureInfo.InvariantCulture ) == 0 )
			{
				Ignore = true;
			}
			else
			{
				Ignore = false;
			}
		}// end of func

		/// <summary>
		/// A missing, non-numeric or negative priority order is reported as a bad required
		/// parameter. PriorityOrder is still assigned afterward, so it can end up as -1.
		/// </summary>
		private void SetPriorityOrder( string RawVal, string Filespec )
		{
			int Val = -1;
			// note: some installers have bad priority orders (CVIRuntimeInst.exe is priority order 6, should be 2), so if those tools
			// are corrected, there will be too many support issues if we are very broken in priority orders
			try
			{
				Val = int.Parse( RawVal, CultureInfo.CurrentCulture );
			}
			catch
			{
				Val = -1; // error path uses this value
			}
			if( Val < 0 || Val == -1 )
			{// error
				// This also runs for text-file installers. There the handle is normally zero.
				CloseMSIDB();
				CExceptionHandler.CaptureParamError( CaptureParamErrType.CBadRequiredParamException, CLocalStr.GetRCStr( "CINSTALLERFACTORY_EXCP_BAD_REQUIRED_PARAM" ), Filespec, "PriorityOrder", RawVal );
			}
			PriorityOrder = Val;
		}// end of func

		/// <summary>
		/// A nonzero DWORD in the registry value shows the full command line before every launch,
		/// as a debugging aid.
		/// </summary>
		private void ShowCmdLineDlg( string FullCmdLine )
		{
			// shows the command that will be shell executing
			int ShowCommand = CGenUtils.GetRegDWORD( CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup", "DlgCmdLine", 0 );
			if( ShowCommand != 0 )
			{// show it
				SendSafeMessageBoxEvent( new CSendMessageBoxEventArgs( CBackgroundWin.GetThisAsOwner(), FullCmdLine, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1 ) );
			}// show it
		}// end of func

		/// <summary>
		/// Appends one &lt;INSTALLER&gt; block per run to RunInstallers.xml in the user temp
		/// folder, and only when run-time logging is enabled. Values are written unescaped by
		/// AddParamToLogBuilder.
		/// </summary>
		private void LogRunTimeInstallerInfo( string FullCmdLine )
		{
			if( ! SetupInit.RunTimeLoggingIsEnabled )
			{// done
				return;
			}// done
			StringBuilder AllData = new StringBuilder( "<" );
			AllData.Append( XMLTAG_INSTALLER.ToUpper( CultureInfo.CurrentCulture ) );
			AllData.Append( ">" );
			this.AddParamToLogBuilder( ref AllData, "UIProductName", this.UIProductName );
			this.AddParamToLogBuilder( ref AllData, "MSIProductName", this.MSIProductName );
			this.AddParamToLogBuilder( ref AllData, "InstallerFilespec", this.InstallerFilespec );
			this.AddParamToLogBuilder( ref AllData, "InstallerFilespecSetup", this.InstallerFilespecSetup );
			this.AddParamToLogBuilder( ref AllData, "InstallCMDLine", this.InstallCMDLine );
			this.AddParamToLogBuilder( ref AllData, "IsSelected", this.IsSelected.ToString( CultureInfo.CurrentCulture ) );
			this.AddParamToLogBuilder( ref AllData, "InstallCompleteStatus", this.InstallCompleteStatus.ToString() );
			this.AddParamToLogBuilder( ref AllData, "CmdLine", FullCmdLine );
			this.AddParamToLogBuilder( ref AllData, "SourceFolder", this.SourceFolder );
			this.AddParamToLogBuilder( ref AllData, "OSBitInfo", this.OSBitsInformation.ToString() );
			AllData.Append( "</" );
			AllData.Append( XMLTAG_INSTALLER.ToUpper( CultureInfo.CurrentCulture ) );
			AllData.Append( ">" );
			CGenUtils.SendTextBlockToLogFile( CGenUtils.GetUserTempFolder() + "RunInstallers.xml", AllData.ToString() );
		}// end of func


		// external exe waiting

		private static int WaitForNonMSISetup( string ClassName, string WindowName )
		{
			// window creation is asynchronous, so wait up to 2 minutes for the setup window
			// to show up, then up to 15 minutes for it to go away
			int ExitCode = 1625;
			DateTime StartTime = DateTime.Now;
			TimeSpan Elapsed = StartTime.Subtract( StartTime );
			TimeSpan TimeLimit = TimeSpan.FromMinutes( 2 );
			IntPtr WindowPtr = IntPtr.Zero;
			// main waiting loop
			while( WindowPtr == IntPtr.Zero && Elapsed < TimeLimit )
			{
				// Polling every 50 ms while pumping messages keeps the UI responsive during a wait
				// that can last up to 17 minutes in total.
				System.Threading.Thread.Sleep( 50 );
				Application.DoEvents();
				WindowPtr = CNativeMethods.FindWindow( ClassName, WindowName );
				Elapsed = DateTime.Now.Subtract( StartTime );
			}// end of loop waiting for window creation
			if( WindowPtr != IntPtr.Zero )
			{// window found, wait for its demise
				StartTime = DateTime.Now;
				Elapsed = StartTime.Subtract( StartTime );
				TimeLimit = TimeSpan.FromMinutes( 15 );
				while( WindowPtr != IntPtr.Zero && Elapsed < TimeLimit )
				{
					System.Threading.Thread.Sleep( 50 );
					Application.DoEvents();
					WindowPtr = CNativeMethods.FindWindow( ClassName, WindowName );
					Elapsed = DateTime.Now.Subtract( StartTime );
				}// end of loop waiting for window destruction
				// A window still present after the 15-minute limit leaves ExitCode at 1625, so a
				// slow setup is reported as failed even if it later finishes.
				if( WindowPtr == IntPtr.Zero )
				{// setup is finished
					ExitCode = 0;
				}
			}
			return ExitCode;
		}// end of func


		/// <summary>
		/// Returns the 8.3 short form of the file's folder, with a trailing separator. A short name
		/// exists only for a path that exists, so an empty file is created and deleted afterward.
		/// If the short-name lookup fails, the long folder from GetDirectoryName is returned
		/// without a trailing separator.
		/// </summary>
		private static string GenerateShortFolderpec( string LongFilespec )
		{
			// this function is to be used on a filespec like:
			// drive:\verylongpath\MyMsi.log
			// it will return
			// drive:\VeryL~1\

			// return just the folder
			string ShortFolderpec = Path.GetDirectoryName( LongFilespec );

			// create the file so its short path can be retrieved, then delete it
			FileInfo LognameShortpath = new FileInfo( LongFilespec );
			if( LognameShortpath.Exists )
			{
				LognameShortpath.Attributes = FileAttributes.Normal;
				LognameShortpath.Delete();
			}
			TextWriter TextFileWriter = LognameShortpath.CreateText();
			TextFileWriter.Close();

			// The first call with a null buffer returns the required buffer size. The second call
			// fills the buffer.
			int Result = CNativeMethods.GetShortPathName( LognameShortpath.FullName, null, 0 );
			if( Result > 0 )
			{// returns 0 on failure
				StringBuilder ShortPath = new StringBuilder( Result + 2 );
				Result = CNativeMethods.GetShortPathName( LognameShortpath.FullName, ShortPath, Result );
				if( ShortPath.Length > 0 )
				{// call succeeded
					// use the short portion of path
					int TrimIndex = ShortPath.ToString().LastIndexOf( Path.DirectorySeparatorChar );
					ShortFolderpec = ShortPath.ToString().Substring( 0, TrimIndex + 1 );
				}// succeeded
			}// call has possibility to work
			LognameShortpath.Refresh();
			if( LognameShortpath.Exists )
			{
				LognameShortpath.Attributes = FileAttributes.Normal;
				LognameShortpath.Delete();
			}
			return ShortFolderpec;
		}// end of func

		/// <summary>
		/// Builds an MSI verbose-logging argument ("/l*v path") that writes to a log folder under
		/// MSILogFolderspec. Returns an empty string when LogFlag is false. The folder is shortened
		/// and spaces are removed from the file name so the unquoted path stays a single argument.
		/// For example, product "My App" logs to ShortFolder + "MyApp.log".
		/// </summary>
		public static string GenerateMSILoggingStr( string MSILogFolderspec, string MSIProdName, bool LogFlag )
		{
			string MSILogCmdLine = string.Empty;
			if( LogFlag )
			{
				// we are logging
				string FolderspecToLogFile = CGenUtils.FixPath( MSILogFolderspec + "DRANONOSetupLogs" );
				// instantiate an object to rep the logging folder
				DirectoryInfo LogDir = new DirectoryInfo( FolderspecToLogFile );
				if( ! LogDir.Exists )
				{// confirm we can create it
					LogDir.Create();
				}// confirm we can create it
				string LogFileName = MSIProdName + ".log";
				string LongFilespec = FolderspecToLogFile + LogFileName;
				// This is called before spaces are stripped, so the temporary file uses the
				// original name. Only the folder part of its short path is used.
				string ShortFolderpec = GenerateShortFolderpec( LongFilespec );
				LogFileName = LogFileName.Replace( " ", string.Empty ); // no spaces
				string FullFilespec = ShortFolderpec + LogFileName;
				MSILogCmdLine = "/l*v " + FullFilespec;
			}// we are logging
			return MSILogCmdLine;
		}// end of func

	}// end of class
}// end of namespace
