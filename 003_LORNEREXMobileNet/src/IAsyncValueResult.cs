/*
 * IAsyncResult carrying a typed result or exception; DeferredHttpRequest's callbacks finish it
 * through Complete or CompleteWithError.
 */
using System;

namespace LORNEREX.Mobile.Net
{
    public interface IAsyncValueResult<T> : IAsyncResult
    {
        Exception Exception { get; }
        T Result { get; }

        bool WaitForCompletion();

        void Complete(T result, bool synchronous);
        void CompleteWithError(Exception exception, bool synchronous);
    }
}
