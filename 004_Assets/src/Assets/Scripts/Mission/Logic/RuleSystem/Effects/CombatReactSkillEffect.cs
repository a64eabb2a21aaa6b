/*
 * Stores the animator event, react flag, reaction animation type and an optional condition, then
 * passes the effect itself to the source participant's SkillActBehaviour so that behaviour can
 * read these settings. The target comes from the payload. If the participant's active behaviour is
 * not a SkillActBehaviour, Verify reports the given message and the event is not passed on. The
 * base instance is returned in both cases.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterCondition;
using EAnimAllowed= Assets.Scripts.Mission.Logic.StateMachines.CharacterCondition.EAnimAllowed;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class CombatReactSkillEffect : ParticipantCarrierSkillEffectBase<PlayerCharacter, IEntityIdSkillPayload>
    {
        /// <summary>
        /// Condition defaults to EStateType.Invalid when not given.
        /// </summary>
        public CombatReactSkillEffect( IRule _owner, AnimatorEventType _animatorEvent, bool _allowReact, EAnimAllowed _reactAnimType, EStateType _condition = EStateType.Invalid)
            : base( EEffectType.CombatReactSkill, _owner, ETargetSource.Payload )
        {
            AnimatorEvent = _animatorEvent;
            AllowReact = _allowReact;
            ReactAnimType  = _reactAnimType;
            Condition = _condition;
        }

        protected override IEffectInstance Apply( PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats )
        {
            IEffectInstance effectInstance = base.Apply( _entity, _stats );

            SkillActBehaviour skillActBehaviour = SourceParticipant.ActiveBehaviour as SkillActBehaviour;
            if (Engine.Helpers.Verify( skillActBehaviour != null, "Participant not in SkillActBehaviour as expected."))
            {
                // Passes this whole effect, so the behaviour reads the properties below from it.
                skillActBehaviour.OnReactSkillEffectEvent( this );
            }

            return effectInstance;
        }

        public EStateType Condition { get; private set; }
        public AnimatorEventType AnimatorEvent { get; private set; }
        public bool AllowReact { get; private set; }
        public EAnimAllowed ReactAnimType { get; private set; }
    }
}
