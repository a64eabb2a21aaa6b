/*
 * Builds and starts character animation tasks on an AnimationTaskManager through extension
 * methods, one per action: ranged aiming, off-mesh-link traversal, hideout enter and exit,
 * assassinations, NPC reactions and idles. Most methods write their inputs into the task type's
 * static ParametersTemplate first. They then either hand the task type to the manager's generic
 * CreateAnimationTask, or cancel the task's layer themselves and add a freshly constructed task
 * that takes no constructor arguments. Two cancellation calls appear: when CancelCurrentTask
 * returns false, creation is abandoned, while most callers of CancelCurrentTaskForced add their
 * task whatever it returns. Move-to, player move-to, strafe and idle update a running task of the
 * same type in place instead of replacing it. Private helpers at the end supply NPC turning,
 * get-hit tasks, ranged weapon animators, transition idle types and per-NPC animator ids.
 */
using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;
using SolraDor.Messenger;

namespace Assets.Scripts.Animation.Tasks
{
    /// <summary>
    /// Holds only static extension methods, so the only state they share is each task type's static
    /// ParametersTemplate, reached through the type name and therefore common to every manager and
    /// character. A method leaves any template field it does not assign as the template already
    /// holds it, which is why each one rewrites AnimationController on every call instead of
    /// relying on an earlier value.
    /// </summary>
    public static class AnimationTaskManagerExtensions
    {
        #region record action methods

        /// <summary>
        /// Writes the controller and target into the dagger template, then lets the manager's
        /// generic CreateAnimationTask build the task for AnimationTaskType.Dagger. The bool from
        /// the manager is passed straight back, so callers learn whether creation went through
        /// without this method checking any layer itself.
        /// </summary>
        public static bool CreateAnimationTaskDagger(this AnimationTaskManager _animationTaskManager, EntityId _targetEntityId)
        {
            // The controller is written before the target and before creation, because the generic
            // create call below is the step that consumes the template; assigning afterwards would
            // leave the new task with the previous call's values.
            AnimationTaskDagger.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            
            AnimationTaskDagger.ParametersTemplate.TargetEntityId = _targetEntityId;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskDagger>(AnimationTaskType.Dagger);
        }

        /// <summary>
        /// Same generic path as the dagger, with the EType choice stored beside the target id
        /// before creation; the two template fields are independent and may be set in either order
        /// as long as both precede the create call.
        /// </summary>
        public static bool CreateAnimationTaskDoctor(this AnimationTaskManager _animationTaskManager, AnimationTaskDoctor.EType _type, EntityId _targetEntityId)
        {
            AnimationTaskDoctor.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            AnimationTaskDoctor.ParametersTemplate.Type = _type;
            AnimationTaskDoctor.ParametersTemplate.TargetEntityId = _targetEntityId;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskDoctor>(AnimationTaskType.Doctor);
        }

        /// <summary>
        /// Only the controller goes into the template; no target or position is passed, so the
        /// deploy task gets nothing else from this call.
        /// </summary>
        public static bool CreateAnimationTaskDeployBomb(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskDeployBomb.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskDeployBomb>(AnimationTaskType.DeployBomb);
        }

        /// <summary>
        /// Turns the player toward _targetProvider and then throws sand, as two tasks added in that
        /// order. Both adds return no status, so the method reports true in every case, even though
        /// it never checks whether either task actually started.
        /// </summary>
        public static bool CreateAnimationTaskThrowSand(this AnimationTaskManager _animationTaskManager, IPositionProvider _targetProvider)
        {
            // Any turn still running on the turning layer is dropped by a forced cancel whose
            // result is ignored, so the fresh turn below never sits behind an old target.
            _animationTaskManager.CancelCurrentTaskForced(AnimationTaskPlayerTurning.Properties.Layer);
            // The template is read once into a local and filled through it, which keeps the target
            // provider and controller together before the turning task is constructed.
            AnimationTaskPlayerTurning.Parameters turningParameters = AnimationTaskPlayerTurning.ParametersTemplate;
            turningParameters.AnimationController = _animationTaskManager.AnimationController;
            turningParameters.TargetProvider = _targetProvider;
            _animationTaskManager.AddAnimationTask(new AnimationTaskPlayerTurning());
           
            // Unlike most creators here, nothing on the throw's own layer is cancelled before the
            // throw task is added; it goes in right after the turning task.
            AnimationTaskThrowSand.Parameters parameters = AnimationTaskThrowSand.ParametersTemplate;
            parameters.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskThrowSand());

            return true;
        }

        /// <summary>
        /// Reaction for the character hit by sand: only the controller is stored, and the generic
        /// path's result is returned through a local without further checks.
        /// </summary>
        public static bool CreateAnimationTaskThrowSandReaction(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskThrowSandReaction.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            bool createdTask = _animationTaskManager.CreateAnimationTask<AnimationTaskThrowSandReaction>(AnimationTaskType.ThrowSandReaction);
            return createdTask;
        }

        /// <summary>
        /// Drawing and putting away the melee weapon both use the generic path with only the
        /// controller in the template; the manager decides whether creation succeeds.
        /// </summary>
        public static bool CreateAnimationTaskUnsheathWeapon(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskUnsheathWeapon.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskUnsheathWeapon>(AnimationTaskType.UnsheathWeapon);
        }

        public static bool CreateAnimationTaskSheathWeapon(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskSheathWeapon.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSheathWeapon>(AnimationTaskType.SheathWeapon);
        }

        /// <summary>
        /// Creates the bow unsheath task, then jumps both the character's animator and the bow's
        /// own animator straight into their unsheath states with Animator.Play, skipping any blend.
        /// The force-play runs whenever creation reports true, which also includes the case where
        /// an unsheath task was already running on the Base layer.
        /// </summary>
        public static bool CreateAnimationTaskUnsheathBowForcePlay(this AnimationTaskManager _animationTaskManager)
        {
            AnimatorStateMachineStatic.StateHashValue bowState = AnimationStateHashes.State_UnsheathBow;

            bool result = CreateAnimationTaskUnsheathBow(_animationTaskManager);
            if (result)
            {
                // Called with only a hash, Animator.Play uses layer -1, so Unity plays the first
                // layer that contains a state with this name hash.
                _animationTaskManager.AnimationController.Animator.Play(bowState.NameHash);
                // The bow animator comes from the character's ranged weapon handler, separate from
                // the character animator, so each needs its own Play call with its own state hash.
                Animator bowAnimator = GetRangedAnimator(_animationTaskManager);
                bowAnimator.Play(AnimationStateHashes.BowAnimationStateHashes.State_UnsheathBow.NameHash);
            }
            return result;
        }

        /// <summary>
        /// Idempotent on the Base layer: when the current Base task is already UnsheathBow it
        /// returns true and changes nothing. Otherwise it proceeds only if CancelCurrentTask
        /// succeeds; a refused cancellation returns false with no task added. Example: Base is
        /// running a walk task that refuses cancellation, so done stays false and false is
        /// returned.
        /// </summary>
        public static bool CreateAnimationTaskUnsheathBow(this AnimationTaskManager _animationTaskManager)
        {
            // done doubles as the result; when it is already true the && below short-circuits and
            // the cancel call never happens.
            bool done = _animationTaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.UnsheathBow;
            if (!done && _animationTaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base))
            {
                AnimationTaskUnsheathBow.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                // Unlike the crossbow unsheath, the bow path hands the ranged weapon's animator to
                // the task through the template.
                AnimationTaskUnsheathBow.ParametersTemplate.BowAnimator = GetRangedAnimator(_animationTaskManager);

                _animationTaskManager.AddAnimationTask(new AnimationTaskUnsheathBow());
                done = true;
            }

            return done;
        }

        /// <summary>
        /// Sheathing goes through the generic path but still needs the bow animator from the ranged
        /// handler, just as unsheathing does.
        /// </summary>
        public static bool CreateAnimationTaskSheathBow(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskSheathBow.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskSheathBow.ParametersTemplate.BowAnimator = GetRangedAnimator(_animationTaskManager);

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSheathBow>(AnimationTaskType.SheathBow);
        }

        /// <summary>
        /// Crossbow form of the force-play: the character jumps to the unsheath-without-aim state,
        /// while the crossbow animator is set directly to its loaded state rather than to an
        /// unsheath state.
        /// </summary>
        public static bool CreateAnimationTaskUnsheathCrossbowForcePlay(this AnimationTaskManager _animationTaskManager)
        {
            AnimatorStateMachineStatic.StateHashValue crossbowState = AnimationStateHashes.State_UnsheathCrossbowWithoutAim;

            bool result = CreateAnimationTaskUnsheathCrossbow(_animationTaskManager);
            if (result)
            {
                _animationTaskManager.AnimationController.Animator.Play(crossbowState.NameHash);
                Animator crossbowAnimator = GetRangedAnimator(_animationTaskManager);
                crossbowAnimator.Play(AnimationStateHashes.CrossbowAnimationStateHashes.State_LoadedCrossbow.NameHash);
            }
            return result;
        }

        /// <summary>
        /// Mirrors the bow version but checks and cancels the UpperBody layer instead of Base, and
        /// stores AttackRangeType.WeaponReady where the bow stores a weapon animator. An unsheath
        /// already running on UpperBody returns true untouched.
        /// </summary>
        public static bool CreateAnimationTaskUnsheathCrossbow(this AnimationTaskManager _animationTaskManager)
        {
            bool done = _animationTaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.UpperBody) == AnimationTaskType.UnsheathCrossbow;
            if (!done && _animationTaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.UpperBody))
            {
                AnimationTaskUnsheathCrossbow.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskUnsheathCrossbow.ParametersTemplate.AttackRangeType = AttackRangeType.WeaponReady;

                _animationTaskManager.AddAnimationTask(new AnimationTaskUnsheathCrossbow());
                done = true;
            }

            return done;
        }

        /// <summary>
        /// Only the controller is written; unlike SheathBow, no weapon animator is passed to the
        /// crossbow sheath task.
        /// </summary>
        public static bool CreateAnimationTaskSheathCrossbow(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskSheathCrossbow.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSheathCrossbow>(AnimationTaskType.SheathCrossbow);
        }

        /// <summary>
        /// Creates or refreshes the ranged aim task, then puts both animators directly into the aim
        /// states named by the current ranged weapon's descriptor, so one method serves bow and
        /// crossbow alike. Nothing is played when creation returns false.
        /// </summary>
        public static bool CreateAnimationTaskAimWithRangedForcePlay(this AnimationTaskManager _animationTaskManager)
        {
            bool result = CreateAnimationTaskAimWithRanged(_animationTaskManager);
            if (result)
            {
                // The handler is looked up again after creation; its descriptor supplies AimState
                // for the character and AimStateWeapon for the weapon animator, whichever ranged
                // weapon that is.
                WeaponHandler weaponHandler = GetWeaponHandler(_animationTaskManager, EWeaponCategory.Ranged);
                WeaponHandler.WeaponDesc weapondDesc = weaponHandler.CurrentWeaponDesc;
                _animationTaskManager.AnimationController.Animator.Play(weapondDesc.AimState.NameHash);
                Animator crossbowAnimator = weaponHandler.Animator;
                crossbowAnimator.Play(weapondDesc.AimStateWeapon.NameHash);
            }
            return result;
        }

        /// <summary>
        /// When an aim task is already running on the weapon's layer it is told to restart aiming
        /// first. Creation is then attempted anyway with _shoot false, and that result is what the
        /// caller gets.
        /// </summary>
        public static bool CreateAnimationTaskAimWithRanged(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskAimWithRangedBase current = _animationTaskManager.GetCurrentTaskAimWithRanged();
            // current is null either when the layer is empty or when its task is not an aim task,
            // since the lookup ends in an 'as' cast.
            if (current != null)
            {
                current.RestartAiming();
            }

            return CreateAnimationTaskAimAndShootWithRanged(_animationTaskManager, false);
        }

        /// <summary>
        /// Chooses the aim task class from the current ranged weapon's type, fills the shared base
        /// parameters, and creates the task. With _shoot set, success then also depends on Shoot()
        /// on the aim task that is current after creation; with _shoot false, creation alone
        /// decides.
        /// </summary>
        public static bool CreateAnimationTaskAimAndShootWithRanged(this AnimationTaskManager _animationTaskManager, bool _shoot)
        {
            WeaponHandler weaponHandler = GetWeaponHandler(_animationTaskManager, EWeaponCategory.Ranged);
            // The descriptor's type is reduced to a single EWeaponType; only Bow and Crossbow lead
            // to a task, anything else ends in the default case.
            EWeaponType weaponType = WeaponHandler.WeaponTypesToType(weaponHandler.CurrentWeaponDesc.Type);

            AnimationTaskAimWithRangedBase.Parameters parameters;

            AnimationTaskType animationTaskType;
            // Binding the manager's generic method to a delegate in each case lets the shared
            // parameter code below run once for either weapon, with the task type supplied
            // separately.
            Func<AnimationTaskType, bool, bool> createAnimationTask;
            switch (weaponType)
            {
                case EWeaponType.Bow:
                    // parameters is typed as the base Parameters class, so only the fields common
                    // to both aim tasks are written below.
                    parameters = AnimationTaskAimWithBow.ParametersTemplate;
                    animationTaskType = AnimationTaskType.AimWithBow;
                    createAnimationTask = _animationTaskManager.CreateAnimationTask<AnimationTaskAimWithBow>;
                    break;
                 case EWeaponType.Crossbow:
                    parameters = AnimationTaskAimWithCrossbow.ParametersTemplate;
                    animationTaskType = AnimationTaskType.AimWithCrossbow;
                    createAnimationTask = _animationTaskManager.CreateAnimationTask<AnimationTaskAimWithCrossbow>;
                    break;

                // Any other weapon type returns false before a single template field is written.
                default:
                    return false;
            }

            parameters.AnimationController = _animationTaskManager.AnimationController;
            parameters.WeaponAnimator = weaponHandler.Animator;
            // The aim target is always the player entity, whichever character owns this manager.
            parameters.TargetEntity = LogicMain.PlayerEntity;
            if (createAnimationTask(animationTaskType, false))
            {
                // Short-circuit: with _shoot false this returns true without looking up the task;
                // with _shoot true the return value is Shoot's result on the task found through
                // GetCurrentTaskAimWithRanged.
                return !_shoot || _animationTaskManager.GetCurrentTaskAimWithRanged().Shoot();
            }

            return false;
        }

        /// <summary>
        /// Uses task type PlayerHealAtDoctor; _targetEntityId is the entity stored as the heal
        /// target, and the generic path decides whether the task starts.
        /// </summary>
        public static bool CreateAnimationTaskHealAtDoctor(this AnimationTaskManager _animationTaskManager, EntityId _targetEntityId)
        {
            AnimationTaskHealAtDoctor.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            AnimationTaskHealAtDoctor.ParametersTemplate.TargetEntityId = _targetEntityId;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskHealAtDoctor>(AnimationTaskType.PlayerHealAtDoctor);
        }

        /// <summary>
        /// Target and FromGround are stored as given next to the controller; the generic path
        /// creates the stunned task and returns its result.
        /// </summary>
        public static bool CreateAnimationTaskStunned(
            this AnimationTaskManager _animationTaskManager,
            Character _target,
            bool _fromGround
        )
        {
            AnimationTaskStunned.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskStunned.ParametersTemplate.Target = _target;
            AnimationTaskStunned.ParametersTemplate.FromGround = _fromGround;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskStunned>(AnimationTaskType.Stunned);
        }

        /// <summary>
        /// Only the controller and the struck character go into the template before the generic
        /// create call.
        /// </summary>
        public static bool CreateAnimationTaskStunningStrikeReaction(this AnimationTaskManager _animationTaskManager, Character _target)
        {
            AnimationTaskStunningStrikeReaction.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskStunningStrikeReaction.ParametersTemplate.Target = _target; 
          

            return _animationTaskManager.CreateAnimationTask<AnimationTaskStunningStrikeReaction>(AnimationTaskType.StunningStrikeReaction);
        }

        /// <summary>
        /// With _cancelCurrentTask true, which is the default, creation goes through the generic
        /// path and its result is returned. With false, a knockdown task is added directly on top
        /// of whatever runs and true is returned, so that mode cannot report a refusal.
        /// </summary>
        public static bool CreateAnimationTaskKnockdowned(
            this AnimationTaskManager _animationTaskManager,
                IPositionProvider _source,
                Character _target,
                bool _forceToGround,
                bool _cancelCurrentTask = true
        )
        {
            // The template is read once into a local and all four fields are written through it
            // before either creation route is taken.
            AnimationTaskKnockdowned.Parameters parameters = AnimationTaskKnockdowned.ParametersTemplate;
            parameters.AnimationController = _animationTaskManager.AnimationController;

            parameters.Source = _source;

            parameters.Target = _target;
            parameters.ForceToGround = _forceToGround;
            if (_cancelCurrentTask)
            {
                return _animationTaskManager.CreateAnimationTask<AnimationTaskKnockdowned>(AnimationTaskType.Knockdowned);
            }

            _animationTaskManager.AddAnimationTask(new AnimationTaskKnockdowned());

            return true;
        }

        /// <summary>
        /// Smoke bomb reaction uses the generic path with only the controller stored.
        /// </summary>
        public static bool CreateAnimationTaskSmokeBombReaction(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskSmokeBombReaction.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSmokeBombReaction>(AnimationTaskType.SmokeBombReaction);
        }

        /// <summary>
        /// Traversal pattern shared by the climb, jump, pass-over and parkour creators below: try
        /// to cancel the task's layer, and only on success fill the template with the off-mesh link
        /// and add a new task. On a refused cancellation nothing is written and false is returned.
        /// </summary>
        public static bool CreateAnimationTaskBalance(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;
           
            AnimationTaskManager.ELayer layer = AnimationTaskBalance.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskBalance.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskBalance.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskBalance());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Avoids restarting combat for the same participant: if the combat layer's current task is
        /// a combat task bound to this character's combat participant, false is returned and the
        /// running task is kept. Any other current task, including combat for a different
        /// participant, is cancelled and replaced, provided the cancellation succeeds.
        /// </summary>
        public static bool CreateAnimationTaskCombat(this AnimationTaskManager _animationTaskManager, IParticipantCarrier _character)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskCombat.Properties.Layer;
            
            // GetCurrentTask is only consulted when the layer holds at least one task; an empty
            // layer goes straight to cancellation.
            if (_animationTaskManager.GetTaskCount(layer) > 0)
            {
                AnimationTaskBase task = _animationTaskManager.GetCurrentTask(layer);

                if (task.TaskType == AnimationTaskType.Combat)
                {
                    var combatTask = task as AnimationTaskCombat;
                    // The 'as' check covers a task that reports TaskType Combat but is not an
                    // AnimationTaskCombat; such a task is treated like any other and cancelled
                    // below.
                    if (combatTask != null && combatTask.Participant == _character.CombatParticipantProxy.CombatParticipant)
                    {
                        return false;
                    }
                }
            }
            
            // Example: the layer runs combat for participant A and the character now carries
            // participant B; the duplicate check fails, the A task is cancelled, and a task for B
            // is added with true returned.
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskCombat.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskCombat.ParametersTemplate.Participant = _character.CombatParticipantProxy.CombatParticipant;
                _animationTaskManager.AddAnimationTask(new AnimationTaskCombat());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Prevents a second death task: every current task on the dead layer is checked, not only
        /// the top one. When none is Dead, the task is added without cancelling anything already
        /// running, and the upper-body animator layer is weighted to zero.
        /// </summary>
        public static bool CreateAnimationTaskDead(this AnimationTaskManager _animationTaskManager)
        {
            ReadOnlyCollection<AnimationTaskBase> taskList = _animationTaskManager.GetCurrentTasks(AnimationTaskDead.Properties.Layer);
            for (int i = 0; i < taskList.Count; i++)
            {
                if (taskList[i].TaskType == AnimationTaskType.Dead)
                {
                    return false;
                }
            }

            AnimationTaskDead.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskDead());
            // The ELayer value is cast and used directly as the Animator layer index; weight 0
            // stops the upper-body layer from contributing to the final pose.
            _animationTaskManager.AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0);

            return true;
        }

        /// <summary>
        /// Snaps the character into walking and starts a move-to along _path. If the move layer's
        /// cancellation succeeds, animator parameters and the walk/run state are set directly, then
        /// a non-accelerating MoveTo task is added. If cancellation fails nothing happens, and
        /// since the method returns void the caller is not told.
        /// </summary>
        public static void CreateAnimationTaskMoveToForcePlay(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, float _speed)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskMoveTo.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                Animator animator = _animationTaskManager.AnimationController.Animator;
                // General state, idle type and movement state are set before Play, so the
                // animator's parameters already agree with the walk/run state it is forced into.
                animator.SetCurrentGeneralState(GeneralState.Default);
                animator.SetCurrentIdleType(IdleType.Neutral);
                animator.SetCurrentMovementState(MovementState.Movement);
                // Starting at a random normalized time between 0 and 0.9 means characters forced
                // into this state at the same moment do not step in unison.
                animator.Play(
                    stateNameHash: AnimationStateHashes.State_WalkRun_Footl.NameHash,
                    layer: 0,
                    normalizedTime: UnityEngine.Random.Range(0.0f, 0.9f));

                AnimationTaskMoveTo.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskMoveTo.ParametersTemplate.Path = _path;
                AnimationTaskMoveTo.ParametersTemplate.Speed = _speed;
                // Accelerate is false here, unlike the true default of the general overload,
                // because the walk/run state is already playing; the stopping distance and idle
                // policy match that overload's defaults.
                AnimationTaskMoveTo.ParametersTemplate.Accelerate = false;
                AnimationTaskMoveTo.ParametersTemplate.ResetAgentOnCancel = true;
                AnimationTaskMoveTo.ParametersTemplate.StoppingDistanceSq = float.MaxValue;
                AnimationTaskMoveTo.ParametersTemplate.StartIdleWhenFinishedPolicy = EStartIdleAnimAfterTaskPolicy.DontCare;
                // The layer mask always comes from the character's auto-passable mask; this path
                // takes no mask from the caller.
                AnimationTaskMoveTo.ParametersTemplate.LayerMask = CharacterHelper.GetAutoPassableNavMeshLayerMask(_animationTaskManager.AnimationController.EntityId.GetEntity<Character>());
                _animationTaskManager.AddAnimationTask(new AnimationTaskMoveTo());
            }
        }

        /// <summary>
        /// Only the event's path is used, together with a speed of -1.0 and the defaults of the
        /// three-argument overload below.
        /// </summary>
        public static void CreateAnimationTaskMoveTo(this AnimationTaskManager _animationTaskManager, MoveToEvent _eventMoveTo)
        {
            _animationTaskManager.CreateAnimationTaskMoveTo(
                _eventMoveTo.Path,
                _speed: -1.0f);
        }

        /// <summary>
        /// Fixes reset-on-cancel to true and the idle policy to DontCare; accelerate, stopping
        /// distance and layer mask then take the full overload's defaults of true, float.MaxValue
        /// and 0.
        /// </summary>
        public static void CreateAnimationTaskMoveTo(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, float _speed)
        {
            _animationTaskManager.CreateAnimationTaskMoveTo(
                _path,
                _speed,
                _resetAgentOnCancel: true,
                _startIdleWhenFinishedPolicy: EStartIdleAnimAfterTaskPolicy.DontCare);
        }

        /// <summary>
        /// If the move layer's current task is already a MoveTo it is retargeted in place through
        /// OnUpdateTarget and no new task is made, so ongoing motion is not restarted. Otherwise
        /// the layer is cancelled and, on success, a new task is built from the template. The void
        /// return hides which branch ran.
        /// </summary>
        public static void CreateAnimationTaskMoveTo(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, float _speed, bool _resetAgentOnCancel, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, bool _accelerate = true, float _stoppingDistanceSq = float.MaxValue, int _layerMask = 0)
        {
            bool result = true;
            AnimationTaskManager.ELayer layer = AnimationTaskMoveTo.Properties.Layer;
            if (_animationTaskManager.GetTaskCount(layer) > 0)
            {
                AnimationTaskMoveTo task = null;

                AnimationTaskBase baseTask = _animationTaskManager.GetCurrentTask(layer);
                if (baseTask.TaskType == AnimationTaskType.MoveTo)
                {
                    task = (AnimationTaskMoveTo) baseTask;
                    // The running task receives the new path, speed and options directly, so on
                    // this branch the template is not touched at all.
                    task.OnUpdateTarget(_path, _speed, _resetAgentOnCancel, _startIdleWhenFinishedPolicy, true, _stoppingDistanceSq, _layerMask);
                    // result false skips the cancel-and-create block below; it is the only thing
                    // that blocks that block besides a refused cancellation.
                    result = false;
                }
            }

            if (result && _animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskMoveTo.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskMoveTo.ParametersTemplate.Path = _path;
                AnimationTaskMoveTo.ParametersTemplate.Accelerate = _accelerate;
                AnimationTaskMoveTo.ParametersTemplate.Speed = _speed;
                AnimationTaskMoveTo.ParametersTemplate.ResetAgentOnCancel = _resetAgentOnCancel;
                AnimationTaskMoveTo.ParametersTemplate.StoppingDistanceSq = _stoppingDistanceSq;
                AnimationTaskMoveTo.ParametersTemplate.StartIdleWhenFinishedPolicy = _startIdleWhenFinishedPolicy;
                // A mask of 0 means none was given, and the character's auto-passable mask is used
                // instead. Example: every call arriving through the two shorter overloads carries
                // 0 and gets the character's mask.
                AnimationTaskMoveTo.ParametersTemplate.LayerMask = _layerMask != 0 ? _layerMask : CharacterHelper.GetAutoPassableNavMeshLayerMask(_animationTaskManager.AnimationController.EntityId.GetEntity<Character>());

                _animationTaskManager.AddAnimationTask(new AnimationTaskMoveTo());
            }
        }

        /// <summary>
        /// Takes the path, speed factor and facing settings from the event, with reset-on-cancel
        /// true and a stopping distance of float.MaxValue.
        /// </summary>
        public static void CreateAnimationTaskPlayerMoveTo(this AnimationTaskManager _animationTaskManager, MoveToEvent _eventMoveTo)
        {
            _animationTaskManager.CreateAnimationTaskPlayerMoveTo(
                _eventMoveTo.Path, 
                _eventMoveTo.SpeedFactor,
                _resetAgentOnCancel: true,
                _startIdleWhenFinishedPolicy: EStartIdleAnimAfterTaskPolicy.DontCare,
                _stoppingDistanceSq: float.MaxValue,
                _enableFacing: _eventMoveTo.EnableFacing,
                _facingDirection: _eventMoveTo.FacingDirection);
        }

        /// <summary>
        /// Facing is switched off and given a zero direction; reset-on-cancel is true.
        /// </summary>
        public static void CreateAnimationTaskPlayerMoveTo(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, float _speedFactor)
        {
            _animationTaskManager.CreateAnimationTaskPlayerMoveTo(
                _path,
                _speedFactor,
                _resetAgentOnCancel: true,
                _startIdleWhenFinishedPolicy: EStartIdleAnimAfterTaskPolicy.DontCare,
                _stoppingDistanceSq: float.MaxValue,
                _enableFacing: false, 
                _facingDirection: Vector3.zero);
        }

        /// <summary>
        /// Same as the previous overload except that the caller chooses reset-on-cancel.
        /// </summary>
        public static void CreateAnimationTaskPlayerMoveTo(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, float _speedFactor, bool _resetAgentOnCancel)
        {
            _animationTaskManager.CreateAnimationTaskPlayerMoveTo(
                _path,
                _speedFactor,
                _resetAgentOnCancel: _resetAgentOnCancel,
                _startIdleWhenFinishedPolicy: EStartIdleAnimAfterTaskPolicy.DontCare,
                _stoppingDistanceSq: float.MaxValue,
                _enableFacing: false, 
                _facingDirection: Vector3.zero);
        }

        /// <summary>
        /// Converts a speed factor into an absolute speed, then defers to the final overload
        /// together with the character's auto-passable layer mask.
        /// </summary>
        public static void CreateAnimationTaskPlayerMoveTo(this AnimationTaskManager _animationTaskManager, 
                NavMeshPath _path, 
                float _speedFactor, 
                bool _resetAgentOnCancel, 
                EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy,
                float _stoppingDistanceSq,
                bool _enableFacing, 
                Vector3 _facingDirection)
        {
            AnimationController animationController = _animationTaskManager.AnimationController;
            float speed;
            // A factor of 0 or more interpolates from sneak speed to the reference movement speed,
            // and Mathf.Lerp clamps the factor to 0..1. Example: sneak 1.2 and reference 3.0 with
            // factor 0.5 give 2.1; factor 2 gives 3.0.
            if (_speedFactor >= 0.0f)
            {
                float speedSneak = animationController.CalculateSpeed(AcierProtocol.EMovementSpeed.Sneak);
                float spedStandardReferenceMovement = animationController.CalculateSpeed(animationController.ReferenceMovementSpeed);
                speed = Mathf.Lerp(speedSneak, spedStandardReferenceMovement, _speedFactor);
            }
            else
            {
                // Any negative factor, for example -1, uses the reference movement speed directly
                // with no sneak blend.
                speed = animationController.CalculateSpeed(animationController.ReferenceMovementSpeed);
            }
            _animationTaskManager.CreateAnimationTaskPlayerMoveTo(
                _path, 
                _resetAgentOnCancel, 
                _startIdleWhenFinishedPolicy, 
                _stoppingDistanceSq, 
                _enableFacing, _facingDirection, 
                speed,
                CharacterHelper.GetAutoPassableNavMeshLayerMask(_animationTaskManager.AnimationController.EntityId.GetEntity<Character>()));
        }

        /// <summary>
        /// Speed and mask come last in this signature, unlike the factor overloads. As with the NPC
        /// move-to, a running PlayerMoveTo is retargeted in place; otherwise the layer is cancelled
        /// and a new task added. The mask is stored as given, with no fallback for 0.
        /// </summary>
        public static void CreateAnimationTaskPlayerMoveTo(this AnimationTaskManager _animationTaskManager, 
                NavMeshPath _path, 
                bool _resetAgentOnCancel, 
                EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy,
                float _stoppingDistanceSq,
                bool _enableFacing, 
                Vector3 _facingDirection,
                float _speed,
                int _layerMask)
        {
            bool result = true;

            AnimationTaskManager.ELayer layer = AnimationTaskPlayerMoveTo.Properties.Layer;
            if (_animationTaskManager.GetTaskCount(layer) > 0)
            {
                AnimationTaskBase baseTask = _animationTaskManager.GetCurrentTask(layer);
                if (baseTask.TaskType == AnimationTaskType.PlayerMoveTo)
                {
                    AnimationTaskPlayerMoveTo task = (AnimationTaskPlayerMoveTo) baseTask;

                    // The update passes speed, facing and stopping options straight to the running
                    // task, so the template keeps its previous contents on this branch.
                    task.OnUpdateTarget(_path, _speed, _enableFacing, _facingDirection, _resetAgentOnCancel, _startIdleWhenFinishedPolicy, _stoppingDistanceSq, _layerMask);

                    result = false;
                }
            }

            if (result && _animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskPlayerMoveTo.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskPlayerMoveTo.ParametersTemplate.Path = _path;
                AnimationTaskPlayerMoveTo.ParametersTemplate.Speed = _speed;
                AnimationTaskPlayerMoveTo.ParametersTemplate.EnableFacing = _enableFacing;
                AnimationTaskPlayerMoveTo.ParametersTemplate.FacingDirection = _facingDirection;
                AnimationTaskPlayerMoveTo.ParametersTemplate.ResetAgentOnCancel = _resetAgentOnCancel;
                AnimationTaskPlayerMoveTo.ParametersTemplate.StoppingDistanceSq = _stoppingDistanceSq;
                AnimationTaskPlayerMoveTo.ParametersTemplate.StartIdleWhenFinishedPolicy = _startIdleWhenFinishedPolicy;
                AnimationTaskPlayerMoveTo.ParametersTemplate.LayerMask = _layerMask;

                _animationTaskManager.AddAnimationTask(new AnimationTaskPlayerMoveTo());
            }
        }

        /// <summary>
        /// Gets the running strafe task or creates one with both directions zero, then sets only
        /// its X direction. False means the helper obtained no task, which happens only when a new
        /// one was needed and the layer refused cancellation. Example: no strafe running,
        /// _directionX 1 gives a new task with X 1 and Z 0.
        /// </summary>
        public static bool CreateAnimationTaskStrafeX(this AnimationTaskManager _animationTaskManager, float _directionX, EntityId _targetId)
        {
            AnimationTaskStrafe task = _animationTaskManager.CreateAnimationTaskStrafe(_targetId);
            if (task != null)
            {
                task.OnUpdateDirectionX(_directionX);
            }

            return task != null;
        }

        /// <summary>
        /// Z counterpart of StrafeX: the X direction of an already running strafe stays as it was,
        /// while a new strafe starts with X at 0.
        /// </summary>
        public static bool CreateAnimationTaskStrafeZ(this AnimationTaskManager _animationTaskManager, float _directionZ, EntityId _targetId)
        {
            AnimationTaskStrafe task = _animationTaskManager.CreateAnimationTaskStrafe(_targetId);
            if (task != null)
            {
                task.OnUpdateDirectionZ(_directionZ);
            }

            return task != null;
        }

        /// <summary>
        /// Climb along a given off-mesh link, using the same cancel-then-add pattern as balancing.
        /// </summary>
        public static bool CreateAnimationTaskClimb(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskClimb.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskClimb.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskClimb.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskClimb());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Wraps the event's route and start and target positions in a new OffMeshLinkEntity, so
        /// the climb task receives the same kind of input as the link overload.
        /// </summary>
        public static bool CreateAnimationTaskClimb(this AnimationTaskManager _animationTaskManager, JumpHorizontalToWallEvent _event)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskClimb.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskClimb.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskClimb.ParametersTemplate.OffMeshLink = new OffMeshLinkEntity(_event.Route, _event.StartPosition, _event.TargetPosition);
                _animationTaskManager.AddAnimationTask(new AnimationTaskClimb());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Force-plays the Neutral idle.
        /// </summary>
        public static void CreateAnimationTaskIdleForcePlay(this AnimationTaskManager _animationTaskManager)
        {
            _animationTaskManager.CreateAnimationTaskIdleForcePlay(IdleType.Neutral);
        }

        /// <summary>
        /// Unlike CreateAnimationTaskIdle, this forces the animator into the idle state at once:
        /// parameters are set, the state is played at a random point, then an idle task is added
        /// without any crossfade. Nothing happens if the idle layer refuses cancellation.
        /// </summary>
        public static void CreateAnimationTaskIdleForcePlay(this AnimationTaskManager _animationTaskManager, IdleType _idleType)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskIdle.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // The idle type is mapped to a state hash through GetStateHashValue, and that
                // state is what gets played on layer 0.
                AnimatorStateMachineStatic.StateHashValue idleState = _idleType.GetStateHashValue();
                
                Animator animator = _animationTaskManager.AnimationController.Animator;
                animator.SetCurrentGeneralState(GeneralState.Default);
                animator.SetCurrentMovementState(MovementState.Idle);
                animator.SetCurrentIdleType(_idleType);
                // As in the forced move-to, a random start between 0 and 0.9 of the clip keeps
                // several characters idling out of step.
                animator.Play(
                    stateNameHash: idleState.NameHash,
                    layer: 0,
                    normalizedTime: UnityEngine.Random.Range(0.0f, 0.9f));

                AnimationTaskIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskIdle.ParametersTemplate.IdleType = _idleType;
                AnimationTaskIdle.ParametersTemplate.IdleTypeOnTransition = IdleType.Invalid;
                // A default StateHashValue with duration 0 is what the idle creators here pass
                // when no crossfade is wanted, matching the non-crossfade branch further down.
                AnimationTaskIdle.ParametersTemplate.CrossFadeToState = new AnimatorStateMachineStatic.StateHashValue();
                AnimationTaskIdle.ParametersTemplate.CrossFadeDuration = 0.0f;
                // The default range is used, so a character that is not an NPC gets -1.
                AnimationTaskIdle.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();

                _animationTaskManager.AddAnimationTask(new AnimationTaskIdle());
            }
        }

        /// <summary>
        /// Cancels the idle layer and, on success, adds a high-accuracy turn toward _lookAt, then
        /// an idle task; the turn is added first. Both creations are skipped and false returned if
        /// the layer refuses cancellation.
        /// </summary>
        public static bool CreateAnimationTaskNpcTurningAndIdle(this AnimationTaskManager _animationTaskManager, IdleType _idleType, Vector3 _lookAt)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskIdle.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // Turning
                _animationTaskManager.AddNpcTurning(_lookAt, AnimationTaskNpcTurning.TurnAccuracy.High);

                // The transition idle type comes from the character, or Neutral when the
                // controller has none, and is stored beside the requested idle type.
                IdleType idleTypeOnTransition = _animationTaskManager.GetIdleTypeOnTransition();

                // Idle
                AnimationTaskIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskIdle.ParametersTemplate.IdleType = _idleType;
                AnimationTaskIdle.ParametersTemplate.IdleTypeOnTransition = idleTypeOnTransition;
                AnimationTaskIdle.ParametersTemplate.CrossFadeToState = new AnimatorStateMachineStatic.StateHashValue();
                AnimationTaskIdle.ParametersTemplate.CrossFadeDuration = 0.0f;
                AnimationTaskIdle.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();

                _animationTaskManager.AddAnimationTask(new AnimationTaskIdle());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as the position overload, except that the turn goal is given directly as an angle
        /// rather than derived from a point.
        /// </summary>
        public static bool CreateAnimationTaskNpcTurningAndIdle(this AnimationTaskManager _animationTaskManager, IdleType _idleType, float _targetAngle)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskIdle.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // Turning
                _animationTaskManager.AddNpcTurning(_targetAngle, AnimationTaskNpcTurning.TurnAccuracy.High);

                IdleType idleTypeOnTransition = _animationTaskManager.GetIdleTypeOnTransition();

                // Idle
                AnimationTaskIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskIdle.ParametersTemplate.IdleType = _idleType;
                AnimationTaskIdle.ParametersTemplate.IdleTypeOnTransition = idleTypeOnTransition;
                AnimationTaskIdle.ParametersTemplate.CrossFadeToState = new AnimatorStateMachineStatic.StateHashValue();
                AnimationTaskIdle.ParametersTemplate.CrossFadeDuration = 0.0f;
                AnimationTaskIdle.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();

                _animationTaskManager.AddAnimationTask(new AnimationTaskIdle());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts or updates the idle on the idle layer. Without a crossfade a running idle is
        /// updated in place; with a crossfade the idle layer is emptied and the Base and UpperBody
        /// tasks force-cancelled before a fresh idle is added. Returns true when an idle was
        /// updated or created.
        /// </summary>
        public static bool CreateAnimationTaskIdle(
           this AnimationTaskManager _animationTaskManager, 
           IdleType _idleType, 
           bool _startWithCrossFade = false, 
           bool _cancel = true,
           float _crossFadeDuration = 0.0f)
        {
            // Computed once at the start, so that the in-place update and a new task both get the
            // same transition type.
            IdleType idleTypeOnTransition = _animationTaskManager.GetIdleTypeOnTransition();

            bool result = false;

            bool create = true;
            AnimationTaskManager.ELayer layer = AnimationTaskIdle.Properties.Layer;
            if (_animationTaskManager.GetTaskCount(layer) > 0)
            {
                AnimationTaskIdle task = null;

                AnimationTaskBase baseTask = _animationTaskManager.GetCurrentTask(layer);
                // A running idle is kept and updated with the new types unless a crossfade was
                // asked for; result becomes true here.
                if (baseTask.TaskType == AnimationTaskType.Idle && !_startWithCrossFade)
                {
                    
                    task = (AnimationTaskIdle) baseTask;
                    task.OnUpdateIdleType(_idleType, idleTypeOnTransition);

                    create = false;
                    result = true;
                }
                else if(_startWithCrossFade)
                {
                    // For a crossfade the idle layer is emptied by repeated forced cancels; the
                    // loop only ends once the task count reaches 0.
                    while (_animationTaskManager.GetTaskCount(layer) > 0)
                    {
                        _animationTaskManager.CancelCurrentTaskForced(layer);
                    }
                }

            }

            // Three ways in, tried in order: a crossfade always creates; otherwise an empty layer
            // creates when no idle was updated; otherwise, with _cancel set, CancelCurrentTask
            // decides. That call runs only when the first two terms are false, including after an
            // in-place update. Example: no crossfade, a walk task running, _cancel false gives no
            // task and false.
            if (_startWithCrossFade || (create && _animationTaskManager.GetTaskCount(layer) <= 0) || (_cancel && _animationTaskManager.CancelCurrentTask(layer)))
            {
                AnimationTaskIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskIdle.ParametersTemplate.IdleType = _idleType;
                AnimationTaskIdle.ParametersTemplate.IdleTypeOnTransition = idleTypeOnTransition;

                if (_startWithCrossFade)
                {
                    // A crossfade also force-cancels the current task on Base and on UpperBody,
                    // once each, so tasks on those layers are interrupted as well.
                    _animationTaskManager.CancelCurrentTaskForced(AnimationTaskManager.ELayer.Base);
                    _animationTaskManager.CancelCurrentTaskForced(AnimationTaskManager.ELayer.UpperBody);
                    // The crossfade target is the state hash for the character's transition idle
                    // type, looked up again at this point through CharacterData.
                    AnimatorStateMachineStatic.StateHashValue crossFadeStateName = CharacterData.GetStateHashStatic(_animationTaskManager.GetIdleTypeOnTransition());
                    AnimationTaskIdle.ParametersTemplate.CrossFadeToState = crossFadeStateName;
                    AnimationTaskIdle.ParametersTemplate.CrossFadeDuration = _crossFadeDuration;
                }
                else
                {
                    AnimationTaskIdle.ParametersTemplate.CrossFadeToState = new AnimatorStateMachineStatic.StateHashValue();
                    AnimationTaskIdle.ParametersTemplate.CrossFadeDuration = 0.0f;
                }
                AnimationTaskIdle.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();


                _animationTaskManager.AddAnimationTask(new AnimationTaskIdle());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Chooses the idle type in order: the controller's reference idle type when it is not
        /// Invalid, else Neutral when there is no character definition, else the definition's
        /// default. Example: reference type Invalid and a definition present gives the definition's
        /// DefaultIdleType.
        /// </summary>
        public static void CreateAnimationTaskIdle(this AnimationTaskManager _animationTaskManager, bool _startWithCrossfade, float _crossFadeDuration = 0.5f)
        {
            IdleType idleType = _animationTaskManager.AnimationController.ReferenceIdleType != IdleType.Invalid
                ? _animationTaskManager.AnimationController.ReferenceIdleType
                    : _animationTaskManager.AnimationController.CharacterDefinition == null
                        ? IdleType.Neutral
                        : _animationTaskManager.AnimationController.CharacterDefinition.DefaultIdleType;

            _animationTaskManager.CreateAnimationTaskIdle(idleType, _startWithCrossfade, true /* if everything is correct this shouldn't matter */, _crossFadeDuration);
        }

        /// <summary>
        /// An interrupted state (e.g. a cancelled interaction) blends into the idle.
        /// </summary>
        public static void CreateAnimationTaskIdle(this AnimationTaskManager _animationTaskManager, bool interruptedState = false)
        {
            // A one-argument call with a bool binds to this overload, because C# prefers an
            // overload that needs no defaulted parameter; true crossfades for 0.5 seconds, false
            // skips the crossfade.
            _animationTaskManager.CreateAnimationTaskIdle(interruptedState, interruptedState ? 0.5f : 0.0f);
        }

        public static void CreateAnimationTaskIdleWithCrossfade(this AnimationTaskManager _animationTaskManager, float _crossFadeDuration)
        {
            // Always crossfades, using the caller's duration.
            _animationTaskManager.CreateAnimationTaskIdle(true, _crossFadeDuration);
        }

        /// <summary>
        /// Jump down along a link with the shared cancel-then-add pattern; false means the layer
        /// refused cancellation.
        /// </summary>
        public static bool CreateAnimationTaskJumpDown(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskJumpDown.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskJumpDown.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskJumpDown.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskJumpDown());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Running pass-over along a link, same pattern as the jump.
        /// </summary>
        public static bool CreateAnimationTaskRunPassOver(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskRunPassOver.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskRunPassOver.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskRunPassOver.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskRunPassOver());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Downward pass-over; only the task class differs from the previous method.
        /// </summary>
        public static bool CreateAnimationTaskRunPassOverDown(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskRunPassOverDown.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskRunPassOverDown.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskRunPassOverDown.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskRunPassOverDown());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// A parkour sequence for one off-mesh link, built through the same cancel-then-add steps.
        /// </summary>
        public static bool CreateAnimationTaskParkourSequence(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskParkourSequence.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskParkourSequence.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskParkourSequence.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskParkourSequence());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The leap stores the haystack object itself in the template instead of an off-mesh link.
        /// </summary>
        public static bool CreateAnimationTaskLeapOfFaith(this AnimationTaskManager _animationTaskManager, Haystack _haystack)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskLeapOfFaith.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskLeapOfFaith.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskLeapOfFaith.ParametersTemplate.Haystack = _haystack;
                _animationTaskManager.AddAnimationTask(new AnimationTaskLeapOfFaith());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The whole jump event goes into the template; the task reads its details from there.
        /// </summary>
        public static bool CreateAnimationTaskJumpDownAnywhere(this AnimationTaskManager _animationTaskManager, JumpAnywhereEvent _event)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskJumpDownAnywhere.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskJumpDownAnywhere.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskJumpDownAnywhere.ParametersTemplate.JumpAnywhereEvent = _event;
                _animationTaskManager.AddAnimationTask(new AnimationTaskJumpDownAnywhere());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Horizontal jump along a link, same pattern.
        /// </summary>
        public static bool CreateAnimationTaskJumpHorizontal(this AnimationTaskManager _animationTaskManager, OffMeshLinkEntity _entity)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskJumpHorizontal.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskJumpHorizontal.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskJumpHorizontal.ParametersTemplate.OffMeshLink = _entity;
                _animationTaskManager.AddAnimationTask(new AnimationTaskJumpHorizontal());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The climb rebound event is stored as a whole, as for JumpDownAnywhere.
        /// </summary>
        public static bool CreateAnimationTaskClimbRebound(this AnimationTaskManager _animationTaskManager, ClimbReboundEvent _event)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskClimbRebound.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskClimbRebound.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskClimbRebound.ParametersTemplate.ClimbReboundEvent = _event;
                _animationTaskManager.AddAnimationTask(new AnimationTaskClimbRebound());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Bench entry stores the bench and the chosen locator; nothing is added if the layer
        /// refuses cancellation.
        /// </summary>
        public static bool CreateAnimationTaskBenchEnter(this AnimationTaskManager _animationTaskManager, Bench _bench, Locator _selectedLocator)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskBenchEnter.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskBenchEnter.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskBenchEnter.ParametersTemplate.Bench = _bench;
                AnimationTaskBenchEnter.ParametersTemplate.SelectedLocator = _selectedLocator;
                _animationTaskManager.AddAnimationTask(new AnimationTaskBenchEnter());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Bench exit stores whether to start running and where to go afterwards.
        /// </summary>
        public static bool CreateAnimationTaskBenchExit(this AnimationTaskManager _animationTaskManager, bool _startRunning, Vector3 _destination)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskBenchExit.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskBenchExit.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskBenchExit.ParametersTemplate.StartRunning = _startRunning;
                AnimationTaskBenchExit.ParametersTemplate.Destination = _destination;

                _animationTaskManager.AddAnimationTask(new AnimationTaskBenchExit());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The forced cancel's result is ignored, so the bench idle is always added and nothing is
        /// reported.
        /// </summary>
        public static void CreateAnimationTaskBenchIdle(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskBenchIdle.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskBenchIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            _animationTaskManager.AddAnimationTask(new AnimationTaskBenchIdle());
        }

        /// <summary>
        /// Same as the player bench idle, with the NPC's seat stored in the template.
        /// </summary>
        public static void CreateAnimationTaskNpcBenchIdle(this AnimationTaskManager _animationTaskManager, Bench.Seat _seat)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskNpcBenchIdle.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskNpcBenchIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskNpcBenchIdle.ParametersTemplate.Seat = _seat;

            _animationTaskManager.AddAnimationTask(new AnimationTaskNpcBenchIdle());
        }

        /// <summary>
        /// The garden is stored in the template's Hideout field together with the chosen locator.
        /// </summary>
        public static bool CreateAnimationTaskRooftopGardenEnter(this AnimationTaskManager _animationTaskManager, RooftopGarden _rooftopGarden, Locator _selectedLocator)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskRooftopGardenEnter.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskRooftopGardenEnter.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskRooftopGardenEnter.ParametersTemplate.Hideout = _rooftopGarden;
                AnimationTaskRooftopGardenEnter.ParametersTemplate.SelectedLocator = _selectedLocator;
                _animationTaskManager.AddAnimationTask(new AnimationTaskRooftopGardenEnter());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Forced cancel with its result ignored, then the garden idle is always added.
        /// </summary>
        public static void CreateAnimationTaskRooftopGardenIdle(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHayStackIdle.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskRooftopGardenIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            _animationTaskManager.AddAnimationTask(new AnimationTaskRooftopGardenIdle());
        }

        /// <summary>
        /// Exit needs the hideout, its locator, the destination and whether to start running; all
        /// four go into the template.
        /// </summary>
        public static bool CreateAnimationTaskRooftopGardenExit(this AnimationTaskManager _animationTaskManager, HideoutObject _hideout, Locator _locator, Vector3 _destination, bool _startRunning)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskRooftopGardenExit.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskRooftopGardenExit.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskRooftopGardenExit.ParametersTemplate.Destination = _destination;
                AnimationTaskRooftopGardenExit.ParametersTemplate.Hideout = _hideout;
                AnimationTaskRooftopGardenExit.ParametersTemplate.Locator = _locator;
                AnimationTaskRooftopGardenExit.ParametersTemplate.StartRunning = _startRunning;
                _animationTaskManager.AddAnimationTask(new AnimationTaskRooftopGardenExit());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Haystack entry stores the hideout and the chosen locator, as the garden entry does.
        /// </summary>
        public static bool CreateAnimationTaskHayStackEnter(this AnimationTaskManager _animationTaskManager, HideoutObject _hayStack, Locator _selectedLocator)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskHayStackEnter.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskHayStackEnter.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskHayStackEnter.ParametersTemplate.Hideout = _hayStack;
                AnimationTaskHayStackEnter.ParametersTemplate.SelectedLocator = _selectedLocator;
                _animationTaskManager.AddAnimationTask(new AnimationTaskHayStackEnter());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Haystack exit stores destination, hideout and the running flag; unlike the garden exit,
        /// no locator is stored.
        /// </summary>
        public static bool CreateAnimationTaskHayStackExit(this AnimationTaskManager _animationTaskManager, Vector3 _destination,  HideoutObject _hideout, bool _startRunning)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskHayStackExit.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskHayStackExit.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskHayStackExit.ParametersTemplate.Destination = _destination;
                AnimationTaskHayStackExit.ParametersTemplate.Hideout = _hideout;
                AnimationTaskHayStackExit.ParametersTemplate.StartRunning = _startRunning;
                _animationTaskManager.AddAnimationTask(new AnimationTaskHayStackExit());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Always adds the haystack idle after a forced cancel whose result is ignored.
        /// </summary>
        public static void CreateAnimationTaskHayStackIdle(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHayStackIdle.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskHayStackIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            _animationTaskManager.AddAnimationTask(new AnimationTaskHayStackIdle());
        }

        /// <summary>
        /// Codex interaction stores the codex and chosen locator after a successful cancel.
        /// </summary>
        public static bool CreateAnimationTaskCodex(this AnimationTaskManager _animationTaskManager, Codex _codex, Locator _selectedLocator)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskCodex.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskCodex.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskCodex.ParametersTemplate.Codex = _codex;
                AnimationTaskCodex.ParametersTemplate.SelectedLocator = _selectedLocator;
                _animationTaskManager.AddAnimationTask(new AnimationTaskCodex());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Forced cancel, then the captured pose is always added; the method returns true in every
        /// case.
        /// </summary>
        public static bool CreateAnimationTaskCapturedNpc(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskCapturedNpc.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskCapturedNpc.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            _animationTaskManager.AddAnimationTask(new AnimationTaskCapturedNpc());

            return true;
        }

        /// <summary>
        /// Only the pigeonry's id is stored, not the object itself.
        /// </summary>
        public static bool CreateAnimationTaskPigeonDelivery(this AnimationTaskManager _animationTaskManager, Pigeonry _pigeonry)
        {
            AnimationTaskPigeonDelivery.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskPigeonDelivery.ParametersTemplate.PigeonryId = _pigeonry.Id;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskPigeonDelivery>(AnimationTaskType.PigeonDelivery);
        }

        /// <summary>
        /// Uses the generic path with task type MissionDeliverInstigator.
        /// </summary>
        public static bool CreateAnimationTaskMissionDeliverInstigator(this AnimationTaskManager _animationTaskManager, EntityId _instigatorId, EntityId _targetId)
        {
            AnimationTaskMissionDeliverInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskMissionDeliverInstigator>(AnimationTaskType.MissionDeliverInstigator);
        }

        /// <summary>
        /// Uses the generic path with task type MissionDeliverTarget.
        /// </summary>
        public static bool CreateAnimationTaskMissionDeliverTarget(this AnimationTaskManager _animationTaskManager, EntityId _instigatorId, EntityId _targetId)
        {
            AnimationTaskMissionDeliverTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskMissionDeliverTarget>(AnimationTaskType.MissionDeliverTarget);
        }

        /// <summary>
        /// On a successful cancel, fills the interact-with-object template with the entity id, the
        /// chosen locator and the loop count.
        /// </summary>
        public static bool CreateAnimationTaskInteractableObjectLocation(this AnimationTaskManager _animationTaskManager, NavMeshPath _path, EntityId _id, Locator _selectedLocator, int _loopCount)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskInteractWithObject.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskInteractWithObject.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskInteractWithObject.ParametersTemplate.Id = _id;
                AnimationTaskInteractWithObject.ParametersTemplate.SelectedLocator = _selectedLocator;
                AnimationTaskInteractWithObject.ParametersTemplate.LoopCount = _loopCount;
                _animationTaskManager.AddAnimationTask(new AnimationTaskInteractWithObject());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Converts the look-at point into an angle with AngleZX on the offset from the entity's
        /// own position, then uses the angle overload.
        /// </summary>
        public static bool CreateAnimationTaskNpcTurning(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos)
        {
            Vector3 diff = _lookAtPos - _animationTaskManager.AnimationController.EntityId.GameEntity.Position;
            float targetAngle = diff.AngleZX();
            return _animationTaskManager.CreateAnimationTaskNpcTurning(targetAngle);
        }

        /// <summary>
        /// A high-accuracy turn is added only after the turning layer's current task is cancelled;
        /// otherwise false is returned.
        /// </summary>
        public static bool CreateAnimationTaskNpcTurning(this AnimationTaskManager _animationTaskManager, float _targetAngle)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskNpcTurning.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                _animationTaskManager.AddNpcTurning(_targetAngle, AnimationTaskNpcTurning.TurnAccuracy.High);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the target's id is stored in the push template.
        /// </summary>
        public static bool CreateAnimationTasksPushInstigator(this AnimationTaskManager _animationTaskManager, Character _target)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskPushInstigator.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskPushInstigator.Parameters parameters = AnimationTaskPushInstigator.ParametersTemplate;
                parameters.AnimationController = _animationTaskManager.AnimationController;
                parameters.Target = _target.Id;
                _animationTaskManager.AddAnimationTask(new AnimationTaskPushInstigator());
                return true;
            }

            return false;
        }

        /// <summary>
        /// The pushed character stores the instigator's id.
        /// </summary>
        public static bool CreateAnimationTasksPushTarget(this AnimationTaskManager _animationTaskManager, EntityId _instigator)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskPushTarget.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskPushTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskPushTarget.ParametersTemplate.Instigator = _instigator;
                _animationTaskManager.AddAnimationTask(new AnimationTaskPushTarget());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a low-accuracy turn toward the point before the dismiss task. _npcIds defaults to
        /// null and is stored exactly as given.
        /// </summary>
        public static bool CreateAnimationTasksDismiss(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos, int[] _npcIds = null)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskDismiss.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                _animationTaskManager.AddNpcTurning(_lookAtPos, AnimationTaskNpcTurning.TurnAccuracy.Low);

                AnimationTaskDismiss.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskDismiss.ParametersTemplate.NpcIds = _npcIds;
                _animationTaskManager.AddAnimationTask(new AnimationTaskDismiss());
                return true;
            }

            return false;
        }

        /// <summary>
        /// With _shortcutRestart set, no task is added: the animator is switched straight to
        /// movement and the walk/run state played. Otherwise a lure reaction is added, then a
        /// low-accuracy turn. Both routes return true once the layer is cancelled.
        /// </summary>
        public static bool CreateAnimationTasksSweetMusicReaction(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos, bool _shortcutRestart = false)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskLureReaction.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                if (_shortcutRestart)
                {
                    _animationTaskManager.AnimationController.Animator.SetCurrentMovementState(MovementState.Movement);
                    _animationTaskManager.AnimationController.Animator.Play(AnimationStateHashes.State_WalkRun_Footl.NameHash);
                }
                else
                {
                    AnimationTaskLureReaction.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

                    // The reaction is added before the turn, the reverse of the order used by
                    // Dismiss.
                    _animationTaskManager.AddAnimationTask(new AnimationTaskLureReaction());

                    _animationTaskManager.AddNpcTurning(_lookAtPos, AnimationTaskNpcTurning.TurnAccuracy.Low);
                }

                return true;
            }

            return false;
        }

        public static bool CreateAnimationTaskPokeIntoHaystack(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos, float _correctionAngle)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskPokeIntoHaystack.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // The turn angle is derived inline exactly as in the position AddNpcTurning
                // helper, then passed with high accuracy.
                Vector3 diff = (_lookAtPos - _animationTaskManager.AnimationController.EntityId.GameEntity.Position);

                float targetAngle = diff.AngleZX();
                _animationTaskManager.AddNpcTurning(targetAngle, AnimationTaskNpcTurning.TurnAccuracy.High);

                AnimationTaskPokeIntoHaystack.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                
                _animationTaskManager.AddAnimationTask(new AnimationTaskPokeIntoHaystack());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the target entity and whether a random threat should play, then creates through
        /// the generic path.
        /// </summary>
        public static bool CreateAnimationTaskThreat(this AnimationTaskManager _animationTaskManager, IGameEntity _targetEntity, bool _playRandomThreat)
        {
            AnimationTaskThreat.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskThreat.ParametersTemplate.TargetEntity = _targetEntity;
            AnimationTaskThreat.ParametersTemplate.PlayRandomThreat = _playRandomThreat;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskThreat>(AnimationTaskType.Threat);
        }

        public static bool CreateAnimationTaskHitEscortee(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHitEscortee.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // The character is rotated to face the point at once rather than through a turning
                // task, before the hit task is added.
                CharacterHelper.RotateInstantly(_animationTaskManager.AnimationController.EntityId.GetEntity<Character>(), _lookAtPos);

                AnimationTaskHitEscortee.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

                _animationTaskManager.AddAnimationTask(new AnimationTaskHitEscortee());

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Stores only the victim's id; the task is added after a successful cancel.
        /// </summary>
        public static bool CreateAnimationTaskExecuteOnGround(this AnimationTaskManager _animationTaskManager, IGameEntity _victim)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHitEscortee.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskExecuteOnGround.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskExecuteOnGround.ParametersTemplate.VictimId = _victim.Id;

                _animationTaskManager.AddAnimationTask(new AnimationTaskExecuteOnGround());

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// The victim side of the ground execution stores only the controller.
        /// </summary>
        public static bool CreateAnimationTaskGetExecutedOnGround(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHitEscortee.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskGetExecutedOnGround.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

                _animationTaskManager.AddAnimationTask(new AnimationTaskGetExecutedOnGround());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Hit from a source: no explicit direction (Vector3.zero), the current task is cancelled,
        /// and death is not forced.
        /// </summary>
        public static bool CreateAnimationTaskGetHit(this AnimationTaskManager _animationTaskManager,
            IPositionProvider _source, AttackMeleeType _attackType)
        {
            return _animationTaskManager.CreateAnimationTaskGetHit(_source, Vector3.zero, _attackType, true, false);
        }

        /// <summary>
        /// Hit from a direction only: the source is null and death is not forced.
        /// </summary>
        public static bool CreateAnimationTaskGetHit(this AnimationTaskManager _animationTaskManager, Vector3 _reactionDirection, AttackMeleeType _attackType, bool _cancelCurrentTask)
        {
            return _animationTaskManager.CreateAnimationTaskGetHit(null, _reactionDirection, _attackType, _cancelCurrentTask);
        }

        /// <summary>
        /// Before anything else, a knockdown running on Base is told it was hit, whether or not the
        /// hit task is created afterwards. Then, unless cancellation is requested and refused, the
        /// hit fields are written and the hit task added through AddGetHit.
        /// </summary>
        public static bool CreateAnimationTaskGetHit(this AnimationTaskManager _animationTaskManager, 
            IPositionProvider _source,
            Vector3 _reactionDirection,
            AttackMeleeType _attackType,
            bool _cancelCurrentTask,
            bool _forceDead = false)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskGetHit.Properties.Layer;

            AnimationTaskBase task = _animationTaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
            if (task != null && task.TaskType == AnimationTaskType.Knockdowned)
            {
                task.Cast<AnimationTaskKnockdowned>().OnGotHit();
            }

            // With _cancelCurrentTask false the cancel call is skipped and the hit is always
            // added, so false can only come from a refused cancellation.
            if (!_cancelCurrentTask || _animationTaskManager.CancelCurrentTask(layer))
            {
                {
                    AnimationTaskGetHit.ParametersTemplate.ReactionDirection = _reactionDirection;
                    AnimationTaskGetHit.ParametersTemplate.Source = _source;
                    AnimationTaskGetHit.ParametersTemplate.ForceDead = _forceDead;
                }
                
                // AddGetHit writes the controller and attack type into the same template and then
                // constructs the task, so the three fields above must already be set.
                _animationTaskManager.AddGetHit(_attackType);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The forced cancel's result is used as the gate here, unlike the many forced cancels
        /// elsewhere whose results are ignored.
        /// </summary>
        public static bool CreateAnimationTaskDieFromFall(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskDieFromFall.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTaskForced(layer))
            {
                AnimationTaskDieFromFall.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                
                _animationTaskManager.AddAnimationTask(new AnimationTaskDieFromFall());

                return true;
            }
            return false;
        }

        /// <summary>
        /// The attacker side of a stealth kill uses a normal cancel, so a refusal returns false
        /// with nothing added.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateStealthInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateStealthInstigator.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskAssassinateStealthInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateStealthInstigator.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateStealthInstigator.ParametersTemplate.Target = _target;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateStealthInstigator());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The victim side uses a forced cancel and adds its task only when that call returns true.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateStealthTarget(this AnimationTaskManager _animationTaskManager, Character _instigator, Character _target)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateStealthTarget.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTaskForced(layer))
            {
                AnimationTaskAssassinateStealthTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateStealthTarget.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateStealthTarget.ParametersTemplate.Target = _target;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateStealthTarget());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Leap attacker: normal cancel, and the kill-cam flag is stored with both objects.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateLeapInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, bool _withKillCam)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateLeapInstigator.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskAssassinateLeapInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateLeapInstigator.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateLeapInstigator.ParametersTemplate.Target = _target;
                AnimationTaskAssassinateLeapInstigator.ParametersTemplate.WithKillCam = _withKillCam;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateLeapInstigator());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Leap victim: forced cancel, with the same gating on its result as the stealth victim.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateLeapTarget(this AnimationTaskManager _animationTaskManager, Character _instigator, Character _target)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateLeapTarget.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTaskForced(layer))
            {
                AnimationTaskAssassinateLeapTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateLeapTarget.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateLeapTarget.ParametersTemplate.Target = _target;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateLeapTarget());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Air attacker: normal cancel, and the kill-cam flag is stored as for the leap.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateAirInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, bool _withKillCam)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateAirInstigator.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskAssassinateAirInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateAirInstigator.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateAirInstigator.ParametersTemplate.Target = _target;
                AnimationTaskAssassinateAirInstigator.ParametersTemplate.WithKillCam = _withKillCam;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateAirInstigator());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Air victim: unlike the other victim creators, this one uses a normal cancel.
        /// </summary>
        public static bool CreateAnimationTaskAssassinateAirTarget(this AnimationTaskManager _animationTaskManager, Character _instigator, Character _target)
        {
            bool result = false;

            AnimationTaskManager.ELayer layer = AnimationTaskAssassinateAirTarget.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskAssassinateAirTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskAssassinateAirTarget.ParametersTemplate.Instigator = _instigator;
                AnimationTaskAssassinateAirTarget.ParametersTemplate.Target = _target;
                _animationTaskManager.AddAnimationTask(new AnimationTaskAssassinateAirTarget());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Always adds the bench kill after a forced cancel whose result is ignored; the raw
        /// distance and its normalized form are both stored, along with the direction.
        /// </summary>
        public static void CreateAnimationTaskBenchKillInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, float _distanceToTarget, float _distanceToTargetNormalized, AnimationController.Direction _direction)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskBenchKillInstigator.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            
            AnimationTaskBenchKillInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskBenchKillInstigator.ParametersTemplate.Instigator = _instigator;
            AnimationTaskBenchKillInstigator.ParametersTemplate.Target = _target;
            AnimationTaskBenchKillInstigator.ParametersTemplate.DistanceToTarget = _distanceToTarget;
            AnimationTaskBenchKillInstigator.ParametersTemplate.DistanceToTargetNormalized = _distanceToTargetNormalized;
            AnimationTaskBenchKillInstigator.ParametersTemplate.Direction = _direction;
            _animationTaskManager.AddAnimationTask(new AnimationTaskBenchKillInstigator());
        }

        /// <summary>
        /// Victim side of the bench kill: stores the bench instead of an instigator, with the same
        /// distance and direction fields.
        /// </summary>
        public static void CreateAnimationTaskBenchKillTarget(this AnimationTaskManager _animationTaskManager, GameObject _target, Bench _bench, float _distanceToTarget, float _distanceToTargetNormalized, AnimationController.Direction _direction)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskBenchKillTarget.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            
            AnimationTaskBenchKillTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskBenchKillTarget.ParametersTemplate.Bench = _bench;
            AnimationTaskBenchKillTarget.ParametersTemplate.Target = _target;
            AnimationTaskBenchKillTarget.ParametersTemplate.DistanceToTarget = _distanceToTarget;
            AnimationTaskBenchKillTarget.ParametersTemplate.DistanceToTargetNormalized = _distanceToTargetNormalized;
            AnimationTaskBenchKillTarget.ParametersTemplate.Direction = _direction;
            _animationTaskManager.AddAnimationTask(new AnimationTaskBenchKillTarget());
        }

        /// <summary>
        /// Attacker from a haystack: the distance is stored under the generic
        /// DistanceHideoutToTarget field.
        /// </summary>
        public static void CreateAnimationTaskHayStackKillInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, float _distanceHayStackToTarget)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHayStackKillInstigator.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskHayStackKillInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskHayStackKillInstigator.ParametersTemplate.Instigator = _instigator;
            AnimationTaskHayStackKillInstigator.ParametersTemplate.Target = _target;
            AnimationTaskHayStackKillInstigator.ParametersTemplate.DistanceHideoutToTarget = _distanceHayStackToTarget;
            _animationTaskManager.AddAnimationTask(new AnimationTaskHayStackKillInstigator());
        }

        /// <summary>
        /// Victim of the haystack kill stores the same three inputs as the attacker.
        /// </summary>
        public static void CreateAnimationTaskHayStackKillTarget(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, float _distanceHayStackToTarget)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskHayStackKillTarget.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskHayStackKillTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskHayStackKillTarget.ParametersTemplate.Instigator = _instigator;
            AnimationTaskHayStackKillTarget.ParametersTemplate.Target = _target;
            AnimationTaskHayStackKillTarget.ParametersTemplate.DistanceHideoutToTarget = _distanceHayStackToTarget;
            _animationTaskManager.AddAnimationTask(new AnimationTaskHayStackKillTarget());
        }

        /// <summary>
        /// Garden attacker also stores the locator used, in addition to the fields of the haystack
        /// version.
        /// </summary>
        public static void CreateAnimationTaskRooftopGardenKillInstigator(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, float _distanceRooftopGardenToTarget, Locator _locator)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskRooftopGardenKillInstigator.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskRooftopGardenKillInstigator.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskRooftopGardenKillInstigator.ParametersTemplate.Instigator = _instigator;
            AnimationTaskRooftopGardenKillInstigator.ParametersTemplate.Target = _target;
            AnimationTaskRooftopGardenKillInstigator.ParametersTemplate.DistanceHideoutToTarget = _distanceRooftopGardenToTarget;
            AnimationTaskRooftopGardenKillInstigator.ParametersTemplate.Locator = _locator;
            _animationTaskManager.AddAnimationTask(new AnimationTaskRooftopGardenKillInstigator());
        }

        /// <summary>
        /// Victim of the garden kill stores instigator, target and distance only.
        /// </summary>
        public static void CreateAnimationTaskRooftopGardenKillTarget(this AnimationTaskManager _animationTaskManager, GameObject _instigator, GameObject _target, float _distanceRooftopGardenToTarget)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskRooftopGardenKillTarget.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);

            AnimationTaskRooftopGardenKillTarget.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskRooftopGardenKillTarget.ParametersTemplate.Instigator = _instigator;
            AnimationTaskRooftopGardenKillTarget.ParametersTemplate.Target = _target;
            AnimationTaskRooftopGardenKillTarget.ParametersTemplate.DistanceHideoutToTarget = _distanceRooftopGardenToTarget;
            _animationTaskManager.AddAnimationTask(new AnimationTaskRooftopGardenKillTarget());
        }

        /// <summary>
        /// Forced cancel, then the blackjack attack is always added with both ids and the target
        /// direction.
        /// </summary>
        public static void CreateAnimationTaskBlackjackInstigator(this AnimationTaskManager _animationTaskManager, EntityId _instigator, EntityId _target, AnimationController.Direction _targetDir)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskRooftopGardenKillInstigator.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            AnimationTaskBlackjackInstigator.Parameters parameters = AnimationTaskBlackjackInstigator.ParametersTemplate;
            parameters.AnimationController = _animationTaskManager.AnimationController;
            parameters.Instigator = _instigator;
            parameters.Target = _target;
            parameters.TargetDir = _targetDir;
            _animationTaskManager.AddAnimationTask(new AnimationTaskBlackjackInstigator());
        }

        /// <summary>
        /// Guards in order: already running BlackjackTarget on Base returns false; a target being
        /// assassinated returns false; a knocked-down target returns true without adding anything.
        /// Only then is the layer force-cancelled and the task added. Example: knocked-down target
        /// gives true and no new task.
        /// </summary>
        public static bool CreateAnimationTaskBlackjackTarget(this AnimationTaskManager _animationTaskManager, EntityId _instigator, EntityId _target, AnimationController.Direction _targetDir)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskBlackjackTarget.Properties.Layer;
            AnimationTaskType taskType = _animationTaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            if (taskType == AnimationTaskType.BlackjackTarget)
            {
                return false;
            }
            // The Character is fetched from _target's entity id, and both the assassination and
            // knockdown checks below run on it.
            Character targetCharacter = _target.GetEntity<Character>();
            if (targetCharacter.GetIsBeingAssassinated())
            {
                return false;
            }
            if (targetCharacter.GetIsKnockdowned())
            {
                return true;
            }
            _animationTaskManager.CancelCurrentTaskForced(layer);
            AnimationTaskBlackjackTarget.Parameters parameters = AnimationTaskBlackjackTarget.ParametersTemplate;
            parameters.AnimationController = _animationTaskManager.AnimationController;
            parameters.Instigator = _instigator;
            parameters.Target = _target;
            parameters.TargetDir = _targetDir;
            _animationTaskManager.AddAnimationTask(new AnimationTaskBlackjackTarget());
            return true;
        }

        /// <summary>
        /// No cancellation at all: the smoke bomb task is added to whatever runs on its layer.
        /// </summary>
        public static void CreateAnimationTaskThrowSmokeBomb(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskThrowSmokeBomb.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskThrowSmokeBomb());
        }

        /// <summary>
        /// Like the sand throw but force-cancels both the turning layer and the throw's own layer,
        /// so any earlier turn and throw are dropped before the new pair is added.
        /// </summary>
        public static void CreateAnimationTaskThrowCoins(this AnimationTaskManager _animationTaskManager, IPositionProvider _targetProvider)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskPlayerTurning.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            AnimationTaskPlayerTurning.Parameters turningParameters = AnimationTaskPlayerTurning.ParametersTemplate;
            turningParameters.TargetProvider = _targetProvider;
            turningParameters.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskPlayerTurning());

            layer = AnimationTaskThrowCoins.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            AnimationTaskThrowCoins.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskThrowCoins());
        }

        /// <summary>
        /// Only the turning layer is force-cancelled; the splinter bomb is then added after the
        /// turn.
        /// </summary>
        public static void CreateAnimationTaskSplinterBomb(this AnimationTaskManager _animationTaskManager, IPositionProvider _targetProvider)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskPlayerTurning.Properties.Layer;
            _animationTaskManager.CancelCurrentTaskForced(layer);
            AnimationTaskPlayerTurning.Parameters turningParameters = AnimationTaskPlayerTurning.ParametersTemplate;
            turningParameters.TargetProvider = _targetProvider;
            turningParameters.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskPlayerTurning());

            AnimationTaskSplinterBomb.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            _animationTaskManager.AddAnimationTask(new AnimationTaskSplinterBomb());
        }

        /// <summary>
        /// Uses the generic path but discards its result, so callers cannot tell whether the task
        /// started.
        /// </summary>
        public static void CreateAnimationTaskFanOfKnives(this AnimationTaskManager _animationTaskManager, EntityId _targetEntityId)
        {
            AnimationTaskFanOfKnives.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            AnimationTaskFanOfKnives.ParametersTemplate.TargetEntityId = _targetEntityId;

            _animationTaskManager.CreateAnimationTask<AnimationTaskFanOfKnives>(AnimationTaskType.FanOfKnives);
        }

        /// <summary>
        /// Same fields as FanOfKnives, but the creation result is returned.
        /// </summary>
        public static bool CreateAnimationTaskSurgeOfFury(this AnimationTaskManager _animationTaskManager, EntityId _targetEntityId)
        {
            AnimationTaskSurgeOfFury.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            AnimationTaskSurgeOfFury.ParametersTemplate.TargetEntityId = _targetEntityId;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSurgeOfFury>(AnimationTaskType.SurgeOfFury);
        }

        /// <summary>
        /// Turns toward the target when its id is valid, then adds the seduce task, using an
        /// animator NPC id limited to a range of 3.
        /// </summary>
        public static bool CreateAnimationTaskCourtesanSeduce(this AnimationTaskManager _animationTaskManager, EntityId _targetId)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskCourtesanSeduce.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                _animationTaskManager.AddNpcTurning(_targetId, AnimationTaskNpcTurning.TurnAccuracy.High);

                AnimationTaskCourtesanSeduce.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskCourtesanSeduce.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId(3);

                _animationTaskManager.AddAnimationTask(new AnimationTaskCourtesanSeduce());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Already running SpecialSeduce on UpperBody counts as success with nothing recreated;
        /// otherwise creation goes through the generic path.
        /// </summary>
        public static bool CreateAnimationTaskUpperBodySeduce(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskBase currentTask = _animationTaskManager.GetCurrentTask(AnimationTaskManager.ELayer.UpperBody);
            if (currentTask != null && currentTask.TaskType == AnimationTaskType.SpecialSeduce)
            {
                return true;
            }

            AnimationTaskSpecialSeduce.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskSpecialSeduce.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();

            return _animationTaskManager.CreateAnimationTask<AnimationTaskSpecialSeduce>(AnimationTaskType.SpecialSeduce);
        }

        /// <summary>
        /// Low-accuracy turn toward the seducer, skipped for an invalid id, then the seduced task
        /// is added after a successful cancel.
        /// </summary>
        public static bool CreateAnimationTaskEnemySeduced(this AnimationTaskManager _animationTaskManager, EntityId _targetId)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskEnemySeduced.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                _animationTaskManager.AddNpcTurning(_targetId, AnimationTaskNpcTurning.TurnAccuracy.Low);

                AnimationTaskEnemySeduced.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskEnemySeduced.ParametersTemplate.AnimatorNpcId = _animationTaskManager.GetAnimatorNpcId();

                _animationTaskManager.AddAnimationTask(new AnimationTaskEnemySeduced());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Simple cancel-then-add with only the controller.
        /// </summary>
        public static bool CreateAnimationTaskGreedy(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskGreedy.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskGreedy.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

                _animationTaskManager.AddAnimationTask(new AnimationTaskGreedy());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for the sticky bomb panic.
        /// </summary>
        public static bool CreateAnimationTaskStickyBombPanic(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskStickyBombPanic.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskStickyBombPanic.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                
                _animationTaskManager.AddAnimationTask(new AnimationTaskStickyBombPanic());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Generic path with only the controller.
        /// </summary>
        public static bool CreateAnimationTaskHoldCombatIdle(this AnimationTaskManager _animationTaskManager)
        {
            AnimationTaskHoldCombatIdle.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            return _animationTaskManager.CreateAnimationTask<AnimationTaskHoldCombatIdle>(AnimationTaskType.HoldCombatIdle);
        }

        /// <summary>
        /// Looks left and right by adding two high-accuracy turns, first to the current yaw minus
        /// the sweep, then to yaw plus the sweep. Example: yaw 90 and sweep 30 add turns to 60,
        /// then 120.
        /// </summary>
        public static bool CreateAnimationTaskNpcLookAround(this AnimationTaskManager _animationTaskManager, float _sweepAngle)
        {
            AnimationTaskManager.ELayer layer = AnimationTaskStickyBombPanic.Properties.Layer;
            if (_animationTaskManager.CancelCurrentTask(layer))
            {
                // Unity's eulerAngles.y is in degrees from 0 to 360, so the results above can fall
                // below 0 or above 360.
                float currentAngle = _animationTaskManager.AnimationController.EntityId.GameEntity.Rotation.eulerAngles.y;
                _animationTaskManager.AddNpcTurning(currentAngle - _sweepAngle, AnimationTaskNpcTurning.TurnAccuracy.High);
                _animationTaskManager.AddNpcTurning(currentAngle + _sweepAngle, AnimationTaskNpcTurning.TurnAccuracy.High);
                return true;
            }
            return false;
        }

        #endregion

        #region public extension methods
        /// <summary>
        /// The layer is found from the current ranged weapon type via GetUnsheathAnimationLayer, so
        /// bow and crossbow aim tasks are looked up wherever they run. Returns null when the
        /// layer's current task is not an aim task.
        /// </summary>
        public static AnimationTaskAimWithRangedBase GetCurrentTaskAimWithRanged(this AnimationTaskManager _animationTaskManager)
        {
            WeaponHandler weaponHandler = _animationTaskManager.GetWeaponHandler(EWeaponCategory.Ranged);
            EWeaponType weaponType = WeaponHandler.WeaponTypesToType(weaponHandler.CurrentWeaponDesc.Type);
            AnimationTaskManager.ELayer layer = CharacterDrawWeaponBase.GetUnsheathAnimationLayer(weaponType);
            AnimationTaskBase currentTask = _animationTaskManager.GetCurrentTask(layer);
            return currentTask as AnimationTaskAimWithRangedBase;
        }

        /// <summary>
        /// The controller's entity must carry a weapon handler cache; the handler for the requested
        /// category comes from that cache.
        /// </summary>
        public static WeaponHandler GetWeaponHandler(this AnimationTaskManager _taskManager, EWeaponCategory _category)
        {
            IWeaponHandlerCacheCarrier entityWithWpnHandlerCache = _taskManager.AnimationController.GetEntity<IWeaponHandlerCacheCarrier>();
            return entityWithWpnHandlerCache.WeaponHandlerCache.GetWeaponHandler(_category);
        }
#endregion

#region helpers
        /// <summary>
        /// Final step of every get-hit creation: sets the controller and attack type, then
        /// constructs the task from the template already holding direction, source and the
        /// force-dead flag.
        /// </summary>
        private static void AddGetHit(this AnimationTaskManager _animationTaskManager, AttackMeleeType _attackType)
        {
            AnimationTaskGetHit.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;

            AnimationTaskGetHit.ParametersTemplate.AttackMeleeType = _attackType;

            _animationTaskManager.AddAnimationTask(new AnimationTaskGetHit());
        }

        /// <summary>
        /// An invalid id adds no turn at all, and callers such as the seduce creators still go on
        /// to add their own task.
        /// </summary>
        private static void AddNpcTurning(this AnimationTaskManager _animationTaskManager, EntityId _targetId, AnimationTaskNpcTurning.TurnAccuracy _turnAccuracy)
        {
            if (_targetId != EntityId.InvalidId)
            {
                _animationTaskManager.AddNpcTurning(_targetId.GameEntity.Position, _turnAccuracy);
            }
        }

        /// <summary>
        /// Turns the point into an angle with AngleZX of the offset from this entity's position.
        /// </summary>
        private static void AddNpcTurning(this AnimationTaskManager _animationTaskManager, Vector3 _lookAtPos, AnimationTaskNpcTurning.TurnAccuracy _turnAccuracy)
        {
            Vector3 diff = (_lookAtPos - _animationTaskManager.AnimationController.EntityId.GameEntity.Position);
            _animationTaskManager.AddNpcTurning(diff.AngleZX(), _turnAccuracy);
        }

        /// <summary>
        /// All turn helpers end here: target angle, controller and accuracy are written, then the
        /// turning task is added.
        /// </summary>
        private static void AddNpcTurning(this AnimationTaskManager _animationTaskManager, float _targetAngle, AnimationTaskNpcTurning.TurnAccuracy _turnAccuracy)
        {
            AnimationTaskNpcTurning.ParametersTemplate.TargetAngle = _targetAngle;
            AnimationTaskNpcTurning.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
            AnimationTaskNpcTurning.ParametersTemplate.TurnAccuracy = _turnAccuracy;

            _animationTaskManager.AddAnimationTask(new AnimationTaskNpcTurning());
        }

        /// <summary>
        /// Returns the running strafe task when the layer's current task is a strafe. Otherwise, if
        /// the layer cancels, a new task starts with both directions zero. Returns null only when a
        /// new task was needed and cancellation was refused.
        /// </summary>
        private static AnimationTaskStrafe CreateAnimationTaskStrafe(this AnimationTaskManager _animationTaskManager, EntityId _targetId)
        {
            AnimationTaskStrafe task = null;

            bool create = true;
            AnimationTaskManager.ELayer layer = AnimationTaskStrafe.Properties.Layer;
            if (_animationTaskManager.GetTaskCount(layer) > 0)
            {
                AnimationTaskBase baseTask = _animationTaskManager.GetCurrentTask(layer);
                if (baseTask.TaskType == AnimationTaskType.Strafe)
                {
                    task = (AnimationTaskStrafe) baseTask;
                    create = false;
                }
            }

            if (create && _animationTaskManager.CancelCurrentTask(layer))
            {
                AnimationTaskStrafe.ParametersTemplate.AnimationController = _animationTaskManager.AnimationController;
                AnimationTaskStrafe.ParametersTemplate.DirectionX = 0.0f;
                AnimationTaskStrafe.ParametersTemplate.DirectionZ = 0.0f;

                task = new AnimationTaskStrafe();
                _animationTaskManager.AddAnimationTask(task);
            }

            return task;
        }

        /// <summary>
        /// Returns the animator of the ranged weapon handler, shared by both bow paths and the bow
        /// force-play.
        /// </summary>
        private static Animator GetRangedAnimator(AnimationTaskManager _taskManager)
        {
            WeaponHandler weaponHandler = _taskManager.GetWeaponHandler(EWeaponCategory.Ranged);
            return weaponHandler.Animator;
        }

        /// <summary>
        /// Falls back to Neutral when the controller has no Character.
        /// </summary>
        private static IdleType GetIdleTypeOnTransition(this AnimationTaskManager _animationTaskManager)
        {
            Character character = _animationTaskManager.AnimationController.Character;
            return character == null ? IdleType.Neutral : character.GetIdleTypeOnTransition();
        }

        #region Assassination cutscenes
        /// <summary>
        /// Range used when a caller passes no positive range of its own.
        /// </summary>
        private const int SeduceAnimCount = 3;

        /// <summary>
        /// Get the animator ID from the NPC in order to play certain animations one of multiple
        /// different animations in the target assassination game state depending on the ID.
        /// Examples: if an NPC is configured to have the animatorNpcId 2 it will play an alternative
        /// animation for a seduction cutscene.
        /// </summary>
        /// <returns>The animator NPC ID or -1 if the Entity is no NPC.</returns>
        private static int GetAnimatorNpcId(this AnimationTaskManager _animationTaskManager, int _range = -1)
        {
            if (_animationTaskManager.AnimationController.EntityId != EntityId.InvalidId)
            {
                NpcCharacter npcCharacter = _animationTaskManager.AnimationController.EntityId.Entity as NpcCharacter;

                if (npcCharacter != null)
                {
                    int animationNpcId =
                        npcCharacter.NpcStats.Get<int>(
                            EStatType.Npc_AnimatorNpcId);

                    // A stat value of 1 or more is returned as configured; below 1, the id is
                    // derived from the entity's slot, limited to _range when positive, else
                    // SeduceAnimCount. Example: stat 0 and _range -1 clamp the slot with 3; stat 2
                    // returns 2 whatever the range.
                    if (animationNpcId < 1)
                    {
                        if (_range > 0)
                        {
                            animationNpcId = AnimationHelper.ClampAnimatorNpcId(
                                 (int)npcCharacter.Id.Slot,
                                 _range);
                        }
                        else
                        {
                            animationNpcId = AnimationHelper.ClampAnimatorNpcId(
                                 (int)npcCharacter.Id.Slot,
                                 SeduceAnimCount);
                        }
                    }

                    return animationNpcId;
                }
            }
            // Reached for an invalid entity id or an entity that is not an NpcCharacter.
            return -1;
        }
        #endregion
            #endregion
    }
}
