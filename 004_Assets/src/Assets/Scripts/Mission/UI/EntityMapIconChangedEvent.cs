/*
 * UI message saying that an entity's map icon changed, carrying the entity and its new
 * EMapIconType.
 */
using Assets.Scripts.Mission.Logic;
using AcierProtocol;

namespace Assets.Scripts.Mission.UI
{
  public class EntityMapIconChangedEvent : LogicUiEvent
  {
    public EntityMapIconChangedEvent(IEntity _entity, EMapIconType _mapIconType)
    {
      MapIconType = _mapIconType;
      Entity = _entity;
    }

    public EMapIconType MapIconType { get; private set; }
    public IEntity Entity { get; private set; }
  }
}
