/*
 * Resolves the names stored in combat behavior trees into the methods that run them for one combat
 * participant, and describes which parameter container each parameterized node needs. The static
 * ParameterHelper builds name lists and parameter type tables from the combat enums once, and the
 * constructor fills per-instance delegate arrays indexed by the same enum values. Prepare must set
 * the participant before any delegate runs, because every action and conditional reads the
 * CombatParticipant property when it is called. Actions return Ready, Running, Success or Failure
 * codes and use the last code to tell a first tick from a continuing one, while conditionals just
 * return a bool.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals;
using Assets.Scripts.Mission.Logic.Combat.AI.Parameters;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using UnityEngine;
using EActionParameterizedType = Assets.Scripts.Mission.AI.Combat.EActionParameterizedType;
using EActionType = Assets.Scripts.Mission.AI.Combat.EActionType;
using EConditionalParameterizedType = Assets.Scripts.Mission.AI.Combat.EConditionalParameterizedType;
using EConditionalType = Assets.Scripts.Mission.AI.Combat.EConditionalType;
using EParametersType = Assets.Scripts.Mission.AI.Combat.EParametersType;

namespace Assets.Scripts.Mission.Logic.Combat {
  /// <summary>
  /// Every lookup here turns a name into an int with Enum.Parse and indexes an array sized by the
  /// enum's value count, so the tables assume each enum runs from 0 without gaps.
  /// </summary>
  public class CombatParticipantDelegateHolder : IDelegateHolder {
    #region ActionDelegates

    /// <summary>
    /// Static tables for tools and loaders: node names per behavior type, and the parameter type
    /// name each parameterized node expects.
    /// </summary>
    public static class ParameterHelper {
      #region fields

      /// <summary>
      /// All EParametersType names in declaration order, returned unchanged by
      /// GetParameterTypeNames.
      /// </summary>
      public static readonly string[] ParameterTypeNames;

      #endregion

      /// <summary>
      /// Maps an EBehaviorType value to the node names offered for it; types missing from the map
      /// make GetDelegateNames return null.
      /// </summary>
      public static readonly BBDictionary<int, string[]> DelegateMap;
      /// <summary>
      /// Maps an EBehaviorType value to a per-node array of parameter type names; only Action and
      /// Conditional_Parameterized have entries.
      /// </summary>
      public static readonly BBDictionary<int, string[]> ParameterMap;

      /// <summary>
      /// Indexed by EActionParameterizedType value; holds the EParametersType name whose container
      /// that action reads.
      /// </summary>
      private static readonly string[] m_actionParameters;
      /// <summary>
      /// Indexed by EConditionalParameterizedType value; holds the EParametersType name whose
      /// container that conditional reads.
      /// </summary>
      private static readonly string[] m_conditionalParameters;

      #region constructor

      static ParameterHelper() {
        // Slots left unassigned stay null, and a null name later makes Enum.Parse throw in
        // CreateParameterContainer(string).
        m_actionParameters = new string[Enum.GetValues(typeof (EActionParameterizedType)).Length];
        // The stored strings are enum names from ToString, so CreateParameterContainer(string) can
        // parse them back into EParametersType.
        m_actionParameters[(int) EActionParameterizedType.BT_QueueActionWithWarning] = EParametersType.FloatParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_QueueAction] = EParametersType.ActionQueuedTypeParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_SetParry] = EParametersType.BoolParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_SetParryKillMove] = EParametersType.BoolParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_Cooldown] = EParametersType.FloatParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_SetGlobalSchedulerCooldownMultiplier] = EParametersType.FloatParameters.ToString();
        m_actionParameters[(int) EActionParameterizedType.BT_SetGlobalFleeChanceMultiplier] = EParametersType.FloatParameters.ToString();

        // The container type must match the cast in the handler: BT_RandomChance uses
        // CompareFloatParameters, BT_FleeRoll uses FloatParameters.
        m_conditionalParameters = new string[Enum.GetValues(typeof (EConditionalParameterizedType)).Length];
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_AllyCount] = EParametersType.CompareIntParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_EnemyCount] = EParametersType.CompareIntParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_ActiveCombatBehavior] = EParametersType.ActiveCombatBehaviorParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_RandomChance] = EParametersType.CompareFloatParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_HPPercent] = EParametersType.CompareFloatParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_HPPercentTarget] = EParametersType.CompareFloatParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_TargetFacingAngle] = EParametersType.CompareFloatParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_TargetActiveCombatBehavior] = EParametersType.ActiveCombatBehaviorParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_FleeRoll] = EParametersType.FloatParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_AttackedByComboCount] = EParametersType.CompareIntParameters.ToString();
        m_conditionalParameters[(int) EConditionalParameterizedType.BT_DodgeRollNoFeint] = EParametersType.FloatParameters.ToString();

        ParameterTypeNames = Enum.GetNames(typeof (EParametersType));

        // Action is keyed to the parameterized action table, so parameter lookups for plain
        // actions use the parameterized indices.
        ParameterMap = new BBDictionary<int, string[]> {
          {(int) EBehaviorType.Action, m_actionParameters},
          {(int) EBehaviorType.Conditional_Parameterized, m_conditionalParameters}
        };

        // Composite lists the plain EActionType names, while Action lists EActionParameterizedType
        // names, matching ParameterMap's Action entry.
        DelegateMap = new BBDictionary<int, string[]> {
          {(int) EBehaviorType.Composite, Enum.GetNames(typeof (EActionType))},
          {(int) EBehaviorType.Action, Enum.GetNames(typeof (EActionParameterizedType))},
          {(int) EBehaviorType.Conditional, Enum.GetNames(typeof (EConditionalType))},
          {(int) EBehaviorType.Conditional_Parameterized, Enum.GetNames(typeof (EConditionalParameterizedType))}
        };
      }

      #endregion

      #region public

      /// <summary>
      /// Builds a fresh, default container for the given parameter type; each call returns a new
      /// object.
      /// </summary>
      public static IParameterContainer CreateParameterContainer(EParametersType parametersType) {
        switch (parametersType) {
          case EParametersType.CompareFloatParameters:
            return new CompareFloatParameters();
          case EParametersType.CompareIntParameters:
            return new CompareIntParameters();
          case EParametersType.FloatParameters:
            return new FloatParameters();
          case EParametersType.IntParameters:
            return new IntParameters();
          case EParametersType.BoolParameters:
            return new BoolParameters();
          case EParametersType.RandomFloatParameters:
            return new RandomFloatParameters();
          case EParametersType.StringParameters:
            return new StringParameters();
          case EParametersType.ActiveCombatBehaviorParameters:
            return new ActiveCombatBehaviorParameters();
          case EParametersType.ActionQueuedTypeParameters:
            return new ActionQueuedTypeParameters();
        }
        // Reached for any EParametersType value not listed above, so callers can receive null.
        return null;
      }

      #endregion
    }

    #endregion

    /// <summary>
    /// The four tables are filled in the constructor, but the delegates read CombatParticipant only
    /// when invoked, so Prepare can run afterwards.
    /// </summary>
    public CombatParticipantDelegateHolder() {
      CreateActionDelegates();
      CreateActionParameterizedDelegates();
      CreateConditionalDelegates();
      CreateConditionalParameterizedDelegates();
    }

    #region fields

    /// <summary>
    /// Plain action handlers indexed by EActionType value; names without a handler resolve to null.
    /// </summary>
    private BehaviorAction.DelegateType[] m_actionDelegates;
    /// <summary>
    /// Cancel handlers for plain actions, indexed like m_actionDelegates; none are assigned in
    /// CreateActionDelegates.
    /// </summary>
    private BehaviorAction.CancelDelegateType[] m_actionCancelDelegates;
    /// <summary>
    /// Attach handlers for plain actions; slot 0 is also what GetDefaultAttachDelegate returns.
    /// </summary>
    private BehaviorAction.AttachDelegateType[] m_actionAttachDelegates;

    /// <summary>
    /// Parameterized action handlers indexed by EActionParameterizedType value; each receives the
    /// node's container.
    /// </summary>
    private BehaviorActionParameterized.DelegateType[] m_actionParameterizedDelegates;
    /// <summary>
    /// Only BT_Cooldown has a cancel handler, so it can release the scheduler block it sets.
    /// </summary>
    private BehaviorActionParameterized.CancelDelegateType[] m_actionParameterizedCancelDelegates;
    private BehaviorActionParameterized.AttachDelegateType[] m_actionParameterizedAttachDelegates;

    /// <summary>
    /// Parameterless conditionals indexed by EConditionalType value.
    /// </summary>
    private Conditional.DelegateType[] m_conditionalDelegates;
    /// <summary>
    /// Conditionals that take a container, indexed by EConditionalParameterizedType value.
    /// </summary>
    private ConditionalParameterized.DelegateType[] m_conditionalParameterizedDelegates;

    #endregion

    /// <summary>
    /// Set only by Prepare; every handler below dereferences it.
    /// </summary>
    private CombatParticipant CombatParticipant { get; set; }

    #region actions

    /// <summary>
    /// The Ready code marks the first tick, which raises WantsToFlee. Later ticks fail if the flag
    /// has been cleared elsewhere, stay Running while still in combat, and succeed once combat
    /// ends.
    /// </summary>
    private BehaviorReturnCode BT_Flee(BehaviorReturnCode _lastreturncode) {
      if (_lastreturncode == BehaviorReturnCode.Ready) {
        CombatParticipant.WantsToFlee = true;
      }

      if (!CombatParticipant.WantsToFlee) {
        return BehaviorReturnCode.Failure;
      }
      // wait until the CombatParticipant is really standing still
      if (CombatParticipant.IsInCombat) {
        return BehaviorReturnCode.Running;
      }
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// The parameterless variant always queues an Attack through the shared QueueAction state
    /// handling.
    /// </summary>
    private BehaviorReturnCode BT_QueueAction(BehaviorReturnCode _lastreturncode) {
      return QueueAction(CombatParticipant.EActionQueuedType.Attack, _lastreturncode);
    }

    /// <summary>
    /// Succeeds immediately; no check whether an action was queued.
    /// </summary>
    private BehaviorReturnCode BT_CancelAction(BehaviorReturnCode _lastreturncode) {
      CombatParticipant.CancelAction();
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// Copies the bool from the node's container into the participant's parry switch and succeeds
    /// in the same tick.
    /// </summary>
    private BehaviorReturnCode BT_SetParry(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      CombatParticipant.EnableParry = (_container as BoolParameters).Value;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// One-way switch: this action only ever enables dodging; nothing here turns it off.
    /// </summary>
    private BehaviorReturnCode BT_EnableDodge(BehaviorReturnCode _lastreturncode) {
      CombatParticipant.EnableDodge = true;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// Same pattern as BT_SetParry, but for the parry kill-move switch.
    /// </summary>
    private BehaviorReturnCode BT_SetParryKillMove(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      CombatParticipant.EnableParryKillMove = (_container as BoolParameters).Value;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// On the first tick the scheduler is blocked, the cooldown multiplier and start time are
    /// stored, and priority is reset from the initial priority stat. It stays Running until other
    /// code sets SchedulerCanAttack back to true, then succeeds.
    /// </summary>
    private BehaviorReturnCode BT_Cooldown(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      if (_lastreturncode != BehaviorReturnCode.Running) {
        CombatParticipant.SchedulerCanAttack = false;
        CombatParticipant.SchedulerCooldownMultiplier = (_container as FloatParameters).Value;
        CombatParticipant.SchedulerCooldownStartTime = LogicMain.CurrentTime;
        CombatParticipant.SchedulerPriority = CombatParticipant.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseSchedulerPriorityInitial);
      }
      return (CombatParticipant.SchedulerCanAttack ? BehaviorReturnCode.Success : BehaviorReturnCode.Running);
    }

    /// <summary>
    /// Runs when the cooldown node is cancelled and unblocks the scheduler, so an aborted cooldown
    /// cannot leave the participant unable to attack.
    /// </summary>
    private void BT_Cooldown_Cancel(IParameterContainer _container) {
      CombatParticipant.SchedulerCanAttack = true;
    }

    /// <summary>
    /// Stores a multiplier on the participant and succeeds at once; this handler does not read it
    /// back.
    /// </summary>
    private BehaviorReturnCode BT_SetGlobalSchedulerCooldownMultiplier(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      CombatParticipant.GlobalSchedulerCooldownMultiplier = (_container as FloatParameters).Value;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// Stores the flee chance multiplier on the participant and succeeds in the same tick.
    /// </summary>
    private BehaviorReturnCode BT_SetGlobalFleeChanceMultiplier(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      CombatParticipant.GlobalFleeChanceMultiplier = (_container as FloatParameters).Value;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// Succeeds only while the ally-attacked timestamp is fresh. Example: attacked at 10.0 with a
    /// max age of 3.0 gives 13.0, so a call at 12.0 consumes it and one at 14.0 fails.
    /// </summary>
    private BehaviorReturnCode BT_ConsumeAllyWasAttacked(BehaviorReturnCode _lastreturncode) {
      float maxAge = CombatParticipant.CombatController.GlobalAllyGotAttackedTime + CombatParticipant.CombatController.EnemyBehaviourAllyFlagMaxAge;

      // Strict less-than, so a call exactly at the expiry time still counts as fresh.
      if (maxAge < LogicMain.CurrentTime) {
        return BehaviorReturnCode.Failure;
      }

      return BT_ConsumeAllyTimeInternal();
    }

    /// <summary>
    /// Same freshness test as BT_ConsumeAllyWasAttacked, but against the combo-kill timestamp.
    /// </summary>
    private BehaviorReturnCode BT_ConsumeAllyWasComboKilled(BehaviorReturnCode _lastreturncode) {
      float maxAge = CombatParticipant.CombatController.GlobalAllyGotComboKilledTime + CombatParticipant.CombatController.EnemyBehaviourAllyFlagMaxAge;

      if (maxAge < LogicMain.CurrentTime) {
        return BehaviorReturnCode.Failure;
      }

      return BT_ConsumeAllyTimeInternal();
    }

    /// <summary>
    /// Clears both timestamps on the shared CombatController, so consuming either event also
    /// consumes the other for every participant reading that controller. float.MinValue plus any
    /// normal max age stays far below current time, so later checks fail until a new event is
    /// recorded.
    /// </summary>
    private BehaviorReturnCode BT_ConsumeAllyTimeInternal() {
      CombatParticipant.CombatController.GlobalAllyGotAttackedTime = float.MinValue;
      CombatParticipant.CombatController.GlobalAllyGotComboKilledTime = float.MinValue;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// AllyDiedFlag works as a counter: two recorded deaths let this action succeed twice,
    /// decrementing once per success.
    /// </summary>
    private BehaviorReturnCode BT_ConsumeQueuedAllyDied(BehaviorReturnCode _lastreturncode) {
      if (CombatParticipant.AllyDiedFlag <= 0) {
        return BehaviorReturnCode.Failure;
      }

      CombatParticipant.AllyDiedFlag--;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// Same counter pattern as BT_ConsumeQueuedAllyDied, applied to AllyFledFlag.
    /// </summary>
    private BehaviorReturnCode BT_ConsumeQueuedAllyFled(BehaviorReturnCode _lastreturncode) {
      if (CombatParticipant.AllyFledFlag <= 0) {
        return BehaviorReturnCode.Failure;
      }

      CombatParticipant.AllyFledFlag--;
      return BehaviorReturnCode.Success;
    }

    /// <summary>
    /// On the first tick the warning duration is the base warning stat times the container value,
    /// e.g. 2.0 × 0.5 = 1.0 seconds. The warning is announced and WarningEndTime is set, then the
    /// attack is queued; Running ticks only poll the queue.
    /// </summary>
    private BehaviorReturnCode BT_QueueActionWithWarning(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      if (_lastreturncode != BehaviorReturnCode.Running) {
        float attackWarningTimeMultiplier = (_container as FloatParameters).Value;

        // Read from the participant's own stats, so each character can have its own base warning
        // time.
        float attackWarningDuration = CombatParticipant.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseAttackWarningDuration);
        attackWarningDuration *= attackWarningTimeMultiplier;

        LogicMain.LogicInterface.Combat_PrepareAttack(
          // ReSharper disable PossibleNullReferenceException
          CombatParticipant.Proxy.CombatParticipant.Character,
          CombatParticipant.NextTarget == null ? null : CombatParticipant.NextTarget.Character, attackWarningDuration);
        // ReSharper restore PossibleNullReferenceException

        CombatParticipant.WarningEndTime = LogicMain.CurrentTime + attackWarningDuration;
      }
      // Runs on every tick; on the first tick QueueAction queues the attack and on later ticks it
      // only reports progress.
      return QueueAction(CombatParticipant.EActionQueuedType.Attack, _lastreturncode);
    }

    /// <summary>
    /// Unlike the parameterless BT_QueueAction, the queued action type comes from the node's
    /// container.
    /// </summary>
    private BehaviorReturnCode BT_QueueAction(IParameterContainer _container, BehaviorReturnCode _lastreturncode) {
      CombatParticipant.EActionQueuedType actionQueuedType = (_container as ActionQueuedTypeParameters).Value;
      return QueueAction(actionQueuedType, _lastreturncode);
    }

    #endregion

    #region conditionals

    /// <summary>
    /// True only while the participant's own active behaviour is Idle.
    /// </summary>
    private bool BT_IsIdle() {
      return CombatParticipant.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle;
    }

    private bool BT_IsTaunting() {
      return CombatParticipant.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Taunt;
    }

    /// <summary>
    /// Returns the participant's attacked flag as is; this conditional does not clear it.
    /// </summary>
    private bool BT_IsAttacked() {
      return CombatParticipant.IsAttackedFlag;
    }

    /// <summary>
    /// False when no last attacker is recorded.
    /// </summary>
    private bool BT_AttackedByKillMove() {
      // ReSharper disable once PossibleNullReferenceException
      return (CombatParticipant.LastAttacker != null && CombatParticipant.LastAttacker.AttackWasKillMove);
    }

    /// <summary>
    /// The combo count of the last attack is compared using the container's comparison; with no
    /// last attacker the result is false without evaluating.
    /// </summary>
    private bool BT_AttackedByComboCount(IParameterContainer _container) {
      // ReSharper disable once PossibleNullReferenceException
      return CombatParticipant.LastAttacker != null && (_container as CompareIntParameters).Evaluate(CombatParticipant.LastAttacker.AttackComboCount);
    }

    private bool BT_ActionQueued() {
      return CombatParticipant.ActionQueued;
    }

    /// <summary>
    /// Uses a dodge factor of 1 and applies feint, unlike BT_DodgeRollNoFeint.
    /// </summary>
    private bool BT_DodgeRoll() {
      return BT_DodgeRollInternal(1f, true);
    }

    /// <summary>
    /// The container's float becomes the dodge factor, and feint is never applied.
    /// </summary>
    private bool BT_DodgeRollNoFeint(IParameterContainer _container) {
      // ReSharper disable once PossibleNullReferenceException
      float dodgeFactor = (_container as FloatParameters).Value;
      return BT_DodgeRollInternal(dodgeFactor, false);
    }

    /// <summary>
    /// Checks run in order and any failure returns false: an attacker must exist, the attack must
    /// not be a kill move, the character condition must allow the Dodge animation, and only then is
    /// CombatHelper.DecideToDodge consulted.
    /// </summary>
    private bool BT_DodgeRollInternal(float _dodgeFactor, bool _applyFeint) {
      if (CombatParticipant.LastAttacker == null) {
        return false;
      }

      if (CombatParticipant.LastAttacker.AttackWasKillMove) {
        return false;
      }

      // The character's state machines are cast to ICharacterConditionCarrier to reach the
      // condition that gates animations.
      CharacterCondition charCond = Engine.Helpers.Cast<ICharacterConditionCarrier>(CombatParticipant.Character.CharacterStateMachines).CharacterCondition;

      if (!charCond.IsAnimationAllowed(CharacterCondition.EAnimAllowed.Dodge)) {
        return false;
      }

      if (!CombatHelper.DecideToDodge(CombatParticipant.LastAttacker, CombatParticipant, _dodgeFactor, _applyFeint)) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Passes the container's float to CombatHelper.DecideToFlee as the value it uses for this
    /// roll.
    /// </summary>
    private bool BT_FleeRoll(IParameterContainer _container) {
      return CombatHelper.DecideToFlee(CombatParticipant, (_container as FloatParameters).Value);
    }

    /// <summary>
    /// Checks the target's active behaviour, preferring CurrentTarget and falling back to
    /// NextTarget; with neither, the result is false.
    /// </summary>
    private bool BT_TargetActiveCombatBehavior(IParameterContainer _container) {
      CombatParticipant target = CombatParticipant.CurrentTarget ?? CombatParticipant.NextTarget;
      if (target == null) {
        return false;
      }

      var pc = _container as ActiveCombatBehaviorParameters;
      // ReSharper disable once PossibleNullReferenceException
      ECombatBehaviourType type = pc.Value;

      return target.ActiveBehaviour.BehaviourType == type;
    }

    /// <summary>
    /// A player counts every other participant as an enemy, e.g. 4 participants give 3; a
    /// non-player always evaluates exactly 1.
    /// </summary>
    private bool BT_EnemyCount(IParameterContainer _container) {
      if (CombatParticipant.IsPlayer) {
        return (_container as CompareIntParameters).Evaluate(CombatParticipant.CombatController.ParticipantCount() - 1);
      }
      return (_container as CompareIntParameters).Evaluate(1);
    }

    /// <summary>
    /// A non-player evaluates the participant count minus 2, e.g. 4 participants give 2; a player
    /// always evaluates 0 allies.
    /// </summary>
    private bool BT_AllyCount(IParameterContainer _container) {
      if (!CombatParticipant.IsPlayer) {
        return (_container as CompareIntParameters).Evaluate(CombatParticipant.CombatController.ParticipantCount() - 2);
      }
      return (_container as CompareIntParameters).Evaluate(0);
    }

    /// <summary>
    /// Compares the participant's own active behaviour with the container's value; the target
    /// variant is BT_TargetActiveCombatBehavior.
    /// </summary>
    private bool BT_ActiveCombatBehavior(IParameterContainer _container) {
      var pc = _container as ActiveCombatBehaviorParameters;
      // ReSharper disable once PossibleNullReferenceException
      return (CombatParticipant.ActiveBehaviour.BehaviourType == pc.Value);
    }

    /// <summary>
    /// Draws a new random float on every evaluation and lets the container's comparison decide.
    /// </summary>
    private bool BT_RandomChance(IParameterContainer _container) {
      var pc = _container as CompareFloatParameters;
      // ReSharper disable once PossibleNullReferenceException
      return pc.Evaluate(LogicMain.Random.RandF());
    }

    /// <summary>
    /// Measures in degrees how far the target's forward direction turns away from this participant,
    /// in the range 0 to 180. 0 means the target faces this participant directly and 180 means it
    /// faces directly away.
    /// </summary>
    private bool BT_TargetFacingAngle(IParameterContainer _container) {
      CombatParticipant target = CombatParticipant.CurrentTarget ?? CombatParticipant.NextTarget;
      if (target == null) {
        return false;
      }

      // This is the vector from this participant to the target; it is negated next so it points
      // from the target back to this participant.
      Vector3 toMe = target.GameObject.transform.position - CombatParticipant.GameObject.transform.position;
      toMe = -toMe;
      // Flattening removes height differences from the direction to this participant, but the
      // target's forward vector is used unflattened.
      toMe.y = 0.0f;

      Vector3 forward = target.GameObject.transform.forward;
      var paracomp = _container as CompareFloatParameters;
      // ReSharper disable once PossibleNullReferenceException
      return paracomp.Evaluate(Vector3.Angle(forward, toMe));
    }

    /// <summary>
    /// Current health divided by base health, e.g. 30 / 120 = 0.25, so thresholds in the container
    /// are fractions rather than percentages.
    /// </summary>
    private bool BT_HPPercent(IParameterContainer _container) {
      float currentHP = CombatParticipant.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_Health);
      float maxHP = CombatParticipant.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseHealth);

      float ratio = currentHP / maxHP;
      var paracomp = _container as CompareFloatParameters;
      // ReSharper disable once PossibleNullReferenceException
      return paracomp.Evaluate(ratio);
    }

    /// <summary>
    /// Same ratio as BT_HPPercent, computed for CurrentTarget or else NextTarget; with no target
    /// the result is false.
    /// </summary>
    private bool BT_HPPercentTarget(IParameterContainer _container) {
      CombatParticipant target = CombatParticipant.CurrentTarget ?? CombatParticipant.NextTarget;
      if (target == null) {
        return false;
      }
      float currentHP = target.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_Health);
      float maxHP = target.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseHealth);

      float ratio = currentHP / maxHP;
      var paracomp = _container as CompareFloatParameters;
      // ReSharper disable once PossibleNullReferenceException
      return paracomp.Evaluate(ratio);
    }

    #endregion

    /// <summary>
    /// Shared state machine for queueing actions. Any code other than Running marks a first tick,
    /// which queues once and fails if the participant refuses. After that the node stays Running
    /// while ActionQueued is true and succeeds once the queue has been cleared.
    /// </summary>
    private BehaviorReturnCode QueueAction(CombatParticipant.EActionQueuedType _actionQueuedType, BehaviorReturnCode _lastreturncode) {
      // queue on first run (not later running checks)
      if (_lastreturncode != BehaviorReturnCode.Running) {
        // The second argument is always 1 for every caller in this class.
        bool queued = CombatParticipant.QueueAction(_actionQueuedType, 1);
        if (!queued) {
          return BehaviorReturnCode.Failure;
        }
      }
      return (CombatParticipant.ActionQueued ? BehaviorReturnCode.Running : BehaviorReturnCode.Success);
    }

    /// <summary>
    /// Must be called before any delegate from this holder runs; otherwise the handlers dereference
    /// a null participant.
    /// </summary>
    public void Prepare(CombatParticipant _combatParticipant) {
      CombatParticipant = _combatParticipant;
    }

    #region IDelegateHolder implementation

    /// <summary>
    /// The name is parsed as EActionType; an unknown name throws from Enum.Parse, and a known name
    /// without a handler returns null.
    /// </summary>
    public BehaviorAction.DelegateType GetActionDelegate(string _name) {
      return m_actionDelegates[ConvertActionStringToIndex(_name)];
    }

    public BehaviorAction.CancelDelegateType GetActionCancelDelegate(string _name) {
      return m_actionCancelDelegates[ConvertActionStringToIndex(_name)];
    }

    public BehaviorAction.AttachDelegateType GetActionAttachDelegate(string _name) {
      return m_actionAttachDelegates[ConvertActionStringToIndex(_name)];
    }

    /// <summary>
    /// Resolves through EActionParameterizedType, a separate index space from the plain action
    /// tables.
    /// </summary>
    public BehaviorActionParameterized.DelegateType GetActionParameterizedDelegate(string _name) {
      return m_actionParameterizedDelegates[ConvertActionParameterizedStringToIndex(_name)];
    }

    /// <summary>
    /// Returns null for every name except BT_Cooldown, the only entry this holder fills.
    /// </summary>
    public BehaviorActionParameterized.CancelDelegateType GetActionParameterizedCancelDelegate(string _name) {
      return m_actionParameterizedCancelDelegates[ConvertActionParameterizedStringToIndex(_name)];
    }

    public BehaviorActionParameterized.AttachDelegateType GetActionParameterizedAttachDelegate(string _name) {
      return m_actionParameterizedAttachDelegates[ConvertActionParameterizedStringToIndex(_name)];
    }

    public Conditional.DelegateType GetConditionalDelegate(string _name) {
      return m_conditionalDelegates[ConvertConditionalStringToIndex(_name)];
    }

    public ConditionalParameterized.DelegateType GetConditionalParameterizedDelegate(string _name) {
      return m_conditionalParameterizedDelegates[ConvertConditionalParameterizedStringToIndex(_name)];
    }

    /// <summary>
    /// _index is an EActionParameterizedType value. Slots without a parameter type hold null, which
    /// makes the string overload throw.
    /// </summary>
    public IParameterContainer CreateActionParameterContainer(int _index) {
      string[] paramNames = ParameterHelper.ParameterMap[(int) EBehaviorType.Action];
      return CreateParameterContainer(paramNames[_index]);
    }

    /// <summary>
    /// _index is an EConditionalParameterizedType value, looked up in the conditional parameter
    /// table.
    /// </summary>
    public IParameterContainer CreateConditionalParameterContainer(int _index) {
      string[] paramNames = ParameterHelper.ParameterMap[(int) EBehaviorType.Conditional_Parameterized];
      return CreateParameterContainer(paramNames[_index]);
    }

    /// <summary>
    /// Enum.Parse throws for names that are not EParametersType members, so only names from the
    /// tables above or GetParameterTypeNames are valid.
    /// </summary>
    public IParameterContainer CreateParameterContainer(string _parameterName) {
      EParametersType parameterType = (EParametersType) Enum.Parse(typeof (EParametersType), _parameterName);
      return ParameterHelper.CreateParameterContainer(parameterType);
    }

    /// <summary>
    /// Casting an undefined index does not fail; ToString then returns the number as text instead
    /// of a name.
    /// </summary>
    public string ConvertActionIndexToString(int _index) {
      return ((EActionType) _index).ToString();
    }

    public string ConvertActionParameterizedIndexToString(int _index) {
      return ((EActionParameterizedType) _index).ToString();
    }

    public string ConvertConditionalIndexToString(int _index) {
      return ((EConditionalType) _index).ToString();
    }

    public string ConvertConditionalParameterizedIndexToString(int _index) {
      return ((EConditionalParameterizedType) _index).ToString();
    }

    /// <summary>
    /// Enum.Parse also accepts numeric strings, so "3" converts to 3 even when no such member
    /// exists.
    /// </summary>
    public int ConvertActionStringToIndex(string _name) {
      return (int) Enum.Parse(typeof (EActionType), _name);
    }

    public int ConvertActionParameterizedStringToIndex(string _name) {
      return (int) Enum.Parse(typeof (EActionParameterizedType), _name);
    }

    public int ConvertConditionalStringToIndex(string _name) {
      return (int) Enum.Parse(typeof (EConditionalType), _name);
    }

    public int ConvertConditionalParameterizedStringToIndex(string _name) {
      return (int) Enum.Parse(typeof (EConditionalParameterizedType), _name);
    }

    public string[] GetParameterTypeNames() {
      return ParameterHelper.ParameterTypeNames;
    }

    /// <summary>
    /// Returns the shared static array itself, so changes made by callers would affect every
    /// holder.
    /// </summary>
    public string[] GetDelegateNames(EBehaviorType _behaviorType) {
      if (ParameterHelper.DelegateMap.ContainsKey((int) _behaviorType)) {
        return ParameterHelper.DelegateMap[(int) _behaviorType];
      }
      return null;
    }

    /// <summary>
    /// Returns null for behavior types other than Action and Conditional_Parameterized.
    /// </summary>
    public string[] GetParameterNames(EBehaviorType _behaviorType) {
      if (ParameterHelper.ParameterMap.ContainsKey((int) _behaviorType)) {
        return ParameterHelper.ParameterMap[(int) _behaviorType];
      }
      return null;
    }

    /// <summary>
    /// Returns the attach slot of whichever EActionType member has value 0.
    /// </summary>
    public BehaviorAction.AttachDelegateType GetDefaultAttachDelegate() {
      return m_actionAttachDelegates[0];
    }

    #endregion

    /// <summary>
    /// The three plain action arrays share the EActionType index space; only the main handlers are
    /// assigned here.
    /// </summary>
    private void CreateActionDelegates() {
      m_actionDelegates = new BehaviorAction.DelegateType[Enum.GetValues(typeof (EActionType)).Length];
      m_actionCancelDelegates = new BehaviorAction.CancelDelegateType[Enum.GetValues(typeof (EActionType)).Length];
      m_actionAttachDelegates = new BehaviorAction.AttachDelegateType[Enum.GetValues(typeof (EActionType)).Length];

      m_actionDelegates[(int) EActionType.BT_Flee] = BT_Flee;
      m_actionDelegates[(int) EActionType.BT_QueueAction] = BT_QueueAction;
      m_actionDelegates[(int) EActionType.BT_CancelAction] = BT_CancelAction;
      m_actionDelegates[(int) EActionType.BT_EnableDodge] = BT_EnableDodge;
      m_actionDelegates[(int) EActionType.BT_ConsumeAllyWasAttacked] = BT_ConsumeAllyWasAttacked;
      m_actionDelegates[(int) EActionType.BT_ConsumeAllyWasComboKilled] = BT_ConsumeAllyWasComboKilled;
      m_actionDelegates[(int) EActionType.BT_ConsumeQueuedAllyDied] = BT_ConsumeQueuedAllyDied;
      m_actionDelegates[(int) EActionType.BT_ConsumeQueuedAllyFled] = BT_ConsumeQueuedAllyFled;
    }

    /// <summary>
    /// Cancel handlers must sit at the same index as their action, as BT_Cooldown does, so
    /// cancelling a node finds its matching cleanup.
    /// </summary>
    private void CreateActionParameterizedDelegates() {
      m_actionParameterizedDelegates = new BehaviorActionParameterized.DelegateType[Enum.GetValues(typeof (EActionParameterizedType)).Length];
      m_actionParameterizedCancelDelegates = new BehaviorActionParameterized.CancelDelegateType[Enum.GetValues(typeof (EActionParameterizedType)).Length];
      m_actionParameterizedAttachDelegates = new BehaviorActionParameterized.AttachDelegateType[Enum.GetValues(typeof (EActionParameterizedType)).Length];

      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_QueueActionWithWarning] = BT_QueueActionWithWarning;
      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_QueueAction] = BT_QueueAction;
      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_SetParry] = BT_SetParry;
      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_SetParryKillMove] = BT_SetParryKillMove;
      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_SetGlobalSchedulerCooldownMultiplier] = BT_SetGlobalSchedulerCooldownMultiplier;
      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_SetGlobalFleeChanceMultiplier] = BT_SetGlobalFleeChanceMultiplier;

      m_actionParameterizedDelegates[(int) EActionParameterizedType.BT_Cooldown] = BT_Cooldown;
      m_actionParameterizedCancelDelegates[(int) EActionParameterizedType.BT_Cooldown] = BT_Cooldown_Cancel;
    }

    /// <summary>
    /// Handlers are assigned by enum value, so the order of these assignments does not matter.
    /// </summary>
    private void CreateConditionalDelegates() {
      m_conditionalDelegates = new Conditional.DelegateType[Enum.GetValues(typeof (EConditionalType)).Length];

      m_conditionalDelegates[(int) EConditionalType.BT_ActionQueued] = BT_ActionQueued;
      m_conditionalDelegates[(int) EConditionalType.BT_IsAttacked] = BT_IsAttacked;
      m_conditionalDelegates[(int) EConditionalType.BT_AttackedByKillMove] = BT_AttackedByKillMove;
      m_conditionalDelegates[(int) EConditionalType.BT_IsIdle] = BT_IsIdle;
      m_conditionalDelegates[(int) EConditionalType.BT_IsTaunting] = BT_IsTaunting;
      m_conditionalDelegates[(int) EConditionalType.BT_DodgeRoll] = BT_DodgeRoll;
    }

    /// <summary>
    /// Each handler here casts its container to one type, which must agree with the type name
    /// stored for the same index in m_conditionalParameters.
    /// </summary>
    private void CreateConditionalParameterizedDelegates() {
      m_conditionalParameterizedDelegates = new ConditionalParameterized.DelegateType[Enum.GetValues(typeof (EConditionalParameterizedType)).Length];

      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_AllyCount] = BT_AllyCount;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_EnemyCount] = BT_EnemyCount;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_ActiveCombatBehavior] = BT_ActiveCombatBehavior;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_HPPercent] = BT_HPPercent;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_HPPercentTarget] = BT_HPPercentTarget;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_RandomChance] = BT_RandomChance;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_TargetFacingAngle] = BT_TargetFacingAngle;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_TargetActiveCombatBehavior] = BT_TargetActiveCombatBehavior;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_FleeRoll] = BT_FleeRoll;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_AttackedByComboCount] = BT_AttackedByComboCount;
      m_conditionalParameterizedDelegates[(int) EConditionalParameterizedType.BT_DodgeRollNoFeint] = BT_DodgeRollNoFeint;
    }
  }
}
