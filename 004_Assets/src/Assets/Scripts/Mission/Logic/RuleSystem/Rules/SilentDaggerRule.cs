/*
 * Builds a player skill where the character stops approaching, starts a dagger-throw animation
 * toward the payload's target, and spawns a dagger projectile once the animator raises a
 * ProjectileStart event. The projectile spawn effect is handed a wrapped list of follow-up
 * effects: skill damage with armour applied, a get-hit reaction with knife audio, silencing and
 * confused buffs, and an awareness update that can switch the target to alarmed. Mandatory
 * triggers gate activation on the owner's main state and on a living enemy taken from the payload.
 * Optional triggers cover idle-delayed and active combat.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.ProjectileData;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	public class SilentDaggerRule : ApproachSkillRuleBase
	{
		public SilentDaggerRule(IRuleDefinition _ruleDefinition, System.Collections.Generic.IList<float> _parameters)
			: base(_ruleDefinition, _parameters)
		{
			// This trigger is checked against the rule owner, while the living-enemy trigger below
			// resolves its target from the payload's entity id.
			AddMandatoryTrigger(new CharacterMainStateTrigger<PlayerCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, new[] { 53, 52, 65, 54 }));
			AddMandatoryTrigger(new LivingEnemySkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload)
			{
				ActivityCondition = true
			});
			AddTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, false));
			AddTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

			// These effects are not added to the rule with AddEffect. They are wrapped below and
			// given to the projectile spawn effect instead.
			var postAnimationEffects = new SharedBaseLib.Core.BBList<IEffect>
			{
				new GeneralDamageSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, (EApplyDamageFlags.ApplyArmour | EApplyDamageFlags.ApplyAnonymous | EApplyDamageFlags.IsSkillOrigin), true),
				new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnDaggerHit),
				new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, BuffHelpers.MakeSilencingBuffGenerator(StatValueCollection)){IsAbortable=false,Predicate=RulesHelper.CategoryMatchingLivingTargetPredicate},
				new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, BuffHelpers.MakeConfusedBuffGenerator(StatValueCollection, 10)){IsAbortable=false,Predicate=RulesHelper.CategoryMatchingLivingTargetPredicate},
				new AwarenessUpdateLastKnownPosition<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload),
				new SwitchStateMachineSkillEffect<PlayerCharacter, IEntityIdSkillPayload, IPayload>(this, ETargetSource.Payload, EStateMachineType.CharacterAwareness, EStateType.CharacterAwareness_Alarmed, true, null)
				{
					Categories = ETriggerCategoryFlags.Roaming,
					Predicate = RulesHelper.CategoryMatchingLivingTargetPredicate,
				},
			};

			var postAnimationEffect = new SkillEffectsWrapper(postAnimationEffects);

			var animationListenerEffects = new SharedBaseLib.Core.BBList<IEffect>
			{
				new SpawnProjectileSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EProjectileType.Dagger, postAnimationEffect, null)
			};

			// Effects are added in this order: approach stops, the throw animation is queued, and
			// then the listener waits for ProjectileStart on the base layer's SilentDagger state
			// machine before spawning the dagger.
			AddEffect(new StopApproachingEffect<PlayerCharacter>(this));
			AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, ThrowDagger));
			AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, animationListenerEffects, true, AnimatorEventType.ProjectileStart, AnimationTaskManager.ELayer.Base, AnimationStateMachineHashes.StateMachine_SilentDagger));
		}
		/// <summary>
		/// Queues the get-hit reaction only when the payload's entity is attached, then plays the
		/// knife-hit audio for _targetEntityId either way. It returns null, so no effect instance
		/// is produced.
		/// </summary>
		private IEffectInstance OnDaggerHit(IEffect _effect, PlayerCharacter playerCharacter, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _entityIdSkillPayload)
		{
			GameEntity targetEntity = _entityIdSkillPayload.Id.GameEntity;

			if (targetEntity.IsAttached)
			{
				targetEntity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskGetHit(playerCharacter, AttackMeleeType.Dagger);
			}

			EffectsHelper.AudioOnKnifeHit(_targetEntityId);

			return null;
		}
		/// <summary>
		/// Queues the owner's dagger animation toward the payload's entity id. The listener effect
		/// added after this one waits on the SilentDagger animation state machine.
		/// </summary>
		private IEffectInstance ThrowDagger(IEffect _effect, PlayerCharacter playerCharacter, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _entityIdSkillPayload)
		{
			playerCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskDagger(_entityIdSkillPayload.Id);
			return null;
		}
	}
}
