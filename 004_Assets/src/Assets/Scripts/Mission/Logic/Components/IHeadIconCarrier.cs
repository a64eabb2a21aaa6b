/*
 * Contract for an entity that carries a HeadIcon component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IHeadIconCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		HeadIcon HeadIcon { get; }
	}
}
