/*
 * Carries the melee attack type, Invalid until set; ActionGetKilled passes it to the get-hit
 * animation task.
 */
using System.Reflection;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class MeleeParameters : ParameterContainer
    {
        public MeleeParameters()
        {
            this.AttackMeleeType = AttackMeleeType.Invalid;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("AttackMeleeType"),
            };
        }

        public AttackMeleeType AttackMeleeType { get; set; }
    }
}
