/*
 * Passive player rule that adds an additive float buff on
 * Character_Conspicuous_NotorietyIncreaseDelay from Rule_NotorietyIncreaseDelay. The buff is
 * active only while the entity's Player_IsInRestrictedArea flag is false.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class TracelessRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public TracelessRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            var generator = AddAdditiveBuff_float(EStatType.Character_Conspicuous_NotorietyIncreaseDelay, EStatType.Rule_NotorietyIncreaseDelay);
            // The predicate is attached to the generator, so the buff switches on and off as the
            // flag changes.
            generator.IsActivePredicate = IsActivePredicate;
        }

        private bool IsActivePredicate(IEntity _entity, IBuff _buff)
        {
            // The flag is read from the entity passed in at each check, not from a stored
            // reference. Inside a restricted area this returns false.
            return !_entity.EntityStats.Get_bool(EStatType.Player_IsInRestrictedArea);
        }
    }
}
