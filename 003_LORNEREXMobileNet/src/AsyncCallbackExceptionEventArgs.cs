/*
 * Pairs an asynchronous result with the exception its callback threw, so that scheduler
 * InvocationException handlers receive both.
 */
using System;

namespace LORNEREX.Mobile.Net
{
    public class AsyncCallbackExceptionEventArgs :
        EventArgs
    {
        private readonly IAsyncResult m_asyncResult;
        private readonly Exception m_exception;

        public AsyncCallbackExceptionEventArgs(IAsyncResult asyncResult, Exception exception)
        {
            // Both arguments are required, so a null in either throws before any field is set.
            if (null == asyncResult || null == exception)
                throw new ArgumentNullException();

            m_asyncResult = asyncResult;
            m_exception = exception;
        }

        public IAsyncResult AsyncResult
        {
            get { return m_asyncResult; }
        }

        public Exception Exception
        {
            get { return m_exception; }
        }
    }
}
