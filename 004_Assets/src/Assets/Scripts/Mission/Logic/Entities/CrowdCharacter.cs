/*
 * An NPC character with crowd stats and crowd state machines. When attached to its game object, it
 * makes the child "SelectionCollider" interactable only if the character's patrol defines an
 * interaction reason. It also allows skipped logic updates only when no patrol victim component is
 * present.
 */
using Assets.Scripts.Mission.Logic.Components;
using AcierProtocol;
using System;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class CrowdCharacter :
        NpcCharacter,
        ICrowdCharacterStatsCarrier,
        ICrowdCharacterStateMachinesCarrier,
        ICharacterConditionCarrierEntity
    {
        /// <summary>
        /// Created in the constructor and returned both as CharacterStats and, after a cast, as
        /// CrowdCharacterStats.
        /// </summary>
        readonly CharacterStats m_charStats;

        public CrowdCharacter()
            : base(_entity => new CrowdCharacterStateMachines(_entity))
        {
            m_charStats = AddComponent<CrowdCharacterStats>();
        }

        #region overrides

        #region Entity

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.CrowdCharacter;
            }
        }

        #endregion

        #region ICharacterStatsCarrier

        public override CharacterStats CharacterStats
        {
            get
            {
                return m_charStats;
            }
        }

        #endregion

        #endregion

        public CrowdCharacterStats CrowdCharacterStats
        {
            get
            {
                return (CrowdCharacterStats)m_charStats;
            }
        }

        #region ICharacterConditionCarrier (delegation)
        public ICharacterConditionCarrier CharacterConditionCarrier
        {
            get
            {
                // The crowd state machines act as the condition carrier. Vision reads this path to
                // check the OnBench condition.
                return CrowdCharacterStateMachines;
            }
        }
        #endregion

        #region ICharacterStateMachinesCarrier
        public CrowdCharacterStateMachines CrowdCharacterStateMachines
        {
            get
            {
                return (CrowdCharacterStateMachines)CharacterStateMachines;
            }
        }
        #endregion

        public override void AttachGameObject(EntityWrapperComponent _wrapperComponent)
        {
            base.AttachGameObject(_wrapperComponent);

            GameObject sel = GameObject.FindChildByName("SelectionCollider");
            // The patrol id comes from the Npc_PatrolId stat, where InvalidId means the character
            // has no patrol.
            EntityId npcId = CharacterStats.Get_EntityId(EStatType.Npc_PatrolId);

            // Short-circuit evaluation ensures the patrol lookup happens only for a valid id.
            if(npcId != EntityId.InvalidId && npcId.GetEntity<Patrol>().PatrolDefinition.Definition.InteractionReason != EInteractionReason.Invalid)
            {
                // An interaction reason puts the selection collider on the interactors layer with
                // the "Interactable" tag. Otherwise it goes back to "Untagged" on layer 0, Unity's
                // Default layer.
                sel.tag = "Interactable";
                sel.layer = SharedBaseLib.System.Layers.InteractorsLayer;
            }
            else
            {
                sel.tag = "Untagged";
                sel.layer = 0;
            }
        }

        public override Boolean SkipLogicUpdateAllowed
        {
            get
            {
                // Skipping is allowed only when the base allows it and there is either no Patrol
                // or the Patrol has no VictimComponent.
                return base.SkipLogicUpdateAllowed && (Patrol == null || Patrol.VictimComponent == null);
            }
        }
    }
}
