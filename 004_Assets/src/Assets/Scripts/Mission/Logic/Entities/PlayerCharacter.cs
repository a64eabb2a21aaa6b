/*
 * Player-controlled assassin character. Its base is given a factory that produces
 * PlayerCharacterStateMachines, and it then attaches an event handler, vision, combat participant
 * proxy and assassin interaction as components. The interaction is built with this character and
 * the SelectionManager singleton instance at construction time.
 */
using System;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Selection;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class PlayerCharacter : AssassinCharacter, IParticipantCarrier, IPlayerCharacterStateMachinesCarrier, IVisionCarrier,
                                    IPlayerEventHandlerCarrier, IPlayerMainCarrierEntity, IPlayerProfileCarrierEntity
    {
        public PlayerCharacter() : base(_entity => new PlayerCharacterStateMachines(_entity))
        {
            // The base was handed a generator that builds PlayerCharacterStateMachines, which is
            // the type this cast expects. The typed reference is kept so callers need no cast.
            PlayerCharacterStateMachines = (PlayerCharacterStateMachines)CharacterStateMachines;
            PlayerEventHandler = AddComponent<PlayerEventHandler>();
            Vision = AddComponent<Vision>();
            CombatParticipantProxy = AddComponent<CombatParticipantProxy>();
            AssassinInteraction = AddComponent(new AssassinInteraction(this, Singleton<SelectionManager>.Instance));
        }

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.PlayerCharacter; }
        }

        public PlayerCharacterStateMachines PlayerCharacterStateMachines { get; private set; }

        public PlayerEventHandler PlayerEventHandler { get; private set; }

        public override AssassinInteraction AssassinInteraction { get; protected set; }

        public CombatParticipantProxy CombatParticipantProxy { get; private set; }

        public Vision Vision { get; private set; }
    }
}
