/*
 * Handles input while the player is interacting with an NPC. A tap or drag that the base
 * interpreter does not consume rejects the offer of the entity the player is interacting with, and
 * counts as handled. The default action icon and the trigger only pass through to the base class.
 */
using UnityEngine;

using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;

using SolraDor.Messenger;
using SolraDor.Utils;
using Assets.Scripts.Mission.Logic;

namespace SolraDor.Acier
{
    public class NpcInteractionInterpreter : IconInterpreter
    {
        public override bool OnTap(TapEvent _event)
        {
            bool result = base.OnTap(_event);

            if (!result)
            {
                // Runs only when the base class did not handle the tap, so OnTap always returns
                // true.
                result = EvaluateGetOutOfNPCInteractionTap();
            }

            return result;
        }

        public override IconMaterial GetDefaultActionIcon()
        {
            IconMaterial result = base.GetDefaultActionIcon();

            if (result != IconMaterial.Invalid)
            {
                return result;
            }

            return IconMaterial.Invalid;
        }

        public override bool OnTriggerDefaultAction()
        {
            if (base.OnTriggerDefaultAction())
            {
                return true;
            }

            return false;
        }

        public override bool OnDrag(DragEvent _event)
        {
            if (base.OnDrag(_event))
            {
                return true;
            }

            return EvaluateGetOutOfNPCInteractionTap();
        }

        private bool EvaluateGetOutOfNPCInteractionTap()
        {
            // The entity ID comes from the payload of the player's NPC-interaction state.
            EntityId entityId = PlayerHelper.PlayerMain.GetPayload<Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_NpcInteraction).EntityId;

            Singleton<UiMain>.Instance.LogicInterface.CharacterInteraction_RejectOffer(entityId);

            return true;
        }
    }
}
