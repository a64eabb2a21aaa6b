/*
 * Gives skill rules a shared set of gating triggers and ties each rule to its owner's skill data.
 * The constructor adds mandatory triggers for skill category, skill rank and a living owner. For
 * dynamic or slot-activated skills it also adds maximum-triggered and blocking-skill checks, and
 * it always adds a skill-fired effect. The two-argument constructor then appends a default
 * skill-fired trigger. Skill definition, categories and frequency are looked up from the
 * definition's skill type on each access. Before any trigger or effect is prepared, the owner's
 * payload for this skill is assigned to skill triggers and skill effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	public abstract class SkillRuleBase<T> : RuleBase<T>, ISkillRule where T : IRulesCarrier, ISkillsCarrier
	{
		/// <summary>
		/// Fetches the payload stored under this rule's SkillType in the carrier's skills, typed as
		/// TPayload.
		/// </summary>
		public TPayload GetSkillPayload<TPayload>(ISkillsCarrier _entity) where TPayload : class, ISkillPayload
		{
			return _entity.Skills.GetPayload<TPayload>(SkillType);
		}

		/// <summary>
		/// _skillFiredTrigger may be null, and then no skill-fired trigger is added here. The
		/// two-argument constructor relies on this and adds its own trigger after all the others.
		/// </summary>
		protected SkillRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters, SkillFiredTrigger<T> _skillFiredTrigger)
			: base(_ruleDefinition, _parameters)
		{
			if (_skillFiredTrigger != null)
			{
				AddMandatoryTrigger(_skillFiredTrigger);
			}

			AddMandatoryTrigger(new CategorySkillTrigger<T>(this, SkillFrequency, SkillCategories));
			AddMandatoryTrigger(new SkillRankTrigger<T, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner));
			AddMandatoryTrigger(new TargetPredicateSkillTrigger<T, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, RuleOwnerAlive)
			{
				ActivityCondition = true
			});

			// This is a bitwise test that passes if either flag is set, for example Slots alone or
			// Dynamic alone.
			if ((SkillDefinition.ActivationType & (ESkillActivationType.Dynamic | ESkillActivationType.Slots)) != 0)
			{
				// The trigger is kept in a field so
				// ActivateMaximumTriggeredSkillsCheckDuringActivity can change it later.
				m_MaximumTriggeredSkillsTrigger = AddMandatoryTrigger<MaximumTriggeredSkillsTrigger<T, ISkillPayload>, T>(new MaximumTriggeredSkillsTrigger<T, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, 0, ESkillActivationType.Slots));
				AddMandatoryTrigger(new BlockingSkillActiveTrigger<T, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner)
				{
					Sign = ETriggerSign.Negative,
					DelayedCheck = true
				});
			}

			AddEffect(new SkillFiredSkillEffect(this, SkillType));
		}

		protected SkillRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters)
			: this(_ruleDefinition, _parameters, null)
		{
			AddMandatoryTrigger(new SkillFiredTrigger<T>(this, SkillType));
		}

		public Utilities.Enum<SkillTypes> SkillType { get { return Definition.SkillType; } }

		/// <summary>
		/// The definition is resolved through the SkillData singleton on every access and nothing
		/// is cached, so SkillCategories and SkillFrequency repeat the lookup too.
		/// </summary>
		public ISkillDefinition SkillDefinition {  get { return Singleton<Definitions.SkillData>.Instance.GetDefinition(SkillType); } }

		public ETriggerCategoryFlags SkillCategories { get { return SkillDefinition.Categories; } }

		public ETriggerFrequency SkillFrequency { get { return SkillDefinition.Frequency; } }

		public void ActivateCategoryCheckDuringActivity(Engine.Predicate<ITrigger, IRulesCarrier, IBuffedStatsCollectionHandle> _predicate = null)
		{
			// Exactly one CategorySkillTrigger must exist, namely the one added by the
			// constructor. A second call finds two, fails Verify and returns without adding
			// anything.
			if (!Engine.Helpers.Verify(MandatoryTriggers.Count(t => t is CategorySkillTrigger<T>) == 1))
				return;
			// Adds a second category trigger built from SkillCategories with None included and
			// marked ActivityCondition. A non-null _predicate replaces that trigger's predicate.
			var predicate = AddMandatoryTrigger(new CategorySkillTrigger<T>(this, SkillFrequency, RulesHelper.Include(SkillCategories, ETriggerCategoryFlags.None))
			{
				ActivityCondition = true
			});

			if (_predicate != null)
			{
				predicate.Predicate = _predicate;
			}
		}

		/// <summary>
		/// m_MaximumTriggeredSkillsTrigger is assigned only when the activation type includes
		/// Dynamic or Slots, so this applies to those skills.
		/// </summary>
		public void ActivateMaximumTriggeredSkillsCheckDuringActivity()
		{
			m_MaximumTriggeredSkillsTrigger.ActivityCondition = true;
		}

		/// <summary>
		/// Assigns the owner's current payload for this skill to any skill trigger before base
		/// preparation. Other triggers pass through unchanged.
		/// </summary>
		protected override void PrepareTrigger(T _entity, ITrigger _trigger)
		{
			var skillTrigger = _trigger as ISkillTrigger;

			if (skillTrigger != null)
			{
				skillTrigger.Payload = GetSkillPayload<ISkillPayload>(_entity);
			}

			base.PrepareTrigger(_entity, _trigger);
		}

		/// <summary>
		/// Does the same payload assignment as PrepareTrigger, but for skill effects.
		/// </summary>
		protected override void PrepareEffect(T _entity, IEffect _effect)
		{
			var skillEffect = _effect as ISkillEffect;

			if (skillEffect != null)
			{
				skillEffect.Payload = GetSkillPayload<ISkillPayload>(_entity);
			}

			base.PrepareEffect(_entity, _effect);
		}
		/// <summary>
		/// Ignores _entity and _stats and checks only _targetId, which the constructor's trigger
		/// takes from the rule owner. Returns false if the id does not resolve to a Character or
		/// that character is dead.
		/// </summary>
		protected bool RuleOwnerAlive(T _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetId)
		{
			Character character = _targetId.TryGetEntity<Character>();
			return character != null && !character.GetIsDead();
		}
		
		private readonly MaximumTriggeredSkillsTrigger<T, ISkillPayload> m_MaximumTriggeredSkillsTrigger;
	}
}
