using System;

using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;

using SolraDor.Utils;

using UnityEngine;

namespace Assets.Scripts.UI.Network {
  /// <summary>
  /// Adaptor between the network layer and the UI rendering.
  /// Exposes a set of methods that can be used to trigger a network request.
  /// </summary>
  public static class UINetworkAdaptor {
    public delegate void DataStoreRequest(AsyncCallback _ar);
    private static IUIErrorHandler s_default;
    private static IUIErrorHandler s_retry;
    private static IUIErrorHandler s_forceRetry;
    private static IUIErrorHandler s_blockedHandler;
    private static IUIErrorHandler s_shopDirectPurchaseHandler;

    /// <summary>
    /// Handlers are created lazily once and shared by every request.
    /// </summary>
    public static IUIErrorHandler DefaultHandler { get { return s_default ?? (s_default = new DefaultHandler(null)); } }

    public static IUIErrorHandler RetryHandler { get { return s_retry ?? (s_retry = new RetryHandler(null, 0)); } }

    public static IUIErrorHandler ForceRetryHandler { get { return s_forceRetry ?? (s_forceRetry = new ForceRetryHandler()); } }

    public static IUIErrorHandler ShopDirectPurchaseHandler { get { return s_shopDirectPurchaseHandler ?? (s_shopDirectPurchaseHandler = new ShopDirectPurchaseHandler()); } }

    private static IUIErrorHandler BlockedHandler { get { return s_blockedHandler ?? (s_blockedHandler = new UIBlockHandler()); } }

    /// <summary>
    /// Wraps api calls and adds default error handling for all the error cases, which can be handled UI sided.
    /// Also spawns a blocking overlay, preventing further requests, until a response has been received. 
    /// </summary>
    /// <returns>A request token which can be used to abandon the current request's completion's effect.</returns>
    /// <param name="_request">Request delegate, calls the api.</param>
    /// <param name="_errorHandler">Defines which error handler instance to use. The default error handler will be used if no error handler is specified.</param>
    /// <param name="_callback">what to do once the request is back.</param>
    public static UIRequestToken BlockedNetworkRequest(DataStoreRequest _request, IUIErrorHandler _errorHandler = null, AsyncCallback _callback = null) {
      return NetworkRequestImpl(_request, true, _errorHandler, _callback);
    }

    /// <summary>
    /// Wraps api calls and adds default error handling for all the error cases, which can be handled UI sided.
    /// </summary>
    /// <returns>A request token which can be used to abandon the current request's completion's effect.</returns>
    /// <param name="_request">Request delegate, calls the api.</param>
    /// <param name="_errorHandler">Defines which error handler instance to use. The default error handler will be used if no error handler is specified.</param>
    /// <param name="_callback">what to do once the request is back.</param>
    public static UIRequestToken NetworkRequest(DataStoreRequest _request, IUIErrorHandler _errorHandler = null, AsyncCallback _callback = null) {
      return NetworkRequestImpl(_request, false, _errorHandler, _callback);
    }

    /// <summary>
    /// The overlay is shown before the request and hidden in its completion. The hide call removes
    /// the current popup, so it assumes the overlay is still on top.
    /// </summary>
    private static UIRequestToken NetworkRequestImpl(DataStoreRequest _request, bool _blocked, IUIErrorHandler _errorHandler = null, AsyncCallback _callback = null) {
      UIRequestToken token = new UIRequestToken();
      if (_blocked) { 
        Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
      }
      _request(delegate (IAsyncResult _asyncResult) {
        AsyncErrorResult blockedNetWorkRequestResult = _asyncResult as AsyncErrorResult;

        if (_blocked) {
          Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(null);
        }

        // The callback runs on failures too, before any error popup. Exceptions it throws are
        // logged and not rethrown so the error handling below still runs.
        try {
          if (_callback != null && !token.Abandoned) {
            _callback(_asyncResult);
          }
        }
        catch (System.Exception e) {
          Debug.LogException(e);
        }

        // Only AcierErrorException is handled; other failures reach the callback alone. Abandoning
        // the token suppresses both callback and popup, but the overlay is still hidden.
        if (blockedNetWorkRequestResult != null && blockedNetWorkRequestResult.Exception != null && !token.Abandoned) {
          AcierErrorException ex = blockedNetWorkRequestResult.Exception as AcierErrorException;
          if (ex != null) {
            IUIErrorHandler handler = _errorHandler;

            // Assign the defaulthandler in case no special handler is provided.
            if (_errorHandler == null) {
              // Force-retry applies only while a tutorial is active after the basic tutorial is
              // done.
              bool inPersonalTutorial = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive && SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished;
              handler = inPersonalTutorial ? ForceRetryHandler : DefaultHandler;
            }

            // A restart requirement overrides any handler, including one passed by the caller.
            if (ex.RestartRequired()) { handler = BlockedHandler; }

            // The handler gets the original request and callback so it can reissue the call.
            handler.Handle(ex, _request, _callback, _blocked);
          }
        }
      }
      );
      return token;
    }
  }


  /// <summary>
  /// Token for abandoning request response listening.
  /// </summary>
  public sealed class UIRequestToken {
    /// <summary>
    /// Set by the owner to ignore a response that arrives after its screen no longer cares.
    /// </summary>
    public bool Abandoned { get; set; }
    public override string ToString() {
      return string.Format("UIRequestToken(Abandoned={0})", Abandoned);
    }
  }
}
