/*
 * Runs a thrown-knife skill that can hit several enemies at once. The owner-state and living-enemy
 * triggers are mandatory, and the combat idle and active triggers are added alongside them.
 * OnThrow runs first: it resets the shared kill-token counter and starts the fan-of-knives
 * animation. When the animation raises its ProjectileStart event, knives are spawned toward the
 * targets chosen by CollectTargetCharacters, and OnKnifeStart may force the player profile to
 * High. Each knife that reaches an enemy applies a stun buff, damage through OnKnifeHit, a
 * last-known-position update and an alarm state switch. m_killTokenIncrease carries kill-token
 * progress across every hit of one throw.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
  using static Definitions.ProjectileData;

  using static Definitions.RuleData;

  using Effects;
  using Triggers;

  using Entities;

  using Logic.Combat;

  using Stats;

  using static Stats.StatTypes;

  using StateMachines;

  using System;
  using System.Collections.Generic;

  using Core = SharedBaseLib.Core;

  using Animation;
  using Animation.Tasks;

  using Components;



  using UI.LogicInterface;

  public class FanOfKnivesRule : ApproachSkillRuleBase
  {
    /// <summary>
    /// Accumulates kill-token progress over all knives of one throw; reset to zero in OnThrow and
    /// passed by ref to the combat helper on each hit.
    /// </summary>
    private int m_killTokenIncrease;

    public FanOfKnivesRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
    {
      // The owner's main state must be one of the listed values, passed as they stand.
      AddMandatoryTrigger(new CharacterMainStateTrigger<PlayerCharacter, ISkillPayload>(
        this,
        SkillFrequency,
        SkillCategories,
        ETargetSource.RuleOwner,
        new[]
        {
          53,
          52,
          65,
          54
        }));

      // The payload target must be a living enemy; this trigger only sets the activity condition.
      AddMandatoryTrigger(new LivingEnemySkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(
        this,
        SkillFrequency,
        SkillCategories,
        ETargetSource.Payload)
      { ActivityCondition = true });

      AddTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner));

      AddTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

    {
      // Effects run on each enemy a knife reaches, in list order: stun, damage, position update,
      // alarm.
      var payloadBasedActionEffects = new Core.BBList<IEffect>();

      payloadBasedActionEffects.Add(new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(
        this,
        ETargetSource.Payload,
        BuffHelpers.MakeStunningBuffGenerator(StatValueCollection))
      { IsAbortable = false });

      payloadBasedActionEffects.Add(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnKnifeHit));

      payloadBasedActionEffects.Add(new AwarenessUpdateLastKnownPosition<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

      // actually enemies should react on the weapon and since the knife will create an alarm of it's own 
      // plus we don't have an alarm type which handles the correct reactions on knives 
      // they missed their target so they stop and try to find the player -> go alarmed
      // alas special behavior needed (at least for now)
      payloadBasedActionEffects.Add(new SwitchStateMachineSkillEffect<PlayerCharacter, IEntityIdSkillPayload, IPayload>(this,
        ETargetSource.Payload,
        EStateMachineType.CharacterAwareness,
        EStateType.CharacterAwareness_Alarmed,
        true, null)
      { Predicate = RulesHelper.CategoryMatchingLivingTargetPredicate });

      // Wraps the hit effects so they only run on living targets whose category matches.
      SkillEffectsWrapper enemyHitEffects = new SkillEffectsWrapper(payloadBasedActionEffects, RulesHelper.CategoryMatchingLivingTargetPredicate);

      var actionEffects = new Core.BBList<IEffect>();

      // Spawns one knife projectile per collected target and attaches the hit effects to it.
      actionEffects.Add(new SpawnProjectilesSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload,
        EProjectileType.FanOfKnivesKnive, enemyHitEffects, CollectTargetCharacters));

      // Runs only in the Roaming or HidingInStalkingZone categories.
      actionEffects.Add(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner, OnKnifeStart)
      {
        Categories = ETriggerCategoryFlags.Roaming | ETriggerCategoryFlags.HidingInStalkingZone
      });

      // Added before the animator wrapper, so the counter is reset and the animation started
      // before any knife exists.
      AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload, OnThrow));
      // Holds the spawn effects until the animator raises ProjectileStart, so knives leave on that
      // frame of the throw.
      AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, EntityIdSkillPayload>(
        this,
        ETargetSource.RuleOwner,
        actionEffects,
        true,
        AnimatorEventType.ProjectileStart));
    }
    }

    /// <summary>
    /// Raises the player profile to High, forcing the change only when it is not already High;
    /// returns null because nothing lasting is created.
    /// </summary>
    private static IEffectInstance OnKnifeStart(
      IEffect _effect,
      PlayerCharacter _entity,
      IBuffedStatsCollectionHandle _stats,
      EntityId _targetentityid,
      IEntityIdSkillPayload _payload)
    {
      PlayerProfile charProfileSM = _entity.PlayerCharacterStateMachines.PlayerProfile;

      if (charProfileSM.CurrentStateType != EStateType.PlayerProfile_High)
      {
        charProfileSM.ChangeStateForced(EStateType.PlayerProfile_High);
      }

      return null;
    }

    private IEffectInstance OnKnifeHit(IEffect _effect, PlayerCharacter _playerCharacter, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId,
      IEntityIdSkillPayload _entityIdSkillPayload)
    {
      EnemyCharacter targetCharacter = _targetEntityId.GetEntity<EnemyCharacter>();

      // Skips targets already dead, so they take no further damage or kill tokens.
      if (targetCharacter.GetHasZeroHealth())
      {
        return null;
      }

      CombatHelper.ApplySkillDamage(_playerCharacter, _playerCharacter, targetCharacter, _stats, EApplyDamageFlags.SkillNormal );

      // Health is read again after damage to learn whether this knife made the kill.
      bool hasZeroHealth = targetCharacter.GetHasZeroHealth();
      CombatHelper.IncreaseKillTokenCountMultiEnemy(hasZeroHealth, ref m_killTokenIncrease);

      // Blinding applies only to survivors, and only when the blind-duration stat is positive.
      if (!hasZeroHealth)
      {
        int blindDuration = _stats.Get_int(EStatType.Rule_BlindedDuration);
        if(blindDuration > 0)
        {
          int stunDuration = _stats.Get_int(EStatType.Rule_StunDuration);
          EffectsHelper.CharacterBlinded(targetCharacter, blindDuration, stunDuration);
        }
      }

      targetCharacter.EnemyCharacterStateMachines.CharacterCondition.ExternalChangeNoTask();

      // Starts the get-hit animation only when the enemy is attached.
      if (targetCharacter.IsAttached)
      {
        targetCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskGetHit(_playerCharacter, AttackMeleeType.Invalid);
      }

      EffectsHelper.AudioOnKnifeHit(_targetEntityId);

      return null;
    }

    private IEffectInstance OnThrow(IEffect _effect, PlayerCharacter _playerCharacter, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _entityIdSkillPayload)
    {
      m_killTokenIncrease = 0;
      _playerCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskFanOfKnives(_entityIdSkillPayload.Id);
      return null;
    }

    private Core.BBList<EnemyCharacter> CollectTargetCharacters(PlayerCharacter _entity, EntityId _targetId)
    {
      // The stat handle is disposed once the targets are collected.
      using (IBuffedStatsCollectionHandle stats = StatValueCollection.Apply(_entity))
      {
        return EffectsHelper.CollectBestTargetCharacters(_entity, _targetId, stats);
      }
    }

  }
}
