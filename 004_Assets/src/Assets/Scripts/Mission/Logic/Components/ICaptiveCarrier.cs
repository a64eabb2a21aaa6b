/*
 * Contract for an entity that carries a Captive component, exposed as CaptiveComponent.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICaptiveCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		Captive CaptiveComponent { get; }
	}
}
