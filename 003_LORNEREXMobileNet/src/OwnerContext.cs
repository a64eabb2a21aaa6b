using System;

namespace LORNEREX.Mobile.Net {
  /// <summary>
  /// Ties an owner reference to a context reference for asynchronous operations.
  /// </summary>
  public class OwnerContext<O, C> {
    private readonly O mOwner;
    private C mContext;

    /// <summary>
    /// Context may be null; only the owner is required.
    /// </summary>
    public OwnerContext(O owner, C context)
    {
      if(owner == null)
        throw new ArgumentNullException();

      mOwner = owner;
      mContext = context;
    }

    /// <summary>
    /// The owner used to tie the context to.
    /// </summary>
    public O Owner
    {
      get
      {
        return mOwner;
      }
    }

    /// <summary>
    /// The context for the asynchronous operation being conducted.
    /// </summary>
    public C Context
    {
      get
      {
        return mContext;
      }
      set
      {
        mContext = value;
      }
    }
  }
}
