/*
 * Animation state for speeding up along a navigation path. Each frame it copies the agent's
 * velocity, speed and banking into the animator until any one exit condition holds.
 */
using Assets.Scripts.Mission.Logic.Entities;

using SolraDor.Utils.Extensions;
using UnityEngine;

public class AnimationStateAccelerate : AnimationStateBase
{
    private float m_StartTimeSec;
    private float m_TimeoutSec = float.PositiveInfinity;

    public AnimationStateAccelerate(AnimationController _animationController, float _timeoutSec = float.PositiveInfinity) :
        base(AnimationStateType.Accelerate, _animationController)
    {
        this.m_TimeoutSec = _timeoutSec;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        this.m_StartTimeSec = LogicMain.CurrentTime;
    }

    public override void OnDrawGizmos()
    {
    }

    public override void OnUpdate()
    {
        var _isCloseToTarget = this.AnimationController.Agent.remainingDistance <= this.AnimationController.StopAnimDistance;
        // The default timeout is positive infinity, so unless a value is passed this condition
        // never fires.
        var _isTimeout = (LogicMain.CurrentTime - this.m_StartTimeSec) >= this.m_TimeoutSec;

        // Being within 5% of the agent's speed counts as reached. With speed 4, the threshold is 4
        // - 0.04 * 5 = 3.8.
        var _reachedTargetSpeed =
            this.AnimationController.Agent.velocity.magnitude >= (this.AnimationController.Agent.speed - (this.AnimationController.Agent.speed / 100.0f) * 5.0f);

        bool _isOnOffMeshLink = this.AnimationController.Agent.isOnOffMeshLink;
        bool _isNearOffMeshLinkStart =
           this.AnimationController.Agent.DistanceToOffMeshLinkStart() <= 1.0f;

        // Any single condition ends the state: close to the target, timed out, at speed, on an
        // off-mesh link, or within 1 unit of a link's start.
        IsFinished = _isNearOffMeshLinkStart || _isCloseToTarget || _isTimeout || _reachedTargetSpeed || _isOnOffMeshLink;

        // Once the state is finished, these animator parameters are no longer written.
        if (!IsFinished)
        {
            this.AnimationController.Animator.SetCurrentSpeed(AnimationController.GetSpeed(this.AnimationController.Agent.velocity));
            this.AnimationController.Animator.SetCurrentBankLeftRight(AnimationController.GetBankAmount(this.AnimationController.Agent));
            this.AnimationController.Velocity = this.AnimationController.Agent.velocity;
        }
    }
}
