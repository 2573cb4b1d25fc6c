using System;
using Microsoft.Win32;
using LocalStrNS;

namespace SetupInitNS
{
    /// <summary>
    /// The values can only be supplied thru a constructor.
    /// Properties only permit public read access.
    /// This is a base class for specialized configuration settings.
    /// </summary>
    public class CBaseSettings
    {
        private string m_Key = String.Empty;
        private string m_ValueName = String.Empty;
        private string m_DefValue = String.Empty;
        /// <summary>
        /// The constructor always overwrites this, so a constructed object never relies on the
        /// default.
        /// </summary>
        private RegistryKey m_RootKey = Registry.CurrentUser;

        /// <summary>
        /// Supports only the CurrentUser or LocalMachine keys.
        /// </summary>
        /// <param name="RootKey">Pass Registry.CurrentUser or Registry.LocalMachine</param>
        /// <param name="KeyName">The name of the key (ex. "software\\Vendor\\Product"). 
        /// Must be passed in lower case (if it is to be processed).</param>
        /// <param name="ValName">The value to retrieve or set (ex. "Install Path"). 
        /// Must be passed in lower case (if it is to be processed).</param>
        /// <param name="DefVal">Will only be used if the value is not found. Must be passed in lower case (if it is to be processed).</param>
        public CBaseSettings(RegistryKey RootKey,
                              string KeyName, 
                              string ValName, 
                              string DefVal)
        {

            // RegistryKey does not overload ==, so these are reference comparisons. Only the two
            // static hive instances pass, and any other handle, even one opened on the same hive,
            // is rejected before a field is set.
            if (RootKey == null || (RootKey != Registry.CurrentUser && RootKey != Registry.LocalMachine))
            {
                throw new ArgumentOutOfRangeException(CLocalStr.GetRCStr("CBASESETTINGS_ARG_OUT_OF_RANGE"));
            }

            // Strings are kept as given, with no trimming, case change or null check; two of the
            // subclasses normalise DefVal before passing it.
            m_RootKey = RootKey;
            m_Key = KeyName;
            m_ValueName = ValName;
            m_DefValue = DefVal;
        }

        /// <summary>
        /// The name of the key. Read only
        /// </summary>
        public string KeyName
        {
            get
            {
                return m_Key;
            }
        }

        /// <summary>
        /// The name of the value. Read only
        /// </summary>
        public string ValueName
        {
            get
            {
                return m_ValueName;
            }
        }

        /// <summary>
        /// The default value to be used if no value is found at run time. Read only
        /// </summary>
        public string DefValue
        {
            get
            {
                return m_DefValue;
            }
        }

        /// <summary>
        /// The root key. Read only
        /// </summary>
        public RegistryKey RootKey
        {
            get
            {
                return m_RootKey;
            }
        }

    } // end of public class CBaseSettings

} // end of namespace SetupInitNS
