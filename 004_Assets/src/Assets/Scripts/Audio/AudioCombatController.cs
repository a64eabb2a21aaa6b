/*
 * Maps combat weapon and armor categories to impact sound ids and keeps the matching sounds
 * preloaded while opposing participants are in combat. OnParticipantEnter and OnParticipantExit
 * run Load or Unload against each listed participant on the other side (IsPlayer differs). Each
 * such pairing changes the reference counts of up to four PreloadHandler entries, and a handler
 * loads its sound on the first reference and unloads it on the last. A per-participant
 * WeaponChangedCallbackHandler repeats this when a weapon is swapped. The weapon-by-hit-type table
 * is static and shared by every instance, and GetHandle reads it to hand out playable handles.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Combat;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Audio
{
	public class AudioCombatController
	{
		/// <summary>
		/// Second key of the sound table: armor entries are chosen for body hits, parry entries
		/// from the defending weapon.
		/// </summary>
		public enum EAudioWeaponHitType
		{
			ArmorLight,			// light|leather|chain in old tools
			ArmorHeavy,			// heavy|plate in old tools
			ParrySlash,			// slash weapon
			ParryBlunt,			// blunt weapon
			ParryStab			// stab weapon
		}

		/// <summary>
		/// Owns one load handle for a single (weapon type, hit type) pair and counts how many
		/// opposing pairings need it; RefCount starts at 0.
		/// </summary>
		private class PreloadHandler
		{
			private IAudioLoadHandle m_handle = null;

			public EAudioWeaponType WeaponType = EAudioWeaponType.Slash;
			public EAudioWeaponHitType WeaponHitType = EAudioWeaponHitType.ArmorLight;


			public int RefCount
			{
				get;
				private set;
			}

			public PreloadHandler(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType, IAudioLoadHandle _handle)
			{
				RefCount = 0;
				WeaponType = _weaponType;
				WeaponHitType = _weaponHitType;
				m_handle = _handle;
			}

			/// <summary>
			/// Loads only on the 0 to 1 transition, so repeated pairings share one load.
			/// </summary>
			public void IncreaseRefCount()
			{
				if (RefCount == 0)
				{
					m_handle.Load();
				}
				RefCount++;
			}

			public void DecreaseRefCount()
			{
				// Clamped so the count never goes below zero; the handle is unloaded whenever the
				// count ends at zero.
				RefCount = Mathf.Max(RefCount - 1, 0);
				if (RefCount == 0)
				{
					m_handle.Unload();
				}
			}

			/// <summary>
			/// Unloads regardless of the current count, for when the controller drops all preloads
			/// at once.
			/// </summary>
			public void Release()
			{
				RefCount = 0;
				m_handle.Unload();
			}
		}

		/// <summary>
		/// Follows one participant's weapon changes while it is in combat and moves its preload
		/// references from the old weapon to the new one.
		/// </summary>
		private class WeaponChangedCallbackHandler
		{
			public CombatParticipant Participant
			{
				get;
				private set;
			}

			private AudioCombatController m_audioCtrl;
			private WeaponHandler m_weaponHandler = null;


			public WeaponChangedCallbackHandler(AudioCombatController _audioCtrl, CombatParticipant _participant)
			{
				m_audioCtrl = _audioCtrl;
				Participant = _participant;

				// Without a WeaponHandler component no subscription is made, and Release then has
				// nothing to undo.
				m_weaponHandler = Participant.GameObject.GetComponent<WeaponHandler>();
				if (m_weaponHandler != null)
				{
					m_weaponHandler.OnCurrentWeaponChanged += OnWeaponChanged;
				}
			}

			public void Release()
			{
				if (m_weaponHandler != null)
				{
					m_weaponHandler.OnCurrentWeaponChanged -= OnWeaponChanged;
				}
			}

			/// <summary>
			/// Loads for the new weapon before unloading the old one, so sounds needed by both
			/// never reach a count of zero in between. Example: Slash to Blunt against an enemy
			/// holding Stab: (Stab, this participant's armor hit) rises in Load and falls in
			/// Unload, so it stays loaded throughout. Armor is read once and used for both calls,
			/// since only the weapon changed.
			/// </summary>
			private void OnWeaponChanged(WeaponHandler.WeaponDesc _old)
			{
				HumanoidDef.EArmorType armorType = m_audioCtrl.GetArmorType(Participant);

				m_audioCtrl.Load(m_audioCtrl.GetWeaponType(Participant), armorType, Participant);
				m_audioCtrl.Unload(_old.AudioType, armorType, Participant);
			}
		}

		/// <summary>
		/// Outer key is the EAudioWeaponType as int, inner key the EAudioWeaponHitType as int;
		/// static, so the first constructed controller fills it and later ones reuse it.
		/// </summary>
		private static Dictionary<int, Dictionary<int, GameID>> m_weaponHitTable = null;

		private readonly List<WeaponChangedCallbackHandler> m_weaponChangedHandlers = new List<WeaponChangedCallbackHandler>();
		/// <summary>
		/// At most one entry per (weapon, hit type) pair that has a valid sound id; searched
		/// linearly by GetPreload.
		/// </summary>
		private readonly List<PreloadHandler> m_preloadHandlers = new List<PreloadHandler>();
		/// <summary>
		/// Participants currently in combat; Load and Unload pair a participant against each of
		/// these.
		/// </summary>
		private readonly List<CombatParticipant> m_participants = new List<CombatParticipant>();


		public AudioCombatController()
		{
			if (m_weaponHitTable == null)
			{
				m_weaponHitTable = new BBDictionary<int, Dictionary<int, GameID>>();
				InitWeaponHitAudio();
			}
		}

		/// <summary>
		/// Load runs before the participant is added to m_participants, so it pairs the newcomer
		/// only with those already present.
		/// </summary>
		public void OnParticipantEnter(CombatParticipant _participant)
		{
			// listen to weapon changes
			m_weaponChangedHandlers.Add(new WeaponChangedCallbackHandler(this, _participant));

			// preload audios
			Load(GetWeaponType(_participant), GetArmorType(_participant), _participant);

			// add to list as well when we start new mission
			m_participants.Add(_participant);
		}

		/// <summary>
		/// Only the first handler found for the participant is released and removed. Unload runs
		/// while the participant is still listed, but it is skipped there because it shares its own
		/// IsPlayer value.
		/// </summary>
		public void OnParticipantExit(CombatParticipant _participant)
		{
			// release callback handler
			for (int i = 0; i < m_weaponChangedHandlers.Count; i++)
			{
				WeaponChangedCallbackHandler handler = m_weaponChangedHandlers[i];
				if (handler.Participant == _participant)
				{
					handler.Release();
					m_weaponChangedHandlers.RemoveAt(i);
					break;
				}
			}

			// unload audios
			Unload(GetWeaponType(_participant), GetArmorType(_participant), _participant);

			// remove from list but before the preloaded handles are removed when changing levels in same mission instance
			m_participants.Remove(_participant);
		}

		/// <summary>
		/// Falls back to LightLeather when the database has no humanoid definition, which
		/// WeaponHitTypeFromArmor maps to ArmorLight.
		/// </summary>
		public HumanoidDef.EArmorType GetArmorType(CombatParticipant _participant)
		{
			HumanoidDef humanoid = Main.SafeGameDb.GetItem<HumanoidDef>(_participant.Character.CharacterDefinition.Definition.HumanoidGameID);

			return humanoid == null ? HumanoidDef.EArmorType.LightLeather : humanoid.ArmorType;
		}

		/// <summary>
		/// The second argument is the defending weapon; it becomes the parry hit type for that
		/// weapon, e.g. Blunt gives ParryBlunt.
		/// </summary>
		public IAudioHandle GetHandle(EAudioWeaponType _weaponType, EAudioWeaponType _weaponParryType)
		{
			return GetHandle(_weaponType, WeaponHitTypeFromWeapon(_weaponParryType));
		}

		public IAudioHandle GetHandle(EAudioWeaponType _weaponType, HumanoidDef.EArmorType _armorType)
		{
			return GetHandle(_weaponType, WeaponHitTypeFromArmor(_armorType));
		}

		/// <summary>
		/// Unloads and drops every preload regardless of its count. m_participants and the weapon
		/// callbacks are kept, and later Load calls recreate handlers on demand through GetPreload.
		/// </summary>
		public void Release()
		{
			foreach (PreloadHandler handler in m_preloadHandlers)
			{
				handler.Release();
			}

			m_preloadHandlers.Clear();
		}


		/// <summary>
		/// For each participant on the other side, references four sounds: this weapon against the
		/// other's weapon and armor, and the other's weapon against this weapon and armor. Example:
		/// a player with Slash in Plate against an enemy with Blunt in Chainmail raises (Slash,
		/// ParryBlunt), (Slash, ArmorLight), (Blunt, ParrySlash) and (Blunt, ArmorHeavy). Pairs
		/// without a table entry are skipped.
		/// </summary>
		private void Load(EAudioWeaponType _participantWeaponType, HumanoidDef.EArmorType _participantArmorType, CombatParticipant _participant)
		{
			// WARNING: optimize at any cost!
			SolraDor.Debug.Profiling.Start("AudioCombatController::Load()");

			EAudioWeaponHitType participantWeaponHitType = WeaponHitTypeFromWeapon(_participantWeaponType);
			EAudioWeaponHitType participantArmorHitType = WeaponHitTypeFromArmor(_participantArmorType);

			for (int i = 0; i < m_participants.Count; i++)
			{
				CombatParticipant participant = m_participants[i];
				if (_participant.IsPlayer != participant.IsPlayer)
				{
					EAudioWeaponType weaponType = GetWeaponType(participant);
					HumanoidDef.EArmorType armorType = GetArmorType(participant);

					EAudioWeaponHitType weaponHitType = WeaponHitTypeFromWeapon(weaponType);
					EAudioWeaponHitType armorHitType = WeaponHitTypeFromArmor(armorType);

					IncreasePreloadRef(_participantWeaponType, weaponHitType);
					IncreasePreloadRef(_participantWeaponType, armorHitType);
					IncreasePreloadRef(weaponType, participantWeaponHitType);
					IncreasePreloadRef(weaponType, participantArmorHitType);
				}
			}

			SolraDor.Debug.Profiling.Stop();
		}

		/// <summary>
		/// Mirror of Load with the same four pairs per opponent, so callers must pass the weapon
		/// and armor that were loaded for the counts to balance.
		/// </summary>
		private void Unload(EAudioWeaponType _participantWeaponType, HumanoidDef.EArmorType _participantArmorType, CombatParticipant _participant)
		{
			// WARNING: optimize at any cost!
			SolraDor.Debug.Profiling.Start("AudioCombatController::Unload()");

			EAudioWeaponHitType participantWeaponHitType = WeaponHitTypeFromWeapon(_participantWeaponType);
			EAudioWeaponHitType participantArmorHitType = WeaponHitTypeFromArmor(_participantArmorType);

			for (int i = 0; i < m_participants.Count; i++)
			{
				CombatParticipant participant = m_participants[i];
				if (_participant.IsPlayer != participant.IsPlayer)
				{
					EAudioWeaponType weaponType = GetWeaponType(participant);
					HumanoidDef.EArmorType armorType = GetArmorType(participant);

					EAudioWeaponHitType weaponHitType = WeaponHitTypeFromWeapon(weaponType);
					EAudioWeaponHitType armorHitType = WeaponHitTypeFromArmor(armorType);

					DecreasePreloadRef(_participantWeaponType, weaponHitType);
					DecreasePreloadRef(_participantWeaponType, armorHitType);
					DecreasePreloadRef(weaponType, participantWeaponHitType);
					DecreasePreloadRef(weaponType, participantArmorHitType);
				}
			}

			SolraDor.Debug.Profiling.Stop();
		}

		/// <summary>
		/// GetPreload returns null for pairs with no sound id, such as Range with a parry type;
		/// those are ignored.
		/// </summary>
		private void IncreasePreloadRef(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType)
		{
			PreloadHandler preload = GetPreload(_weaponType, _weaponHitType);
			if (preload != null)
			{
				preload.IncreaseRefCount();
			}
		}

		private void DecreasePreloadRef(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType)
		{
			PreloadHandler preload = GetPreload(_weaponType, _weaponHitType);
			if (preload != null)
			{
				preload.DecreaseRefCount();
			}
		}

		/// <summary>
		/// On a miss, a new handler is created and stored only if the table holds a valid id, so
		/// each pair gets at most one handler.
		/// </summary>
		private PreloadHandler GetPreload(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType)
		{
			// search preload handler
			foreach (PreloadHandler preload in m_preloadHandlers)
			{
				if (preload.WeaponType == _weaponType && preload.WeaponHitType == _weaponHitType)
				{
					return preload;
				}
			}

			// if it's not preloaded, is it valid to get a handle
			GameID audioId = GetAudioControllerId(_weaponType, _weaponHitType);
			if (GameID.IsValid(audioId))
			{
				// create a new preload
				PreloadHandler newPreload = new PreloadHandler(_weaponType, _weaponHitType, AudioManager.Instance.CreateLoadHandle(audioId));
				m_preloadHandlers.Add(newPreload);

				return newPreload;
			}
			else
			{
				return null;
			}
		}

		private EAudioWeaponHitType WeaponHitTypeFromWeapon(EAudioWeaponType _weaponType)
		{
			EAudioWeaponHitType result = EAudioWeaponHitType.ParrySlash;

			switch (_weaponType)
			{
				case EAudioWeaponType.Slash:
					result = EAudioWeaponHitType.ParrySlash;
					break;
				case EAudioWeaponType.Stab:
					result = EAudioWeaponHitType.ParryStab;
					break;
				case EAudioWeaponType.Blunt:
					result = EAudioWeaponHitType.ParryBlunt;
					break;
				// Any weapon type other than Stab or Blunt, including Range, is treated as a slash
				// for parry sounds.
				default:
					result = EAudioWeaponHitType.ParrySlash;
					break;
			}

			return result;
		}

		/// <summary>
		/// Only Plate maps to ArmorHeavy; the listed lighter armors and any unlisted value map to
		/// ArmorLight.
		/// </summary>
		private EAudioWeaponHitType WeaponHitTypeFromArmor(HumanoidDef.EArmorType _armorType)
		{
			EAudioWeaponHitType result;

			switch (_armorType)
			{
				case HumanoidDef.EArmorType.LightLeather:
				case HumanoidDef.EArmorType.Leather:
				case HumanoidDef.EArmorType.BoiledLeather:
				case HumanoidDef.EArmorType.StuddedLeather:
				case HumanoidDef.EArmorType.Scalemail:
				case HumanoidDef.EArmorType.Brigandine:
				case HumanoidDef.EArmorType.Chainmail:
					result = EAudioWeaponHitType.ArmorLight;
					break;
				case HumanoidDef.EArmorType.Plate:
					result = EAudioWeaponHitType.ArmorHeavy;
					break;
				default:
					result = EAudioWeaponHitType.ArmorLight;
					break;
			}

			return result;
		}

		/// <summary>
		/// Falls back to Slash when the participant, its GameObject, its WeaponHandler or the
		/// current weapon description is missing.
		/// </summary>
		private EAudioWeaponType GetWeaponType(CombatParticipant _participant)
		{
			WeaponHandler.WeaponDesc weaponDesc = null;
			if ((_participant != null) && (_participant.GameObject != null))
			{
				WeaponHandler weaponHandler = _participant.GameObject.GetComponent<WeaponHandler>();
				if (weaponHandler != null)
				{
					weaponDesc = weaponHandler.CurrentWeaponDesc;
				}
			}

			if (weaponDesc != null)
			{
				return weaponDesc.AudioType;
			}

			return EAudioWeaponType.Slash;
		}

		/// <summary>
		/// Creates a fresh handle per call with LoadNext and UnloadCurrent, and callers load and
		/// play it themselves. Returns null when the pair has no entry, e.g. Range with any parry
		/// type.
		/// </summary>
		private IAudioHandle GetHandle(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType)
		{
			if (m_weaponHitTable.ContainsKey((int)_weaponType))
			{
				Dictionary<int, GameID> weaponIds = m_weaponHitTable[(int)_weaponType];
				if (weaponIds.ContainsKey((int)_weaponHitType))
				{
					GameID audioId = weaponIds[(int)_weaponHitType];

					return AudioManager.Instance.CreateHandle(audioId, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
				}
			}

			return null;
		}

		/// <summary>
		/// Same two-level lookup as GetHandle, but returns the id, or GameID.Invalid when absent;
		/// GetPreload uses it to decide whether a preload can be created.
		/// </summary>
		private GameID GetAudioControllerId(EAudioWeaponType _weaponType, EAudioWeaponHitType _weaponHitType)
		{
			if (m_weaponHitTable.ContainsKey((int)_weaponType))
			{
				Dictionary<int, GameID> defenses = m_weaponHitTable[(int)_weaponType];
				if (defenses.ContainsKey((int)_weaponHitType))
				{
					return defenses[(int)_weaponHitType];
				}
			}

			return GameID.Invalid;
		}

		#region Weapon Hit Audio Table
		/// <summary>
		/// Slash, Stab and Blunt each get all five hit types; Range gets only the two armor
		/// entries, so parry lookups for Range find nothing.
		/// </summary>
		private static void InitWeaponHitAudio()
		{
			// weapon table: slash
			Dictionary<int, GameID> slash = new BBDictionary<int, GameID>();
			slash.Add((int)EAudioWeaponHitType.ArmorLight, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_slash_impact_body);
			slash.Add((int)EAudioWeaponHitType.ArmorHeavy, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_slash_impact_armour);
			slash.Add((int)EAudioWeaponHitType.ParrySlash, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_slash_impact_sword);
			slash.Add((int)EAudioWeaponHitType.ParryBlunt, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_slash_impact_blunt);
			slash.Add((int)EAudioWeaponHitType.ParryStab, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_sword_slash_impact_knife);
			m_weaponHitTable.Add((int)EAudioWeaponType.Slash, slash);

			// weapon table: stab
			Dictionary<int, GameID> stab = new BBDictionary<int, GameID>();
			stab.Add((int)EAudioWeaponHitType.ArmorLight, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_slash_impact_body);
			stab.Add((int)EAudioWeaponHitType.ArmorHeavy, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_slash_impact_armour);
			stab.Add((int)EAudioWeaponHitType.ParrySlash, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_slash_impact_sword);
			stab.Add((int)EAudioWeaponHitType.ParryBlunt, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_slash_impact_blunt);
			stab.Add((int)EAudioWeaponHitType.ParryStab, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_knife_slash_impact_knife);
			m_weaponHitTable.Add((int)EAudioWeaponType.Stab, stab);

			// weapon table: blunt
			Dictionary<int, GameID> blunt = new BBDictionary<int, GameID>();
			blunt.Add((int)EAudioWeaponHitType.ArmorLight, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_impact_body);
			blunt.Add((int)EAudioWeaponHitType.ArmorHeavy, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_impact_armour);
			blunt.Add((int)EAudioWeaponHitType.ParrySlash, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_impact_sword);
			blunt.Add((int)EAudioWeaponHitType.ParryBlunt, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_impact_blunt);
			blunt.Add((int)EAudioWeaponHitType.ParryStab, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_blunt_impact_knife);
			m_weaponHitTable.Add((int)EAudioWeaponType.Blunt, blunt);

			// weapon table: range (only arrow -> this has no wield sound)
			Dictionary<int, GameID> range = new BBDictionary<int, GameID>();
			range.Add((int)EAudioWeaponHitType.ArmorLight, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_arrow_impact_body);
			range.Add((int)EAudioWeaponHitType.ArmorHeavy, Singleton<AudioGameIds>.Instance.ac_sfx_wpn_arrow_impact_armour);
			m_weaponHitTable.Add((int)EAudioWeaponType.Range, range);
		}
		#endregion
	}
}
