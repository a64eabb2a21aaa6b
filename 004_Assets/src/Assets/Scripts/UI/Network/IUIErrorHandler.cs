using System;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Network;

namespace Assets.Scripts.UI.Network
{
    /// <summary>
    /// Implementations receive the failed request, its callback and whether the request was
    /// blocked, so they can decide how the caller's callback is resumed after the error.
    /// </summary>
    public interface IUIErrorHandler
    {
        /// <summary>
        /// UINetworkAdaptor will call it in all the callbacks(DataStoreRequest callback or external callback)
        /// TAG: [UPDATE_EXT_CALLBACK]
        /// </summary>
        /// <param name="_error"></param>
        /// <param name="_callback">the original callback ios building</param>
        /// <param name="_request"></param>
        /// <param name="_isBlocked">is the original request was blocked or not</param>
        void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback,
            bool _isBlocked);
    }
}
