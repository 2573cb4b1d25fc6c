namespace SetupNS
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using BackgroundWinNS;
    using GlobalConstantsNS;
    using GeneralUtilsNS;
    using LocalStrNS;
    using AppExceptionsNS;

    /// <summary>
    /// Application entry point.
    /// </summary>
    public class CStartup
    {
        #region Private Fields

        /// <summary>
        /// Application mutex name.
        /// </summary>
        private const string APP_MUTEX_NAME = "DRANONOSetupMutex";

        /// <summary>
        /// Application main thread name.
        /// </summary>
        private const string APP_MAIN_THREADNAME = "DRANONOMainSetupUIThread";

        /// <summary>
        /// Registry key comparison driver only value.
        /// </summary>
        private const string REG_CMP_DRVR_ONLY = "CompareDriverOnly";

        /// <summary>
        /// The sole Setup windows.
        /// </summary>
        private static CBackgroundWin m_Background;

        /// <summary>
        /// Verbose errors or not?
        /// </summary>
        private static bool m_VerboseErrors;

        /// <summary>
        /// Gets a value indicating whether the media to be compared is a driver media or not.
        /// </summary>
        private static bool m_CompareDriverMedia;

        /// <summary>
        /// Application mutex.
        /// </summary>
        private static Mutex m_MutApp;

        #endregion

        #region Constructor

        /// <summary>
        /// Object constructor.
        /// </summary>
        public CStartup()
        {
            // This is the same read that Main performs. It refreshes the static flag whenever an
            // instance is built.
            CStartup.m_CompareDriverMedia = CStartup.GetCompareDriverMedia();
            return;
        }

        #endregion

        #region Main Method

        /// <summary>
        /// The main method.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        [STAThread()]
        private static int Main(string[] args)
        {
            // Make sure .NET framework resource strings will be loaded using native OS support.
            CGenUtils.ForceThreadUICultureToRegionalSettings();

            // Is there an another instance of the utility running?
            bool objMutContext = false;
            // The mutex is created already owned, so the first process holds it for its whole run,
            // and createdNew tells whether this process made it. A second copy sees false, skips
            // all setup and falls straight through to return the default exit code of 0 without
            // showing any window.
            CStartup.m_MutApp = new Mutex(initiallyOwned: true, name: APP_MUTEX_NAME, createdNew: out objMutContext);
            if (objMutContext == true)
            {
                // The product name is read first, because every error caption and substituted
                // message below uses AppProductName.
                CStartup.m_AppProductName = CStartup.GetProductName();
                CStartup.m_CmdLineArgs = args;
                CStartup.ProcessCmdLineArgs();
                // The constructor also sets this flag, but Main is static and never builds a
                // CStartup, so this call is where the flag is actually set.
                CStartup.m_CompareDriverMedia = CStartup.GetCompareDriverMedia();

                // Both handlers are hooked before the main window is created, so a failure while
                // building the window is also reported.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CStartup.CurrentDomain_UnhandledException);
                Application.ThreadException += new ThreadExceptionEventHandler(CStartup.Application_ThreadException);

                // Enable visual styles.
                Application.EnableVisualStyles();

                // Ensures that text is rendered using the GDI rendering engine.
                Application.SetCompatibleTextRenderingDefault(false);

                // Do application events.
                Application.DoEvents();

                // Because this is the main application, set its thread name.
                Thread.CurrentThread.Name = CStartup.APP_MAIN_THREADNAME;

                // This must run before the window is created, because the exception handler reads
                // LogParamErrors during setup.
                CStartup.SetLogParamErrors();

                // Only these three exception types are caught locally, and each shows its file
                // name under the message. Any other exception goes to the central handlers, and
                // these three cases leave the exit code at 0.
                try
                {
                    // Get the main form.
                    CStartup.m_Background = CBackgroundWin.GetInstance();
                    // GetInstance may return null. In that case no message loop runs, and Main
                    // returns the current exit code.
                    if (CStartup.m_Background != null)
                    {
                        // The starting point of the application, which should not return until the application has exited.
                        // This overload also adds an ApplicationContext to the context of the current thread, and it adds the
                        // specified form to the message loop by calling its Show method.
                        Application.Run(CStartup.m_Background);
                    }
                }
                catch (FileNotFoundException exFileNoExist)
                {
                    StringBuilder BigMessage = new StringBuilder(exFileNoExist.Message);
                    BigMessage.AppendLine();
                    string Message = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    // Placeholder number 1 in the resource string is replaced with the product
                    // name.
                    CLocalStr.SubstituteStrByIndex(ref Message, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                    BigMessage.AppendLine(Message);
                    BigMessage.Append(exFileNoExist.FileName);
                    MessageBox.Show(owner: null, text: BigMessage.ToString(), caption: CStartup.AppProductName, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand,
                        defaultButton: MessageBoxDefaultButton.Button1, options: CStartup.MessBoxOptions);
                }
                catch (CBadXMLDigitalSignatureException exBadSignature)
                {
                    StringBuilder BigMessage = new StringBuilder(exBadSignature.Message);
                    BigMessage.AppendLine();
                    string Message = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    CLocalStr.SubstituteStrByIndex(ref Message, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                    BigMessage.AppendLine(Message);
                    BigMessage.Append(exBadSignature.FileName);
                    MessageBox.Show(owner: null, text: BigMessage.ToString(), caption: CStartup.AppProductName, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand,
                        defaultButton: MessageBoxDefaultButton.Button1, options: CStartup.MessBoxOptions);
                }
                catch (CInvalidXMLDataException exInvalidData)
                {
                    StringBuilder BigMessage = new StringBuilder(exInvalidData.Message);
                    BigMessage.AppendLine();
                    string Message = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                    CLocalStr.SubstituteStrByIndex(ref Message, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                    BigMessage.AppendLine(Message);
                    BigMessage.Append(exInvalidData.FileName);
                    MessageBox.Show(owner: null, text: BigMessage.ToString(), caption: CStartup.AppProductName, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand,
                        defaultButton: MessageBoxDefaultButton.Button1, options: CStartup.MessBoxOptions);
                }
            }

            // The mutex is referenced here after Application.Run has returned. This keeps it
            // reachable until Main ends, so it cannot be collected and finalized while the
            // installer is still running, which would let a second copy start.
            if (CStartup.m_MutApp != null)
            {
                // Prevent mutex from being GC'd (finalized) before exiting main.
                GC.KeepAlive(CStartup.m_MutApp);
            }

            return CStartup.m_RtnCode;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets application product name.
        /// </summary>
        /// <returns>Application product name</returns>
        private static string GetProductName()
        {
            string strProductName = string.Empty;
            Assembly objAssembly = Assembly.GetAssembly(typeof(CStartup));
            // Location can be empty, or can point to a missing file, for an assembly that was not
            // loaded from disk. In that case the name stays empty.
            if (File.Exists(objAssembly.Location))
            {
                FileVersionInfo objFileVersionInfo = FileVersionInfo.GetVersionInfo(objAssembly.Location);
                if (objFileVersionInfo != null)
                {
                    // ProductName may be null when the file has no version resource, so
                    // AppProductName can be null as well as empty.
                    strProductName = objFileVersionInfo.ProductName;
                }
            }

            return strProductName;
        }

        /// <summary>
        /// Process command line arguments.
        /// </summary>
        private static void ProcessCmdLineArgs()
        {
            foreach (string strArg in CStartup.m_CmdLineArgs)
            {
                // The match is case-insensitive and needs the whole argument, so "-v" and "/V"
                // both turn on verbose errors, but "-verbose" does not. Other arguments are
                // ignored.
                if ((string.Compare("-V", strArg, true, CultureInfo.InvariantCulture) == 0) ||
                    (string.Compare("/V", strArg, true, CultureInfo.InvariantCulture) == 0))
                {
                    m_VerboseErrors = true;
                }
            }

            return;
        }

        /// <summary>
        /// Set the enabling/disabling of logging parameter errors.
        /// </summary>
        private static void SetLogParamErrors()
        {
            // A missing value counts as 0. Only an explicit non-zero value turns off the logging
            // of parameter errors.
            int LogParam = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                "DisableLogParamErrors", 0);
            if (LogParam == 0)
            {
                CExceptionHandler.LogParamErrors = true;
            }
            else
            {
                CExceptionHandler.LogParamErrors = false;
            }

            return;
        }

        /// <summary>
        /// Determine what the media type is from the registry and indicate whether the media should be compared or not.
        /// </summary>
        /// <returns>Whether the media should be compared (true) or not (false).</returns>
        private static bool GetCompareDriverMedia()
        {
            bool CompareMedia = false;
            // Only a non-zero registry value turns on driver-only comparison. A missing value
            // defaults to false.
            int DriverMedia = CGenUtils.GetRegDWORD(CGlobalConsts.REG_MAIN_SETUP_ROOT, "Software\\Brimerel\\Setup",
                CStartup.REG_CMP_DRVR_ONLY, 0);
            if (DriverMedia != 0)
            {
                CompareMedia = true;
            }

            return CompareMedia;
        }

        #endregion

        #region Central Exception Handling

        /// <summary>
        /// Generate a custom exception message to show to the customer.
        /// </summary>
        /// <param name="MessStr">Custom message string to return.</param>
        /// <param name="eApp">Exception to be used to generate a custom message.</param>
        public static void GenerateCustomAppExceptionParamMessage(ref StringBuilder MessStr, Exception eApp)
        {
            // When either argument is null, MessStr is left unchanged.
            if ((MessStr != null) && (eApp != null))
            {
                string ExcpName;
                // In verbose mode the exception type name comes first, and the stack trace is
                // added at the end. In normal mode only the localized text and Message are shown.
                if (CStartup.m_VerboseErrors == true)
                {
                    ExcpName = eApp.GetType().Name;
                    MessStr.AppendLine(ExcpName);
                    MessStr.AppendLine();
                }

                MessStr.AppendLine(CLocalStr.GetRCStr("CSTARTUP_SERIOUS_ERROR"));
                string strCustMess = CLocalStr.GetRCStr("CSTARTUP_COMPLETE_CANNOT_CONTINUE");
                CLocalStr.SubstituteStrByIndex(ref strCustMess, "DONOTTRANSLATETHISTEXT", CStartup.AppProductName, 1);
                MessStr.AppendLine(strCustMess);
                if (eApp.Message != null)
                {
                    MessStr.AppendLine();
                    MessStr.AppendLine(CLocalStr.GetRCStr("CSTARTUP_DETAILS"));
                    // Append is used rather than AppendLine, so the verbose block below begins
                    // with its own line break.
                    MessStr.Append(eApp.Message);
                }

                if (CStartup.m_VerboseErrors == true)
                {
                    MessStr.AppendLine();
                    if (eApp.StackTrace != null)
                    {
                        MessStr.AppendLine();
                        MessStr.AppendLine(CLocalStr.GetRCStr("CSTARTUP_STACKTRACE"));
                        MessStr.AppendLine(eApp.StackTrace);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Gets the required data file where it is.
        /// </summary>
        /// <param name="XMLFileName">Wanted XML file name.</param>
        /// <returns>Full path to find the XML file.</returns>
        public static string GetRequiredXMLFilepec(string XMLFileName)
        {
            // GetRootFolder is concatenated directly, so it must end with a separator, as the
            // current-directory path gets one through FixPath. When the file is missing from both
            // places, the current-folder path is returned anyway, and callers must check that it
            // exists.
            string xmlSequenceFilepec = CGenUtils.GetRootFolder() + XMLFileName;
            if (File.Exists(xmlSequenceFilepec) == false)
            {
                // Look for the file in the current folder.
                xmlSequenceFilepec = CGenUtils.FixPath(Environment.CurrentDirectory) + XMLFileName;
            }

            // The path is lowercased using the invariant culture, so the returned path can differ in
            // case from the name on disk.
            xmlSequenceFilepec = xmlSequenceFilepec.ToLower(CultureInfo.InvariantCulture);
            return xmlSequenceFilepec;
        }

        /// <summary>
        /// Centralized thread exception handler.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Thread exception event.</param>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // A null sender also makes this handler return without doing anything, so the error is
            // not reported.
            if ((sender == null) || (e == null))
            {
                return;
            }

            // Both this handler and the domain handler below can be raised on a worker thread.
            // When the main window exists and the call is off its thread, the handler re-enters
            // itself through Invoke on the UI thread and returns, so the message box and exit
            // always run on the thread that owns the window. Invoke blocks the calling thread
            // until the UI thread has handled the call.
            if ((CStartup.m_Background != null) && (CStartup.m_Background.InvokeRequired == true))
            {
                ThreadExcpDelegate dExcp = new ThreadExcpDelegate(CStartup.Application_ThreadException);
                CStartup.m_Background.Invoke(dExcp, new object[] { sender, e });
                return;
            }

            StringBuilder BigMessage = new StringBuilder();
            CStartup.GenerateCustomAppExceptionParamMessage(ref BigMessage, e.Exception);

            if (CStartup.m_Background != null)
            {
                CStartup.m_Background.ShowSafeMessageBox(CBackgroundWin.GetThisAsOwner(), BigMessage.ToString(), CStartup.AppProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(owner: null, text: BigMessage.ToString(), caption: CStartup.AppProductName, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand,
                    defaultButton: MessageBoxDefaultButton.Button1, options: CStartup.MessBoxOptions);
            }

            // Restore WiS restore check-pointing in case it was destroyed.
            CBackgroundWin.RestoreWISRestoreCheckpointing();

            // Exit code 1 marks an unhandled UI thread exception. Main returns it after
            // Application.Run comes back.
            CStartup.m_RtnCode = 1;
            if (CStartup.m_MutApp != null)
            {
                // Prevent mutex from being GC'd (finalized) before exiting main.
                GC.KeepAlive(CStartup.m_MutApp);
            }

            // Application.Exit closes the forms and ends the message loop, so Application.Run in
            // Main returns and Main returns the code set here.
            Application.Exit();
            return;
        }

        /// <summary>
        /// Centralized domain exception handler.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">UnhandledException event.</param>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if ((sender == null) || (e == null))
            {
                return;
            }

            // Same marshalling rule as the thread handler. The UnhandledExceptionEventArgs object
            // is passed across unchanged, so the UI thread reads the same exception.
            if ((CStartup.m_Background != null) && (CStartup.m_Background.InvokeRequired == true))
            {
                DomainExcpDelegate dExcp = new DomainExcpDelegate(CStartup.CurrentDomain_UnhandledException);
                CStartup.m_Background.Invoke(dExcp, new object[] { sender, e });
                return;
            }

            // ExceptionObject can be a non-Exception object, in which case eApp is null. The
            // message builder then appends nothing, and the box shows an empty text.
            Exception eApp = e.ExceptionObject as Exception;

            StringBuilder BigMessage = new StringBuilder();
            CStartup.GenerateCustomAppExceptionParamMessage(ref BigMessage, eApp);

            if (CStartup.m_Background != null)
            {
                CStartup.m_Background.ShowSafeMessageBox(CBackgroundWin.GetThisAsOwner(), BigMessage.ToString(), CStartup.AppProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(owner: null, text: BigMessage.ToString(), caption: CStartup.AppProductName, buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Hand,
                    defaultButton: MessageBoxDefaultButton.Button1, options: CStartup.MessBoxOptions);
            }

            // Restore WiS restore check-pointing in case it was destroyed.
            CBackgroundWin.RestoreWISRestoreCheckpointing();

            // Exit code 2 marks an unhandled domain exception, while 1 marks a UI thread
            // exception. Main returns this value once the message loop ends.
            CStartup.m_RtnCode = 2;
            if (CStartup.m_MutApp != null)
            {
                // Prevent mutex from being GC'd (finalized) before exiting main.
                GC.KeepAlive(CStartup.m_MutApp);
            }

            Application.Exit();
            return;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets command line arguments.
        /// </summary>
        public static string[] CmdLineArgs
        {
            get
            {
                return CStartup.m_CmdLineArgs;
            }
        }

        /// <summary>
        /// Gets or sets the process exit code.
        /// </summary>
        public static int ExitCode
        {
            get
            {
                return CStartup.m_RtnCode;
            }

            set
            {
                CStartup.m_RtnCode = value;
            }
        }

        /// <summary>
        /// Gets application product name.
        /// </summary>
        public static string AppProductName
        {
            get
            {
                return CStartup.m_AppProductName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the media to be compared is a driver media or not.
        /// </summary>
        public static bool CompareDriverMedia
        {
            get
            {
                return CStartup.m_CompareDriverMedia;
            }
        }

        /// <summary>
        /// Gets the correct options to display a MessageBox correctly for the language.
        /// </summary>
        public static MessageBoxOptions MessBoxOptions
        {
            get
            {
                MessageBoxOptions options = 0;
                // For right-to-left UI cultures the box text is right-aligned and read right to
                // left. Otherwise no options are set.
                if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft == true)
                {
                    options |= MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
                    return options;
                }

                return options;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Command line arguments.
        /// </summary>
        private static string[] m_CmdLineArgs = new string[0];

        /// <summary>
        /// Process exit code.
        /// </summary>
        private static int m_RtnCode = 0;

        /// <summary>
        /// Application product name.
        /// </summary>
        private static string m_AppProductName = string.Empty;

        /// <summary>
        /// Thread exception delegate.
        /// </summary>
        /// <param name="sender">Exception sender</param>
        /// <param name="e">The exception.</param>
        private delegate void ThreadExcpDelegate(object sender, ThreadExceptionEventArgs e);

        /// <summary>
        /// Domain exception delegate.
        /// </summary>
        /// <param name="sender">Exception sender</param>
        /// <param name="e">The exception.</param>
        private delegate void DomainExcpDelegate(object sender, UnhandledExceptionEventArgs e);

        #endregion
    }
}
