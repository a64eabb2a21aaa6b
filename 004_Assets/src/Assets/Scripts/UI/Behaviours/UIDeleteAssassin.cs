/*
 * Lets the player delete the current assassin, but only while the profile holds more than one. A
 * click plays sounds and then either shows a deny toast or opens a confirm popup. Confirming sends
 * a blocking network delete. On success the current assassin index moves to the next one in the
 * profile list, and the static OnAssassinDeleted event reports the removed id. The button's
 * enabled state follows CanDelete and is refreshed on enable and after each successful delete.
 */
#region Using Directives

using System;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using SolraDor.Utils;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Behaviours
{
	public class UIDeleteAssassin : MonoBehaviour
	{
		#region Events

		/// <summary>
		/// Raised with the deleted assassin's id only after the server call succeeds and the new
		/// current index is set. It is static, so subscriptions are not tied to any one instance.
		/// </summary>
		public static event Action<UIAssasinId> OnAssassinDeleted;

		#endregion

		#region Inspector

		[SerializeField]
		[CheckAssigned]
		private UIButtonProxy m_button;

		[SerializeField]
		[CheckAssigned]
		private UIEventTrigger m_eventTrigger;

		#endregion

		#region Fields

		/// <summary>
		/// True when at least two assassins exist, so the last remaining one can never be deleted
		/// from here; with a count of 1 it is false.
		/// </summary>
		private bool CanDelete
		{
			get { return Singleton<StateManager>.Instance.ProfileManager.AssassinCount > 1; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// OnClick plays its own accept, whoosh or deny sounds, so the button's sound component,
		/// when present, is muted to avoid a second sound.
		/// </summary>
		private void Awake()
		{
			UIButtonSounds uIButtonSound = m_button.Button.GetComponent<UIButtonSounds>();
			if (uIButtonSound != null)
			{
				uIButtonSound.SetSuppressAudio(true);
			}
		}

		private void OnEnable()
		{
			// Both the button and the separate event trigger route to OnClick. OnClick rechecks
			// CanDelete itself, so the deny branch is reached whichever one fires.
			EventDelegate.Add(m_button.onClick, OnClick);
			EventDelegate.Add(m_eventTrigger.onClick, OnClick);
			UpdateEnabledState();
		}
		private void UpdateEnabledState()
		{
			m_button.isEnabled = CanDelete;
		}
		private void OnDisable()
		{
			EventDelegate.Remove(m_button.onClick, OnClick);
			EventDelegate.Remove(m_eventTrigger.onClick, OnClick);
		}

		private void OnClick()
		{
			if (CanDelete)
			{
				AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_accept);
				AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
				DeleteAssassin();
			}
			else
			{
				AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_deny);
				string message = LocalizationManager.Instance.Get(StringId.k_toast_you_cannot_delete_this_assassin);
				Singleton<UiMain>.Instance
					.GetSubSystemByType<UIOnScreenMessage>()
					.ShowMessage(message, false, null);
			}
		}

		private void DeleteAssassin()
		{
			// The current assassin's name fills the assassin_name placeholder in the localized
			// heading.
			StringMapper mapper = new StringMapper {{"assassin_name", Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetAssassinName()}};

			PopUpConfiguration popUp = new PopUpConfiguration
			{
				ShowCloseButton = true,
				OnCloseButtonClicked = () => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
				Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
				Heading = LocalizationManager.Instance.Get(StringId.FIRST_NAME___DELETE_ASSASIN_HEADING, mapper),
				Buttons = new[]
				{
					new PopUpButtonConfiguration
					{
						// Only this button leads to DoDelete; the close and cancel buttons just
						// hide the popup.
						ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
						Label = LocalizationManager.Instance.Get(StringId.FIRST_NAME___DELETE_ASSASIN_DELETE_BTN),
						SoundIntent = EButtonIntent.Delete,
						OnButtonPressed = _data =>
						{
							Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
							DoDelete();
						}
					},

					new PopUpButtonConfiguration
					{
						ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
						Label = LocalizationManager.Instance.Get(StringId.FIRST_NAME___DELETE_ASSASIN_CANCEL_BTN),
						OnButtonPressed = _ => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); }
					}
				},
				Data = new ErrorData
				{
					Description = LocalizationManager.Instance.Get(StringId.FIRST_NAME___DELETE_ASSASIN_BODY)
				}
			};

			Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUp);
		}

		private void DoDelete()
		{
			// The next assassin is chosen before the request, as the one after the current one
			// with wrap-around. With three assassins, index 0 gives 1 and index 2 gives 0. A
			// missing id gives -1, which the increment turns into 0.
			UIAssasinId oldId = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId;

			int nextIndex;

			nextIndex = Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins.FindIndex(_x => _x.id == (string)oldId);



			if (nextIndex >= Singleton<StateManager>.Instance.ProfileManager.AssassinCount - 1)
			{
				nextIndex = 0;
			}
			else
			{
				nextIndex++;
			}

			string newId = Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins[nextIndex].id;

			// The callback needs both the old and the next id, and it gets them only through this
			// closure.
			AsyncCallback callback = _response => OnAssasssinDeleted(_response, (UIAssasinId)newId, oldId);

			// BlockedNetworkRequest runs ProfileManager.DeleteAssassin with the old id and hands
			// its result to the callback above.
			UINetworkAdaptor.BlockedNetworkRequest(_asyncResult => Singleton<StateManager>.Instance.ProfileManager.DeleteAssassin((string)oldId, _asyncResult), null, callback);
		}
		private void OnAssasssinDeleted(IAsyncResult _result, UIAssasinId _nextId, UIAssasinId _oldId)
		{
			// On error nothing changes: the current index stays where it was and no event is
			// raised.
			if (_result.IsError())
			{
				return;
			}

			// The next assassin is found again by id rather than reusing the earlier index. If the
			// deleted entry has been removed from the list, the entries after it shift down one
			// place; for example, deleting index 0 of three puts the next one at 0, not 1.
			int nextIndex = Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins.FindIndex(_x => _x.id == (string)_nextId);

			Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinIndex = nextIndex;

			// Refreshes the button, which becomes disabled once only one assassin is left.
			UpdateEnabledState();

			if (OnAssassinDeleted != null)
			{
				OnAssassinDeleted(_oldId);
			}
		}

		#endregion
	}
}
