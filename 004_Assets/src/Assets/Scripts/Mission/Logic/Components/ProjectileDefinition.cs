/*
 * Typed view of the shared EntityDefinition slot for projectiles. Reads cast it to
 * IProjectileDefinition, which throws if another definition type was stored there.
 */
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class ProjectileDefinition : Definition
	{
		public ProjectileDefinition(IEntity _entity) : base(_entity)
		{
		}

		public IProjectileDefinition Definition
		{
			get { return (IProjectileDefinition) EntityDefinition; }
			set { EntityDefinition = value; }
		}
	}
}
