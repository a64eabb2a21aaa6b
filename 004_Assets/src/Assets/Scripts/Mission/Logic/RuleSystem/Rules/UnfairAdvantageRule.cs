/*
 * Passive player rule that adds a multiplicative float buff on Character_Conflict_ActualPrecision
 * from Rule_PrecisionFactor. The buff is active only when combat is active with exactly two
 * participants.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class UnfairAdvantageRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public UnfairAdvantageRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            CustomBuffGenerator<float> generator = AddMultiplicativeBuff_float(EStatType.Character_Conflict_ActualPrecision, EStatType.Rule_PrecisionFactor);
            // The predicate is stored on the generator and consulted per entity and buff.
            generator.IsActivePredicate = IsActivePredicate;
        }

        private bool IsActivePredicate(IEntity _entity, IBuff _buff)
        {
            // Checking IsActive first means Instance is not queried when the controller reports
            // that it is inactive.
            if (!CombatController.IsActive)
            {
                return false;
            }

            // The buff is active only with exactly two participants. Three or more, or one, turn
            // it off.
            return CombatController.Instance.ParticipantCount() == 2;
        }
    }
}
