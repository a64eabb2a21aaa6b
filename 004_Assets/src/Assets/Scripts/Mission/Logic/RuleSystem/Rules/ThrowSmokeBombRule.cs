/*
 * Builds the smoke-bomb rule that drops the bomb at the thrower's own position. In the Roaming
 * category, the constructor stops approaching and aborts the Disguise_01 and Eagle_Vision skills.
 * It then sets the combat exit mode at once and delays the throw until AllReadyForExitCondition
 * holds. The delayed list starts the throw animation. On the ReactionStart animator event it runs
 * the combat-exit, smoke-buff, notoriety, FX and crowd-hotspot effects, all targeting the rule
 * owner.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    using Assets.Scripts.Animation.Tasks;
    using static Assets.Scripts.Mission.Definitions.RuleData;
    using Assets.Scripts.Mission.Logic.Combat;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.Logic.Stats;
    using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using SharedBaseLib.Core;
    using UnityEngine;

    public class ThrowSmokeBombRule : ThrowSmokeBombRuleBase
    {
        public ThrowSmokeBombRule(IRuleDefinition _definition, System.Collections.Generic.IList<float> _parameters) : base(_definition, _parameters)
        {
            // These three effects carry only the Roaming category, so they apply just when the
            // rule fires in that category.
            base.AddEffect(new StopApproachingEffect<AssassinCharacter>(this) { Categories = ETriggerCategoryFlags.Roaming });
            base.AddEffect(new AbortSkillEffect(this, "Disguise_01".ToEnum<SkillTypes>()) { Categories = ETriggerCategoryFlags.Roaming });
            base.AddEffect(new AbortSkillEffect(this, "Eagle_Vision".ToEnum<SkillTypes>()) { Categories = ETriggerCategoryFlags.Roaming });

            // Every effect here uses ETargetSource.RuleOwner, so CollectTargetsAndSetLastKnownPos
            // and the crowd hotspot centre on the thrower, not on a payload target.
            var effectSet = new BBList<IEffect>
            {
                new ExitCombatSkillEffect<AssassinCharacter>(this, ETargetSource.RuleOwner, ExitCombatMode.SmokeBomb),
                new TargetCollectorBuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, CollectTargetsAndSetLastKnownPos, Assets.Scripts.Mission.Logic.Stats.BuffHelpers.MakeSmokeBombedBuffGenerator(this.StatValueCollection, RulesHelper.LinearHirelingLevelTurnCountProcessor1)),
                new NotorietyChangeSkillEffect<AssassinCharacter>(this, 0.5f, ETargetSource.Player) { Categories = this.SkillCategories },
                new SpawnFxSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, SpawnPosGetter),
                new AddCrowdHotspotEffect(this, ETargetSource.RuleOwner),
            };

            // Held back by the DelaySkillEffect below; the animator listener defers effectSet
            // until the ReactionStart event of the throw animation.
            var effectSet2 = new BBList<IEffect>
            {
                new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnThrowBomb),
                new AnimatorListeningSkillEffectsWrapper<AssassinCharacter, EntityIdSkillPayload>(this, ETargetSource.RuleOwner, effectSet, false, AnimatorEventType.ReactionStart),
                new ExposingEffect(this),
            };

            // Runs at once, before the delay, so combat participants see EndOfCombatImminent while
            // the readiness condition is being waited on.
            base.AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnHaltCombat));
            base.AddEffect(new DelaySkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, AllReadyForExitCondition, false, effectSet2));
        }

        /// <summary>
        /// Unlike the approaching variant, it does not call OnHaltCombat, since that ran earlier as
        /// its own effect. Outside combat, the main state machine waits on the ThrowSmokeBomb
        /// upper-body task and then returns to Roaming.
        /// </summary>
        private IEffectInstance OnThrowBomb(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            _entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskThrowSmokeBomb();
            if (!CharacterHelper.GetIsInCombat(_entity))
            {
                Logic.StateMachines.DelayState.EnterCallbackDelayState(_entity.AssassinCharacterStateMachines.PlayerMain, Logic.StateMachines.EStateType.Generic_WaitingForAnim, Assets.Scripts.Mission.Logic.StateMachines.EStateType.CombatCharacterMain_Roaming, Assets.Scripts.Mission.Logic.StateMachines.EStateType.CombatCharacterMain_Roaming, AnimationTaskType.ThrowSmokeBomb, AnimationTaskManager.ELayer.UpperBody);
            }

            return null;
        }

        /// <summary>
        /// Uses the right-hand bone's x and z with the entity's ground y. A hand at (2, 1.3, 5) on
        /// an entity at y = 0 gives (2, 0, 5).
        /// </summary>
        protected override UnityEngine.Vector3 SpawnPosGetter(ISkillsCarrier _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats)
        {
            var mockPosition = _targetEntityId.GameEntity.UnityComponentCache.AnimationController.Animator.GetBoneTransform(HumanBodyBones.RightHand).position;
            mockPosition.y = _targetEntityId.GameEntity.Position.y;
            return mockPosition;
        }
    }
}
