namespace LORNEREX.Mobile.Net {

    using LORNEREX.Mobile.Net.Collections;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public sealed class SynchronizeInvokeDispatcher : IExtendedSynchronizeInvoke {

        private readonly ConcurrentQueue<AsyncValueResult<object, KeyValuePair<Delegate, object[]>>> mPendingDelegates
            = new ConcurrentQueue<AsyncValueResult<object, KeyValuePair<Delegate, object[]>>>();

        private volatile int mOwningThreadId = -1;

        public SynchronizeInvokeDispatcher(bool takeOwnership = true) {
            if (takeOwnership) {
                TakeOwnership();
            }
        }

        #region ISynchronizeInvoke Members
        public IAsyncResult BeginInvoke(Delegate method, object[] args) {
            return BeginInvoke(method, args, null, null, null);
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {
            var overallAsyncResult = new AsyncValueResult<object, KeyValuePair<Delegate, object[]>>(new KeyValuePair<Delegate, object[]>(method, args), callback, state, scheduler);

            if (method == null) {
                overallAsyncResult.Complete(null, true);
            } else {
                mPendingDelegates.Enqueue(overallAsyncResult);
            }

            return overallAsyncResult;
        }

        public object EndInvoke(IAsyncResult asyncResult) {
            AsyncValueResult<object, KeyValuePair<Delegate, object[]>> overallAsyncResult = AsyncValueResult<object, KeyValuePair<Delegate, object[]>>.Verify(asyncResult);
            overallAsyncResult.End();

             return overallAsyncResult.Result;
        }

        public object Invoke(Delegate method, object[] args) {
            if (InvokeRequired) {
                return EndInvoke(BeginInvoke(method, args));
            } else {
                return method.DynamicInvoke(args);
            }
        }

        public bool InvokeRequired {
            get {
                return Thread.CurrentThread.ManagedThreadId != mOwningThreadId;
            }
        }
        #endregion

        #region IExtendedSynchronizeInvoke Members
        public void TakeOwnership() {
            mOwningThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public uint Dispatch() {
            if (InvokeRequired) {
                throw new InvalidOperationException();
            }

            uint dispatchCount = 0U;
            AsyncValueResult<object, KeyValuePair<Delegate, object[]>> asyncValueResult;
            while (mPendingDelegates.TryDequeue(out asyncValueResult)) {
                try {
                    asyncValueResult.Complete(asyncValueResult.Context.Key.DynamicInvoke(asyncValueResult.Context.Value), false);
                } catch (Exception exception) {
                    asyncValueResult.CompleteWithError(exception, false);
                }
                ++dispatchCount;
            }

            return dispatchCount;
        }
        #endregion

    }
}
