/*
 * Builds a StringMapper for a rule's localized text by matching each parameter name in that text
 * to a stat type of the rule definition.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using Mission.Helpers;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class RuleDataExtensions
    {
        public static StringMapper GetStringMapperForRules(this IRuleDefinition _def, StringId _ruleKey, int _hirelingLevel = 0)
        {
            StringMapper stringMapper = new StringMapper();
            var inStringList = LocalizationManager.Instance.GetParametersInString(_ruleKey);
            string unitSuffix = "_unit";
            for (int i = 0; i < inStringList.Count; i++)
            {
                string text = inStringList[i];
                // A parameter ending in "_unit" asks for the stat's unit name; the suffix is cut
                // at its last occurrence, so "Foo_unit" is parsed as the stat "Foo".
                bool isUnitParameter = text.EndsWith(unitSuffix);
                if (isUnitParameter)
                {
                    text = text.Substring(0, text.LastIndexOf(unitSuffix));
                }
                EStatType type;
                if (EnumHelpers.TryParse(text, out type))
                {
                    // The mapper key is the original parameter name, suffix included; names that
                    // don't parse as a stat, and stats the definition lacks, get no entry.
                    string param = inStringList[i];
                    var iStatValue = _def.GetReadonlyStatValueBase(type) as IStatValue;
                    if (iStatValue != null)
                    {
                        if (isUnitParameter)
                        {
                            stringMapper.Add(param, LocalizationManager.Instance.Get(
                                Singleton<UIDataMapper>.Instance.UnitDescriptions[(int)(iStatValue.Unit)].NameShortId));
                        }
                        else
                        {
                            // Plain stat parameters map to a UIRule built from the stat value, the
                            // definition and the hireling level.
                            stringMapper.Add(param, new UIRule(iStatValue, _def, _hirelingLevel));
                        }
                    }
                }
            }
            return stringMapper;
        }
    }
}
