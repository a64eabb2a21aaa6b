/*
 * An InteractionCharacter whose base constructor gets two factories, one building
 * AwareInteractionCharacterStateMachines and one building AwareInteractionCharacterStats. The two
 * typed properties cast the inherited state machines and stats back to those types.
 */
using Assets.Scripts.Mission.Logic.Components;
using AcierProtocol;
using System;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class AwareInteractionCharacter :
        InteractionCharacter,
        IAwareInteractionCharacterStatsCarrier,
        IAwareInteractionCharacterStateMachinesCarrier
    {
        public AwareInteractionCharacter()
            : base(_entity => new AwareInteractionCharacterStateMachines(_entity),
                   _entity => new AwareInteractionCharacterStats(_entity))
        {
        }

        #region overrides

        #region Entity

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.AwareInteractionCharacter;
            }
        }

        #endregion

        #endregion

        public AwareInteractionCharacterStats AwareInteractionCharacterStats
        {
            get
            {
                // The cast assumes the inherited m_charStats holds the object from the stats
                // factory passed to the base constructor. Any other type would throw
                // InvalidCastException.
                return (AwareInteractionCharacterStats)m_charStats;
            }
        }
        public AwareInteractionCharacterStateMachines AwareInteractionCharacterStateMachines
        {
            get
            {
                return (AwareInteractionCharacterStateMachines)CharacterStateMachines;
            }
        }
    }
}
