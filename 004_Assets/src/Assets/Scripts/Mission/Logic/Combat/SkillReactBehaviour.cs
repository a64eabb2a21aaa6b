/*
 * Handles the receiving side of a skill hit. Start checks the character's condition in a fixed
 * order. A disallowed reaction type hands over to External, and a knocked-down character gets a
 * substituted on-ground hurt reaction. Zero health switches to Die, and a pending condition change
 * is applied before handing over to External. Otherwise the reaction plays only when the effect's
 * event matches the reaction's trigger event. Update re-applies the reaction parameters until a
 * state inside its WaitForHash machine is entered; afterwards a wait or strafe state returns to
 * Idle and a Reaction state machine hands over to External.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;
using EAnimAllowed = Assets.Scripts.Mission.Logic.StateMachines.CharacterCondition.EAnimAllowed;

namespace Assets.Scripts.Mission.Logic.Combat
{
    public class SkillReactBehaviour : CombatBehaviour
    {
        /// <summary>
        /// True once the reaction has started, or set directly by Start when the event did not
        /// match and nothing is played.
        /// </summary>
        private bool m_playedAnimation;

        public SkillReactBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.SkillReact; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);
            m_playedAnimation = false;

            Participant.KnowinglyInCombat = true;
            Participant.LookAtDisable();

            SkillParams = _params[0] as IParams;
            Character character = Participant.GameEntity.Cast<Character>();
            CharacterCondition condition = character.CharacterStateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;

            // Branch order matters: knockdown is tested before zero health, so a knocked-down
            // character with no health gets the ground hurt reaction rather than Die. That
            // substituted reaction is not played here; m_playedAnimation stays false, so Update
            // starts it.
            if (!condition.IsAnimationAllowed(SkillParams.ReactAnimationType))
            {
                Participant.SwitchBehaviour(ECombatBehaviourType.External);
            }
            else if(condition.CurrentStateType == EStateType.CharacterCondition_Knockdowned)
            {
                //knockdown is not dead, but has some of the same restrictions.
                SkillParams = new Params
                              {
                                      Source = SkillParams.Source,
                                      AllowReact = SkillParams.AllowReact,
                                      Condition = SkillParams.Condition,
                                      ReactAnimation = new ReactAnimation
                                      {
                                              AttackMelee = AttackMeleeType.Invalid,
                                              AttackMeleeDie = AttackMeleeType.Invalid,
                                              Reaction = ReactionType.GetHurtOnGround,
                                              ActionUpperBody = ActionTypeUpperBody.Invalid,
                                              WaitForHash = AnimationStateMachineHashes.StateMachine_PushBack,
                                              ReactionEvent = AnimatorEventType.Hit,
                                              ReactionDie = ReactionType.GetHurtOnGround,
                                              
                                      },
                                      CurrentEvent = SkillParams.CurrentEvent,
                                      ReactAnimationType = SkillParams.ReactAnimationType,
                };
            }
            else if (CharacterHelper.GetHasZeroHealth(character))
            {
                // Die receives the attacker and the original react animation as its parameters.
                Participant.SwitchBehaviour(ECombatBehaviourType.Die, SkillParams.Source, SkillParams.ReactAnimation);
            }
            else if(SkillParams.Condition != EStateType.Invalid)
            {
                // The condition change is applied first, then this behaviour hands off to External
                // at once.
                condition.ExternalChange(SkillParams.Condition);
                Participant.SwitchBehaviour(ECombatBehaviourType.External);
            }
            else if(SkillParams.CurrentEvent == SkillParams.ReactAnimation.ReactionEvent)
            {
                PlayAnimation();
            }
            else
            {
                // Events other than the reaction's trigger play nothing. Marking the reaction as
                // played stops Update from starting it and lets React accept the next hit when
                // AllowReact is set.
                m_playedAnimation = true;
            }
        }

        public override void End()
        {
            base.End();
            Animator.speed = 1f;

            // The parameters are still set only when the reaction never reached its WaitForHash
            // state, so they are cleared here to keep them from triggering later.
            if (!m_playedAnimation)
            {
                Animator.SetCurrentReactionType(ReactionType.Invalid);
                Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            }
        }

        public override bool Act()
        {
            return false;
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            // Further effects from the same attacker are always accepted while it is still in
            // SkillAct, so multi-hit skills restart this reaction. Other sources must wait until
            // the reaction has started and the skill allows interruption.
            if (_source != null
                && ReferenceEquals(SkillParams.Source, _source)
                && _source.ActiveBehaviour.BehaviourType == ECombatBehaviourType.SkillAct)
            {
                return true;
            }
            
            return m_playedAnimation && SkillParams.AllowReact;
        }

        public override void Update()
        {
            if (!m_playedAnimation)
            {
                PlayAnimation();
            }

            Participant.FollowAgent();
        }

        public override void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // Before the reaction starts, only its WaitForHash ancestor is sought. Afterwards, at
            // each ancestor level, wait states are checked before the Reaction machine.
            for (AnimatorStateMachineStatic.StateMachine parent = _state.State.ParentStateMachine;
                 parent != null;
                 parent = parent.ParentStateMachine)
            {
                if (!m_playedAnimation)
                {
                    if (parent.CompareNameHash(SkillParams.ReactAnimation.WaitForHash))
                    {
                        Animator.SetCurrentReactionType(ReactionType.Invalid);
                        Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                        m_playedAnimation = true;
                        break;
                    }
                }
                else
                {
                    if (parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatWait)
                        || parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_HighLowProfileWait)
                        || parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatStrafe))
                    {
                        Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                        break;
                    }
                    
                    if (parent.CompareNameHash(AnimationStateMachineHashes.StateMachine_Reaction))
                    {
                        Participant.SwitchBehaviour(ECombatBehaviourType.External);
                        break;
                    }
                }
            }
        }

        private void PlayAnimation()
        {
            m_playedAnimation = false;
            Participant.AttackWasKillMove = false;
            Participant.AttackHasHit = false;
            Agent.ResetPath();

            // Computed from the two characters before any turn, so the direction parameters below
            // use the unturned angle.
            Vector3 reactionAngle = CombatHelper.ReactionDirectionAngle(SkillParams.Source.Character, Participant.Character);

            // With a negative z, the participant turns to face directly away from the attacker,
            // toward the point mirrored from the attacker through its own position.
            if (reactionAngle.z < 0.0f)
            {
                CharacterHelper.FacePosition(Participant, Participant.Position + (Participant.Position - SkillParams.Source.Character.Position));
            }
            
            Animator.SetCurrentReactionType(SkillParams.ReactAnimation.Reaction);
            Animator.SetCurrentAttackMeleeType(SkillParams.ReactAnimation.AttackMelee);
            Animator.SetCurrentActionTypeUpperBody(SkillParams.ReactAnimation.ActionUpperBody);
            Animator.SetCurrentReactionDirectionX(reactionAngle.x);
            Animator.SetCurrentReactionDirectionZ(reactionAngle.z);
            Animator.SetCurrentMovementState(MovementState.Idle);
        }

        /// <summary>
        /// Built by SkillActBehaviour.OnReactSkillEffectEvent. A Condition of EStateType.Invalid
        /// means no condition change, and AllowReact decides whether other sources may interrupt
        /// once the reaction runs.
        /// </summary>
        public interface IParams
        {
            CombatParticipant Source { get; }
            IReactAnimation ReactAnimation { get; }
            AnimatorEventType CurrentEvent { get; }
            EStateType Condition { get; }
            bool AllowReact { get; }
            EAnimAllowed ReactAnimationType { get; }
        }

        public class Params : IParams
        {
            public CombatParticipant Source { get; set; }
            public IReactAnimation ReactAnimation { get; set; }
            public AnimatorEventType CurrentEvent { get; set; }
            public EStateType Condition { get; set; }
            public bool AllowReact { get; set; }
            public EAnimAllowed ReactAnimationType { get; set; }
        }

        private IParams SkillParams { get; set; }
    }
}
