/*
 * Assassination rule that switches the player into PlayerMain_AssassinationAir. On top of the base
 * assassination triggers, it requires two things. First, a walkable-mask min-range check whose
 * range comes from MinRangeGetter, which acts as an angle gate. Second, a clear jump path from the
 * assassin to the target. It also adds a crowd hotspot effect on the rule owner.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using Assets.Scripts.Animation;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
	using static Assets.Scripts.Mission.Logic.RuleSystem.Triggers.EntityInRange;
	using Assets.Scripts.Mission.Logic.StateMachines;
	using Assets.Scripts.Mission.Logic.Stats;
	using Assets.Scripts.Mission.Motion;
	using UnityEngine;
	using SolraDor.Utils.Extensions;
	using SharedBaseLib.System;

	public class AssassinationAirRule : AssassinationRuleBase
	{
		public AssassinationAirRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
			: base(_ruleDefinition, _parameters, EStateType.PlayerMain_AssassinationAir)
		{
			// Add mandatory to check that there's no obstacle between the player and the target
			AddMandatoryTrigger(new EntityInMinRangeSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, NavMeshLayers.WalkableLayerMaskPreset, true, MinRangeGetter));

			// Add mandatory to check that the parcour path is clear
			AddMandatoryTrigger(new TargetPredicateSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload, CanJump));

			// Add crowd hotspot effect
			AddEffect(new AddCrowdHotspotSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, 0.0f, 20.0f, 15.0f, true, 0.0f, 0.0f, ReactionType.Invalid));
		}

		/// <summary>
		/// Treats the payload target as an EnemyCharacter to get its position, then delegates the
		/// whole check to ParcourHelper.IsJumpPathClear.
		/// </summary>
		private bool CanJump(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetId)
		{
			Entity target = _targetId.Entity;
			Vector3 assassinPosition = _entity.Position;
			Vector3 enemyPosition = ((EnemyCharacter) target).Position;
			return ParcourHelper.IsJumpPathClear(assassinPosition, enemyPosition);
		}

		private float MinRangeGetter(AssassinCharacter _entity, EntityId _targetId, IBuffedStatsCollectionHandle _stats)
		{
			Vector3 diffVector = _targetId.GetEntity<IPositionEntity>().Position - _entity.Position;
			// Gives the angle of the offset from vertical, computed as atan(horizontal / height).
			// For example, 3 horizontal and 3 up gives 45 degrees, which passes. 4 horizontal and
			// 2 up gives about 63.4 degrees, which fails. A target below gives a negative angle,
			// and Abs makes that case symmetric.
			float angle = Mathf.Atan(diffVector.LengthXZ() / diffVector.y) * Mathf.Rad2Deg;
			if (Mathf.Abs(angle) > 50f)
			{
				return float.MaxValue; // => Trigger will fail, skill not available
			}
			else
			{
				// Within 50 degrees of vertical, the required minimum range is zero.
				return 0f;
			}
		}

	}
}
