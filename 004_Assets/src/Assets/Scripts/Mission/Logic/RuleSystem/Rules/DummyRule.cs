/*
 * Forwards a rule definition and its parameters to the passive player-character base class and
 * nothing else.
 */
using System;
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// Defines a rule which adds no stat modifiers.
    /// </summary>
    public class DummyRule:PassiveStatModifierRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// Unlike the sibling rules, this constructor calls no AddMultiplicativeBuff_float or
        /// super-buff method, so it links no stat.
        /// </summary>
        public DummyRule(IRuleDefinition _ruleDefinition, IList<Single> _parameters)
            : base(_ruleDefinition, _parameters)
        { }
    }
}
