/*
 * Tells the character-condition state machine of a buffs carrier that an external change happened.
 * Carriers without state machines, or whose state machines expose no character condition, are
 * skipped silently.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using Assets.Scripts.Mission.Logic.StateMachines;

    public static class BuffsCarrierExtensions
    {
        public static void TriggerCharacterConditionChange(this IBuffsCarrier _buffsCarrier)
        {
            IStateMachinesCarrier stateMachinesCarrier = _buffsCarrier as IStateMachinesCarrier;
            if (stateMachinesCarrier != null)
            {
                ICharacterConditionCarrier stateMachines = stateMachinesCarrier.StateMachines as ICharacterConditionCarrier;
                if (stateMachines != null)
                {
                    stateMachines.CharacterCondition.ExternalChange();
                }
            }
        }
    }
}
