/*
 * Typed view of the shared EntityDefinition slot for static objects. Reads cast it to
 * IStaticObjectDefinition, which throws if another definition type was stored there.
 */
using static Assets.Scripts.Mission.Definitions.StaticObjectData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class StaticObjectDefinition : Definition
	{
		public StaticObjectDefinition(IEntity _entity) : base(_entity)
		{
		}

		public IStaticObjectDefinition Definition
		{
			get { return (IStaticObjectDefinition) EntityDefinition; }
			set { EntityDefinition = value; }
		}
	}
}
