/*
 * Implements IUIErrorHandler strategies that decide which popup UIScreenManager shows when a
 * network request fails. Most build the popup body with UIErrorHelper and attach their own
 * buttons. DefaultHandler uses the stock configuration. ForceRetryHandler and RetryHandler add
 * buttons that hide the popup and resend the original request through UINetworkAdaptor, and
 * UIBlockHandler offers only quitting. ShopDirectPurchaseHandler shows nothing in some shop-screen
 * cases and otherwise passes the error to UINetworkAdaptor.DefaultHandler. Retries keep the
 * caller's AsyncCallback and choose the blocked or normal request route from _isBlocked.
 */
using SolraDor.Utils;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Utils;
using System;
using UnityEngine;

namespace Assets.Scripts.UI.Network
{
    /// <summary>
    /// Shows the stock error popup; the optional callback given at construction is handed to
    /// UIErrorHelper for that popup's configuration.
    /// </summary>
    public class DefaultHandler : IUIErrorHandler
    {
        private readonly EventDelegate.Callback m_callback;

        public DefaultHandler(EventDelegate.Callback _callback = null)
        {
            this.m_callback = _callback;
        }

        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            Singleton<ScreenManager.UIScreenManager>.Instance.ShowPopUpScreen(UIErrorHelper.GetDefaultPopUpConfiguration(_error, this.m_callback));
        }
    }

    public class ForceRetryHandler : IUIErrorHandler
    {
        /// <summary>
        /// Offers a single retry button, so the popup can only be closed by resending the request.
        /// </summary>
        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            PopUpButtonConfiguration[] buttons = new []
            {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(StringId.eTtAck, null),
                    Data = _request,
                    OnButtonPressed = _ =>
                    {
                        Singleton<ScreenManager.UIScreenManager>.Instance.HideCurrentPopupScreen(null);

                        // Resends through the same route as the failed call and passes this
                        // handler again, so a further failure brings back this same popup.
                        if (_isBlocked)
                        {
                            UINetworkAdaptor.BlockedNetworkRequest(_request, this, _callback);
                        }
                        else
                        {
                            UINetworkAdaptor.NetworkRequest(_request, this, _callback);
                        }
                    }
                }
            };

            PopUpConfiguration body = UIErrorHelper.GetDefaultErrorBody(_error);
            body.Buttons = buttons;

            Singleton<ScreenManager.UIScreenManager>.Instance.ShowPopUpScreen(body);
        }
    }

    public class RetryHandler : IUIErrorHandler
    {
        private readonly Action m_ok;
        private readonly StringId m_okLocaId;

        /// <summary>
        /// An _okLocaId equal to StringId.Invalid selects StringId.eCommon as the first button's
        /// label; any other value is cast to StringId as is.
        /// </summary>
        public RetryHandler(Action _okCallback = null, int _okLocaId = 0)
        {
            m_ok = _okCallback;
            m_okLocaId = _okLocaId != (int)StringId.Invalid ? (StringId)_okLocaId : StringId.eCommon;
        }

        /// <summary>
        /// Two buttons. The first hides the popup and runs the optional OK callback. The second
        /// hides it and resends the request on the same blocked or normal route, again with this
        /// handler.
        /// </summary>
        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            PopUpButtonConfiguration[] buttons = new[]
            {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(m_okLocaId,null),
                    OnButtonPressed = OnOkClicked
                },
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(StringId.eTtAck, null),
                    Data = _request,
                    OnButtonPressed = __data => OnRetryClicked(_request, _callback, _isBlocked)
                }
            };

            PopUpConfiguration body = UIErrorHelper.GetDefaultErrorBody(_error);
            body.Buttons = buttons;

            Singleton<ScreenManager.UIScreenManager>.Instance.ShowPopUpScreen(body);
        }

        /// <summary>
        /// Hides the popup first, then runs m_ok only if one was supplied at construction.
        /// </summary>
        private void OnOkClicked(object __data)
        {
            Singleton<ScreenManager.UIScreenManager>.Instance.HideCurrentPopupScreen(null);

            if (m_ok != null)
            {
                m_ok();
            }
        }

        private void OnRetryClicked(UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            Singleton<ScreenManager.UIScreenManager>.Instance.HideCurrentPopupScreen(null);

            if (_isBlocked)
            {
                UINetworkAdaptor.BlockedNetworkRequest(_request, this, _callback);
            }
            else
            {
                UINetworkAdaptor.NetworkRequest(_request, this, _callback);
            }
        }
    }

    public class ShopDirectPurchaseHandler : IUIErrorHandler
    {
        /// <summary>
        /// On the shop screen the error is dropped with no popup unless the shop details' received
        /// category exists and has direct-purchase items. On any other screen, or when such items
        /// exist, it goes to UINetworkAdaptor.DefaultHandler.
        /// </summary>
        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            if (Singleton<ScreenManager.UIScreenManager>.Instance.CurrentScreenId == EScreenID.ShopScreen)
            {
                Screens.ShopScreen.UIShopDetails actualShopDetails = Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.ShopDetails;
                
                if(actualShopDetails.CategoryAfterProductPricingsRecived == null || !actualShopDetails.CategoryAfterProductPricingsRecived.HasDirectPurchasesItem())
                {
                    return;
                }
            }

            UINetworkAdaptor.DefaultHandler.Handle(_error, _request, _callback, _isBlocked);
        }
    }

    public class UIBlockHandler : IUIErrorHandler
    {
        /// <summary>
        /// The only button quits the application, so the user cannot dismiss this error and keep
        /// using the app.
        /// </summary>
        public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
        {
            PopUpButtonConfiguration[] buttons = new[]
            {
                new PopUpButtonConfiguration()
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(StringId.eCommon, null),
                    OnButtonPressed = _ => UIUtil.QuitApplication()
                }
            };

            PopUpConfiguration body = UIErrorHelper.GetDefaultErrorBody(_error);
            body.Buttons = buttons;

            Singleton<ScreenManager.UIScreenManager>.Instance.ShowPopUpScreen(body);
        }
    }
}
