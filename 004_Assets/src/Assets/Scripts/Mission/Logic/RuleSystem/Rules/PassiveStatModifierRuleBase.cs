using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	/// <summary>
	/// Base-class for passive talents or milestones that modify some of the stats.
	/// </summary>
	public abstract class PassiveStatModifierRuleBase<T> : RuleBase<T>
		where T : Entities.Character, IRulesCarrier, ISkillsCarrier
	{
		/// <summary>
		/// Every passive stat rule gets exactly these two mandatory triggers. What they apply comes
		/// from the effects that the Add helpers below register.
		/// </summary>
		protected PassiveStatModifierRuleBase(Definitions.RuleData.IRuleDefinition _ruleDefinition, IList<float> _parameters)
			: base(_ruleDefinition, _parameters)
		{
			// The skill is looked up once, from this rule's own definition, when the rule is
			// constructed. Changing that skill's frequency or categories changes when both
			// mandatory triggers fire.
			var skillDefinition = Singleton<Definitions.SkillData>.Instance.GetDefinition(Definition.SkillType);

			var frequency = skillDefinition.Frequency;
			// NoBirth is added to whatever categories the skill definition already has. Both
			// triggers below receive these same categories and the skill's frequency.
			var categories = skillDefinition.Categories.Include(ETriggerCategoryFlags.NoBirth);

			// This rule sets a permanent modifier upon learning the skill so it never has to check or recalculate something,
			// but we keep a birth trigger to ensure it will still be handled if for some reason the entity loads an existing rule.
			AddMandatoryTrigger(new Triggers.BirthTrigger<T>(this, frequency, categories));

			// If the entity somehow will get more than one rank of this skill, we need to adjust the values.
			AddMandatoryTrigger(new Triggers.SkillRankTrigger<T, ISkillPayload>(this, frequency, categories, ETargetSource.RuleOwner));
		}

        /// <summary>
        /// Holds only the generator from the most recent AddBuff or AddSuperBuff call. A rule that
        /// adds several buffs sees just the last one here. The earlier ones stay added as effects
        /// but can be reached only through the references the helpers returned.
        /// </summary>
        public Stats.CustomBuffGeneratorBase BuffGenerator { get; private set; }

        /// <summary>
        /// Adds one BuffEffect on the rule owner and returns the same generator instance, so
        /// callers can keep configuring it after it was added. Each call hands a new effect to
        /// AddEffect, even when the generator is one already passed before.
        /// </summary>
        protected TGenerator AddBuff<TGenerator>(TGenerator _buffGenerator)
            where TGenerator : Stats.CustomBuffGeneratorBase
        {
            AddEffect(new Effects.BuffEffect<T>(this, _buffGenerator, ETargetSource.RuleOwner));
            // Set after AddEffect, so the property changes only once the effect has been handed
            // over.
            BuffGenerator = _buffGenerator;
            return _buffGenerator;
        }

        /// <summary>
        /// Adds one SuperBuffEffect on the rule owner, tied to the given rule definition id. Every
        /// other AddSuperBuff overload ends here, and -1 is the id they pass when no rule or a
        /// valid skill type is named.
        /// </summary>
        protected TGenerator AddSuperBuff<TGenerator>(TGenerator _buffGenerator, int _ruleDefinitionId)
            where TGenerator : Stats.CustomBuffGeneratorBase
        {
            AddEffect(new Effects.SuperBuffEffect<T>(this, ETargetSource.RuleOwner, _buffGenerator, _ruleDefinitionId));
            BuffGenerator = _buffGenerator;
            return _buffGenerator;
        }

        /// <summary>
        /// The rule type is turned into its definition id first, because the effect is built from
        /// the id only.
        /// </summary>
        protected TGenerator AddSuperBuff<TGenerator>(TGenerator _buffGenerator, Enum<RuleTypes> _ruleType)
            where TGenerator : Stats.CustomBuffGeneratorBase
        {
            AddEffect(new Effects.SuperBuffEffect<T>(this, ETargetSource.RuleOwner, _buffGenerator, Helpers.GetDefinition(_ruleType).Id));
            BuffGenerator = _buffGenerator;
            return _buffGenerator;
        }

        /// <summary>
        /// Adds one super buff per rank of the given skill, all sharing the same generator
        /// instance, so a later change to that generator shows up in every rank's effect. Any rank
        /// of the skill may be passed, because the loop starts from that skill's BaseSkillType
        /// rather than from the given type.
        /// </summary>
        protected TGenerator AddSuperBuff<TGenerator>(TGenerator _buffGenerator, Enum<SkillTypes> _skillType)
            where TGenerator : Stats.CustomBuffGeneratorBase
        {
            // An invalid skill type falls back to a single super buff with id -1. The overloads
            // that take no skill type rely on this by passing Enum<SkillTypes>.Invalid.
            if (!_skillType.IsValid)
                AddSuperBuff(_buffGenerator, -1);
            else
            {
                var baseSkillType = Helpers.GetDefinition(_skillType).BaseSkillType;
                var maxRank = Helpers.GetDefinition(_skillType).MaxRank;

                // Ranks run from 0 through MaxRank inclusive, so MaxRank + 1 super buffs are
                // added. MaxRank 2 gives three effects, and MaxRank 0 still gives one.
                for (var skillRank = 0; skillRank <= maxRank; ++skillRank)
                {
                    // Rank skill types must be consecutive enum values after the base type. With a
                    // base of 40 and MaxRank 2 this visits 40, 41 and 42. A gap or reordering in
                    // SkillTypes would resolve to another skill's definition, or to one that does
                    // not exist.
                    var curSkillType = (Enum<SkillTypes>)((int)baseSkillType + skillRank);

                    AddSuperBuff(_buffGenerator, Helpers.GetDefinition(curSkillType).RuleDefinition.Id);
                }
            }
            return _buffGenerator;
        }

		protected TGenerator AddSuperBuff<TGenerator>(TGenerator _buffGenerator)
			where TGenerator : Stats.CustomBuffGeneratorBase
		{
			return AddSuperBuff(_buffGenerator, -1);
		}
		
        /* OverwritingBuffs */

        protected Stats.CustomBuffGenerator<int> AddOverwritingSuperBuff_int(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            // The stat type is passed both as the target and as the stat the value is taken from.
            // Like every other helper in this class, this helper sets a ValueProcessor.
            // Super buff generators pass false as the last constructor argument, and the per-rule
            // buffs further down pass true. Keep that split when adding a helper.
            var buffGenerator = new Stats.OverwritingBuffGenerator_int(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        /// <summary>
        /// Without a skill type this adds a single super buff with rule id -1 instead of one per
        /// rank. The same holds for every parameterless-skill overload below.
        /// </summary>
        protected Stats.CustomBuffGenerator<int> AddOverwritingSuperBuff_int(Stats.StatTypes.EStatType _statType)
        {
            return AddOverwritingSuperBuff_int(_statType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddOverwritingSuperBuff_float(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            // The processor reads Parameters each time it runs rather than capturing the list's
            // contents now, so it uses the rule's parameters as they are when the buff value is
            // computed.
            var buffGenerator = new Stats.OverwritingBuffGenerator_float(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<float> AddOverwritingSuperBuff_float(Stats.StatTypes.EStatType _statType)
        {
            return AddOverwritingSuperBuff_float(_statType, Enum<SkillTypes>.Invalid);
        }

        /* AdditiveBuffs */

        protected Stats.CustomBuffGenerator<int> AddAdditiveSuperBuff_int(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            // Each generator is paired with the value processor of its own number type: _int
            // generators use the _int processor and _float generators the _float one. Keep that
            // pairing when adding a helper.
            var buffGenerator = new Stats.AdditiveNumberBuffGenerator_int(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<int> AddAdditiveSuperBuff_int(Stats.StatTypes.EStatType _statType)
        {
            return AddAdditiveSuperBuff_int(_statType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddAdditiveSuperBuff_float(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.AdditiveNumberBuffGenerator_float(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<float> AddAdditiveSuperBuff_float(Stats.StatTypes.EStatType _statType)
        {
            return AddAdditiveSuperBuff_float(_statType, Enum<SkillTypes>.Invalid);
        }

        /* MultiplicativeBuffs */

        protected Stats.CustomBuffGenerator<int> AddMultiplicativeSuperBuff_int(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MultiplicativeNumberBuffGenerator_int(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<int> AddMultiplicativeSuperBuff_int(Stats.StatTypes.EStatType _statType)
        {
            return AddMultiplicativeSuperBuff_int(_statType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddMultiplicativeSuperBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _sourceStatType, Enum<SkillTypes> _skillType)
        {
            // Here target and source may differ: the buff changes _targetStatType using the value
            // taken from _sourceStatType. The single-stat overloads use one stat for both.
            var buffGenerator = new Stats.MultiplicativeNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _sourceStatType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        /// <summary>
        /// The source stat stays separate from the target here as well, but only one super buff
        /// with id -1 is added.
        /// </summary>
        protected Stats.CustomBuffGenerator<float> AddMultiplicativeSuperBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _sourceStatType)
        {
            return AddMultiplicativeSuperBuff_float(_targetStatType, _sourceStatType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddMultiplicativeSuperBuff_float(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MultiplicativeNumberBuffGenerator_float(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<float> AddMultiplicativeSuperBuff_float(Stats.StatTypes.EStatType _statType)
        {
            return AddMultiplicativeSuperBuff_float(_statType, Enum<SkillTypes>.Invalid);
        }

        /* MaximumBuffs */

        protected Stats.CustomBuffGenerator<int> AddMaximumSuperBuff_int(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MaximumNumberBuffGenerator_int(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<int> AddMaximumSuperBuff_int(Stats.StatTypes.EStatType _statType)
        {
            return AddMaximumSuperBuff_int(_statType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddMaximumSuperBuff_float(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MaximumNumberBuffGenerator_float(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<float> AddMaximumSuperBuff_float(Stats.StatTypes.EStatType _statType)
        {
            return AddMaximumSuperBuff_float(_statType, Enum<SkillTypes>.Invalid);
        }

        /* MinimumBuffs */

        protected Stats.CustomBuffGenerator<int> AddMinimumSuperBuff_int(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MinimumNumberBuffGenerator_int(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<int> AddMinimumSuperBuff_int(Stats.StatTypes.EStatType _statType)
        {
            return AddMinimumSuperBuff_int(_statType, Enum<SkillTypes>.Invalid);
        }

        protected Stats.CustomBuffGenerator<float> AddMinimumSuperBuff_float(Stats.StatTypes.EStatType _statType, Enum<SkillTypes> _skillType)
        {
            var buffGenerator = new Stats.MinimumNumberBuffGenerator_float(_statType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _statType, false)
            {
				// Super buffs are applied from a previous skill rank, so we have this infinite buff until the missionserver recalculates our stats with the next higher rank.
                DurationType = EBuffDurationType.Infinite,
                ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
            };
            var ret = buffGenerator;
            AddSuperBuff(buffGenerator, _skillType);

            return ret;
        }

        protected Stats.CustomBuffGenerator<float> AddMinimumSuperBuff_float(Stats.StatTypes.EStatType _statType)
        {
            return AddMinimumSuperBuff_float(_statType, Enum<SkillTypes>.Invalid);
        }

        /* OverwritingBuffs */

		protected Stats.CustomBuffGenerator<int> AddOverwritingBuff_int(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			// Per-rule buffs keep the changed stat and the value stat apart: _targetStatType is
			// modified, and _ruleStatType supplies the value. They go through AddBuff, so they
			// carry no rule definition id and are added once, not once per rank.
			return AddBuff(new Stats.OverwritingBuffGenerator_int(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddOverwritingBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.OverwritingBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/* AdditiveBuffs */

		protected Stats.CustomBuffGenerator<int> AddAdditiveBuff_int(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
		    return AddBuff(new Stats.AdditiveNumberBuffGenerator_int(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddAdditiveBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.AdditiveNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/// <summary>
		/// This overload names a buff type instead of a target stat. The value still comes from
		/// _ruleStatType, and the rest matches the stat-typed overload above.
		/// </summary>
		protected Stats.CustomBuffGenerator<float> AddAdditiveBuff_float(EBuffType _buffType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.AdditiveNumberBuffGenerator_float(_buffType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/* MultiplicativeBuffs */

		protected Stats.CustomBuffGenerator<int> AddMultiplicativeBuff_int(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultiplicativeNumberBuffGenerator_int(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<int> AddMultiplicativeBuff_int(EBuffType _buffType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultiplicativeNumberBuffGenerator_int(_buffType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMultiplicativeBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultiplicativeNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMultiplicativeBuff_float(EBuffType _buffType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultiplicativeNumberBuffGenerator_float(_buffType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/* InverseMultiplicativeBuffs */

		protected Stats.CustomBuffGenerator<float> AddInverseMultiplicativeBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.InverseMultiplicativeNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddInverseMultiplicativeBuff_float(EBuffType _buffType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.InverseMultiplicativeNumberBuffGenerator_float(_buffType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMultInverseMultiplicativeBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultInverseMultiplicativeNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMultInverseMultiplicativeBuff_float(EBuffType _buffType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MultInverseMultiplicativeNumberBuffGenerator_float(_buffType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/* MaximumBuffs */

		protected Stats.CustomBuffGenerator<int> AddMaximumBuff_int(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MaximumNumberBuffGenerator_int(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMaximumBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MaximumNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}

		/* MinimumBuffs */

		protected Stats.CustomBuffGenerator<int> AddMinimumBuff_int(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MinimumNumberBuffGenerator_int(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_int(_creator, _stats, _value, Parameters)
			});
		}

		protected Stats.CustomBuffGenerator<float> AddMinimumBuff_float(Stats.StatTypes.EStatType _targetStatType, Stats.StatTypes.EStatType _ruleStatType)
		{
			return AddBuff(new Stats.MinimumNumberBuffGenerator_float(_targetStatType, StatValueCollection, Stats.StatTypes.EStatType.Invalid, Stats.StatTypes.EStatType.Invalid, _ruleStatType, true)
			{
				DurationType = EBuffDurationType.Infinite, // Although we apply this buff only upon skill learn, we can't easily remove it when the rule is updated. But the rule will remove it once it got deleted.
				ValueProcessor = (_creator, _stats, _value) => PassiveStatModifierRuleTools.LinearSkillParameterValueProcessor_float(_creator, _stats, _value, Parameters)
			});
		}
	}
}
