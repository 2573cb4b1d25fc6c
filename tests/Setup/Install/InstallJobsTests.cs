using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ClosingDlgNS;
using CustomerInfoDlgNS;
using GlobalConstantsNS;
using InstallersNS;
using LicenseAgreementDlgNS;
using Microsoft.Win32;
using ReadyToInstallDlgNS;
using SetupInitNS;
using SetupNS;
using SuiteTests.Setup.Start;
using Xunit;
using static SuiteTests.Setup.Install.InstallMedia;

namespace SuiteTests.Setup.Install
{
    /// <summary>
    /// The installation jobs of Setup, each run from CStartup.Main on the installation sample media:
    /// Sample Alpha 2.0.0 (MSI, upgrades 1.0.0), Sample Beta (.txt descriptor) with its child Sample Gamma, Sample
    /// Delta (setup.exe with its MSI) and the patch Sample Alpha Fix (Alpha 2.0.0 to 2.0.1).
    /// </summary>
    public class InstallJobsTests
    {
        private const string AlphaOld = "{A1A1A1A1-0000-4000-8000-000000000001}";
        private const string Alpha = "{A1A1A1A1-0000-4000-8000-000000000002}";
        private const string Beta = "{B2B2B2B2-0000-4000-8000-000000000001}";
        private const string Gamma = "{C3C3C3C3-0000-4000-8000-000000000001}";
        private const string Delta = "{D4D4D4D4-0000-4000-8000-000000000001}";
        private const string AlphaFix = "{E5E5E5E5-0000-4000-8000-000000000001}";
        /// <summary>
        /// Windows Installer policy key under HKLM; the AutoExit test sets
        /// LimitSystemRestoreCheckpointing here and checks that Setup leaves it as it was.
        /// </summary>
        private const string PolicyKey = @"Software\Policies\Microsoft\Windows\Installer";

        /// <summary>
        /// What a run through the wizard saw: the closing dialog's text, the message boxes and the exit code.
        /// </summary>
        private sealed class Outcome
        {
            /// <summary>
            /// Stays null when the closing dialog never appears.
            /// </summary>
            public string Closing;
            /// <summary>
            /// Message texts in the order the boxes were shown.
            /// </summary>
            public readonly List<string> Boxes = new List<string>();
            public int Code;
        }

        /// <summary>
        /// Runs Setup, goes through the wizard (licence accepted, all products, MSI logging to logFolder when
        /// given), answers message boxes with boxAnswer and the closing dialog with closingButton.
        /// </summary>
        private static Outcome Install(InstallMedia media, DialogResult boxAnswer = DialogResult.Yes,
            string closingButton = "btnOK", string logFolder = null)
        {
            Outcome outcome = new Outcome();
            // Forms that match none of the branches below are left untouched, so a dialog not
            // listed here is never answered by this callback.
            outcome.Code = media.Session.Run(form =>
            {
                if (form is CLicenseAgreementDlg)
                {
                    // Agree has to be checked before Next, or the wizard does not move on.
                    Ctl<RadioButton>(form, "rbAgree").Checked = true;
                    Ctl<Button>(form, "btnNext").PerformClick();
                }
                else if (form is CCustomerInfoDlg)
                {
                    Ctl<TextBox>(form, "txtLicensee").Text = "Test User";
                    Ctl<TextBox>(form, "txtCompanyName").Text = "Test Co";
                    // Select-all makes every found installer eligible, which the ordering and
                    // command-line assertions depend on.
                    Ctl<RadioButton>(form, "rbSelectAll").Checked = true;
                    Ctl<Button>(form, "btnNext").PerformClick();
                }
                else if (form is CReadyToInstallDlg)
                {
                    // Logging is switched on in the CSetupInit singleton only when a folder is
                    // given, and only at the last dialog before installation starts. The folder is
                    // used as passed, so callers end it with a slash.
                    if (logFolder != null)
                    {
                        CSetupInit.GetInstance().EnableMSILogging = true;
                        CSetupInit.GetInstance().MSILoggingFolder = logFolder;
                    }
                    Ctl<Button>(form, "btnNext").PerformClick();
                }
                else if (form is CClosingDlg)
                {
                    // The label is read before the button is pressed, while the closing dialog is
                    // still open.
                    outcome.Closing = Ctl<Label>(form, "lblInfo").Text;
                    Ctl<Button>(form, closingButton).PerformClick();
                }
                else if (SetupSession.MessageText(form) != null)
                {
                    outcome.Boxes.Add(SetupSession.MessageText(form));
                    Answer(form, boxAnswer);
                }
            });
            return outcome;
        }

        /// <summary>
        /// The values of one parameter of each installer in an installers log (AllFoundInstallers.xml, RunInstallers.xml).
        /// </summary>
        private static List<string> Logged(string log, string param)
        {
            // The parameter name goes into the pattern unescaped and the value is captured up to
            // the next '<', so an empty element yields "". An installer without the parameter
            // contributes no entry. For example, the patch has no MediaProductCode, so that list
            // has four entries for five installers, and list positions do not always match
            // installer positions.
            return Regex.Matches(File.ReadAllText(TempFile(log)), "<PARAM NAME=\"" + param + "\">([^<]*)</PARAM>")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        private static string Version(InstallMedia media, string productCode)
        {
            // Only product rows (kind P) match, with the product code in field 1 and the version
            // in field 3, for example "2.0.1" after the patch. The result is null when the product
            // is not installed.
            string[] row = media.Installed().FirstOrDefault(r => r[0] == "P" && r[1] == productCode);
            return row == null ? null : row[3];
        }

        [Fact]
        public void DiscoveryFindsTheInstallersAndThePatchWithTheirParameters()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // discovery comes before the wizard, which is left at once
                List<string> boxes = new List<string>();
                // The wizard is cancelled at the licence dialog, after discovery has written
                // AllFoundInstallers.xml. The single box that follows is answered Yes, which gives
                // the user-abort exit code.
                int code = media.Session.Run(form =>
                {
                    if (form is CLicenseAgreementDlg)
                        Ctl<Button>(form, "btnCancel").PerformClick();
                    else if (SetupSession.MessageText(form) != null)
                    {
                        boxes.Add(SetupSession.MessageText(form));
                        Answer(form, DialogResult.Yes);
                    }
                });
                Assert.Single(boxes);

                Assert.Equal(CGlobalConsts.EXITERROR_INSTALLATIONERROR_USERABORT, code);
                Assert.Equal(new[] { "Sample Alpha", "Sample Beta", "Sample Gamma", "Sample Delta", "Sample Alpha Fix" },
                    Logged("AllFoundInstallers.xml", "UIProductName"));
                // Only installers with a media product code are listed, so the patch is missing
                // here and appears alone in the Target and Updated lists below.
                Assert.Equal(new[] { Alpha, Beta, Gamma, Delta }, Logged("AllFoundInstallers.xml", "MediaProductCode"));
                Assert.Equal(new[] { "1", "2", "1", "3", "1" }, Logged("AllFoundInstallers.xml", "PriorityOrder"));
                // Only Beta's descriptor supplies MSI properties; the others log an empty value.
                Assert.Equal(new[] { "", "BETAMODE=FULL", "", "" }, Logged("AllFoundInstallers.xml", "MSIProperties"));
                // Index 3 is Delta's entry, whose installer is the setup.exe beside its MSI.
                Assert.EndsWith("30_delta/setup.exe", Logged("AllFoundInstallers.xml", "InstallerFilespecSetup")[3]);
                Assert.Equal(new[] { Alpha }, Logged("AllFoundInstallers.xml", "TargetProductCode"));
                Assert.Equal(new[] { "2.0.0.0" }, Logged("AllFoundInstallers.xml", "TargetVersion"));
                Assert.Equal(new[] { "2.0.1.0" }, Logged("AllFoundInstallers.xml", "UpdatedVersion"));
                // Discovery alone installs nothing.
                Assert.Empty(media.Installed());
            }
        }

        [Fact]
        public void InstallationRunsTheInstallersInPriorityOrderWithTheirCommandLines()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // Alpha 1.0.0 from the -old media is installed first so that Alpha 2.0.0 has
                // something to upgrade.
                media.PreInstall(Path.Combine(media.Session.Media + "-old", "alpha.msi"));
                string logs = Path.Combine(media.State, "logs");

                // The trailing slash matters because the folder is used as given when log file
                // paths are built.
                Outcome run = Install(media, logFolder: logs + "/");

                // On failure the message shows the boxes and the content of every file in the log
                // folder.
                Assert.True(run.Boxes.Count == 0, string.Join("|", run.Boxes) + string.Join("#", Directory.GetFiles(logs, "*", SearchOption.AllDirectories).Select(f => f + ":" + File.ReadAllText(f))));
                Assert.Equal(0, run.Code);
                Assert.Equal(new[] { "Sample Alpha", "Sample Beta", "Sample Gamma", "Sample Delta", "Sample Alpha Fix" },
                    Logged("RunInstallers.xml", "UIProductName"));
                List<string> lines = Logged("RunInstallers.xml", "CmdLine");
                // Each MSI gets /qr and a verbose log named after its product, plus KEY=YES.
                // Beta's descriptor properties follow after that, as the next line checks.
                Assert.Matches("^msiexec.exe /i \".*10_alpha/alpha.msi\" /qr /l\\*v .*/SampleAlpha.log KEY=YES$", lines[0]);
                Assert.EndsWith("KEY=YES BETAMODE=FULL", lines[1]);
                // For a setup.exe installer, the msiexec switches and properties are passed inside
                // its /V"..." argument.
                Assert.Matches("^\".*30_delta/setup.exe\" /V\"/qr /l\\*v .*/SampleDelta.log KEY=YES\"$", lines[3]);
                // Beta's log goes into a DRANONOSetupLogs subfolder of the log folder.
                Assert.True(File.Exists(Path.Combine(logs, "DRANONOSetupLogs", "SampleBeta.log")));
                // Alpha 1.0.0 gave way to 2.0.0 (its Upgrade table), which the patch brought to 2.0.1
                Assert.Null(Version(media, AlphaOld));
                Assert.Equal("2.0.1", Version(media, Alpha));
                Assert.Equal("1.5.0", Version(media, Beta));
                Assert.Equal("3.0.0", Version(media, Delta));
                // the child ran after its parent; successful installers are recorded
                Assert.Equal("1.0.0", Version(media, Gamma));
                // Every installer that succeeded is recorded in the
                // CSuccessfulProductCodesCollection singleton.
                Assert.True(new[] { Alpha, Beta, Gamma, Delta }.All(CSuccessfulProductCodesCollection.GetInstance().PCIsInCollection));
            }
        }

        [Fact]
        public void UpgradeMediaUpgradesOnlyWhatIsInstalledAndLogsItInTheWindowsFolder()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // This rewrites the media settings; the assertions below show that only the
                // installed Alpha is upgraded and Beta stays absent.
                media.Session.SetMedia("INSTALLERS=\"101\">202");
                media.PreInstall(Path.Combine(media.Session.Media + "-old", "alpha.msi"));

                Outcome run = Install(media);

                Assert.Equal(0, run.Code);
                Assert.Equal("2.0.1", Version(media, Alpha));
                Assert.Null(Version(media, Beta));
                // The update log lands in windir, which InstallMedia points at the State folder.
                Assert.Contains("Sample Alpha - ", File.ReadAllText(Path.Combine(media.State, "DRANONOUpdate.log")));
            }
        }

        [Fact]
        public void ChildInstallerWaitsForItsParentsSuccess()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // Sample Beta's msiexec fails; No to "stop the whole installation?" goes on with the next item
                string beta = Path.Combine(media.Session.Media, "20_beta", "beta.txt");
                File.WriteAllText(beta, File.ReadAllText(beta).Replace("BETAMODE=FULL", "BETAMODE=FULL STANDIN_EXITCODE=1603"));

                // No is the answer to the single failure box, so installation goes on with the
                // next item.
                Outcome run = Install(media, DialogResult.No);

                Assert.Equal(0, run.Code);
                Assert.Contains("Sample Beta", Assert.Single(run.Boxes));
                // Gamma never runs because its parent failed, so it is missing from the run log
                // and the installed list.
                Assert.Equal(new[] { "Sample Alpha", "Sample Beta", "Sample Delta", "Sample Alpha Fix" },
                    Logged("RunInstallers.xml", "UIProductName"));
                Assert.Null(Version(media, Gamma));
                CSuccessfulProductCodesCollection codes = CSuccessfulProductCodesCollection.GetInstance();
                Assert.True(codes.PCIsInCollection(Alpha) && codes.PCIsInCollection(Delta));
                Assert.False(codes.PCIsInCollection(Beta) || codes.PCIsInCollection(Gamma));
            }
        }

        [Fact]
        public void PatchAppliesToItsTargetProductInstalledBefore()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // Alpha 2.0.0 is installed already and no longer on the media: the patch finds its target on the PC
                string alpha = Path.Combine(media.Session.Media, "10_alpha");
                media.PreInstall(Path.Combine(alpha, "alpha.msi"));
                // After Alpha's folder is deleted, the patch can only find its target in the
                // installed-products list.
                Directory.Delete(alpha, true);

                Outcome run = Install(media);

                Assert.Equal(0, run.Code);
                List<string> lines = Logged("RunInstallers.xml", "CmdLine");
                // The patch runs with /p and /qb, without the logging and properties the MSI
                // installs get.
                Assert.Matches("^msiexec.exe /p \".*40_alphafix/alphafix.msp\" /qb$", lines.Last());
                Assert.Equal("2.0.1", Version(media, Alpha));
                // Patch rows (kind X) hold the patch code in field 1 and the target product code
                // in field 2.
                Assert.Contains(media.Installed(), r => r[0] == "X" && r[1] == AlphaFix && r[2] == Alpha);
                Assert.Equal(new[] { "Sample Alpha Fix" },
                    CSuccessfulPatchesCollection.GetInstance().Cast<CPatchInstaller>().Select(p => p.UIProductName));
            }
        }

        [Fact]
        public void PatchOnlyMediaAppliesItsPatchToTheInstalledTarget()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // The media is cut down to the patch alone.
                media.Session.SetMedia("INSTALLERS=\"104\">201");
                media.PreInstall(Path.Combine(media.Session.Media, "10_alpha", "alpha.msi"));
                // the customer's details an earlier installation left; patch-only media do not ask for them
                media.Session.SetValue(Registry.CurrentUser, @"Software\Veltara Instrument\Setup", "Licensee", "Test User");
                media.Session.SetValue(Registry.CurrentUser, @"Software\Veltara Instrument\Setup", "Company", "Test Co");

                Outcome run = Install(media);

                Assert.Equal(0, run.Code);
                Assert.Equal("2.0.1", Version(media, Alpha));
                Assert.Contains(media.Installed(), r => r[0] == "X" && r[1] == AlphaFix && r[2] == Alpha);
            }
        }

        [Fact]
        public void ClosingAsksToRestartAfter3010AndYesRequestsTheRestart()
        {
            // "3010" makes Delta's msiexec end with Windows Installer's restart-required code,
            // which leads the closing dialog to offer a restart.
            using (InstallMedia media = new InstallMedia("3010"))
            {
                Outcome run = Install(media, closingButton: "btnYes");

                Assert.Equal(0, run.Code);
                Assert.Contains("restart", run.Closing);
                Assert.Equal("3.0.0", Version(media, Delta));
                string[] requests = File.ReadAllLines(Environment.GetEnvironmentVariable("EXITWINDOWS_LOG"));
                Assert.Single(requests);
                // Exactly one restart request must be made, with these flags and reason.
                Assert.EndsWith("ExitWindowsEx flags=0x12 reason=0x80040002", requests[0]);
            }
        }

        [Fact]
        public void PlugInHooksRunAtTheirPoints()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // The sample plug-in is compiled with mcs against Setup's assembly straight into
                // the media. WaitForExit makes sure the DLL exists before Setup runs.
                ProcessStartInfo mcs = new ProcessStartInfo("mcs", "-nologo -target:library -r:\"" + typeof(CStartup).Assembly.Location +
                    "\" -r:System.Windows.Forms -out:" + media.Session.MediaFile("SamplePlugIn.dll") + " " +
                    Path.Combine(SetupSession.SampleMedia(), "..", "..", "stubs", "plugin", "SamplePlugIn.cs"));
                mcs.UseShellExecute = false;
                using (Process p = Process.Start(mcs))
                    p.WaitForExit();

                Outcome run = Install(media);

                Assert.Equal(0, run.Code);
                // The first word of each log line is the hook's name; both the set of hooks and
                // their order are checked.
                Assert.Equal(new[] { "PreInitialization", "PostSelfDiscovery", "PreInstallCleanup", "SetupPlugIn",
                    "PostInstallCleanup", "PreExit" },
                    File.ReadAllLines(TempFile("SamplePlugIn.log")).Select(l => l.Split(' ')[0]));
                // the setup plug-in's arguments reach its product's command line
                Assert.EndsWith("BETAMODE=FULL PLUGINMEDIA=" + media.Session.Media, Logged("RunInstallers.xml", "CmdLine")[1]);
            }
        }

        [Fact]
        public void AutoExitLeavesRightAfterDiscovery()
        {
            using (InstallMedia media = new InstallMedia())
            {
                // AutoExit ends Setup after discovery and before the wizard.
                media.Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "AutoExit", 1);
                // The restore-point policy is preset to 0 so the check at the end can tell whether
                // Setup changed it.
                media.Session.SetValue(Registry.LocalMachine, PolicyKey, "LimitSystemRestoreCheckpointing", 0);
                List<Form> forms = new List<Form>();

                // Every form shown is recorded, so the licence dialog's absence can be asserted.
                int code = media.Session.Run(forms.Add);

                Assert.Equal(0, code);
                // All five installers are still discovered and logged.
                Assert.Equal(5, Logged("AllFoundInstallers.xml", "UIProductName").Count);
                Assert.DoesNotContain(forms, f => f is CLicenseAgreementDlg);
                Assert.Empty(media.Installed());
                // The machine's own restore-point policy is left as it was.
                Assert.Equal(0, Registry.LocalMachine.OpenSubKey(PolicyKey).GetValue("LimitSystemRestoreCheckpointing"));
            }
        }

        [Fact]
        public void AutoGenTxtFilesWritesADescriptorForEachInstaller()
        {
            using (InstallMedia media = new InstallMedia())
            {
                media.Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "AutoGenTxtFiles", 1);
                media.Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "DisableAutoGenPrompt", 1);
                // The descriptor folders are removed first, so the file counts below reflect only
                // this run.
                string normal = TempFile("DRANONONormalTextFiles"), patch = TempFile("DRANONOPatchTextFiles");
                foreach (string folder in new[] { normal, patch })
                    if (Directory.Exists(folder))
                        Directory.Delete(folder, true);

                // No form is answered, because DisableAutoGenPrompt keeps the generation from
                // asking.
                int code = media.Session.Run(f => { });

                Assert.Equal(3, code);
                // the descriptors are named after the installer's place on the media, in lower case
                Assert.Contains("ProductDir=", File.ReadAllText(Path.Combine(normal, "10_alpha_alpha.txt")));
                // Four .txt descriptors cover the four installers, and the patch gets the single
                // .tpi.
                Assert.Equal(4, Directory.GetFiles(normal, "*.txt").Length);
                Assert.Single(Directory.GetFiles(patch, "*.tpi"));
            }
        }

        [Fact]
        public void DriverMediaComparisonReportsADriverOfAnotherVersion()
        {
            using (InstallMedia media = new InstallMedia(driver: true))
            {
                // both media hold Sample Driver; this media's descriptor says 4.0.1, the driver media's package 4.0.0
                string second = media.Session.Media + "-drv";
                // The second media holds Sample Driver at 4.0.0, and it is used below as the
                // driver comparison root.
                MakeMedia(second, "DRIVER=1");
                string driver = Path.Combine(media.Session.Media, "50_driver", "driver.txt");
                // This makes the two media disagree on the driver's version, which is what the
                // comparison must report.
                File.WriteAllText(driver, File.ReadAllText(driver).Replace("Ver=4.0.0", "Ver=4.0.1"));
                media.Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "CompareDriverOnly", 1);
                media.Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "DrvrCmprRootFolder", second);
                // The old error log is removed so the read below sees only this run's output.
                File.Delete(TempFile("ParamErrors.log"));
                List<string> boxes = new List<string>();

                int code = media.Session.Run(form =>
                {
                    if (SetupSession.MessageText(form) != null)
                    {
                        boxes.Add(SetupSession.MessageText(form));
                        // Each box is answered with OK; the run is expected to show two.
                        Answer(form, DialogResult.OK);
                    }
                });

                // A version mismatch ends the comparison run with the forced-exit code.
                Assert.Equal(CGlobalConsts.EXITERROR_GENERALFORCEDEXIT, code);
                Assert.Equal(2, boxes.Count);
                string errors = File.ReadAllText(TempFile("ParamErrors.log"));
                Assert.Contains("-drv/50_driver/driver.msi", errors);
                // The report names the driver package on the second media and both versions,
                // expanded to four parts.
                Assert.Contains("4.0.1.0 vs. 4.0.0.0", errors);
            }
        }
    }
}
