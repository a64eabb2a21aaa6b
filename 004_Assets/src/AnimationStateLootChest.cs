/*
 * Walks a character to a locator's position and orientation and then triggers a loot action in the
 * animator, repeated a given number of times. OnUpdate moves and rotates the character by hand
 * toward the locator, and once both are within the controller's margins, StartLootChest snaps the
 * pose and sets an action type chosen from the target's category flags. State machine events for
 * the loot machine clear that action type on entry and count loops on exit, restarting the loot
 * after each exit until the count runs out. Camera start and end animator events are passed to the
 * camera helper.
 */
using Assets.Scripts.Network.Missions.Mission.Enums;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Animation;
using AcierProtocol;
using UnityEngine;
using SolraDor.Utils;

public class AnimationStateLootChest : AnimationStateBase, IAnimatorEventListener
{
    private readonly EObjectCategory m_TargetMissionCategory;
    private EObjectSubCategory m_targetMissionSubCategory;
    private bool m_updateRotation = true;
    private bool m_updateTranslation = true;
    private bool m_startLootingChest = false;
    private float m_speed;
    private float m_angularSpeed;
    private Vector3 m_distance = Vector3.zero;
    private Vector3 m_direction = Vector3.zero;
    /// <summary>
    /// Remaining loot loops; a negative value never reaches the finishing path in
    /// OnStateMachineExited.
    /// </summary>
    private int m_loopCount;

    /// <summary>
    /// Read once in the constructor from the locator's transform.
    /// </summary>
    private readonly Vector3 m_targetPosition;
    private readonly Quaternion m_targetOrientation;

    public AnimationStateLootChest(AnimationController _animationController, EObjectCategory _targetMissionCategory, EObjectSubCategory _targetMissionSubCategory, Locator _locator, int _loopCount)
       : base(AnimationStateType.ApproachLink, _animationController)
    {
        m_TargetMissionCategory = _targetMissionCategory;
        m_targetMissionSubCategory = _targetMissionSubCategory;
        m_loopCount = _loopCount;

        m_targetPosition = _locator.Position.transform.position;
        m_targetOrientation = _locator.Position.transform.rotation;

        // Subscriptions are made in the constructor. OnExit and OnStateMachineExited remove the
        // state machine handlers, and OnDispose removes the animator event listener.
        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
        AnimationController.DataController.RegisterEventListener(this);
    }

    public override void OnDrawGizmos()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Movement is driven by hand in OnUpdate, so root motion and the nav agent are both
        // switched off.
        AnimationController.ApplyRootMotion = false;
        AnimationController.Agent.Stop();

        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;

        m_distance = m_targetPosition - AnimationController.NextPosition;
        m_direction = m_distance.normalized;
        // Travel speed is the current velocity with a floor of 1, and turn speed is the agent's
        // angular speed with a floor of 1 degree per second.
        m_speed = Mathf.Max(AnimationController.Velocity.magnitude, 1.0f);
        m_angularSpeed = Mathf.Max(AnimationController.Agent.angularSpeed, 1.0f);

        AnimationController.SetLookAtWeight(0.0f, 0.0f, 0.0f, 0.0f, 0.5f);
        AnimationController.SetLookAtPosition(m_targetPosition);
    }

    public override void OnUpdate()
    {
        if (!IsFinished && !m_startLootingChest)
        {
            if (m_updateRotation || m_updateTranslation)
            {
                if (m_updateTranslation)
                {
                    //Travel
                    m_distance = m_targetPosition - AnimationController.NextPosition;
                    m_direction = m_distance.normalized;
                    Vector3 velocity = m_direction * m_speed;
                    AnimationController.Animator.SetCurrentSpeed(AnimationController.GetSpeed(velocity));
                    Vector3 offset = velocity * Singleton<Timer>.Instance.deltaTime;

                    // Snaps to the target when it lies within one step; e.g. speed 1.5 and a
                    // 0.02-second frame give a 0.03 step, so a remaining 0.025 snaps.
                    if (m_distance.sqrMagnitude <= offset.sqrMagnitude)
                    {
                        AnimationController.NextPosition = m_targetPosition;
                        m_updateTranslation = false;
                    }
                    else
                    {
                        AnimationController.NextPosition += offset;
                    }

                    // Translation keeps running while the distance still exceeds TranslateMargin,
                    // compared in squared form.
                    m_updateTranslation = (m_targetPosition - AnimationController.NextPosition).sqrMagnitude > AnimationController.TranslateMargin * AnimationController.TranslateMargin;
                }

                if (m_updateRotation)
                {
                    //Travel
                    AnimationController.NextRotation = Quaternion.RotateTowards(AnimationController.NextRotation, m_targetOrientation, m_angularSpeed * Singleton<Timer>.Instance.deltaTime);
                    m_updateRotation = Quaternion.Angle(AnimationController.NextRotation, m_targetOrientation) > AnimationController.RotationMargin;
                }
            }

            // Looting starts only when both position and rotation are within their margins.
            if (!m_updateRotation && !m_updateTranslation)
            {
                StartLootChest();
            }
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;

        // When the state is finished, OnStateMachineExited has already removed its handler;
        // otherwise the handler is removed here and the pending action type is cleared.
        if (!IsFinished)
        {
            AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
            AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);
        }
    }

    public override bool CanCancel()
    {
        return true;
    }

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.DataController.UnregisterEventListener(this);
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.CameraStart:
                CameraStateHelper.OnCameraStart();
                break;
            case AnimatorEventType.CameraEnd:
                CameraStateHelper.OnCameraEnd();
                break;
            default:
                break;
        }
        return false;
    }

    private void StartLootChest()
    {
        // Guard so the action is set only once per loop; OnStateMachineExited resets the flag for
        // the next loop.
        if(!m_startLootingChest)
        {
            m_startLootingChest = true;
            AnimationController.NextRotation = m_targetOrientation;
            AnimationController.NextPosition = m_targetPosition;


            ActionType type = ActionType.Invalid;
            switch (m_TargetMissionCategory)
            {
                case EObjectCategory.Object:
                   // Only Object targets with the Unit flag get an action: Knockout when
                   // DeniedAccess is also set, Interact otherwise. Every other target sends
                   // Invalid.
                   if (m_targetMissionSubCategory.HasFlag(EObjectSubCategory.Unit))
                    {
                        if (m_targetMissionSubCategory.HasFlag(EObjectSubCategory.DeniedAccess))
                        {
                            type = ActionType.Knockout;
                        }
                        else
                        {
                            type = ActionType.Interact;
                        }
                    }
                    break;
                default:
                    break;
            }
      
            AnimationController.Animator.SetCurrentActionType(type);
        }
    }

    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_LootChest))
        {
            // The action type is cleared once inside the loot machine, and the handler
            // unsubscribes after the entry of the last loop.
            AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);
            // Loop counts of 0 or 1 stop listening after this entry; larger counts keep listening
            // for later loops, and negative ones never stop here.
            if (m_loopCount >= 0 && m_loopCount <= 1)
            {
                AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
            }
        }
    }

    private void OnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_LootChest))
        {
            // E.g. a count of 2 drops to 1 on the first exit and restarts the loot, then to 0 on
            // the second exit and finishes; a count of 0 or 1 finishes on the first exit.
            if (m_loopCount >= 0)
            {
                --m_loopCount;
                if (m_loopCount <= 0)
                {
                    IsFinished = true;
                    AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
                    return;
                }
            }

            // Clearing the flag lets OnUpdate call StartLootChest again, since translation and
            // rotation are already done.
            m_startLootingChest = false;
        }
    }
}
