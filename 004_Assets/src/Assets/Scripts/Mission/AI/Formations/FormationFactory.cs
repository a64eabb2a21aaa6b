/*
 * Builds a formation from a patrol definition by choosing the class from its formation type, then
 * initialises it and applies the definition's slot count, which recalculates positions again when
 * that count differs from the default.
 */
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Definitions.PatrolData;

namespace Assets.Scripts.Mission.AI.Formations {
	public class FormationFactory {
		public static IFormation CreateFormation(EntityId _parentId, IPatrolDefinition _definition, bool _fixedLeaderSlot) {
			IFormation formation = null;
			EFormationType formationType = _definition.FormationType;
			switch (formationType) {
				case EFormationType.Circle:
					formation = new FormationCircle();
					break;
			}
			formation.Init(_parentId, _definition.MaxExtend, _definition.MaxRandomDeviation, _fixedLeaderSlot);
			formation.MaxCount = _definition.MaxCount;
			return formation;
		}
	}
}
