/*
 * Carries an interaction reason, AssassinationLeap unless set, and publishes the InteractionReason
 * property in ParameterDefinitions via reflection.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class InteractionReasonParameters : ParameterContainer
    {
        public InteractionReasonParameters()
        {
            this.InteractionReason = EInteractionReason.AssassinationLeap;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("InteractionReason")
            };
        }

        public EInteractionReason InteractionReason { get; set; }
    }
}
