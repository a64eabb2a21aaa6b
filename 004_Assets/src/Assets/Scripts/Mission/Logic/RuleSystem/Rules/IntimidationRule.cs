/*
 * Skill rule for player characters that registers a buff skill effect. The effect uses a custom
 * target source and a stunning buff generator built from the rule's stat value collection. It
 * exposes that effect through StunEffect.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class IntimidationRule : SkillRuleBase<PlayerCharacter>
    {
        public IntimidationRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // StatValueCollection comes from the base and is read during construction, so the stun
            // generator uses this rule's parameters.
            StunEffect = AddEffect(new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Custom, BuffHelpers.MakeStunningBuffGenerator(StatValueCollection)));
        }
        
        /// <summary>
        /// Only this class can assign the property. Other code can read it to reach the registered
        /// stun effect.
        /// </summary>
        public ISkillEffect StunEffect { get; private set; }
    }
}
