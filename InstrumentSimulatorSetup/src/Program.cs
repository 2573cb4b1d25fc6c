/*
 * Shows the setup form only when no other process holds the named mutex and Form1's bench check
 * passes; otherwise it shows a message. First it writes a per-user registry value named by this
 * executable's path.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

namespace InstrumentSimulatorSetup
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Stays true if the mutex constructor throws, so startup proceeds as if no other
            // instance existed.
            bool createdNew = true;
            Mutex mutex = null;

            try
            {
                mutex = new Mutex(false, "NicoletOmnicMutex", out createdNew);
                // Closed at once, because the mutex only probes whether the name already exists.
                mutex.Close();

             
                // Its failures are swallowed too, after createdNew is already set.
                SetWin7IgnoreToolbookKey();
            }
            catch
            {
            }

            if (createdNew == true)
            {
                if (Form1.IsValidBenchSetup() == true)
                {
                    Application.Run(new Form1());
                }
                else
                {
                    MessageBox.Show("Invalid setup for simulator. Install a driver with OMNIC",
                        "Instrument Simulator Setup", MessageBoxButtons.OK);
                }
            }
            else
            {
                MessageBox.Show("OMNIC is running. To make changes, please close OMNIC",
                "Instrument Simulator Setup", MessageBoxButtons.OK);
            }
        }

        private static void SetWin7IgnoreToolbookKey()
        {
            string RegSoftwareCompatibilityFlags = "Software\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Compatibility Assistant\\Persisted";
            string fileName = Application.ExecutablePath;

            const int RregDoNotDetectSetting = 8;

            // Opens the key, or creates it under HKEY_CURRENT_USER if it is absent.
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(RegSoftwareCompatibilityFlags, RegistryKeyPermissionCheck.ReadWriteSubTree);

            if (regKey != null)
            {
                // The value name is the full executable path, stored as a DWORD.
                regKey.SetValue(fileName, RregDoNotDetectSetting, RegistryValueKind.DWord);

                regKey.Close();
            }
        }
    }
}
