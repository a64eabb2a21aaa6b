/*
 * Holds one queued-action type for combat AI, defaulting to Attack. It registers its Value
 * property, found by name through reflection, as the only entry in ParameterDefinitions.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.Logic.Combat.AI.Parameters
{
    class ActionQueuedTypeParameters : ParameterContainer
    {
        public const CombatParticipant.EActionQueuedType DefaultBehaviorType = CombatParticipant.EActionQueuedType.Attack;


        public ActionQueuedTypeParameters()
        {
            Value = CombatParticipant.EActionQueuedType.Attack;

            ParameterDefinitions = new PropertyInfo[] { GetType().GetProperty("Value") };
        }

        public CombatParticipant.EActionQueuedType Value { get; set; }
    }
}
