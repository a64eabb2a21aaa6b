/*
 * Grants the player stacking buffs for a skill duration while the player's fast-fingers strike
 * count is positive. The category trigger on AssassinCharacter and the predicate trigger only act
 * as activity conditions. Six identical additive buffs of value 1 are registered, each gated by
 * its index being below the rule's Rule_FastFingersStrikeCount, so a strike count of 3 lets
 * indices 0, 1 and 2 pass and gives three stacks, and counts above 6 still give six. A
 * multiplicative critical-multiplier buff follows, then an explicit stats update and combat
 * initialisation.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
  using Effects;
  using Entities;
  using Stats;
  using static Stats.StatTypes;
  using static Definitions.RuleData;
  using Components;
  using Engine;
  using UI.LogicInterface;
  using System.Collections.Generic;
  using Triggers;

  public class FastFingersRule : SkillRuleBase<PlayerCharacter>
  {
    private const int MaxStrikeCount = 6;

    public FastFingersRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
      : base(_ruleDefinition, _parameters)
    {
      AddMandatoryTrigger(new LivingEnemySkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this,
        SkillFrequency,
        SkillCategories,
        ETargetSource.Payload));

      AddMandatoryTrigger(new CategorySkillTrigger<AssassinCharacter>(this, SkillFrequency,
        ETriggerCategoryFlags.Roaming | ETriggerCategoryFlags.InCombat | ETriggerCategoryFlags.BeingChased | ETriggerCategoryFlags.Parcour |
        ETriggerCategoryFlags.NonInteractive | ETriggerCategoryFlags.NoSkillFired | ETriggerCategoryFlags.NoBirth)
      { TriggerCondition = false, ActivityCondition = true });

      AddMandatoryTrigger(new TargetPredicateSkillTrigger<PlayerCharacter, ISkillPayload>(this,
        SkillFrequency, SkillCategories,
        ETargetSource.RuleOwner,
        ActivityPredicate)
      { TriggerCondition = false, ActivityCondition = true });

      AddTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner));
      AddTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

      var fastFingersBuffGenerator = new AdditiveNumberBuffGenerator_int(EBuffType.FastFingers, StatValueCollection, 
                                       EStatType.Rule_SkillDuration, EStatType.Invalid,EStatType.Invalid, true) { Value = 1};

      // One buff effect per possible strike; the predicate decides how many apply.
      for (int strike = 0; strike < MaxStrikeCount; strike++)
      {
        // Copies the loop index so each lambda keeps its own value; capturing strike directly
        // would make every predicate see the final value 6.
        int strikeCount = strike;
        AddEffect(new BuffSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, fastFingersBuffGenerator)
        {
          Predicate = (_effect, _rulesCarrier) =>
          {
            return StrikeCountPredicate(_rulesCarrier, this, strikeCount);
          }
        });
      }

      AddEffect(new BuffSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner,
        new MultiplicativeNumberBuffGenerator_float(EStatType.Character_Conflict_ActualCriticalMultiplier, 
                                                    StatValueCollection, 
                                                    EStatType.Rule_SkillDuration, EStatType.Invalid,
                                                    EStatType.Rule_CriticalMultiplierFactor, 
                                                    true)){IsAbortable = true});

      AddEffect(new ExplicitStatsUpdateSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner));

      AddEffect(new CombatInitSkillEffect(this));
    }

    private static bool ActivityPredicate(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _entityId)
    {
      // Reads the strike count from the player's own stats, not from the rule's stat handle.
      int hitTokens = _entityId.GetEntity<PlayerCharacter>().PlayerStats.Get_int(EStatType.Character_Conflict_FastFingersStrikeCount);
      return hitTokens > 0;
    }

    private bool StrikeCountPredicate(IRulesCarrier _rulesCarrier, IRule _rule, int _strike)
    {
      ISuperBuffsStatsCarrier superBuffsStatsCarrier = Engine.Helpers.Cast<ISuperBuffsStatsCarrier>(_rulesCarrier);
      // The rule's strike count is evaluated against the carrier's super-buff stats.
      int strikeCount = _rule.StatValueCollection.Get_int(EStatType.Rule_FastFingersStrikeCount, superBuffsStatsCarrier);
      return _strike < strikeCount;
    }
  }
}
