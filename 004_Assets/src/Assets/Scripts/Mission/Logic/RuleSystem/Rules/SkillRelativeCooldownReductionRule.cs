/*
 * Passive PlayerCharacter rule that reads an assassin class id from its own rule stats, adds a
 * mandatory AvatarClassTrigger for that class unless it is C0_Grenadier, and always registers an
 * additive float super buff on the relative skill cooldown reduction stat.
 */
using static AcierProtocol.Assassin;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class SkillRelativeCooldownReductionRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public SkillRelativeCooldownReductionRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The stored int is cast to EClassTypeId; the explicit cast of null selects the
            // overload taking ISuperBuffStats.
            EClassTypeId ownerClass = (EClassTypeId)StatValueCollection.Get_int(EStatType.Rule_AssassinClassType, (Stats.ISuperBuffStats)null);

            // For C0_Grenadier no class trigger is added, so this rule has no class restriction
            // from this constructor.
            if (ownerClass != EClassTypeId.C0_Grenadier)
            {
                AddMandatoryTrigger(new AvatarClassTrigger(this, ownerClass));
            }

            // Registered whether or not the class trigger was added.
            AddAdditiveSuperBuff_float(EStatType.Rule_SkillCooldownRelativeDurationReduction);
        }
    }
}
