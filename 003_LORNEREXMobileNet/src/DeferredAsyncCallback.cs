/*
 * Stores an AsyncCallback with the IAsyncResult it will receive, so the callback can be run later
 * through Invoke. The constructor rejects a null for either, so Invoke always has both.
 */
using System;

namespace LORNEREX.Mobile.Net {
  /// <summary>
  /// Holds an asynchronous callback together with its result for later invocation.
  /// </summary>
  public sealed class DeferredAsyncCallback {
    private readonly AsyncCallback m_callback;
    private readonly IAsyncResult m_asyncResult;

    public DeferredAsyncCallback(AsyncCallback callback, IAsyncResult asyncResult)
    {
      if(callback == null || asyncResult == null)
        throw new ArgumentNullException();

      m_callback = callback;
      m_asyncResult = asyncResult;
    }

    public IAsyncResult AsyncResult
    {
      get
      {
        return m_asyncResult;
      }
    }

    public void Invoke()
    {
      m_callback(m_asyncResult);
    }
  }
}
