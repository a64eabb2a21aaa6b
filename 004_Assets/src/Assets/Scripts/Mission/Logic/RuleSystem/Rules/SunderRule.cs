/*
 * Defines the Sunder combat skill, a melee armour-shredding attack whose damage, Shredded debuff
 * and hit reaction are tied to the animation's Hit event. The constructor does all the wiring
 * once. It registers triggers that decide when the skill may fire and effects that run when it
 * does. SkillParams supplies the attack and reaction animation settings for the skill.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using static Assets.Scripts.Mission.Logic.Combat.SkillActBehaviour;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;


namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class SunderRule : CombatSkillRuleBase
    {
        public SunderRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
            // Four triggers are registered as mandatory. Two take the rule owner as target: one
            // has ActivityCondition set and one is the idle delayed variant. The other two use the
            // payload's entity, and the last checks that the combat target matches the payload.
            AddMandatoryTrigger(new CombatActiveSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner) { ActivityCondition = true });
            AddMandatoryTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, true));
            AddMandatoryTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));
            AddMandatoryTrigger(new CombatTargetMatchPayloadSkillTrigger<IEntityIdSkillPayload>(this));
            // The targeted effect is added before the animation wrapper, so it comes first in the
            // rule's effect list.
            AddEffect(new CombatTargetedSkillEffect(this, this));
            // These three effects are not added to the rule directly but handed to the wrapper
            // below together with AnimatorEventType.Hit, so damage, debuff and reaction belong to
            // the attack's hit moment. The buff reads Rule_ShreddedDuration and
            // Rule_ShreddedFactor from StatValueCollection, and it is the only one marked not
            // abortable.
            var skillEffects = new BBList<IEffect>()
            {
                new GeneralDamageSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EApplyDamageFlags.SkillNormal, true),
                new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, new InverseMultiplicativeNumberBuffGenerator_float(EBuffType.Shredded, StatValueCollection, EStatType.Rule_ShreddedDuration,
                                                                                                                                               EStatType.Invalid, EStatType.Rule_ShreddedFactor, true))
                { IsAbortable = false },
                new CombatReactSkillEffect(this, AnimatorEventType.Hit, true,
                                           CharacterCondition.EAnimAllowed.GetHit, EStateType.Invalid),
            };
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, skillEffects, true, AnimatorEventType.Hit));
        }

        public override IParams SkillParams
        {
            get
            {
                // A new Params object is built on every read, so no caller shares an instance with
                // another. The attack and both reaction entries use ShreddingArmor. The reaction
                // waits on the GetHit state machine, and ReactionDie and AttackMeleeDie give the
                // die variant.
                return new Params
                {
                    ActAnimation = new ActAnimation
                    {
                        AttackMelee = AttackMeleeType.ShreddingArmor,
                        ActionUpperBody = ActionTypeUpperBody.Invalid,
                        WaitForHash = AnimationStateMachineHashes.StateMachine_CombatAbilities,
                    },
                    ReactAnimation = new ReactAnimation
                    {
                        Reaction = ReactionType.GetHit,
                        ReactionEvent = AnimatorEventType.Hit,
                        AttackMelee = AttackMeleeType.ShreddingArmor,
                        ActionUpperBody = ActionTypeUpperBody.Invalid,
                        WaitForHash = AnimationStateMachineHashes.StateMachine_GetHit,
                        ReactionDie = ReactionType.Die,
                        AttackMeleeDie = AttackMeleeType.ShreddingArmor,
                    }
                };
            }
        }
    }
}
