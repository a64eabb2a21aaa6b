/*
 * Runs an assassin's splinter bomb skill. The rule's effects start a throw animation and, on the
 * animator's ProjectileStart event, spawn a SplinterBomb projectile that carries the impact
 * effects. On impact, OnBombHit damages and bleeds living enemies inside the effect radius and
 * alarms and confuses the rest of a doubled area. TargetCollector picks the enemies that get
 * dazed. OnBombHit writes each enemy's simulated damage into s_LastBleedingBaseDamage just before
 * applying bleeding, and BleedingValueProcessor reads it while the buff's value is built, so the
 * two must stay in that order.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;

	using Animation.Tasks;

	using Components;

	using static Definitions.ProjectileData;
	using static Definitions.RuleData;

	using Effects;

	using Entities;

	using Stats;
	using static Stats.StatTypes;

	using SharedBaseLib.Core;
	using SharedBaseLib.System.Extensions;

	using StateMachines;

	using Triggers;

	using SolraDor.Utils.Extensions;

	using UnityEngine;

	using Combat;

	using VectorExtensions = SolraDor.Utils.Extensions.VectorExtensions;

	#region SplinterBombRule
	public class SplinterBombRule : ApproachSkillRuleBase
	{
		public SplinterBombRule(IRuleDefinition _definition, IList<float> _parameters)
			: base(_definition, _parameters)
		{
			AddTrigger(new CombatIdleDelayedSkillTrigger<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner));

			AddTrigger(new CombatActiveSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

			// Registered through AddMandatoryTrigger rather than AddTrigger, and the only trigger
			// given SkillFrequency and SkillCategories.
			AddMandatoryTrigger(new LivingEnemySkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload));

			// Built once and reused for every enemy the bomb hits; OnBombHit swaps its payload
			// before each Apply.
			m_BleedingBuffSkillEffect = new BuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(
					this,
					ETargetSource.Payload,
					BuffHelpers.MakeBleedingBuffGenerator(StatValueCollection, BleedingValueProcessor, RulesHelper.LinearHirelingLevelTurnCountProcessor2, EStatType.Rule_BleedAmountRelative),
					BleedingActivityPredicate);

			// The daze buff is applied to every target id TargetCollector gathers, and IsAbortable
			// is false.
			IEffect[] multipleTargetsSkillEffect =
			{
				new MultipleTargetsSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(
					ETargetSource.Payload,
					new BuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(
						this,
						ETargetSource.Payload,
						BuffHelpers.MakeDazedBuffGenerator(
							StatValueCollection,
							RulesHelper.LinearHirelingLevelTurnCountProcessor3))
					{
						IsAbortable = false
					})
			};

			// Handed to the projectile below, so these effects belong to the bomb's impact rather
			// than the throw.
			BBList<IEffect> bombEffects = new BBList<IEffect>
					{
						new TargetCollectorSkillEffectsWrapper<AssassinCharacter, IEntityIdProjectileSkillPayload>(
							this,
							ETargetSource.Payload,
							TargetCollector,
							multipleTargetsSkillEffect, RulesHelper.CategoryMatchingEffectPredicate),
						new SpawnFxSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, Vector3.zero),
						new ActionSkillEffect<AssassinCharacter, IEntityIdProjectileSkillPayload>(
							this,
							ETargetSource.Payload,
							OnBombHit),
						new FearsomeSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload)
					};

			SkillEffectsWrapper bombEffectsWrapper = new SkillEffectsWrapper(bombEffects);

			BBList<IEffect> hitEffects = new BBList<IEffect>
					{
						new SpawnProjectileSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(
							this,
							ETargetSource.Payload,
							EProjectileType.SplinterBomb,
							bombEffectsWrapper),
						new ExposingEffect(this)
					};

			// Added ahead of the animator wrapper, so the throw animation is requested before the
			// wrapper listens for ProjectileStart.
			AddEffect(new ActionSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnThrowBomb));

			AddEffect(new AnimatorListeningSkillEffectsWrapper<AssassinCharacter, EntityIdSkillPayload>(
					this,
					ETargetSource.RuleOwner,
					hitEffects,
					true,
					AnimatorEventType.ProjectileStart));
		}

		/// <summary>
		/// Scales the configured bleed fraction by the last simulated hit, then by hireling level;
		/// for example a value of 0.5 after a 40-damage hit passes 20 on to the level processor.
		/// </summary>
		private object BleedingValueProcessor(IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value)
		{
			return RulesHelper.LinearHirelingLevelValueProcessor2_float(_creator, _stats, (((float)_value) * s_LastBleedingBaseDamage));
		}

		/// <summary>
		/// Counts caused bleeding turns only while a turn update is running, and always returns
		/// true.
		/// </summary>
		private bool BleedingActivityPredicate(IBuffsCarrier _buffsCarrier)
		{
			if (LogicMain.IsInTurnUpdate)
			{
				LogicMain.MissionResult.IncreaseCausedSplinterBombBleedingTurnCount();
			}

			return true;
		}

		/// <summary>
		/// Returns null, so no instance is tracked for the throw itself.
		/// </summary>
		private static IEffectInstance OnThrowBomb(
			IEffect _effect,
			AssassinCharacter _assassin,
			IBuffedStatsCollectionHandle _stats,
			EntityId _targetEntityId,
			IEntityIdSkillPayload _entityIdSkillPayload)
		{
			_assassin.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskSplinterBomb(_entityIdSkillPayload.Id.GameEntity);

			// Outside combat, the main state machine waits for the upper-body SplinterBomb
			// animation and then goes to roaming.
			if (!_assassin.GetIsInCombat())
			{
				DelayState.EnterCallbackDelayState(
					_assassin.AssassinCharacterStateMachines.PlayerMain,
					EStateType.Generic_WaitingForAnim,
					EStateType.CombatCharacterMain_Roaming,
					EStateType.CombatCharacterMain_Roaming,
					AnimationTaskType.SplinterBomb,
					AnimationTaskManager.ELayer.UpperBody,
					false);
			}

			return null;
		}

		private IEffectInstance OnBombHit(
			IEffect _effect,
			AssassinCharacter _assassin,
			IBuffedStatsCollectionHandle _stats,
			EntityId _targetEntityId,
			IEntityIdProjectileSkillPayload _payload)
		{
			// Collects the bleeding buff instances applied to each enemy hit.
			WrapperEffectInstance effectInstance = new WrapperEffectInstance(_effect);

			bool hasHitAlive = false;
			bool hasHitDead = false;

			Vector3 bombImpactPosition = _payload.Projectile.Position;
			SimplePositionProvider positionProvider = new SimplePositionProvider(bombImpactPosition);

			float radius = _stats.Get_float(EStatType.Rule_EffectRadius);
			radius = (float)RulesHelper.LinearHirelingLevelValueProcessor4_float(_assassin, _stats, radius);

			float radiusSq = radius * radius;
			// Candidates come from twice the radius, but only enemies strictly within the radius
			// are damaged; with radius 3, characters up to 6 away are gathered and hit when their
			// squared distance is below 9.
			float collectionRadius = radius * 2;
			IEnumerable<Character> entitiesInRadius = LogicMain.EntityManager.CollectEntitiesInRadius<Character>(
					bombImpactPosition,
					collectionRadius,
					CharacterHelper.FilterBombHitCharacters);

			int confusedDuration = _stats.Get_int(EStatType.Rule_ConfusedDuration);

			foreach (Character entity in entitiesInRadius)
			{
				EnemyCharacter enemy = entity as EnemyCharacter;
				if (enemy != null)
				{
					// Dead or dying enemies get no damage, alarm or confusion.
					if (enemy.GetDeadOrAboutToDie())
					{
						continue;
					}

					if (VectorExtensions.DistanceSquared(enemy.Position, bombImpactPosition) < radiusSq)
					{
						hasHitAlive = true;
						// Real damage with armour applied.
						CombatHelper.ApplySkillDamage(
							_assassin,
							_assassin,
							enemy,
							_stats,
							EApplyDamageFlags.ApplyArmour |
							EApplyDamageFlags.ApplyGunpowder |
							EApplyDamageFlags.ApplyHirelingLevelScaling1 |
							EApplyDamageFlags.IsSkillOrigin);

						// Simulated only and without the armour flag; the result becomes the bleed
						// base that BleedingValueProcessor reads during the Apply a few lines
						// below.
						s_LastBleedingBaseDamage = CombatHelper.ApplySkillDamage(
							_assassin,
							_assassin,
							enemy,
							_stats,
							EApplyDamageFlags.ApplyGunpowder |
							EApplyDamageFlags.ApplyHirelingLevelScaling1 |
							EApplyDamageFlags.IsSkillOrigin |
							EApplyDamageFlags.SimulateOnly);

						// The shared buff effect is re-targeted, prepared and applied for each
						// enemy in turn.
						m_BleedingBuffSkillEffect.Payload = new EntityIdSkillPayload(enemy.Id);
						m_BleedingBuffSkillEffect.Prepare(_assassin);
						effectInstance.WrappedEffectInstances.Add(m_BleedingBuffSkillEffect.Apply(_assassin, _stats));

						EffectsHelper.CharacterBombHit(positionProvider, entity, 0);
					}

					// hasHitAlive carries over from earlier enemies, so once anything is hit, any
					// later zero-health enemy counts as a kill; every other enemy left in the loop
					// is alarmed and confused.
					if (hasHitAlive && enemy.GetHasZeroHealth())
					{
						hasHitDead = true;
					}
					else
					{
						EffectsHelper.CharacterAlarmed(positionProvider, enemy);
						EffectsHelper.CharacterConfused(enemy, confusedDuration);
					}

					continue;
				}

				// Assassins are hit only when the helper allows it for this impact and radius.
				AssassinCharacter assassin = entity as AssassinCharacter;
				if (assassin != null)
				{
					if (EffectsHelper.CanAssassinBeHitByBomb(positionProvider, radiusSq, assassin))
					{
						EffectsHelper.CharacterHit(positionProvider, entity);
					}
				}
				else if ((entity as NpcCharacter) != null)
				{
					EffectsHelper.CharacterBombHitSpecialNpc(positionProvider, radiusSq, entity);
				}
			}

			// Uses the doubled collection radius, not the damage radius.
			EffectsHelper.LetCrowdFleeFromBomb(bombImpactPosition, collectionRadius);

			if (hasHitAlive)
			{
				// Stays int.MinValue unless IncreaseKillTokenCount returns true, in which case the
				// current turn is stored.
				var killTokensFromBleeding = int.MinValue;
				if (CombatHelper.IncreaseKillTokenCount(hasHitDead))
				{
					killTokensFromBleeding = LogicMain.CurrentTurn;
				}

				LogicMain.PlayerEntity.PlayerStats.Set_int(
					EStatType.Player_LastTurnKillTokenFromBleeding, killTokensFromBleeding);
			}

			// Counted for hirelings whether or not any enemy was hit.
			if (_assassin is HirelingCharacter)
			{
				LogicMain.MissionResult.IncreaseSuccessfullHirelingAttack();
			}

			return effectInstance;
		}

		private bool TargetAlivePredicate(EnemyCharacter _enemyCharacter)
		{
			// Requires the enemy to be an IParticipantCarrier and not dead.
			return _enemyCharacter as IParticipantCarrier != null && !_enemyCharacter.GetIsDead();
		}

		/// <summary>
		/// Gathers the living enemies within the level-scaled effect radius of the impact point.
		/// The daze effect then targets exactly these ids.
		/// </summary>
		private void TargetCollector(
			AssassinCharacter _entity,
			IBuffedStatsCollectionHandle _stats,
			EntityId _targetEntityId,
			IEntityIdProjectileSkillPayload _payload,
			BBList<EntityId> _targetEntityIds)
		{
			// The handle from StatValueCollection is disposed when the block ends; the radius is
			// read from it, while the level processor is given the passed-in _stats.
			using (IBuffedStatsCollectionHandle handle = StatValueCollection.Apply(_entity))
			{
				Vector3 bombImpactPosition = _payload.Projectile.Position;

				float radius = handle.Get_float(EStatType.Rule_EffectRadius);
				radius = (float)RulesHelper.LinearHirelingLevelValueProcessor4_float(_entity, _stats, radius);

				BBList<EnemyCharacter> enemiesInDangerZone = new BBList<EnemyCharacter>();
				EnemyHelper.FindEnemiesInRange(bombImpactPosition, radius, TargetAlivePredicate, enemiesInDangerZone);

				_targetEntityIds.AddRange(enemiesInDangerZone.Select(t => (EntityId)t.Id));
			}
		}

		BuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload> m_BleedingBuffSkillEffect;

		/// <summary>
		/// Static, so its value is shared by every instance of this rule and holds whatever
		/// OnBombHit last simulated.
		/// </summary>
		private static float s_LastBleedingBaseDamage;
	}

	#endregion
}
