/*
 * Runs a single-instance Windows Forms setup program. It builds a Serilog logger that writes to
 * trace output and to a file under the common application data folder, and takes a named mutex so
 * that a second launch logs and exits at once. It then reads command-line switches into static
 * properties and runs the background window's message loop. Startup failures from that window are
 * logged and shown in a message box. Unhandled exceptions from any thread are marshalled to the
 * window's thread, reported, and end the loop with ExitCode 1 or 2, which Main returns.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using AppExceptionsNS;
using BackgroundWinNS;
using GlobalConstantsNS;
using GeneralUtilsNS;

#endregion

namespace SetupNS {
	/// <summary>
	///     This Main() creates the Background message pumping window and this is used to get management of any exception.
	/// </summary>
	internal static class Program
	{
		#region Fields
		/// <summary>
		/// Set from the command line; the boolean switches are true when any argument matches their
		/// pattern.
		/// </summary>
		public static bool SilentMode { get; private set; }
		public static bool Strict { get; private set; }
		public static string LogDirectory { get; private set; } = string.Empty;
		public static bool Verbose { get; private set; }
		/// <summary>
		/// Stays null until GetInstance returns a window; both exception handlers check it before
		/// marshalling or showing a message.
		/// </summary>
		static CBackgroundWin _backgroundWindow;
		#endregion

		/// <summary>
		/// A named mutex without a Global\ prefix is scoped to the current session, so only one
		/// instance can run per session.
		/// </summary>
		private const string APP_MUTEX_NAME = "DRANONOSetupMutex" ;
		private const string APP_MAIN_THREAD_NAME = "DRANONOMainSetupUIThread" ;
		/// <summary>
		/// Matches an argument that starts with / or -, then l, then a lazy run up to the first :
		/// or =, and captures the rest. For example, "/log=C:\x:y" captures "C:\x:y" because the
		/// lazy match stops at the first separator.
		/// </summary>
		private const string LOG_DIR_PATTERN = "^[/-]l.*?[:=](.+)$";
		/// <summary>
		/// Main returns this value: 0 by default, 1 after a UI-thread exception, and 2 after a
		/// domain exception.
		/// </summary>
		public static int ExitCode { get; set; } = 0;
		public static string AppProductName { get; private set; } = string.Empty;

		/// <summary>
		/// The UI thread must be single-threaded apartment for Windows Forms and OLE features such
		/// as the clipboard and dialogs.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Initialize logging and start logging
			var logDirectory = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					"Brimerel Scientific",
					"Logs");
			// Creating the directory first lets the file sink open its log file; the call does
			// nothing if the directory already exists.
			Directory.CreateDirectory(logDirectory);
			// The file sink has a size limit of 1073741824 bytes (1 GiB) and keeps at most 31
			// files.
			var log = new LoggerConfiguration()
					.MinimumLevel.Debug()
					.WriteTo.Trace(outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}")
					.WriteTo.File(
							path: Path.Combine(logDirectory, "Brimerel Scientific Setup.log"),
							outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
							fileSizeLimitBytes: 1073741824,
							retainedFileCountLimit: 31
					)
					.CreateLogger();
			{
				try
				{
					// Setting the global logger lets the static handlers below log through
					// Log.Error; the finally block disposes this same instance, which flushes the
					// file sink.
					Log.Logger = log;
					log.Information("Starting Brimerel Scientific Setup");

					// Sets the UI culture before any text is formatted or MessBoxOptions reads the
					// culture to pick right-to-left options.
					CGenUtils.ForceThreadUICultureToRegionalSettings();

					// The constructor requests initial ownership; createdNew is false when another
					// process already holds this name, and then ownership is not granted.
					using (Mutex mutex = new Mutex(true, APP_MUTEX_NAME, out bool createdNew))
					{
						if (!createdNew)
						{
							log.Information("Another copy is running; leaving Brimerel Scientific Setup");
							return ExitCode;
						}
						// Read from the entry assembly's file version resource and used as the
						// caption of every message box.
						AppProductName = GetProductName() ;
						ProcessCmdLineArgs(args);

						// Both handlers are registered before the window is created, so failures
						// inside the message loop reach them.
						AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

						// Add the event handler for handling UI thread exceptions to the event.
						Application.ThreadException += Application_ThreadException;

						Application.EnableVisualStyles();
						// Must run before the first window is created, or Windows Forms throws
						// InvalidOperationException.
						Application.SetCompatibleTextRenderingDefault(false);
						Application.DoEvents();

						// A thread's name can be set only once; this one marks the UI thread in
						// logs and the debugger.
						Thread.CurrentThread.Name = APP_MAIN_THREAD_NAME;
						SetLogParamErrors();
						try
						{
							// If GetInstance returns null, no loop runs and Main falls through to
							// the normal exit.
							_backgroundWindow = CBackgroundWin.GetInstance();
							if (_backgroundWindow != null)
								Application.Run(_backgroundWindow);
						}
						catch (FileNotFoundException ex)
						{
							// The three catch blocks below work the same way: log the error, then
							// build a message from the exception text, the cannot-continue line
							// and the failing file name. Afterwards control goes on to the normal
							// leave-and-return path.
							log.Error(ex, string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
							// Outside an interactive session, such as a service, no message box is
							// shown and the log is the only record.
							if (Environment.UserInteractive)
							{
								StringBuilder message = new StringBuilder(ex.Message);
								message.AppendLine();
								message.AppendLine(string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
								message.Append(ex.FileName);
								MessageBox.Show(null, message.ToString(), AppProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessBoxOptions);
							}
						}
						catch (CBadXMLDigitalSignatureException ex)
						{
							log.Error(ex, string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
							if (Environment.UserInteractive)
							{
								StringBuilder message = new StringBuilder(ex.Message);
								message.AppendLine();
								message.AppendLine(string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
								message.Append(ex.FileName);
								MessageBox.Show(null, message.ToString(), AppProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessBoxOptions);
							}
						}
						catch (CInvalidXMLDataException ex)
						{
							log.Error(ex, string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
							if (Environment.UserInteractive)
							{
								StringBuilder message = new StringBuilder(ex.Message);
								message.AppendLine();
								message.AppendLine(string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
								message.Append(ex.FileName);
								MessageBox.Show(null, message.ToString(), AppProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessBoxOptions);
							}
						}
						catch (Exception genEx)
						{
							// Any other exception is logged by the shared handler and rethrown
							// with its stack intact; the finally block still disposes the logger.
							CExceptionHandler.LogGeneralException(genEx);
							throw;
						}

						// Keeps the mutex object reachable until the message loop has ended, so
						// ownership lasts the whole run.
						GC.KeepAlive(mutex);
					}

					log.Information("Leaving Brimerel Scientific Setup");
					return ExitCode;
				}
				finally
				{
					log?.Dispose();
				}
			}
		}

		private static string GetProductName()
		{
			// Returns null when there is no managed entry assembly; otherwise it reads the product
			// name from the file's version resource.
			var entryAssemblyPath = Assembly.GetEntryAssembly()?.Location;
			if (entryAssemblyPath == null)
				return null;
			return FileVersionInfo.GetVersionInfo(entryAssemblyPath).ProductName;
		}

		internal static void ProcessCmdLineArgs(string[] args)
		{
			if (args is null)
			{
				throw new ArgumentNullException(nameof(args));
			}

			// CheckSilentMode accepts "/s" exactly or any argument starting with "/si" or "-si".
			// "/strict" matches neither, so strict mode does not also turn on silent mode.
			SilentMode = args.Any(CheckSilentMode);
			Strict = args.Any(CheckStrictMode);
			Verbose = args.Any(CheckVerboseMode);
			// LastOrDefault makes the last log argument win: with "/l=A" and "-log:B",
			// LogDirectory becomes "B".
			string logParam = args.LastOrDefault(CheckLogDirectoryParam);
			if (logParam != null)
			{
				// The pattern is anchored at both ends, so replacing with $1 leaves only the
				// captured path.
				LogDirectory = Regex.Replace(logParam, LOG_DIR_PATTERN, "$1", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}
		}

		static bool CheckSilentMode(string s) => Regex.IsMatch(s, "^[/-]s$|^[/-]si", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		static bool CheckStrictMode(string s) => Regex.IsMatch(s, "^[/-]strict$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		/// <summary>
		/// This is a prefix match, so "-verbose" or "/vx" both turn on Verbose.
		/// </summary>
		static bool CheckVerboseMode(string s) => Regex.IsMatch(s, "^[/-]v", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		static bool CheckLogDirectoryParam(string s) => Regex.IsMatch(s, LOG_DIR_PATTERN, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		#region Logging Param Errors
		private static void SetLogParamErrors()
		{
			// 0 is passed as the fallback value; any non-zero registry value turns off logging of
			// parameter errors.
			int regValue = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup", "DisableLogParamErrors", 0);

			if (regValue == 0)
			{
				CExceptionHandler.LogParamErrors = true;
			}
			else
			{
				CExceptionHandler.LogParamErrors = false;
			}
		}
		#endregion

		/// <summary>
		///     Generates an Exception Parameter message within a StringBuilder based on the
		///     given Exception.
		/// </summary>
		/// <param name="message">The StringBuilder object to use</param>
		/// <param name="ex">Exception object with information used to construct the message</param>
		public static void GenerateCustomAppExceptionParamMessage(StringBuilder message, Exception ex)
		{
			if (message is null)
			{
				throw new ArgumentNullException(nameof(message));
			}
			if (ex is null)
			{
				throw new ArgumentNullException(nameof(ex));
			}

			// Layout: in verbose mode, the exception type name and a blank line come first. Every
			// message then has the serious-error line, the cannot-continue line, a blank line, the
			// details header and the exception text. Verbose mode then adds the stack trace when
			// one exists.
			if (Verbose)
			{
				message.AppendLine(ex.GetType().Name);
				message.AppendLine();
			}
			message.AppendLine(CSetupStrings.CSTARTUP_SERIOUS_ERROR);
			message.AppendLine(string.Format(CSetupStrings.CSTARTUP_COMPLETE_CANNOT_CONTINUE, AppProductName));
			message.AppendLine();
			message.AppendLine(CSetupStrings.CSTARTUP_DETAILS);
			message.Append(ex.Message);
			if (Verbose)
			{
				message.AppendLine();
				if (ex.StackTrace != null)
				{
					message.AppendLine();
					message.AppendLine(CSetupStrings.CSTARTUP_STACKTRACE);
					message.AppendLine(ex.StackTrace);
				}
			}
		}

		/// <summary>
		///     Event handler for handling any UI thread exceptions.
		///     NB. This handler doesn't do any work but starts the process to clean-up and exit gracefully.
		/// </summary>
		/// <param name="sender">Contains the window pointer of the location of the error.</param>
		/// <param name="e">The thread exception.</param>
		public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			if (sender is null)
			{
				throw new ArgumentNullException(nameof(sender));
			}
			if (e is null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			// When the handler runs off the window's thread, Invoke re-runs it synchronously on
			// that thread and blocks the caller. This keeps the message box and Application.Exit
			// on the UI thread.
			if (_backgroundWindow != null && _backgroundWindow.InvokeRequired)
			{
				_backgroundWindow.Invoke(new Action<object, ThreadExceptionEventArgs>(Application_ThreadException), new object[] { sender, e });
				return;
			}

			Log.Error(e.Exception, "Unhandled thread exception");

			if (Environment.UserInteractive)
			{
				StringBuilder msg = new StringBuilder();

				GenerateCustomAppExceptionParamMessage(msg, e.Exception);

				// With a window available, the box is shown through it with the window as owner;
				// otherwise a plain MessageBox uses the culture's right-to-left options.
				if (_backgroundWindow != null)
					_backgroundWindow.ShowSafeMessageBox(
							CBackgroundWin.GetThisAsOwner(),
							msg.ToString(),
							AppProductName,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show(null, msg.ToString(), AppProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessBoxOptions);
			}

			CBackgroundWin.RestoreWISRestoreCheckpointing();

			// Application.Exit closes the windows so Application.Run returns, and Main then
			// returns 1.
			ExitCode = 1;
			Application.Exit();
		}

		/// <summary>
		///     Event handler for handling domain exceptions (threads not associated with the UI).
		///     NB. This handler doesn't do any work but starts the process to clean-up and exit gracefully.
		/// </summary>
		/// <param name="sender">Contains the window pointer of the location of the error.</param>
		/// <param name="e">The exception arguments.</param>
		public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			if (sender is null)
			{
				throw new ArgumentNullException(nameof(sender));
			}
			if (e is null)
			{
				throw new ArgumentNullException(nameof(e));
			}

			// Same marshalling as the UI-thread handler, since domain exceptions can come from any
			// thread.
			if (_backgroundWindow != null && _backgroundWindow.InvokeRequired)
			{
				_backgroundWindow.Invoke(new Action<object, UnhandledExceptionEventArgs>(CurrentDomain_UnhandledException), new object[] { sender, e });
				return;
			}

			Log.Error(e.ExceptionObject as Exception, "Unhandled domain exception");

			if (Environment.UserInteractive)
			{
				var msg = new StringBuilder();

				GenerateCustomAppExceptionParamMessage(msg, e.ExceptionObject as Exception);

				if (_backgroundWindow != null)
					_backgroundWindow.ShowSafeMessageBox(
							CBackgroundWin.GetThisAsOwner(),
							msg.ToString(),
							AppProductName,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show(null, msg.ToString(), AppProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessBoxOptions);
			}

			CBackgroundWin.RestoreWISRestoreCheckpointing();

			// 2 separates failures on non-UI threads from UI-thread failures, which return 1.
			ExitCode = 2;
			Application.Exit();
		}

		public static MessageBoxOptions MessBoxOptions
		{
			get
			{
				// The culture is read on each access, so the options follow the UI culture set at
				// startup: right-to-left cultures get RtlReading and RightAlign, and all others
				// get no options (0).
				var UICultureInfo = Thread.CurrentThread.CurrentUICulture;
				if (UICultureInfo.TextInfo.IsRightToLeft)
					return MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
				else
					return 0;
			}
		}

	} //end of class
} //end of namespace
