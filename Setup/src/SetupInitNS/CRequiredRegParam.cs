using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;
using GeneralUtilsNS;

namespace SetupInitNS
{
    /// <summary>
    /// Class to contain the values to be set
    /// </summary>
    public class CRequiredRegParam : CBaseSettings
    {
        private bool m_DeleteOnExit = false;
        private RegistryValType m_SettingType = RegistryValType.DWORD;

        /// <summary>
        /// Accepts the values to be set.
        /// </summary>
        /// <param name="RootKey">Registry.CurrentUser or Registry.LocalMachine</param>
        /// <param name="SettingType">dword is made a DWORD in the registry. 
        /// All others become strings.</param>
        /// <param name="DeleteOnExit">If 'true', the parameter is deleted upon uninstall or repair.</param>
        /// <param name="KeyName">Registry key.</param>
        /// <param name="ValName">Registry value.</param>
        /// <param name="DefVal">Value.</param>
        public CRequiredRegParam(RegistryKey RootKey,
                                  string SettingType, 
                                  bool DeleteOnExit,
                                  string KeyName, 
                                  string ValName, 
                                  string DefVal)
            : base(RootKey, KeyName, ValName, DefVal)
        {
            // SettingType must not be null. Lowering first makes the prefix test below
            // case-insensitive.
            string tmpSettingType = SettingType.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);

            // Only the prefix is checked, so text such as "dwordx" also selects DWORD.
            if (tmpSettingType.StartsWith("dword"))  // cover dword:, DWORD, dword
            {
                m_SettingType = RegistryValType.DWORD;
            }
            else  // cover everything else as a string
            {
                m_SettingType = RegistryValType.String;
            }

            m_DeleteOnExit = DeleteOnExit;

        } // end of public CRequiredRegParam constructor

        /// <summary>
        /// Writes the name/value pair to the registry.
        /// </summary>
        public void SetValue()
        {
            if (m_SettingType == RegistryValType.DWORD)
            {
                // DefValue must be plain decimal text within Int32 range, such as "1" or "-5". Hex
                // such as "0x10", or an empty or null value, makes Parse throw before anything is
                // written.
                int tmpVal = Int32.Parse(DefValue, System.Globalization.CultureInfo.InvariantCulture);
                GeneralUtilsNS.CGenUtils.SetRegDWORD(RootKey, KeyName, ValueName, tmpVal);
            }
            else // handle everything else as a string
            {
                GeneralUtilsNS.CGenUtils.SetRegSTR(RootKey, KeyName, ValueName, DefValue);
            }
        }

        /// <summary>
        /// Deletes the value (if allowed, See next statement)
        /// </summary>
        /// <remarks>
        /// m_DeleteOnExit must be true for the value to be deleted. 
        /// </remarks>
        public void DeleteValueAsRequired()
        {
            // Entries built with DeleteOnExit false survive uninstall and repair; for them this
            // call does nothing.
            if (m_DeleteOnExit == true)
            {
                GeneralUtilsNS.CGenUtils.DeleteRegVal(RootKey, KeyName, ValueName);
            }
        }

    } // end of public class CRequiredRegParam : CBaseSettings

    /// <summary>
    /// The collection of data containers.
    /// The collections handled are all one-dimensional.
    /// </summary>
    public class CRequiredRegParamsCollection : CollectionBase
    {

        public CRequiredRegParamsCollection()
            : base()
        {
        }

        /// <summary>
        /// There is no duplicate check: adding the same key and value twice writes it twice, and
        /// the later entry wins.
        /// </summary>
        public void Add(CRequiredRegParam Param)
        {
            List.Add(Param);
        }

        /// <summary>
        /// Items are written in the order added. An exception from one item stops the loop and
        /// leaves later items unwritten.
        /// </summary>
        public void SetAllValues()
        {
            foreach (CRequiredRegParam SettingItem in this.List)
            {
                SettingItem.SetValue();
            }
        }

        public void DeleteAllValuesAsNeeded()
        {
            foreach (CRequiredRegParam SettingItem in this.List)
            {
                SettingItem.DeleteValueAsRequired();
            }
        }

    } // end of public class CRequiredRegParamsCollection : CollectionBase

} // end of namespace SetupInitNS
