/*
 * Contract for a full game entity, with position, game object, highlight and update support, that
 * also exposes its CharacterAppearance component.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICharacterAppearanceCarrier : IDefinitionCarrier, IEntityStatsCarrier, IGameObjectProxyCarrier, IHighlightCarrier, ISpacialEntityCarrier, IUnityComponentCacheCarrier, IEntity, IUpdateableEntity, IPositionProvider, IPositionEntity, IGameObjectEntity, IGameEntity
	{
		CharacterAppearance CharacterAppearance { get; }
	}
}
