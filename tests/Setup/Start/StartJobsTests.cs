using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BackgroundWinNS;
using MinRequirementsDlgNS;
using Microsoft.Win32;
using Xunit;

namespace SuiteTests.Setup.Start
{
    /// <summary>
    /// The start jobs of Setup, each run from CStartup.Main on the sample media.
    /// </summary>
    public class StartJobsTests
    {
        /// <summary>
        /// The test media holds no msiexec.exe, whose file version Setup reads as the Windows Installer version, so
        /// it asks for none.
        /// </summary>
        internal static void AskNoWindowsInstallerVersion(SetupSession session)
        {
            string info = session.MediaFile("setupinfo.xml");
            File.WriteAllText(info, File.ReadAllText(info).Replace("<WIS MAJOR=\"4\" MINOR=\"5\">", "<WIS MAJOR=\"0\" MINOR=\"0\">"));
        }

        [Fact]
        public void BackgroundWindowShowsItsStatusBarAndDiscoversTheMedia()
        {
            using (SetupSession session = new SetupSession())
            {
                AskNoWindowsInstallerVersion(session);
                // AutoExit leaves after discovery and writes what it would have shown to MediaCfgErrors.log.
                session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "AutoExit", 1);
                string log = Path.Combine(Path.GetTempPath(), "MediaCfgErrors.log");
                bool statusBarShown = false;

                int code = session.Run(form =>
                {
                    CBackgroundWin back = form as CBackgroundWin;
                    if (back != null)
                        statusBarShown = back.Controls.Contains(back.StatusProgressBar) && back.StatusProgressBar.Visible;
                });

                Assert.True(statusBarShown);
                // The sample media holds no installers: discovery ends with "nothing found", exit code 3.
                Assert.Equal(3, code);
                // Setup empties its logs when it starts.
                Assert.Contains("No products to install were found on this media.", File.ReadAllText(log));
            }
        }

        private static Color Mark(Form dlg, string pictureBox)
        {
            return ((Bitmap)((PictureBox)dlg.Controls.Find(pictureBox, true)[0]).Image).GetPixel(8, 8);
        }

        [Fact]
        public void TooOldWindowsIsListedAndExitLeavesWithCode3()
        {
            using (SetupSession session = new SetupSession())
            {
                AskNoWindowsInstallerVersion(session);
                // Windows Vista (6.0) through the kernel32 stand-in; the media lists Windows 7 and 10.
                Environment.SetEnvironmentVariable("WINDOWS_VERSION", "6.0.6002");
                bool[] shown = null;
                string osList = null;
                Color[] marks = null;
                try
                {
                    int code = session.Run(form =>
                    {
                        CMinRequirementsDlg dlg = form as CMinRequirementsDlg;
                        if (dlg == null)
                            return;
                        shown = new[] { SetupSession.Field<bool>(dlg, "m_OSIsOk"), SetupSession.Field<bool>(dlg, "m_AdminIsOk"),
                            SetupSession.Field<bool>(dlg, "m_WISIsOk") };
                        osList = dlg.Controls.Find("rtbOSLst", true)[0].Text;
                        marks = new[] { Mark(dlg, "pbOS"), Mark(dlg, "pbAdmin"), Mark(dlg, "pbWIS") };
                        SetupSession.Click(dlg, "btnExit");
                    });

                    Assert.Equal(new[] { false, true, true }, shown);
                    // the failed requirement's mark (a cross) is not the passed ones' (a check)
                    Assert.NotEqual(marks[1], marks[0]);
                    Assert.Equal(marks[1], marks[2]);
                    Assert.Contains("Windows 7", osList);
                    Assert.Contains("Windows 10", osList);
                    Assert.Equal(3, code);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("WINDOWS_VERSION", null);
                }
            }
        }
    }
}
