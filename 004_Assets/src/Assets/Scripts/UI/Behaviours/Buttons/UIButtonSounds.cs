/*
 * Chooses click sounds for a button. DefaultAudioControllers maps each sound to an audio id, or to
 * GameID.Invalid when AudioManager is unavailable. UIButtonSounds adds UIPlayAudio components to
 * the button's object: a whoosh for the Transition family, plus one sound picked by the intent, or
 * by the button's Type when the intent is Default. The players run on the button's before-click
 * event, and they are destroyed and rebuilt when the family, intent, button type or suppression
 * changes.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.NGUIExtentions;
using Database;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	public enum EButtonSoundFamily
	{
		Normal,
		Transition
	}

	public enum EButtonIntent
	{
		Default,
		Ok,
		Accept,
		Cancel,
		Close,
		Reset,
		Buy,
		Equip,
		Unequip,
		Claim,
		Delete,
		Decrypt
	}

	public static class DefaultAudioControllers
	{
		/// <summary>
		/// Every button type gets Normal; eSuggestedClick and unknown types share the default
		/// branch.
		/// </summary>
		public static GameID Default(PopUpButtonConfiguration.EButtonType _buttonType)
		{
			if(!AudioManager.IsAvailable)
			{
				return GameID.Invalid;
			}

			switch (_buttonType)
			{
				case PopUpButtonConfiguration.EButtonType.eNormal:
					return Normal;
				case PopUpButtonConfiguration.EButtonType.eSuggestedClick:
				default:
					return Normal;
			}
		}

		public static GameID Transition
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_Large : GameID.Invalid; }
		}

		public static GameID Normal
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate : GameID.Invalid; }
		}

		/// <summary>
		/// Action and Ok use the same navigate sound as Normal.
		/// </summary>
		public static GameID Action
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate : GameID.Invalid; }
		}

		public static GameID Ok
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate : GameID.Invalid; }
		}
		public static GameID Accept
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_accept : GameID.Invalid; }
		}

		public static GameID Cancel
		{
			// Cancel and Close share one sound.
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel : GameID.Invalid; }
		}

		public static GameID Close
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel : GameID.Invalid; }
		}

		public static GameID Reset
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_decrypt_reset : GameID.Invalid; }
		}

		public static GameID Buy
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_buy : GameID.Invalid; }
		}

		public static GameID Equip
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_equip : GameID.Invalid; }
		}

		public static GameID Unequip
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_unequip : GameID.Invalid; }
		}

		public static GameID Claim
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim : GameID.Invalid; }
		}

		public static GameID Decypt
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_decrypt : GameID.Invalid; }
		}

		public static GameID Delete
		{
			get { return AudioManager.IsAvailable ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_delete : GameID.Invalid; }
		}
	}

	[RequireComponent(typeof(UIExtendedButton))]
	public class UIButtonSounds : MonoBehaviour
	{
		[SerializeField] private EButtonSoundFamily m_soundFamily;
		[SerializeField] private EButtonIntent m_soundIntent;

		private UIExtendedButton m_button;
		/// <summary>
		/// Holds at most two players: the optional transition sound and the intent sound.
		/// </summary>
		private readonly BBSimpleList<UIPlayAudio> m_players = new BBSimpleList<UIPlayAudio>(2);
		private bool m_suppressAudio;

		public void SetSuppressAudio(bool suppress)
		{
			m_suppressAudio = suppress;

			// Suppressing destroys the players, so clicks play nothing; lifting suppression
			// rebuilds them from the current settings.
			if (m_suppressAudio)
			{
				ClearSoundPlayers ();
			}
			else
			{
				RecreateConfiguration ();
			}
		}

		public EButtonSoundFamily SoundFamily
		{
			get { return m_soundFamily; }
			set
			{
				m_soundFamily = value;
				RecreateConfiguration ();
			}
		}

		public EButtonIntent ButtonIntent
		{
			get { return m_soundIntent; }
			set
			{
				m_soundIntent = value;
				RecreateConfiguration ();
			}
		}

		private void OnEnable()
		{
			// Setters called before the first OnEnable only clear players, because
			// UpdateConfiguration returns while m_button is null.
			m_button = GetComponent<UIExtendedButton>();
			UpdateConfiguration();
			EventDelegate.Add (m_button.onBeforeClick, OnButtonBeforeClick);
			EventDelegate.Add(m_button.onTypeChange, OnButtonTypeChange);
		}

		private void OnDisable()
		{
			EventDelegate.Remove (m_button.onBeforeClick, OnButtonBeforeClick);
			EventDelegate.Remove(m_button.onTypeChange, OnButtonTypeChange);			
		}

		private void OnButtonBeforeClick()
		{
			// Players are created with TriggerEvent None and are played from here, on the button's
			// before-click event.
			for (var i = 0; i < m_players.Count; i++)
			{
				m_players [i].Play ();
			}
		}

		private void OnButtonTypeChange()
		{
			RecreateConfiguration();
		}

		private void RecreateConfiguration()
		{
			ClearSoundPlayers();
			UpdateConfiguration();
		}

		private void ClearSoundPlayers ()
		{
			for (var i = 0; i < m_players.Count; ++i)
			{
				// Destroy removes each component at the end of the frame, while the list is
				// emptied at once, so a rebuild can start immediately.
				Destroy(m_players[i]);
			}
			m_players.Clear();
		}

		private void UpdateConfiguration()
		{
			if (m_button == null || m_suppressAudio)
			{
				return;
			}

			// Existing players are kept, so re-enabling the button adds no duplicates; any change
			// of settings goes through RecreateConfiguration, which clears first.
			if (m_players.Count == 0)
			{
				switch (m_soundFamily)
				{
					case EButtonSoundFamily.Transition:
						CreatePlayer(DefaultAudioControllers.Transition);
						break;
					case EButtonSoundFamily.Normal:
						break;
				}

				switch (m_soundIntent)
				{
					case EButtonIntent.Default:
						switch (m_button.Type)
						{
							case EButtonTypes.Normal:
								CreatePlayer(DefaultAudioControllers.Normal);
								break;
							case EButtonTypes.Action:
								CreatePlayer(DefaultAudioControllers.Action);
								break;
							case EButtonTypes.Image:
								CreatePlayer(DefaultAudioControllers.Normal);
								break;
							case EButtonTypes.List:
								CreatePlayer(DefaultAudioControllers.Normal);
								break;
							case EButtonTypes.Event:
								CreatePlayer(DefaultAudioControllers.Normal);
								break;
							default:
								// An unlisted button type throws here, after the transition player
								// may already have been added.
								throw new System.ArgumentOutOfRangeException();
						}
						break;
					case EButtonIntent.Ok:
						CreatePlayer(DefaultAudioControllers.Ok);
						break;
					case EButtonIntent.Accept:
						CreatePlayer(DefaultAudioControllers.Accept);
						break;
					case EButtonIntent.Cancel:
						CreatePlayer(DefaultAudioControllers.Cancel);
						break;
					case EButtonIntent.Close:
						CreatePlayer(DefaultAudioControllers.Close);
						break;
					case EButtonIntent.Reset:
						CreatePlayer (DefaultAudioControllers.Reset);
						break;
					case EButtonIntent.Buy:
						CreatePlayer (DefaultAudioControllers.Buy);
						break;
					case EButtonIntent.Equip:
						CreatePlayer(DefaultAudioControllers.Equip);
						break;
					case EButtonIntent.Unequip:
						CreatePlayer(DefaultAudioControllers.Unequip);
						break;
					case EButtonIntent.Claim:
						CreatePlayer (DefaultAudioControllers.Claim);
						break;
					case EButtonIntent.Delete:
						CreatePlayer (DefaultAudioControllers.Delete);
						break;
					case EButtonIntent.Decrypt:
						CreatePlayer(DefaultAudioControllers.Decypt);
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		private UIPlayAudio CreatePlayer(GameID _id)
		{
			// An invalid id, such as one returned while AudioManager is unavailable, adds no
			// component and returns null.
			if (GameID.IsValid (_id)) 
			{
				var player = gameObject.AddComponent<UIPlayAudio> ();
				player.AudioController = _id;
				player.Volume = 1.0f;
				player.TriggerEvent = UIPlayAudio.ETriggerEvent.None;
				player.PlayType = UIPlayAudio.EPlayType.StopAndPlay;
				m_players.Add (player);
				return player;
			}

			return null;
		}
	}
}
