/*
 * Static helpers that drive an enemy's state machines (chasing, roaming, combat, threatening,
 * alarm), read and write its stats and buffs, and keep its disguise visuals in step with the
 * stored disguise flag. Most transitions go through EnemyMain and report success as a bool,
 * declining or redirecting when a parcour state is current or scheduled. The confusion and
 * pickpocket helpers turn player and enemy stats into buffs, a currency award and a result
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Utilities;
using Mission.Helpers;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;
using EStatType = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;
using EBuffType = Assets.Scripts.Mission.UI.LogicInterface.EBuffType;
using SkillTypes = Assets.Scripts.Mission.UI.LogicInterface.SkillTypes;

namespace Assets.Scripts.Mission.Logic
{
  public static class EnemyHelper
  {
    private const float ConfusedDurationFactor = 0.01f;

    public static bool EnterChasing(EnemyCharacter _enemy)
    {
      // A parcour transition takes priority, so chasing is never scheduled over one.
      if (_enemy.EnemyCharacterStateMachines.EnemyMain.IsCurrentOrScheduled(EStateType.CombatCharacterMain_Parcour))
        return false;
      // Already chasing counts as success without scheduling the same state again.
      if (_enemy.EnemyCharacterStateMachines.EnemyMain.CurrentStateType == EStateType.EnemyMain_Chasing)
        return true;
      return _enemy.EnemyCharacterStateMachines.EnemyMain.ScheduleStateChange(EStateType.EnemyMain_Chasing);
    }

    public static bool EnterRoaming(this EnemyCharacter _enemy)
    {
      // During a parcour, roaming is only allowed to replace a pending chase: the delayed
      // follow-up state is redirected, not the parcour itself.
      if (_enemy.EnemyCharacterStateMachines.EnemyMain.IsCurrentOrScheduled(EStateType.CombatCharacterMain_Parcour))
      {
        if (DelayState.GetDelayedNextState(_enemy.EnemyCharacterStateMachines.EnemyMain, EStateType.CombatCharacterMain_Parcour) != EStateType.EnemyMain_Chasing)
          return false;
        // Both the next state and the cancellation state are set to roaming, so the enemy roams
        // whether the parcour finishes or is cancelled.
        DelayState.SetDelayedNextState(_enemy.EnemyCharacterStateMachines.EnemyMain, EStateType.CombatCharacterMain_Parcour, EStateType.CombatCharacterMain_Roaming);
        DelayState.SetDelayedCancelationState(_enemy.EnemyCharacterStateMachines.EnemyMain, EStateType.CombatCharacterMain_Parcour, EStateType.CombatCharacterMain_Roaming);
        return true;
      }
      if (_enemy.EnemyCharacterStateMachines.EnemyMain.CurrentStateType == EStateType.CombatCharacterMain_Roaming)
        return true;
      return _enemy.EnemyCharacterStateMachines.EnemyMain.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
    }

    public static bool EnterCombat(EnemyCharacter _enemy)
    {
      EnemyMain enemyMain = _enemy.EnemyCharacterStateMachines.EnemyMain;
      switch (enemyMain.CurrentStateType)
      {
        // Already in combat is success only when no other state change is pending; a scheduled
        // change means combat is about to be left.
        case EStateType.CombatCharacterMain_Combat:
          return enemyMain.ScheduledStateType == EStateType.Invalid;
        case EStateType.CombatCharacterMain_Parcour:
          return false;
        default:
          // Entry is forced for every other state except parcour, which refuses combat.
          return enemyMain.ChangeStateForced(EStateType.CombatCharacterMain_Combat);
      }
    }

    public static bool ExitCombat(EnemyCharacter _enemy)
    {
      EnemyCharacterStateMachines stateMachines = _enemy.EnemyCharacterStateMachines;
      // An enemy outside combat needs no exit, so this reports success without touching any state
      // machine.
      if (stateMachines.EnemyMain.CurrentStateType != EStateType.CombatCharacterMain_Combat)
        return true;
      ExitCombatMode exitMode = CombatController.Instance.PlayerExitCombatMode;
      // The enemy is raised to alarmed only if it is not already alarmed, is conscious, is not
      // fleeing, the player did not leave via smoke bomb or disguise, and its player target is
      // still alive.
      if (stateMachines.CharacterAwareness.CurrentStateType != EStateType.CharacterAwareness_Alarmed && !CharacterHelper.GetIsUnconscious(_enemy) && !CharacterHelper.GetIsInCondition(_enemy, EStateType.CharacterCondition_Fleeing) && (exitMode != ExitCombatMode.SmokeBomb && exitMode != ExitCombatMode.Disguise) && CharacterHelper.GetTargetAsPlayer(_enemy).AssassinCharacterStateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Alive)
        stateMachines.CharacterAwareness.ScheduleStateChangeForced(EStateType.CharacterAwareness_Alarmed);
      // Roaming is scheduled whether or not the alarm was raised.
      return stateMachines.EnemyMain.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
    }

    public static bool StartThreatening(this EnemyCharacter _enemyCharacter, EntityId _victimId)
    {
      EStateType currentStateType = _enemyCharacter.EnemyCharacterStateMachines.CharacterCondition.CurrentStateType;
      // An enemy already threatening reports true; any condition other than Normal or
      // ThreateningVictim reports false and changes nothing.
      bool threatening = currentStateType == EStateType.CharacterCondition_ThreateningVictim;
      if (!threatening && currentStateType == EStateType.CharacterCondition_Normal)
      {
        threatening = true;
        CharacterCondition stateMachine = _enemyCharacter.EnemyCharacterStateMachines.CharacterCondition;
        // The victim is written into the state's payload before the external change, so the
        // threatening state starts with its target already set.
        stateMachine.GetPayload<TargetConditionState.Payload>(EStateType.CharacterCondition_ThreateningVictim).Target = _victimId;
        // The ThreatVictim buff is added only on the transition from Normal, never when
        // threatening was already active.
        _enemyCharacter.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.ThreatVictim, 1f));
        stateMachine.ExternalChange(EStateType.CharacterCondition_ThreateningVictim, null);
      }
      return threatening;
    }

    public static void SetAlarmed(this EnemyCharacter _enemy, CharacterAwareness.AlarmedState.AlarmedPayload _otherPayload)
    {
      EnemyCharacterStateMachines npcStateMachines = _enemy.EnemyCharacterStateMachines;
      CharacterAwareness characterAwareness = npcStateMachines.CharacterAwareness;
      // Returning early keeps an active alarm's payload from being overwritten with the other
      // character's last known values.
      if (characterAwareness.CurrentStateType == EStateType.CharacterAwareness_Alarmed)
        return;
      // The alarmed payload is filled from the other payload first, then the forced change is
      // scheduled.
      characterAwareness.GetPayload<CharacterAwareness.AlarmedState.AlarmedPayload>(EStateType.CharacterAwareness_Alarmed).CopyLastKnownValues(_otherPayload);
      characterAwareness.ScheduleStateChangeForced(EStateType.CharacterAwareness_Alarmed);
    }

    public static bool GetIsFrightened(this EnemyCharacter _entity)
    {
      return _entity.Buffs.HasBuffs(EBuffType.Frightened);
    }

    public static bool GetIsSilenced(this EnemyCharacter _entity)
    {
      return _entity.EnemyNpcStats.Get_bool(EStatType.Enemy_Silenced);
    }

    public static float GetAttackDelayFactor(this EnemyCharacter _entity)
    {
      return _entity.EnemyNpcStats.Get_float(EStatType.Enemy_AttackDelayFactor);
    }

    public static bool GetIsChasing(this EnemyCharacter _entity)
    {
      if (!CharacterHelper.GetIsDead(_entity))
        return _entity.EnemyCharacterStateMachines.EnemyMain.CurrentStateType == EStateType.EnemyMain_Chasing;
      return false;
    }

    public static EWeaponState GetRangedWeaponState(this Character _entity)
    {
      // Invalid is the fallback passed to DoIfIs for characters whose state machines do not carry
      // a ranged draw-weapon machine.
      return _entity.StateMachines.DoIfIs<ICharacterDrawRangedWeaponCarrier, EWeaponState>(OnGetRangedWeaponState, EWeaponState.Invalid);
    }

    public static bool GetIsRangedUnsheathedOrInAnim(this Character _character, EWeaponType _type = EWeaponType.Invalid)
    {
      ICharacterDrawRangedWeaponCarrier drawWeaponStateCarrier = _character.StateMachines as ICharacterDrawRangedWeaponCarrier;
      if (drawWeaponStateCarrier == null)
        return false;
      CharacterDrawWeaponBase drawWeaponStateMachine = drawWeaponStateCarrier.CharacterDrawRangedWeapon;
      bool unsheathedOrInAnim;
      // A _type of Invalid matches any weapon type; otherwise the draw machine's weapon type must
      // equal it.
      if (drawWeaponStateMachine != null && (_type == EWeaponType.Invalid || _type == drawWeaponStateMachine.WeaponType))
        unsheathedOrInAnim = drawWeaponStateMachine.CurrentStateType == EStateType.CharacterDrawWeapon_Unsheathed || drawWeaponStateMachine.CurrentStateType == EStateType.Generic_WaitingForAnim;
      else
        unsheathedOrInAnim = false;
      return unsheathedOrInAnim;
    }

    public static bool GetIsInDisguise(this EnemyCharacter _entity)
    {
      return _entity.EnemyNpcStats.Get_bool(EStatType.Enemy_IsDisguised);
    }

    public static void SetDisguised(this EnemyCharacter _entity, bool _disguised)
    {
      // The stat is always stored; visuals are refreshed only for an attached entity, and a later
      // RefreshDisguise call can apply them.
      _entity.EnemyNpcStats.Set_bool(EStatType.Enemy_IsDisguised, _disguised);
      if (!_entity.IsAttached)
        return;
      _entity.RefreshDisguise(true);
    }

    public static void RefreshDisguise(this EnemyCharacter _entity, bool _playTransition = true)
    {
      GameObject gameObject = _entity.GameObject;
      if (gameObject == null)
        return;
      bool disguised = _entity.EnemyNpcStats.Get_bool(EStatType.Enemy_IsDisguised);
      AlternativeCharacterMesh characterMesh = gameObject.GetComponent<AlternativeCharacterMesh>();
      bool usesAlternativeMesh = characterMesh != null && characterMesh.UseAlternativeMesh;
      // Nothing changes when the stored flag already matches the mesh state, so repeated calls are
      // cheap.
      if (disguised != usesAlternativeMesh)
      {
        // The alternative mesh component is created on demand, only when disguising; when
        // undisguising with no component, both flags are false and this block is never reached.
        if (characterMesh == null && disguised)
        {
          characterMesh = gameObject.AddComponent<AlternativeCharacterMesh>();
          characterMesh.HumanoidGameID = Singleton<GlobalGameIDs>.Instance.m_maleCrowd;
          characterMesh.m_Appearance = _entity.CharacterAppearance;
        }
        characterMesh.PlayTransition = _playTransition;
        characterMesh.UseAlternativeMesh = disguised;
        WeaponHandler weaponHandler = gameObject.GetComponent<WeaponHandler>();
        // The weapon is hidden while disguised and shown again when the disguise ends.
        if (weaponHandler != null)
          weaponHandler.ShowWeapon(!disguised);
        GameObject selectionCollider = gameObject.FindChildByName("SelectionCollider");
        if (selectionCollider != null)
        {
          CapsuleCollider collider = selectionCollider.GetComponent<CapsuleCollider>();
          // The selection capsule is disabled while disguised and re-enabled afterwards.
          if (collider != null)
            collider.enabled = !disguised;
        }
      }
    }

    public static bool CanBeSeduced(this EnemyCharacter _enemyCharacter)
    {
      // Seduction needs an enemy that is alive, attached, out of combat, conscious and not in
      // parcour.
      if (!CharacterHelper.GetIsDead(_enemyCharacter) && _enemyCharacter.IsAttached && (!CharacterHelper.GetIsInCombat(_enemyCharacter) && !CharacterHelper.GetIsUnconscious(_enemyCharacter)))
        return !CharacterHelper.GetIsInParcour(_enemyCharacter);
      return false;
    }

    public static void SetConfusedByPlayerFleeing(this EnemyCharacter _enemy)
    {
      // An enemy that is already confused is left unchanged.
      if (_enemy.Buffs.HasBuffs(EBuffType.Confused))
        return;
      int duration = 0;
      int extensionValue = 0;
      if (LogicMain.PlayerEntity.EntityStats.Get_bool(EStatType.Player_WasJustRevived))
      {
        // After a revive, the extension equals the turns left on the player's revive buff.
        duration = LogicMain.PlayerEntity.Buffs.GetLatestBuffDurationEnd(EStatType.Player_WasJustRevived) - LogicMain.CurrentTurn;
        if (duration > 0)
          extensionValue = duration;
      }
      else if (PlayerHelper.GetIsActive("Flee_From_Combat".ToEnum<SkillTypes>()))
      {
        // Fleeing gives duration as the turns left on the skill; the extension then comes from the
        // enemy's alert time plus the player's stealth modifier scaled by the duration.
        duration = PlayerHelper.GetActivityEnd("Flee_From_Combat".ToEnum<SkillTypes>()) - LogicMain.CurrentTurn;
        if (duration > 0)
        {
          float stealthModifier = LogicMain.PlayerEntity.PlayerStats.Get_float(EStatType.Player_StealthModifier);
          float alertTime = _enemy.EnemyNpcStats.Get_float(EStatType.CharacterDetection_MomentOfChaosTime);
          float durationByAlertTime = alertTime / 0.1f;
          float durationByModifier = stealthModifier * duration * ConfusedDurationFactor;
          // Example: duration 50, stealth modifier 2, alert time 0.5 give 0.5/0.1 = 5 plus
          // 2*50*0.01 = 1, so extensionValue is 6.
          extensionValue = (int) (durationByAlertTime + durationByModifier);
        }
      }
      if (extensionValue <= 0)
        return;
      // The first Confused buff is built from extensionValue with 1; in the example this buff gets
      // 6.
      _enemy.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.Confused, extensionValue, 1f));
      if (duration <= extensionValue)
        return;
      // A second Confused buff, built from the full duration with 0, is added only when the
      // duration is longer; in the example this buff gets 50 because 50 > 6.
      _enemy.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.Confused, duration, 0.0f));
    }

    private static EWeaponState OnGetRangedWeaponState(ICharacterDrawRangedWeaponCarrier s)
    {
      if (s.CharacterDrawRangedWeapon == null)
        return EWeaponState.Invalid;
      return s.CharacterDrawRangedWeapon.ChosenWeaponState;
    }

    public static void FindEnemiesInRange(Vector3 _center, float _range, Predicate<EnemyCharacter> _predicate, SharedBaseLib.Core.BBList<EnemyCharacter> _result)
    {
      // The caller's list is cleared first, so it holds only this query's results.
      _result.ClearIfNotEmpty<EnemyCharacter>();
      IEnumerable<EnemyCharacter> enemies = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(_center, _range, _predicate);
      ((List<EnemyCharacter>) _result).AddRange(enemies);
    }

    public static bool TryPickpocket(this EnemyCharacter _enemy, AssassinCharacter _assassin, Assets.Scripts.Mission.Utilities.Enum<SkillTypes> _skill, IBuffedStatsCollectionHandle _stats, StatTypes.EStatType _chanceHirelingLevelFactor = StatTypes.EStatType.Invalid, StatTypes.EStatType _factorHirelingLevelFactor = StatTypes.EStatType.Invalid)
    {
      // An enemy can be pickpocketed only once; a successful attempt sets the flag through the
      // WasPickpocketed buff.
      if (_enemy.EnemyNpcStats.Get_bool(EStatType.Character_Conflict_WasPickpocketed))
        return false;
      float pickpocketChance = _stats.Get_float(EStatType.Rule_PickpocketingChance);
      // When a hireling-level stat is given, the chance is scaled by the assassin's hireling level
      // before the dice roll.
      if (_chanceHirelingLevelFactor != StatTypes.EStatType.Invalid)
        pickpocketChance = (float) Assets.Scripts.Mission.Logic.RuleSystem.RulesHelper.LinearHirelingLevelValueProcessor_float(_assassin, _stats, (object) pickpocketChance, _chanceHirelingLevelFactor);
      if (!Assets.Scripts.Mission.Logic.Combat.CombatHelper.DiceRoll(pickpocketChance))
        return false;
      int maxCoins = _enemy.EnemyNpcStats.Get_int(EStatType.Enemy_PickpocketingCoins);
      if (maxCoins <= 0)
        return false;
      // The factor is converted to fixed point, so the hireling-level scaling and the coin
      // multiplication use fixed-point math.
      int factor = Assets.Scripts.Network.Missions.Helpers.MissionMathHelper.FloatToFixed(_stats.Get_float(EStatType.Rule_PickpocketingFactor));
      if (_factorHirelingLevelFactor != StatTypes.EStatType.Invalid)
        factor = (int) Assets.Scripts.Mission.Logic.RuleSystem.RulesHelper.LinearHirelingLevelValueProcessor_fixed(_assassin, _stats, (object) factor, _factorHirelingLevelFactor);
      // The enemy's int coin count times the fixed-point factor gives a fixed-point value, which
      // is rounded back to whole coins.
      int coins = Assets.Scripts.Network.Missions.Helpers.MissionMathHelper.FixedToIntRounded(maxCoins * factor);
      // A successful pickpocket always awards at least one coin, even if rounding gives zero.
      int outputCoins = Mathf.Max(coins, 1);
      LogicMain.LogicInterface.Combat_SoftCurrency(_enemy, outputCoins);
      LogicMain.MissionResult.IncreaseSkillUsageOnNpcTargetCounter(_skill, _enemy.NpcDefinition.Definition.Type);
      _enemy.Buffs.AddBuff(new BooleanOrBuff(EBuffType.WasPickpocketed, true));
      return true;
    }
  }
}
