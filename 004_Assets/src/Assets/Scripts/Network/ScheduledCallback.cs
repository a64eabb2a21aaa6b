/*
 * Holds an AsyncCallback together with an IAsyncCallbackScheduler; both are set once by the
 * constructor and only readable from outside.
 */
using LORNEREX.Mobile.Net;
using System;

namespace Assets.Scripts.Network
{
    public class ScheduledCallback
    {
        public ScheduledCallback(AsyncCallback _callback, IAsyncCallbackScheduler _scheduler)
        {
            Callback = _callback;
            Scheduler = _scheduler;
        }
        public AsyncCallback Callback { get; private set; }
        public IAsyncCallbackScheduler Scheduler { get; private set; }
    }
}
