/*
 * Drives the player's tap and drag movement and turns animation and input events into game
 * messages. Ground taps and drags arriving as MoveToEvent feed a TargetApproacher aimed at the
 * path's last corner. DoTurnUpdate advances that approacher each turn, and StopApproaching,
 * parcour input and parcour cancel messages can end it early. Entering and leaving balance, jump
 * and climb animations broadcast traverse-link started and finished events carrying the
 * destination, and animator fall-damage events apply health loss scaled by fall height.
 * OnRegistered and OnUnregistered pair the MoveToEvent listener, while OnAttachedAndInitialized
 * and Detach pair all the other hooks.
 */
using System;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Motion;
using static Assets.Scripts.Mission.Motion.ParcourHelper;
using SolraDor.Acier;
using SolraDor.Messenger;
using UnityEngine;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class PlayerEventHandler : UnityComponentListeningTurnUpdateableComponent, IAnimatorEventListener
    {
        public PlayerEventHandler(IEntity _entity)
          : base(_entity)
        {
        }

        /// <summary>
        /// Approach state shared by every tap or drag move. DoTurnUpdate, TargetPosition and
        /// IsApproachingPosition read it, and registration and StopApproaching reset it.
        /// </summary>
        private readonly TargetApproacher m_TargetApproacher = new TargetApproacher() { UpdateInterval = 0.5f };

        public PlayerCharacter PlayerCharacter { get { return (PlayerCharacter)Entity; } }

        public override void OnRegistered()
        {
            base.OnRegistered();
            // Registration starts from a clean state: active, no tap flag, arrival turn zero and
            // an idle approacher, so nothing carries over from an earlier registration.
            IsActive = true;
            ApproachPositionWasTapped = false;
            PositionArrivalTurn = 0;
            m_TargetApproacher.Reset();
            Messenger.Instance.AddListener<MoveToEvent>(OnMoveTo);
        }

        public override void OnUnregistered()
        {
            base.OnUnregistered();
            Messenger.Instance.RemoveListener<MoveToEvent>(OnMoveTo);
        }

        public override void OnAttachedAndInitialized()
        {
            base.OnAttachedAndInitialized();
            // Animation state and task events feed the traverse-link broadcasts below. Each hook
            // added here has a matching removal in Detach, and the two lists must stay in step or
            // handlers keep firing after detach.
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationStateEntered += TaskManagerOnAnimationStateEntered;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationStateExited += TaskManagerOnAnimationStateExited;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskEntered += TaskManagerOnAnimationTaskEntered;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited += TaskManagerOnAnimationTaskExited;
            PlayerCharacter.PlayerCharacterStateMachines.AssassinApproachingTarget.StateChanged += AssassinApproachingTargetOnStateChanged;
            GameObject.GetComponent<AnimatorDataController>().RegisterEventListener(this);
            Messenger.Instance.AddListener<ParcourInputEvent>(OnParcourInput);
            Messenger.Instance.AddListener<ParcourCancelEvent>(OnParcourCanceled);
        }

        public override void Detach()
        {
            base.Detach();
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationStateEntered -= TaskManagerOnAnimationStateEntered;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationStateExited -= TaskManagerOnAnimationStateExited;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskEntered -= TaskManagerOnAnimationTaskEntered;
            GameObjectEntity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited -= TaskManagerOnAnimationTaskExited;
            PlayerCharacter.PlayerCharacterStateMachines.AssassinApproachingTarget.StateChanged -= AssassinApproachingTargetOnStateChanged;
            GameObject.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
            Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInput);
            Messenger.Instance.RemoveListener<ParcourCancelEvent>(OnParcourCanceled);
        }

        public override int Priority { get { return (int)LogicConstants.ComponentPriorities.PlayerEventHandler; } }

		public override void DoTurnUpdate(int _deltaTurns)
		{
			// The tap or drag approach advances only while the character is neither approaching a
			// target nor hiding in an object. In those states the approacher is left untouched.
			if (!PlayerCharacter.GetIsApproachingTarget() && !PlayerCharacter.GetIsHidingInObject())
			{
				// The status before the update is kept so that the change from Running to stopped
				// can be detected below.
				var approacherStatusOld = m_TargetApproacher.Status;
				m_TargetApproacher.Update(false);
				if ( m_TargetApproacher.Status != TargetApproacher.EStatus.Running )
				{
					// Decals are hidden on every update in which the approach isn't running, not
					// only on the turn it ends.
					MoveInterpreterDecals.Instance.Enabled = false;
				}

				// Runs once when an approach ends. It records the arrival turn and, if nothing is
				// playing on the base animation layer, starts an idle task.
				if ( approacherStatusOld == TargetApproacher.EStatus.Running && m_TargetApproacher.Status != TargetApproacher.EStatus.Running )
				{
					PositionArrivalTurn = LogicMain.CurrentTurn;
					if (PlayerCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) == null)
					{
						PlayerCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle();
					}
				}
			}

			base.DoTurnUpdate(_deltaTurns);
		}

		/// <summary>
		/// Set by OnMoveTo for each accepted non-empty path: true for a tap, false for a drag. It
		/// is cleared only on registration, not when the approach ends.
		/// </summary>
		public bool ApproachPositionWasTapped { get; private set; }
		/// <summary>
		/// Turn of the last approach end, whether the position was reached in DoTurnUpdate or the
		/// approach was cut short by StopApproaching. Zero after registration.
		/// </summary>
		public int PositionArrivalTurn { get; private set; }

        public Vector3 TargetPosition { get { return m_TargetApproacher.ActualTargetPos; } }
        public bool IsApproachingPosition { get { return m_TargetApproacher.Status == TargetApproacher.EStatus.Running; } }

        public bool CheckIsApproachingPosition()
        {
            return m_TargetApproacher.CheckIsRunning();
        }

        /// <summary>
        /// Returns true only when a running approach was cancelled; otherwise nothing changes. The
        /// arrival turn is stamped as if the position had been reached, and _stopMoving is passed
        /// on to CancelMovement.
        /// </summary>
        public bool StopApproaching(bool _stopMoving = true)
        {
            if ( m_TargetApproacher.Status == TargetApproacher.EStatus.Running )
            {
                m_TargetApproacher.Reset();
				PositionArrivalTurn = LogicMain.CurrentTurn;
                MoveInterpreterDecals.Instance.Enabled = false;
				PlayerCharacter.CancelMovement(_stopMoving);
				return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the next cancel drop the path. It clears RetainPathOnCancel and, when the base
        /// layer is playing a player move-to task, tells that task to reset its agent on cancel.
        /// </summary>
        public void OverrideResetPathOnCancel()
        {
            m_TargetApproacher.RetainPathOnCancel = false;
            var moveTask = PlayerCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) as AnimationTaskPlayerMoveTo;
            if (moveTask != null)
            {
                moveTask.OverrideResetAgentOnCancel();
            }
        }

        private void OnParcourInput(ParcourInputEvent _message)
        {
            // A zero direction is ignored. Any other direction ends the approach through the
            // character.
            if (_message.Direction != Vector3.zero)
            {
                PlayerCharacter.StopApproaching(false);
            }
        }

        private void OnParcourCanceled(ParcourCancelEvent _message)
        {
            PlayerCharacter.StopApproaching(false);
        }

        private void TaskManagerOnAnimationStateEntered(object _sender, AnimationTaskManager.AnimationStateEventArgs _eventArgs)
        {
            // Balance, horizontal jump and jump down start a traverse link when their animation
            // state is entered. Each broadcast carries the state's Destination, and other state
            // types are ignored.
            switch (_eventArgs.AnimationState.StateType)
            {
                case AnimationStateType.Balance:
                    var balance = (AnimationStateBalance) _eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkStartedEvent(balance.Destination), SendMode.NoListenerRequired);
                    break;
                case AnimationStateType.JumpHorizontal:
                    var jump = (AnimationStateJumpHorizontal)_eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkStartedEvent(jump.Destination), SendMode.NoListenerRequired);
                    break;
                case AnimationStateType.JumpDown:
                    var jumpdown = (AnimationStateJumpDown)_eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkStartedEvent(jumpdown.Destination), SendMode.NoListenerRequired);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        private void TaskManagerOnAnimationStateExited(object _sender, AnimationTaskManager.AnimationStateEventArgs _eventArgs)
        {
            // Mirrors the entered handler: the same three state types report the link as finished
            // on exit, so each traversal produces a started and a finished event.
            switch (_eventArgs.AnimationState.StateType)
            {
                case AnimationStateType.JumpDown:
                    var jumpDown = (AnimationStateJumpDown)_eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkFinishedEvent(jumpDown.Destination), SendMode.NoListenerRequired);
                    break;
                case AnimationStateType.JumpHorizontal:
                    var jumpHorizontal = (AnimationStateJumpHorizontal)_eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkFinishedEvent(jumpHorizontal.Destination), SendMode.NoListenerRequired);
                    break;
                case AnimationStateType.Balance:
                    var balance = (AnimationStateBalance)_eventArgs.AnimationState;
                    Messenger.Instance.Broadcast(new TraverseLinkFinishedEvent(balance.Destination), SendMode.NoListenerRequired);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        private void TaskManagerOnAnimationTaskEntered(object _sender, AnimationTaskManager.AnimationTaskEventArgs _eventArgs)
        {
            // Climbing is an animation task, not a state, so its traverse-link start comes from
            // the task events.
            switch (_eventArgs.AnimationTask.TaskType)
            {
                case AnimationTaskType.Climb:
                    var clim = (AnimationTaskClimb)_eventArgs.AnimationTask;
                    Messenger.Instance.Broadcast(new TraverseLinkStartedEvent(clim.Destination), SendMode.NoListenerRequired);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        private void TaskManagerOnAnimationTaskExited(object _sender, AnimationTaskManager.AnimationTaskEventArgs _eventArgs)
        {
            // Sends the finished event when the climb task exits, pairing with the climb start
            // above.
            switch (_eventArgs.AnimationTask.TaskType)
            {
                case AnimationTaskType.Climb:
                    var climb = (AnimationTaskClimb)_eventArgs.AnimationTask;
                    Messenger.Instance.Broadcast(new TraverseLinkFinishedEvent(climb.Destination), SendMode.NoListenerRequired);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        private void OnMoveTo(MoveToEvent _event)
        {
            float startTime;
            // The move is ignored in two cases. The first is a pending scheduled main state or a
            // target approach. The second needs both parts to hold: the character isn't past the
            // minimum hiding-in-patrol time (or isn't hiding in a patrol at all), and it is
            // neither roaming, chased, nor exiting a hiding object to move. Because && binds
            // tighter than ||, the first case blocks the move on its own.
            if ((!PlayerCharacter.GetHidingInPatrolStartTime(out startTime) || LogicMain.CurrentTime < startTime + LogicConstants.HidingInPatrolMinDuration)
                && 
                (!PlayerCharacter.GetIsRoaming() 
                && !PlayerCharacter.GetIsBeingChased() 
                && !PlayerCharacter.GetIsHidingInObjectExitAndMoveTo())
                || 
                (PlayerCharacter.PlayerCharacterStateMachines.PlayerMain.ScheduledStateType != EStateType.None 
                || PlayerCharacter.GetIsApproachingTarget()))
            {
                return;
            }

            var playerChar = (PlayerCharacter) Entity;
            // Only ground taps and drags are handled; any other input type has no effect.
            if (_event.Type == MoveToEvent.EInputType.GroundDrag || _event.Type == MoveToEvent.EInputType.GroundTap)
            {
                if (_event.Path.corners.Length > 0)
                {
                    // The approach heads for the last path corner only, and MapSpeed chooses walk
                    // or run from the speed factor.
                    m_TargetApproacher.SetData(Entity.Id, _event.Path.corners[_event.Path.corners.Length - 1], MapSpeed(_event.SpeedFactor), float.MaxValue);
                    // A drag keeps its path when cancelled; a tap does not.
                    m_TargetApproacher.RetainPathOnCancel = _event.Type == MoveToEvent.EInputType.GroundDrag;
                    m_TargetApproacher.Approach();
                    ApproachPositionWasTapped = _event.Type == MoveToEvent.EInputType.GroundTap;
                    // Decals are shown only for taps that don't ask to hide them. DoTurnUpdate and
                    // StopApproaching switch them off again.
                    if (_event.Type == MoveToEvent.EInputType.GroundTap && !_event.HideDecals)
                    {
						MoveInterpreterDecals.Instance.Enabled = true;
                    }
                }
                else
                {
                    // An empty path ends any running approach and hands the event to a player
                    // move-to animation task instead.
                    StopApproaching();
                    playerChar.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskPlayerMoveTo(_event);
                }
            }
        }

        /// <summary>
        /// Walks only for factors above zero up to 0.85; zero, negative and anything above 0.85
        /// run. For example, 0.5 and 0.85 give Walk, while 0.9 and 0 give Run.
        /// </summary>
        private static AcierProtocol.EMovementSpeed MapSpeed(float _speed)
        {
            if (_speed <= 0)
                return AcierProtocol.EMovementSpeed.Run;
            else if (_speed <= 0.85f)
                return AcierProtocol.EMovementSpeed.Walk;
            else return AcierProtocol.EMovementSpeed.Run;
        }

        /// <summary>
        /// Hides the tap decals once the assassin approach state machine enters its approaching
        /// state.
        /// </summary>
        private void AssassinApproachingTargetOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
        {
            if (_to == EStateType.AssassinApproachingTarget_Approaching)
            {
                MoveInterpreterDecals.Instance.Enabled = false;
            }
        }

        /// <summary>
        /// Handles only FallDamageHit events and always returns false. Falls at or below
        /// JumpMaxFallHeightNoDamage do nothing.
        /// </summary>
        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            if (_event.Type == AnimatorEventType.FallDamageHit)
            {
                var playerChar = PlayerCharacter;
                var lastFallHeight = playerChar.GetLastFallHeight();
                if (lastFallHeight > Acrobatics.JumpMaxFallHeightNoDamage)
                {
                    var playerCharStats = playerChar.EntityStats;
                    var maxHealth = playerCharStats.Get_float(StatTypes.EStatType.Character_Conflict_ActualMaxHealth);
                    var initialHealth = playerCharStats.Get_float(StatTypes.EStatType.Character_Conflict_Health);
                    // The factor rises linearly from 0 at the no-damage height to 1 at
                    // JumpMaxFallHeightDamaged and is clamped there. A fall halfway between the
                    // two limits gives 0.5, so with max health 100 the raw damage is 50.
                    var damageFactor = Mathf.Clamp01((lastFallHeight - Acrobatics.JumpMaxFallHeightNoDamage) / (Acrobatics.JumpMaxFallHeightDamaged - Acrobatics.JumpMaxFallHeightNoDamage));
                    var damage = Mathf.Max(maxHealth*damageFactor, 0.0f);
                    if (damage > 0.0f)
                    {
                        var damageReductionFactor =
                            playerCharStats.Get_float(StatTypes.EStatType
                                .Player_FallingDamageReductionFactor);
                        // The reduction stat scales damage down, and a value of 1 or more removes
                        // it entirely. With reduction 0.2, the 50 above becomes 40.
                        damage *= Mathf.Max(1.0f - damageReductionFactor, 0.0f);
                    }
                    var healthAfterDamage = initialHealth - damage;
                    // A fatal fall leaves health at 1, recomputes damage from that, and clears
                    // Player_ProtectedFromDeath. Health 30 with damage 40 ends at health 1 with
                    // damage 29; at health 1 the damage becomes 0 and no hit is reported.
                    if (healthAfterDamage <= 0.0f)
                    {
                        playerCharStats.Set_bool(StatTypes.EStatType.Player_ProtectedFromDeath, false);
                        healthAfterDamage = 1.0f;
                        damage = initialHealth - healthAfterDamage;
                    }
                    playerCharStats.Set_float(StatTypes.EStatType.Character_Conflict_Health, healthAfterDamage);
                    if (damage > 0.0f)
                    {
                        // The player is both attacker and victim, flagged as fall damage. The hit
                        // is reported after the health stat has already been written.
                        LogicMain.LogicInterface.Combat_Hit(playerChar, playerChar, damage, LogicInterface.ECombatEventModifierFlags.FallDamage);
                    }
                }
            }

            return false;
        }
    }
}
