using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
  /// <summary>
  /// Implements crossbow aiming on the upper-body layer. Each update measures horizontal and
  /// vertical angles from the entity to the target and sends them, corrected, to the animator. It
  /// also decides whether the automatic rotation toward the target stops on its own. Rotation
  /// auto-stop is on only when both an internal flag and an external flag are true. The internal
  /// flag is false while the target is more than AutoRotationAngleThreshold degrees to the side,
  /// and the external flag is set through SetRotationAutoStop. After a shot, the next state exit
  /// tells the weapon animator to reload.
  /// </summary>
  public class AnimationTaskAimWithCrossbow : AnimationTaskAimWithRangedBase
  {
    public new const AnimationTaskType sTaskType = AnimationTaskType.AimWithCrossbow;

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
      Layer = AnimationTaskManager.ELayer.UpperBody,
      ParametersTemplate = new AnimationTaskAimWithRangedBase.Parameters(AnimationTaskType.AimWithCrossbow)
    };

    /// <summary>
    /// Corrections in degrees added before sending the angles: −12 horizontally and +5 vertically.
    /// </summary>
    private const float TargetDirectionXCorrection = -12f;
    private const float TargetDirectionYCorrection = 5f;

    public float AutoRotationAngleThreshold = 80f;
    /// <summary>
    /// Both flags start false, so the combined auto-stop stays off until SetRotationAutoStop(true)
    /// is called.
    /// </summary>
    private bool m_rotationAutoStopInternal;
    private bool m_rotationAutoStopExternal;

    public AnimationTaskAimWithCrossbow() : base(ParametersTemplate)
    {}

    public AnimationTaskAimWithCrossbow(AnimationTaskAimWithRangedBase.Parameters _parameters) : base(_parameters)
    {}

    public override AnimationTaskType TaskType { get { return AnimationTaskType.AimWithCrossbow; } }
    public static AnimationTaskAimWithRangedBase.Parameters ParametersTemplate { get { return (AnimationTaskAimWithRangedBase.Parameters)Properties.ParametersTemplate; } }



    public override void OnEnter()
    {
      base.OnEnter();
      // This value is overwritten by UpdateRotationAutoStop from the first OnUpdate onward.
      AutoAnimationRotation.AutoStop = true;
    }

    public override void OnUpdate()
    {
      Vector3 targetPos = TargetEntity.Position;

      // calculate horizontal angle to target

      Vector3 normalizedDir = targetPos - AnimationController.EntityId.GameEntity.Position;
      // Expresses the target direction in the entity's local frame. DeltaAngle then maps its yaw
      // into −180..180.
      Quaternion deltaRot = Quaternion.Inverse(AnimationController.EntityId.GameEntity.Rotation) * Quaternion.LookRotation(normalizedDir);
      float horizontalAngle = Mathf.DeltaAngle(0f, deltaRot.eulerAngles.y);

      AnimationController.Animator.SetTargetDirectionX(horizontalAngle + AnimationTaskAimWithCrossbow.TargetDirectionXCorrection);

      // keep the animation rotation running if target angle exceeds threshold (can't rotate bow/pivot bone so much)
      if (Mathf.Abs(horizontalAngle) > AutoRotationAngleThreshold)
      {
        SetRotationAutoStopInternal(false);
      }
      else
      {
        SetRotationAutoStopInternal(true);
      }

      // calculate vertical angle to target
      float angle = normalizedDir.y / normalizedDir.magnitude;
      float verticalAngle = Mathf.Asin(angle) * Mathf.Rad2Deg;
      // some correction
      AnimationController.Animator.SetTargetDirectionY(verticalAngle + AnimationTaskAimWithCrossbow.TargetDirectionYCorrection);

      base.OnUpdate();
    }

    public override void OnExit(bool _isCanceled)
    {
      base.OnExit(_isCanceled);
      // Removed on both exit and dispose, because the shoot state may never have exited.
      AnimationController.StateMachine.StateExited -= OnShootAnimExited;
    }

    public override void OnDispose()
    {
      base.OnDispose();
      AnimationController.StateMachine.StateExited -= OnShootAnimExited;
    }

    public void SetRotationAutoStop(bool _autoStop)
    {
      m_rotationAutoStopExternal = _autoStop;
      UpdateRotationAutoStop();
    }

    private void SetRotationAutoStopInternal(bool _autoStop)
    {
      m_rotationAutoStopInternal = _autoStop;
      UpdateRotationAutoStop();
    }

    /// <summary>
    /// Returns early before OnEnter has created the rotation. When auto-stop must be off, a running
    /// rotation whose AutoStop differs is restarted, and a stopped one is started. When auto-stop
    /// is on, only the flag changes.
    /// </summary>
    private void UpdateRotationAutoStop()
    {
      if (AutoAnimationRotation == null)
        return;

      bool autoStop = m_rotationAutoStopInternal && m_rotationAutoStopExternal;

      if (!autoStop)
      {
        if (AutoAnimationRotation.IsRunning)
        {
          if (AutoAnimationRotation.AutoStop != autoStop)
          {
            AutoAnimationRotation.Stop();
            AutoAnimationRotation.Start();
          }
        }
        else
        {
          AutoAnimationRotation.Start();
        }
      }

      AutoAnimationRotation.AutoStop = autoStop;
    }

    protected override void OnEnterSetParametersWeapon(Animator _animator)
    {}

    protected override void OnExitSetParametersWeapon(Animator _animator)
    {}

    protected override void ShootSetParametersWeapon(Animator _animator)
    {
      // This is the weapon-side release; the base sends ReleaseArrow to the character animator.
      _animator.SetShootCrossbow(true);
    }

    protected override void RestartAimingInternal()
    {
      // Puts the upper-body layer weight back to full when aiming restarts.
      AnimationController.Animator.SetLayerWeight((int)AnimationTaskAimWithCrossbow.Properties.Layer, 1f);
    }

    protected override void OnEnterSetParametersInternal(Animator _animator)
    {}

    protected override void OnExitSetParametersInternal(Animator _animator)
    {
      // Exit leaves the attack range type at WeaponReady, not Invalid.
      _animator.SetCurrentAttackRangeType(AttackRangeType.WeaponReady);
    }

    protected override void OnShootAnimEnteredInternal()
    {
      // Subscribed only after the shoot state is entered. The handler removes itself after the
      // first state exit it sees.
      AnimationController.StateMachine.StateExited += OnShootAnimExited;
    }

    private void OnShootAnimExited(object _sender, AnimatorStateMachine.StateEventArgs _e)
    {
      // Switches the weapon animator from shooting to loading.
      WeaponAnimator.SetLoadCrossbow(true);
      WeaponAnimator.SetShootCrossbow(false);

      AnimationController.StateMachine.StateExited -= OnShootAnimExited;
    }
  }

}
