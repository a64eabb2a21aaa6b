/*
 * UI message carrying an entity id and a flag, Registered, that is either true or false for that
 * entity.
 */
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.UI
{
  public class EntityRegisteredEvent : LogicUiEvent
  {
      public EntityRegisteredEvent(EntityId _entityId, bool _registered)
      {
        EntityId = _entityId;
        Registered = _registered;
      }

      public EntityId EntityId { get; private set; }
      public bool Registered { get; private set; }
  }
}
