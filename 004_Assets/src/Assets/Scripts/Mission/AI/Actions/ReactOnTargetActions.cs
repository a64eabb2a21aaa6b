/*
 * Supplies the condition checks and leaf actions a behavior tree calls when an NPC reacts to its
 * player target: a delayed approach, then a push, a dismiss, or a stare. Every timer lives in the
 * NPC's RuntimeData, reached through NpcRuntimeData.ReactOnTarget, so the component itself keeps
 * no per-NPC state. The Is* checks read either a timer or the current base-layer animation task.
 * The Action* methods either start timers or pass a play function and a still-playing check to
 * AiHelper.ActionGeneric.
 */
using AcierProtocol;

using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Utilities;

using UnityEngine;

namespace Assets.Scripts.Mission.AI.Actions
{
    public class ReactOnTargetActions : NpcBehaviorComponent
    {

        #region inner classes

        /// <summary>
        /// Per-NPC timer state for these actions; the timers are readonly, so they are restarted in
        /// place rather than replaced.
        /// </summary>
        public class RuntimeData : BaseRuntimeData
        {
            public readonly SimpleGameTimer m_pushDelayTimer = new SimpleGameTimer();
            public readonly SimpleGameTimer m_pushApproachTimer = new SimpleGameTimer();
            public readonly SimpleGameTimer m_dismissCooldownTimer = new SimpleGameTimer();
            public readonly SimpleGameTimer m_waitAfterStareTimer = new SimpleGameTimer();

            public RuntimeData(NpcRuntimeData _npcRuntimeData) : base(_npcRuntimeData)
            {
            }
        }

        #endregion

        #region consts
        private const float ApproachMinTime      = 1f;
        private const float DelayToApproachFactor = 0.5f;
        /// <summary>
        /// Passed to the dismiss cooldown timer every time PlayDismiss runs.
        /// </summary>
        private const float DismissCooldown      = 40f;

        /// <summary>
        /// Close-range entry counts as recent while at most this many turns have passed since it.
        /// </summary>
        private const int EnterCloseTurnMaxDelta = 2;
        #endregion

        #region construction
        public ReactOnTargetActions(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder)
        {
        }
        #endregion

        #region interface
        public bool IsTurnPlaying()
        {
            // A missing controller makes this check report false, so callers treat a hidden NPC as
            // not animating.
            AnimationController unityAnimationController = NpcCharacter.UnityComponentCache.AnimationController;
            if(unityAnimationController == null)
            {
                // we may be marked as not visible, so no animation.
                return false;
            }

            // Only the base animation layer is inspected; tasks on other layers do not count.
            AnimationTaskType runningTask = unityAnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            return (runningTask == AnimationTaskType.NpcTurning);
        }

        public bool IsPushOrTurnPlaying()
        {
            AnimationController unityAnimationController = NpcCharacter.UnityComponentCache.AnimationController;
            if(unityAnimationController == null)
            {
                // we may be marked as not visible, so no animation.
                return false;
            }

            AnimationTaskType runningTask = unityAnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            return (runningTask == AnimationTaskType.NpcTurning || runningTask == AnimationTaskType.PushInstigator);
        }

        public bool IsDismissOrTurnPlaying()
        {
            AnimationController unityAnimationController = NpcCharacter.UnityComponentCache.AnimationController;
            if(unityAnimationController == null)
            {
                // we may be marked as not visible, so no animation.
                return false;
            }

            AnimationTaskType runningTask = unityAnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            return (runningTask == AnimationTaskType.NpcTurning || runningTask == AnimationTaskType.Dismiss);
        }

        public bool IsPushDelayFinished()
        {
            return (PushDelayTimer.IsFinished);
        }

        public bool IsPushApproachFinished()
        {
            return (PushApproachTimer.IsFinished);
        }

        public bool IsDismissCooldownRunning()
        {
            return (DismissCooldownTimer.IsRunning);
        }

        public bool IsWaitAfterStareRunning()
        {
            return (WaitAfterStareTimer.IsRunning);
        }

        public BehaviorReturnCode ActionUpdatePushDelay(BehaviorReturnCode _lastReturnCode)
        {
            // Turn number stored in the NPC's stats when it entered close detection range.
            int enteredCloseTurn = NpcCharacter.CharacterStats
                .Get_int(StatTypes.EStatType.Character_Detection_CloseRangeEnterTurn);
            // Example: entry on turn 10 and current turn 12 gives 2, which still qualifies; on
            // turn 13 it gives 3 and no delay starts.
            int turnsSinceCloseEntry = LogicMain.CurrentTurn - enteredCloseTurn;

            // Requiring both timers to be idle keeps a running delay from being restarted and
            // prevents a new delay while an approach is under way. The action returns Success
            // whether or not a timer started.
            if(turnsSinceCloseEntry <= EnterCloseTurnMaxDelta
                && !PushDelayTimer.IsRunning
                && !PushApproachTimer.IsRunning)
            {
                // The delay length comes from the player's stats, not the NPC's.
                float pushDelay = LogicMain.PlayerEntity.CharacterStats
                    .Get_float(StatTypes.EStatType.Player_EnemyPushDelay);
                PushDelayTimer.Start(pushDelay);
            }

            return BehaviorReturnCode.Success;
        }

        public BehaviorReturnCode ActionApproachTargetForPush(BehaviorReturnCode _lastReturnCode)
        {
            // The approacher is reconfigured on every call before the approach runs, and the
            // helper's result is returned unchanged.
            NpcRuntimeData.ReactOnTarget.TargetApproacher.SetData(
                NpcCharacter.Id,
                EntityId.InvalidId,
                EMovementSpeed.Run_08,
                0.49f,
                4f);

            return AiHelper.ApproachCurrentTargetAi(NpcRuntimeData.ReactOnTarget.TargetApproacher);
        }

        public BehaviorReturnCode ActionStartApproachTimer(BehaviorReturnCode _lastReturnCode)
        {
            // As the push is due to player wn behavior, and we already have an approacher, use the max here.
            float maxPushDelay = LogicMain.GameDefinition.MaxPushDelay;
            float settingsPushDelay = LogicMain.PlayerEntity.CharacterStats
                .Get_float(StatTypes.EStatType.Player_EnemyPushDelay);

            // Only the player's setting is scaled. Example: max 3 and setting 2 give 1 + max(0, 3
            // - 1) = 3. With a setting of 8, max(0, 3 - 4) is 0, so the timer falls back to
            // ApproachMinTime.
            float pushApproachDelay = ApproachMinTime + Mathf.Max(0f, maxPushDelay - settingsPushDelay * DelayToApproachFactor);
            PushApproachTimer.Start(pushApproachDelay);

            return BehaviorReturnCode.Success;
        }

        public BehaviorReturnCode ActionPush(BehaviorReturnCode _lastReturnCode)
        {
            // PlayPush starts the push, and IsPushOrTurnPlaying lets ActionGeneric tell whether
            // the push or a turn is still running.
            return AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlayPush, IsPushOrTurnPlaying, true);
        }

        public BehaviorReturnCode ActionDismiss(BehaviorReturnCode _lastReturnCode)
        {
            return AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlayDismiss, IsDismissOrTurnPlaying, true);
        }

        public BehaviorReturnCode ActionStareAtTarget(BehaviorReturnCode _lastReturnCode)
        {
            return AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlayStare, IsTurnPlaying, true);
        }

        public BehaviorReturnCode ActionRestartWaitAfterStare(BehaviorReturnCode _lastReturnCode)
        {
            // The stare duration is read from the targeted player's stats, and the wait timer
            // restarts on every call.
            PlayerCharacter player = CharacterHelper.GetTargetAsPlayer(NpcCharacter);
            float duration = player.CharacterStats
                .Get_float(StatTypes.EStatType.Player_EnemyWaitAfterStareDuration);

            WaitAfterStareTimer.Start(duration);

            return BehaviorReturnCode.Success;
        }
        #endregion

        #region properties
        /// <summary>
        /// Each property resolves through NpcRuntimeData on every access, so it always returns the
        /// timer of the NPC currently being processed.
        /// </summary>
        public SimpleGameTimer PushDelayTimer { get { return NpcRuntimeData.ReactOnTarget.m_pushDelayTimer; } }
        public SimpleGameTimer PushApproachTimer { get { return NpcRuntimeData.ReactOnTarget.m_pushApproachTimer; } }
        public SimpleGameTimer DismissCooldownTimer { get { return NpcRuntimeData.ReactOnTarget.m_dismissCooldownTimer; } }
        public SimpleGameTimer WaitAfterStareTimer { get { return NpcRuntimeData.ReactOnTarget.m_waitAfterStareTimer; } }
        #endregion

        #region private
        /// <summary>
        /// Returns whether the push animation was started.
        /// </summary>
        private bool PlayPush()
        {
            AnimationController unityAnimationController = NpcCharacter.UnityComponentCache.AnimationController;
            if(unityAnimationController == null)
            {
                // we may be marked as not visible, so no animation.
                return false;
            }

            // PlayerHelper decides whether the player may enter the being-pushed state; when it
            // refuses, no animation is created and false is returned.
            bool playerAllowed = PlayerHelper.EnterBeingPushed(NpcCharacter.Id);
            if(playerAllowed)
            {
                unityAnimationController.TaskManager.CreateAnimationTasksPushInstigator(LogicMain.PlayerEntity);
            }

            return playerAllowed;
        }

        private bool PlayDismiss()
        {
            NpcCharacter character = NpcCharacter;
            PlayerCharacter target = CharacterHelper.GetTargetAsPlayer(character);
            // The cooldown starts before the dismiss is played, so it runs even when
            // AiHelper.PlayDismiss returns false; IsDismissCooldownRunning reads it.
            DismissCooldownTimer.Start(DismissCooldown);
            return AiHelper.PlayDismiss(character, null, target.Position);
        }

        private bool PlayStare()
        {
            NpcCharacter character = NpcCharacter;
            PlayerCharacter target = CharacterHelper.GetTargetAsPlayer(NpcCharacter);
            // The stare is aimed at the target player's current position.
            return AiHelper.PlayStare(character, target.Position);
        }
        #endregion
    }
}
