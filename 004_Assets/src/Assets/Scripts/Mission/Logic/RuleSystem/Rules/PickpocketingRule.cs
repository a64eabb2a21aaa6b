/*
 * Rule on BlackjackRuleBase whose constructor adds one mandatory trigger: a condition skill
 * trigger for AssassinCharacter skills with an IEntityIdSkillPayload, taking its target from the
 * payload and checking the Knockdowned condition. SkillFrequency and SkillCategories come from the
 * base.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.StateMachines;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class PickpocketingRule : BlackjackRuleBase
    {
        public PickpocketingRule(IRuleDefinition _ruleDefinition, IList<float> _parameters) :
            base(_ruleDefinition, _parameters)
        {
            // The initializer sets Sign to Negative on the Knockdowned condition check; without it
            // the trigger keeps its default sign.
            AddMandatoryTrigger(new ConditionSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, EStateType.CharacterCondition_Knockdowned)
            {
                Sign = ETriggerSign.Negative
            });
        }
    }
}
