/*
 * Turns a server error code and category into popup configurations. The description is looked up
 * in the UI data mapper's error tables, with a fallback string, and is localized with the code,
 * the category and the mail limits as template values. GetDefaultErrorBody builds the shared
 * heading and description. GetDefaultPopUpConfiguration adds buttons on top of that body: a
 * startup-error layout (quit, plus store or retry) or a normal layout (OK, plus an optional
 * Twitter link). ShowSupiciousAppVersionCheck builds its own popup and shows it directly instead
 * of returning a configuration.
 */
using System;
using System.Collections.Generic;

using AcierProtocol;
using Assets.Scripts.Native;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Screens.NewsFeedScreen.Data;
using Assets.Scripts.UI.Utils.Extensions;

using SolraDor.Utils;

using UnityEngine;

namespace Assets.Scripts.UI.Network {
  /// <summary>
  /// contains utility functions to extract ui messaging info from error codes. It also contains the localizationID of the fallback error message.
  /// </summary>
  public static class UIErrorHelper {
    /// <summary>
    /// Shown when the code has no description entry. A code entry that points to this same id also
    /// counts as unspecific, so GetStringId then tries the category's group description instead.
    /// </summary>
    private static readonly StringId fallbackId = new StringId(3819);
    /// <summary>
    /// Heading used by every error body; GetDefaultPopUpConfiguration may replace it for startup
    /// errors.
    /// </summary>
    private static readonly StringId ErrorHeadingId = new StringId(3955);

    /// <summary>
    /// Appends the native bundle identifier to a fixed store page prefix; used by the update
    /// buttons of startup errors and of the suspicious-version popup.
    /// </summary>
    public static string AppStoreUrl { get { return "http://market.android.com/details?id=" + NativeTools.BundleIdentifier; } }

    /// <summary>
    /// Template values for the localized description. GetTypeCode on an enum gives its underlying
    /// integral type code, so the text receives numbers rather than enum names.
    /// </summary>
    private static StringMapper GetTranslationContext(ErrorCode _code, ErrorCategory _category) {
      StringMapper context = new StringMapper{{"ErrorCode", Convert.ChangeType(_code, _code.GetTypeCode())}, 
                                              {"ErrorCategory", Convert.ChangeType(_category, _category.GetTypeCode())}};
      // The mail length limits come from the template globals and are added only once those are
      // loaded; before that, these keys are simply absent from the context.
      if(Singleton<StateManager>.Instance.TemplateManager.Globals!=null) {
        context.Add("MailSubject_max_char_count", Singleton<StateManager>.Instance.TemplateManager.Globals.mailSubjectCharLimit);
        context.Add("MailBody_max_char_count", Singleton<StateManager>.Instance.TemplateManager.Globals.mailBodyCharLimit);
      }
      return context;
    }

    /// <summary>
    /// A code entry whose id isn't the fallback wins. A code entry equal to the fallback defers to
    /// the category's group entry if one exists. A code with no entry returns the fallback without
    /// consulting the category. Example: a code mapped to fallbackId, with a category that has a
    /// group entry, yields the group's id.
    /// </summary>
    private static StringId GetStringId(ErrorCode _code, ErrorCategory _category) {
      ErrorDescription errorDescription;
      if(SolraDor.Utils.Singleton<UIDataMapper>.Instance.ErrorDescriptions.TryGetValue((int)_code, out errorDescription)) {
        ErrorGroupDescription groupDescription;
        if (errorDescription.DescriptionId == fallbackId && SolraDor.Utils.Singleton<UIDataMapper>.Instance.ErrorGroupDescriptions.TryGetValue((int)_category, out groupDescription)) {
          return groupDescription.DescriptionId;
        }
        return errorDescription.DescriptionId;
      }
      return fallbackId;
    }

    private static string GetErrorDescription(ErrorCode _code, ErrorCategory _category) {
      string description = LocalizationManager.Instance.Get(GetStringId(_code,_category), GetTranslationContext(_code, _category));
      return description;
    }

    #region TwitterHints
    static readonly ErrorCode[] s_twitterCodes = new ErrorCode[] { ErrorCode.MAINTENANCE_MODE, ErrorCode.DiscoveryServiceUnreachable}; // Add error code to Twitter hint here
    static readonly ErrorCategory[] s_twitterCategoryCodes = new ErrorCategory[] { ErrorCategory.Availability }; // Add error category to Twitter hint here

    /// <summary>
    /// True if either the code or the category appears in its fixed list, so a match on the
    /// category alone is enough.
    /// </summary>
    public static bool ShowTwitterHint(ErrorCode _code, ErrorCategory _category) {
      for (int i = 0; i < s_twitterCodes.Length; i++) {
        if (s_twitterCodes[i] == _code) { return true; }
      }
      for (int i = 0; i < s_twitterCategoryCodes.Length; i++) {
        if (s_twitterCategoryCodes[i] == _category) { return true; }
      }
      return false;
    }
    #endregion

    /// <summary>
    /// Unpacks the code and category carried by the exception.
    /// </summary>
    public static PopUpConfiguration GetDefaultErrorBody(AcierErrorException _error) {
      return GetDefaultErrorBody(_error.Error.ErrorCode, _error.Error.ErrorCategory);
    }

    /// <summary>
    /// Gets the default ui error texts for a given error code and category .
    /// </summary>
    /// <param name="_code">Code.</param>
    /// <param name="_category">Category.</param>
    public static PopUpConfiguration GetDefaultErrorBody(ErrorCode _code, ErrorCategory _category) {
      // Sets only the heading, alignment, close button and description; buttons are left for the
      // caller to fill in.
      PopUpConfiguration body = new PopUpConfiguration();

      body.Heading = LocalizationManager.Instance.Get(ErrorHeadingId);
      body.Aligntarget = UIPopup.EContentAlignTarget.Heading;
      body.ShowCloseButton = false;

      // prepare default error popContent
      body.Data = new Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent.ErrorData {
        Description = GetErrorDescription(_code, _category)
      };
      return body;
    }
    
    /// <summary>
    /// Gets the default ui error texts for a given error .
    /// </summary>
    /// <param name="_error">Error.</param>
    public static PopUpConfiguration GetDefaultPopUpConfiguration(this AcierErrorException _error, EventDelegate.Callback _callback = null) {
      // Extension-method form that forwards the exception's code and category along with the same
      // callback.
      return GetDefaultPopUpConfiguration(_error.Error.ErrorCode, _error.Error.ErrorCategory, _callback);
    }

    /// <summary>
    /// Gets the default ui error texts for a given error code and category .
    /// </summary>
    /// <param name="_code">Code.</param>
    public static PopUpConfiguration GetDefaultPopUpConfiguration(ErrorCode _code, ErrorCategory _category, EventDelegate.Callback _callback = null) {
      // Stays empty unless a startup error sets it; an empty value keeps the default heading from
      // GetDefaultErrorBody.
      string dynamicHeading = string.Empty;
      List<PopUpButtonConfiguration> buttons = new List<PopUpButtonConfiguration>();

      string buttonLabel1;
      PopUpButtonConfiguration.ButtonPressHandler callback1;

      // Startup errors always get a quit button first; the second button depends on the code.
      if (_category == ErrorCategory.AcierStartupErrors) {
        dynamicHeading = LocalizationManager.Instance.Get(new StringId(8053));

        buttons.Add(
          new PopUpButtonConfiguration {
            ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
            Data = true,
            Label = LocalizationManager.Instance.Get(new StringId(7272)),
            OnButtonPressed = (_) => UIUtil.QuitApplication()
          }
        );

        buttonLabel1 = string.Empty;

        // For every startup code except PROTOBUF_VERSION_NOT_MAPPED, the heading set above is
        // replaced and the second button opens the store; that button leaves the popup open.
        if (_code != ErrorCode.PROTOBUF_VERSION_NOT_MAPPED) {
          dynamicHeading = LocalizationManager.Instance.Get(new StringId(9773));
          buttonLabel1 = LocalizationManager.Instance.Get(new StringId(8055));
          callback1 = (_) => {
            string url = AppStoreUrl;
            if (!string.IsNullOrEmpty(url)) {
              UnityEngine.Application.OpenURL(url);
            }
          };
        } else if (_callback != null) {
          // For PROTOBUF_VERSION_NOT_MAPPED with a callback, the second button closes the popup
          // first and then runs the callback.
          buttonLabel1 = LocalizationManager.Instance.Get(new StringId(3947));
          callback1 = (data) => {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(null);
            _callback();
          };
        } else {
          // For PROTOBUF_VERSION_NOT_MAPPED without a callback, only the quit button remains.
          callback1 = null;
        }

        if (callback1 != null) {
          buttons.Add(
            new PopUpButtonConfiguration {
              ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
              Data = true,
              Label = buttonLabel1,
              OnButtonPressed = callback1
            }
          );
        }
      } else {
        // For any other category: an OK button that closes the popup and then runs the optional
        // callback. This list replaces the one declared at the top.
        List<PopUpButtonConfiguration> okButton = new List<PopUpButtonConfiguration>();
        okButton.Add(
          new PopUpButtonConfiguration {
            ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
            Label = LocalizationManager.Instance.Get(new StringId(3948)),
            OnButtonPressed = delegate (object data) {
              Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(null);
              if(_callback != null) { _callback(); }
            }
          }
        );
        buttons = okButton;
        // The Twitter button is appended after OK and does not close the popup; it opens the URL
        // only when one is available.
        if(ShowTwitterHint(_code, _category)) {
          buttons.Add(
            new PopUpButtonConfiguration {
              Data = true,
              Label = LocalizationManager.Instance.Get(new StringId(4933)),
              OnButtonPressed = delegate (object _data) {
                string url = NewsFeedTwitter.GetTwitterAccountUrl;

                if (!string.IsNullOrEmpty(url)) {
                  Application.OpenURL(url);
                }
              }
            }
          );
        }
      }
      // The body is built last so that the heading and button choices above are applied over the
      // shared defaults.
      PopUpConfiguration body = GetDefaultErrorBody(_code, _category);
      if (!string.IsNullOrEmpty(dynamicHeading)) {
        body.Heading = dynamicHeading;
      }
      // Cleared for every variant, including layouts whose store or Twitter buttons keep the popup
      // open.
      body.DeactivateButtonsOnTap = false;
      body.Buttons = buttons.ToArray();
      return body;
    }

    /// <summary>
    /// The exit button runs the callback before closing the popup, the reverse of the order used by
    /// the retry button above. The store button leaves the popup open.
    /// </summary>
    public static void ShowSupiciousAppVersionCheck(EventDelegate.Callback _callback = null) {

      PopUpButtonConfiguration.ButtonPressHandler exitButtonPressHandler = delegate (object _data) {
        if (_callback != null) {
          _callback();
        }
        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(null);
      };

      PopUpConfiguration suspiciousVersionPopup = new PopUpConfiguration { 
        Heading = LocalizationManager.Instance.Get(new StringId(9771)),
        Aligntarget = UIPopup.EContentAlignTarget.Heading,
        ShowCloseButton = false,
        DeactivateButtonsOnTap = false,
        Data = new Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent.ErrorData {
          Description =  LocalizationManager.Instance.Get(new StringId(9772)),
        },
        Buttons = new PopUpButtonConfiguration[2] {
          new PopUpButtonConfiguration {
            Label = LocalizationManager.Instance.Get(new StringId(1780)),
            OnButtonPressed = exitButtonPressHandler
          }, 
          new PopUpButtonConfiguration {
              Data = true,
              Label = LocalizationManager.Instance.Get(new StringId(8055)),
              OnButtonPressed = delegate (object _data) {
              string url = AppStoreUrl;

              if (!string.IsNullOrEmpty(url)) {
                Application.OpenURL(url);
              }
            }}
        }
      };
      Singleton<UIScreenManager>.Instance.ShowPopUpBareScreen(suspiciousVersionPopup);
    }
  }
}
