using System;


namespace VtkUtilities
{
  /// <summary>
  /// A reference counting soft lock that that can be consulted by other classes to avoid ending up in endless loops
  /// Unlike the traditional mutex this one is to work in the same thread and is able to identify loops that would cause trouble
  /// </summary>
  public class SoftLock : IDisposable
  {
    /// <summary>
    /// Class constructor.
    /// </summary>
    public SoftLock()
    {
    }

    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="rLock">in : the external lock to which I want to merge with the lock being used</param>
    public SoftLock( SoftLock rLock )
    {
      // While an external lock is set, every call below forwards to it and this instance's own
      // count is left untouched, so both share one count.
      m_rExtLock = rLock;
      // The merge itself takes one hold on the external lock, which Dispose gives back through
      // Unlock.
      if( rLock != null ) rLock.Lock();
    }
    /// <summary>
    /// Class destructor.
    /// </summary>
    ~SoftLock()
    {
      Dispose( false );
    }
    /// <summary>
    /// Releases all resources used by the SoftLock class.
    /// </summary>
    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// Releases all resources used by the SoftLock class.
    /// </summary>
    /// <param name="bDisposeManaged">in : true when the Dispose is explicitly called</param>
    protected virtual void Dispose( bool bDisposeManaged )
    {
      // Guards against a second Unlock when Dispose runs twice or the finalizer runs after an
      // explicit Dispose.
      if( m_bDisposed ) return;

      // Gives back only one hold; holds taken by other Lock calls stay counted.
      this.Unlock();
      m_rExtLock = null;

      m_bDisposed = true;
    }

    /// <summary>
    /// Call this function to acquire the lock
    /// </summary>
    /// <returns>returns the current reference count value</returns>
    public int Lock()
    {
      if( m_rExtLock != null ) return m_rExtLock.Lock();

      m_ref++;
      return m_ref;
    }
    /// <summary>
    /// Call this function to release the lock
    /// </summary>
    public void Unlock()
    {
      if( m_rExtLock != null ) { m_rExtLock.Unlock(); return; }

      // The count never goes below zero, so an extra Unlock is ignored.
      if( m_ref != 0 ) m_ref--;
    }
    /// <summary>
    /// Call this function to check if the lock is already acquired
    /// </summary>
    /// <returns>returns true if the lock is already acquired</returns>
    public bool IsLocked()
    {
      if( m_rExtLock != null ) return m_rExtLock.IsLocked();

      return m_ref != 0;
    }
    /// <summary>
    /// Call this function to check whether the lock is free
    /// </summary>
    /// <returns>returns true if the lock is free</returns>
    public bool IsUnlocked()
    {
      if( m_rExtLock != null ) return m_rExtLock.IsUnlocked();

      return m_ref == 0;
    }
    /// <summary>
    /// Call this function to try acquiring the lock
    /// the function will return false if the lock is already used
    /// </summary>
    /// <returns>returns true if the lock has been accuired</returns>
    public bool AcquireLock()
    {
      if( m_rExtLock != null ) return m_rExtLock.AcquireLock();

      // Unlike Lock, this refuses to nest: it succeeds only from a count of zero, leaving the
      // count at one.
      if( m_ref != 0 ) return false;

      m_ref++;
      return true;
    }

    /// <summary>
    /// get and set method.
    /// </summary>
    public bool Locked
    {
      get
      {
        return IsLocked();
      }
      set
      {
        if( value ) Lock();
        else Unlock();
      }
    }
    
    /// <summary>
    /// the count is reset to zero
    /// all currently owning users lose their ownershype without without any notifaction
    /// </summary>
    public void Reset()
    {
      // Clears only the local count; with an external lock set, that lock keeps its count.
      m_ref = 0;
    }

    //
    // fields
    //

    private int m_ref;
    private SoftLock m_rExtLock;
    private bool m_bDisposed;
  }
}
