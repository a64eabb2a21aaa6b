/*
 * Value processors for float and int stat values. Each adds the rule's first parameter, scaled by
 * the Rule_ParameterFactor stat, to the incoming boxed value and returns the result boxed again.
 */
using SharedBaseLib.System.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Database;
using SolraDor;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public static class PassiveStatModifierRuleTools
    {
        public static object LinearSkillParameterValueProcessor_float(
            IEntity _creator,
            IBuffedStatsCollectionHandle _stats,
            object _value,
            IList<float> _parameters)
        {
            float wStatModifierFactor = _stats.Get_float(EStatType.Rule_ParameterFactor);
            // FirstOrDefault(a => true) gives the first parameter, or 0 for an empty list, in
            // which case the value comes back unchanged. Example: a value of 10, a factor of 0.5
            // and a parameter of 4 give 12. _value must be a boxed float, or the unboxing cast
            // throws.
            return (float)_value + wStatModifierFactor * _parameters.FirstOrDefault(a => true);
        }

        public static object LinearSkillParameterValueProcessor_int(
            IEntity _creator,
            IBuffedStatsCollectionHandle _stats,
            object _value,
            IList<float> _parameters)
        {
            float wStatModifierFactor = _stats.Get_float(EStatType.Rule_ParameterFactor);
            // The sum is computed as a float and then truncated toward zero by the int cast.
            // Example: a value of 10, a factor of 0.5 and a parameter of 3 give 11.5, which is
            // returned as 11. _value must be a boxed int.
            return (int)((int)_value + wStatModifierFactor * _parameters.FirstOrDefault(a => true));
        }
    }
}
