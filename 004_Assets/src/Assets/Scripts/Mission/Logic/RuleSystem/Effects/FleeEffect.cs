/*
 * Starts a player flee request and keeps an effect instance that clears the player's fleeing
 * highlight when it ends. Apply notifies the combat controller and then returns the instance. The
 * instance's Update ends it as soon as the assassin is hiding. After a half-second minimum, it
 * also ends it once the "Flee_From_Combat" skill is no longer active.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    /// <summary>
    /// For 'Flee from combat' skill.
    /// </summary>
    internal class FleeEffect : SkillEffectBase<PlayerCharacter, ISkillPayload>
    {
        public FleeEffect(IRule _owner, ETargetSource _targetSource)
        : base(EEffectType.Action, _owner, _targetSource)
        {
        }

        protected override IEffectInstance Apply(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);
   
            CombatController.Instance.PlayerWantsToFlee();
            return new FleeEffectInstance(this);
        }


        private class FleeEffectInstance : EffectInstanceBase
        {
            /// <summary>
            /// Seconds during which only hiding can end the instance; the skill-active check waits
            /// for this timer.
            /// </summary>
            private const float EffectMinTime = 0.5f;

            private readonly Utilities.SimpleGameTimer m_minTimer = new Utilities.SimpleGameTimer();

            public FleeEffectInstance(IEffect _effect)
            : base(_effect)
            {
                m_minTimer.Start(EffectMinTime);
            }


            public override bool Update(Components.IRulesCarrier _entity)
            {
                // The entity is cast to AssassinCharacter and to ISkillsCarrier without checks, so
                // this instance must only be updated on an entity that is both.
                if (((AssassinCharacter)_entity).GetIsHiding() ||
                    (m_minTimer.IsFinished && !((Components.ISkillsCarrier)_entity).Skills.GetIsActive("Flee_From_Combat".ToEnum<UI.LogicInterface.SkillTypes>())))
                {
                    Abort(_entity);
                    return false;
                }

                return true;
            }

            public override void Abort(Components.IRulesCarrier _entity)
            {
                // Abort ignores its argument and clears the Fleeing highlight on
                // PlayerHelper.Entity; Update calls it itself before returning false.
                PlayerHelper.Entity.Highlight.RemoveMode(Components.Highlight.EHighlightLayer.Fleeing);
            }
        }
    }
}
