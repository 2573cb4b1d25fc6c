using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using SuiteTests.Setup.Start;

namespace SuiteTests.Setup.Install
{
    /// <summary>
    /// A Setup session on the installation sample media of stubs/media/make-media.sh, with the msiexec stand-in in
    /// the current folder (Setup's system folder under Mono) and the Windows Installer stand-ins' state (installed
    /// products, exit codes, restart requests) in files of its own.
    /// </summary>
    internal sealed class InstallMedia : IDisposable
    {
        public readonly SetupSession Session = new SetupSession();
        public readonly string State;
        private readonly string m_OldDirectory = Environment.CurrentDirectory;
        private readonly Dictionary<string, string> m_OldEnv = new Dictionary<string, string>();

        /// <param name="deltaExitCode">The exit code Sample Delta's msiexec ends with (make-media.sh DELTA_EXITCODE).</param>
        /// <param name="driver">Whether the media holds Sample Driver (make-media.sh DRIVER).</param>
        public InstallMedia(string deltaExitCode = "", bool driver = false, [CallerFilePath] string here = "")
        {
            MakeMedia(Session.Media, "DELTA_EXITCODE=" + deltaExitCode + (driver ? " DRIVER=1" : ""), here);
            State = Session.Media + "-state";
            Directory.CreateDirectory(State);
            SetEnv("MSI_PRODUCTS_LIST", Path.Combine(State, "products.txt"));
            SetEnv("EXITCODE_DIR", Path.Combine(State, "exitcodes"));
            SetEnv("EXITWINDOWS_LOG", Path.Combine(State, "exitwindows.log"));
            SetEnv("windir", State);
            Environment.CurrentDirectory = Session.Media;
            Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "LogInstallersInfo", 1);
            Session.SetValue(Registry.CurrentUser, @"Software\Brimerel\Setup", "LogRunTimeInfo", 1);
            Session.SetValue(Registry.LocalMachine, @"Software\Veltara Instrument\Setup", "RequiresReboot", null);
            // what the wizard writes is put back afterwards
            foreach (string value in new[] { "Licensee", "Company" })
                Session.SetValue(Registry.CurrentUser, @"Software\Veltara Instrument\Setup", value, null);
            foreach (string value in new[] { "ProgramPath", "DataPath" })
                Session.SetValue(Registry.LocalMachine, @"Software\Veltara Instrument\Setup", value, null);
            foreach (string log in new[] { "AllFoundInstallers.xml", "RunInstallers.xml", "SamplePlugIn.log" })
                File.Delete(TempFile(log));
        }

        /// <summary>
        /// Runs stubs/media/make-media.sh into dest with the given NAME=VALUE settings.
        /// </summary>
        public static void MakeMedia(string dest, string settings, [CallerFilePath] string here = "")
        {
            string root = Path.Combine(Path.GetDirectoryName(here), "..", "..", "..");
            ProcessStartInfo make = new ProcessStartInfo("sh", Path.Combine(root, "stubs", "media", "make-media.sh") + " " + dest);
            make.UseShellExecute = false;
            make.EnvironmentVariables["SETUP_BIN"] = "/nonexistent";
            foreach (string setting in settings.Split(' '))
                make.EnvironmentVariables[setting.Split('=')[0]] = setting.Substring(setting.IndexOf('=') + 1);
            // the msiexec stand-in lies beside the tests (project reference) or in its own build folder
            string beside = Path.GetDirectoryName(typeof(InstallMedia).Assembly.Location);
            if (File.Exists(Path.Combine(beside, "msiexec.exe")))
                make.EnvironmentVariables["MSIEXEC_BIN"] = beside;
            using (Process p = Process.Start(make))
                p.WaitForExit();
        }

        private void SetEnv(string name, string value)
        {
            m_OldEnv[name] = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
        }

        public static string TempFile(string name)
        {
            return Path.Combine(Path.GetTempPath(), name);
        }

        /// <summary>
        /// Installs a package with the msiexec stand-in, as if it had been installed before.
        /// </summary>
        public void PreInstall(string package)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "msiexec.exe /i \"" + package + "\" /qn");
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
                p.WaitForExit();
        }

        /// <summary>
        /// The installed-products list: kind (P product, X patch) and fields.
        /// </summary>
        public List<string[]> Installed()
        {
            List<string[]> rows = new List<string[]>();
            string list = Environment.GetEnvironmentVariable("MSI_PRODUCTS_LIST");
            if (File.Exists(list))
                foreach (string line in File.ReadAllLines(list))
                    rows.Add(line.Split('\t'));
            return rows;
        }

        public static T Ctl<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Answers a message box (Mono's MessageBoxForm) with the button of the given result, or its only button. Mono's
        /// box gives its Yes button no DialogResult (it answers in its click handler), so the text is matched too.
        /// </summary>
        public static void Answer(Form box, DialogResult result)
        {
            List<Button> buttons = new List<Button>();
            foreach (Control c in box.Controls)
                if (c is Button)
                    buttons.Add((Button)c);
            Button answer = buttons.Find(b => b.DialogResult == result || b.Text.Replace("&", "") == result.ToString());
            if (answer == null && buttons.Count == 1)
                answer = buttons[0];
            if (answer != null)
                answer.PerformClick();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_OldDirectory;
            foreach (KeyValuePair<string, string> old in m_OldEnv)
                Environment.SetEnvironmentVariable(old.Key, old.Value);
            Session.Dispose();
            foreach (string dir in new[] { Session.Media + "-old", Session.Media + "-drv", Session.Media + "-drv-old", State })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
        }
    }
}
