/*
 * Contract for an entity that carries a GameObjectProxy component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IGameObjectProxyCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		GameObjectProxy GameObjectProxy { get; }
	}
}
