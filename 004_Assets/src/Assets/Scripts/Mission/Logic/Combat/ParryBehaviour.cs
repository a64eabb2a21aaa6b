/*
 * Drives a participant's parry against an attacker. Start turns the participant toward the source,
 * and PlayReactAnimation writes the reaction parameters into the animator. Update repeats that
 * every frame until a state inside the ParryDeflect state machine is entered. That entry clears
 * the parameters and sets m_playedAnimation. After it, React accepts new reactions, and a later
 * wait or strafe state hands control back to Idle. A combo event during the parry can instead
 * switch straight to Attack when an action is queued.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Combat
{
    internal class ParryBehaviour : CombatBehaviour
    {
        /// <summary>
        /// False while the reaction parameters still need re-applying each Update; set true only
        /// when a ParryDeflect state is entered.
        /// </summary>
        private bool m_playedAnimation;
        private IReactAnimation m_reactAnimation;

        public ParryBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.Parry; }
        }

        public override void Update()
        {
            if (!m_playedAnimation)
            {
                PlayReactAnimation();
            }
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            // Refuses every reaction until the deflect has actually started.
            return m_playedAnimation;
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // _params must hold the attacking participant at index 0 and the reaction animation at
            // index 1; the casts throw on other types.
            CombatParticipant source = (CombatParticipant)_params[0];
            m_reactAnimation = (IReactAnimation)_params[1];

            Agent.ResetPath();
            PlayReactAnimation();

            // Setting both targets to the attacker lets the same-target test in OnComboEvent pass
            // unless NextTarget changes in the meantime.
            Participant.NextTarget = source;
            Participant.CurrentTarget = source;
            Participant.LookAtDisable();

            CharacterHelper.FacePosition(Participant, source.Position);
        }

        public override void End()
        {
            base.End();
            // Restores the animator parameters the parry set, so the next behaviour does not
            // inherit them.
            Animator.SetCurrentComboAttack(Flag.False);
            Animator.SetCurrentReactionType(ReactionType.Invalid);
            Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            Animator.speed = 1f;
        }

        public void PlayReactAnimation()
        {
            Animator.SetCurrentReactionType(m_reactAnimation.Reaction);
            Animator.SetCurrentAttackMeleeType(m_reactAnimation.AttackMelee);
            Animator.SetCurrentMovementState(MovementState.Idle);
            Animator.SetCurrentComboAttack(Flag.False);
            m_playedAnimation = false;
        }

        public override void OnComboEvent(AnimatorEvent _event)
        {
            base.OnComboEvent(_event);

            // A queued action becomes an attack only if a next target exists and either combo
            // target changes are enabled or the queued target is still the current one; otherwise
            // the combo flag is cleared so the animator does not chain.
            if (Participant.ActionQueued && Participant.NextTarget != null
                && (CombatController.EnableComboChangeTarget || (ReferenceEquals(Participant.NextTarget, Participant.CurrentTarget))))
            {
                Participant.ConsumeAction();
                Participant.SwitchBehaviour(ECombatBehaviourType.Attack, true);
            }
            else
            {
                Animator.SetCurrentComboAttack(Flag.False);
            }
        }

        public override void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // Walks outward from the entered state's parent. At each level the ParryDeflect test
            // runs before the wait test, so the first matching ancestor decides.
            for (AnimatorStateMachineStatic.StateMachine parent = _state.State.ParentStateMachine;
                 parent != null;
                 parent = parent.ParentStateMachine)
            {
                if (parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_ParryDeflect))
                {
                    Animator.SetCurrentReactionType(ReactionType.Invalid);
                    Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                    Animator.SetCurrentComboAttack(Flag.Unset);
                    m_playedAnimation = true;
                    break;
                }

                // Wait and strafe states end the parry only after the deflect has been seen, so
                // entering them before that is ignored.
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
    }
}
