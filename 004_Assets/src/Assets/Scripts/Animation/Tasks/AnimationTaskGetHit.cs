/*
 * Hit and death reaction task: OnEnter works out a reaction direction from the hit source, or a
 * random one, and writes the reaction type, direction and melee type to the animator. The
 * knocked-down, dying and ordinary hit cases each choose a different reaction. OnStateEntered
 * watches the base layer until a state inside the GetHit, PushBack or Die machines is entered,
 * then clears the trigger parameters; a death finishes right away, and otherwise the task finishes
 * on the next state entered on that layer. OnDispose clears parameters left set when the reaction
 * was never reached, and the task can be cancelled only while the character still has health.
 */
using System;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;

using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskGetHit : AnimationTaskBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.GetHit;
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };
        public AnimationTaskGetHit()
            : this(ParametersTemplate)
        {
        }

        public AnimationTaskGetHit(AnimationTaskGetHit.Parameters _parameters)
            : base(_parameters)
        {
            // Source, melee type and the force-dead flag are copied at construction; the
            // ReactionDirection parameter is never read here.
            m_source = _parameters.Source;
            m_attackMeleeType = _parameters.AttackMeleeType;
            m_forceDead = _parameters.ForceDead;
        }
        #region Attributes

        readonly IPositionProvider m_source;
        readonly AttackMeleeType m_attackMeleeType;
        readonly bool m_forceDead;

        /// <summary>
        /// Set in OnEnter; decides whether reaching the reaction finishes at once and whether
        /// OnDispose clears StopAction.
        /// </summary>
        bool m_targetDied = false;

        #endregion Attributes

        public class Parameters : AnimationTaskParameters
        {
            public IPositionProvider Source { get; set; }
            public AttackMeleeType AttackMeleeType { get; set; }
            public Vector3 ReactionDirection { get; set; }
            public bool ForceDead { get; set; }

            public Parameters()
                : base(AnimationTaskType.GetHit)
            {
            }
        }

        #region Overridden methods

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.GetHit;
            }
        }

        /// <summary>
        /// Reaction state reached; after it is set, the next state entered on this layer finishes
        /// the task.
        /// </summary>
        bool m_stateReached = false;
        /// <summary>
        /// Lets OnDispose skip clearing animator parameters when OnEnter never ran.
        /// </summary>
        bool m_taskEntered = false;
        public override void OnEnter()
        {
            base.OnEnter();
            m_taskEntered = true;
            AnimationController.ApplyRootMotion = true;
            // The agent is stopped and its transform updates turned off only if it is enabled, so
            // root motion alone moves the character.
            if(AnimationController.Agent.enabled)
            {
                AnimationController.Agent.Stop();
                AnimationController.Agent.updatePosition = false;
                AnimationController.Agent.updateRotation = false;
            }
            // Subscribed on enter rather than in the constructor; OnDispose removes it
            // unconditionally.
            AnimationController.StateMachine.StateEntered += OnStateEntered;

            Vector3 direction;
            var character = AnimationController.EntityId.GetEntity<Character>();

            CharacterHelper.SetKnowinglyInCombat(character);

            // Death is forced by the parameter flag or by the character already having zero
            // health.
            var forceDead = (m_forceDead) || (CharacterHelper.GetHasZeroHealth(character));
            var isKnockdowned = (CharacterHelper.GetIsKnockdowned(character));
            // A source is used only when the character is not knocked down; a dying character gets
            // the plain reaction direction, a surviving one the angle-based one.
            if(m_source != null && !isKnockdowned)
            {
                if(forceDead)
                {
                    direction = CombatHelper.ReactionDirection(m_source, character);
                }
                else
                {
                    direction = CombatHelper.ReactionDirectionAngle(m_source, character);
                }

                // A negative z turns the character to face the point mirrored through it from the
                // source, e.g. character at (0,0,0), source at (2,0,0) gives a facing point of
                // (-2,0,0).
                if(direction.z < 0)
                {
                    CharacterHelper.FacePosition(character, character.Position + (character.Position - m_source.Position));
                }
            }
            else
            {
                direction = new Vector3(LogicMain.Random.RandF() - 0.5f, LogicMain.Random.RandF() - 0.5f);
                direction.Normalize();
            }

            // Knocked-down characters always play GetHurtOnGround and no direction is written; a
            // forced death is still recorded.
            if(isKnockdowned)
            {
                AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.GetHurtOnGround);
                m_targetDied = forceDead;
            }
            else if(forceDead)
            {
                // The death animation type comes from the attacker's melee type combined with the
                // reaction direction.
                var attackMeleeTypeReaction = CombatHelper.DieAnimationDirection(m_attackMeleeType, direction);

                AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.Die);
                AnimatorExtensions.SetCurrentReactionDirectionX(AnimationController.Animator, direction.x);
                AnimatorExtensions.SetCurrentReactionDirectionZ(AnimationController.Animator, direction.z);
                AnimatorExtensions.SetCurrentAttackMeleeType(AnimationController.Animator, attackMeleeTypeReaction);

                m_targetDied = true;
            }
            else
            {
                AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.GetHit);
                AnimatorExtensions.SetCurrentReactionDirectionX(AnimationController.Animator, direction.x);
                AnimatorExtensions.SetCurrentReactionDirectionZ(AnimationController.Animator, direction.z);

                m_targetDied = false;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            AnimationHelper.StayOnNavMesh(Owner);
        }

        void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            // Only states on this task's own layer count.
            if(_state.Layer != (int)Layer)
            {
                return;
            }
            if(m_stateReached == true)
            {
                IsFinished = true;
                return;
            }
            // Walks up from the entered state's machine through each parent, so a state nested at
            // any depth under the three reaction machines matches.
            for(var it = _state.State.ParentStateMachine; it != null; it = it.ParentStateMachine)
            {
                if(it.CompareNameHash(AnimationStateMachineHashes.StateMachine_GetHit) ||
                    it.CompareNameHash(AnimationStateMachineHashes.StateMachine_PushBack) ||
                    it.CompareNameHash(AnimationStateMachineHashes.StateMachine_Die))
                {
                    // Clearing the reaction and attack parameters once the reaction is reached
                    // keeps the animator from starting it again.
                    AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.Invalid);
                    AnimatorExtensions.SetCurrentAttackMeleeType(AnimationController.Animator, AttackMeleeType.Invalid);
                    m_stateReached = true;
                    if(m_targetDied)
                    {
                        AnimatorExtensions.SetCurrentGeneralState(AnimationController.Animator, GeneralState.Default);
                        IsFinished = true;
                    }
                    break;
                }
            }
        }

        public override void OnDispose()
        {
            base.OnDispose();
            if(m_taskEntered)
            {
                // A task disposed before reaching the reaction still clears the parameters OnEnter
                // set.
                if(!m_stateReached)
                {
                    AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.Invalid);
                    AnimatorExtensions.SetCurrentAttackMeleeType(AnimationController.Animator, AttackMeleeType.Invalid);
                }
                if(m_targetDied)
                {
                    AnimatorExtensions.SetCurrentStopAction(AnimationController.Animator, false);
                }
            }

            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }

        public override bool CanCancel()
        {
            // Cancelling is refused once health is zero, so a death reaction plays out.
            var character = AnimationController.EntityId.GetEntity<Character>();
            return !CharacterHelper.GetHasZeroHealth(character);
        }

        #endregion Overridden methods

        #region Helpers

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        #endregion Helpers
    }
}
