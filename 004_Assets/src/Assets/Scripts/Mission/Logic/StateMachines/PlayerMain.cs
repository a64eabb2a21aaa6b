/*
 * Defines the main state machine for an AssassinCharacter. It covers roaming, combat, being
 * chased, hiding in an object or a patrol, three assassination kinds, object and NPC interaction,
 * parcour and two animation-wait states. InitPlayerMain fills one static table for this machine
 * type with states, their enter/exit/update handlers, allowed transitions, undesired transitions
 * and links to states of other machines. Each instance tracks the surface under the player and the
 * turn of its last state change. Every update handler feeds OnUpdateGeneral, which updates the
 * mission result's ground and rooftop counters. Interactions and the plain animation wait make the
 * character immortal, while roaming, being chased and parcour set it back to alive.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Selection;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
  /// <summary>
  /// The state table is static for the closed generic base, so InitPlayerMain fills it once for
  /// every PlayerMain. FloorType and LastStateChangeTurn are the only data kept per instance;
  /// everything else a state needs travels in its payload.
  /// </summary>
  public class PlayerMain : StateMachineAnimListeningBase<AssassinCharacter, PlayerMain>
  {
    /// <summary>
    /// Reset to 0 on registration, then overwritten with LogicMain.CurrentTurn by OnStateChanged on
    /// every transition while the machine is registered.
    /// </summary>
    public int LastStateChangeTurn { get; set; }

    /// <summary>
    /// Written only by OnUpdateGeneral when a navmesh sample hits a ground or roof surface. It
    /// starts as Invalid on registration, so the first ground or roof sample always counts as
    /// entering that surface.
    /// </summary>
    public PlayerMain.EFloorType FloorType { get; private set; }

    public PlayerMain(AssassinCharacter _entity) : base(_entity)
    {
    }

    public override EStateMachineType Type => EStateMachineType.PlayerMain;

    /// <summary>
    /// Registers the base listening states first, then every PlayerMain state. Each state is given
    /// the state class whose CreatePayload matches the payload type its handlers cast to. A null
    /// handler means that phase does nothing. For example, HidingInObjectExitAndMoveTo only has an
    /// enter handler because that handler at once schedules Roaming.
    /// </summary>
    public static void InitPlayerMain()
    {
      StateMachineAnimListeningBase<AssassinCharacter, PlayerMain>.InitStateMachineAnimListeningBase();
      // Roaming and Combat use the plain State class because none of their handlers read a
      // payload.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<State<AssassinCharacter>>(EStateType.CombatCharacterMain_Roaming, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterRoaming), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitRoaming), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateRoaming));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<State<AssassinCharacter>>(EStateType.CombatCharacterMain_Combat, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterCombat), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitCombat), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateCombat));
      // HidingInObjectState supplies a HidingInObjectPayload, which the enter, exit and update
      // handlers cast to.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.HidingInObjectState>(EStateType.PlayerMain_HidingInObject, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterHidingInObject), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitHidingInObject), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateHidingInObject));
      // InteractingWithEntityState is used here because OnEnterHidingInObjectExitAndMoveTo casts
      // its payload to InteractingWithEntityPayload to read Destination.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.InteractingWithEntityState>(EStateType.PlayerMain_HidingInObjectExitAndMoveTo, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterHidingInObjectExitAndMoveTo), (State<AssassinCharacter>.OnExitHandler) null, (State<AssassinCharacter>.OnUpdateHandler) null);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.HidingInPatrolState>(EStateType.PlayerMain_HidingInPatrol, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterHidingInPatrol), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitHidingInPatrol), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateHidingInPatrol));
      // NPC interaction has no update logic of its own beyond the shared floor and boundary checks
      // in OnUpdateGeneral.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.InteractingWithEntityState>(EStateType.PlayerMain_NpcInteraction, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterNpcInteraction), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitNpcInteraction), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<State<AssassinCharacter>>(EStateType.PlayerMain_BeingChased, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterBeingChased), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitBeingChased), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateBeingChased));
      // All three assassination states use AssassinationState, so their payloads are
      // AssassinationState.Payload. The stealth handlers cast to its base TargetState.Payload,
      // which still succeeds.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.AssassinationState>(EStateType.PlayerMain_AssassinationStealth, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterAssassinationStealth), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitAssassinationStealth), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.AssassinationState>(EStateType.PlayerMain_AssassinationLeap, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterAssassinationLeap), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitAssassinationLeap), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.AssassinationState>(EStateType.PlayerMain_AssassinationAir, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterAssassinationAir), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitAssassinationAir), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.InteractingWithEntityState>(EStateType.PlayerMain_ObjectInteraction, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterInteractWithObject), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitInteractWithObject), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateInteractWithObject));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<PlayerMain.ParcourState>(EStateType.CombatCharacterMain_Parcour, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterParcour), new State<AssassinCharacter>.OnExitHandler(PlayerMain.OnExitParcour), new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      // Both wait states use CallbackDelayState. Only the non-cancelable one has an enter handler,
      // so only it makes the character immortal.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<CallbackDelayState<AssassinCharacter>>(EStateType.Generic_WaitingForAnim, new State<AssassinCharacter>.OnEnterHandler(PlayerMain.OnEnterWaitingForAnim), (State<AssassinCharacter>.OnExitHandler) null, new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      StateMachineBase<AssassinCharacter, PlayerMain>.AddState<CallbackDelayState<AssassinCharacter>>(EStateType.Generic_WaitingForAnimCancelable, (State<AssassinCharacter>.OnEnterHandler) null, (State<AssassinCharacter>.OnExitHandler) null, new State<AssassinCharacter>.OnUpdateHandler(PlayerMain.OnUpdateGeneral));
      // Transition table, one source and target per call. Roaming is the hub with twelve targets.
      // Most other states lead only back to Roaming or on to BeingChased, and BeingChased in turn
      // can reach Parcour, Combat, patrol hiding, the leap and air assassinations and both wait
      // states.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Combat);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_HidingInObject);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_HidingInPatrol);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_AssassinationStealth);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_AssassinationLeap);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_AssassinationAir);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.Generic_WaitingForAnim);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.Generic_WaitingForAnimCancelable);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Parcour);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Combat, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Combat, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_AssassinationStealth, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_AssassinationLeap, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_AssassinationAir, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInObject, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInObject, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInObject, EStateType.Generic_WaitingForAnim);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInObjectExitAndMoveTo, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.PlayerMain_AssassinationStealth);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.PlayerMain_ObjectInteraction);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.CombatCharacterMain_Parcour);
      // Patrol hiding may transition to itself. OnExitHidingInPatrol supports this: when
      // PrevPatrolId is valid, it leaves PatrolId set so the re-entered state adds the player at
      // that patrol.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_HidingInPatrol, EStateType.PlayerMain_HidingInPatrol);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.CombatCharacterMain_Parcour);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.CombatCharacterMain_Combat);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.PlayerMain_HidingInPatrol);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.PlayerMain_AssassinationLeap);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.PlayerMain_AssassinationAir);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.Generic_WaitingForAnim);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_BeingChased, EStateType.Generic_WaitingForAnimCancelable);
      // NPC and object interaction are only entered from Roaming. The one exception is
      // HidingInPatrol, which can also go straight to object interaction.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_NpcInteraction);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_NpcInteraction, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Roaming, EStateType.PlayerMain_ObjectInteraction);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_ObjectInteraction, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.PlayerMain_NpcInteraction, EStateType.Generic_WaitingForAnim);
      // WaitingForAnim is the only listed way into HidingInObject and HidingInObjectExitAndMoveTo
      // besides Roaming's direct route to HidingInObject.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnim, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnim, EStateType.PlayerMain_HidingInObject);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnim, EStateType.PlayerMain_ObjectInteraction);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnim, EStateType.PlayerMain_HidingInObjectExitAndMoveTo);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnim, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnimCancelable, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.Generic_WaitingForAnimCancelable, EStateType.PlayerMain_BeingChased);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Parcour, EStateType.CombatCharacterMain_Roaming);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddTransition(EStateType.CombatCharacterMain_Parcour, EStateType.PlayerMain_BeingChased);
      // These two pairs are registered as undesired rather than as transitions: the direct
      // HidingInObject to ExitAndMoveTo step, and Roaming to itself.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddUndesiredTransition(EStateType.PlayerMain_HidingInObject, EStateType.PlayerMain_HidingInObjectExitAndMoveTo);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddUndesiredTransition(EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming);
      // Each call ties a PlayerMain state to a state of another machine, given by the second and
      // third arguments. These seven calls tie seven PlayerMain states to
      // AssassinApproachingTarget's Approaching state.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_AssassinationStealth, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_AssassinationLeap, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_AssassinationAir, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.CombatCharacterMain_Combat, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_HidingInPatrol, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_ObjectInteraction, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.Generic_WaitingForAnim, EStateMachineType.AssassinApproachingTarget, EStateType.AssassinApproachingTarget_Approaching);
      // The remaining links tie Roaming, WaitingForAnim and NpcInteraction to states of the
      // CharacterInteraction machine, and WaitingForAnim to the ProjectileFlight arrival state.
      // WaitingForAnim is linked to three other machines in all.
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.CombatCharacterMain_Roaming, EStateMachineType.CharacterInteraction, EStateType.CharacterInteraction_OfferRejected);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.Generic_WaitingForAnim, EStateMachineType.CharacterInteraction, EStateType.CharacterInteraction_OfferAccepted);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.Generic_WaitingForAnim, EStateMachineType.ProjectileFlight, EStateType.Projectile_Arrived);
      StateMachineBase<AssassinCharacter, PlayerMain>.AddControlling(EStateType.PlayerMain_NpcInteraction, EStateMachineType.CharacterInteraction, EStateType.CharacterInteraction_OfferOpen);
    }

    /// <summary>
    /// The base registration runs first. Then the per-instance fields reset, so a reused machine
    /// does not carry over a floor type or turn, and the turn tracker is subscribed to
    /// StateChanged.
    /// </summary>
    public override void OnRegistered()
    {
      base.OnRegistered();
      this.FloorType = PlayerMain.EFloorType.Invalid;
      this.LastStateChangeTurn = 0;
      this.StateChanged += new StateChangedHandler(this.OnStateChanged);
    }

    /// <summary>
    /// Unsubscribes before the base teardown. A new delegate on the same instance and method
    /// compares equal, so -= removes the one added in OnRegistered.
    /// </summary>
    public override void OnUnregistered()
    {
      this.StateChanged -= new StateChangedHandler(this.OnStateChanged);
      base.OnUnregistered();
    }

    /// <summary>
    /// Ignores which states were involved and records only the current logic turn.
    /// </summary>
    private void OnStateChanged(
      IStateMachine _stateMachine,
      EStateType _from,
      EStateType _to)
    {
      this.LastStateChangeTurn = LogicMain.CurrentTurn;
    }

    /// <summary>
    /// Every PlayerMain starts in Roaming, the state most transitions lead back to.
    /// </summary>
    public override EStateType InitialState => EStateType.CombatCharacterMain_Roaming;

    /// <summary>
    /// Run by every registered update handler, directly or through a state's own update, so the
    /// checks below happen in every state except HidingInObjectExitAndMoveTo. It does nothing for
    /// entities that are not a PlayerCharacter. The player first stops if its desired movement
    /// direction leads out of the mission area, but only while frame time is positive. Then the
    /// navmesh below the player decides the floor type and the mission result counters.
    /// </summary>
    private static void OnUpdateGeneral(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      if (_stateMachine.Entity is PlayerCharacter)
      {
        if (LogicMain.FrameTime > 0f && ParcourHelper.IsLeavingMissionArea(_stateMachine.Entity.Position, _stateMachine.Entity.UnityComponentCache.NavMeshAgent.desiredVelocity.normalized))
          _stateMachine.Entity.StopMoving();
        NavMeshHit hit;
        // The sample searches 1 unit around the player on walkable layers. A miss leaves FloorType
        // and all counters unchanged for this update.
        if (NavMesh.SamplePosition(_stateMachine.Entity.Position, out hit, 1f, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
        {
          PlayerMain playerMain = (PlayerMain) _stateMachine;
          // The surface counts as ground only if every bit of GroundSurfaceLayerMask is set in the
          // hit mask. Example: samples of ground, ground, roof, ground give an enter-ground count
          // of 2 and one rooftop entry. The ground turn count goes 1, 2, then 0 on the roof, then
          // 1.
          if ((hit.mask & SharedBaseLib.System.NavMeshLayers.GroundSurfaceLayerMask) == SharedBaseLib.System.NavMeshLayers.GroundSurfaceLayerMask)
          {
            // The enter count only grows on a change of surface, while the turn count below grows
            // on every ground update.
            if (playerMain.FloorType != PlayerMain.EFloorType.Ground)
              LogicMain.MissionResult.IncreaseEnterGroundCount();
            playerMain.FloorType = PlayerMain.EFloorType.Ground;
            LogicMain.MissionResult.IncreaseGroundTurnCount();
          }
          else
          {
            // Any non-ground sample resets the ground streak. If the surface is neither ground nor
            // roof, FloorType keeps its previous value.
            LogicMain.MissionResult.ResetGroundTurnCount();
            if ((hit.mask & SharedBaseLib.System.NavMeshLayers.RoofSurfaceLayerMask) == SharedBaseLib.System.NavMeshLayers.RoofSurfaceLayerMask)
            {
              if (playerMain.FloorType != PlayerMain.EFloorType.Roof)
                LogicMain.MissionResult.IncreaseEnterRooftopCount();
              playerMain.FloorType = PlayerMain.EFloorType.Roof;
            }
          }
        }
      }
    }

    /// <summary>
    /// Drops the immortality granted by interactions or WaitingForAnim when the player is back to
    /// roaming; any other vitality state is left alone.
    /// </summary>
    private static void OnEnterRoaming(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      if (_stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType != EStateType.Character_Immortal)
        return;
      _stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
    }

    /// <summary>
    /// The current approach continues into the three assassination states and parcour. Every other
    /// next state stops it, passing true.
    /// </summary>
    private static void OnExitRoaming(
      IStateMachine<AssassinCharacter> stateMachine,
      IPayload payload,
      IState<AssassinCharacter> currentState,
      IState<AssassinCharacter> nextState)
    {
      switch (nextState.StateType)
      {
        case EStateType.PlayerMain_AssassinationStealth:
        case EStateType.PlayerMain_AssassinationLeap:
        case EStateType.PlayerMain_AssassinationAir:
        case EStateType.CombatCharacterMain_Parcour:
          break;
        default:
          stateMachine.Entity.StopApproaching(true);
          break;
      }
    }

    /// <summary>
    /// Runs the shared floor checks first. It then only requests BeingChased when no other state
    /// change is already scheduled, so a pending transition set earlier is not overwritten.
    /// </summary>
    private static void OnUpdateRoaming(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
      if (_stateMachine.ScheduledStateType != EStateType.Invalid || !((PlayerMain) _stateMachine).CheckBeingChased())
        return;
      _stateMachine.ScheduleStateChange(EStateType.PlayerMain_BeingChased);
    }

    /// <summary>
    /// Entering this state notifies the CombatController singleton.
    /// </summary>
    private static void OnEnterCombat(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      CombatController.Instance.EnterCombat();
    }

    private static void OnUpdateCombat(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
    }

    /// <summary>
    /// A character with zero health keeps its weapon as it is. Otherwise the melee weapon is set to
    /// sheathed when combat ends.
    /// </summary>
    private static void OnExitCombat(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      if (_stateMachine.Entity.GetHasZeroHealth())
        return;
      _stateMachine.Entity.ChooseWeaponState(EWeaponCategory.Melee, EWeaponState.Sheathed);
    }

    /// <summary>
    /// Finds the effects carrier through the entity id held by the animation controller and
    /// switches off both hidden blade effects. Each assassination exit handler calls this after the
    /// kill.
    /// </summary>
    private static void RetractHiddenBlades(IStateMachine<AssassinCharacter> _stateMachine)
    {
      Effects effects = _stateMachine.Entity.UnityComponentCache.AnimationController.EntityId.TryGetEntity<IEffectsCarrier>().Effects;
      effects.OnEffectOff("RightHiddenBlade");
      effects.OnEffectOff("LeftHiddenBlade");
    }

    /// <summary>
    /// Reads the target from a TargetState.Payload. Unlike leap and air, stealth registers no
    /// animator event listener. It prepares the target, starts matching animation tasks on target
    /// and instigator, then enters the callback delay state, whose two outcome arguments both name
    /// Roaming.
    /// </summary>
    private static void OnEnterAssassinationStealth(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      PlayerMain.TargetState.Payload payload = (PlayerMain.TargetState.Payload) _payload;
      PlayerMain.PrepareAssassinationTarget(payload);
      payload.Target.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateStealthTarget(_stateMachine.Entity, payload.Target);
      _stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateStealthInstigator(_stateMachine.Entity.GameObject, payload.Target.GameObject);
      DelayState.EnterCallbackDelayState(_stateMachine, EStateType.PlayerMain_AssassinationStealth, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.Unknown, AnimationTaskManager.ELayer.Base, false);
    }

    /// <summary>
    /// The kill happens on exit, whatever the next state is. Pooling is allowed again here, because
    /// PrepareAssassinationTarget blocked it for the duration of the assassination.
    /// </summary>
    private static void OnExitAssassinationStealth(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.TargetState.Payload payload = (PlayerMain.TargetState.Payload) _payload;
      payload.Target.CanBePooled = true;
      CharacterHelper.KillCharacter(payload.Target, EKillType.AssassinationStealth);
      PlayerMain.RetractHiddenBlades(_statemachine);
    }

    /// <summary>
    /// Same flow as the stealth variant. The payload is also registered on the instigator's
    /// animation data controller, so Hit or CameraStart events force the melee weapon sheathed
    /// during the leap. The instigator task also learns whether this entity is
    /// LogicMain.PlayerEntity.
    /// </summary>
    private static void OnEnterAssassinationLeap(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      PlayerMain.AssassinationState.Payload payload = (PlayerMain.AssassinationState.Payload) _payload;
      PlayerMain.PrepareAssassinationTarget(payload);
      payload.RegisterForCameraEvent(_stateMachine.Entity);
      payload.Target.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateLeapTarget(_stateMachine.Entity, payload.Target);
      _stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateLeapInstigator(_stateMachine.Entity.GameObject, payload.Target.GameObject, _stateMachine.Entity == LogicMain.PlayerEntity);
      DelayState.EnterCallbackDelayState(_stateMachine, EStateType.PlayerMain_AssassinationLeap, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.Unknown, AnimationTaskManager.ELayer.Base, false);
    }

    /// <summary>
    /// Kills the target with the leap kill type and retracts the blades. It then removes the
    /// listener registered on enter, so the payload stops reacting to animator events.
    /// </summary>
    private static void OnExitAssassinationLeap(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.AssassinationState.Payload payload = (PlayerMain.AssassinationState.Payload) _payload;
      payload.Target.CanBePooled = true;
      CharacterHelper.KillCharacter(payload.Target, EKillType.AssassinationLeap);
      PlayerMain.RetractHiddenBlades(_statemachine);
      payload.UnregisterEventListener();
    }

    /// <summary>
    /// Same as the leap assassination but with the air animation tasks; it also registers the
    /// payload for animator events.
    /// </summary>
    private static void OnEnterAssassinationAir(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      PlayerMain.AssassinationState.Payload payload = (PlayerMain.AssassinationState.Payload) _payload;
      PlayerMain.PrepareAssassinationTarget(payload);
      payload.RegisterForCameraEvent(_stateMachine.Entity);
      payload.Target.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateAirTarget(_stateMachine.Entity, payload.Target);
      _stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskAssassinateAirInstigator(_stateMachine.Entity.GameObject, payload.Target.GameObject, _stateMachine.Entity == LogicMain.PlayerEntity);
      DelayState.EnterCallbackDelayState(_stateMachine, EStateType.PlayerMain_AssassinationAir, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.Unknown, AnimationTaskManager.ELayer.Base, false);
    }

    /// <summary>
    /// Mirrors OnExitAssassinationLeap with the air kill type, including unregistering the listener
    /// added on enter.
    /// </summary>
    private static void OnExitAssassinationAir(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.AssassinationState.Payload payload = (PlayerMain.AssassinationState.Payload) _payload;
      payload.Target.CanBePooled = true;
      CharacterHelper.KillCharacter(payload.Target, EKillType.AssassinationAir);
      PlayerMain.RetractHiddenBlades(_statemachine);
      payload.UnregisterEventListener();
    }

    /// <summary>
    /// Freezes the target for a scripted death. Its AI is switched off, it is kept out of pooling
    /// until the exit handler kills it, its head icon is hidden, it is flagged as about to die and
    /// it drops any unsheathed weapons. All three assassination enter handlers call this first.
    /// </summary>
    private static void PrepareAssassinationTarget(PlayerMain.TargetState.Payload payload)
    {
      payload.Target.CharacterAi.IsActive = false;
      payload.Target.CanBePooled = false;
      payload.Target.HeadIcon.IsVisible = false;
      payload.Target.CharacterStats.Set_bool(StatTypes.EStatType.Character_Conflict_AboutToDie, true);
      CharacterHelper.DropUnsheathedWeapons(payload.Target);
    }

    /// <summary>
    /// Adds the hiding highlight mode. For haystacks and rooftop gardens it also turns off the
    /// assassin outline; the exit handler turns it back on for the same two types, keeping the pair
    /// balanced.
    /// </summary>
    private static void OnEnterHidingInObject(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      _stateMachine.Entity.Highlight.SetMode(EHighlightLayer.Hiding, ESelectionMode.Hiding);
      PlayerMain.HidingInObjectState.HidingInObjectPayload inObjectPayload = (PlayerMain.HidingInObjectState.HidingInObjectPayload) _payload;
      if (inObjectPayload.EntityId.Type != EntityTypes.EType.Haystack && inObjectPayload.EntityId.Type != EntityTypes.EType.RooftopGarden)
        return;
      AssassinRendering.DisableOutline();
    }

    /// <summary>
    /// Clears ShouldExit so the payload does not start the next hide already marked to leave. It
    /// also clears the selection, removes the hiding highlight and restores the outline for
    /// haystacks and rooftop gardens.
    /// </summary>
    private static void OnExitHidingInObject(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.HidingInObjectState.HidingInObjectPayload inObjectPayload = (PlayerMain.HidingInObjectState.HidingInObjectPayload) _payload;
      inObjectPayload.ShouldExit = false;
      Singleton<SelectionManager>.Instance.Selection = null;
      _statemachine.Entity.Highlight.RemoveMode(EHighlightLayer.Hiding);
      if (inObjectPayload.EntityId.Type != EntityTypes.EType.Haystack && inObjectPayload.EntityId.Type != EntityTypes.EType.RooftopGarden)
        return;
      AssassinRendering.EnableOutline();
    }

    /// <summary>
    /// Runs the hideout kill logic every update. The player leaves the hideout toward Destination
    /// only when ShouldExit is set and that kill logic is idling, so an exit request waits while a
    /// kill from the hideout is in progress.
    /// </summary>
    private static void OnUpdateHidingInObject(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
      KillFromHideout activeKillFromHideout = _stateMachine.Entity.GetActiveKillFromHideout();
      activeKillFromHideout.Update();
      PlayerMain.HidingInObjectState.HidingInObjectPayload inObjectPayload = (PlayerMain.HidingInObjectState.HidingInObjectPayload) _payload;
      if (!activeKillFromHideout.IsIdling || !inObjectPayload.ShouldExit)
        return;
      _stateMachine.Entity.ExitHideout(inObjectPayload.Destination);
    }

    /// <summary>
    /// A transient state. It computes a navmesh path to the payload's Destination and, if one
    /// exists, broadcasts it as a ground-tap move request that needs no listener. It then schedules
    /// Roaming whether or not a path was found.
    /// </summary>
    private static void OnEnterHidingInObjectExitAndMoveTo(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload entityPayload = (PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload) _payload;
      NavMeshPath path = new NavMeshPath();
      if (_stateMachine.Entity.UnityComponentCache.NavMeshAgent.CalculatePath(entityPayload.Destination, path))
        Messenger.Instance.Broadcast(new MoveToEvent(path, MoveToEvent.EInputType.GroundTap, -1f, (OffMeshLink) null, EDispatcherType.Tap, false), SendMode.NoListenerRequired);
      _stateMachine.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
    }

    /// <summary>
    /// Records the start time, then tries to place the player at the patrol's hiding spot. If the
    /// patrol refuses, Roaming is scheduled at once; on success the current selection is cleared.
    /// </summary>
    private static void OnEnterHidingInPatrol(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevState,
      IState<AssassinCharacter> _currentState)
    {
      PlayerMain.HidingInPatrolState.HidingInPatrolPayload inPatrolPayload = (PlayerMain.HidingInPatrolState.HidingInPatrolPayload) _payload;
      inPatrolPayload.m_startTime = LogicMain.CurrentTime;
      if (!PatrolHelper.AddAtHidingSpot(inPatrolPayload.PatrolId.GetEntity<Patrol>(), _stateMachine.Entity.Id))
      {
        _stateMachine.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
      }
      else
      {
        Singleton<SelectionManager>.Instance.Selection = null;
      }
    }

    /// <summary>
    /// Records the end time and chooses which patrol to leave. Example: with PrevPatrolId A and
    /// PatrolId B, the player is removed from A, PrevPatrolId is cleared and B stays set. With
    /// PrevPatrolId invalid and PatrolId B, the player is removed from B and PatrolId is cleared.
    /// </summary>
    private static void OnExitHidingInPatrol(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.HidingInPatrolState.HidingInPatrolPayload inPatrolPayload = (PlayerMain.HidingInPatrolState.HidingInPatrolPayload) _payload;
      inPatrolPayload.ShouldExit = false;
      inPatrolPayload.m_endTime = LogicMain.CurrentTime;
      EntityId prevPatrolId = inPatrolPayload.PrevPatrolId;
      inPatrolPayload.PrevPatrolId = EntityId.InvalidId;
      if (!prevPatrolId.IsValid)
      {
        prevPatrolId = inPatrolPayload.PatrolId;
        inPatrolPayload.PatrolId = EntityId.InvalidId;
      }
      PatrolHelper.RemoveFromHidingSpot(prevPatrolId.GetEntity<Patrol>(), _stateMachine.Entity.Id);
    }

    /// <summary>
    /// The player goes back to roaming when it starts approaching something, when the patrol
    /// reports that its hidden entity should leave, or when ShouldExit is set. In every case it
    /// waits if the entity's PlayerMain already has a scheduled state change.
    /// </summary>
    private static void OnUpdateHidingInPatrol(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
      PlayerMain.HidingInPatrolState.HidingInPatrolPayload inPatrolPayload = (PlayerMain.HidingInPatrolState.HidingInPatrolPayload) _payload;
      Patrol entity = inPatrolPayload.PatrolId.GetEntity<Patrol>();
      if (!_stateMachine.Entity.GetIsApproaching() && !PatrolHelper.HidingEntityShouldExit(entity) && !inPatrolPayload.ShouldExit || _stateMachine.Entity.AssassinCharacterStateMachines.PlayerMain.ScheduledStateType != EStateType.Invalid)
        return;
      _stateMachine.Entity.EnterRoaming();
    }

    /// <summary>
    /// Forces the player profile into Chase. It cancels the base-layer animation unless it is
    /// HoldCombatIdle, so a held combat idle survives the switch, and it drops any immortality.
    /// </summary>
    private static void OnEnterBeingChased(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      _statemachine.Entity.AssassinCharacterStateMachines.PlayerProfile.ScheduleStateChangeForced(EStateType.PlayerProfile_Chase);
      AnimationTaskManager taskManager = _statemachine.Entity.UnityComponentCache.AnimationController.TaskManager;
      if (taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.HoldCombatIdle)
        taskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base, true);
      if (_statemachine.Entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType != EStateType.Character_Immortal)
        return;
      _statemachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
    }

    /// <summary>
    /// Returns to Roaming as soon as CheckBeingChased fails. Unlike the roaming update, this does
    /// not first check for an already scheduled change.
    /// </summary>
    private static void OnUpdateBeingChased(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
      if (((PlayerMain) _stateMachine).CheckBeingChased())
        return;
      _stateMachine.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
    }

    /// <summary>
    /// Forces the player profile back to High when leaving the chase, unless it is already High.
    /// </summary>
    private static void OnExitBeingChased(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      if (_statemachine.Entity.AssassinCharacterStateMachines.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_High)
        return;
      _statemachine.Entity.AssassinCharacterStateMachines.PlayerProfile.ScheduleStateChangeForced(EStateType.PlayerProfile_High);
    }

    /// <summary>
    /// Chased or exposed counts as being chased only when not hiding. For example, an exposed
    /// player who is hiding gives false.
    /// </summary>
    private bool CheckBeingChased()
    {
      return (this.Entity.CheckBeingChased() || this.Entity.GetIsExposed()) && !this.Entity.GetIsHiding();
    }

    /// <summary>
    /// A pigeonry starts its interaction, a pigeon delivery animation and a callback delay back to
    /// Roaming. A codex only starts its entry. Afterwards, any object whose definition marks the
    /// interaction as safe makes the player immortal, unless already immortal.
    /// </summary>
    private static void OnEnterInteractWithObject(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload entityPayload = _payload.Cast<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>();
      InteractableObject entity = entityPayload.EntityId.GetEntity<InteractableObject>();
      if (entity is Pigeonry pigeonry)
      {
        pigeonry.PigeonryComponent.OnStartInteraction();
        _statemachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskPigeonDelivery(pigeonry);
        DelayState.EnterCallbackDelayState(_statemachine, EStateType.PlayerMain_ObjectInteraction, EStateType.CombatCharacterMain_Roaming, EStateType.CombatCharacterMain_Roaming, AnimationTaskType.Unknown, AnimationTaskManager.ELayer.Base, false);
      }
      else if (entity is Codex codex)
        codex.CodexEntry.OnStartInteraction();
      if (!entity.InteractableObjectDefinition.Definition.InteractionIsSafe || _statemachine.Entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Immortal)
        return;
      _statemachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Immortal);
    }

    /// <summary>
    /// Besides the shared checks, only a pigeonry needs per-update work; other objects do nothing
    /// here.
    /// </summary>
    private static void OnUpdateInteractWithObject(
      IStateMachine<AssassinCharacter> _stateMachine,
      IPayload _payload,
      IState<AssassinCharacter> _state)
    {
      PlayerMain.OnUpdateGeneral(_stateMachine, _payload, _state);
      PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload entityPayload = _payload.Cast<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>();
      InteractableObject entity = entityPayload.EntityId.GetEntity<InteractableObject>();
      if (entity is Pigeonry pigeonry)
        pigeonry.PigeonryComponent.Update();
    }

    /// <summary>
    /// Ends the pigeonry interaction if there is one. A completed interaction schedules the
    /// object's interaction machine to Object_Disabled, while a canceled one does not. The idle
    /// animation is marked interrupted only when the interaction was canceled and the base layer is
    /// not already idle.
    /// </summary>
    private static void OnExitInteractWithObject(
      IStateMachine<AssassinCharacter> stateMachine,
      IPayload payload,
      IState<AssassinCharacter> currentState,
      IState<AssassinCharacter> nextState)
    {
      PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload entityPayload = payload.Cast<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>();
      InteractableObject entity = entityPayload.EntityId.GetEntity<InteractableObject>();
      if (entity is Pigeonry pigeonry)
        pigeonry.PigeonryComponent.OnEndInteraction();
      if (!entityPayload.HasBeenCanceled)
        entity.InteractableObjectStateMachines.ObjectInteraction.ScheduleStateChange(EStateType.Object_Disabled);
      AnimationTaskManager taskManager = stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager;
      taskManager.CreateAnimationTaskIdle(interruptedState: taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.Idle && entityPayload.HasBeenCanceled);
    }

    /// <summary>
    /// Starts a fire-and-forget rotation of the player toward the NPC, then makes the player
    /// immortal. Unlike object interaction, this is unconditional.
    /// </summary>
    private static void OnEnterNpcInteraction(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _prevstate,
      IState<AssassinCharacter> _currentstate)
    {
      new AutoAnimationRotationToTarget((IGameEntity) _statemachine.Entity, (IPositionProvider) _payload.Cast<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>().EntityId.GameEntity)
      {
        FireAndForget = true
      };
      _statemachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Immortal);
    }

    /// <summary>
    /// Clears the plot sequence stored on the payload. For mission-type NPCs, a finished
    /// interaction schedules the NPC's mission delivery. The idle animation is marked interrupted
    /// exactly when the interaction was canceled.
    /// </summary>
    private static void OnExitNpcInteraction(
      IStateMachine<AssassinCharacter> stateMachine,
      IPayload payload,
      IState<AssassinCharacter> currentState,
      IState<AssassinCharacter> nextState)
    {
      PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload entityPayload = payload.Cast<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>();
      entityPayload.Plot = (AnimationPlotSequence) null;
      InteractionCharacter entity = entityPayload.EntityId.GetEntity<InteractionCharacter>();
      NpcData.NpcDefinition.ENpcInteractionType interactionType = entity.NpcDefinition.Definition.InteractionType;
      if (interactionType == NpcData.NpcDefinition.ENpcInteractionType.Mission && !entityPayload.HasBeenCanceled)
        entity.InteractionCharacterStateMachines.CharacterInteraction.ScheduleStateChange(EStateType.CharacterInteraction_MissionDeliver);
      stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle(interruptedState: entityPayload.HasBeenCanceled);
    }

    /// <summary>
    /// Drops immortality when the player starts parcour; other vitality states are left alone.
    /// </summary>
    private static void OnEnterParcour(
      IStateMachine<AssassinCharacter> stateMachine,
      IPayload payload,
      IState<AssassinCharacter> prevState,
      IState<AssassinCharacter> currentState)
    {
      if (stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType != EStateType.Character_Immortal)
        return;
      stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
    }

    /// <summary>
    /// Resets the player's climbing hit count to 0 whenever parcour ends.
    /// </summary>
    private static void OnExitParcour(
      IStateMachine<AssassinCharacter> _statemachine,
      IPayload _payload,
      IState<AssassinCharacter> _currentstate,
      IState<AssassinCharacter> _nextstate)
    {
      _statemachine.Entity.PlayerStats.Set_int(StatTypes.EStatType.Player_ClimbingHitCount, 0);
    }

    /// <summary>
    /// Makes the player immortal while waiting for an animation, unless already immortal; the
    /// cancelable wait has no such handler.
    /// </summary>
    private static void OnEnterWaitingForAnim(
      IStateMachine<AssassinCharacter> stateMachine,
      IPayload payload,
      IState<AssassinCharacter> prevState,
      IState<AssassinCharacter> currentState)
    {
      if (stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Immortal)
        return;
      stateMachine.Entity.AssassinCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Immortal);
    }

    /// <summary>
    /// State class for the NPC interaction, object interaction and hideout exit-and-move states.
    /// HidingInObjectState derives from it, and its payload records which entity is involved.
    /// </summary>
    public class InteractingWithEntityState : 
      PredicateCallbackDelayState<AssassinCharacter>
    {
      /// <summary>
      /// Chains to the full constructor with all three handlers null.
      /// </summary>
      public InteractingWithEntityState(EStateType _stateType)
        : this(_stateType, null, null, null)
      {
      }

      public InteractingWithEntityState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      /// <summary>
      /// Each state class here overrides this factory, so the payload a state receives matches the
      /// type its handlers cast to.
      /// </summary>
      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload(_stateMachine);
      }

      /// <summary>
      /// EntityId names the NPC, object or hideout. Destination is the target point for leaving a
      /// hideout or for the exit-and-move state. Plot is cleared by the NPC exit handler.
      /// </summary>
      public class InteractingWithEntityPayload : 
        PredicateCallbackDelayState<AssassinCharacter>.PredicateCallbackPayload
      {
        public EntityId EntityId { get; set; }

        public Vector3 Destination { get; set; }

        public AnimationPlotSequence Plot { get; set; }

        public InteractingWithEntityPayload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        /// <summary>
        /// After the base reset, only EntityId is set back to the invalid id; Destination and Plot
        /// keep their values.
        /// </summary>
        public override void Reset()
        {
          base.Reset();
          this.EntityId = EntityId.InvalidId;
        }
      }
    }

    /// <summary>
    /// Hiding in an object reuses the entity payload and adds the exit flag and hiding-limit query
    /// through HidingInObjectPayload.
    /// </summary>
    public class HidingInObjectState : PlayerMain.InteractingWithEntityState
    {
      public HidingInObjectState(EStateType _stateType) : base(_stateType)
      {
      }

      public HidingInObjectState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.HidingInObjectState.HidingInObjectPayload(_stateMachine);
      }

      /// <summary>
      /// Implements IHidingPayload with the hideout's EntityId as the hiding spot.
      /// </summary>
      public class HidingInObjectPayload : 
        PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload,
        PlayerMain.IHidingPayload
      {
        /// <summary>
        /// Read by OnUpdateHidingInObject and cleared on exit and on Reset.
        /// </summary>
        public bool ShouldExit { get; set; }

        /// <summary>
        /// True only when the hideout converts to a tracked hotspot limit type and the mission
        /// result says raising that limit would fail; the converted hotspot value itself is not
        /// used.
        /// </summary>
        public bool WillHidingLimitFailOnIncrease
        {
          get
          {
            AcierProtocol.EHotspot hotspot;
            AcierProtocol.ELimitType limitType;
            return MissionResult.ConvertTrackedHotspotType(this.EntityId.Entity as InteractableObject, out hotspot, out limitType) && MissionResult.WillHidingLimitFailOnIncrease(limitType);
          }
        }

        public EntityId HidingSpotId => this.EntityId;

        public HidingInObjectPayload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        public override void Reset()
        {
          base.Reset();
          this.ShouldExit = false;
        }
      }
    }

    /// <summary>
    /// Payload-bearing state for hiding inside a patrol; its handlers track the patrol, a previous
    /// patrol and entry and exit times.
    /// </summary>
    public class HidingInPatrolState : CallbackDelayState<AssassinCharacter>
    {
      public HidingInPatrolState(EStateType _stateType)
        : this(_stateType, null, null, null)
      {
      }

      public HidingInPatrolState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.HidingInPatrolState.HidingInPatrolPayload(_stateMachine);
      }

      /// <summary>
      /// Implements IHidingPayload with the patrol as the hiding spot.
      /// </summary>
      public class HidingInPatrolPayload : 
        CallbackDelayState<AssassinCharacter>.CallbackPayload,
        PlayerMain.IHidingPayload,
        IPayload
      {
        /// <summary>
        /// Set to LogicMain.CurrentTime on entering patrol hiding; m_endTime is set the same way on
        /// exit. Both return to 0 on Reset.
        /// </summary>
        public float m_startTime;
        public float m_endTime;
        public bool m_idling;

        /// <summary>
        /// False for an invalid PatrolId or when the id does not resolve to a Patrol. Otherwise the
        /// patrol definition's type decides through PatrolData.
        /// </summary>
        public bool WillHidingLimitFailOnIncrease
        {
          get
          {
            return PatrolId == EntityId.InvalidId ? false : PatrolId.Entity is Patrol entity && Assets.Scripts.Mission.Definitions.PatrolData.WillHidingLimitFailOnIncrease(entity.PatrolDefinition.Definition.Type);
          }
        }

        public EntityId PatrolId { get; set; }

        /// <summary>
        /// When valid on exit, names the patrol the player is removed from, and PatrolId is kept
        /// for the self-transition into the next patrol.
        /// </summary>
        public EntityId PrevPatrolId { get; set; }

        public bool ShouldExit { get; set; }

        public EntityId HidingSpotId => this.PatrolId;

        public HidingInPatrolPayload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        /// <summary>
        /// Clears both patrol ids, both times and the exit flag so a reused payload starts with no
        /// patrol.
        /// </summary>
        public override void Reset()
        {
          base.Reset();
          PatrolId = PrevPatrolId = EntityId.InvalidId;
          this.m_startTime = this.m_endTime = 0.0f;
          this.ShouldExit = false;
        }
      }
    }

    /// <summary>
    /// Payload-bearing state for parcour, carrying the parcour destination; Reset sets it to
    /// Vector3.zero.
    /// </summary>
    public class ParcourState : CallbackDelayState<AssassinCharacter>
    {
      public ParcourState(EStateType _stateType)
        : this(_stateType, null, null, null)
      {
      }

      public ParcourState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.ParcourState.ParcourPayload(_stateMachine);
      }

      public class ParcourPayload : 
        CallbackDelayState<AssassinCharacter>.CallbackPayload
      {
        public Vector3 ParcourDestination { get; set; }

        public ParcourPayload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        public override void Reset()
        {
          base.Reset();
          this.ParcourDestination = Vector3.zero;
        }
      }
    }

    /// <summary>
    /// State class whose payload carries an instigator and a target character.
    /// </summary>
    public class CombatState : CallbackDelayState<AssassinCharacter>
    {
      public CombatState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.CombatState.Payload(_stateMachine);
      }

      public class Payload : 
        CallbackDelayState<AssassinCharacter>.CallbackPayload
      {
        public Character Instigator { get; set; }

        public Character Target { get; set; }

        public Payload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        /// <summary>
        /// Sets only Target to null.
        /// </summary>
        public override void Reset()
        {
          this.Target = (Character) null;
        }
      }
    }

    /// <summary>
    /// Base for states aimed at one enemy. Its payload type is what PrepareAssassinationTarget and
    /// the stealth handlers use, so all three assassination payloads qualify.
    /// </summary>
    public class TargetState : CallbackDelayState<AssassinCharacter>
    {
      public TargetState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.TargetState.Payload(_stateMachine);
      }

      public class Payload : 
        CallbackDelayState<AssassinCharacter>.CallbackPayload
      {
        public EnemyCharacter Target { get; set; }

        public EInteractionReason InteractionReason { get; set; }

        public Payload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        /// <summary>
        /// Clears the target and sets the interaction reason to Invalid after the base reset.
        /// </summary>
        public override void Reset()
        {
          base.Reset();
          this.Target = (EnemyCharacter) null;
          this.InteractionReason = EInteractionReason.Invalid;
        }
      }
    }

    /// <summary>
    /// Used for all three assassination states; its payload can also listen to the instigator's
    /// animator events.
    /// </summary>
    public class AssassinationState : PlayerMain.TargetState
    {
      public AssassinationState(
        EStateType _stateType,
        State<AssassinCharacter>.OnEnterHandler _onEnterHandler,
        State<AssassinCharacter>.OnExitHandler _onExitHandler,
        State<AssassinCharacter>.OnUpdateHandler _onUpdateHandler)
        : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
      {
      }

      public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
      {
        return (IPayload) new PlayerMain.AssassinationState.Payload(_stateMachine);
      }

      /// <summary>
      /// Adds animator event handling to the target payload. Only the leap and air handlers
      /// register it.
      /// </summary>
      public class Payload : 
        PlayerMain.TargetState.Payload,
        IAnimatorEventListener
      {
        public AssassinCharacter AssassinCharacter { get; private set; }

        public Payload(
          IStateMachine<AssassinCharacter> _stateMachine)
          : base(_stateMachine)
        {
        }

        /// <summary>
        /// Stores the instigator and registers this payload on its animation data controller;
        /// UnregisterEventListener later uses the stored character.
        /// </summary>
        public void RegisterForCameraEvent(
          AssassinCharacter _assassinCharacter)
        {
          this.AssassinCharacter = _assassinCharacter;
          this.AssassinCharacter.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
        }

        /// <summary>
        /// Does nothing if the character, its component cache, its animation controller or its data
        /// controller is missing. The UnityEngine.Object comparison also treats destroyed
        /// controllers as missing.
        /// </summary>
        public void UnregisterEventListener()
        {
          if (this.AssassinCharacter == null || this.AssassinCharacter.UnityComponentCache == null || (UnityEngine.Object) this.AssassinCharacter.UnityComponentCache.AnimationController == (UnityEngine.Object) null || (UnityEngine.Object) this.AssassinCharacter.UnityComponentCache.AnimationController.DataController == (UnityEngine.Object) null)
            return;
          this.AssassinCharacter.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
        }

        /// <summary>
        /// Unregisters before clearing AssassinCharacter, because unregistering needs the stored
        /// character to reach the data controller.
        /// </summary>
        public override void Reset()
        {
          base.Reset();
          this.UnregisterEventListener();
          this.AssassinCharacter = (AssassinCharacter) null;
        }

        /// <summary>
        /// Hit and CameraStart events make the instigator's weapon machine sheathe the melee weapon
        /// instantly and return true; every other event type returns false.
        /// </summary>
        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
          switch (_event.Type)
          {
            case global::AnimatorEventType.Hit:
            case global::AnimatorEventType.CameraStart:
              this.AssassinCharacter.AssassinCharacterStateMachines.CharacterDrawMeleeWeapon.ForceInstantSheathedWeapon();
              return true;
            default:
              return false;
          }
        }
      }
    }

    /// <summary>
    /// Invalid is the value after registration until the first ground or roof sample; no code here
    /// sets it back to Invalid later.
    /// </summary>
    public enum EFloorType
    {
      Invalid = -1,
      Ground = 0,
      Roof = 1,
    }

    /// <summary>
    /// Shared by the object and patrol hiding payloads, so both expose an exit flag and a hiding
    /// spot id under one type.
    /// </summary>
    public interface IHidingPayload : IPayload
    {
      bool ShouldExit { get; set; }

      EntityId HidingSpotId { get; }
    }
  }
}
