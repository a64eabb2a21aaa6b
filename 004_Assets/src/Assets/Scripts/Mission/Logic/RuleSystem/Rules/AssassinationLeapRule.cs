/*
 * Leap assassination rule. It reuses the no-parkour assassination base with
 * PlayerMain_AssassinationLeap as the target state. It adds only a crowd hotspot effect on the
 * rule owner, with the same parameters as the air assassination.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using Assets.Scripts.Animation;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.StateMachines;

	public class AssassinationLeapRule : AssassinationNoParkourRuleBase
	{
		public AssassinationLeapRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
			: base(_ruleDefinition, _parameters, EStateType.PlayerMain_AssassinationLeap)
		{
			// Add crowd hotspot effect
			AddEffect(new AddCrowdHotspotSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, 0.0f, 20.0f, 15.0f, true, 0.0f, 0.0f, ReactionType.Invalid));
		}
	}
}
