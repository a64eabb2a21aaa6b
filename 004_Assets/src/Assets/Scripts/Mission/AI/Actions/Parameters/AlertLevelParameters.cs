/*
 * Carries one alert-level state, CharacterAlertLevel_Anonymous by default, and lists it in
 * ParameterDefinitions by reflection; GetProperty matches the name string, so renaming the
 * property alone yields a null entry.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class AlertLevelParameters : ParameterContainer
    {
        public AlertLevelParameters()
        {
            this.AlertLevel = EStateType.CharacterAlertLevel_Anonymous;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("AlertLevel")
            };
        }

        public EStateType AlertLevel { get; set; }
    }
}
