using Assets.Scripts.UI.Screens.Popup;

namespace Assets.Scripts.UI.ScreenManager
{
    public static class ScreenExtensions
    {
        public static void ShowPopUpBareScreen(this UIScreenManager _manager, PopUpConfiguration _config)
        {
            var popup = _manager.GetScreen(EScreenID.UIPopUpBare) as UIPopup;

            if (popup != null)
            {
                popup.Configure(_config);

                // Configure runs even when this popup is already on top, so an open popup gets the
                // new content in place and is not pushed a second time.
                if (_manager.CurrentModalScreen != popup)
                {
                    _manager.ShowPopup(popup, popup.InTweener);
                }
            }
        }

        public static void ShowPopUpScreen(this UIScreenManager _manager, PopUpConfiguration _config)
        {
            var popup = _manager.GetScreen(EScreenID.UIPopUp) as UIPopup;

            if (popup != null)
            {
                popup.Configure(_config);

                if (_manager.CurrentModalScreen != popup)
                {
                    _manager.ShowPopup(popup, popup.InTweener);
                }
            }
        }

        /// <summary>
        /// Unlike the popup helpers, this does not check the current modal screen, so calling it
        /// twice pushes the overlay twice. Without a configuration the default one is used.
        /// </summary>
        public static void ShowLoadingOverlay(this UIScreenManager _manager, LoadingOverlayConfiguration _config = null)
        {
            var loadingOverlay = _manager.GetScreen(EScreenID.LoadingOverlay) as UILoadingOverlay;
            if (loadingOverlay != null)
            {
                loadingOverlay.Configure(_config ?? LoadingOverlayConfiguration.Default);
                _manager.ShowPopup(loadingOverlay, loadingOverlay.InTweener);
            }
        }

        /// <summary>
        /// Bare popups and loading overlays have other ids, so they count as not open here.
        /// </summary>
        public static bool IsPopupOpen(this UIScreenManager _manager)
        {
            UIScreen currentPopupScreen = _manager.CurrentModalScreen;
			// We have to make sure the current modal screen is indeed a popup and not anything else
			return currentPopupScreen != null && currentPopupScreen.ScreenId == EScreenID.UIPopUp;
        }
    }
}
