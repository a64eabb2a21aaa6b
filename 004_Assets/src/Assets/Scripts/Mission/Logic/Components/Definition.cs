/*
 * Base for definition components. It holds the entity's definition data in an untyped
 * EntityDefinition slot, which subclasses cast to their own interface, and it reports the entity's
 * type. Its priority is fixed to the Definition entry and sealed, so no subclass can change it.
 */
using static Assets.Scripts.Mission.Definitions.EntityData;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class Definition : Component
	{
		protected Definition(IEntity _entity) : base(_entity)
		{
		}

		public EType EntityType
		{
			get { return Entity.Type; }
		}

		public sealed override int Priority
		{
			get { return (int)LogicConstants.ComponentPriorities.Definition; }
		}

		public IEntityDefinition EntityDefinition { get; set; }
	}
}
