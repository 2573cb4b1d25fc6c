/*
 * Extends List<T> with an insert that keeps items ascending by the default comparer and rejects
 * duplicates.
 */
#region USES
using System.Collections.Generic;
#endregion USES

namespace VtkUtilities
{
    public class SortedUniqueList<T> : List<T>
    {
        #region METHODS
        public bool AddSortedUnique(T item)
        {
            // A non-negative index means an equal item exists, so nothing is added and false is
            // returned.
            int index = BinarySearch(item);
            bool bRes;
            if (index < 0)
            {
                index = ~index;
                Insert(index, item);
                bRes = true;
            }
            else
                bRes = false;
            return bRes;
        }

        #endregion METHODS
    }

}
