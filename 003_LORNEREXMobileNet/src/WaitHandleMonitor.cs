/*
 * Runs a delegate once on a thread-pool thread when a wait handle is signaled, then drops the
 * thread-pool wait registration. The constructor registers the wait and stores the registration,
 * while the callback sets the completed flag, unregisters and invokes the delegate; both sides
 * unregister through an exchange with null, so Unregister is called at most once.
 */
namespace LORNEREX.Mobile.Net {

    using System;
    using System.Threading;

    public sealed class WaitHandleMonitor {

        private volatile bool mCompleted;
        private InterlockedObject<RegisteredWaitHandle> mRegisteredWaitHandle = new InterlockedObject<RegisteredWaitHandle>(null);

        private readonly Delegate mMethod;
        private readonly object[] mArgs;

        public WaitHandleMonitor(IAsyncResult asyncResult, Delegate method, params object[] args)
            : this(asyncResult == null ? null : asyncResult.AsyncWaitHandle, method, args) {
        }

        public WaitHandleMonitor(WaitHandle waitHandle, Delegate method, params object[] args) {
            if (waitHandle == null || method == null) {
                throw new ArgumentNullException();
            }

            mMethod = method;
            mArgs = args;

            // A timeout of -1 waits without limit, and true makes the wait fire only once.
            RegisteredWaitHandle registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(waitHandle, WaitHandleCompleted, null, -1, true);

            mRegisteredWaitHandle.Exchange(registeredWaitHandle);

            // The callback may fire before the registration is stored, so its own unregister finds
            // null; this check unregisters in that case.
            if(mCompleted) {
                UnregisterWaitHandle();
            }
        }

        public bool Completed {
            get {
                return mCompleted;
            }
        }

        private void WaitHandleCompleted(object state, bool timedOut) {
            mCompleted = true;

            UnregisterWaitHandle();

            mMethod.DynamicInvoke(mArgs);
        }

        private void UnregisterWaitHandle(){
            var registeredWaitHandle = mRegisteredWaitHandle.Exchange(null);

            if(registeredWaitHandle != null) {
                registeredWaitHandle.Unregister(null);
            }
        }
    }
}
