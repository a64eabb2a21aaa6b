/*
 * Moves an agent from where it stands into a seated pose on a bench's player seat. OnEnter
 * switches off the navigation agent, tells the animator the side and angle of approach, and
 * records the starting pose. While the sit-down animator state plays, OnUpdate blends position and
 * rotation from that pose toward the seat. Entering that state turns on root motion; leaving it
 * snaps the agent onto the seat and finishes. Each event handler removes itself when it fires, and
 * OnDispose removes any handler still attached.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationStateBenchEnter : AnimationStateBase
{
    private Bench m_bench;
    private Vector3 m_initialPos;
    private Quaternion m_initialRotation;
    /// <summary>
    /// Set in OnEnter and not cleared here, so alignment runs whenever the sit-down state is
    /// current.
    /// </summary>
    private bool m_alignToSeat;

    public AnimationStateBenchEnter(AnimationController _animationController, Bench _bench, Locator _selectedLocator)
        : base(AnimationStateType.BenchEnter, _animationController) {
        m_bench = _bench;
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        AnimationController.StateMachine.StateExited += OnStateExited;
    }

    public override void OnEnter() {
        base.OnEnter();

        // The agent is stopped and disabled so that only this state moves the character onto the
        // seat.
        AnimationController.Agent.Stop();
        AnimationController.Agent.enabled = false;
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;

        Vector3 target = AnimationController.Agent.transform.forward;
        // Points from the player seat toward the character. It is flattened below so that only the
        // horizontal angle counts.
        Vector3 direction = AnimationController.NextPosition - m_bench.GetSeat(Bench.ESeats.Player).Position;

        target.y = 0f;
        direction.y = 0f;

        target.Normalize();
        direction.Normalize();

        // The sign of the cross product's vertical part tells which side of the facing the
        // character stands on. Example: facing +z and standing on the seat's +x side gives a cross
        // of (0,1,0), so side is +1.
        float side = (Vector3.Cross(target, direction).y <= 0f) ? -1f : 1f;
        float approachValue = Mathf.Clamp(Vector3.Angle(target, direction), -180f, 180f);

        // Vector3.Angle returns 0 to 180, so the parameter lies in -1 to 1. The example above
        // gives 90/180*1 = 0.5.
        AnimationController.Animator.SetCurrentBenchApproachAngle(approachValue / 180f * side);
        AnimationController.Animator.SetCurrentBankLeftRight(0f);
        AnimationController.Animator.SetCurrentActionType(ActionType.SitOnBench);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        m_initialPos = AnimationController.NextPosition;
        m_initialRotation = AnimationController.NextRotation;
        m_alignToSeat = true;
    }

    private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event) {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_SitDownOnBench)) {
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
            AnimationController.ApplyRootMotion = true;
        }
    }

    private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs _event) {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_SitDownOnBench)) {
            IsFinished = true;
            AnimationController.StateMachine.StateExited -= OnStateExited;
            // Places the character exactly on the seat, so no remainder of the blend is left.
            AnimationController.NextPosition = m_bench.GetSeat(Bench.ESeats.Player).Position;
            AnimationController.NextRotation = m_bench.GetSeat(Bench.ESeats.Player).Orientation;
        }
    }

    public override void OnUpdate() {
        base.OnUpdate();

        if (m_alignToSeat) {
            AnimatorStateInfo currentAnimatorStateInfo = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
            if (currentAnimatorStateInfo.fullPathHash == AnimationStateHashes.State_SitDownOnBench.NameHash) {
                // Doubling the normalized time makes the blend reach the seat at half the clip. At
                // 0.25 the character is halfway there.
                float blend = Mathf.Clamp01(currentAnimatorStateInfo.normalizedTime * 2f);
                Bench.Seat seat = m_bench.GetSeat(Bench.ESeats.Player);
                Vector3 toSeat = seat.Position - m_initialPos;
                Vector3 nextPosition = m_initialPos + toSeat * blend;
                Quaternion nextRotation = Quaternion.Slerp(m_initialRotation, seat.Orientation, blend);
                AnimationController.NextPosition = nextPosition;
                AnimationController.NextRotation = nextRotation;
            }
        }
    }

    public override void OnDispose() {
        base.OnDispose();
        AnimationController.StateMachine.StateEntered -= OnStateEntered;
        AnimationController.StateMachine.StateExited -= OnStateExited;
    }
}
