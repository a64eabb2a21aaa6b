using System;
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// Defines a rule which updates the actual incognito of the player according to an incognito factor.
    /// </summary>
    public class IncognitoFactorRule:PassiveStatModifierRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// The definition and parameters go to the base unchanged; the buff is registered during
        /// construction.
        /// </summary>
        public IncognitoFactorRule(IRuleDefinition _ruleDefinition, IList<Single> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // The player's actual incognito stat is multiplied by the incognito factor stat. The
            // plain multiplicative buff is used here, not the super-buff variant the stun rule
            // adds.
            AddMultiplicativeBuff_float(EStatType.Player_ActualIncognito, EStatType.Rule_IncognitoFactor);
        }
    }
}
