/*
 * Each test builds a fresh SetupSession, which is a temporary copy of the sample media plus
 * registry values that are put back on dispose. It then changes the media files, the registry or
 * the environment, and calls Run with a callback that inspects and answers the forms Setup opens
 * on its UI thread. The callbacks only store values in locals, and the assertions run after Run
 * returns, once Main has ended and its exit code is known. Environment variables set by a test are
 * cleared in finally blocks, so the tests that run later start without them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MinRequirementsDlgNS;
using Microsoft.Win32;
using Xunit;

namespace SuiteTests.Setup.Start
{
    /// <summary>
    /// The rules the start jobs rest on: one copy at a time, the data files that must be there and be valid,
    /// the verbose error boxes, and the requirement dialog's other ways out.
    /// </summary>
    public class StartRulesTests
    {
        /// <summary>
        /// This is the same key SetupSession writes under HKEY_CURRENT_USER, so values changed here
        /// through session.SetValue are restored when the session is disposed.
        /// </summary>
        private const string SetupKey = @"Software\Brimerel\Setup";

        [Fact]
        public void ASecondCopyLeavesAtOnceWithoutAWindow()
        {
            // The test creates the named mutex with initial ownership before Run, so the Setup
            // started inside sees another copy already running. The mutex stays held until this
            // using block ends, after the assertions.
            using (SetupSession session = new SetupSession())
            using (Mutex firstCopy = new Mutex(true, "DRANONOSetupMutex"))
            {
                bool anyForm = false;
                Stopwatch watch = Stopwatch.StartNew();

                // Any form at all sets the flag. The test expects no form, exit code 0, and a
                // return well under five seconds, far short of the one-minute limit in Run.
                int code = session.Run(form => anyForm = true);

                Assert.Equal(0, code);
                Assert.False(anyForm);
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>
        /// Each row names a media file and either null, which deletes it, or text that replaces it.
        /// The third value is the first line of the expected box. The liblic text is cut off before
        /// its closing tags, while the setupinfo text is well-formed but holds only the MEDIA
        /// element.
        /// </summary>
        [Theory]
        [InlineData("swwarr.xml", null, "A file that Brimerel Scientific Setup needs is missing from the media:")]
        [InlineData("liblic.xml", "<DOCUMENT><EULATEXT>", "A data file that Brimerel Scientific Setup needs is not valid.")]
        [InlineData("setupinfo.xml", "<SETUPINFO><MEDIA INSTALLERS=\"101\">201</MEDIA></SETUPINFO>",
            "A data file that Brimerel Scientific Setup needs is not valid.")]
        public void AMissingOrInvalidDataFileGivesTheCannotContinueBox(string file, string content, string problem)
        {
            using (SetupSession session = new SetupSession())
            {
                if (content == null)
                    File.Delete(session.MediaFile(file));
                else
                    File.WriteAllText(session.MediaFile(file), content);
                string shown = null;

                int code = session.Run(form =>
                {
                    // MessageText returns null for a form that is not a message box, so any other
                    // form would leave shown null and fail the equality below.
                    shown = SetupSession.MessageText(form);
                    form.Close();
                });

                Assert.Equal(problem + Environment.NewLine + "Brimerel Scientific Setup cannot continue." + Environment.NewLine
                    + session.MediaFile(file), shown);
                // A missing or invalid data file ends Main with exit code 0, not the code 3 that
                // the other start failures in these tests give.
                Assert.Equal(0, code);
            }
        }

        /// <summary>
        /// The rows cover no arguments, an upper-case switch with a dash and a lower-case switch
        /// with a slash. Both switched forms are expected to turn the verbose boxes on.
        /// </summary>
        [Theory]
        [InlineData(new string[0], false)]
        [InlineData(new[] { "-V" }, true)]
        [InlineData(new[] { "/v" }, true)]
        public void OnlyVerboseErrorBoxesNameTheExceptionAndItsStack(string[] args, bool verbose)
        {
            using (SetupSession session = new SetupSession())
            {
                StartJobsTests.AskNoWindowsInstallerVersion(session);
                // A descriptor without the installer it should name; parameter errors are raised, not logged.
                Directory.CreateDirectory(session.MediaFile("10_bad"));
                // The literal \r\n line ends give the file a section header and a single key,
                // which the test expects to trigger the required-parameter box.
                File.WriteAllText(session.MediaFile(Path.Combine("10_bad", "bad.txt")), "[FileSettings]\r\nProductName=Bad\r\n");
                session.SetValue(Registry.CurrentUser, SetupKey, "DisableLogParamErrors", 1);
                string shown = null;

                int code = session.Run(form =>
                {
                    string text = SetupSession.MessageText(form);
                    // Forms that are not message boxes, such as the background window, are passed
                    // over, so only the box text is kept and only the box is closed.
                    if (text == null)
                        return;
                    shown = text;
                    form.Close();
                }, args);

                Assert.Contains("A required parameter is missing or wrong.", shown);
                // With a verbose switch, the box begins with the exception type name on its own
                // line and carries a stack trace section. Without one, neither part appears,
                // though the plain message shows in all three rows.
                Assert.Equal(verbose, shown.StartsWith("CBadRequiredParamException" + Environment.NewLine, StringComparison.Ordinal));
                Assert.Equal(verbose, shown.Contains("Stack trace:" + Environment.NewLine + "  at "));
                Assert.Equal(3, code);
            }
        }

        [Fact]
        public void AnAdvisoryOSCheckLetsSetupGoOnWithOK()
        {
            using (SetupSession session = new SetupSession())
            {
                StartJobsTests.AskNoWindowsInstallerVersion(session);
                string info = session.MediaFile("setupinfo.xml");
                // Adding DISABLE="1" to the OS element that starts with MAJOR="10" is expected to
                // make the OS requirement advisory. With WINDOWS_VERSION reporting 6.0, the
                // requirements dialog still opens.
                File.WriteAllText(info, File.ReadAllText(info).Replace("<OS MAJOR=\"10\"", "<OS DISABLE=\"1\" MAJOR=\"10\""));
                // AutoExit ends Setup after discovery, so once the dialog is passed the run
                // finishes without the wizard and writes its message to MediaCfgErrors.log in the
                // temp folder.
                session.SetValue(Registry.CurrentUser, SetupKey, "AutoExit", 1);
                Environment.SetEnvironmentVariable("WINDOWS_VERSION", "6.0.6002");
                string button = null;
                try
                {
                    int code = session.Run(form =>
                    {
                        if (!(form is CMinRequirementsDlg))
                            return;
                        // The caption is read before the click. In the advisory case it is
                        // expected to read OK, and clicking it lets Setup carry on to discovery
                        // instead of leaving.
                        button = form.Controls.Find("btnExit", true)[0].Text;
                        SetupSession.Click(form, "btnExit");
                    });

                    Assert.Equal("OK", button);
                    // Setup went on to discovery: the sample media holds nothing to install.
                    Assert.Equal(3, code);
                    Assert.Contains("No products to install were found on this media.",
                        File.ReadAllText(Path.Combine(Path.GetTempPath(), "MediaCfgErrors.log")));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("WINDOWS_VERSION", null);
                }
            }
        }

        [Theory]
        [InlineData(false, "Fix the items marked with a cross, then run Setup again.")]
        [InlineData(true, "Restart the computer, then run Setup again.")]
        public void ATooOldWindowsInstallerOffersTheUpdateUnlessARestartIsPending(bool restartPending, string instruction)
        {
            // The session constructor has already deleted the RunOnce SetupExe value. Only the
            // restart row writes one back, naming Setup.exe in the media copy, and Dispose
            // restores whatever value was there before the session.
            using (SetupSession session = new SetupSession())
            {
                // The sample media asks for Windows Installer 4.5; its folder holds no msiexec.exe with a version.
                if (restartPending)
                    session.SetValue(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe",
                        session.MediaFile("Setup.exe"));
                // The starting values are the opposite of a dialog that was shown, so a run in
                // which the dialog never opened fails the first two assertions.
                bool wisOk = true;
                bool? canUpdate = null;
                string instructions = null;

                int code = session.Run(form =>
                {
                    if (!(form is CMinRequirementsDlg))
                        return;
                    wisOk = SetupSession.Field<bool>(form, "m_WISIsOk");
                    canUpdate = form.Controls.Find("btnInstallWIS", true)[0].Enabled;
                    instructions = form.Controls.Find("rtbInstructions", true)[0].Text;
                    SetupSession.Click(form, "btnExit");
                });

                Assert.False(wisOk);
                Assert.Equal(!restartPending, canUpdate);
                Assert.Contains(instruction, instructions);
                Assert.Equal(3, code);
            }
        }

        [Fact]
        public void TheWindowsInstallerUpdateRunsFromTheMediaAndMarksTheRestart()
        {
            using (SetupSession session = new SetupSession())
            {
                Directory.CreateDirectory(session.MediaFile("WIS"));
                // The update program is copied into a WIS folder of the media under a
                // windowsinstaller-kb name. The test expects Setup to find and run it there when
                // the update button is clicked.
                File.Copy(SetupSession.StandIn("media", "windowsinstaller.exe"), session.MediaFile(Path.Combine("WIS", "windowsinstaller-kb1.exe")));
                string updateLog = session.MediaFile("wisupdate.log");
                // After the run, the file named by WIS_UPDATE_LOG must contain /warnrestart:10,
                // the argument the test expects Setup to pass to the update.
                Environment.SetEnvironmentVariable("WIS_UPDATE_LOG", updateLog);
                string marked = null;
                string instructions = null;
                try
                {
                    int code = session.Run(form =>
                    {
                        if (!(form is CMinRequirementsDlg))
                            return;
                        // The callback sees the requirements dialog twice, and since Run hands
                        // each form over only once, the second visit is a newly opened dialog. The
                        // first visit clicks the enabled update button. On the second visit the
                        // button is off because a restart is pending, so the callback reads the
                        // results and exits.
                        if (form.Controls.Find("btnInstallWIS", true)[0].Enabled)
                        {
                            SetupSession.Click(form, "btnInstallWIS");
                            return;
                        }
                        // The requirements are checked again after the update.
                        marked = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\RunOnce", "SetupExe", null);
                        instructions = form.Controls.Find("rtbInstructions", true)[0].Text;
                        SetupSession.Click(form, "btnExit");
                    });

                    Assert.Contains("/warnrestart:10", File.ReadAllText(updateLog));
                    // RunOnce SetupExe must name Setup.exe in the media copy. The session restored
                    // the value that existed before it, because the constructor registered the
                    // deletion.
                    Assert.Equal(session.MediaFile("Setup.exe"), marked);
                    Assert.Contains("Windows Installer was updated. Restart the computer, then run Setup again.", instructions);
                    Assert.Equal(3, code);
                }
                finally
                {
                    // Clearing the variable in finally keeps a failed assertion from leaving it
                    // set for later tests.
                    Environment.SetEnvironmentVariable("WIS_UPDATE_LOG", null);
                }
            }
        }
    }
}
