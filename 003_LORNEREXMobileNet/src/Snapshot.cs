using System;

namespace LORNEREX.Mobile.Net {
  /// <summary>
  /// Captures the state of an object at a given time for up-to
  /// a specified amount of time.
  /// </summary>
  internal class Snapshot<T> {
    private readonly T mContent;
    private readonly DateTime mGenerated;
    private readonly DateTime mExpiry;
    
    public Snapshot(T content, TimeSpan timeToLive):
      this(content, DateTime.UtcNow, timeToLive)
    {
    }
    
    public Snapshot(T content, DateTime generated, TimeSpan timeToLive):
      this(content, generated, generated + timeToLive)
    {
    }
    
    public Snapshot(T content, DateTime generated, DateTime expiry)
    {
      // Equal times are allowed, giving a snapshot that is never Live.
      if(generated > expiry)
        throw new ArgumentOutOfRangeException();
      
      mContent = content;
      mGenerated = generated;
      mExpiry = expiry;
    }

    /// <summary>
    /// The content captured.
    /// </summary>
    public T Content
    {
      get
      {
        return mContent;
      }
    }
    
    public DateTime Generated
    {
      get
      {
        return mGenerated;
      }
    }
    
    public DateTime Expiry
    {
      get
      {
        return mExpiry;
      }
    }
    
    /// <summary>
    /// Specifies whether the snapshot has expired.
    /// </summary>
    public bool Live
    {
      get
      {
        // Compared with UtcNow, so expiry must be in UTC.
        return (DateTime.UtcNow < mExpiry);
      }
    }
  }
}
