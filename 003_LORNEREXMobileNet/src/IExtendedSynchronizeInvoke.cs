/*
 * Extends ISynchronizeInvoke with a BeginInvoke overload that also takes a completion callback,
 * state and an IAsyncCallbackScheduler.
 */
using System.ComponentModel;
using System;

namespace LORNEREX.Mobile.Net
{
    public interface IExtendedSynchronizeInvoke : ISynchronizeInvoke
    {
        IAsyncResult BeginInvoke(Delegate method,
                                 object[] args,
                                 AsyncCallback callback,
                                 object state,
                                 IAsyncCallbackScheduler scheduler);
    }
}
