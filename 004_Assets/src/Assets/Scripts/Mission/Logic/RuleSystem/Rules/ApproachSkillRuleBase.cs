/*
 * Abstract base for skill rules that make an AssassinCharacter approach a target taken from the
 * skill payload, configured by the skill's approach definition. The constructor adds mandatory
 * triggers only for the limits the definition actually sets: a minimum distance above zero, a
 * maximum distance other than float.MaxValue, and a minimum height above zero. It also adds a
 * negated parkour main-state check on the target, plus a non-mandatory main-state trigger on the
 * rule owner with the NoLock flag cleared. ApplyInternal re-evaluates fulfilment while ignoring
 * the min-range-approaching trigger, and appends the rule's effects only when that check passes.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using Assets.Scripts.Animation;
	using Assets.Scripts.Engine;
	using static Assets.Scripts.Mission.Definitions.SkillData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
	using static Assets.Scripts.Mission.Logic.RuleSystem.Triggers.EntityInRange;
	using Assets.Scripts.Mission.Logic.StateMachines;
	using Assets.Scripts.Mission.Logic.Stats;
	using Assets.Scripts.Mission.UI.LogicInterface;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using SharedBaseLib.Core;

	public abstract class ApproachSkillRuleBase : SkillRuleBase<AssassinCharacter>, IApproachSkillRule
	{
		protected ApproachSkillRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters)
			:
			base(_ruleDefinition, _parameters)
		{
			// Add target is too far trigger
			if (ApproachMinDistance > 0.0f)
			{
				// The range lambda ignores its entity, id and stats arguments and reads
				// ApproachMinDistance on every evaluation, so the trigger follows the current
				// definition value.
				AddMandatoryTrigger(new EntityInMinRangeApproachingSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, 0, true, (_entity, _id, _stats) => ApproachMinDistance));
			}

			// float.MaxValue means the definition sets no upper bound, so no max-range trigger is
			// added in that case.
			if (ApproachMaxDistance != float.MaxValue)
			{
				AddMandatoryTrigger(new EntityInMaxRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, 0, true, (_entity, _id, _stats) => ApproachMaxDistance));
			}

			// Add Trigger is above
			if (ApproachMinHeight > 0.0f)
			{
				AddMandatoryTrigger(new AboveTargetTrigger(this, SkillFrequency, SkillCategories, ETargetSource.Payload, ApproachMinHeight));
			}

			// Add Trigger is not parkour
			AddMandatoryTrigger(new CharacterMainStateTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, EStateType.CombatCharacterMain_Parcour) { Sign = ETriggerSign.Negative });

			// Add conditions which we don't want to trigger the skill, but also don't want to disable it permanently
			AddTrigger(new CharacterMainStateTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories & ~ETriggerCategoryFlags.NoLock, ETargetSource.RuleOwner));
		}

		#region Accessors

		/// <summary>
		/// Every approach accessor below reads through this cast on each call. The cast throws if
		/// SkillDefinition is not an IApproachSkillDefinition.
		/// </summary>
		public IApproachSkillDefinition ApproachSkillDefinition { get { return (IApproachSkillDefinition) SkillDefinition; } }
		public float ApproachMaxDistance { get { return ApproachSkillDefinition.MaxDistance; } }
		public float ApproachMinDistance { get { return ApproachSkillDefinition.MinDistance; } }
		public float ApproachMinHeight { get { return ApproachSkillDefinition.MinHeight; } }
		public float ApproachStartDistance { get { return ApproachSkillDefinition.StartDistance; } }

		#endregion

		#region Methods

		protected override void ApplyInternal(AssassinCharacter _entity, BBList<IEffect> _cumulatedEffects)
		{
			ESkillAvailabilityFlags availabilityFlags;
			// The availability flags are required by the out parameter but are not used. The null
			// second argument means no payload is passed to the check.
			if (IsFulfilledInternal(_entity, null, TriggerPredicate, out availabilityFlags))
			{
				// The effects are all added together or not at all, depending on the filtered
				// fulfilment check.
				_cumulatedEffects.AddRange(Effects);
			}
		}

		// Skip the EntityInMinRangeApproaching requirement when evaluating rules
		private bool TriggerPredicate(ITrigger _trigger, IRulesCarrier _rulesCarrier)
		{
			// Returning false for a trigger leaves it out of the check, so only the
			// EntityInMinRangeApproaching type is excluded.
			return (_trigger.Type != ETriggerType.EntityInMinRangeApproaching);
		}

		#endregion
	}
}
