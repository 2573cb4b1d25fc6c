/*
 * Extends List<T> with an insert that keeps order by binary search, using either the default
 * comparer or its negation. Order holds only if items enter through AddSorted, and changing
 * IsAscending does not re-sort existing items.
 */
#region USES
using System.Collections.Generic;
#endregion USES

namespace VtkUtilities
{
    public class SortedList<T> : List<T>
    {
        private bool m_bAscending = true;
        private IComparer<T> m_Comparer = Comparer<T>.Default;

        private class SLRevComparer<U> : IComparer<U>
        {
            private Comparer<U> m_Comparer = Comparer<U>.Default;
            public int Compare(U a, U b)
            {
                return -m_Comparer.Compare(a, b);
            }
        }

        #region METHODS
        public void AddSorted(T item)
        {
            // On a miss, BinarySearch returns the complement of the insertion point, e.g. 5 into
            // [1,3,7] gives ~2. Equal items are inserted at the found index, so duplicates are
            // kept.
            int index = BinarySearch(item, m_Comparer);
            if (index < 0)
                index = ~index;
            Insert(index, item);
        }

        #endregion METHODS

        #region PROPERTY
        public bool IsAscending
        {
            get => m_bAscending;
            set {
                m_bAscending = value;
                m_Comparer = !m_bAscending ? (IComparer<T>)new SLRevComparer<T>() : Comparer<T>.Default;
            }
        }
        #endregion PROPERTY
    }

}
