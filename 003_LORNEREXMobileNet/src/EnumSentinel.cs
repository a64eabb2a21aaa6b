/*
 * Keeps an enum state as an int so Interlocked can change it atomically, and State converts it
 * back. TryTransition and Transition(new, old) change it only from an expected value;
 * Transition(new) swaps it unconditionally and returns the prior value.
 */
using System;
using System.Threading;

namespace LORNEREX.Mobile.Net {
  public sealed class EnumSentinel<TEnum>
    where TEnum: struct, IConvertible {
    private volatile int mState;

    public EnumSentinel(TEnum state)
    {
      mState = state.ToInt32(null);
    }

    public TEnum State
    {
      get
      {
        return (TEnum) Enum.ToObject(typeof(TEnum), mState);
      }
    }

    public bool TryTransition(TEnum newState, TEnum oldState)
    {
      int anOldState = oldState.ToInt32(null);
      // CompareExchange returns the prior value, and equality with oldState means this caller made
      // the change. With Idle=0 and Running=1, the first TryTransition(Running, Idle) returns true
      // and any later one returns false.
      return Interlocked.CompareExchange(ref mState, newState.ToInt32(null), anOldState) == anOldState;
    }

    /// <exception cref="InvalidOperationException">
    /// The state has already been transitioned.
    /// </exception>
    public void Transition(TEnum newState, TEnum oldState)
    {
      if(!TryTransition(newState, oldState))
        throw new InvalidOperationException();
    }

    public TEnum Transition(TEnum newState)
    {
      int anOldState = Interlocked.Exchange(ref mState, newState.ToInt32(null));
      return (TEnum) Enum.ToObject(typeof(TEnum), anOldState);
    }
  }
}
