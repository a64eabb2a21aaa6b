/*
 * Collects the state machines an assassin character runs. The constructor builds each machine for
 * the entity, registers it through AddStateMachine and keeps the result in a typed property, which
 * the carrier interfaces expose. Every construction casts the entity to AssassinCharacter, so it
 * throws InvalidCastException for any other entity. The approaching-target and vitality machines
 * are abstract, and subclasses supply them.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class AssassinCharacterStateMachines : CharacterStateMachines, IPlayerApproachingTargetCarrier,
	                                                       ICharacterConditionCarrier, ICharacterDrawWeaponCarrier,
	                                                       ICharacterDrawMeleeWeaponCarrier, ICharacterVitalityCarrier,
	                                                       IPlayerMainCarrier, IPlayerProfileCarrier
	{
		public abstract AssassinApproachingTarget AssassinApproachingTarget { get; protected set; }

		protected AssassinCharacterStateMachines(IEntity _entity) : base(_entity)
		{
			// Character Condition
			CharacterCondition =
				AddStateMachine(new Logic.StateMachines.CharacterCondition((AssassinCharacter) _entity));

			// Main
			PlayerMain = AddStateMachine(new Logic.StateMachines.PlayerMain((AssassinCharacter) _entity));

			// Profile
			PlayerProfile = AddStateMachine(new Logic.StateMachines.PlayerProfile((AssassinCharacter) _entity));

			// Draw Weapon
			CharacterDrawWeapon = new CharacterDrawWeaponBase[1];
			// The draw-weapon array has one slot, holding a melee machine for EWeaponType.Sword.
			// CharacterDrawMeleeWeapon reads slot 0 back, so resizing or reordering the array
			// changes what that property returns.
			CharacterDrawWeapon[0] = AddStateMachine(new Logic.StateMachines.CharacterDrawWeaponMelee((AssassinCharacter) _entity,
			                                                                                    EWeaponType.Sword));

			// Disguise
			PlayerDisguise = AddStateMachine(new Logic.StateMachines.PlayerDisguise((AssassinCharacter) _entity));

			// StateZones
			PlayerStalkingZone =
				AddStateMachine(new Logic.StateMachines.PlayerStalkingZone((AssassinCharacter) _entity));
		}

		public Logic.StateMachines.PlayerMain PlayerMain { get; private set; }

		public Logic.StateMachines.PlayerProfile PlayerProfile { get; private set; }

		public CharacterDrawWeaponBase[] CharacterDrawWeapon { get; private set; }

		/// <summary>
		/// Casts slot 0 of CharacterDrawWeapon. It throws InvalidCastException if that slot holds a
		/// draw machine that is not a melee one.
		/// </summary>
		public CharacterDrawWeaponMelee CharacterDrawMeleeWeapon
		{
			get { return (CharacterDrawWeaponMelee) CharacterDrawWeapon[0]; }
		}

		public Logic.StateMachines.PlayerDisguise PlayerDisguise { get; private set; }

		public Logic.StateMachines.PlayerStalkingZone PlayerStalkingZone { get; private set; }

		public abstract IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; protected set; }

		public Logic.StateMachines.CharacterCondition CharacterCondition { get; private set; }
	}
}
