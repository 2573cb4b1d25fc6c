/*
 * Keeps one shared list of CPatchInstaller objects, reached through GetInstance.
 * PatchIsInCollection tells whether a patch matching on four identifying fields is already in the
 * list.
 */
using System;
using System.Collections;
using System.Globalization;

namespace InstallersNS
{
    public class CSuccessfulPatchesCollection : CollectionBase
    {
        private static CSuccessfulPatchesCollection m_Instance;

        private CSuccessfulPatchesCollection()
        {
        }

        public static CSuccessfulPatchesCollection GetInstance()
        {
            return GetInstance(false);
        }

        /// <summary>
        /// ForceCreateNew empties the old instance before replacing it, so code still holding the
        /// old reference sees an empty list. Without ForceCreateNew, the instance is created on
        /// first use and then reused.
        /// </summary>
        public static CSuccessfulPatchesCollection GetInstance(bool ForceCreateNew)
        {
            if (ForceCreateNew)
            {
                if (m_Instance != null)
                {
                    m_Instance.Clear();
                }
                m_Instance = new CSuccessfulPatchesCollection();
            }
            else if (m_Instance == null)
            {
                m_Instance = new CSuccessfulPatchesCollection();
            }

            return m_Instance;
        }

        public void Add(CPatchInstaller Patch)
        {
            // Duplicates are not checked, so the same patch can be added twice.
            List.Add(Patch);
        }

        /// <summary>
        /// If all of the following are true, patch is already patched:
        /// PatchedProdCode == ProdCodeBeingPatched
        /// Patch.TargetVersion == ProdVersionBeingPatched
        /// Patch.MSIProductName == ProdNameBeingPatched
        /// Patch.UpdatedVersion == UpdatedVersion
        /// return true;
        /// </summary>
        public bool PatchIsInCollection(CPatchInstaller SearchPatch)
        {
            bool retVal = false;
            foreach (CPatchInstaller patch in this.List)
            {
                // All four comparisons ignore case under the invariant culture. The first full
                // match ends the search, and an empty list returns false.
                if ((String.Compare(SearchPatch.MSIProductName, patch.MSIProductName, true, CultureInfo.InvariantCulture) == 0) 
                    && (String.Compare(SearchPatch.TargetVersion, patch.TargetVersion, true, CultureInfo.InvariantCulture) == 0)
                    && (String.Compare(SearchPatch.UpdatedVersion, patch.UpdatedVersion, true, CultureInfo.InvariantCulture) == 0)
                    && (String.Compare(SearchPatch.TargetProductCode, patch.TargetProductCode, true, CultureInfo.InvariantCulture) == 0)
                    )
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
    }
}
