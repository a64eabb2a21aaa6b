/*
 * Carries a skill as an Enum<SkillTypes>, whose default is parsed from a name with ToEnum, and
 * lists the Skill property in ParameterDefinitions.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class SkillParameters : ParameterContainer
    {
        public SkillParameters()
        {
            // The default depends on this string matching a SkillTypes name.
            this.Skill = EnumExtensions.ToEnum<SkillTypes>("Sweet_Music_01");
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("Skill"),
            };
        }

        public Enum<SkillTypes> Skill { get; set; }
    }
}
