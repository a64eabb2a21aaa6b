/*
 * Plays a threat animation toward NextTarget, choosing one of a small set of variants by index.
 * Start picks an index if none is held yet. Taunt then locks the target, and PlayTauntAnimation
 * sets the action type and NPC id. Update re-applies those while turning toward the current
 * target. A transition into the Threaten state machine marks the taunt as started and draws a
 * different index for the next taunt, and a later transition into a wait or strafe state switches
 * to Idle.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Combat
{
    public class TauntBehaviour : CombatBehaviour
    {
        private const int InvalidAnimationIndex = -1;

        private bool m_playedAnimation;
        /// <summary>
        /// Kept across Start calls so the next taunt can avoid repeating the last variant; begins
        /// at InvalidAnimationIndex so the first Start draws one.
        /// </summary>
        private int m_animationIndex = InvalidAnimationIndex;

        protected IActAnimation ActAnimation { get; set; }
        protected IReactAnimation ReactAnimation { get; set; }

        public TauntBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.Taunt; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            m_playedAnimation = false;
            // Any value below 1, including InvalidAnimationIndex, triggers a fresh random pick.
            if (m_animationIndex < 1)
            {
                m_animationIndex = LogicMain.Random.Rand(1, 3);
            }
            
            Taunt();
        }

        public override void End()
        {
            base.End();
            Animator.speed = 1f;
            Animator.SetCurrentActionType(ActionType.Invalid);
        }

        public override void Update()
        {
            if (!m_playedAnimation)
            {
                PlayTauntAnimation();
            }

            CombatParticipant target = Participant.CurrentTarget;

            if (target != null)
            {
                Vector3 goalPosition = target.Position;
                // Turns toward the target each frame with a fixed damping of 0.1.
                CharacterHelper.FacePosition(Participant, goalPosition, 0.1f);
            }

            Participant.LookAtDisable();
        }

        public override bool Act()
        {
            return false;
        }

        public override void OnAnimatorTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _transition)
        {
            for (AnimatorStateMachineStatic.StateMachine parent = _transition.Transition.TargetState.ParentStateMachine;
                parent != null;
                parent = parent.ParentStateMachine)
            {
                // Reacts only to the first Threaten transition; the break keeps the wait test from
                // running in the same call.
                if (!m_playedAnimation
                    && parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_Threaten))
                {
                    m_playedAnimation = true;
                    // Clearing the action type stops the threat from replaying.
                    Animator.SetCurrentActionType(ActionType.Invalid);
                    // Picks the variant for the next taunt from the same range, passing the
                    // current one so it is not repeated.
                    m_animationIndex = CombatHelper.RandomWithoutRepetition(1, 3, m_animationIndex);
                    break;
                }

                if (m_playedAnimation)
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
        }

        private void Taunt()
        {
            CombatParticipant target = Participant.NextTarget;

            // Without a target, the behaviour hands over to Idle before changing any animator
            // state.
            if (target == null)
            {
                Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                return;
            }

            Participant.CurrentTarget = target;

            Agent.ResetPath();
            Animator.speed = 1f;

            PlayTauntAnimation();
        }

        private void PlayTauntAnimation()
        {
            Animator.SetCurrentMovementState(MovementState.Idle);
            Animator.SetCurrentReactionType(ReactionType.Invalid);
            Animator animator = AnimationController.Animator;
            // Sends the stored variant index as the NPC id parameter alongside the Threat action
            // type.
            animator.SetCurrentNpcId(m_animationIndex);
            animator.SetCurrentActionType(ActionType.Threat);
            m_playedAnimation = false;
        }
    }
}
