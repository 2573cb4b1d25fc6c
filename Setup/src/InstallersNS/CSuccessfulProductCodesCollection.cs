/*
 * Keeps one shared list of product code strings, reached through GetInstance, with a
 * case-insensitive membership test.
 */
using System;
using System.Collections;
using System.Globalization;

namespace InstallersNS
{
    public class CSuccessfulProductCodesCollection : CollectionBase
    {
        private static CSuccessfulProductCodesCollection m_Instance;

        private CSuccessfulProductCodesCollection()
        {
        }

        public static CSuccessfulProductCodesCollection GetInstance()
        {
            return GetInstance(false);
        }

        /// <summary>
        /// ForceCreateNew clears the old instance and replaces it. Otherwise the instance is
        /// created once and reused.
        /// </summary>
        public static CSuccessfulProductCodesCollection GetInstance(bool ForceCreateNew)
        {
            if (ForceCreateNew)
            {
                if (m_Instance != null)
                {
                    m_Instance.Clear();
                }
                m_Instance = new CSuccessfulProductCodesCollection();
            }
            else if (m_Instance == null)
            {
                m_Instance = new CSuccessfulProductCodesCollection();
            }

            return m_Instance;
        }

        public void Add(string ProdCode)
        {
            // There is no duplicate check.
            List.Add(ProdCode);
        }

        public bool PCIsInCollection(string SearchPC)
        {
            bool retVal = false;
            foreach (string prodCode in this.List)
            {
                // The comparison ignores case under the invariant culture, so {ABC} and {abc}
                // match. An empty list returns false.
                if (String.Compare(prodCode, SearchPC, true, CultureInfo.InvariantCulture) == 0)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
    }
}
