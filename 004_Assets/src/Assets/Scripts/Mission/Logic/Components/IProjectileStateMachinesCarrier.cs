/*
 * Contract for a projectile entity that exposes its ProjectileStateMachines next to the generic
 * set.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IProjectileStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		ProjectileStateMachines ProjectileStateMachines { get; }
	}
}
