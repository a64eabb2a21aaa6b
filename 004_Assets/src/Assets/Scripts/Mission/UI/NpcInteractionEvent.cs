/*
 * UI message about an NPC offer. SubType says whether the offer was opened, accepted or rejected,
 * and NpcId names the NPC entity.
 */
using SolraDor.Messenger;

using Assets.Scripts.Mission.Logic;


namespace Assets.Scripts.Mission.UI
{
    public class NpcInteractionEvent : LogicUiEvent
    {
        public enum ESubType
        {
            /// <summary>
            /// Invalid is the default value, 0.
            /// </summary>
            Invalid,
            OfferOpen,
            OfferAccepted,
            OfferRejected,
        }

        public NpcInteractionEvent(ESubType _subType, EntityId _npcId)
        {
            SubType = _subType;
            NpcId = _npcId;
        }

        public ESubType SubType { get; private set; }
        public EntityId NpcId { get; private set; }
    }

}
