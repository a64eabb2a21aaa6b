/*
 * Holds the logic shared by both smoke-bomb rules. It gathers the characters caught in the cloud
 * and gives them a last-known-area payload, and moves an active combat toward its end. A predicate
 * tells when every combat participant is ready to exit, and a crowd-hotspot effect uses fixed
 * settings. Subclasses choose where FX spawn through SpawnPosGetter and which entity the collector
 * centres on through the ETargetSource they pass.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    using static Assets.Scripts.Mission.Definitions.ProjectileData;
    using static Assets.Scripts.Mission.Definitions.RuleData;
    using Assets.Scripts.Mission.Logic.Combat;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
    using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
    using Assets.Scripts.Mission.Logic.Stats;
    using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using SharedBaseLib.Core;
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class ThrowSmokeBombRuleBase : SkillRuleBase<AssassinCharacter>
    {
        protected ThrowSmokeBombRuleBase(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
        }

        protected abstract UnityEngine.Vector3 SpawnPosGetter(ISkillsCarrier _entity, EntityId _targetEntityId, IBuffedStatsCollectionHandle _stats);

        /// <summary>
        /// Fills _targetEntityIds for the buff effect and records the cloud's area in each target's
        /// SmokeBombed condition.
        /// </summary>
        protected void CollectTargetsAndSetLastKnownPos(AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, ISkillPayload _payload, BBList<EntityId> _targetEntityIds)
        {
            float radius;
            // The stat handle is scoped by using, so it is disposed once the radius is read.
            using (var handle = this.StatValueCollection.Apply(_entity))
            {
                radius = handle.Get_float(EStatType.Rule_EffectRadius);
                // Rule_EffectRadius is scaled by the hireling-level processor before use.
                radius = (float)RulesHelper.LinearHirelingLevelValueProcessor2_float(_entity, handle, radius);
            }

            // The centre is whatever entity _targetEntityId names: the thrower or the payload
            // target, depending on the caller's ETargetSource.
            var mockEntity = _targetEntityId.GetEntity<IPositionEntity>();
            var center = mockEntity.Position;

            var entities = LogicMain.EntityManager.CollectEntitiesInRadius<Character>(center, radius);
            // The area stored in conditions is capped at 4. A radius of 6 stores 4, and a radius
            // of 3 stores 3, while collection still uses the full radius.
            var mosaicRadius = Mathf.Min(radius, 4f);
            foreach (var entity in entities)
            {
                // Skips every AssassinCharacter, any character whose stats lack
                // ICharacterConditionStats, and dead characters.
                if (entity is AssassinCharacter ||
                    entity.EntityStats is ICharacterConditionStats == false ||
                    CharacterHelper.GetIsDead(entity))
                {
                    continue;
                }

                _targetEntityIds.Add(entity.Id);

                var carrier = entity.StateMachines as ICharacterConditionCarrier;
                if (carrier != null)
                {
                    // Characters whose state machines are not an ICharacterConditionCarrier are
                    // still targeted, but get no last-known area.
                    var payload = carrier.CharacterCondition.GetPayload<States.LastKnownAreaState.Payload>(Logic.StateMachines.EStateType.CharacterCondition_SmokeBombed);
                    payload.Set(center, mosaicRadius);
                }
            }
        }

        /// <summary>
        /// Changes the mode only from NotInProgress, so a second call, or one made after an exit
        /// has begun, leaves the mode as it is.
        /// </summary>
        protected IEffectInstance OnHaltCombat(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _payload)
        {
            var combat = CombatController.Instance;
            if (CombatController.IsActive && combat.PlayerExitCombatMode == ExitCombatMode.NotInProgress)
            {
                combat.PlayerExitCombatMode = ExitCombatMode.EndOfCombatImminent;
            }

            return null;
        }

        /// <summary>
        /// Returns true when no combat is active, and false as soon as any participant is not
        /// ready.
        /// </summary>
        protected bool AllReadyForExitCondition(IEffect _effect, AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, ISkillPayload _payload)
        {
            if (!CombatController.IsActive)
            {
                return true;
            }

            var combat = CombatController.Instance;
            var count = combat.ParticipantCount();
            for (var i = 0; i < count; ++i)
            {
                var participant = combat.GetParticipant(i);
                if (!participant.ReadyForExitCombat())
                {
                    return false;
                }
            }

            // With combat active but zero participants, this returns false, so the delayed effects
            // keep waiting.
            return count > 0;
        }

        /// <summary>
        /// A preset used by both rules: fixed hotspot constructor arguments with SmokeBombReaction
        /// as the reaction type.
        /// </summary>
        protected class AddCrowdHotspotEffect : AddCrowdHotspotSkillEffect<AssassinCharacter, IEntityIdSkillPayload>
        {
            public AddCrowdHotspotEffect(IRule _owner, ETargetSource _targetSource) : base(_owner, _targetSource, 0f, 15f, 20f, true, 7.5f, 5f, Assets.Scripts.Animation.ReactionType.SmokeBombReaction)
            {
            }
        }
    }
}
