using System;
using System.Collections.Generic;
using Microsoft.Win32;  // For Registry tools
using LocalStrNS;       // For CLocalStr string localization class
using GeneralUtilsNS;   // For CGenUtils functions

namespace SetupInitNS
{
    /// <summary>
    /// Class for a singular Product path. There can be a collection of products
    /// paths unique to each installer.
    /// </summary>
    public class CProductPath : CBaseSettings
    {
        private string m_UILabel = String.Empty;
        private string m_CurrentValue = String.Empty;

        /// <summary>
        /// Directly accessed data
        /// </summary>
        /// <param name="RootKey">CurrentUser or LocalMachine</param>
        /// <param name="UILabel">Label to use in the UI</param>
        /// <param name="KeyName">Registry key</param>
        /// <param name="ValName">Name of value</param>
        /// <param name="DefVal">Default value to use if no value is found or passed in.</param>
        public CProductPath(RegistryKey RootKey,
                            string UILabel,
                            string KeyName, 
                            string ValName, 
                            string DefVal)
            : base(RootKey, 
                    KeyName, 
                    ValName, 
                    CGenUtils.FixPath(CGenUtils.ExtractExpandEnvStrInPath(DefVal.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture).Trim())))
        {
            // DefVal was already lowered with the current culture, trimmed, env-expanded and
            // passed through FixPath before the base constructor ran, so it must not be null. For
            // example, " C:\Apps\Tool " becomes "c:\apps\tool" before expansion and fixing.
            m_UILabel = UILabel;
            // The registry is read once here, with the normalised DefValue as the fallback;
            // setting CurrentValue later writes nothing back.
            m_CurrentValue = CGenUtils.GetRegSTR(this.RootKey, this.KeyName, ValueName, DefValue);
        } // end of public CProductPath

        /// <summary>
        /// UI string. Read only
        /// </summary>
        public string UILabel
        {
            get
            {
                return m_UILabel;
            }
        }

        /// <summary>
        /// Current path value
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

    } // end of public class CProductPath : CBaseSettings

    /// <summary>
    /// Collection of 1 or more product paths, each needing a unique directory.
    /// </summary>
    public class CProductPathsCollection : System.Collections.CollectionBase
    {
        private const int MAX_ELEMENTS = 5;

        public CProductPathsCollection()
            : base()
        {
        }

        public void Add(CProductPath ProdPath)
        {
            // The count check lets at most MAX_ELEMENTS (5) entries in through this method. A
            // sixth call throws and leaves the collection unchanged.
            if (base.List.Count < MAX_ELEMENTS)
            {
                base.List.Add(ProdPath);
            }
            else
            {
                // The message is the localized text, a colon, a space and the limit, so it ends in
                // ": 5".
                throw new System.ArgumentOutOfRangeException(CLocalStr.GetRCStr("CSETUPINIT_EXCP_ADDED_TOO_MANY") + GlobalConstantsNS.CGlobalConsts.COLONCHAR + " " + MAX_ELEMENTS.ToString(System.Threading.Thread.CurrentThread.CurrentCulture));
            }
        }

        /// <summary>
        /// Template for specific collection instance
        /// </summary>
        /// <param name="index">Element number in the collection. Range 0 thru MaxElements - 1</param>
        /// <returns>Type CProductPath A strongly typed Product Path value.</returns>
        public CProductPath this[int index]
        {
            get
            {
                // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException, even if it
                // is below MaxElements.
                return (CProductPath)base.List[index];
            }
        }

        public int MaxElements
        {
            get
            {
                return MAX_ELEMENTS;
            }
        }

    } // end of public class CProductPathsCollection

} // end of namespace SetupInitNS
