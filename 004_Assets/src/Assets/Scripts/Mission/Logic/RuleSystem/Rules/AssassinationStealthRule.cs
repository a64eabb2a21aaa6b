/*
 * Stealth assassination rule that switches into PlayerMain_AssassinationStealth through the
 * no-parkour base. It adds a non-mandatory HidingInPatrol-category trigger. For courtesan patrols
 * that trigger requires the target to be lured by music, and for other patrol types it always
 * passes. OnAssassinationFromPatrol is added with AddEffectFront. That effect restarts the
 * patrol's sidetrack when the player is hiding in the patrol and the target is the entity at the
 * hiding spot. A quieter crowd hotspot is added with AddEffect.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
	using System.Collections.Generic;
	using AcierProtocol;
	using Assets.Scripts.Animation;
	using static Assets.Scripts.Mission.Definitions.PatrolData;
	using static Assets.Scripts.Mission.Definitions.RuleData;
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
	using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
	using Assets.Scripts.Mission.Logic.StateMachines;
	using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;
	using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.HidingInPatrolState;
	using Assets.Scripts.Mission.Logic.Stats;
	using UnityEngine;
	using SharedBaseLib.Core;
	using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;
	using PatrolComponent = Assets.Scripts.Mission.Logic.Components.Patrol;

	public class AssassinationStealthRule : AssassinationNoParkourRuleBase
	{
		public AssassinationStealthRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
			: base(_ruleDefinition, _parameters, EStateType.PlayerMain_AssassinationStealth)
		{
			// Add a trigger for patrol courtesans scenario
			AddTrigger(new TargetPredicateSkillTrigger<AssassinCharacter, IEntityIdSkillPayload>(this, SkillFrequency, ETriggerCategoryFlags.HidingInPatrol, ETargetSource.Payload, CourtesansPredicate));

			AddEffectFront(new ActionSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, OnAssassinationFromPatrol));

			AddEffect(new AddCrowdHotspotSkillEffect<AssassinCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, 0.5f, 10.0f, 5.0f, false, 0.0f, 0.0f, ReactionType.Invalid));
		}

		/// <summary>
		/// Reads the HidingInPatrol payload without checking the current state. Any non-courtesan
		/// patrol passes, and a missing target entity fails. A target without a condition carrier
		/// passes; otherwise it must be in CharacterCondition_LuredBySweetMusic.
		/// </summary>
		private static bool CourtesansPredicate(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetId)
		{
			PlayerMain playerMain = _entity.PlayerMainCarrier.PlayerMain;
			HidingInPatrolPayload payload = playerMain.GetPayload<HidingInPatrolPayload>(EStateType.PlayerMain_HidingInPatrol);
			Patrol patrol = payload.PatrolId.GetEntity<Patrol>();

			IPatrolDefinition patrolDefinition = patrol.PatrolDefinition.Definition;
			if (patrolDefinition.Type != EPatrolType.COURTESANS)
			{
				return true;
			}
			Character targetEntity = _targetId.TryGetEntity<Character>();
			if (targetEntity == null)
			{
				return false;
			}
			var carrier = targetEntity.CharacterStateMachines as ICharacterConditionCarrier;
			return (carrier == null || carrier.CharacterCondition.CurrentStateType == EStateType.CharacterCondition_LuredBySweetMusic);
		}

		private IEffectInstance OnAssassinationFromPatrol(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetentityid, ISkillPayload _payload)
		{
			PlayerMain playerMain = _entity.PlayerMainCarrier.PlayerMain;

			// Every path returns null, so this effect creates no effect instance and acts only
			// through the sidetrack call.
			if (playerMain.CurrentStateType != EStateType.PlayerMain_HidingInPatrol)
			{
				return null;
			}

			// If not we follow the courtesans
			HidingInPatrolPayload payload = playerMain.GetPayload<HidingInPatrolPayload>(EStateType.PlayerMain_HidingInPatrol);
			Patrol patrol = payload.PatrolId.GetEntity<Patrol>();
			PatrolComponent patrolComp = patrol.PatrolComponent;
			// Both conditions are needed: the target must be the entity at the hiding spot, and
			// the patrol must already be on a sidetrack.
			if (patrolComp.EntityAtHidingSpot != _targetentityid || !patrolComp.IsOnSidetrack)
			{
				return null;
			}
			// RoundToInt(20.0f) gives a radius override of 20.
			int sidetrackRadiusOverride = Mathf.RoundToInt(20.0f);
			// The sidetrack restarts at the patrol component's current position.
			patrolComp.StartSidetrack(patrolComp.Position, false, true, sidetrackRadiusOverride);
			return null;
		}
	}
}
