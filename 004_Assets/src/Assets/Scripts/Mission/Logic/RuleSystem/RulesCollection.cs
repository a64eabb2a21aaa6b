/*
 * Builds an index of rule instances from rule definitions and their parameters, stored both by
 * rule type and by trigger frequency and category. Each rule is created by reflection through its
 * definition's InstanceType. A rule is listed under a category only when every mandatory trigger
 * includes that category. When it is, each trigger that also includes the category adds the rule
 * to the list for that trigger's frequency. Lists are created lazily, so unused cells stay null,
 * and the lists are trimmed once all rules are placed.
 */
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class RulesCollection
    {
        public class RuleParamPair
        {
            public IRuleDefinition RuleDefinition;
            public IList<float> Parameters;
        }

        /// <summary>
        /// Indexed [frequency, category]. A cell stays null until a rule is first added to it.
        /// </summary>
        private readonly SharedBaseLib.Core.BBList<IRule>[,] m_Rules = new SharedBaseLib.Core.BBList<IRule>[(int)ETriggerFrequency.Count, (int)ETriggerCategoryFlags.Count];
        /// <summary>
        /// One slot per rule type. A later definition of the same type overwrites this slot, but
        /// the earlier instance stays in any m_Rules lists it already joined.
        /// </summary>
        private readonly IRule[] m_RulesPerType = new IRule[Enum<RuleTypes>.Count];

        public RulesCollection(BBList<RuleParamPair> _rules)
        {
            for (int i = 0; i < _rules.Count; ++i)
            {
                // The profiling calls are nested, and each Stop closes the most recent Start. The
                // Stops here, after the Activator call and the two at the end of the loop, pair
                // with these Starts and with "Preparing Lists".
                SolraDor.Debug.Profiling.Start("Creating Rule");
                SolraDor.Debug.Profiling.Start("Activator");
                // InstanceType must have a public constructor taking (IRuleDefinition,
                // IList<float>), as TripwireBombRule does. Otherwise Activator throws.
                IRule rule = (IRule) System.Activator.CreateInstance(_rules[i].RuleDefinition.InstanceType, _rules[i].RuleDefinition, _rules[i].Parameters);
                SolraDor.Debug.Profiling.Stop();

                m_RulesPerType[(int)_rules[i].RuleDefinition.Type] = rule;

                SolraDor.Debug.Profiling.Start("Preparing Lists");
                for (int j = 0; j < (int)ETriggerCategoryFlags.Count; ++j)
                {
                    // A rule with no mandatory triggers passes this check for every category.
                    bool bAllMatch = true;
                    for (int t = 0; t < rule.MandatoryTriggers.Count; ++t)
                    {
                        ITrigger mandatoryTrigger = rule.MandatoryTriggers[t];
                        if (!RulesHelper.Contains(mandatoryTrigger.Categories, (ETriggerCategoryFlags)j))
                        {
                            bAllMatch = false;
                            break;
                        }
                    }

                    if (!bAllMatch)
                    {
                        continue;
                    }

                    // Example: if all mandatory triggers include category 2 and a trigger with
                    // frequency F includes 2, the rule goes into m_Rules[F, 2].
                    for (int t = 0; t < rule.Triggers.Count; ++t)
                    {
                        ITrigger trigger = rule.Triggers[t];

                        if (RulesHelper.Contains(trigger.Categories, (ETriggerCategoryFlags)j))
                        {
                            var list = GetOrAddList(trigger.Frequency, (ETriggerCategoryFlags)j);
                            // Prevents duplicates when several triggers of the same rule share a
                            // frequency and category.
                            if (!list.Contains(rule))
                            {
                                list.Add(rule);
                            }
                        }
                    }
                }
                SolraDor.Debug.Profiling.Stop();
                SolraDor.Debug.Profiling.Stop();
            }

            SolraDor.Debug.Profiling.Start("Trimming");
            for (int i = 0; i < m_RulesPerType.Length; ++i)
            {
                IRule rule = m_RulesPerType[i];
                if (rule == null)
                {
                    continue;
                }

                for (int j = 0; j < (int)ETriggerCategoryFlags.Count; ++j)
                {
                    for (int t = 0; t < rule.Triggers.Count; ++t)
                    {
                        ITrigger trigger = rule.Triggers[t];

                        if (RulesHelper.Contains(trigger.Categories, (ETriggerCategoryFlags)j))
                        {
                            var list = GetList(trigger.Frequency, (ETriggerCategoryFlags)j);
                            // The null check covers cells that were never created, for example
                            // where the mandatory triggers rejected the category.
                            if (list != null)
                            {
                                list.TrimExcess();
                            }
                        }
                    }
                }
            }
            SolraDor.Debug.Profiling.Stop();
        }

        public int GetCount(ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
        {
            var list = GetList(_frequency, _categoryFlags);
            // An unused cell counts as 0, so callers can loop over GetCount before calling
            // GetRule.
            return list == null ? 0 : list.Count;
        }

        public IRule GetRule(ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, int _idx)
        {
            // There is no null check, so calling this on a cell with no rules throws. Bound the
            // index with GetCount first.
            return GetList(_frequency, _categoryFlags)[_idx];
        }

        public IRule GetRule(Enum<RuleTypes> _type)
        {
            // Returns null when no rule of that type was created.
            return m_RulesPerType[(int)_type];
        }

        private SharedBaseLib.Core.BBList<IRule> GetOrAddList(ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
        {
            SolraDor.Debug.Profiling.Start("RulesCollection::GetOrAddList");
            SharedBaseLib.Core.BBList<IRule> list = GetList(_frequency, _categoryFlags);
            if (list == null)
            {
                // Stores the new list in the array so later calls for the same cell reuse it.
                m_Rules[(int)_frequency, (int)_categoryFlags] = list = new SharedBaseLib.Core.BBList<IRule>();
            }

            SolraDor.Debug.Profiling.Stop();
            return list;
        }

        private SharedBaseLib.Core.BBList<IRule> GetList(ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
        {
            return m_Rules[(int)_frequency, (int)_categoryFlags];
        }
    }
}
