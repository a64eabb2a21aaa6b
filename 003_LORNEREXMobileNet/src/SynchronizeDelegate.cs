namespace LORNEREX.Mobile.Net {

    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Threading;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public class SynchronizeDelegate {

        private readonly ISynchronizeInvoke mSynchronizeInvoke;
        private readonly Delegate mMethod;

        public SynchronizeDelegate(Delegate method, ISynchronizeInvoke synchronizeInvoke) {
            if (method == null) {
                throw new ArgumentNullException();
            }

            mMethod = method;

            mSynchronizeInvoke = synchronizeInvoke;
        }

        public ISynchronizeInvoke SynchronizeInvoke {
            get {
                return mSynchronizeInvoke;
            }
        }

        public IAsyncResult BeginInvoke(params object[] args) {
            if (mSynchronizeInvoke != null) {
                return mSynchronizeInvoke.BeginInvoke(mMethod, args);
            } else {
                var overallAsyncResult = new AsyncValueResult<object, SynchronizeDelegate>(this);

                try {
                    ThreadPool.QueueUserWorkItem((argArray) => {
                        try {
                            overallAsyncResult.Complete(mMethod.DynamicInvoke((object[])argArray), false);
                        } catch (Exception exception) {
                            overallAsyncResult.CompleteWithError(exception, false);
                        }
                    }, args);
                } catch (Exception e) {
                    overallAsyncResult.CompleteWithError(e, true);
                }

                return overallAsyncResult;
            }
        }

        public object EndInvoke(IAsyncResult asyncResult) {
            if (mSynchronizeInvoke != null) {
                return mSynchronizeInvoke.EndInvoke(asyncResult);
            } else {
                var targetAsyncResult = AsyncValueResult<object, SynchronizeDelegate>.Verify(asyncResult, context => context == this);

                if (targetAsyncResult.WaitForCompletion()) {
                    return targetAsyncResult.Result;
                } else {
                    var exception = targetAsyncResult.Exception;

                    if (exception is MemberAccessException) {
                        throw new MemberAccessException(null, exception);
                    } else if (exception is TargetException) {
                        throw new TargetException(null, exception);
                    } else {
                        throw new TargetInvocationException(exception);
                    }
                }
            }
        }

        public object Invoke(params object[] args) {
            if (mSynchronizeInvoke != null) {
                return mSynchronizeInvoke.Invoke(mMethod, args);
            } else {
                return mMethod.DynamicInvoke(args);
            }
        }

        public bool InvokeRequired {
            get {
                if (mSynchronizeInvoke != null) {
                    return mSynchronizeInvoke.InvokeRequired;
                }

                return false;
            }
        }

    }

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public class SynchronizeDelegate<T> : SynchronizeDelegate where T : class {

        public SynchronizeDelegate(T method, ISynchronizeInvoke synchronizeInvoke)
            : base(method as Delegate, synchronizeInvoke) {
        }

    }
}
