using System.Threading;

namespace LORNEREX.Mobile.Net
{
  /// <summary>
  /// Conveniently allows lock-free access to a mutable object.
  /// </summary>
  /// <remarks>
  /// <para>When not to use <c>InterlockedObject</c>:</para>
  /// <para>1. Reads by themselves are safe, but writes fail due to race conditions.</para>
  /// <para>2. Underlying object <c>T</c> is not immutable (possibly partially mutable) and race conditions need to be avoided.</para>
  /// <para>Functional reads are not safe in some situations, and do not guarantee atomicity.
  /// For consistent sharing, own the object exclusively with mutators
  /// and readers. Critical access will automatically block.</para>
  /// <para>Convenience of encoding into class hierarchy--no need to manage a semaphore counter object.</para>
  /// </remarks>
  public sealed class InterlockedObject<T> where T: class
  {
    /// <summary>
    /// Typed as object so the Interlocked.Exchange and CompareExchange overloads for object can be
    /// used on it.
    /// </summary>
    private volatile object mObject; // requires non-cached volatile read (mediated)

    public InterlockedObject(T value = null)
    {
      mObject = value;
    }

    public T Value
    {
      get
      {
        return (T)mObject;
      }
    }

    public T Exchange(T value)
    {
      // Returns the previous value, which is null when nothing was stored.
      return (T)Interlocked.Exchange(ref mObject, value);
    }

    public T CompareExchange(T value, T comparand)
    {
      // Compares by reference; the swap happens only when the current value is the same instance
      // as comparand, and the prior value is returned either way.
      return (T)Interlocked.CompareExchange(ref mObject, value, comparand);
    }
  }
}
