/*
 * Gameplay code asks about an assassin and commands it through these extension methods, which work
 * through the assassin's state machines, stats and animation task manager. Most queries compare
 * the current state type of the PlayerMain machine. Most commands either schedule a state change,
 * or start an animation task and then enter a callback-delay wait state with a follow-up state for
 * after that task. Hiding data lives in per-state payloads on the main machine, and those payloads
 * are written after the wait state is entered. Player-only features such as alert level and
 * position approach are reached through a PlayerCharacter cast, so other assassins get false, null
 * or no effect. Entering a hideout sets the hotspot manager's Current hideout, and exiting one
 * clears it. Leaving a hideout takes two steps: an exit request that only flags the payload, then
 * ExitHideout, which plays the animation.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Messenger;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using EMovementSpeed = AcierProtocol.EMovementSpeed;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic
{
    /// <summary>
    /// Gameplay queries and commands on an assassin, read off its state machines: main state
    /// (roaming, chased, parkour, hiding, assassinations), approach, profile (speed) and stalking.
    /// </summary>
    public static class AssassinExtensions
    {
        /// <summary>
        /// The last parkour link an assassin entered.
        /// </summary>
        public static EntityId LastUsedLinkID { get; private set; }

        #region Main state

        /// <summary>
        /// The main-state queries and commands below all read or drive this machine from the
        /// assassin's state machines.
        /// </summary>
        private static PlayerMain Main(AssassinCharacter _assassin)
        {
            return _assassin.AssassinCharacterStateMachines.PlayerMain;
        }

        /// <summary>
        /// Compares only the current state type. GetIsHidingInObjectExitAndMoveTo also checks
        /// GetIsMainStateDelayed for its state.
        /// </summary>
        private static bool IsMainState(AssassinCharacter _assassin, EStateType _type)
        {
            return Main(_assassin).CurrentStateType == _type;
        }

        public static bool GetIsRoaming(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.CombatCharacterMain_Roaming);
        }

        public static bool GetIsBeingChased(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_BeingChased);
        }

        /// <summary>
        /// Both generic wait states count. EnterBeingPushed uses the cancelable one, while
        /// EnterHideout and ExitHideout use the plain one, so this query is true during all of
        /// those animations.
        /// </summary>
        public static bool GetIsWaitingForAnim(this AssassinCharacter _assassin)
        {
            EStateType state = Main(_assassin).CurrentStateType;
            return state == EStateType.Generic_WaitingForAnim || state == EStateType.Generic_WaitingForAnimCancelable;
        }

        public static bool GetIsInObjectInteraction(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_ObjectInteraction);
        }

        /// <summary>
        /// Only schedules the change through ScheduleStateChange. Its result is dropped here, while
        /// EnterHidingInPatrol returns it.
        /// </summary>
        public static void EnterRoaming(this AssassinCharacter _assassin)
        {
            Main(_assassin).ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
        }

        /// <summary>
        /// The alert level queries of the player; a hireling has no alert level and is never
        /// exposed, anonymous or chased.
        /// </summary>
        public static bool GetIsExposed(this AssassinCharacter _assassin)
        {
            // The pattern match gives false for any assassin that is not a PlayerCharacter, before
            // the player's own query is ever called.
            return _assassin is PlayerCharacter player && player.GetIsExposed();
        }

        public static bool GetIsAnonymous(this AssassinCharacter _assassin)
        {
            return _assassin is PlayerCharacter player && player.GetIsAnonymous();
        }

        public static bool CheckBeingChased(this AssassinCharacter _assassin)
        {
            return _assassin is PlayerCharacter player && player.CheckBeingChased();
        }

        /// <summary>
        /// In the object-interaction and hiding-in-object states, the current payload is cast to
        /// InteractingWithEntityPayload to read its entity id. Every other main state yields
        /// EntityId.InvalidId.
        /// </summary>
        public static EntityId GetCurrentInteractionObject(this AssassinCharacter _assassin)
        {
            PlayerMain main = Main(_assassin);
            if (main.CurrentStateType != EStateType.PlayerMain_ObjectInteraction && main.CurrentStateType != EStateType.PlayerMain_HidingInObject)
                return EntityId.InvalidId;
            return ((PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload)main.CurrentStatePayload).EntityId;
        }

        /// <summary>
        /// Only the NPC interaction state carries an NPC id. In any other main state the result is
        /// EntityId.InvalidId.
        /// </summary>
        public static EntityId GetCurrentInteractionNpc(this AssassinCharacter _assassin)
        {
            PlayerMain main = Main(_assassin);
            if (main.CurrentStateType != EStateType.PlayerMain_NpcInteraction)
                return EntityId.InvalidId;
            return ((PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload)main.CurrentStatePayload).EntityId;
        }

        #endregion

        #region Assassinations

        public static bool GetIsPerformingStealthAssasination(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_AssassinationStealth);
        }

        public static bool GetIsPerformingLeapAssasination(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_AssassinationLeap);
        }

        public static bool GetIsPerformingAirAssasination(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_AssassinationAir);
        }

        /// <summary>
        /// Leap and air kills strike from a run or a jump; the stealth kill does not.
        /// </summary>
        public static bool GetIsPerformingStrikingAssassination(this AssassinCharacter _assassin)
        {
            return _assassin.GetIsPerformingLeapAssasination() || _assassin.GetIsPerformingAirAssasination();
        }

        /// <summary>
        /// True in any of the three assassination states.
        /// </summary>
        public static bool GetIsPerformingAssassination(this AssassinCharacter _assassin)
        {
            return _assassin.GetIsPerformingStealthAssasination() || _assassin.GetIsPerformingStrikingAssassination();
        }

        #endregion

        #region Hiding

        public static bool GetIsHidingInObject(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_HidingInObject);
        }

        /// <summary>
        /// Also true when GetIsMainStateDelayed reports this state, not only when it is the current
        /// main state.
        /// </summary>
        public static bool GetIsHidingInObjectExitAndMoveTo(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_HidingInObjectExitAndMoveTo)
                   || _assassin.GetIsMainStateDelayed(EStateType.PlayerMain_HidingInObjectExitAndMoveTo);
        }

        /// <summary>
        /// Null unless the current main state is HidingInObject. GetHideoutType, RequestExitHideout
        /// and ExitHideout treat null as not hiding.
        /// </summary>
        public static PlayerMain.HidingInObjectState.HidingInObjectPayload GetActiveHidingInObjectPayload(this AssassinCharacter _assassin)
        {
            return _assassin.GetIsHidingInObject() ? Main(_assassin).GetPayload<PlayerMain.HidingInObjectState.HidingInObjectPayload>(EStateType.PlayerMain_HidingInObject) : null;
        }

        /// <summary>
        /// The hideout kind comes from the type of the stored entity id. Invalid when not hiding,
        /// so the GetIsIn/GetIsOn queries give false and GetActiveKillFromHideout gives null.
        /// </summary>
        private static EntityTypes.EType GetHideoutType(AssassinCharacter _assassin)
        {
            PlayerMain.HidingInObjectState.HidingInObjectPayload payload = _assassin.GetActiveHidingInObjectPayload();
            return payload == null ? EntityTypes.EType.Invalid : payload.EntityId.Type;
        }

        public static bool GetIsInHaystack(this AssassinCharacter _assassin)
        {
            return GetHideoutType(_assassin) == EntityTypes.EType.Haystack;
        }

        public static bool GetIsOnBench(this AssassinCharacter _assassin)
        {
            return GetHideoutType(_assassin) == EntityTypes.EType.Bench;
        }

        public static bool GetIsInRooftopGarden(this AssassinCharacter _assassin)
        {
            return GetHideoutType(_assassin) == EntityTypes.EType.RooftopGarden;
        }

        /// <summary>
        /// The kill-from-hideout component of the hideout the assassin is in; null when not hiding
        /// in one.
        /// </summary>
        public static KillFromHideout GetActiveKillFromHideout(this AssassinCharacter _assassin)
        {
            // Each hideout kind has its own KillFromHideout component on the assassin. Invalid or
            // any other type falls through to null.
            switch (GetHideoutType(_assassin))
            {
                case EntityTypes.EType.Haystack:
                    return _assassin.KillFromHaystack;
                case EntityTypes.EType.Bench:
                    return _assassin.KillFromBench;
                case EntityTypes.EType.RooftopGarden:
                    return _assassin.KillFromRooftopGarden;
            }
            return null;
        }

        public static bool GetIsHidingInPatrol(this AssassinCharacter _assassin)
        {
            return IsMainState(_assassin, EStateType.PlayerMain_HidingInPatrol);
        }

        /// <summary>
        /// Fetches the payload by state type whatever the current state is. This lets
        /// EnterHidingInPatrol write it before the change, and GetHidingInPatrolEndTime read it
        /// after leaving.
        /// </summary>
        private static PlayerMain.HidingInPatrolState.HidingInPatrolPayload GetHidingInPatrolPayload(AssassinCharacter _assassin)
        {
            return Main(_assassin).GetPayload<PlayerMain.HidingInPatrolState.HidingInPatrolPayload>(EStateType.PlayerMain_HidingInPatrol);
        }

        public static Patrol GetHidingPatrol(this AssassinCharacter _assassin)
        {
            // Null when not in the patrol hiding state, or when TryGetEntity finds no Patrol for
            // the stored id.
            return _assassin.GetIsHidingInPatrol() ? GetHidingInPatrolPayload(_assassin).PatrolId.TryGetEntity<Patrol>() : null;
        }

        public static bool GetIsHidingInCourtesans(this AssassinCharacter _assassin)
        {
            Patrol patrol = _assassin.GetHidingPatrol();
            // Only patrols whose definition type is CourtesanHidingSpot count. Hiding in any other
            // patrol kind gives false.
            return patrol != null && patrol.PatrolDefinition.Definition.Type == AcierProtocol.EPatrolType.CourtesanHidingSpot;
        }

        public static bool GetHidingInPatrolStartTime(this AssassinCharacter _assassin, out float _startTime)
        {
            // Try-style result: the return value tells whether the assassin is hiding in a patrol.
            // When it is not, _startTime is 0.
            _startTime = _assassin.GetIsHidingInPatrol() ? GetHidingInPatrolPayload(_assassin).m_startTime : 0.0f;
            return _assassin.GetIsHidingInPatrol();
        }

        /// <summary>
        /// When the assassin last left a patrol it hid in.
        /// </summary>
        public static float GetHidingInPatrolEndTime(this AssassinCharacter _assassin)
        {
            // No state check here, so the stored end time is returned whether or not the assassin
            // is hiding now.
            return GetHidingInPatrolPayload(_assassin).m_endTime;
        }

        /// <summary>
        /// Hides in a patrol (or moves over to another one while hiding).
        /// </summary>
        public static bool EnterHidingInPatrol(this AssassinCharacter _assassin, EntityId _patrolId)
        {
            PlayerMain main = Main(_assassin);
            // Fails without touching the payload when the main machine has no transition from the
            // current state to patrol hiding.
            if (!main.HasTransition(main.CurrentStateType, EStateType.PlayerMain_HidingInPatrol))
                return false;
            PlayerMain.HidingInPatrolState.HidingInPatrolPayload payload = GetHidingInPatrolPayload(_assassin);
            // When already hiding, the old patrol id moves to PrevPatrolId. For example, hiding in
            // patrol A and entering B gives PrevPatrolId A and PatrolId B. On a first hide,
            // PrevPatrolId is left as it was.
            if (_assassin.GetIsHidingInPatrol())
                payload.PrevPatrolId = payload.PatrolId;
            payload.PatrolId = _patrolId;
            // The patrol id is written before the change is scheduled. The return value is the
            // scheduling result.
            return main.ScheduleStateChange(EStateType.PlayerMain_HidingInPatrol);
        }

        public static bool GetIsStalking(this AssassinCharacter _assassin)
        {
            // Stalking is read from the separate stalking-zone machine, not PlayerMain, so it can
            // be true alongside any main state.
            return _assassin.AssassinCharacterStateMachines.PlayerStalkingZone.CurrentStateType == EStateType.PlayerStalkingZone_Stalking;
        }

        public static bool GetIsHiding(this AssassinCharacter _assassin)
        {
            // Hiding covers three cases: inside an object, inside a patrol, or stalking in a zone.
            return _assassin.GetIsHidingInObject() || _assassin.GetIsHidingInPatrol() || _assassin.GetIsStalking();
        }

        /// <summary>
        /// Enters a haystack, bench or rooftop garden: plays its enter animation, then hides in it.
        /// </summary>
        public static bool EnterHideout(this AssassinCharacter _assassin, HideoutObject _hideout, Locator _locator)
        {
            if (_hideout == null)
                return false;
            AnimationTaskManager taskManager = _assassin.UnityComponentCache.AnimationController.TaskManager;
            HotspotService hotspots = HotspotService.Instance;
            bool started = false;
            AnimationTaskType taskType = AnimationTaskType.Unknown;
            // Each hideout kind starts its own enter task. The hideout becomes its hotspot
            // manager's Current only when that task started. Any other type leaves started false,
            // so the method returns false.
            switch (_hideout.Type)
            {
                case EntityTypes.EType.Haystack:
                    started = taskManager.CreateAnimationTaskHayStackEnter(_hideout, _locator);
                    taskType = AnimationTaskType.HayStackEnter;
                    if (started)
                        hotspots.HaystackManager.Current = (Haystack)_hideout;
                    break;
                case EntityTypes.EType.Bench:
                    started = taskManager.CreateAnimationTaskBenchEnter((Bench)_hideout, _locator);
                    taskType = AnimationTaskType.BenchEnter;
                    if (started)
                        hotspots.BenchManager.Current = (Bench)_hideout;
                    break;
                case EntityTypes.EType.RooftopGarden:
                    started = taskManager.CreateAnimationTaskRooftopGardenEnter((RooftopGarden)_hideout, _locator);
                    taskType = AnimationTaskType.RooftopGardenEnter;
                    if (started)
                        hotspots.RooftopGardenManager.Current = (RooftopGarden)_hideout;
                    break;
            }
            if (!started)
                return false;

            // Nothing changes in the main machine unless the enter animation task was created.
            PlayerMain main = Main(_assassin);
            // The main machine waits in the plain wait state for the enter task of taskType, then
            // goes to HidingInObject. Roaming is passed as the second state.
            main.EnterCallbackDelayState(EStateType.Generic_WaitingForAnim, EStateType.PlayerMain_HidingInObject, EStateType.CombatCharacterMain_Roaming, taskType);
            // The hideout id is stored after the wait state is entered. GetHideoutType and
            // ExitHideout later read the hideout kind and entity from this id.
            main.GetPayload<PlayerMain.HidingInObjectState.HidingInObjectPayload>(EStateType.PlayerMain_HidingInObject).EntityId = _hideout.Id;
            return true;
        }

        /// <summary>
        /// Asks to leave the hideout towards _destination; the hiding state leaves once any kill
        /// from the hideout is over (ExitHideout).
        /// </summary>
        private static bool RequestExitHideout(AssassinCharacter _assassin, EntityTypes.EType _type, Vector3 _destination)
        {
            PlayerMain.HidingInObjectState.HidingInObjectPayload payload = _assassin.GetActiveHidingInObjectPayload();
            // Fails when not hiding or when the hideout is of another kind. For example, ExitBench
            // while in a haystack returns false.
            if (payload == null || payload.EntityId.Type != _type)
                return false;
            // Only flags the payload and sets the target. No animation or state change starts
            // here; ExitHideout plays the exit.
            payload.Destination = _destination;
            payload.ShouldExit = true;
            return true;
        }

        public static bool ExitHaystack(this AssassinCharacter _assassin, Vector3 _destination)
        {
            return RequestExitHideout(_assassin, EntityTypes.EType.Haystack, _destination);
        }

        public static bool ExitBench(this AssassinCharacter _assassin, Vector3 _destination, BenchManager.ELeaveReason _reason)
        {
            return RequestExitHideout(_assassin, EntityTypes.EType.Bench, _destination);
        }

        public static bool ExitRooftopGarden(this AssassinCharacter _assassin, Vector3 _destination)
        {
            return RequestExitHideout(_assassin, EntityTypes.EType.RooftopGarden, _destination);
        }

        /// <summary>
        /// Plays the exit animation of the current hideout, then walks on to _destination (or
        /// roams where there is none).
        /// </summary>
        public static void ExitHideout(this AssassinCharacter _assassin, Vector3 _destination)
        {
            // Does nothing when the assassin is not hiding in an object.
            PlayerMain.HidingInObjectState.HidingInObjectPayload payload = _assassin.GetActiveHidingInObjectPayload();
            if (payload == null)
                return;
            HideoutObject hideout = payload.EntityId.TryGetEntity<HideoutObject>();
            AnimationTaskManager taskManager = _assassin.UnityComponentCache.AnimationController.TaskManager;
            HotspotService hotspots = HotspotService.Instance;
            // Whether the assassin is running is read once, before any exit task starts, and is
            // passed to the haystack, bench and garden exit tasks.
            bool startRunning = _assassin.GetIsRunning();
            AnimationTaskType taskType = AnimationTaskType.Unknown;
            // Each case starts its hideout's exit task and clears the Current hideout that
            // EnterHideout set on the matching hotspot manager.
            switch (payload.EntityId.Type)
            {
                case EntityTypes.EType.Haystack:
                    taskManager.CreateAnimationTaskHayStackExit(_destination, hideout, startRunning);
                    taskType = AnimationTaskType.HayStackExit;
                    hotspots.HaystackManager.Current = null;
                    break;
                case EntityTypes.EType.Bench:
                    taskManager.CreateAnimationTaskBenchExit(startRunning, _destination);
                    taskType = AnimationTaskType.BenchExit;
                    hotspots.BenchManager.Current = null;
                    break;
                case EntityTypes.EType.RooftopGarden:
                    taskManager.CreateAnimationTaskRooftopGardenExit(hideout, null, _destination, startRunning);
                    taskType = AnimationTaskType.RooftopGardenExit;
                    hotspots.RooftopGardenManager.Current = null;
                    break;
            }

            PlayerMain main = Main(_assassin);
            // A destination equal to Vector3.zero leads to roaming after the exit animation. Any
            // other value leads to the exit-and-move state. For example, (3,0,5) ends in
            // exit-and-move with Destination (3,0,5).
            bool moveOn = _destination != Vector3.zero;
            main.EnterCallbackDelayState(EStateType.Generic_WaitingForAnim,
                moveOn ? EStateType.PlayerMain_HidingInObjectExitAndMoveTo : EStateType.CombatCharacterMain_Roaming,
                EStateType.CombatCharacterMain_Roaming, taskType);
            // The destination is written into the exit-and-move payload only after the wait state
            // is entered, and only when there is one to move to.
            if (moveOn)
                main.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_HidingInObjectExitAndMoveTo).Destination = _destination;
        }

        #endregion

        #region Detection

        /// <summary>
        /// No enemy is aware of the assassin nor chasing it.
        /// </summary>
        public static bool GetIsUnseen(this AssassinCharacter _assassin)
        {
            PlayerStats stats = _assassin.PlayerStats;
            // Reads the two counts kept in PlayerStats rather than scanning enemies. Both must be
            // zero. ComputeEnemyInformation counts the same two things directly.
            return stats.Get_int(StatTypes.EStatType.Player_AwareEnemies) == 0 && stats.Get_int(StatTypes.EStatType.Player_ChasingEnemies) == 0;
        }

        public static bool GetIsExposedAndSeen(this AssassinCharacter _assassin)
        {
            PlayerCharacter player = _assassin as PlayerCharacter;
            // Only a player can be exposed, and it must also be seen by at least one aware or
            // chasing enemy according to the stats.
            return player != null && player.GetIsExposed() && !_assassin.GetIsUnseen();
        }

        public static bool GetIsInDisguise(this AssassinCharacter _assassin)
        {
            // Disguise is read from its own machine, independent of the main state.
            return _assassin.AssassinCharacterStateMachines.PlayerDisguise.CurrentStateType == EStateType.PlayerDisguise_Disguised;
        }

        /// <summary>
        /// Counts the enemies that are aware of (high awareness or alarmed) and chasing the
        /// assassin, and returns the closest living enemy in normal condition (or threatening a
        /// victim), with its distance.
        /// </summary>
        public static EnemyCharacter ComputeEnemyInformation(this AssassinCharacter _assassin, out float _distance, out int _awareEnemies, out int _chasingEnemies)
        {
            EnemyCharacter closest = null;
            // The distance starts at float.MaxValue so the first eligible enemy always becomes the
            // closest. With no eligible enemy, it stays at MaxValue and null is returned.
            _distance = float.MaxValue;
            _awareEnemies = 0;
            _chasingEnemies = 0;
            Vector3 position = _assassin.Position;
            EntityManager entityManager = LogicMain.EntityManager;
            int count = entityManager.EnemyCharacterCount;
            for (int i = 0; i < count; ++i)
            {
                EnemyCharacter enemy = entityManager.GetEnemyCharacter(i);
                // Dead or dying enemies are skipped before counting, so they add to neither count.
                if (enemy.GetDeadOrAboutToDie())
                    continue;

                EStateType awareness = enemy.EnemyCharacterStateMachines.CharacterAwareness.CurrentStateType;
                // Awareness and chasing are counted separately, so an alarmed enemy that is
                // chasing adds one to both counts.
                if (awareness == EStateType.CharacterAwareness_High || awareness == EStateType.CharacterAwareness_Alarmed)
                    _awareEnemies++;
                if (enemy.GetIsChasing())
                    _chasingEnemies++;

                EStateType condition = enemy.EnemyCharacterStateMachines.CharacterCondition.CurrentStateType;
                // This condition filter applies only to the closest-enemy search. An enemy in any
                // other condition has already been counted as aware or chasing above.
                if (condition != EStateType.CharacterCondition_Normal && condition != EStateType.CharacterCondition_ThreateningVictim)
                    continue;
                float distance = Vector3.Distance(position, enemy.Position);
                // The strict comparison keeps the earlier enemy on a tie. For example, distances
                // 8, 5, 5 pick the second enemy at 5.
                if (distance < _distance)
                {
                    _distance = distance;
                    closest = enemy;
                }
            }
            return closest;
        }

        /// <summary>
        /// The closest enemy found by the last stats turn, if it is within _range.
        /// </summary>
        public static EnemyCharacter GetClosestEnemyThreateningOrNormal(this AssassinCharacter _assassin, float _range)
        {
            PlayerStats stats = _assassin.PlayerStats;
            // Uses the cached distance and id stats. A distance equal to _range still passes: at
            // distance 4 and range 4 the enemy is returned. Null also comes back if the stored id
            // no longer resolves to an enemy.
            if (stats.Get_float(StatTypes.EStatType.Player_ClosestEnemyDistance) > _range)
                return null;
            return stats.Get_EntityId(StatTypes.EStatType.Player_ClosestEnemyThreateningOrNormal).TryGetEntity<EnemyCharacter>();
        }

        public static void RegisterInteraction(this AssassinCharacter _assassin, EInteractionReason _reason)
        {
            PlayerCharacter player = _assassin as PlayerCharacter;
            // Only a player has an alert-level machine, so for other assassins the call has no
            // effect.
            if (player != null)
                player.PlayerCharacterStateMachines.PlayerAlertLevel.RegisterInteraction(_reason);
        }

        public static void RegisterExposingInteraction(this AssassinCharacter _assassin)
        {
            PlayerCharacter player = _assassin as PlayerCharacter;
            if (player != null)
                player.PlayerCharacterStateMachines.PlayerAlertLevel.RegisterExposingInteraction();
        }

        #endregion

        #region Movement

        public static bool GetIsMovementAllowed(this AssassinCharacter _assassin)
        {
            // Movement is allowed exactly when the MovementPrevented stat is false.
            return !_assassin.PlayerStats.Get_bool(StatTypes.EStatType.Player_MovementPrevented);
        }

        /// <summary>
        /// The speed of the current profile: low walks, high runs, chase (or high with the sprint
        /// override) sprints.
        /// </summary>
        public static EMovementSpeed GetSpeed(this AssassinCharacter _assassin)
        {
            // The speed is mapped from the current profile state type by ToPlayerSpeed, which is
            // also given the assassin.
            return _assassin.AssassinCharacterStateMachines.PlayerProfile.CurrentStateType.ToPlayerSpeed(_assassin);
        }

        /// <summary>
        /// Chooses _speed, overriding a speed the profile fixes; the profile follows the chosen
        /// speed on its next update.
        /// </summary>
        public static void SetSpeed(this AssassinCharacter _assassin, EMovementSpeed _speed)
        {
            PlayerProfile profile = _assassin.AssassinCharacterStateMachines.PlayerProfile;
            // The fixed speed is overridden before the chosen speed is stored.
            profile.OverrideFixedSpeed();
            profile.ChosenSpeed = _speed;
        }

        public static bool GetIsRunning(this AssassinCharacter _assassin)
        {
            EMovementSpeed speed = _assassin.GetSpeed();
            // Running needs both a run or sprint speed and GetIsNavigating. For example, a sprint
            // profile while standing still gives false.
            return (speed == EMovementSpeed.Run || speed == EMovementSpeed.Sprint) && _assassin.GetIsNavigating();
        }

        /// <summary>
        /// Sets the animation controller's reference speed and idle to those of a profile state.
        /// </summary>
        public static void ConfigureAnimationController(this IPlayerProfileCarrierEntity _entity, EStateType _profile)
        {
            AnimationController animationController = _entity.UnityComponentCache.AnimationController;
            // Without an animation controller this does nothing.
            if (animationController == null)
                return;
            // The boolean passed to ToPlayerSpeed is true only for the chase profile.
            animationController.ReferenceMovementSpeed = _profile.ToPlayerSpeed(_profile == EStateType.PlayerProfile_Chase);
            animationController.ReferenceIdleType = _profile.ToIdleType();
        }

        public static float GetLastFallHeight(this AssassinCharacter _assassin)
        {
            return _assassin.PlayerStats.Get_float(StatTypes.EStatType.Player_LastFallingHeight);
        }

        public static void SetLastFallHeight(this AssassinCharacter _assassin, float _height)
        {
            _assassin.PlayerStats.Set_float(StatTypes.EStatType.Player_LastFallingHeight, _height);
        }

        public static bool GetIsApproachingTarget(this AssassinCharacter _assassin)
        {
            return _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.CurrentStateType == EStateType.AssassinApproachingTarget_Approaching;
        }

        /// <summary>
        /// Approaching a target entity, or (the player) a tapped position.
        /// </summary>
        public static bool GetIsApproaching(this AssassinCharacter _assassin)
        {
            PlayerCharacter player = _assassin as PlayerCharacter;
            // Approaching a tapped position is checked only for a player. Other assassins can only
            // be approaching a target.
            return _assassin.GetIsApproachingTarget() || (player != null && player.GetIsApproachingPosition());
        }

        /// <summary>
        /// Priority order: first the live target's position, then the player's target position,
        /// then the assassin's own position. A target id that no longer resolves falls through to
        /// the later cases.
        /// </summary>
        public static Vector3 GetApproachPosition(this AssassinCharacter _assassin)
        {
            AssassinApproachingTarget approach = _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget;
            if (_assassin.GetIsApproachingTarget())
            {
                IPositionEntity target = approach.TargetId.TryGetEntity<IPositionEntity>();
                if (target != null)
                    return target.Position;
            }
            PlayerCharacter player = _assassin as PlayerCharacter;
            return player != null ? player.GetTargetPosition() : _assassin.Position;
        }

        public static bool GetIsNavigating(this AssassinCharacter _assassin, bool _recompute = false)
        {
            PlayerCharacter player = _assassin as PlayerCharacter;
            // _recompute only affects the player's position check. It does nothing for other
            // assassins.
            if (player != null && player.GetIsApproachingPosition(_recompute))
                return true;
            NavMeshAgent agent = _assassin.UnityComponentCache.NavMeshAgent;
            // Also navigating when approaching a target or when the NavMeshAgent has a path, for
            // example after a plain move order.
            return _assassin.GetIsApproachingTarget() || (agent != null && agent.hasPath);
        }

        public static bool StopApproaching(this AssassinCharacter _assassin, bool _stopMoving = true)
        {
            // Both the shared interaction and the player's event handler are asked to stop. The
            // compound OR still runs the second call when the first already returned true.
            bool stopped = _assassin.AssassinInteraction.StopApproaching(_stopMoving);
            PlayerCharacter player = _assassin as PlayerCharacter;
            if (player != null)
                stopped |= player.PlayerEventHandler.StopApproaching(_stopMoving);
            // True if either side reported that it stopped something.
            return stopped;
        }

        public static bool StopMoving(this AssassinCharacter _assassin)
        {
            // Approaches are stopped first. Then any remaining NavMeshAgent path is reset, so the
            // result is true if either step stopped something.
            bool stopped = _assassin.StopApproaching(true);
            NavMeshAgent agent = _assassin.UnityComponentCache.NavMeshAgent;
            if (agent != null && agent.hasPath)
            {
                agent.ResetPath();
                stopped = true;
            }
            return stopped;
        }

        /// <summary>
        /// Starts a parkour move: plays the move's animation, then comes back to the current main
        /// state (to roaming from a patrol hiding spot).
        /// </summary>
        public static bool EnterParcour(this AssassinCharacter _assassin, ParcourEvent _event)
        {
            AnimationController animationController = _assassin.UnityComponentCache.AnimationController;
            AnimationTaskManager taskManager = animationController.TaskManager;
            bool started = false;
            // Each parkour type starts its own task. A type not listed leaves started false, and
            // the method returns false with no state change.
            switch (_event.Type)
            {
                case ParcourEvent.EParcourType.JumpAnywhere:
                    started = taskManager.CreateAnimationTaskJumpDownAnywhere((JumpAnywhereEvent)_event);
                    break;
                case ParcourEvent.EParcourType.ClimbRebound:
                    started = taskManager.CreateAnimationTaskClimbRebound((ClimbReboundEvent)_event);
                    break;
                case ParcourEvent.EParcourType.JumpHorizontalToWall:
                    started = taskManager.CreateAnimationTaskClimb((JumpHorizontalToWallEvent)_event);
                    break;
                case ParcourEvent.EParcourType.UseLink:
                    OffMeshLinkEntity link = ((UseLinkEvent)_event).Link;
                    started = CreateLinkTask(taskManager, link);
                    // Set only when the link task started. The property is static, so the last
                    // link is shared across all assassins.
                    if (started)
                        LastUsedLinkID = link.Id;
                    break;
            }
            if (!started)
                return false;

            PlayerMain main = Main(_assassin);
            // Patrol hiding is not resumed after parkour: from HidingInPatrol the follow-up state
            // is roaming, while from roaming or being chased it is that same state.
            EStateType back = main.CurrentStateType == EStateType.PlayerMain_HidingInPatrol ? EStateType.CombatCharacterMain_Roaming : main.CurrentStateType;
            // The task type is read back from the base layer after the switch created the task, so
            // it matches whichever parkour task started.
            main.EnterCallbackDelayState(EStateType.CombatCharacterMain_Parcour, back, back, taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base), AnimationTaskManager.ELayer.Base, true);
            return true;
        }

        private static bool CreateLinkTask(AnimationTaskManager _taskManager, OffMeshLinkEntity _link)
        {
            // Climbs and both ladder directions share the climb task. Any link type not listed
            // here gets the generic parkour sequence task.
            switch (_link.LinkType)
            {
                case eLinkType.Climb:
                case eLinkType.ClimbUpLadder:
                case eLinkType.ClimbDownLadder:
                    return _taskManager.CreateAnimationTaskClimb(_link);
                case eLinkType.JumpDown:
                    return _taskManager.CreateAnimationTaskJumpDown(_link);
                case eLinkType.JumpHorizontal:
                    return _taskManager.CreateAnimationTaskJumpHorizontal(_link);
                case eLinkType.Balance:
                    return _taskManager.CreateAnimationTaskBalance(_link);
                case eLinkType.RunPassOver:
                    return _taskManager.CreateAnimationTaskRunPassOver(_link);
                case eLinkType.RunPassOverDown:
                    return _taskManager.CreateAnimationTaskRunPassOverDown(_link);
            }
            return _taskManager.CreateAnimationTaskParkourSequence(_link);
        }

        /// <summary>
        /// An NPC pushes the assassin aside: it plays the push reaction while roaming or chased.
        /// </summary>
        public static bool EnterBeingPushed(this AssassinCharacter _assassin, EntityId _instigator)
        {
            // A push is played only while roaming or being chased. In any other main state it
            // returns false.
            if (!_assassin.GetIsRoaming() && !_assassin.GetIsBeingChased())
                return false;
            // The current state is recorded before the push task starts, and the wait state
            // returns to it afterwards.
            EStateType back = Main(_assassin).CurrentStateType;
            if (!_assassin.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTasksPushTarget(_instigator))
                return false;
            Main(_assassin).EnterCallbackDelayState(EStateType.Generic_WaitingForAnimCancelable, back, back, AnimationTaskType.PushTarget);
            return true;
        }

        #endregion

        #region Skills and captives

        public static bool CanTriggerSelectedSkill(this AssassinCharacter _assassin, ISkillPayload _payload, out ESkillAvailabilityFlags _availabilityFlags)
        {
            Enum<SkillTypes> selected = _assassin.Skills.SelectedSkill;
            // With no selected skill, the flags are Unknown and the result is false without asking
            // the skill set.
            if (selected == Enum<SkillTypes>.Invalid)
            {
                _availabilityFlags = ESkillAvailabilityFlags.Unknown;
                return false;
            }
            return _assassin.Skills.CanBeTriggered(selected, _payload, out _availabilityFlags);
        }

        public static bool TriggerSelectedSkill(this AssassinCharacter _assassin, ISkillPayload _payload)
        {
            ESkillAvailabilityFlags availabilityFlags;
            // Trigger runs only when the availability check passes, thanks to short-circuit
            // evaluation. The availability flags are then discarded.
            return _assassin.CanTriggerSelectedSkill(_payload, out availabilityFlags) && _assassin.Skills.Trigger(_assassin.Skills.SelectedSkill, _payload);
        }

        public static float ComputeHealthToHeal(this AssassinCharacter _assassin)
        {
            // Uses the shared combat helper's heal computation for this assassin.
            return Combat.CombatHelper.ComputeHealthToHeal(_assassin);
        }

        /// <summary>
        /// Starts freeing the captives of a patrol; FinalizeFreeCaptives ends it once the assassin
        /// has reached them.
        /// </summary>
        public static bool FreeCaptives(this AssassinCharacter _assassin, EntityId _patrolId)
        {
            Patrol patrol = _patrolId.TryGetEntity<Patrol>();
            // False if the patrol is gone, has no captive component, or Liberate itself returns
            // false.
            return patrol != null && patrol.CaptiveComponent != null && patrol.CaptiveComponent.Liberate();
        }

        public static void FinalizeFreeCaptives(this AssassinCharacter _assassin, EntityId _captiveId)
        {
            Patrol captive = _captiveId.TryGetEntity<Patrol>();
            // A captive id that does not resolve to a patrol leaves stats and the mission result
            // untouched.
            if (captive == null)
                return;
            // Marks the patrol's interaction as triggered, then counts one more used captives
            // hotspot in the mission result.
            captive.PatrolStats.Set_bool(StatTypes.EStatType.Interaction_Triggered, true);
            LogicMain.MissionResult.IncreaseUsedHotspotCount(AcierProtocol.EHotspot.EHotspot_Captives);
        }

        #endregion
    }
}
