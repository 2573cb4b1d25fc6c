/*
 * Reads the current instrument, simulator, privilege and series settings from the local machine
 * registry and from an ini file in the data directory, shows them in the dialog, and writes the
 * user's choices back when OK is pressed. The constructor reads state in a fixed order:
 * InitializeMainControls first resolves m_DataDirectory, m_ProgramDirectory and
 * m_OmnicSettingsPath, and every later ini read, ini write and file copy depends on them. On OK,
 * buttonOK_Click writes the simulator flag, then calls one per-instrument setup method that sets
 * driver registry values, copies parameter files and adds or removes the SimplDLL key, and finally
 * writes the series settings. Cancel closes the dialog without writing anything.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace InstrumentSimulatorSetup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Paths under HKEY_LOCAL_MACHINE; ADDIN_REGISTRY_KEY sits below OMNIC_REGISTRY_KEY and is
        /// the parent of both DLL keys, which lets ChangeiS5RegKey add or delete SimplDLL through
        /// it.
        /// </summary>
        private const string OMNIC_REGISTRY_KEY = @"SOFTWARE\Veltara Instrument\Omnic";
        private const string BENCH_REGISTRY_KEY = @"SOFTWARE\Veltara Instrument\Bench";
        private const string ADDIN_REGISTRY_KEY = @"SOFTWARE\Veltara Instrument\Omnic\DLLs";
        private const string OMSIMPL_REGISTRY_KEY = @"SOFTWARE\Veltara Instrument\Omnic\DLLs\SimplDLL";
        private const string OMSERIES_REGISTRY_KEY = @"SOFTWARE\Veltara Instrument\Omnic\DLLs\SeriesDLL";

        /// <summary>
        /// The two driver file names are joined to m_ProgramDirectory to form the Driver and
        /// DriverCC4 registry values, and the settings file name is joined to m_DataDirectory.
        /// </summary>
        private const string NICUSB_FILENAME = "nicusb.dll";
        private const string VELTARAUSB_FILENAME = "veltarausb.dll";
        private const string OMSETTINGS_FILENAME = "omnicsettings.ini";

        /// <summary>
        /// Both directories stay empty when their registry values are missing; otherwise they
        /// always end in a backslash, so file and folder names can be appended directly.
        /// </summary>
        private string m_DataDirectory = "";
        private string m_ProgramDirectory = "";
        /// <summary>
        /// Full path of the ini file used by every profile read and write in this class; it stays
        /// empty when DataDirectory is absent from the registry.
        /// </summary>
        private string m_OmnicSettingsPath = "";
        /// <summary>
        /// Each Use flag records whether a Simulator value was found at all in its source, and the
        /// paired Value flag records whether it was "1"; InitializeSimulatorCheckbox uses both
        /// pairs to decide which source wins.
        /// </summary>
        private bool m_UseRegistrySimulator;
        private bool m_RegistrySimulatorValue;
        private bool m_UseIniFileSimulator;
        private bool m_IniFileSimulatorValue;
        /// <summary>
        /// Reset in InitializeMainControls from whether the SeriesDLL registry key exists;
        /// EnableControls keeps the series checkbox disabled while it is false.
        /// </summary>
        private bool m_SeriesAllowed = true;

        /// <summary>
        /// The first four ordinals, 0 to 3, match both the combo box item order and the
        /// CurrentInstrument numbers kept in the ini file, so the code converts between all three
        /// with plain int casts.
        /// </summary>
        private enum InstrumentTypes { iS5, iS10, iS50, Nic6700, UnknownInstrument };
        /// <summary>
        /// Instrument read from the ini file at start-up; UpdateInstrumentInfo compares it with
        /// m_SelectedInstrument, which SetFilesToUse sets, to decide whether simulator files must
        /// be swapped.
        /// </summary>
        private InstrumentTypes m_InitialInstrument = InstrumentTypes.UnknownInstrument;
        private InstrumentTypes m_SelectedInstrument = InstrumentTypes.UnknownInstrument;

        //---------------------------------------------------------
        // Constructor
        //---------------------------------------------------------
        public Form1()
        {
            // Controls must exist before the Initialize methods fill them, and
            // InitializeMainControls must run before the next two because it sets
            // m_OmnicSettingsPath.
            InitializeComponent();
            InitializeMainControls();
            InitializeSimulatorCheckbox();
            InitializeSeriesInfo();
            // Runs last so enabled states match the final combo box and series checkbox values;
            // both controls also trigger it through their change events while loading.
            EnableControls();     
        }

        //---------------------------------------------------------
        // main controls - shows what's available
        // from local machine registry
        //---------------------------------------------------------
        private void InitializeMainControls()
        {
            // get Omnic registry entries
            object RegistryValue;

            // check for valid series registry entry
            m_SeriesAllowed = false;
            // Only the existence of this key matters; nothing is read from it before it is closed.
            RegistryKey omnicKey = Registry.LocalMachine.OpenSubKey(OMSERIES_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (omnicKey != null)
            {
                m_SeriesAllowed = true;
                omnicKey.Close();
            }

            // Opened read-only, as only the DataDirectory and Directory values are read here.
            omnicKey = Registry.LocalMachine.OpenSubKey(OMNIC_REGISTRY_KEY, false);
            if (omnicKey != null)
            {
                // data directory
                RegistryValue = omnicKey.GetValue("DataDirectory");

                if (RegistryValue != null)
                {
                    m_DataDirectory = RegistryValue.ToString();
                    // Normalises to a trailing backslash; for example "C:\Data" becomes "C:\Data\"
                    // and the settings path becomes "C:\Data\" followed by OMSETTINGS_FILENAME.
                    if (!m_DataDirectory.EndsWith(@"\"))
                    {
                        m_DataDirectory += @"\";
                    }
                    m_OmnicSettingsPath = m_DataDirectory + OMSETTINGS_FILENAME;
                }

                // program directory
                RegistryValue = omnicKey.GetValue("Directory");

                if (RegistryValue != null)
                {
                    // Same normalisation as the data directory, so driver paths become the folder
                    // plus a bare file name.
                    m_ProgramDirectory = RegistryValue.ToString();
                    if (!m_ProgramDirectory.EndsWith(@"\"))
                    {
                        m_ProgramDirectory += @"\";
                    }
                }
                omnicKey.Close();
            }

            // get privilege level
            int ValueLength = 50;
            // At most ValueLength characters including the terminator are copied, so longer values
            // are cut short; with an empty default the call returns 0 when the key is missing or
            // empty, which leaves both radio buttons as the designer created them.
            StringBuilder RetVal = new StringBuilder(ValueLength);
            int ValueRead = GetPrivateProfileString("OMNICPriv", "PrivilegeLevel", "", RetVal, ValueLength, m_OmnicSettingsPath);
            if (ValueRead != 0)
            {
                // Compared lower-cased, so "Advanced" and "ADVANCED" both select Advanced; any
                // other non-empty value selects Basic.
                string PrivilegeLevel = RetVal.ToString().ToLower();
                if (PrivilegeLevel.Equals("advanced"))
                {
                    radioButtonBasicOMNIC.Checked = false;
                    radioButtonAdvancedOMNIC.Checked = true;
                }
                else
                {
                    radioButtonBasicOMNIC.Checked = true;
                    radioButtonAdvancedOMNIC.Checked = false;
                }
            }

            // determine current instrument type
            m_InitialInstrument = InstrumentTypes.UnknownInstrument;
            // Defaults to 0 so that a missing or unrecognised value still selects the first combo
            // box item, iS5, while m_InitialInstrument stays UnknownInstrument.
            int CurrentInstrument = 0;
            ValueLength = 50;
            RetVal = new StringBuilder(ValueLength);
            ValueRead = GetPrivateProfileString("FILES", "CurrentInstrument", "", RetVal, ValueLength, m_OmnicSettingsPath);
            if (ValueRead != 0)
            {
                // Only the exact strings "0" to "3" are recognised; for example "2" maps to iS50
                // and combo index 2, while "4" falls through to the defaults.
                if (RetVal.ToString().Equals("0"))
                {
                    m_InitialInstrument = InstrumentTypes.iS5;
                    CurrentInstrument = (int)InstrumentTypes.iS5;
                }
                else if (RetVal.ToString().Equals("1"))
                {
                    m_InitialInstrument = InstrumentTypes.iS10;
                    CurrentInstrument = (int)InstrumentTypes.iS10;
                }
                else if (RetVal.ToString().Equals("2"))
                {
                    m_InitialInstrument = InstrumentTypes.iS50;
                    CurrentInstrument = (int)InstrumentTypes.iS50;
                }
                else if (RetVal.ToString().Equals("3"))
                {
                    m_InitialInstrument = InstrumentTypes.Nic6700;
                    CurrentInstrument = (int)InstrumentTypes.Nic6700;
                }
            }

            // Setting the index raises SelectedIndexChanged, which runs EnableControls at this
            // point already; m_SeriesAllowed is set above, so that call already sees its final
            // value.
            comboBoxInstrumentType.SelectedIndex = CurrentInstrument;
        }

        //---------------------------------------------------------
        // intialize series info 
        //---------------------------------------------------------
        private void InitializeSeriesInfo()
        {
            // Replaces the file name set in the designer, and is itself replaced when the ini file
            // has a non-empty SeriesSource value.
            textBoxSeriesFilename.Text = @"c:\my documents\Omnic\Spectra\GC Demo.srs";
            checkBoxSeriesSimulator.Checked = false;

            // A larger buffer than the other reads because this value holds a full file path.
            int ValueLength = 512;
            StringBuilder RetVal = new StringBuilder(ValueLength);
            int ValueRead = GetPrivateProfileString("SeriesSimulator", "SeriesSource", "", RetVal, ValueLength, m_OmnicSettingsPath);
            if (ValueRead != 0)
            {
                textBoxSeriesFilename.Text = RetVal.ToString();
            }

            ValueLength = 50;
            RetVal = new StringBuilder(ValueLength);
            ValueRead = GetPrivateProfileString("SeriesSimulator", "UseSeriesSimulator", "", RetVal, ValueLength, m_OmnicSettingsPath);
            if (ValueRead != 0)
            {
                // Only "1" checks the box, which raises CheckedChanged and so EnableControls; any
                // other value leaves it unchecked from the line above.
                if (RetVal.ToString().Equals("1"))
                {
                    checkBoxSeriesSimulator.Checked = true;
                }
            }
        }

        //---------------------------------------------------------
        // initial simulator checkbox setup
        // from registry and omnicsettings.ini
        //---------------------------------------------------------
        private void InitializeSimulatorCheckbox()
        {
            object RegistryValue = null;

            // check for valid simulator registry settings
            RegistryKey BenchKey = Registry.LocalMachine.OpenSubKey(BENCH_REGISTRY_KEY, false);
            if (BenchKey != null)
            {
                RegistryValue = BenchKey.GetValue("Simulator");
                if (RegistryValue != null)
                {
                    // Any present value is turned into text, so a DWord 1 written by
                    // UpdateSimulatorSetting reads back as "1".
                    m_UseRegistrySimulator = true;
                    m_RegistrySimulatorValue = false;
                    if (RegistryValue.ToString().Equals("1"))
                    {
                        m_RegistrySimulatorValue = true;
                    }
                }
                BenchKey.Close();
            }

            int ValueLength = 50;
            StringBuilder RetVal = new StringBuilder(ValueLength);
            // A non-empty ini entry takes precedence over the registry value read above.
            int ValueRead = GetPrivateProfileString("Bench_cfg", "Simulator", "", RetVal, ValueLength, m_OmnicSettingsPath);
            if (ValueRead != 0)
            {
                m_UseIniFileSimulator = true;
                m_IniFileSimulatorValue = false;
                if (RetVal.ToString().Equals("1"))
                {
                    m_IniFileSimulatorValue = true;
                }
            }

            // set simulator checkbox
            checkBoxUseSimulator.CheckState = CheckState.Unchecked;
            // Precedence example: ini Simulator=0 with registry Simulator=1 leaves the box
            // unchecked, because the registry is consulted only when the ini has no non-empty
            // value.
            if (m_UseIniFileSimulator)
            {
                if (m_IniFileSimulatorValue)
                {
                    checkBoxUseSimulator.CheckState = CheckState.Checked;
                }
            }
            else
            {
                if ((m_UseRegistrySimulator) && (m_RegistrySimulatorValue))
                {
                    checkBoxUseSimulator.CheckState = CheckState.Checked;
                }
            }
        }

        //---------------------------------------------------------
        // update simulator in registry and omnicsettings.ini
        //---------------------------------------------------------
        private void UpdateSimulatorSetting(bool UseSimulator)
        {
            // Stored as 1 or 0 in both places, as a DWord in the registry and as text in the ini
            // file, matching the "1" tests used when reading them back.
            int Simulator = 0;
            if (UseSimulator)
            {
                Simulator = 1;
            }

            // simulator registry setting
            RegistryKey BenchKey = Registry.LocalMachine.OpenSubKey(BENCH_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
            // Without a Bench key the registry is left unchanged and only the ini file is updated.
            if (BenchKey != null)
            {
                BenchKey.SetValue("Simulator", Simulator, RegistryValueKind.DWord);
                BenchKey.Close();
            }

            // simulator omnicsettings.ini setting
            WritePrivateProfileString("Bench_cfg", "Simulator", Simulator.ToString(), m_OmnicSettingsPath);
        }

        //---------------------------------------------------------
        // set files to use for each instrument
        //---------------------------------------------------------
        private void SetFilesToUse(InstrumentTypes Instrument, string ConfigFile, string ExpFile, string ParFile)
        {
            // Copies the instrument's config, experiment and parameter files from
            // Param\Support\<instrument>\ into Param\, points the FILES ini entries at the copies
            // and records the instrument number.
            string SourceFile = "";
            string DestFile = "";
            bool bValidInstrument = true;
            
            // build instrument file source path
            string SupportPath = m_DataDirectory + @"Param\Support\";
            int CurrentInstrument = 0;

            // Set before the validity check, so UpdateInstrumentInfo sees the requested instrument
            // even when the method returns early.
            m_SelectedInstrument = Instrument;
            switch (Instrument)
            {
                case InstrumentTypes.iS5:
                    // Example: for iS10 with data directory "C:\Data\" the files come from
                    // "C:\Data\Param\Support\iS10\" and land in "C:\Data\Param\".
                    SupportPath += @"iS5\";
                    CurrentInstrument = (int)InstrumentTypes.iS5;
                    break;
                case InstrumentTypes.iS10:
                    SupportPath += @"iS10\";
                    CurrentInstrument = (int)InstrumentTypes.iS10;
                    break;
                case InstrumentTypes.iS50:
                    SupportPath += @"iS50\";
                    CurrentInstrument = (int)InstrumentTypes.iS50;
                    break;
                case InstrumentTypes.Nic6700:
                    SupportPath += @"6700\";
                    CurrentInstrument = (int)InstrumentTypes.Nic6700;
                    break;
                default:
                    bValidInstrument = false;
                    break;
            }

            // An unrecognised instrument returns before any file or ini change, including
            // CurrentInstrument.
            if (!bValidInstrument)
            {
                return;
            }    

            // config file
            SourceFile = SupportPath + ConfigFile;
            DestFile = m_DataDirectory + @"Param\" + ConfigFile;

            // The old copy is deleted first because File.Copy without overwrite throws on an
            // existing target; if the source is missing, the destination ends up absent and
            // DefaultConfiguration keeps its old value.
            if (File.Exists(DestFile))
            {
                File.Delete(DestFile);
            }

            if (File.Exists(SourceFile))
            {
                File.Copy(SourceFile, DestFile);
                // The ini entry receives the full destination path, not just the file name.
                WritePrivateProfileString("FILES", "DefaultConfiguration", DestFile, m_OmnicSettingsPath);
            }

            // experiment file
            SourceFile = SupportPath + ExpFile;
            DestFile = m_DataDirectory + @"Param\" + ExpFile;

            if (File.Exists(DestFile))
            {
                File.Delete(DestFile);
            }

            if (File.Exists(SourceFile))
            {
                File.Copy(SourceFile, DestFile);
                // The experiment file is recorded under the DefaultParameter key.
                WritePrivateProfileString("FILES", "DefaultParameter", DestFile, m_OmnicSettingsPath);
            }


            // parameter file
            SourceFile = SupportPath + ParFile;
            DestFile = m_DataDirectory + @"Param\" + ParFile;

            if (File.Exists(DestFile))
            {
                File.Delete(DestFile);
            }

            // The parameter file is copied, but no ini key is set to point at it.
            if (File.Exists(SourceFile))
            {
                File.Copy(SourceFile, DestFile);
            }

            // current instrument setting
            WritePrivateProfileString("FILES", "CurrentInstrument", CurrentInstrument.ToString(), m_OmnicSettingsPath);
        }

        //---------------------------------------------------------
        // setup driver info for instrument
        //---------------------------------------------------------
        private void SetupDriverInRegistry(bool UseSimulator, bool UseOldInstruments)
        {
            // Bench setup
            RegistryKey BenchKey = Registry.LocalMachine.OpenSubKey(BENCH_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
            // "Driver" always names veltarausb.dll. "DriverCC4" is veltarausb.dll only for the
            // simulator with UseOldInstruments set (iS5, iS10, 6700), and nicusb.dll otherwise;
            // only iS50 passes false. If the Bench key is absent, nothing is written.
            if (BenchKey != null)
            {
                // always use veltarausb.dll for Driver key
                string DriverVal = m_ProgramDirectory + VELTARAUSB_FILENAME;
                // Both values are full paths from m_ProgramDirectory; DriverVal is reassigned in
                // every branch below before DriverCC4 is written.
                BenchKey.SetValue("Driver", DriverVal, RegistryValueKind.String);

                // use nicusb.dll unless using simulator with iS5, iS10, or 6700
                if (UseSimulator)
                {
                    if (UseOldInstruments)
                    {
                        DriverVal = m_ProgramDirectory + VELTARAUSB_FILENAME;
                    }
                    else
                    {
                        DriverVal = m_ProgramDirectory + NICUSB_FILENAME;
                    }
                }
                else
                {
                    // not using simulator
                    DriverVal = m_ProgramDirectory + NICUSB_FILENAME;
                }
                // Example: with program directory "C:\Prog\", the simulator on and iS50 selected,
                // DriverCC4 becomes "C:\Prog\" plus NICUSB_FILENAME.
                BenchKey.SetValue("DriverCC4", DriverVal, RegistryValueKind.String);
                BenchKey.Close();
            }
        }

        //---------------------------------------------------------
        // Change SimplDLL registry key
        //---------------------------------------------------------
        private void ChangeiS5RegKey(bool RemoveKey)
        {
            // Opened only to test whether SimplDLL exists; it is closed at the end on both paths.
            RegistryKey simplKey = Registry.LocalMachine.OpenSubKey(OMSIMPL_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
            // true removes SimplDLL, false ensures it exists; iS5 passes false and the other three
            // instruments pass true.
            if (RemoveKey)
            {
               if (simplKey != null)
                {
                    // remove iS5 key for the other instruments
                    RegistryKey dllKey = Registry.LocalMachine.OpenSubKey(ADDIN_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    // DeleteSubKeyTree removes the key together with all its values and subkeys,
                    // so DLLName goes as well.
                    dllKey.DeleteSubKeyTree("SimplDLL");
                    dllKey.Close();
                }
            }
            else
            {
                // add iS5 key if needed
                if (simplKey == null)
                {
                    // The new key is created through its parent and then reopened by its full path
                    // to write DLLName.
                    RegistryKey dllKey = Registry.LocalMachine.OpenSubKey(ADDIN_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (dllKey != null)
                    {
                        dllKey.CreateSubKey("SimplDLL");
                        dllKey.Close();
                    }
                    RegistryKey Key = Registry.LocalMachine.OpenSubKey(OMSIMPL_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (Key != null)
                    {
                        // Written only when the key was just created; an existing SimplDLL key
                        // keeps whatever DLLName it already holds.
                        Key.SetValue("DLLName", "OmnicSmpl.dll", RegistryValueKind.String);
                        Key.Close();
                    }
                }
            }

            if (simplKey != null)
            {
                simplKey.Close();
            }
        }

        //---------------------------------------------------------
        // Setup iS5
        //---------------------------------------------------------
        private void SetupiS5(bool UseSimulator)
        {
            // Defaults to Advanced and falls back to Basic whenever the Advanced radio button is
            // not checked, so with neither button checked Basic is written.
            string PrivilegeLevel = "Advanced";
            if (!radioButtonAdvancedOMNIC.Checked)
            {
                PrivilegeLevel = "Basic";
            }

            // set privilege level
            WritePrivateProfileString("OMNICPriv", "PrivilegeLevel", PrivilegeLevel, m_OmnicSettingsPath);

            // true makes DriverCC4 point to VELTARAUSB_FILENAME when the simulator is on.
            SetupDriverInRegistry(UseSimulator, true);

            // set files to use
            if (!radioButtonAdvancedOMNIC.Checked)
            {
                // Basic and Advanced differ only in the config file copied: default.con versus
                // complete.con.
                SetFilesToUse(InstrumentTypes.iS5, "default.con", "Default.exp", "veltarausb.par");
            }
            else
            {
                // Advanced OMNIC
                SetFilesToUse(InstrumentTypes.iS5, "complete.con", "Default.exp", "veltarausb.par");
            }

            // iS5 is the only instrument that keeps the SimplDLL key.
            ChangeiS5RegKey(false);
        }

        //---------------------------------------------------------
        // Setup iS10
        //---------------------------------------------------------
        private void SetupiS10(bool UseSimulator)
        {
            // No privilege level is written for iS10, iS50 or 6700, so the value left by an
            // earlier iS5 setup stays in the ini file.
            SetupDriverInRegistry(UseSimulator, true);

            // set files to use
            SetFilesToUse(InstrumentTypes.iS10, "Default.con", "Default.exp", "veltarausb.par");

            ChangeiS5RegKey(true);
        }

        //---------------------------------------------------------
        // Setup iS50
        //---------------------------------------------------------
        private void SetupiS50(bool UseSimulator)
        {
            // Only iS50 passes false, so with the simulator on DriverCC4 points to
            // NICUSB_FILENAME; its parameter file also differs from the other instruments.
            SetupDriverInRegistry(UseSimulator, false);

            // set files to use
            SetFilesToUse(InstrumentTypes.iS50, "Default.con", "Default.exp", "nicsimulator.par");

            ChangeiS5RegKey(true);
        }

        //---------------------------------------------------------
        // Setup 6700
        //---------------------------------------------------------
        private void Setup6700(bool UseSimulator)
        {
            // Identical to the iS10 setup apart from the support subfolder chosen in
            // SetFilesToUse.
            SetupDriverInRegistry(UseSimulator, true);

            // set files to use
            SetFilesToUse(InstrumentTypes.Nic6700, "Default.con", "Default.exp", "veltarausb.par");

            ChangeiS5RegKey(true);
        }

        //---------------------------------------------------------
        // update instrument info
        //---------------------------------------------------------
        private void UpdateInstrumentInfo(bool UseSimulator)
        {
            // get instrument selection
            int SelectedInstrument = comboBoxInstrumentType.SelectedIndex;
            // The combo index equals the enum ordinal; an index outside 0 to 3 runs no setup, so
            // m_SelectedInstrument keeps its previous value.
            switch (SelectedInstrument)
            {
                case (int)InstrumentTypes.iS5:
                    SetupiS5(UseSimulator);
                    break;
                case (int)InstrumentTypes.iS10:
                    SetupiS10(UseSimulator);
                    break;
                case (int)InstrumentTypes.iS50:
                    SetupiS50(UseSimulator);
                    break;
                case (int)InstrumentTypes.Nic6700:
                    Setup6700(UseSimulator);
                    break;
            }

            // if instrument switch, update simulator files, too
            if (m_SelectedInstrument != m_InitialInstrument)
            {
                // Simulator and Support folder contents change only when the instrument changes;
                // saving the same instrument again still recopies the Param files but leaves these
                // folders alone.
                string SimulatorPath = m_DataDirectory + "Simulator";
                // Leaving iS5: the Simulator folder is emptied and refilled with the .spa files
                // from Support\iS50, whichever instrument is chosen instead.
                if (m_InitialInstrument == InstrumentTypes.iS5)
                {
                    // Directory.GetFiles lists files only, so subfolders inside Simulator are left
                    // in place.
                    string[] files = Directory.GetFiles(SimulatorPath);

                    foreach (string FileName in files)
                    {
                        // delete files in Simulator dir
                        File.Delete(FileName);
                    }

                    // copy current support files to simulator dir 
                    files = Directory.GetFiles(m_DataDirectory + @"Param\Support\iS50");
                    foreach (string FileName in files)
                    {
                        // The extension match is exact and case-sensitive, so only lower-case
                        // ".spa" files are copied.
                        if (Path.GetExtension(FileName).Equals(".spa"))
                        {
                            string SourceFile = SimulatorPath + @"\" + Path.GetFileName(FileName);
                            // Despite its name, SourceFile is the destination inside the Simulator
                            // folder; that folder was just emptied, so the copy cannot hit an
                            // existing file.
                            File.Copy(FileName, SourceFile);
                        }
                    }
                }

                // Entering iS5: files left in Simulator are saved into Support\iS50 only where no
                // file of that name exists, so existing support files win, and the folder is then
                // refilled from Support\iS5; this block and the one above never both run.
                if (m_SelectedInstrument == InstrumentTypes.iS5)
                {
                    // copy simulator files to support path
                    string[] files = Directory.GetFiles(SimulatorPath);

                    // Every file is moved here, not only .spa files: copied when missing from
                    // Support\iS50, then deleted from Simulator.
                    foreach (string FileName in files)
                    {
                        // get current support filename
                        string TarFile = m_DataDirectory + @"Param\Support\iS50\" + Path.GetFileName(FileName);

                        // only copy if file not already in support path
                        if (!File.Exists(TarFile))
                        {
                            // copy last run spa files from simulator dir to support path
                            File.Copy(FileName, TarFile);
                        }

                        // delete file in Simulator dir
                        File.Delete(FileName);
                    }

                    // copy backup support files into simulator dir, copy only *.spa files
                    files = Directory.GetFiles(m_DataDirectory + @"Param\Support\iS5");
                    foreach (string FileName in files)
                    {
                        // Only .spa files from Support\iS5 are copied back, using the same
                        // case-sensitive extension test.
                        if (Path.GetExtension(FileName).Equals(".spa"))
                        {
                            string TarFile = SimulatorPath + @"\" + Path.GetFileName(FileName);

                            File.Copy(FileName, TarFile);
                        }
                    }
                }
            }
        }

        //---------------------------------------------------------
        // update series info
        //---------------------------------------------------------
        private void UpdateSeriesInfo()
        {
            // series file source

            string SeriesFilename = textBoxSeriesFilename.Text;

            // series filename setting
            WritePrivateProfileString("SeriesSimulator", "SeriesSource", SeriesFilename, m_OmnicSettingsPath);

            // Stored as "1" or "0" text to match the "1" test in InitializeSeriesInfo; the file
            // name above is saved even when the series simulator is off.
            string UseSeriesSimulator = "0";
            if (checkBoxSeriesSimulator.Checked)
            {
                UseSeriesSimulator = "1";
            }
            // use series simulator setting
            WritePrivateProfileString("SeriesSimulator", "UseSeriesSimulator", UseSeriesSimulator, m_OmnicSettingsPath);
        }

        //---------------------------------------------------------
        // enable/disable controls
        //---------------------------------------------------------
        private void EnableControls()
        {
            // control series settings when registry doesn't have DLL
            if (!m_SeriesAllowed)
            {
                // Without the SeriesDLL key the series checkbox is forced off and stays disabled
                // for every instrument, because the branches below touch it only when
                // m_SeriesAllowed is true.
                checkBoxSeriesSimulator.Checked = false;
                checkBoxSeriesSimulator.Enabled = false;
            }

            // enabled groups and controls
            if (comboBoxInstrumentType.SelectedIndex == (int)InstrumentTypes.iS5)
            {
                // enable iS5
                groupBoxiS5.Enabled = true;
                // iS5 and series simulation exclude each other: choosing iS5 unchecks and disables
                // series, while any other instrument re-enables the checkbox without checking it
                // again.
                radioButtonBasicOMNIC.Enabled = true;
                radioButtonAdvancedOMNIC.Enabled = true;
                // disable series
                if (m_SeriesAllowed)
                {
                    // Unchecking raises CheckedChanged, which calls EnableControls again; the
                    // nested call reaches the same state, so the outer call finishes consistently.
                    checkBoxSeriesSimulator.Checked = false;
                    checkBoxSeriesSimulator.Enabled = false;
                }
            }
            else
            {
                // disable iS5
                groupBoxiS5.Enabled = false;
                radioButtonBasicOMNIC.Enabled = false;
                radioButtonAdvancedOMNIC.Enabled = false;
                // enable series
                if (m_SeriesAllowed)
                {
                    checkBoxSeriesSimulator.Enabled = true;
                }
            }

            // series filename and browse
            if (checkBoxSeriesSimulator.Checked)
            {
                // The file name box, Browse button and label follow the checkbox, so they are also
                // disabled when series was forced off above.
                textBoxSeriesFilename.Enabled = true;
                buttonBrowse.Enabled = true;
                labelSeriesFilename.Enabled = true;
            }
            else
            {
                textBoxSeriesFilename.Enabled = false;
                buttonBrowse.Enabled = false;
                labelSeriesFilename.Enabled = false;
            }

            return;
        }

        //---------------------------------------------------------
        // Combobox changed event handler
        //---------------------------------------------------------
        private void comboBoxInstrumentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reapplies the iS5 versus series enabling rules as soon as the selection changes.
            EnableControls();
        }

        //---------------------------------------------------------
        // OK button click event handler
        //---------------------------------------------------------
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only a fully Checked state counts; the designer leaves ThreeState off and this class
            // sets only Checked or Unchecked.
            bool UseSimulator = false;

            if (checkBoxUseSimulator.CheckState == CheckState.Checked)
            {
                UseSimulator = true;
            }

            // update simulator
            UpdateSimulatorSetting(UseSimulator);

            // update instrument
            UpdateInstrumentInfo(UseSimulator);

            // update series stuff
            UpdateSeriesInfo();

            // Reached only after all three updates return; if one of them throws, the dialog stays
            // open without a result.
            DialogResult = DialogResult.OK;
            Close();
        }

        //---------------------------------------------------------
        // Cancel button click event handler
        //---------------------------------------------------------
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written on Cancel, so the registry and the ini file keep their values.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //---------------------------------------------------------
        // check series simulator event handler
        //---------------------------------------------------------
        private void checkBoxSeriesSimulator_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the file name box and Browse button in step with the checkbox.
            EnableControls();
        }

        //---------------------------------------------------------
        // Browse button (series files) event handler
        //---------------------------------------------------------
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Opens on the current path; choosing a file replaces the text box value, while
            // cancelling leaves it unchanged.
            OpenFileDialog OpenSeriesFileDialog = new OpenFileDialog();
            OpenSeriesFileDialog.FileName = textBoxSeriesFilename.Text;
            try
            {
                // For example "c:\a\b.srs" gives "c:\a" as the starting folder.
                OpenSeriesFileDialog.InitialDirectory = Path.GetDirectoryName(textBoxSeriesFilename.Text);
            }
            catch (ArgumentException)
            {
                // empty or unusable path text: keep the dialog's default starting folder
            }
            // Lists only .srs files, with "(*.SRS)" as the label the user sees.
            OpenSeriesFileDialog.Filter = "(*.SRS)|*.srs";
            if (OpenSeriesFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxSeriesFilename.Text = OpenSeriesFileDialog.FileName;
            }
        }

        //---------------------------------------------------------
        // API (Platform Invoke) function declarations
        //---------------------------------------------------------
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileString(string section, string key, string entry, StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// Writes or replaces one key in an ini section and creates the section or file when
        /// missing; this class always passes m_OmnicSettingsPath as the file.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        //---------------------------------------------------------
        // check for driver entries in bench registry key
        //---------------------------------------------------------
        public static bool IsValidBenchSetup()
        {
            // Static, so it needs no form instance; it returns true when the Bench key holds a
            // Driver or a DriverCC4 value and false when the key or both values are missing.
            bool ValidSetup = false;

            RegistryKey BenchKey = Registry.LocalMachine.OpenSubKey(BENCH_REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (BenchKey != null)
            {
                object RegistryValue = BenchKey.GetValue("Driver");

                if (RegistryValue != null)
                {
                    ValidSetup = true;
                }

                // Either value alone is enough, so this check only changes the result when Driver
                // is absent.
                RegistryValue = BenchKey.GetValue("DriverCC4");
                if (RegistryValue != null)
                {
                    ValidSetup = true;
                }
                BenchKey.Close();
            }
            return ValidSetup;
        }
    }
}
