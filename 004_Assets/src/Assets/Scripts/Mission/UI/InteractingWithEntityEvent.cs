/*
 * UI message naming the entity being interacted with by its EntityId.
 */
using SolraDor.Messenger;

using Assets.Scripts.Mission.Logic;


namespace Assets.Scripts.Mission.UI
{
    public class InteractingWithEntityEvent : LogicUiEvent
    {
        public InteractingWithEntityEvent(EntityId _entityId)
        {
            EntityId = _entityId;
        }

        public EntityId EntityId { get; private set; }
    }
}
