namespace LORNEREX.Mobile.Net
{
    //
    // - Retains causality in concurrent state changes.
    //
    // These flags are used to retain causality in changes between the synchronous owner of the overall
    // AsyncResult and the asynchronous code of the actual operation.  This prevents AsyncResults
    // from being observed by the owner in an incoherent state; it also prevents the synchronous owner of
    // the overall AsyncResult from prematurely observing incoherence prior to the actual operation.
    //
    // There is concurrency in these flags (not just singular, sequential transitions) because we need to coalesce
    // anonymous, parallel threads of execution that operate other than that which owns the AsyncResult.
    //

    internal enum AsyncResultState
    { 
        /// <summary>
        /// Moves only forward, and Completing stops a second completion from racing.
        /// </summary>
        Processing,
        Completing,
		Completed
    }
}
