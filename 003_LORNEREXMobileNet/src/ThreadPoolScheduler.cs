namespace LORNEREX.Mobile.Net {

    using System;
    using System.Threading;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public sealed class ThreadPoolScheduler : AsyncCallbackScheduler {

        private static ThreadPoolScheduler m_defaultScheduler = new ThreadPoolScheduler();

        public static ThreadPoolScheduler DefaultScheduler {
            get {
                return m_defaultScheduler;
            }
        }

        protected override void Schedule(DeferredAsyncCallback deferredCallback) {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadPoolCallback), deferredCallback);
        }

        private void ThreadPoolCallback(object state) {
            InvokeCallback((DeferredAsyncCallback)state);
        }

    }
}
