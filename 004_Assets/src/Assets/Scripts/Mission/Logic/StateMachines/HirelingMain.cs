/*
 * Drives a hireling through approaching a target enemy, finishing its task, walking away and
 * despawning. On attach it tries to approach TargetEntityId with an available approach skill, and
 * the ExecutingTasks update retries whenever the character is neither approaching nor running
 * triggered skills. A skill ActivityEnd event, a missing or dying target, or no usable skill all
 * go through StartLeaving into TasksFinished. TasksFinished waits for the approach and animations
 * to settle, then Leaving picks a walk-away point. The hireling despawns on arrival, or at once
 * when no path exists, and the Selection property keeps the selected entity from being pooled
 * while it is held.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Environment;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.Skills;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Animation.Tasks;
using SolraDor.Messenger;
using UnityEngine;
using SharedBaseLib.System;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class HirelingMain : StateMachineUnityComponentListeningBase<HirelingCharacter, HirelingMain>, ISelectionProvider
    {
        #region Constants

        /// <summary>
        /// Compared against a squared distance in IsInCloseRange; since 1 squared is 1, the
        /// threshold is effectively 1 unit either way.
        /// </summary>
        public const float CloseRangeDistance = 1f;

        #endregion

        #region Fields

        private ISelectable m_Selection;
        /// <summary>
        /// Path and destination computed on entering Leaving; both are reused whenever the move
        /// task has to be reissued.
        /// </summary>
        private NavMeshPath m_Path;
        private Vector3 m_TargetPos;
        /// <summary>
        /// Last approach skill found by TryApproachTarget; null when none was available.
        /// </summary>
        private IApproachSkillDefinition m_SkillDefinition;

        #endregion

        #region Constructors

        public HirelingMain(HirelingCharacter _entity) : base(_entity)
        {
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Builds the shared static state table and must run once before any HirelingMain is used.
        /// Transitions only go forward, from ExecutingTasks to TasksFinished to Leaving to
        /// Despawned, and Despawned has no handlers.
        /// </summary>
        public static void InitHirelingMain()
        {
            InitStateMachineUnityComponentListeningBase();

            AddState(EStateType.HirelingMain_ExecutingTasks, null, null, OnUpdateExecutingTasks);
            AddState(EStateType.HirelingMain_TasksFinished, null, null, OnUpdateTasksFinished);
            AddState(EStateType.HirelingMain_Leaving, OnEnterLeaving, null, OnUpdateLeaving);
            AddState(EStateType.HirelingMain_Despawned, null, null, null);

            AddTransition(EStateType.HirelingMain_ExecutingTasks, EStateType.HirelingMain_TasksFinished);
            AddTransition(EStateType.HirelingMain_TasksFinished, EStateType.HirelingMain_Leaving);
            AddTransition(EStateType.HirelingMain_Leaving, EStateType.HirelingMain_Despawned);
        }

        #endregion

        #region Base Overrides

        public override void OnRegistered()
        {
            base.OnRegistered();

            // Paired with the removal in OnUnregistered and StartLeaving; removing a C# event
            // handler that is no longer attached has no effect, so both removals can run.
            Entity.Skills.OnSkillEvent += SkillsOnOnSkillEvent;
        }

        public override void OnUnregistered()
        {
            base.OnUnregistered();

            // Assigning null goes through the Selection setter, which makes the previously
            // selected entity poolable again.
            Selection = null;

            Entity.Skills.OnSkillEvent -= SkillsOnOnSkillEvent;
        }

        #endregion 

        #region IStateMachine Members

        public override EStateType InitialState
        {
            get { return EStateType.HirelingMain_ExecutingTasks; }
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.HirelingMain; }
        }

        #endregion

        #region Properties

        public EntityId TargetEntityId
        {
            get;
            set;
        }

        public bool IsInCloseRange
        {
            // Squared distance avoids a square root; e.g. targets 0.6 units apart give 0.36, which
            // is under the limit of 1.
            get { return (TargetEntityId.GameEntity.Position - Entity.Position).sqrMagnitude < CloseRangeDistance; }
        }

        public bool TaskExecuted
        {
            get; 
            private set;
        }

        #endregion

        #region Methods

        public override void OnAttachedAndInitialized()
        {
            base.OnAttachedAndInitialized();

            // Starts the first approach once the entity is fully attached and initialized.
            TryApproachTarget();
        }

        #endregion

        #region Static Methods

        private static void OnUpdateExecutingTasks(IStateMachine<HirelingCharacter> _stateMachine, IPayload _payload, IState<HirelingCharacter> _currentState)
        {
            // If AssassinApproachingTarget stops approaching target because it can't interact
            // or it's the last one in an actions list we should retry approaching target
            if (!_stateMachine.Entity.GetIsApproachingTarget() && _stateMachine.Entity.Skills.GetTriggeredSlotSkillsCount(SkillTypes.Invalid, ESkillActivationType.All) == 0)
            {
                // The update handler is static and shared by all instances, so it casts back to
                // reach the instance method.
                HirelingMain hirelingMain = (HirelingMain) _stateMachine;
                hirelingMain.TryApproachTarget();
            }
        }

        private static void OnUpdateTasksFinished(IStateMachine<HirelingCharacter> _stateMachine, IPayload _payload, IState<HirelingCharacter> _currentState)
        {
            // Leaving starts only when four conditions hold: the approach target is cleared, no
            // animation wait is pending, no player state change is scheduled, and the player
            // machine is back in Roaming. Otherwise the check repeats on the next update.
            if (!_stateMachine.Entity.AssassinCharacterStateMachines.AssassinApproachingTarget.TargetId.IsValid 
                && !_stateMachine.Entity.GetIsWaitingForAnim()
                && _stateMachine.Entity.AssassinCharacterStateMachines.PlayerMain.ScheduledStateType == EStateType.Invalid 
                && _stateMachine.Entity.AssassinCharacterStateMachines.PlayerMain.CurrentStateType == EStateType.CombatCharacterMain_Roaming)
            {
                _stateMachine.ScheduleStateChange(EStateType.HirelingMain_Leaving);
            }
        }

        private static void OnEnterLeaving(IStateMachine<HirelingCharacter> _stateMachine, IPayload _payload, IState<HirelingCharacter> _prevState, IState<HirelingCharacter> _currentState)
        {
            HirelingMain hirelingMain = _stateMachine.Cast<HirelingMain>();

            // Asks SpawnHelper for a destination from the current position, oriented by
            // LookRotation of that position; the path comes back through the out field.
            hirelingMain.m_TargetPos = SpawnHelper.ComputeSpawnPos(_stateMachine.Entity.Position, Quaternion.LookRotation(_stateMachine.Entity.Position), 30.0f, 0.0f, NavMeshLayers.WalkableLayerMaskPreset, false, out hirelingMain.m_Path);

            if (hirelingMain.m_Path == null)
            {
                // Without a path the hireling despawns on the spot instead of walking away.
                hirelingMain.Despawn();
            }
            else
            {
                hirelingMain.MoveToDespawnPos();
            }
        }

        private static void OnUpdateLeaving(IStateMachine<HirelingCharacter> _stateMachine, IPayload _payload, IState<HirelingCharacter> _currentState)
        {
            // 25 is a squared distance, so arrival means within 5 units; e.g. being 4 units away
            // gives 16, which triggers the despawn.
            if ((_stateMachine.Entity.Position - _stateMachine.Cast<HirelingMain>().m_TargetPos).sqrMagnitude <= 25.0f)
            {
                _stateMachine.Cast<HirelingMain>().Despawn();
            }
            else if (_stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.PlayerMoveTo)
            {
                // Reissues the walk whenever the base animation layer is not running a move-to
                // task, so movement continues until arrival.
                _stateMachine.Cast<HirelingMain>().MoveToDespawnPos();
            }
        }

        #endregion

        #region Methods

        private void SkillsOnOnSkillEvent(SkillEvent _event)
        {
            // Only the end of a skill activity counts as the task being done.
            if (_event.SubType == ESkillEventType.ActivityEnd)
            {
                TaskExecuted = true;
                StartLeaving();
            }
        }

        private void MoveToDespawnPos()
        {
            // Passes the offset from the entity to the destination, not the absolute position,
            // together with the stored path.
            MoveToEvent moveToEvent = new MoveToEvent(m_Path, m_TargetPos - Entity.Position, MoveToEvent.EInputType.GroundTap, -1.0f, null, EDispatcherType.Tap, false);
            Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskPlayerMoveTo(moveToEvent);
        }

        private void StartLeaving()
        {
            // Clearing the selection makes the target poolable again, and unsubscribing stops
            // later skill events from calling StartLeaving a second time.
            Selection = null;
            Entity.Skills.OnSkillEvent -= SkillsOnOnSkillEvent;

            ScheduleStateChange(EStateType.HirelingMain_TasksFinished);
        }

        private void ApproachTarget(EInteractionReason _reason, EMovementSpeed _speed)
        {
            // The target may no longer exist by now; in that case leaving is the fallback.
            EnemyCharacter targetEntity = TargetEntityId.TryGetEntity<EnemyCharacter>();
            if (targetEntity == null)
            {
                StartLeaving();
                return;
            }

            // Holding the target as the selection also keeps it from being pooled while it is
            // approached.
            Selection = targetEntity;

            // The chosen speed is written to the player profile before the approach target is set.
            Entity.AssassinCharacterStateMachines.PlayerProfile.ChosenSpeed = _speed;
            Entity.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(targetEntity.Id, _reason, null, true);
        }

        private void TryApproachTarget()
        {
            EnemyCharacter targetEntity = TargetEntityId.TryGetEntity<EnemyCharacter>();
            // A dead or about-to-die target ends the task instead of being approached.
            if (targetEntity == null || targetEntity.GetDeadOrAboutToDie())
            {
                StartLeaving();
                return;
            }

            // While the target is in Parcour no approach starts here; the ExecutingTasks update
            // may call this method again later.
            if (targetEntity.EnemyCharacterStateMachines.EnemyMain.CurrentStateType != EStateType.CombatCharacterMain_Parcour)
            {
                ESkillAvailabilityFlags skillAvailabilityFlags;
                m_SkillDefinition = Entity.Skills.GetAvailableApproachSkill(new EntityIdSkillPayload(TargetEntityId), null, false, out skillAvailabilityFlags);

                if (m_SkillDefinition != null)
                {
                    // Sprint is downgraded to Run; any other speed is used as the skill defines
                    // it.
                    ApproachTarget(m_SkillDefinition.InteractionReason, m_SkillDefinition.Speed == EMovementSpeed.Sprint ? EMovementSpeed.Run : m_SkillDefinition.Speed);
                }
                else
                {
                    StartLeaving();
                }
            }
        }

        private void Despawn()
        {
            // Removes the hireling through SpawnHelper, then moves the machine into its final
            // state, which has no handlers.
            SpawnHelper.DespawnHireling(Entity);
            ScheduleStateChange(EStateType.HirelingMain_Despawned);
        }

        /// <summary>
        /// The setter flips CanBePooled: the outgoing entity becomes poolable and the incoming one
        /// is held. Null and non-GameEntity values are skipped. Assigning the same entity again
        /// sets true and then false, so it stays held.
        /// </summary>
        public ISelectable Selection
        {
            get { return m_Selection; }

            set
            {
                GameEntity oldGameEntity = m_Selection as GameEntity;
                if (oldGameEntity != null)
                {
                    oldGameEntity.CanBePooled = true;
                }

                m_Selection = value;

                GameEntity newGameEntity = m_Selection as GameEntity;
                if (newGameEntity != null)
                {
                    newGameEntity.CanBePooled = false;
                }
            }
        }

        #endregion
    }
}
