/*
 * Classifies stat types as rules, using a half-open enum range, and checks whether the UI holds a
 * description for a rule.
 */
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class StatTypeExtensions
    {
        public static EStatType RulesStart()
        {
            return EStatType.Rule_SkillDuration;
        }

        public static EStatType RulesEnd()
        {
            return EStatType.__End_Immutable_Rule;
        }

        public static bool IsRule(this EStatType _value)
        {
            // Rule_SkillDuration counts as a rule; __End_Immutable_Rule and anything after it do
            // not.
            return _value >= RulesStart() && _value < RulesEnd();
        }

        public static bool IsUiRelevantRuleStat(this EStatType _statType)
        {
            RuleDescription _description;
            bool _exists = Singleton<UIDataMapper>.Instance.RuleDescriptions.TryGetValue((int)_statType, out _description);
            // Only an existing, non-null description counts.
            return _exists && _description != null;
        }
	}
}
