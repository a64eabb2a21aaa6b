/*
 * Runs an AsyncCallback for an IAsyncResult and raises InvocationException; DeferredHttpRequest
 * passes one along.
 */
using System;

namespace LORNEREX.Mobile.Net
{
    public interface IAsyncCallbackScheduler
    {
        void Schedule(AsyncCallback callback, IAsyncResult asyncResult);

        event EventHandler<AsyncCallbackExceptionEventArgs> InvocationException;
    }
}
