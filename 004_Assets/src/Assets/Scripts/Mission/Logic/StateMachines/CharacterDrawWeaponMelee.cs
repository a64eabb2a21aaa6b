/*
 * Melee variant of the draw-weapon machine: fixes the category to Melee, takes the weapon type
 * from the caller and reports its own machine type.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines {
	public class CharacterDrawWeaponMelee : CharacterDrawWeaponBase {
		public CharacterDrawWeaponMelee( Entities.Character _entity,
										 EWeaponType _type ) : base( _entity,
																	 EWeaponCategory.Melee,
																	 _type ) {
		}

		// abstract overrides
		public override EStateMachineType Type {
			get { return EStateMachineType.CharacterDrawWeaponMelee; }
		}
	}
}
