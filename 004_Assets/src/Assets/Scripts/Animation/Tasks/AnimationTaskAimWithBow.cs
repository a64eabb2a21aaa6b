/*
 * Implements bow aiming on the base layer on top of the shared ranged-aim task. After base setup
 * it turns off AutoStop, so the rotation toward the target keeps running. Each update turns on a
 * look-at toward the target only while the task is unfinished and the height difference exceeds
 * the threshold. The weapon animator gets the same aim and release parameters as the character
 * animator. Entering and exiting set and clear the bow combat general state.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{

  class AnimationTaskAimWithBow : AnimationTaskAimWithRangedBase
  {
    public new const AnimationTaskType sTaskType = AnimationTaskType.AimWithBow;

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
      Layer = AnimationTaskManager.ELayer.Base,
      ParametersTemplate = new AnimationTaskAimWithRangedBase.Parameters(AnimationTaskType.AimWithBow)
    };

    public AnimationTaskAimWithBow() : base(ParametersTemplate)
    {}

    public AnimationTaskAimWithBow(AnimationTaskAimWithRangedBase.Parameters _parameters) : base(_parameters)
    {}

    public override AnimationTaskType TaskType { get { return AnimationTaskType.AimWithBow; } }
    public static AnimationTaskAimWithRangedBase.Parameters ParametersTemplate { get { return (AnimationTaskAimWithRangedBase.Parameters)Properties.ParametersTemplate; } }



    public override void OnEnter()
    {
      base.OnEnter();
      // base.OnEnter creates AutoAnimationRotation, so this must come after it.
      AutoAnimationRotation.AutoStop = false;
    }

    public override void OnUpdate()
    {
      Vector3 targetPos = TargetEntity.Position;

      // LookAt
      if (!IsFinished && Math.Abs(AnimationController.EntityId.GameEntity.Position.y - targetPos.y) > AnimationTaskAimWithRangedBase.LookAtThresholdY)
      {
        AnimationController.SetLookAtWeight(1f, 0.75f, 0.35f, 0f, 0.3f);
        AnimationController.SetLookAtPosition(targetPos);
      }
      else
      {
        AnimationController.SetLookAtWeight(0f);
      }

      // The look-at is updated before the base update runs.
      base.OnUpdate();
    }

    public override void OnExit(bool _isCanceled)
    {
      base.OnExit(_isCanceled);

      // reset look at
      AnimationController.SetLookAtWeight(0f);
    }

    /// <summary>
    /// The bow's own animator receives the same StartAim, exit and release parameters as the
    /// character through the shared helpers.
    /// </summary>
    protected override void OnEnterSetParametersWeapon(Animator _animator)
    {
      OnEnterSetParameters(_animator);
    }

    protected override void OnExitSetParametersWeapon(Animator _animator)
    {
      OnExitSetParameters(_animator);
    }

    protected override void ShootSetParametersWeapon(Animator _animator)
    {
      ShootSetParameters(_animator);
    }

    protected override void RestartAimingInternal()
    {
      // reset states so that more movement can happen while aiming
      AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
      AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
    }

    protected override void OnEnterSetParametersInternal(Animator _animator)
    {
      _animator.SetCurrentGeneralState(GeneralState.CombatRangeBow);
    }

    protected override void OnExitSetParametersInternal(Animator _animator)
    {
      _animator.SetCurrentAttackRangeType(AttackRangeType.Invalid);
      // Reverses the SetCurrentStopAction(false) sent on entry.
      _animator.SetCurrentStopAction(true);
      _animator.SetCurrentGeneralState(GeneralState.Invalid);
    }

    protected override void OnShootAnimEnteredInternal()
    {
    }
  }

}
