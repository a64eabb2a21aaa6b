using System;
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// Defines a rule which updates the stun duration according to a duration factor and the stun duration rule.
    /// </summary>
    public class StunDurationFactorRule:PassiveStatModifierRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// The definition and parameters go to the base unchanged, and the one buff is registered
        /// during construction, before the rule is handed back.
        /// </summary>
        public StunDurationFactorRule(IRuleDefinition _ruleDefinition, IList<Single> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // The stun duration stat is scaled by the value of the duration factor stat. This uses
            // the super-buff variant, unlike the plain multiplicative buff the incognito rule
            // adds.
            AddMultiplicativeSuperBuff_float(EStatType.Rule_StunDuration, EStatType.Rule_DurationFactor);
        }
    }
}
