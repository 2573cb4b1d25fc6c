using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Collections;

using GeneralUtilsNS;

namespace SetupInitNS
{
    /// <summary>
    /// Specialized config class.
    /// Provides a way to store details for running an MSI upgrade classifer against
    /// a predefined folder.
    /// </summary>
    public class CCustomUpgradeFolder : CBaseSettings
    {
        string m_UpgradeFolder = String.Empty;
        string m_IniFileName = String.Empty;
        string m_InstallerUpgradeFolderIDKey = String.Empty;
        CustomUpgradeFolderType m_FolderType = CustomUpgradeFolderType.RegistryVal;

        /// <summary>
        /// Config data is transmitted via the constructor. All strings must be passed in lower case.
        /// </summary>
        /// <param name="RootKey">CurrentUser or LocalMachine</param>
        /// <param name="KeyName">Registry key</param>
        /// <param name="ValName">Registry value</param>
        /// <param name="DefVal">Folder path to use if we can not read a value from the registry.</param>
        /// <param name="IniFileName">Name of an ini file to query (if applicable)</param>
        /// <param name="FolderType">Type of folder designation enum</param>
        /// <param name="InstallerUpgradeFolderIDKey">One of the following preset items. 
        /// Windir, sysdir, bootdir, %someenvvariable%, 
        /// or some display name.</param>
        public CCustomUpgradeFolder(RegistryKey RootKey,
                                    string KeyName,
                                    string ValName,
                                    string DefVal,
                                    string IniFileName,
                                    CustomUpgradeFolderType FolderType,
                                    string InstallerUpgradeFolderIDKey)
            : base(RootKey,
                    KeyName,
                    ValName,
                    CGenUtils.FixPath(CGenUtils.ExtractExpandEnvStrInPath(DefVal.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim())))
        {
            m_FolderType = FolderType;
            m_IniFileName = CGenUtils.ExtractExpandEnvStrInPath(IniFileName);
            m_InstallerUpgradeFolderIDKey = InstallerUpgradeFolderIDKey;

            // SetCustomFolder reads m_FolderType, m_IniFileName and m_InstallerUpgradeFolderIDKey,
            // so it must stay after these assignments. The folder is resolved once, here.
            SetCustomFolder();
        }  // end of public CCustomUpgradeFolder

        private void SetCustomFolder()
        {
            // For EnvironmentVar, a key matching none of the tests below, or an empty expanded
            // value, leaves m_UpgradeFolder empty.
            switch (m_FolderType)
            {
                case CustomUpgradeFolderType.IniFile:
                    m_UpgradeFolder = SetIniTypeFolder();
                    break;
                case CustomUpgradeFolderType.RegistryVal:
                    m_UpgradeFolder = SetRegTypeFolder();
                    break;
                case CustomUpgradeFolderType.EnvironmentVar:
                    string envVal = String.Empty;

                    // Key names are compared ignoring case with the invariant culture, so "WinDir"
                    // matches.
                    if (String.Compare(m_InstallerUpgradeFolderIDKey, "windir", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        // When ValueName is set, it is expanded and used; DefValue is used only
                        // when ValueName is null.
                        if (ValueName != null)
                        {
                            envVal = CGenUtils.ExtractExpandEnvStrInPath(ValueName);
                        }
                        else
                        {
                            envVal = DefValue;
                        }

                        // An empty result is left as an empty folder rather than passed to
                        // FixPath.
                        if (envVal.Length > 0)
                        {
                            m_UpgradeFolder = CGenUtils.FixPath(envVal);
                        }
                    }
                    else if (String.Compare(m_InstallerUpgradeFolderIDKey, "sysdir", true, System.Globalization.CultureInfo.InvariantCulture) == 0) // case ignore
                    {
                        m_UpgradeFolder = CGenUtils.FixPath(Environment.SystemDirectory);
                    }
                    else if (String.Compare(m_InstallerUpgradeFolderIDKey, "bootdir", true, System.Globalization.CultureInfo.InvariantCulture) == 0) // case ignore
                    {
                        // This is the root of the system directory, so "C:\Windows\System32" gives
                        // "C:\". The result skips FixPath and is lowered below to "c:\".
                        m_UpgradeFolder = Directory.GetDirectoryRoot(Environment.SystemDirectory);
                    }
                    else if (m_InstallerUpgradeFolderIDKey.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).IndexOf("%") > -1)
                    {
                        if (ValueName != null)
                        {
                            envVal = CGenUtils.ExtractExpandEnvStrInPath(ValueName);
                        }
                        else
                        {
                            envVal = this.DefValue;
                        }

                        if (envVal.Length > 0)
                        {
                            m_UpgradeFolder = CGenUtils.FixPath(envVal);
                        }
                    }
                    break;

                // Enum values not listed above fall back to the registry lookup.
                default:
                    m_UpgradeFolder = SetRegTypeFolder();
                    break;
            }
            // Every branch's result ends up lower-cased with the current culture.
            m_UpgradeFolder = m_UpgradeFolder.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);
        } // end of private void SetCustomFolder

        /// <summary>
        /// Returns the lowered, trimmed DefValue unless the registry yields non-empty text. A value
        /// ending in ".exe" or ".dll" is taken as a file and cut to its folder, so
        /// "c:\app\bin\tool.exe" gives FixPath("c:\app\bin"). The text is lowered first, so ".EXE"
        /// matches too.
        /// </summary>
        private string SetRegTypeFolder()
        {
            string uFolder = DefValue.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim();
            String regVal = CGenUtils.GetRegSTR(RootKey, KeyName, ValueName, DefValue).ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim();

            if (regVal.Length > 0) // There was an existing value in the registry
            {
                regVal = CGenUtils.ExtractExpandEnvStrInPath(regVal);
                if (regVal.EndsWith(".exe") || regVal.EndsWith(".dll"))
                {
                    uFolder = CGenUtils.FixPath(Path.GetDirectoryName(regVal));
                }
                else
                {
                    uFolder = CGenUtils.FixPath(regVal);
                }
            }
            return uFolder;
        }

        /// <summary>
        /// Same rules as SetRegTypeFolder, but KeyName and ValueName address an entry in
        /// m_IniFileName; RootKey is not used.
        /// </summary>
        private string SetIniTypeFolder()
        {
            string uFolder = DefValue.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim();
            StringBuilder iniVal = new StringBuilder();

            CGenUtils.GetPrivateProfileStr(KeyName, ValueName, DefValue, ref iniVal, m_IniFileName);

            string folderVal = iniVal.ToString().ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim();
            if (folderVal.Length > 0) // There was an existing value obtained
            {
                folderVal = CGenUtils.ExtractExpandEnvStrInPath(folderVal).Trim();
                if (folderVal.EndsWith(".exe") || folderVal.EndsWith(".dll"))
                {
                    uFolder = CGenUtils.FixPath(Path.GetDirectoryName(folderVal)).Trim();
                }
                else
                {
                    uFolder = CGenUtils.FixPath(folderVal).Trim();
                }
            }
            return uFolder;
        }

        /// <summary>
        /// Read only property. Returns the existing upgrade folder to then be used by 
        /// the MSI upgrade classification function.
        /// </summary>
        public string UpgradeFolder
        {
            get
            {
                return m_UpgradeFolder;
            }
        }

        /// <summary>
        /// Read only property
        /// </summary>
        public string InstallerUpgradeFolderIDKey
        {
            get
            {
                return m_InstallerUpgradeFolderIDKey;
            }
        }

    } // end of public class CCustomUpgradeFolder

    /// <summary>
    /// Designated for collecting specific config data
    /// for the InstallShield Upgrade Folder Requirements
    /// </summary>
    public class CCustomUpgradeFoldersCollection : CollectionBase
    {

        public CCustomUpgradeFoldersCollection()
            : base()
        {
        }

        /// <summary>
        /// If a custom translation to a user supplied path occurred, 
        /// it will be returned in the variable FolderPath
        /// </summary>
        /// <param name="UpgradeIDKey">One of the following preset items. 
        /// Windir, sysdir, bootdir, %someenvvariable%, 
        /// or some display name. Param is assume to be case ignored.</param>
        /// <returns>Returns the actual existing folder to be used by the installer
        /// or if we didn't find a custom folder to translate, 
        /// then the key in lower case.</returns>
        public string TranslateFolder(string UpgradeIDKey)
        {
            // When nothing matches, the fallback is the key itself, lowered. A null key throws
            // here.
            string folderPath = UpgradeIDKey.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);

            foreach (CCustomUpgradeFolder CF in this)
            {

                // The first entry whose key matches, ignoring case, wins; later entries with the
                // same key are never reached.
                if (String.Compare(UpgradeIDKey, CF.InstallerUpgradeFolderIDKey, true, System.Globalization.CultureInfo.InvariantCulture) == 0) // ignore case
                {
                    folderPath = CGenUtils.FixPath(CF.UpgradeFolder).ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);
                    break;
                }
            }
            return folderPath;
        }

        public void Add(CCustomUpgradeFolder CustomFolder)
        {
            // There is no duplicate check; see TranslateFolder for which duplicate is used.
            List.Add(CustomFolder);
        }

    } // end of public class CCustomUpgradeFoldersCollection
    
} // end of namespace SetupInitNS
