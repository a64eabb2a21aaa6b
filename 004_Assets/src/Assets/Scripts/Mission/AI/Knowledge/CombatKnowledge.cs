/*
 * Answers combat questions for an NPC's behavior tree from three sources: the global combat
 * controller, the NPC's and player's stats, and the character's weapon-drawing state machines. A
 * ranged weapon counts as present only when the character's state machines implement the ranged
 * carrier interface, that carrier has a draw machine, and its chosen state is not Detached.
 */
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.AI.Knowledge
{
	public class CombatKnowledge : NpcBehaviorComponent
	{
		public CombatKnowledge(NpcTreeHolder _npcTreeHolder)
			: base(_npcTreeHolder)
		{}


		public bool CombatActive()
		{
			return CombatController.IsActive;
		}


		public bool InCombat()
		{
			return CharacterHelper.GetIsInCombat(NpcCharacter) == true;
		}


		public bool MeleeWeaponUnsheathedChoosen()
		{
			// Checks the chosen (requested) weapon state, whereas IsRangedInState compares the
			// current state type.
			ICharacterDrawMeleeWeaponCarrier meleeWeaponCarrier = NpcCharacter.StateMachines as ICharacterDrawMeleeWeaponCarrier;
			return meleeWeaponCarrier != null && meleeWeaponCarrier.CharacterDrawMeleeWeapon.ChosenWeaponState == EWeaponState.Unsheathed;
		}


		public bool HasRangedWeapon()
		{
			ICharacterDrawRangedWeaponCarrier rangedWeaponCarrier = NpcCharacter.StateMachines as ICharacterDrawRangedWeaponCarrier;
			return HasRangedWeapon(rangedWeaponCarrier);
		}


		public bool HasBow()
		{
			return HasRangedWeapon(EWeaponType.Bow);
		}


		public bool HasCrossbow()
		{
			return HasRangedWeapon(EWeaponType.Crossbow);
		}


		public bool IsRangedSheathed()
		{
			return IsRangedInState(EWeaponState.Sheathed);
		}

		public bool DidSeeBombExplosion()
		{
			return NpcCharacter.NpcStats.Get_bool(EStatType.Npc_DidSeeBombExplosion);
		}


		/// <summary>
		/// Compares free participant slots with the number of enemies the player currently has
		/// chasing. With a cap of 3 and 3 chasing, 3 - 3 = 0, so the result is false; with a cap of
		/// 4 and 2 chasing, the result is true.
		/// </summary>
		public bool ConflictCountBelowCap()
		{
			int cap = CombatController.Instance.AvailableParticipantSlots();
			int current = LogicMain.PlayerEntity.PlayerStats.Get_int(EStatType.Player_ChasingEnemies);
			return cap - current > 0;
		}


		private bool IsRangedInState(EWeaponState _weaponState)
		{
			ICharacterDrawRangedWeaponCarrier rangedWeaponCarrier = NpcCharacter.StateMachines as ICharacterDrawRangedWeaponCarrier;
			// Compares the machine's current state type with the state type mapped from
			// _weaponState, so it reflects the state actually reached rather than the one chosen.
			return rangedWeaponCarrier != null && rangedWeaponCarrier.CharacterDrawRangedWeapon != null
				&& rangedWeaponCarrier.CharacterDrawRangedWeapon.CurrentStateType == global::Assets.Scripts.Mission.Logic.Helpers.ToStateType(_weaponState);
		}


		private bool HasRangedWeapon(EWeaponType _weaponType)
		{
			ICharacterDrawRangedWeaponCarrier rangedWeaponCarrier = NpcCharacter.StateMachines as ICharacterDrawRangedWeaponCarrier;
			// The weapon type is read only after HasRangedWeapon has confirmed that the draw
			// machine exists.
			return HasRangedWeapon(rangedWeaponCarrier) && rangedWeaponCarrier.CharacterDrawRangedWeapon.WeaponType == _weaponType;
		}


		private static bool HasRangedWeapon(ICharacterDrawRangedWeaponCarrier _weaponCarrier)
		{
			return _weaponCarrier != null && _weaponCarrier.CharacterDrawRangedWeapon != null
				&& _weaponCarrier.CharacterDrawRangedWeapon.ChosenWeaponState != EWeaponState.Detached;
		}
	}
}
