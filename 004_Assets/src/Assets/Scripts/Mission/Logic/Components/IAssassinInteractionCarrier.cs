/*
 * Contract for a full game entity, with position, game object, highlight and update support, that
 * also carries an assassin interaction component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IAssassinInteractionCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		AssassinInteraction AssassinInteraction { get; }
	}
}
