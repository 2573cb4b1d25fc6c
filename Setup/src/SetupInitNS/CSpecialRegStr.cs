using System;
using Microsoft.Win32;
using GeneralUtilsNS;

namespace SetupInitNS
{
    /// <summary>
    /// Holds a registry string read once at construction. Setting CurrentValue only changes the
    /// held copy.
    /// </summary>
    public class CSpecialRegStr : CBaseSettings
    {
        string m_CurrentValue = String.Empty;

        /// <summary>
        /// Accepts either the CurrentUser or LocalMachine root key
        /// </summary>
        /// <param name="RootKey">Registry.CurrentUser or Registry.LocalMachine</param>
        /// <param name="KeyName">Registry key</param>
        /// <param name="ValName">Registry value</param>
        /// <param name="DefVal">Default value (in case value not found)</param>
        public CSpecialRegStr(RegistryKey RootKey,
                              string KeyName,
                              string ValName,
                              string DefVal)
            : base(RootKey, KeyName, ValName, DefVal)
        {
            // The registry is read here only, so changes made to it after construction are not
            // seen.
            m_CurrentValue = CGenUtils.GetRegSTR(this.RootKey, this.KeyName, ValueName, DefValue);

        } // end of public CSpecialRegStr(RegistryKey RootKey

        /// <summary>
        /// The current value for this particular registry entry on this PC.
        /// </summary>
        public string CurrentValue
        {
            get
            {
                return m_CurrentValue;
            }
            set
            {
                m_CurrentValue = value;
            }
        }

    } // end of public class CSpecialRegStr

} // end of namespace SetupInitNS
