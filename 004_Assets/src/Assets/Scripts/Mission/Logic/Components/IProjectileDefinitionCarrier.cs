/*
 * Narrows the definition carrier to one that exposes a ProjectileDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IProjectileDefinitionCarrier : IDefinitionCarrier
	{
		ProjectileDefinition ProjectileDefinition { get; }
	}
}
