/*
 * Plays one combat participant's sounds in response to animator events and combat behaviour
 * changes. Attach registers with the animator data controller and the weapon handler and keeps a
 * swoosh handle loaded for the current weapon; Detach undoes this. Impact, parry and hit sounds
 * come from the combat controller's AudioController, using the attacker's weapon with either the
 * target's armor or the defender's weapon. The target's armor type is cached when the target or
 * the kill-move flag changes, and impact events read it.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Audio
{
	public class AudioCombatParticipantListener : IAnimatorEventListener
	{
		/// <summary>
		/// Weapon type to swoosh sound id, filled once by the first listener and shared afterward;
		/// it holds only Slash, Blunt and Stab.
		/// </summary>
		private static Dictionary<int, GameID> m_weaponSwooshTable = null;

		private readonly CombatParticipant m_participant;

		private AnimatorDataController m_animatorDataController = null;
		private IAudioHandle m_handleWeaponSwoosh = null;
		private WeaponHandler m_weaponHandler = null;
		private AudioSource m_audioSourceTemplate = null;

		/// <summary>
		/// Armor of the current target, refreshed by CurrentTargetChanged and
		/// AttackWasKillMoveChanged and read on SoundCombatImpact events.
		/// </summary>
		private HumanoidDef.EArmorType m_cachedCurrentTargetArmorType;



		public AudioCombatParticipantListener(CombatParticipant _participant)
		{
			if (m_weaponSwooshTable == null)
			{
				m_weaponSwooshTable = new BBDictionary<int, GameID>();
				InitWeaponSwooshAudio();
			}

			m_participant = _participant;
			m_participant.OnCombatBehaviourTypeChanged += OnCombatBehaviourTypeChanged;
            m_participant.CurrentTargetChanged += CurrentTargetChanged;
            m_participant.AttackWasKillMoveChanged += AttackWasKillMoveChanged;
		}

        /// <summary>
        /// Not refreshed while the current attack is a kill move; AttackWasKillMoveChanged
        /// refreshes it once that flag clears.
        /// </summary>
        public void CurrentTargetChanged(CombatParticipant _old, CombatParticipant _new)
        {
            if (_new != null && !m_participant.AttackWasKillMove)
            {
                m_cachedCurrentTargetArmorType = CombatController.Instance.AudioController.GetArmorType(_new);
            }
        }

        /// <summary>
        /// Only a change to false with a target present updates the cache.
        /// </summary>
        public void AttackWasKillMoveChanged(bool _old, bool _new)
        {
            if (!_new && m_participant.CurrentTarget != null)
            {
                m_cachedCurrentTargetArmorType = CombatController.Instance.AudioController.GetArmorType(m_participant.CurrentTarget);
            }
        }

		/// <summary>
		/// Must run before Detach, which dereferences m_animatorDataController. OnWeaponChanged is
		/// called once right away so a swoosh handle exists for the weapon already held; its
		/// argument is not read.
		/// </summary>
		public void Attach(AnimatorDataController _animatorDataContoller, WeaponHandler _weaponHandler, AudioSource _template)
		{
			//// register sound event

			m_animatorDataController = _animatorDataContoller;
			m_animatorDataController.RegisterEventListener(this);

			//// subscribe to weapon changes
			
			m_weaponHandler = _weaponHandler;
			if (m_weaponHandler != null)
			{
				m_weaponHandler.OnCurrentWeaponChanged += OnWeaponChanged;
				OnWeaponChanged(m_weaponHandler.CurrentWeaponDesc);
			}

			m_audioSourceTemplate = _template;
		}

		public void Detach()
		{
			// unregister sound event
			m_animatorDataController.UnregisterEventListener(this);
			m_animatorDataController = null;

			// unsubscribe from weapon changes
			if (m_weaponHandler != null)
			{
				m_weaponHandler.OnCurrentWeaponChanged -= OnWeaponChanged;
				m_weaponHandler = null;
			}

			// weapon related audio
			//	NOTE: participant will be destroyed!
			if (m_handleWeaponSwoosh != null)
			{
				m_handleWeaponSwoosh.UnloadAllNowOrOnDone();
			}
			m_handleWeaponSwoosh = null;

			m_audioSourceTemplate = null;
		}

		#region Implements IAnimatorEventListener
		/// <summary>
		/// Swoosh plays the preloaded handle. Impact builds a new handle from this participant's
		/// current weapon and the cached target armor, then loads and plays it. Every event returns
		/// false.
		/// </summary>
		public bool OnAnimatorEvent(AnimatorEvent _event)
		{
			// sound related event
			switch (_event.Type)
			{
				case AnimatorEventType.SoundCombatSwoosh:
					if (m_handleWeaponSwoosh != null)
					{
						m_handleWeaponSwoosh.Play(false, m_audioSourceTemplate);
					}
					break;

				case AnimatorEventType.SoundCombatImpact:
					// get this attack type depending on event (parry or attack)
					if (m_participant.GameObject != null)
					{
						WeaponHandler weaponHandler = m_participant.GameObject.GetComponent<WeaponHandler>();
						WeaponHandler.WeaponDesc weaponDesc = weaponHandler != null ? weaponHandler.CurrentWeaponDesc : null;

						if (weaponDesc != null)
						{
							// get target armor type
							IAudioHandle bodyImpact = CombatController.Instance.AudioController.GetHandle(weaponDesc.AudioType, m_cachedCurrentTargetArmorType);
							if (bodyImpact != null)
							{
								bodyImpact.Load();
								bodyImpact.Play(false, m_audioSourceTemplate);
							}
						}
					}
					break;
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Reads the handler's current weapon, not _old. The new swoosh is created and loaded
		/// before the old one is released, and LoadAll with UnloadNone keeps it loaded across plays
		/// until it is replaced or detached.
		/// </summary>
		private void OnWeaponChanged(WeaponHandler.WeaponDesc _old)
		{
			// unpreload old audio
			IAudioHandle oldHandleWeaponSwoosh = m_handleWeaponSwoosh;
			m_handleWeaponSwoosh = AudioManager.Instance.CreateHandle(m_weaponSwooshTable[(int)m_weaponHandler.CurrentWeaponDesc.AudioType], ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
			m_handleWeaponSwoosh.Load();
			if (oldHandleWeaponSwoosh != null)
			{
				oldHandleWeaponSwoosh.UnloadAllNowOrOnDone();
			}
		}

		/// <summary>
		/// For GetHit and Parry, the first extra argument is cast to the CombatParticipant that
		/// caused it; the event is ignored when no argument is passed.
		/// </summary>
		private void OnCombatBehaviourTypeChanged(ECombatBehaviourType _type, params object[] _params)
		{
			switch (_type)
			{
				case ECombatBehaviourType.Die:
					OnDie();
					break;

				case ECombatBehaviourType.GetHit:
					if ((_params != null) && (_params.Length > 0))
					{
						CombatParticipant source = (CombatParticipant)_params[0];
						OnGetHit(source);
					}
					break;

				case ECombatBehaviourType.Parry:
					if ((_params != null) && (_params.Length > 0))
					{
						CombatParticipant source = (CombatParticipant)_params[0];
						OnParry(source);
					}
					break;
			}
		}

		/// <summary>
		/// The voice line depends on IsPlayer, and only a player death is reported to the audio
		/// event manager.
		/// </summary>
		private void OnDie()
		{
			IAudioHandle handle = AudioManager.Instance.CreateHandle(m_participant.IsPlayer ? Singleton<AudioGameIds>.Instance.ac_vo_player_die : Singleton<AudioGameIds>.Instance.ac_vo_enemy_die, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
			handle.Load();
			handle.Play(false, m_audioSourceTemplate);

			if (m_participant.IsPlayer)
			{
				AudioManager.Instance.EventManager.OnPlayerDie();
			}
		}

		/// <summary>
		/// The pain voice needs the participant to still have health and the hit not to be a kill
		/// move; the weapon impact needs only the latter. The impact uses the source's weapon
		/// against this participant's armor, looked up fresh rather than taken from the cache.
		/// </summary>
		private void OnGetHit(CombatParticipant _source)
		{
			if (!CharacterHelper.GetHasZeroHealth(m_participant.Character) && !_source.AttackWasKillMove)
			{
				IAudioHandle bodyHit = AudioManager.Instance.CreateHandle(m_participant.IsPlayer ? Singleton<AudioGameIds>.Instance.ac_vo_player_takehit : Singleton<AudioGameIds>.Instance.ac_vo_enemy_takehit, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
				bodyHit.Load();
				bodyHit.Play(false, m_audioSourceTemplate);
			}

			if (!_source.AttackWasKillMove)
			{
				WeaponHandler.WeaponDesc weaponDesc = null;
				if ((_source != null) && (_source.GameObject != null))
				{
					WeaponHandler weaponHandler = _source.GameObject.GetComponent<WeaponHandler>();
					weaponDesc = weaponHandler != null ? weaponHandler.CurrentWeaponDesc : null;
				}

				if (weaponDesc != null)
				{
					IAudioHandle handle = CombatController.Instance.AudioController.GetHandle(weaponDesc.AudioType, CombatController.Instance.AudioController.GetArmorType(m_participant));
					if (handle != null)
					{
						handle.Load();
						handle.Play(false, m_audioSourceTemplate);
					}
				}
			}
		}

		/// <summary>
		/// Combines the attacker's weapon with this participant's own weapon as the parry type;
		/// e.g. an attacker with Blunt against a defender with Stab looks up Blunt's ParryStab
		/// entry. Nothing plays if either weapon is unknown.
		/// </summary>
		private void OnParry(CombatParticipant _source)
		{
			WeaponHandler.WeaponDesc weaponDesc = null;
			if ((_source != null) && (_source.GameObject != null))
			{
				WeaponHandler weaponHandler = _source.GameObject.GetComponent<WeaponHandler>();
				if (weaponHandler != null)
				{
					weaponDesc = weaponHandler.CurrentWeaponDesc;
				}
			}
			
			if (weaponDesc != null && m_weaponHandler != null)
			{
				IAudioHandle handle = CombatController.Instance.AudioController.GetHandle(weaponDesc.AudioType, m_weaponHandler.CurrentWeaponDesc.AudioType);
				if (handle != null)
				{
					handle.Load();
					handle.Play(false, m_audioSourceTemplate);
				}
			}
		}

		#region Weapon Swoosh Audio Table
		private static void InitWeaponSwooshAudio()
		{
			m_weaponSwooshTable.Add((int)EAudioWeaponType.Slash, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_whoosh);
			m_weaponSwooshTable.Add((int)EAudioWeaponType.Blunt, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_whoosh);
			m_weaponSwooshTable.Add((int)EAudioWeaponType.Stab, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_whoosh);
		}
		#endregion
	}
}
