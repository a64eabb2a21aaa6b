/*
 * Decides, each time the popup queue reaches it, whether to show the rate-the-app popup, and keeps
 * its state in three LocalStorage keys: a displayed flag, a mission countdown and the build change
 * list at which the prompt was last answered. Show runs its skip checks in a fixed order, and each
 * skip path ends with Proceed so the popup queue advances. When no check skips, it builds a
 * three-button popup and does not advance the queue itself. Every button and the close button go
 * through ButtonPressed, which hides the popup, writes the chosen answer to storage and only then
 * calls Proceed.
 */
using System;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using AcierProtocol;
using UnityEngine;
using Assets.Scripts.UI.Localization;
using Database;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Screens.Popup.AppRatingPopup
{
	public class AppRatingPopup
	{
		/// <summary>
		/// A missing or non-long counter reads as this value, and any counter of 1 or below shows
		/// the popup, so the first eligible check displays it.
		/// </summary>
		private const long InitialMissions = 0;
		private const long UpdateMissions = 10;
		private const long RemindMissions = 15;
		/// <summary>
		/// Written only by NoThanks and tested with &lt;=, so a declined prompt stays suppressed on
		/// later builds as well.
		/// </summary>
		private const long DontRemindMissions = -1000;

		public static bool LastMissionWasSuccess { get; set; }

		public static void Show()
		{
			// Profile does not have the corresponding entitlement => skip
			if (!StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.AppRatingEntitlementGUID))
			{
				Proceed();
				return;
			}

			var storage = LocalStorage.Instance;

			// Already triggered before => skip unless mission just had mission success
            bool everDisplayed = false;
            // GPGetValue returns an object, and only a boxed long counts, so a missing key or a
            // value of another type leaves everDisplayed false.
            object responseEverDisplayed = storage.GPGetValue(LocalStorage.GPKeyAppRatingDisplayed);
            if (responseEverDisplayed is long)
            {
                everDisplayed = (long)responseEverDisplayed > 0;
            }
            // Once the popup has been shown, a check continues only right after a successful
            // mission; failed missions neither show it nor count down.
            if (everDisplayed && !LastMissionWasSuccess)
            {
                Proceed();
                return;
            }

            // No update => skip
			string changeList = Main.Instance.BuildDefinition.ChangeList;
			string dismissedInChangeList = (storage.GPGetValue(LocalStorage.GPKeyAppRatingChangeList) as string);
			// RedirectToAppStore and NoThanks store the current change list, so the prompt is
			// skipped until a build with a different change list. RemindMeLater stores null so
			// that this check passes again.
			if (changeList == dismissedInChangeList)
			{
				Proceed();
				return;
			}

            // Get current counter
            long counter = InitialMissions;
            object responseMissions = storage.GPGetValue(LocalStorage.GPKeyAppRatingMissions);
            if (responseMissions is long)
            {
                counter = (long)responseMissions;
            }

			// Keep having missions if counter higher then 1
            if (counter > 1)
            {
                // Countdown example: RemindMeLater stores 15, the next 14 checks that reach here
                // step it down to 1, and the 15th check shows the popup.
                storage.GPSetValue(LocalStorage.GPKeyAppRatingMissions, counter - 1);
				Proceed();
				return;
			}

			// Counter at or below -1000 => User already clicked "No Thanks" => save change list and skip display
			if (counter <= DontRemindMissions)				
			{
				// The change list is stored again so later checks on this build stop at the
				// change-list test, while the counter stays at -1000 for any future build.
				storage.GPSetValue(LocalStorage.GPKeyAppRatingChangeList, changeList);				
				Proceed();
				return;
			}

			// Counter reached 1 or below => Running into AppRating
			storage.GPSetValue(LocalStorage.GPKeyAppRatingMissions, 0L);
            // Both values are written as long literals so the `is long` reads at the top of Show
            // recognise them. The counter goes back to 0 before the popup opens.
            storage.GPSetValue(LocalStorage.GPKeyAppRatingDisplayed, 1L);

			// Build AppRating

			PopUpButtonConfiguration[] buttons = new PopUpButtonConfiguration[3];
			// Button order in the array is No Thanks, Remind Me Later, then the suggested Rate
			// button. Each one wraps its storage action in ButtonPressed.
			buttons[0] = new PopUpButtonConfiguration()
			{
                Label = LocalizationManager.Instance.Get(StringId.RateUsNo),
				ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
				OnButtonPressed = _ => ButtonPressed(NoThanks)
			};
			buttons[1] = new PopUpButtonConfiguration()
			{
                Label = LocalizationManager.Instance.Get(StringId.RateUsRemind),
				ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
				OnButtonPressed = _ => ButtonPressed(RemindMeLater)
			};
			buttons[2] = new PopUpButtonConfiguration()
			{
                Label = LocalizationManager.Instance.Get(StringId.RateUsYeah),
				ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
				OnButtonPressed = _ => ButtonPressed(RedirectToAppStore)
			};

			// Closing the popup with its close button counts the same as Remind Me Later.
			PopUpConfiguration config = new PopUpConfiguration()
			{
				Aligntarget = UIPopup.EContentAlignTarget.Heading,
                Heading = LocalizationManager.Instance.Get(StringId.RateUsTitle),
				Buttons = buttons,
				ShowCloseButton = true,
				OnCloseButtonClicked = () => ButtonPressed(RemindMeLater),
				Data = new AppRatingContent.AppRatingData()
				{
					Description = LocalizationManager.Instance.Get(StringId.RateUsText)
				}
			};

			// The queue is not advanced on this path; the Proceed call comes from ButtonPressed
			// once the player answers.
			UIScreenManager.Instance.ShowPopUpScreen(config);				
		}

		private static void Proceed()
		{
            UiMain.Instance.FlowHandler.PopupQueue.Proceed();
		}

		/// <summary>
		/// The popup is hidden before the action runs, and Proceed comes last, after the storage
		/// writes. A null action still hides the popup and advances the queue.
		/// </summary>
		private static void ButtonPressed(Action _action)
		{
			UIScreenManager.Instance.HideCurrentPopupScreen();
			if (_action != null)
			{
				_action.Invoke();
			}

			Proceed();			
		}

		/// <summary>
		/// The change list and a countdown of 10 are saved before the link is opened. A new build
		/// must come out, and then ten more eligible checks must pass, before the prompt appears
		/// again.
		/// </summary>
		private static void RedirectToAppStore()
		{
			// Save change list
			var storage = LocalStorage.Instance;
			string changeList = Main.Instance.BuildDefinition.ChangeList;
			storage.GPSetValue(LocalStorage.GPKeyAppRatingChangeList, changeList);
			storage.GPSetValue(LocalStorage.GPKeyAppRatingMissions, UpdateMissions);

			// Redirect to App Store
			string appStoreLink = null;
			appStoreLink = LocalizationManager.Instance.Get(StringId.RateUsAppStore);
		    // If the localized store link is missing, nothing is opened, but the stored answer and
		    // the countdown remain.
		    if(appStoreLink == null)
		    {
		        return;
		    }
            Application.OpenURL(appStoreLink);
		}

		/// <summary>
		/// Clearing the stored change list lets the next checks get past the change-list test, and
		/// the counter of 15 delays the prompt by that many eligible checks.
		/// </summary>
		private static void RemindMeLater()
		{
			// Set Missions counter to remind
			var storage = LocalStorage.Instance;
			storage.GPSetValue(LocalStorage.GPKeyAppRatingChangeList, null);
			storage.GPSetValue(LocalStorage.GPKeyAppRatingMissions, RemindMissions);
		}

		/// <summary>
		/// Both the change list and the -1000 sentinel are stored, so the current build skips at
		/// the change-list test and later builds skip at the sentinel test.
		/// </summary>
		private static void NoThanks()
		{
			// Save change list
			var storage = LocalStorage.Instance;
			string changeList = Main.Instance.BuildDefinition.ChangeList;		
			storage.GPSetValue(LocalStorage.GPKeyAppRatingChangeList, changeList);
			storage.GPSetValue(LocalStorage.GPKeyAppRatingMissions, DontRemindMissions);			
		}
	}
}
