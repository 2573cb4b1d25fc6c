/*
 * Starts the viewer's main form on a private copy of a data file, and gives tests reach into its
 * non-public fields and methods by reflection. The constructor makes a unique temp folder and
 * writes blends.txt there, from the given text or else the sample file. When asked, it opens Form1
 * on that path and waits until the view-ID array is set. PumpUntil and Pump keep the UI thread
 * handling messages while work completes. RunClosingMessageBoxes closes modal windows on a timer,
 * so an action that opens them can return. Dispose releases the form and deletes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using TqData3DVis;

namespace SuiteTests.TqData3DVis
{
    /// <summary>
    /// The viewer started on a copy of the shipped sample file in a folder of its own; reaches
    /// Form1's parts by their names and runs its message loop while a job works.
    /// </summary>
    internal sealed class ViewerSession : IDisposable
    {
        /// <summary>
        /// One folder per session, so sessions never share a file; Dispose deletes it recursively.
        /// </summary>
        public readonly string Dir;
        public readonly string FilePath;
        /// <summary>
        /// Left null when openFile is false; the field is public and writable, so a test can assign
        /// a form for Get, Call and Dispose to use.
        /// </summary>
        public Form1 Form;

        public ViewerSession(bool openFile = true, string text = null)
        {
            Dir = Path.Combine(Path.GetTempPath(), "tqvis_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            FilePath = Path.Combine(Dir, "blends.txt");
            // A null text copies the sample; an empty string is written as given, giving an empty
            // file.
            File.WriteAllText(FilePath, text ?? File.ReadAllText(SamplePath()));
            if (openFile)
            {
                Form = new Form1(new[] { FilePath });
                Form.Show();
                // Rendering counts as done once m_arr3DViewDataIDs is non-null; if that takes over
                // 5 seconds, an InvalidOperationException is thrown.
                Assert(PumpUntil(() => Get<int[][,]>("m_arr3DViewDataIDs") != null), "the data were not rendered");
            }
        }

        public static string SamplePath([CallerFilePath] string here = "")
        {
            // CallerFilePath fills here with this source file's path at compile time. From
            // tests/TqData3DVis, two levels up reaches the root, then
            // TqData3DVis/sample/sample.txt.
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "TqData3DVis", "sample", "sample.txt");
        }

        public T Get<T>(string name)
        {
            // Only instance non-public fields declared on Form1 are found; a wrong name makes
            // GetField return null and this throw NullReferenceException.
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public object Call(string name, params object[] args)
        {
            // Same lookup as Get; exceptions thrown by the method arrive wrapped in
            // TargetInvocationException.
            return typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args);
        }

        /// <summary>
        /// Runs the message loop until cond holds or timeoutMs passed; tells whether it holds.
        /// </summary>
        public static bool PumpUntil(Func<bool> cond, int timeoutMs = 5000)
        {
            // The deadline is checked only after cond fails, so a condition that already holds
            // returns true even with timeoutMs 0.
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!cond())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                // Each round handles pending messages, then waits 10 ms so the loop does not spin.
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Pump(int ms)
        {
            // The condition never holds, so this just runs the loop for ms and drops the false
            // result.
            PumpUntil(() => false, ms);
        }

        /// <summary>
        /// Runs action and closes the message boxes it opens; returns their captions.
        /// </summary>
        public static string RunClosingMessageBoxes(Action action)
        {
            string captions = "";
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 100;
            // A Windows Forms timer ticks on the UI thread whenever messages are processed,
            // including inside a message box's own modal loop while action is blocked. Each tick
            // closes only the first modal form found, so nested boxes close one per tick, 100 ms
            // apart.
            closer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                    {
                        // Two boxes titled A and B give "A;B;".
                        captions += f.Text + ";";
                        f.Close();
                        break;
                    }
                }
            };
            closer.Start();
            try { action(); }
            finally { closer.Stop(); closer.Dispose(); }
            return captions;
        }

        private static void Assert(bool cond, string msg)
        {
            if (!cond) throw new InvalidOperationException(msg);
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
                Form.Dispose();
            // Only IOException is swallowed, for example a file still held open, and the folder is
            // then left behind.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
