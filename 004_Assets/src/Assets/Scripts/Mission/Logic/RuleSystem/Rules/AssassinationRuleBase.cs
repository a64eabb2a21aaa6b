/*
 * Shared setup for assassination rules built on the approach base. The mandatory triggers require
 * a target that is living, not alarmed and not knocked down, and an assassin who is not exposed.
 * Unless the approach speed is SPRINT, the owner must also be in the matching speed profile state.
 * The effects run in this order: switch PlayerMain into the subclass's target state with a payload
 * filled by SetTarget, add the heartseeker effect, then apply a confused buff to nearby enemies.
 * Those enemies are gathered by EnemiesInRangeCollector around the target's position within
 * EnemyRange.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using AcierProtocol;
	using Assets.Scripts.Animation;
	using Assets.Scripts.Engine;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using static Assets.Scripts.Mission.Definitions.SkillData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
	using Assets.Scripts.Mission.Logic.StateMachines;
	using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.TargetState;
	using Assets.Scripts.Mission.Logic.Stats;
	using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
	using Assets.Scripts.Mission.UI.LogicInterface;
	using SharedBaseLib.Core;
	using SharedBaseLib.System;
	using UnityEngine;

	public abstract class AssassinationRuleBase : ApproachSkillRuleBase
	{
		/// <summary>
		/// Radius around the assassination target used to collect bystanders for the confused buff.
		/// </summary>
		private const float EnemyRange = 15.0f;

		protected AssassinationRuleBase(IRuleDefinition _ruleDefinition, IList<float> _parameters, EStateType _playerMainTargetState)
			:
			base(_ruleDefinition, _parameters)
		{
			AddMandatoryTrigger(new LivingEnemySkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload));

			AddMandatoryTrigger(new StateMachineStateSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, EStateMachineType.CharacterAwareness, EStateType.CharacterAwareness_Alarmed)
				{
					Sign = ETriggerSign.Negative
				});

			EMovementSpeed approachSpeed = ApproachSkillDefinition.Speed;
			// With SPRINT no profile-state trigger is added, so the owner's speed profile does not
			// restrict the skill.
			if (approachSpeed != EMovementSpeed.SPRINT)
			{
				AddMandatoryTrigger(new ProfileStateSkillTrigger<AssassinCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, approachSpeed.ToStateType()));
			}


			AddMandatoryTrigger(new AssassinExposedTrigger(this, SkillFrequency, SkillCategories)
			{
				Sign = ETriggerSign.Negative
			});

			AddMandatoryTrigger(new ConditionSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, EStateType.CharacterCondition_Knockdowned)
				{
					Sign = ETriggerSign.Negative
				});

			// SetTarget fills the target-state payload from the skill payload's entity id when the
			// state switch happens.
			AddEffect(new SwitchStateMachineSkillEffect<AssassinCharacter, IEntityIdSkillPayload, PlayerMain.TargetState.Payload>(this, ETargetSource.RuleOwner, EStateMachineType.PlayerMain, _playerMainTargetState, true, SetTarget));

			AddEffect(HeartseekerRule.MakeEffect(this, ETargetSource.RuleOwner));

			AddEffect(new TargetCollectorBuffSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, EnemiesInRangeCollector, BuffHelpers.MakeConfusedBuffGenerator(StatValueCollection)));
		}

		protected void SetTarget(PlayerMain.TargetState.Payload _payload, IEntityIdSkillPayload _entityIdSkillPayload)
		{
			_payload.Target = _entityIdSkillPayload.Id.GetEntity<EnemyCharacter>();
			// This reads the definition as the concrete ApproachSkillDefinition, while the
			// accessors use the IApproachSkillDefinition interface.
			_payload.InteractionReason = SkillDefinition.Cast<ApproachSkillDefinition>().InteractionReason;
		}

		private void EnemiesInRangeCollector(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _entityIdSkillPayload, BBList<EntityId> _targetEntityIds)
		{
			BBList<EnemyCharacter> touchedEntities = new BBList<EnemyCharacter>();
			// Searches around the target's position, not the assassin's, and fills
			// touchedEntities; the null argument is passed through as-is.
			EnemyHelper.FindEnemiesInRange(_targetEntityId.GameEntity.Position, EnemyRange, null, touchedEntities);

			// The count is cached once, because the list is only read inside the loop.
			for (int i = 0, n = touchedEntities.Count; i < n; ++i)
			{
				EnemyCharacter currentEnemy = touchedEntities[i];

				EntityId id = currentEnemy.Id;

				// We don't want to check current target and detection failed enemies
				if (id != _targetEntityId && currentEnemy.CharacterStats.Get_int(EStatType.Character_Detection_Range) < (int) EDetectionRange.FarAway)
				{
					// Only enemies that are not the target and whose detection-range stat is below
					// FarAway receive the confused buff.
					_targetEntityIds.Add(id);
				}
			}
		}
	}
}
