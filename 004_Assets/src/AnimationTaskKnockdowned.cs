/*
 * Plays a knockdown reaction on the base layer and holds the entity down until it may end. OnEnter
 * saves the root-motion flag, stops the nav agent and subscribes to state-entered events. It then
 * takes one of three paths: it goes straight to the ground loop, it accepts a push-back state
 * already running, or it sets push-back reaction parameters relative to the source.
 * SetStateReached fires when a fall state is reached and unsubscribes. After that, CanCancel lets
 * the task end once OnGotHit was called or the target's condition is no longer Knockdowned.
 * OnDispose cleans up the subscription if it is still open and restores root motion unless the
 * target is dead or dying.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using System;
using UnityEngine;

public class AnimationTaskKnockdowned : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.Knockdowned;

    public override AnimationTaskType TaskType { get { return AnimationTaskType.Knockdowned; } }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    private readonly IPositionProvider m_source;
    private readonly Character m_target;
    private readonly bool m_forceToGround;

    /// <summary>
    /// Holds the controller's root-motion flag from before OnEnter, so OnDispose can restore it.
    /// </summary>
    private bool m_rootMotion;
    private bool m_stateReached;
    /// <summary>
    /// Tells OnDispose whether OnEnter subscribed to StateEntered.
    /// </summary>
    private bool m_taskEntered;
    /// <summary>
    /// Set by OnGotHit. It makes CanCancel skip the condition check and stops OnDispose from
    /// setting the stop action.
    /// </summary>
    private bool m_gotHit = false;

    public AnimationTaskKnockdowned() : this(ParametersTemplate)
    {

    }

    public AnimationTaskKnockdowned(Parameters _parameters) : base(_parameters)
    {
        m_source = _parameters.Source;
        m_target = _parameters.Target;
        m_forceToGround = _parameters.ForceToGround;
    }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_PushBackFallFront) || _event.State.CompareNameHash(AnimationStateHashes.State_PushBackFallBack))
            SetStateReached();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_gotHit = false;
        m_taskEntered = true;
        m_rootMotion = AnimationController.ApplyRootMotion;

        AnimationController.ApplyRootMotion = true;
        if (AnimationController.Agent.enabled)
            AnimationController.Agent.Stop();
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        AnimationController.Animator.SetCurrentStopAction(false);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

        // ForceToGround plays the back ground loop at once and treats it as reached, so no
        // reaction parameters are set.
        if (m_forceToGround)
        {
            AnimationController.Animator.Play(AnimationStateHashes.State_PushBackLoopBack.NameHash);
            SetStateReached();
            return;
        }

        int state = AnimationController.StateMachine.GetCurrentState(AnimationTaskManager.ELayer.Base);

        // If the base layer is already in a push-back state, the reaction is not triggered a
        // second time.
        if (AnimationStateHashes.IsStateContainedInArray(state, AnimationStateHashes.States_PushBack))
        {
            SetStateReached();
            return;
        }

        AnimationController.Animator.SetCurrentReactionType(ReactionType.PushBack);

        float reactionDirectionZ = 1.0f;
        float jumpDistanceZ = 0.0f;

        if (m_source != null)
        {
            Vector3 localPos = m_source.Position - AnimationController.NextPosition;

            // The source's offset is turned into local space. A z of 0 or more means the source is
            // in front, so the entity faces it and direction Z stays 1. If the source is behind,
            // the entity turns to face away from it and direction Z becomes -1.
            if ((Quaternion.Inverse(AnimationController.NextRotation) * localPos).z >= 0.0f)
                AnimationController.NextRotation.SetLookRotation(localPos);
            else
            {
                AnimationController.NextRotation.SetLookRotation(-localPos);
                reactionDirectionZ = -1.0f;
            }

            // The random jump distance of 0.5 to 1.0 is used only when there is a source. Without
            // one it stays 0.
            jumpDistanceZ = LogicMain.Random.Rand(0.5f, 1.0f);
        }

        AnimationController.Animator.SetCurrentReactionDirectionX(0.0f);
        AnimationController.Animator.SetCurrentReactionDirectionZ(reactionDirectionZ);
        AnimationController.Animator.SetCurrentJumpDistanceZ(jumpDistanceZ);
    }

    private void SetStateReached()
    {
        AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        AnimationController.StateMachine.StateEntered -= OnStateEntered;

        m_stateReached = true;
        // IsFinished is set here only if CanCancel already allows it at the moment the state is
        // reached.
        if (CanCancel())
            IsFinished = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        //make Character fit Navmesh for abilities
        AnimationHelper.AlignEntityToNavMeshPlane(AnimationController.EntityId, AnimationController.Agent.areaMask, 1.0f);
    }

    public override bool CanCancel()
    {
        if (!m_stateReached || !base.CanCancel())
            return false;

        if (m_gotHit)
            return true;

        ICharacterConditionCarrier condCarrier = m_target.CharacterStateMachines as ICharacterConditionCarrier;

        // A target with no condition carrier counts as not knocked down, so the task may end.
        return condCarrier == null ||  condCarrier.CharacterCondition.CurrentStateType != EStateType.CharacterCondition_Knockdowned;
    }

    public override void OnDispose()
    {
        // Unsubscribes only if OnEnter subscribed and SetStateReached has not already removed the
        // handler.
        if (m_taskEntered && !m_stateReached)
        {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }

        // For a dead or dying target, the stop action and root-motion flag are left as they are.
        if (!CharacterHelper.GetDeadOrAboutToDie(m_target))
        {
            if (!m_gotHit)
                AnimationController.Animator.SetCurrentStopAction(true);

            AnimationController.ApplyRootMotion = m_rootMotion;
        }
        base.OnDispose();
    }

    public void OnGotHit()
    {
        m_gotHit = true;
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.Knockdowned) { }

        public IPositionProvider Source { get; set; }

        /// <summary>
        /// target character used for checking its knockdown state
        /// </summary>
        public Character Target { get; set; }

        /// <summary>
        /// force target to ground (even if it's not pushbacked)
        /// </summary>
        public bool ForceToGround { get; set; }
    }
}
