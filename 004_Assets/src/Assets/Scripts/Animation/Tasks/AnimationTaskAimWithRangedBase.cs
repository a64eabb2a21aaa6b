/*
 * Provides the shared base for ranged aiming tasks. OnEnter creates a rotation toward TargetEntity
 * that updates automatically, then RestartAiming sends StartAim to both the character animator and
 * the weapon animator and calls subclass hooks. Shoot works only while the weapon's unsheath layer
 * is in the aim state. It subscribes to state entries and sends ReleaseArrow, and once the shoot
 * state is entered the aim parameters are sent again and a subclass hook runs. StopAiming only
 * marks the task finished, and RestartAiming clears that mark. Exit unsubscribes, exits the
 * rotation and sends exit parameters.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{

  public abstract class AnimationTaskAimWithRangedBase : AnimationTaskBase
  {
    /// <summary>
    /// TurningSpeed is given to the auto rotation. LookAtThresholdY is a height difference read by
    /// the bow task.
    /// </summary>
    public const float TurningSpeed = 2f;
    public const float LookAtThresholdY = 0.1f;

    protected AnimationTaskAimWithRangedBase(Parameters _parameters) : base(_parameters)
    {
      WeaponAnimator = _parameters.WeaponAnimator;
      TargetEntity = _parameters.TargetEntity;
    }

    public Animator WeaponAnimator { get; private set; }
    public IGameEntity TargetEntity { get; private set; }

    /// <summary>
    /// Stays null until OnEnter, which ToString and subclasses check.
    /// </summary>
    protected AutoAnimationRotation AutoAnimationRotation { get; private set; }

    /// <summary>
    /// Returns false with nothing changed when the layer for the current ranged weapon is not in
    /// that weapon's aim state.
    /// </summary>
    public bool Shoot()
    {
      WeaponHandler weaponHandler = AnimationController.TaskManager.GetWeaponHandler(EWeaponCategory.Ranged);
      WeaponHandler.WeaponDesc weaponDesc = weaponHandler.CurrentWeaponDesc;
      AnimationTaskManager.ELayer layer = CharacterDrawWeaponBase.GetUnsheathAnimationLayer(WeaponHandler.WeaponTypesToType(weaponDesc.Type));

      if (AnimationController.StateMachine.GetCurrentState(layer) == weaponDesc.AimState.NameHash)
      {
        // Order is important here !
        AnimationController.StateMachine.StateEntered += OnShootAnimEntered;

        ShootSetParameters(AnimationController.Animator);
        ShootSetParametersWeapon(WeaponAnimator);

        return true;
      }

      return false;
    }

    public void StopAiming()
    {
      IsFinished = true;
    }
    /// <summary>
    /// Also called from OnEnter. It clears IsFinished and resends the entry parameters to both
    /// animators before the subclass reset.
    /// </summary>
    public virtual void RestartAiming()
    {
      IsFinished = false;
      OnEnterSetParameters(AnimationController.Animator);
      OnEnterSetParametersWeapon(WeaponAnimator);
      RestartAimingInternal();
    }

    public override void OnEnter()
    {
      base.OnEnter();

      // Subclasses must call base.OnEnter before using AutoAnimationRotation. FireAndForget is
      // off, so the rotation is ended explicitly by Exit in OnExit.
      AutoAnimationRotation = AddAutoUpdateable(new AutoAnimationRotationToTarget(AnimationController.EntityId.GameEntity, TargetEntity));
      AutoAnimationRotation.Speed = TurningSpeed;
      AutoAnimationRotation.FireAndForget = false;
      AutoAnimationRotation.Enter();

      RestartAiming();
    }

    public override void OnExit(bool _isCanceled)
    {
      base.OnExit(_isCanceled);

      // Removed here in case a shot never reached the shoot state.
      AnimationController.StateMachine.StateEntered -= OnShootAnimEntered;

      AutoAnimationRotation.Exit();

      OnExitSetParameters(AnimationController.Animator);
      OnExitSetParametersWeapon(WeaponAnimator);
    }

    public override void OnDispose()
    {
      base.OnDispose();

      AnimationController.StateMachine.StateEntered -= OnShootAnimEntered;
    }

    /// <summary>
    /// Unlike the assassination tasks, aiming can be cancelled.
    /// </summary>
    public override bool CanCancel()
    {
      return true;
    }

    protected abstract void OnEnterSetParametersWeapon(Animator _animator);
    protected abstract void OnExitSetParametersWeapon(Animator _animator);
    protected abstract void ShootSetParametersWeapon(Animator _animator);
    protected void ShootSetParameters(Animator _animator)
    {
      _animator.SetCurrentAttackRangeType(AttackRangeType.ReleaseArrow);
    }

    protected abstract void RestartAimingInternal();

    protected void OnEnterSetParameters(Animator _animator)
    {
      _animator.SetCurrentStopAction(false);
      _animator.SetCurrentAttackRangeType(AttackRangeType.StartAim);

      OnEnterSetParametersInternal(_animator);
    }

    protected abstract void OnEnterSetParametersInternal(Animator _animator);

    protected void OnExitSetParameters(Animator _animator)
    {
      OnExitSetParametersInternal(_animator);
    }

    protected abstract void OnExitSetParametersInternal(Animator _animator);

    /// <summary>
    /// Runs for every state entered but acts only on the current weapon's shoot state. It resumes
    /// aiming, unsubscribes, then calls the subclass hook.
    /// </summary>
    private void OnShootAnimEntered(object _sender, AnimatorStateMachine.StateEventArgs _stateEventArgs)
    {
      WeaponHandler weaponHandler = AnimationController.TaskManager.GetWeaponHandler(EWeaponCategory.Ranged);
      WeaponHandler.WeaponDesc weaponDesc = weaponHandler.CurrentWeaponDesc;

      if (_stateEventArgs.State.CompareNameHash(weaponDesc.ShootState))
      {
        OnEnterSetParameters(AnimationController.Animator);
        OnEnterSetParametersWeapon(WeaponAnimator);

        AnimationController.StateMachine.StateEntered -= OnShootAnimEntered;

        OnShootAnimEnteredInternal();
      }
    }

    protected abstract void OnShootAnimEnteredInternal();

    public class Parameters : AnimationTaskParameters
    {
      public Parameters(AnimationTaskType _taskType) : base(_taskType)
      {}

      public Animator WeaponAnimator { get; set; }
      public IGameEntity TargetEntity { get; set; }
    }

    /// <summary>
    /// "a" shows AutoStop and "r" shows IsRunning; both print NULL before OnEnter.
    /// </summary>
    public override string ToString()
    {
      if (AutoAnimationRotation == null)
        return string.Format("{0} ({1}) aNULL:rNULL", GetType().ToString(), ID);

      return string.Format("{0} ({1}) a{2}:r{3}", GetType().ToString(), ID, AutoAnimationRotation.AutoStop, AutoAnimationRotation.IsRunning);
    }
  }

}
