/*
 * A Blackjack-based rule that adds nothing of its own; its constructor only forwards the
 * definition and parameters to BlackjackRuleBase.
 */
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{

    public class LossyDreamsApproachingRule : BlackjackRuleBase
    {
        public LossyDreamsApproachingRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
        }
    }

}
