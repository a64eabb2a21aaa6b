/*
 * Builds a smoke-bomb rule that throws the bomb at a target rather than at the thrower's feet. The
 * constructor adds mandatory triggers from the approach definition and the throw-range stat, then
 * nests three effect lists. When a ProjectileStart animator event arrives, a smoke-bomb projectile
 * is spawned. The projectile's effects spawn FX and a crowd hotspot at the target, then wait until
 * AllReadyForExitCondition holds before running the combat-exit, smoke-buff and notoriety effects.
 * The approach properties cast SkillDefinition to ApproachSkillDefinition, so the definition must
 * be of that type or each property read throws.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    using Assets.Scripts.Animation.Tasks;
    using static Assets.Scripts.Mission.Definitions.ProjectileData;
    using static Assets.Scripts.Mission.Definitions.RuleData;
    using static Assets.Scripts.Mission.Definitions.SkillData;
    using Assets.Scripts.Mission.Logic.Combat;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
    using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
    using Assets.Scripts.Mission.Logic.Stats;
    using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using SharedBaseLib.Core;
    using UnityEngine;

    public class ThrowSmokeBombApproachingRule : ThrowSmokeBombRuleBase, IRule, ISkillRule, IApproachSkillRule
    {
        public ThrowSmokeBombApproachingRule(IRuleDefinition _definition, System.Collections.Generic.IList<float> _parameters) : base(_definition, _parameters)
        {
            // A minimum distance of zero or less means no lower bound, so no trigger is added.
            if (this.ApproachMinDistance > 0f)
            {
                base.AddMandatoryTrigger(new EntityInMinRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, base.SkillFrequency, base.SkillCategories, ETargetSource.Payload, 0, true, (AssassinCharacter e, EntityId id, IBuffedStatsCollectionHandle s) => this.ApproachMinDistance));
            }
            // float.MaxValue acts as "no upper limit", so the max-range trigger is added only when
            // the definition sets a real distance.
            if (this.ApproachMaxDistance != float.MaxValue)
            {
                base.AddMandatoryTrigger(new EntityInMaxRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, base.SkillFrequency, base.SkillCategories, ETargetSource.Payload, 0, true, (AssassinCharacter e, EntityId id, IBuffedStatsCollectionHandle s) => this.ApproachMaxDistance));
            }
            // The height check is added only for a positive minimum height, so zero means the
            // thrower may stand at any height.
            if (this.ApproachMinHeight > 0f)
            {
                base.AddMandatoryTrigger(new AboveTargetTrigger(this, base.SkillFrequency, base.SkillCategories, ETargetSource.Payload, this.ApproachMinHeight));
            }
            // Added in every case: the payload target must also lie within the Rule_ThrowRange
            // stat, even when the approach distances are wider.
            base.AddMandatoryTrigger(new EntityInMaxRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, base.SkillFrequency, base.SkillCategories, ETargetSource.Payload, 0, true, Assets.Scripts.Mission.Logic.RuleSystem.Triggers.EntityInRange.GetRangeFromStats<AssassinCharacter>(EStatType.Rule_ThrowRange)));

            // The innermost list, run last through the DelaySkillEffect below, once every combat
            // participant is ready to exit. The hireling effect targets the rule owner typed as
            // HirelingCharacter, and the smoke buff is centred on the payload target.
            var effectSet = new BBList<IEffect>
            {
                new ActionSkillEffect<HirelingCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnHirelingSuccessful),
                new ExitCombatSkillEffect<AssassinCharacter>(this, ETargetSource.RuleOwner, ExitCombatMode.SmokeBomb),
                new TargetCollectorBuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, CollectTargetsAndSetLastKnownPos, Assets.Scripts.Mission.Logic.Stats.BuffHelpers.MakeSmokeBombedBuffGenerator(this.StatValueCollection, RulesHelper.LinearHirelingLevelTurnCountProcessor1)),
                new NotorietyChangeSkillEffect<AssassinCharacter>(this, 0.5f, ETargetSource.Player) { Categories = this.SkillCategories },
            };

            // Run by the projectile spawned in effectSet3. FX and crowd hotspot use the payload
            // target, and the combat exit is deferred by the delay.
            var effectSet2 = new BBList<IEffect>
            {
                new SpawnFxSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, SpawnPosGetter),
                new AddCrowdHotspotEffect(this, ETargetSource.Payload),
                new DelaySkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, AllReadyForExitCondition, false, effectSet),
            };

            // Runs only when the animator raises ProjectileStart, so the projectile appears in
            // step with the throw animation and not when the rule fires.
            var effectSet3 = new BBList<IEffect>
            {
                new SpawnProjectileSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EProjectileType.SmokeBomb, new SkillEffectsWrapper(effectSet2), null),
                new ExposingEffect(this),
            };

            // Added first: OnThrowBomb sets the exit mode and starts the splinter-bomb animation
            // task that the listener below waits on.
            this.AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnThrowBomb));
            this.AddEffect(new AnimatorListeningSkillEffectsWrapper<AssassinCharacter, EntityIdSkillPayload>(this, ETargetSource.RuleOwner, effectSet3, false, AnimatorEventType.ProjectileStart));

            // Separate from the bomb chain: a CriticalEye buff on the player. Its duration comes
            // from Rule_CriticalEyeDuration and its value from Rule_CriticalDamageBonus, each
            // scaled by a hireling-level processor.
            this.AddEffect(new BuffEffect<AssassinCharacter>(this, new AdditiveNumberBuffGenerator_float(EBuffType.CriticalEye, this.StatValueCollection, EStatType.Rule_CriticalEyeDuration, EStatType.Invalid, EStatType.Rule_CriticalDamageBonus, true)
            {
                DurationProcessor = RulesHelper.LinearHirelingLevelTurnCountProcessor3,
                ValueProcessor = RulesHelper.LinearHirelingLevelValueProcessor4_float,
            }, ETargetSource.Player));
        }

        /// <summary>
        /// Calls OnHaltCombat before starting the animation, so the exit mode is already
        /// EndOfCombatImminent when combat is active. The animation is aimed at the payload's
        /// GameEntity. Outside combat, the player's main state machine waits on the SplinterBomb
        /// upper-body task and then returns to Roaming.
        /// </summary>
        private IEffectInstance OnThrowBomb(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            this.OnHaltCombat(_effect, _entity, _stats, _targetEntityId, _payload);
            _entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskSplinterBomb(_payload.Id.GameEntity);
            if (!CharacterHelper.GetIsInCombat(_entity))
            {
                Logic.StateMachines.DelayState.EnterCallbackDelayState(_entity.AssassinCharacterStateMachines.PlayerMain, Logic.StateMachines.EStateType.Generic_WaitingForAnim, Assets.Scripts.Mission.Logic.StateMachines.EStateType.CombatCharacterMain_Roaming, Assets.Scripts.Mission.Logic.StateMachines.EStateType.CombatCharacterMain_Roaming, AnimationTaskType.SplinterBomb, AnimationTaskManager.ELayer.UpperBody);
            }

            return null;
        }

        /// <summary>
        /// Static because it reads no rule state; it only bumps the mission's
        /// successful-hireling-attack counter.
        /// </summary>
        private static IEffectInstance OnHirelingSuccessful(IEffect _effect, HirelingCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetentityid, IEntityIdSkillPayload _payload)
        {
            LogicMain.MissionResult.IncreaseSuccessfullHirelingAttack();
            return null;
        }

        /// <summary>
        /// Throws InvalidCastException if the rule's definition is not an ApproachSkillDefinition;
        /// the same holds for the three properties below.
        /// </summary>
        public float ApproachMaxDistance => ((ApproachSkillDefinition)this.SkillDefinition).MaxDistance;

        public float ApproachMinDistance => ((ApproachSkillDefinition)this.SkillDefinition).MinDistance;

        public float ApproachMinHeight => ((ApproachSkillDefinition)this.SkillDefinition).MinHeight;

        public float ApproachStartDistance => ((ApproachSkillDefinition)this.SkillDefinition).StartDistance;

        /// <summary>
        /// The bomb lands on the target, so FX spawn at the target entity's position. GetEntity
        /// must resolve to an IPositionEntity, or the Position read fails.
        /// </summary>
        protected override UnityEngine.Vector3 SpawnPosGetter(ISkillsCarrier _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats)
        {
            var target = _targetEntityId.GetEntity<IPositionEntity>();
            return target.Position;
        }
    }
}
