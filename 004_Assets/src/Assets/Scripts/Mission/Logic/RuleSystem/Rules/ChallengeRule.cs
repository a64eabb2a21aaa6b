/*
 * Passive player rule that adds a multiplicative float buff on Character_Conflict_ActualPrecision
 * from Rule_PrecisionFactor. The buff is gated by a predicate that counts combat participants.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class ChallengeRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public ChallengeRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            CustomBuffGenerator<float> generator = AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualPrecision, EStatType.Rule_PrecisionFactor);
            // The predicate is attached to the generator returned by the helper, so the buff's
            // activity is decided per check rather than once at construction.
            generator.IsActivePredicate = ChallengeIsActivePredicate;
        }
        
        private bool ChallengeIsActivePredicate (IEntity entity, IBuff buff)
        {
            // The comparison is strict: three participants leave the buff inactive, and four or
            // more activate it.
            return CombatController.Instance.ParticipantCount() > 3;
        }
    }
}
