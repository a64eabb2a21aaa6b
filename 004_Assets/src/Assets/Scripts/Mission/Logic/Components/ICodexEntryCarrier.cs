/*
 * Contract for a full game entity, with position, game object and update support, that carries a
 * CodexEntry component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICodexEntryCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		CodexEntry CodexEntry { get; }
	}
}
