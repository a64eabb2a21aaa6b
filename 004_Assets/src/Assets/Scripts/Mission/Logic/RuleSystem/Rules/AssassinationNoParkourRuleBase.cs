/*
 * Base for assassination rules whose target is reached without parkour. It adds one mandatory
 * walkable-range trigger on the payload target, and gates that trigger through TriggerPredicate.
 * The predicate depends on whether the player is already approaching for this skill's interaction
 * reason.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using Assets.Scripts.Animation;
	using Assets.Scripts.Engine;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
	using static Assets.Scripts.Mission.Logic.RuleSystem.Triggers.EntityInRange;
	using Assets.Scripts.Mission.Logic.StateMachines;
	using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.TargetState;
	using Assets.Scripts.Mission.Logic.Stats;
	using Assets.Scripts.Mission.Motion;

	// This rule base is used as a base for attack rules that cannot use parkour (too close, to high/low, ...)
	public abstract class AssassinationNoParkourRuleBase : AssassinationRuleBase
	{
		protected AssassinationNoParkourRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters, EStateType _playerMainTargetState)
			:
			base(_ruleDefinition, _parameters, _playerMainTargetState)
		{
			// The walkable-range check is attached together with TriggerPredicate, so whether it
			// applies can change while an approach is running.
			AddMandatoryTrigger(new EntityInWalkableRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload)
				{
					Predicate = TriggerPredicate
				});
		}

		/// <summary>
		/// Returns false only when the carrier is a PlayerCharacter that is approaching and whose
		/// approach reason matches this skill's InteractionReason. Any other carrier, including a
		/// non-player one, gets true.
		/// </summary>
		private bool TriggerPredicate(ITrigger _trigger, IRulesCarrier _rulesCarrier, IBuffedStatsCollectionHandle _stats)
		{
			PlayerCharacter player = _rulesCarrier as PlayerCharacter;
			if (player != null && player.GetIsApproaching() && player.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason == ApproachSkillDefinition.InteractionReason)
			{
				return false;
			}
			return true;
		}
	}
}
