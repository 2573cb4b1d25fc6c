/*
 * Builds the installation with a bash script in a fresh temp folder, then checks what the
 * simulator-setup program leaves in the registry, the settings file and the data folders. Some
 * tests run the program's Main by reflection and let WhileOpen answer each window it opens from a
 * timer; others create Form1 directly with ShowForm and click its buttons. Every registry value
 * under the two machine keys is saved before the script runs, and Dispose deletes and recreates
 * those trees from that copy, so tests leave no registry state behind. Settings are read through
 * Form1's own profile-string import and written through kernel32's.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace InstrumentSimulatorSetup.Tests
{
    // Each test lays down the spectrometer software's installation with stubs/omnic/make-install.sh
    // (set up for an iS50: Basic privilege level, the iS50 spectra in Simulator\) in a temp folder,
    // runs the tool on it, and afterwards puts back the Omnic and Bench registry keys that were there before.
    public class InstrumentSimulatorSetupTests : IDisposable
    {
        private const string VeltaraKey = @"SOFTWARE\Veltara Instrument";
        private const string BenchKey = @"SOFTWARE\Veltara Instrument\Bench";
        /// <summary>
        /// Opened under CurrentUser, not LocalMachine; its value is named by this process's
        /// executable path, because Main runs inside the test process.
        /// </summary>
        private const string CompatKey = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Compatibility Assistant\Persisted";

        /// <summary>
        /// The 32-digit GUID gives each test instance its own folder, since xUnit builds a new
        /// instance for every test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "iss-" + Guid.NewGuid().ToString("N"));
        private readonly string data;
        private readonly string prog;
        /// <summary>
        /// Key path mapped to every value of that key as name, data and kind, gathered recursively
        /// by SaveKey.
        /// </summary>
        private readonly Dictionary<string, List<Tuple<string, object, RegistryValueKind>>> savedKeys;
        /// <summary>
        /// Dispose deletes the compatibility value only when this flag shows it was absent before
        /// the test.
        /// </summary>
        private readonly bool compatValueWas;

        public InstrumentSimulatorSetupTests()
        {
            // Saved before the script runs, so Dispose restores the state from before the whole
            // test.
            savedKeys = SaveKeys();
            compatValueWas = Registry.CurrentUser.OpenSubKey(CompatKey)?.GetValue(Application.ExecutablePath) != null;

            // Both paths are quoted so a temp folder containing spaces reaches the script as
            // single arguments; a non-zero exit fails the test in the constructor.
            Process script = Process.Start(new ProcessStartInfo("bash", "\"" + ScriptPath() + "\" \"" + root + "\"") { UseShellExecute = false });
            script.WaitForExit();
            Assert.Equal(0, script.ExitCode);
            data = Path.Combine(root, "Data");
            prog = Path.Combine(root, "Program");
        }

        public void Dispose()
        {
            // The false argument makes a missing tree no error.
            Registry.LocalMachine.DeleteSubKeyTree(VeltaraKey + @"\Omnic", false);
            Registry.LocalMachine.DeleteSubKeyTree(BenchKey, false);
            // Shortest paths first, so each parent key is recreated before its subkeys; the saved
            // kinds keep DWORD values as DWORDs.
            foreach (var key in savedKeys.OrderBy(k => k.Key.Length))
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key.Key))
                {
                    key.Value.ForEach(v => k.SetValue(v.Item1, v.Item2, v.Item3));
                }
            }
            if (!compatValueWas)
            {
                Registry.CurrentUser.OpenSubKey(CompatKey, true)?.DeleteValue(Application.ExecutablePath, false);
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void StartShowsTheCurrentSettingsAndRecordsTheCompatibilityValue()
        {
            // The registry says on, but the settings file written below says Simulator=0.
            SetBench("Simulator", 1);
            // CurrentInstrument=3 should select the combo text asserted below, and the lower-case
            // privilege level should still check the advanced radio.
            File.WriteAllText(Path.Combine(data, "omnicsettings.ini"),
                "[FILES]\r\nCurrentInstrument=3\r\n[OMNICPriv]\r\nPrivilegeLevel=advanced\r\n[Bench_cfg]\r\nSimulator=0\r\n" +
                "[SeriesSimulator]\r\nSeriesSource=/spectra/run.srs\r\nUseSeriesSimulator=1\r\n");

            var shown = new List<string>();
            WhileOpen(RunProgram, form =>
            {
                shown.Add(form.Text);
                Assert.IsType<Form1>(form);
                Assert.Equal("6700", Control<ComboBox>(form, "comboBoxInstrumentType").Text);
                Assert.True(Control<RadioButton>(form, "radioButtonAdvancedOMNIC").Checked);
                // the settings file's Simulator=0 wins over the registry's 1
                Assert.False(Control<CheckBox>(form, "checkBoxUseSimulator").Checked);
                Assert.True(Control<CheckBox>(form, "checkBoxSeriesSimulator").Checked);
                Assert.Equal("/spectra/run.srs", Control<TextBox>(form, "textBoxSeriesFilename").Text);
                form.Close();
            });

            // Exactly one window, the main form, may have opened.
            Assert.Equal(new[] { "OMNIC Instrument Config" }, shown);
            // The program leaves the DWORD 8 under the compatibility key.
            Assert.Equal(8, Registry.CurrentUser.OpenSubKey(CompatKey).GetValue(Application.ExecutablePath));
        }

        [Fact]
        public void StartRefusesWhileOmnicRunsOrWithoutADriver()
        {
            // Taking the named mutex with initial ownership is what makes the program refuse to
            // start.
            using (var omnic = new Mutex(true, "NicoletOmnicMutex"))
            {
                Assert.Equal(new[] { "OMNIC is running. To make changes, please close OMNIC" }, Start());
                omnic.ReleaseMutex();
            }

            using (RegistryKey bench = Registry.LocalMachine.OpenSubKey(BenchKey, true))
            {
                // Throws if Driver is absent, so this relies on the script having created it.
                bench.DeleteValue("Driver");
            }
            Assert.Equal(new[] { "Invalid setup for simulator. Install a driver with OMNIC" }, Start());

            // either driver value makes the setup valid
            SetBench("DriverCC4", prog + "/nicusb.dll");
            Assert.Equal(new[] { "OMNIC Instrument Config" }, Start());
        }

        [Fact]
        public void InstrumentAndSeriesChoicesEnableTheirControlsAndBrowseFillsTheSeriesFile()
        {
            // An empty file is enough for the browse dialog to pick.
            string series = Path.Combine(root, "run.srs");
            File.WriteAllText(series, "");
            Form1 form = ShowForm();
            var instrument = Control<ComboBox>(form, "comboBoxInstrumentType");
            var useSeries = Control<CheckBox>(form, "checkBoxSeriesSimulator");
            var browse = Control<Button>(form, "buttonBrowse");

            // The model set up by the script; it disables the group box and enables the series
            // checkbox.
            Assert.Equal("iS50", instrument.Text);
            Assert.False(Control<GroupBox>(form, "groupBoxiS5").Enabled);
            Assert.True(useSeries.Enabled);
            Assert.False(browse.Enabled);

            // Index 0 enables the group box and disables the series checkbox.
            instrument.SelectedIndex = 0;
            Assert.True(Control<GroupBox>(form, "groupBoxiS5").Enabled);
            Assert.True(Control<RadioButton>(form, "radioButtonAdvancedOMNIC").Enabled);
            Assert.False(useSeries.Enabled);

            instrument.SelectedIndex = 1;
            Assert.False(Control<GroupBox>(form, "groupBoxiS5").Enabled);
            // Checking the series box enables both the filename box and the browse button.
            useSeries.Checked = true;
            Assert.True(Control<TextBox>(form, "textBoxSeriesFilename").Enabled);
            Assert.True(browse.Enabled);

            // The dialog's filter combo shows the series filter, and its filename combo starts
            // with a default name, which is replaced by the test file before Open is clicked; the
            // ampersand mnemonic is stripped from the button text.
            WhileOpen(browse.PerformClick, dialog =>
            {
                List<Control> all = AllControls(dialog);
                Assert.Contains(all, c => c is ComboBox && c.Text == "(*.SRS)");
                all.OfType<ComboBox>().First(c => c.Text.EndsWith("GC Demo.srs")).Text = series;
                all.OfType<Button>().First(c => c.Text.Replace("&", "") == "Open").PerformClick();
            });
            Assert.Equal(series, Control<TextBox>(form, "textBoxSeriesFilename").Text);

            // With the filename box cleared, browse must still open the dialog.
            Control<TextBox>(form, "textBoxSeriesFilename").Text = "";
            bool opened = false;
            WhileOpen(browse.PerformClick, dialog => { opened = true; dialog.Close(); });
            Assert.True(opened);
            form.Close();
        }

        [Fact]
        public void OkWritesTheChoiceBackAndCloses()
        {
            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 0;
            Control<RadioButton>(form, "radioButtonAdvancedOMNIC").Checked = true;
            Control<CheckBox>(form, "checkBoxUseSimulator").Checked = true;
            Control<Button>(form, "buttonOK").PerformClick();

            // OK both sets the result and disposes the form.
            Assert.True(form.IsDisposed);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            using (RegistryKey bench = Registry.LocalMachine.OpenSubKey(BenchKey))
            {
                Assert.Equal(1, bench.GetValue("Simulator"));
                Assert.Equal(prog + @"\veltarausb.dll", bench.GetValue("Driver"));
                Assert.Equal(prog + @"\veltarausb.dll", bench.GetValue("DriverCC4"));
            }
            Assert.Equal("1", Ini("Bench_cfg", "Simulator"));
            Assert.Equal("Advanced", Ini("OMNICPriv", "PrivilegeLevel"));
            Assert.Equal("0", Ini("FILES", "CurrentInstrument"));
            // Paths in the settings file are the data folder plus a backslash part, not a platform
            // path.
            Assert.Equal(data + @"\Param\complete.con", Ini("FILES", "DefaultConfiguration"));
            Assert.Equal(data + @"\Param\Default.exp", Ini("FILES", "DefaultParameter"));
            Assert.Equal("iS5 complete.con", Read(@"Param\complete.con"));
            Assert.Equal("iS5 Default.exp", Read(@"Param\Default.exp"));
            Assert.Equal("iS5 veltarausb.par", Read(@"Param\veltarausb.par"));
            Assert.Equal("OmnicSmpl.dll", Registry.LocalMachine.OpenSubKey(VeltaraKey + @"\Omnic\DLLs\SimplDLL").GetValue("DLLName"));
            // the switch to iS5 puts the iS5 spectra into Simulator\
            Assert.Equal(new[] { "iS5 Background.spa", "iS5 Sample.spa" }, Files("Simulator"));
            Assert.Equal("0", Ini("SeriesSimulator", "UseSeriesSimulator"));
            Assert.Equal(@"c:\my documents\Omnic\Spectra\GC Demo.srs", Ini("SeriesSimulator", "SeriesSource"));
        }

        [Fact]
        public void CancelClosesAndWritesNothing()
        {
            // Every file with its content plus every saved registry value; a cancelled form must
            // leave this unchanged.
            string before = Snapshot();
            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 0;
            Control<CheckBox>(form, "checkBoxUseSimulator").Checked = true;
            Control<Button>(form, "buttonCancel").PerformClick();

            Assert.True(form.IsDisposed);
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            Assert.Equal(before, Snapshot());
        }

        [Fact]
        public void SwitchFromIS5RefillsSimulatorWithTheIS50SpectraAndDropsSimplDll()
        {
            // Starts from model 0, with its spectra copied into Simulator as if that model were
            // active.
            IniWrite("FILES", "CurrentInstrument", "0");
            foreach (string f in Directory.GetFiles(Path.Combine(data, @"Param/Support/iS5"), "*.spa"))
            {
                File.Copy(f, Path.Combine(data, "Simulator", Path.GetFileName(f)), true);
            }
            // An extra file in Simulator, which must not survive the switch.
            File.WriteAllText(Path.Combine(data, "Simulator", "Last run.spa"), "last run");
            Registry.LocalMachine.CreateSubKey(VeltaraKey + @"\Omnic\DLLs\SimplDLL").Close();

            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 3;
            Control<Button>(form, "buttonOK").PerformClick();

            // Exactly the two spectra of the new model remain; the extra file is gone.
            Assert.Equal(new[] { "iS50 Background.spa", "iS50 Sample.spa" }, Files("Simulator"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(VeltaraKey + @"\Omnic\DLLs\SimplDLL"));
            Assert.Equal("6700 Default.con", Read(@"Param\Default.con"));
            // without the simulator the CC4 driver is nicusb.dll
            Assert.Equal(prog + @"\nicusb.dll", Registry.LocalMachine.OpenSubKey(BenchKey).GetValue("DriverCC4"));
            Assert.Equal("3", Ini("FILES", "CurrentInstrument"));
        }

        [Fact]
        public void SwitchToIS5KeepsTheLastRunSpectraInTheIS50Support()
        {
            // A new file and a changed copy of one the support folder already holds.
            File.WriteAllText(Path.Combine(data, "Simulator", "Last run.spa"), "last run");
            File.WriteAllText(Path.Combine(data, "Simulator", "Sample.spa"), "changed");

            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 0;
            Control<Button>(form, "buttonOK").PerformClick();

            // a new file is kept, one already in the support folder is not overwritten
            Assert.Equal("last run", Read(@"Param\Support\iS50\Last run.spa"));
            // The support copy keeps its original content, not the changed one.
            Assert.Equal("iS50 Sample.spa", Read(@"Param\Support\iS50\Sample.spa"));
            Assert.Equal(new[] { "iS5 Background.spa", "iS5 Sample.spa" }, Files("Simulator"));
            Assert.Equal("Basic", Ini("OMNICPriv", "PrivilegeLevel"));
            Assert.Equal(data + @"\Param\default.con", Ini("FILES", "DefaultConfiguration"));
        }

        [Fact]
        public void IS50SimulatorUsesNicusbAndASwitchBetweenOtherModelsLeavesSimulatorAlone()
        {
            // Starting at index 1 and switching to index 2, neither of which touches Simulator.
            IniWrite("FILES", "CurrentInstrument", "1");
            string before = string.Join("|", Files("Simulator"));

            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 2;
            Control<CheckBox>(form, "checkBoxUseSimulator").Checked = true;
            Control<Button>(form, "buttonOK").PerformClick();

            Assert.Equal(prog + @"\nicusb.dll", Registry.LocalMachine.OpenSubKey(BenchKey).GetValue("DriverCC4"));
            Assert.Equal("iS50 nicsimulator.par", Read(@"Param\nicsimulator.par"));
            // Compared as the joined contents in path order, so any added, removed or changed file
            // would show.
            Assert.Equal(before, string.Join("|", Files("Simulator")));
        }

        [Fact]
        public void StartTakesTheRegistrySimulatorWhenTheSettingsFileHasNone()
        {
            SetBench("Simulator", 1);
            Form1 form = ShowForm();
            Assert.True(Control<CheckBox>(form, "checkBoxUseSimulator").Checked);
            form.Close();
        }

        [Fact]
        public void WithoutTheSeriesDllKeySeriesStaysOff()
        {
            // Throws if absent, so this relies on the script having created SeriesDLL.
            Registry.LocalMachine.DeleteSubKeyTree(VeltaraKey + @"\Omnic\DLLs\SeriesDLL");
            IniWrite("SeriesSimulator", "UseSeriesSimulator", "1");

            Form1 form = ShowForm();
            Control<ComboBox>(form, "comboBoxInstrumentType").SelectedIndex = 1;
            var useSeries = Control<CheckBox>(form, "checkBoxSeriesSimulator");
            Assert.False(useSeries.Enabled);
            Assert.False(useSeries.Checked);
            Control<Button>(form, "buttonOK").PerformClick();

            // Although the file said on, OK writes the off state the form kept.
            Assert.Equal("0", Ini("SeriesSimulator", "UseSeriesSimulator"));
        }

        //---------------------------------------------------------
        // helpers
        //---------------------------------------------------------
        private static string ScriptPath([CallerFilePath] string here = "")
        {
            // CallerFilePath fills in this source file's compile-time path; the script lies two
            // folders up under stubs/omnic.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "omnic", "make-install.sh"));
        }

        private static void RunProgram()
        {
            // Main is a non-public static method without parameters; Invoke blocks until it
            // returns, that is until its windows are closed.
            typeof(Form1).Assembly.GetType("InstrumentSimulatorSetup.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        // Starts the program and closes what it shows: the message box text, or the main window's title.
        private static List<string> Start()
        {
            var shown = new List<string>();
            WhileOpen(RunProgram, form =>
            {
                // A form carrying msgbox_text is taken as the message box and reported by that
                // text; any other form by its title.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
                form.Close();
            });
            return shown;
        }

        // Runs start on this thread; each form that opens meanwhile is handed once to answer.
        private static void WhileOpen(Action start, Action<Form> answer)
        {
            // Forms already open are listed here so that only windows opened by start get
            // answered.
            var before = Application.OpenForms.Cast<Form>().ToList();
            // A WinForms timer ticks on this thread, so its ticks run inside the message loop that
            // start itself runs while it blocks.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            Exception failure = null;
            timer.Tick += delegate
            {
                // Copied to a list first, because answer may close forms and change OpenForms
                // while it is walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !before.Contains(f)).ToList())
                {
                    // Marked as seen before answering, so a form still open at the next tick is
                    // not answered twice.
                    before.Add(form);
                    try { answer(form); }
                    catch (Exception e) { failure = failure ?? e; form.Close(); }
                }
            };
            timer.Start();
            // The timer is disposed even if start throws, so no later tick reaches another test's
            // forms.
            try { start(); }
            finally { timer.Dispose(); }
            if (failure != null) throw failure;
        }

        private static Form1 ShowForm()
        {
            var form = new Form1();
            form.Show();
            // Lets the form handle its pending messages, including Load, before controls are read.
            Application.DoEvents();
            return form;
        }

        private static T Control<T>(Control form, string name) where T : Control
        {
            // Find searches nested containers; Single throws unless exactly one control has the
            // name.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static List<Control> AllControls(Control parent)
        {
            // Depth first: each control is followed by all of its descendants.
            var all = new List<Control>();
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                all.AddRange(AllControls(c));
            }
            return all;
        }

        private void SetBench(string name, object value)
        {
            // Opened writable; the script is expected to have created the Bench key.
            using (RegistryKey bench = Registry.LocalMachine.OpenSubKey(BenchKey, true))
            {
                bench.SetValue(name, value);
            }
        }

        private string IniPath { get { return Path.Combine(data, "omnicsettings.ini"); } }

        private string Ini(string section, string key)
        {
            // A missing key reads as the empty default.
            var value = new StringBuilder(512);
            Form1.GetPrivateProfileString(section, key, "", value, value.Capacity, IniPath);
            return value.ToString();
        }

        private void IniWrite(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, IniPath);
        }

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string value, string filePath);

        private string Read(string relative)
        {
            return File.ReadAllText(Path.Combine(data, relative.Replace('\\', '/'))).Trim();
        }

        private string[] Files(string folder)
        {
            // Returns file contents, not names, ordered by full path.
            return Directory.GetFiles(Path.Combine(data, folder)).OrderBy(f => f).Select(f => File.ReadAllText(f).Trim()).ToArray();
        }

        // every file under the installation with its content, and every registry value under the Omnic and Bench keys
        private string Snapshot()
        {
            var all = Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(f => f + "=" + File.ReadAllText(f));
            // Values are rendered with their ToString, so only their text is compared.
            var keys = SaveKeys().OrderBy(k => k.Key).SelectMany(k => k.Value.Select(v => k.Key + "\\" + v.Item1 + "=" + v.Item2));
            return string.Join("\n", all.Concat(keys));
        }

        private static Dictionary<string, List<Tuple<string, object, RegistryValueKind>>> SaveKeys()
        {
            var saved = new Dictionary<string, List<Tuple<string, object, RegistryValueKind>>>();
            SaveKey(VeltaraKey + @"\Omnic", saved);
            SaveKey(BenchKey, saved);
            return saved;
        }

        private static void SaveKey(string path, Dictionary<string, List<Tuple<string, object, RegistryValueKind>>> saved)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                // A missing key is left out instead of being saved as empty, so Dispose will not
                // recreate it.
                if (key == null)
                {
                    return;
                }
                saved[path] = key.GetValueNames().Select(n => Tuple.Create(n, key.GetValue(n), key.GetValueKind(n))).ToList();
                foreach (string sub in key.GetSubKeyNames())
                {
                    SaveKey(path + "\\" + sub, saved);
                }
            }
        }
    }
}
