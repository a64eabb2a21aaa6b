/*
 * Runs the attacking side of a skill. Start locks onto NextTarget, records the start time and
 * position, and writes the act animation parameters. Update re-applies them until a transition
 * into the animation's WaitForHash state machine is seen, and that transition fixes
 * m_targetHitTime. Until the hit lands, Update slides the participant toward striking distance and
 * turns it toward its target. When the animation raises a react skill effect,
 * OnReactSkillEffectEvent asks the target's active behaviour whether it accepts a reaction. If it
 * does, the target switches into SkillReact with this skill's react animation, and a later wait or
 * strafe state returns this participant to Idle.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Combat
{
    public class SkillActBehaviour : CombatBehaviour
    {
        private bool m_playedAnimation;
        /// <summary>
        /// Position and time recorded at Start; AdjustHitPosition interpolates from them toward the
        /// hit point.
        /// </summary>
        private Vector3 m_baseHitPosition;
        private float m_baseHitTime;
        /// <summary>
        /// Set from CombatController when the act animation begins; AdjustHitPosition treats it as
        /// the moment the strike should connect.
        /// </summary>
        private float m_targetHitTime;
        private IParams SkillParams { get; set; }

        public SkillActBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.SkillAct; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // _params[0] must implement IParams; the cast throws otherwise.
            SkillParams = (IParams) _params[0];
            m_playedAnimation = false;
            CombatParticipant target = Participant.NextTarget;

            // Without a queued target there is nothing to attack, so the behaviour hands over to
            // Idle before changing any state.
            if (target == null)
            {
                Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                return;
            }

            Participant.CurrentTarget = target;
            Participant.AttackWasKillMove = false;
            Participant.AttackHasHit = false;

            Agent.ResetPath();
            m_baseHitTime = LogicMain.CurrentTime;
            m_baseHitPosition = Participant.Position;
            PlayAnimation();
        }

        public override bool Act()
        {
            return false;
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            // Returns false for every source. A participant in the middle of a skill is therefore
            // never switched into SkillReact by another attacker's OnReactSkillEffectEvent.
            return false;
        }

        public override void Update()
        {
            if (!m_playedAnimation)
            {
                PlayAnimation();
            }

            // Movement correction stops once AttackHasHit is set or the target is lost.
            if (!Participant.AttackHasHit && Participant.CurrentTarget != null)
            {
                AdjustHitPosition();
            }

            Participant.FollowAgent();
        }

        public void OnReactSkillEffectEvent(CombatReactSkillEffect _effect)
        {
            CombatParticipant target = Participant.CurrentTarget;

            if (target == null)
            {
                return;
            }

            // The target's current behaviour decides whether it can be interrupted. For example, a
            // SkillReactBehaviour started by this same attacker accepts, so repeated effects of
            // one skill restart the reaction.
            if (target.ActiveBehaviour.React(Participant))
            {
                var skillReactParams = new SkillReactBehaviour.Params
                                       {
                                               Source = Participant,
                                               ReactAnimation = SkillParams.ReactAnimation,
                                               CurrentEvent = _effect.AnimatorEvent,
                                               Condition = _effect.Condition,
                                               AllowReact = _effect.AllowReact,
                                               ReactAnimationType = _effect.ReactAnimType,
                                       };

                target.SwitchBehaviour(ECombatBehaviourType.SkillReact, skillReactParams);
            }
        }

        public override void OnAnimatorTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _transition)
        {
            if (m_playedAnimation)
            {
                return;
            }

            // Checks every ancestor of the transition's target state, so a WaitForHash on any
            // enclosing state machine counts.
            for (AnimatorStateMachineStatic.StateMachine parent = _transition.Transition.TargetState.ParentStateMachine;
                parent != null;
                parent = parent.ParentStateMachine)
            {
                if (parent.CompareNameHash(SkillParams.ActAnimation.WaitForHash))
                {
                    m_playedAnimation = true;
                    // Clearing the act parameters keeps the animator from starting the skill again
                    // once it is under way.
                    Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                    Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
                    m_targetHitTime = CombatController.GetTargetHitTime(this, SkillParams.ActAnimation.AttackMelee);
                    Animator.speed = 1f;
                    break;
                }
            }
        }

        public override void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            if(!m_playedAnimation)
            {
                return;
            }

            for (AnimatorStateMachineStatic.StateMachine parent = _state.State.ParentStateMachine;
                 parent != null;
                 parent = parent.ParentStateMachine)
            {
                if (parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatWait)
                    || parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_HighLowProfileWait)
                    || parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatStrafe))
                {
                    Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                    break;
                }
            }
        }

        private void PlayAnimation()
        {
            Animator.SetCurrentAttackMeleeType(SkillParams.ActAnimation.AttackMelee);
            Animator.SetCurrentActionTypeUpperBody(SkillParams.ActAnimation.ActionUpperBody);
            Animator.SetCurrentComboAttack(Flag.False);
        }

        private void AdjustHitPosition()
        {
            if (LogicMain.CurrentTime < m_targetHitTime)
            {
                float remainingTime = m_targetHitTime - LogicMain.CurrentTime;

                Vector3 currentPosition = Participant.Position;
                Vector3 targetPosition = Participant.CurrentTarget.Position;
                Vector3 direction = targetPosition - Participant.Position;
                Vector3 directionNormal = direction.normalized;
                float distance = direction.magnitude;
                // Aim point on the line to the target, HitDistance short of it, or the
                // participant's own position when it is already closer than HitDistance.
                Vector3 goalStart = targetPosition - (directionNormal * Mathf.Min(distance, CombatController.HitDistance));
                // Progress runs from 0 at Start to 1 at the hit time. Started at 10.0 s, hit at
                // 11.0 s, now 10.5 s: remaining is 0.5, so the goal lies halfway between the start
                // position and the aim point.
                Vector3 goalPosition = Vector3.Lerp(m_baseHitPosition, goalStart, 1.0f - remainingTime / (m_targetHitTime - m_baseHitTime));
                // Damping shrinks to zero as the hit time approaches, so the correction tightens.
                float damping = remainingTime * CombatController.HitCorrectionDamping;
                
                // The lerp factor is FrameTime/(FrameTime+damping). With FrameTime 0.02 and
                // damping 0.02 the participant moves halfway to the goal this frame; at damping 0
                // it lands exactly on the goal.
                Participant.Position = Vector3.Lerp(currentPosition, goalPosition, LogicMain.FrameTime / (LogicMain.FrameTime + damping));
                CharacterHelper.FacePosition(Participant, Participant.CurrentTarget.Position, damping);
                Participant.LookAtDisable();
            }
            else
            {
                // Once the hit time has passed, only the facing is corrected, using the full
                // damping constant.
                CharacterHelper.FacePosition(Participant, Participant.CurrentTarget.Position, CombatController.HitCorrectionDamping);
                Participant.LookAtDisable();
            }
        }

        /// <summary>
        /// Passed as _params[0] to Start; the react animation is forwarded to the target in
        /// OnReactSkillEffectEvent.
        /// </summary>
        public interface IParams
        {
            IActAnimation ActAnimation { get; }
            IReactAnimation ReactAnimation { get; }
        }

        public class Params : IParams
        {
            public IActAnimation ActAnimation { get; set; }
            public IReactAnimation ReactAnimation { get; set; }
        }
    }

    /// <summary>
    /// Animator parameters for the acting side; WaitForHash names the state machine whose entry
    /// confirms the animation has started.
    /// </summary>
    public class ActAnimation : ISkillAnimation, IActAnimation
    {
        public AttackMeleeType AttackMelee { get; set; }
        public ActionTypeUpperBody ActionUpperBody { get; set; }
        public AnimatorStateMachineStatic.StateMachineHashValue WaitForHash { get; set; }

        public override string ToString()
        {
            return "ActAnimation" + AttackMelee.ToString();
        }
    }

    /// <summary>
    /// Animator parameters for the reacting side. It carries a separate pair for a dying reaction
    /// and the event type that SkillReactBehaviour requires before it plays the reaction.
    /// </summary>
    public class ReactAnimation : ISkillAnimation, IReactAnimation
    {
        public ReactionType Reaction { get; set; }
        public AttackMeleeType AttackMelee { get; set; }
        public ReactionType ReactionDie { get; set; }
        public AttackMeleeType AttackMeleeDie { get; set; }
        public AnimatorEventType ReactionEvent { get; set; }
        public ActionTypeUpperBody ActionUpperBody { get; set; }
        public AnimatorStateMachineStatic.StateMachineHashValue WaitForHash { get; set; }

        public override string ToString()
        {
            return "ReactAnimation" + Reaction.ToString();
        }
    }
}
