/*
 * Abstract base for player combat skill rules that adds nothing but requiring each subclass to
 * supply its SkillParams.
 */
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Combat;
using static Assets.Scripts.Mission.Logic.Combat.SkillActBehaviour;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public abstract class CombatSkillRuleBase : SkillRuleBase<PlayerCharacter>, ICombatAnimationControllingRule
    {
        protected CombatSkillRuleBase(IRuleDefinition _definition, IList<float> _parameters)
            : base(_definition, _parameters)
        {
        }

        #region ICombatAnimationControllingRule
        /// <summary>
        /// Subclasses expose the combat act parameters here.
        /// </summary>
        public abstract IParams SkillParams { get; }
        #endregion
    }
}
