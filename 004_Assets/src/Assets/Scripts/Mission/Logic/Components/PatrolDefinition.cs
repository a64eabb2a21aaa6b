/*
 * Typed view of the shared EntityDefinition slot for patrols. Reads cast it to IPatrolDefinition,
 * which throws if another definition type was stored.
 */
using static Assets.Scripts.Mission.Definitions.PatrolData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class PatrolDefinition : Definition
	{
		public PatrolDefinition(IEntity _entity) : base(_entity)
		{
		}

		public IPatrolDefinition Definition
		{
			get { return (IPatrolDefinition) EntityDefinition; }
			set { EntityDefinition = value; }
		}
	}
}
