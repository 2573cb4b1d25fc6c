using VtkUtilities;
using Xunit;

namespace SuiteTests.TqData3DVis
{
    /// <summary>
    /// The lock that keeps a second colour dialog from opening, and the sorted lists that the
    /// Add >> and Remove buttons build.
    /// </summary>
    public class VtkUtilitiesRulesTests
    {
        [Fact]
        public void SoftLockCountsHoldsAndSharesThemWithAMergedLock()
        {
            SoftLock outer = new SoftLock();
            Assert.True(outer.AcquireLock());
            Assert.False(outer.AcquireLock());
            outer.Lock();
            outer.Unlock();
            Assert.True(outer.IsLocked());
            outer.Unlock();
            outer.Unlock(); // an extra Unlock does not go below free
            Assert.True(outer.IsUnlocked());

            using (SoftLock inner = new SoftLock(outer))
            {
                Assert.True(outer.IsLocked());
                Assert.False(inner.AcquireLock());
            }
            Assert.True(outer.IsUnlocked());
        }

        [Fact]
        public void DescendingSortedListKeepsDuplicatesInOrder()
        {
            SortedList<int> desc = new SortedList<int>();
            desc.IsAscending = false;
            foreach (int n in new[] { 2, 7, 0, 7, 4 })
                desc.AddSorted(n);
            Assert.Equal(new[] { 7, 7, 4, 2, 0 }, desc);
        }
    }
}
