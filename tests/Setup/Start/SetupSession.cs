using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BackgroundWinNS;
using Microsoft.Win32;
using SetupNS;

namespace SuiteTests.Setup.Start
{
    /// <summary>
    /// Setup started as its Main starts it (CStartup), from a copy of the sample media in a lower-case folder of its
    /// own (Setup lower-cases every media path), also named by the program's RootFolder setting. Each start gets
    /// fresh program singletons; the registry values a start sets are put back afterwards.
    /// </summary>
    internal sealed class SetupSession : IDisposable
    {
        private const string SetupKey = @"Software\Brimerel\Setup";
        private const string RunOnceKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";

        public readonly string Media;
        private readonly List<Action> m_Restore = new List<Action>();

        public SetupSession()
        {
            Media = Path.Combine(Path.GetTempPath(), "setupstart" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Media);
            foreach (string file in Directory.GetFiles(SampleMedia()))
                File.Copy(file, Path.Combine(Media, Path.GetFileName(file)));
            SetValue(Registry.CurrentUser, SetupKey, "RootFolder", Media);
            // The checks must not hang on who runs the tests: administrator rights are waived (the
            // program's own switch) and no restart is pending; the program's other switches are off.
            SetValue(Registry.CurrentUser, SetupKey, "DisableAdminCheck", 1);
            foreach (string name in new[] { "AutoExit", "DisableOSCheck", "DisableLogParamErrors", "CompareDriverOnly" })
                SetValue(Registry.CurrentUser, SetupKey, name, null);
            SetValue(Registry.LocalMachine, RunOnceKey, "SetupExe", null);
        }

        public static string SampleMedia([CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "Setup", "SampleMedia");
        }

        public static string StandIn(string folder, string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "stubs", folder, name);
        }

        public string MediaFile(string name)
        {
            return Path.Combine(Media, name);
        }

        /// <summary>
        /// Rewrites the MEDIA element of the media's setupinfo.xml (e.g. INSTALLERS="102">201).
        /// </summary>
        public void SetMedia(string installersAndMode)
        {
            string info = MediaFile("setupinfo.xml");
            File.WriteAllText(info, File.ReadAllText(info).Replace("INSTALLERS=\"101\">201", installersAndMode));
        }

        /// <summary>
        /// Sets (or with null deletes) a registry value for this session only.
        /// </summary>
        public void SetValue(RegistryKey root, string keyName, string valueName, object value)
        {
            using (RegistryKey key = root.CreateSubKey(keyName))
            {
                object old = key.GetValue(valueName);
                m_Restore.Add(() => Put(root, keyName, valueName, old));
            }
            Put(root, keyName, valueName, value);
        }

        private static void Put(RegistryKey root, string keyName, string valueName, object value)
        {
            using (RegistryKey key = root.CreateSubKey(keyName))
            {
                if (value == null)
                    key.DeleteValue(valueName, false);
                else
                    key.SetValue(valueName, value);
            }
        }

        /// <summary>
        /// Runs CStartup.Main with args on a thread of its own; onForm sees every form that opens (once) on the
        /// UI thread. Returns Main's exit code.
        /// </summary>
        public int Run(Action<Form> onForm = null, params string[] args)
        {
            ResetProgram();
            // Setup is started from its media folder: the data files and the msiexec it checks are looked up there.
            string startFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Media;
            int code = -1;
            Exception failure = null;
            Thread main = new Thread(() =>
            {
                try
                {
                    code = (int)typeof(CStartup).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { args });
                }
                catch (TargetInvocationException e)
                {
                    failure = e.InnerException;
                }
            });
            main.SetApartmentState(ApartmentState.STA);
            main.IsBackground = true; // a start that timed out must not keep the test host alive
            main.Start();
            HashSet<Form> seen = new HashSet<Form>();
            DateTime giveUp = DateTime.Now.AddSeconds(60);
            while (!main.Join(100))
            {
                if (DateTime.Now > giveUp)
                {
                    Application.Exit();
                    main.Join(5000);
                    throw new TimeoutException("Setup did not end within a minute");
                }
                if (onForm == null)
                    continue;
                List<Form> open = new List<Form>();
                try
                {
                    foreach (Form form in Application.OpenForms)
                        open.Add(form);
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                foreach (Form form in open)
                {
                    if (form != null && form.Visible && form.IsHandleCreated && seen.Add(form))
                        form.BeginInvoke(onForm, form);
                }
            }
            Environment.CurrentDirectory = startFolder;
            if (failure != null)
                throw new InvalidOperationException("Setup's Main failed", failure);
            return code;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// The text of a message box as Mono's WinForms shows it (its MessageBoxForm).
        /// </summary>
        public static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text == null ? null : (string)text.GetValue(box);
        }

        public static void Click(Form form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        /// <summary>
        /// Each start of the program begins as a new process would: no instance of its singletons, no held start
        /// mutex, no verbose flag, no restore-point policy taken.
        /// </summary>
        private static void ResetProgram()
        {
            FieldInfo mutex = typeof(CStartup).GetField("m_MutApp", BindingFlags.Static | BindingFlags.NonPublic);
            Mutex held = (Mutex)mutex.GetValue(null);
            if (held != null)
                held.Dispose();
            mutex.SetValue(null, null);
            typeof(CStartup).GetField("m_Background", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            CStartup.ExitCode = 0;
            typeof(CStartup).GetField("m_VerboseErrors", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            typeof(CBackgroundWin).GetField("m_WISLimSysRestChckpntCaptured", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            foreach (Type type in typeof(CBackgroundWin).Assembly.GetTypes())
            {
                FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
                if (instance != null && instance.FieldType == type)
                    instance.SetValue(null, null);
            }
        }

        public void Dispose()
        {
            for (int i = m_Restore.Count - 1; i >= 0; i--)
                m_Restore[i]();
            Directory.Delete(Media, true);
        }
    }
}
