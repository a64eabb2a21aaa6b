/*
 * Carries a state type, Invalid until set; ActionSetCharacterAwareness schedules this state on the
 * awareness machine.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class StateMachineParameters : ParameterContainer
    {
        public StateMachineParameters()
        {
            this.State = EStateType.Invalid;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("State")
            };
        }

        public EStateType State { get; set; }
    }
}
