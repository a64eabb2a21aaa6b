/*
 * Ranged variant of the draw-weapon machine: fixes the category to Ranged for handler lookup,
 * takes the weapon type from the caller and reports its own machine type.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines {
	public class CharacterDrawWeaponRanged : CharacterDrawWeaponBase {
		public CharacterDrawWeaponRanged( Entities.Character _entity,
										  EWeaponType _type ) : base( _entity,
																	  EWeaponCategory.Ranged,
																	  _type ) {
		}

		// abstract overrides
		public override EStateMachineType Type {
			get { return EStateMachineType.CharacterDrawWeaponRanged; }
		}
	}
}
