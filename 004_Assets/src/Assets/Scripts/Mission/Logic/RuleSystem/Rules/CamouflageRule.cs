/*
 * Passive player rule whose constructor adds nothing of its own, so all of its behaviour comes
 * from PassiveStatModifierRuleBase and the definition and parameters passed in.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CamouflageRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public CamouflageRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
        }
    }
}
