/*
 * Holds startup until Android storage permission is granted. Co_Initialize_Startup returns at once
 * if permission exists; otherwise it builds a standalone NGUI root with one bare popup, waits
 * until NativeTools reports the grant, and then destroys the root. ShowPermissionMessagePopup
 * reconfigures that shared popup for each message, and its buttons request the permission
 * natively, open the app's system settings, or go to a quit confirmation. After a denial, the
 * retry message is shown when a rationale should be shown; otherwise the manual-settings message
 * is shown. On TV devices, every message except Quit uses a 10-second timer that triggers the next
 * action itself.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using ErrorPopup = Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Types;
using UnityEngine;

namespace Assets.Scripts
{
	public class DevicePermissionHelper
	{
		private enum EPermissionMessageType
		{
			ExplainPermissionNeeded,
			PermissionWasDeniedButNeeded,
			RequestActivatePermissionInSettings,
			Quit
		}

		/// <summary>
		/// DoRequestStoragePermission waits while this is true, and nothing in this class clears
		/// it, so that wait ends only when other code sets it to false.
		/// </summary>
		public static bool WaitForRequestPermissionResponse = false;

		/// <summary>
		/// Read when a popup configuration is built, to decide whether to attach the timer; it is
		/// reset when each message starts and whenever the popup is hidden.
		/// </summary>
		public static bool ForceShowTimer = false;

		/// <summary>
		/// Set when the user is sent to system settings, so that the next resume re-checks
		/// permission once.
		/// </summary>
		private static bool s_appSettingsShown = false;

		/// <summary>
		/// Chooses what OnTimerRanOut does: true requests permission natively, false opens the
		/// settings page.
		/// </summary>
		private static bool s_showNativeStoragePermissionPopup = false;

		/// <summary>
		/// Every show and hide goes through this field; it is null outside the span in which
		/// Co_Initialize_Startup holds the popup.
		/// </summary>
		private static UIPopup s_uiPopup = null;

		/// <summary>
		/// Acts only on a resume (_pause false) after OpenAppInDeviceSettings, and clears the flag
		/// first so later pauses are ignored. A rationale of true means the system dialog can still
		/// appear, so the retry message is offered; otherwise only manual settings remain.
		/// </summary>
		public static void OnApplicationPause(bool _pause)
		{
			if (s_appSettingsShown && !_pause)
			{
				s_appSettingsShown = false;
				if (!NativeTools.HaveStoragePermission)
				{
					bool shouldShowRequestStoragePermissionRationale = NativeTools.ShouldShowRequestStoragePermissionRationale;
					ShowPermissionMessagePopup(shouldShowRequestStoragePermissionRationale ? EPermissionMessageType.PermissionWasDeniedButNeeded : EPermissionMessageType.RequestActivatePermissionInSettings);
				}
			}
		}

		/// <summary>
		/// Yields until ShowGrantAccessPopup sees the grant, so the popup and its button callbacks
		/// exist only during this wait.
		/// </summary>
		public static IEnumerator Co_Initialize_Startup()
		{
			if (NativeTools.HaveStoragePermission)
			{
				yield break;
			}
			UIRoot root = CreateScene();
			yield return Main.Instance.StartCoroutine(ShowGrantAccessPopup());
			root.gameObject.SetActive(false);
			// Hiding the root before destroying it removes the UI at once, and clearing s_uiPopup
			// drops the reference to the destroyed popup.
			NGUITools.Destroy(root);
			s_uiPopup = null;
		}

		/// <summary>
		/// Builds an isolated NGUI root on the UIShared layer, constrained to a 1536-pixel
		/// reference height, and places the bare popup prefab under it.
		/// </summary>
		private static UIRoot CreateScene()
		{
			UIPanel panel = NGUITools.CreateUI(false, LayerMask.NameToLayer("UIShared"));
			UIRoot root = panel.root;
			root.scalingStyle = UIRoot.Scaling.Constrained;
			root.manualHeight = 1536;
			s_uiPopup = CreateBarePopup("UI/Animus/Screens/UIPopupBare", "ErrorTest", root.transform);
			return root;
		}

		/// <summary>
		/// Instantiates the prefab under _parent, initializes any UIScreen on it, renames it and
		/// anchors its panel to the parent with zero offsets; it returns null when AddChild gives
		/// no object.
		/// </summary>
		private static UIPopup CreateBarePopup(UIPath _path, string _name, Transform _parent)
		{
			UIPopup popup = null;
			GameObject gameObject = NGUITools.AddChild(_parent.gameObject, Resources.Load(_path) as GameObject);
			if (gameObject != null)
			{
				UIScreen screen = gameObject.GetComponent<UIScreen>();
				if (screen != null)
				{
					screen.Init();
				}
				gameObject.name = _name;
				popup = gameObject.GetComponent<UIPopup>();
				UIPanel panel = gameObject.GetComponent<UIPanel>();
				panel.SetAnchor(_parent.gameObject, 0, 0, 0, 0);
			}
			return popup;
		}

		/// <summary>
		/// Shows the explanation and then polls at each end of frame; the button and timer
		/// callbacks make the actual requests, while this loop only watches for the grant.
		/// </summary>
		private static IEnumerator ShowGrantAccessPopup()
		{
			ShowPermissionMessagePopup(EPermissionMessageType.ExplainPermissionNeeded);
			WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
			while (!NativeTools.HaveStoragePermission)
			{
				yield return endOfFrame;
			}
		}

		/// <summary>
		/// Both timer flags are reset first, so only the TV branches below turn the timer on, and
		/// the Quit message never uses it.
		/// </summary>
		private static void ShowPermissionMessagePopup(EPermissionMessageType _type)
		{
			ForceShowTimer = false;
			s_showNativeStoragePermissionPopup = false;
			string heading = LocalizationManager.Instance.Get(StringId.STR_DIALOG_WARNING);
			string description = string.Empty;
			List<PopUpButtonConfiguration> buttons = new List<PopUpButtonConfiguration>();

            switch (_type)
            {
                case EPermissionMessageType.ExplainPermissionNeeded:
                    // On TV devices, the timer on the explanation leads to the native request
                    // rather than to settings.
                    if (NativeTools.IsTVDevice)
                    {
                        s_showNativeStoragePermissionPopup = true;
                        ForceShowTimer = true;
                    }
                    description = LocalizationManager.Instance.Get(StringId.STR_PERM_GRAND_ACCESS);
                    buttons.Add(new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.STR_DLG_MINOR_GRANT_ACCESS),
                        OnButtonPressed = delegate
                        {
                            HidePopupScreen();
                            RequestStoragePermission();
                        }
                    });
                    break;
                case EPermissionMessageType.PermissionWasDeniedButNeeded:
                    if (NativeTools.IsTVDevice)
                    {
                        s_showNativeStoragePermissionPopup = true;
                        ForceShowTimer = true;
                    }
                    description = LocalizationManager.Instance.Get(StringId.STR_PERM_ACCESS_NEEDED);
                    buttons.Add(new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.STR_DEFAULT_2016_TRY_AGAIN),
                        OnButtonPressed = delegate
                        {
                            HidePopupScreen();
                            RequestStoragePermission();
                        }
                    });
                    // This check runs after the TV branch, so when the timer is on, the
                    // close-application button is left out and only retry remains.
                    if (!ForceShowTimer)
                    {
                        buttons.Add(new PopUpButtonConfiguration
                        {
                            Data = true,
                            Label = LocalizationManager.Instance.Get(StringId.STR_CLOSEAPPLICATION),
                            OnButtonPressed = delegate
                            {
                                HidePopupScreen();
                                ShowPermissionMessagePopup(EPermissionMessageType.Quit);
                            }
                        });
                    }
                    break;
                case EPermissionMessageType.RequestActivatePermissionInSettings:
                    if (NativeTools.IsTVDevice)
                    {
                        // In the settings case, timer expiry opens the settings page instead of
                        // the native dialog.
                        s_showNativeStoragePermissionPopup = false;
                        ForceShowTimer = true;
                    }
                    description = LocalizationManager.Instance.Get(StringId.STR_PERM_MANUAL_ACTIVATION);
                    buttons.Add(new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.STR_DEFAULT_2016_TRY_AGAIN),
                        OnButtonPressed = delegate
                        {
                            HidePopupScreen();
                            OpenAppInDeviceSettings();
                        }
                    });
                    if (!ForceShowTimer)
                    {
                        buttons.Add(new PopUpButtonConfiguration
                        {
                            Data = true,
                            Label = LocalizationManager.Instance.Get(StringId.STR_CLOSEAPPLICATION),
                            OnButtonPressed = delegate
                            {
                                HidePopupScreen();
                                ShowPermissionMessagePopup(EPermissionMessageType.Quit);
                            }
                        });
                    }
                    break;
                case EPermissionMessageType.Quit:
                    heading = LocalizationManager.Instance.Get(StringId.STR_PERM_CLOSE_APPLICATION);
                    description = LocalizationManager.Instance.Get(StringId.STR_PERM_CLOSE_APPLICATION_DESC);
                    buttons.Add(new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.STR_CLOSEAPPLICATION),
                        OnButtonPressed = delegate
                        {
                            HidePopupScreen();
                            Application.Quit();
                        }
                    });
                    buttons.Add(new PopUpButtonConfiguration
                    {
                        Data = true,
                        Label = LocalizationManager.Instance.Get(StringId.STR_DEFAULT_2016_CANCEL),
                        OnButtonPressed = delegate
                        {
                            HidePopupScreen();
                            // Cancel returns to whichever message fits the current rationale:
                            // retry if the native dialog can still appear, settings otherwise.
                            ShowPermissionMessagePopup((!NativeTools.ShouldShowRequestStoragePermissionRationale) ? EPermissionMessageType.RequestActivatePermissionInSettings : EPermissionMessageType.PermissionWasDeniedButNeeded);
                        }
                    });
                    break;
            }

            PopUpConfiguration popUpConfiguration;
			// Both configurations are the same except that the timed one adds a 10-second
			// countdown that calls OnTimerRanOut.
			if (ForceShowTimer)
			{
				popUpConfiguration = new PopUpConfiguration
				{
					TimerDuration = 10f,
					OnTimerRanOut = OnTimerRanOut,
					Heading = heading,
					Aligntarget = UIPopup.EContentAlignTarget.Heading,
					ShowCloseButton = false,
					Data = new ErrorPopup.ErrorContent.ErrorData
					{
						Description = description
					}
				};
			}
			else
			{
				popUpConfiguration = new PopUpConfiguration
				{
					Heading = heading,
					Aligntarget = UIPopup.EContentAlignTarget.Heading,
					ShowCloseButton = false,
					Data = new ErrorPopup.ErrorContent.ErrorData
					{
						Description = description
					}
				};
			}
			popUpConfiguration.Buttons = buttons.ToArray();
			popUpConfiguration.DeactivateButtonsOnTap = false;
			ShowPopupScreen(popUpConfiguration);
		}

		/// <summary>
		/// Hides the popup and performs the same action as the current message's first button, as
		/// selected by s_showNativeStoragePermissionPopup.
		/// </summary>
		private static void OnTimerRanOut()
		{
			HidePopupScreen();
			if (s_showNativeStoragePermissionPopup)
			{
				RequestStoragePermission();
			}
			else
			{
				OpenAppInDeviceSettings();
			}
		}

		/// <summary>
		/// Setting the flag before leaving the app lets OnApplicationPause re-check permission when
		/// the user returns.
		/// </summary>
		private static void OpenAppInDeviceSettings()
		{
			s_appSettingsShown = true;
			NativeTools.OpenAppInDeviceSettings();
		}

		private static void RequestStoragePermission()
		{
			Main.Instance.StartCoroutine(DoRequestStoragePermission());
		}

		/// <summary>
		/// Raises the wait flag, fires the native request and yields each end of frame until the
		/// flag drops. The rationale is read before the grant check, and if permission is still
		/// missing the matching message reopens. If permission was granted, nothing is shown and
		/// ShowGrantAccessPopup's loop exits.
		/// </summary>
		private static IEnumerator DoRequestStoragePermission()
		{
			WaitForRequestPermissionResponse = true;
			WaitForEndOfFrame waitForEnd = new WaitForEndOfFrame();
			NativeTools.RequestStoragePermission();
			while (WaitForRequestPermissionResponse)
			{
				yield return waitForEnd;
			}
			bool showRationale = NativeTools.ShouldShowRequestStoragePermissionRationale;
			if (!NativeTools.HaveStoragePermission)
			{
				ShowPermissionMessagePopup(showRationale ? EPermissionMessageType.PermissionWasDeniedButNeeded : EPermissionMessageType.RequestActivatePermissionInSettings);
			}
		}

		private static void ShowPopupScreen(PopUpConfiguration _config)
		{
			s_uiPopup.Configure(_config);
		}

		private static void HidePopupScreen()
		{
			ForceShowTimer = false;
			s_uiPopup.DeActivate();
		}
	}
}
