using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using SuiteTests.Setup.Start;

namespace SuiteTests.Setup.Wizard
{
    /// <summary>
    /// A Setup session on the sample media with the installers of stubs/media/make-media.sh on it, so that discovery
    /// finds products and the wizard starts. The registry values the wizard writes are put back afterwards.
    /// </summary>
    internal sealed class WizardMedia : IDisposable
    {
        public const string SetupKey = @"Software\Veltara Instrument\Setup";

        public readonly SetupSession Session = new SetupSession();

        public WizardMedia([CallerFilePath] string here = "")
        {
            ProcessStartInfo make = new ProcessStartInfo("sh",
                Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "stubs", "media", "make-media.sh") + " " + Session.Media);
            make.UseShellExecute = false;
            make.EnvironmentVariables["SETUP_BIN"] = "/nonexistent";
            using (Process p = Process.Start(make))
                p.WaitForExit();
            StartJobsTests.AskNoWindowsInstallerVersion(Session);
            foreach (string value in new[] { "Licensee", "Company" })
                Session.SetValue(Registry.CurrentUser, SetupKey, value, null);
            foreach (string value in new[] { "ProgramPath", "DataPath" })
                Session.SetValue(Registry.LocalMachine, SetupKey, value, null);
        }

        public static T Ctl<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Answers a message box (Mono's MessageBoxForm, whose buttons are named by their text) with the button of the
        /// given result.
        /// </summary>
        public static void Answer(Form box, DialogResult result)
        {
            foreach (Control c in box.Controls)
            {
                Button b = c as Button;
                if (b != null && b.Text.Replace("&", string.Empty) == result.ToString())
                {
                    b.PerformClick();
                    return;
                }
            }
        }

        public void Dispose()
        {
            Session.Dispose();
            if (Directory.Exists(Session.Media + "-old"))
                Directory.Delete(Session.Media + "-old", true);
        }
    }
}
