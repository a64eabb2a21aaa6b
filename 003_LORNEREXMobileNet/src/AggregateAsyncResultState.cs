namespace LORNEREX.Mobile.Net
{
    //
    // - Retains causality in concurrent state changes.
    //
    // These flags are used to retain causality in changes between the synchronous owner of the overall
    // AsyncResult and the asynchronous code of the actual subordinate items.  This prevents AsyncResults
    // from being observed by the owner in an incoherent state; it also prevents the synchronous owner of
    // the overall parent AsyncResult from prematurely observing incoherence prior to all children being added.
    //

    internal enum AggregateAsyncResultState
    {
        /// <summary>
        /// Numeric values are explicit so transitions can be compared in order.
        /// </summary>
        Pending = 0,
        Adding = 1,
        Observing = 2,
        Completed = 3
    }
}
