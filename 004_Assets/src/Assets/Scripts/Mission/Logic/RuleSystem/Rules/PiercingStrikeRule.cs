using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// Rule bound to PlayerCharacter. The base casts every entity it receives to PlayerCharacter,
    /// so passing any other carrier throws InvalidCastException.
    /// </summary>
    public class PiercingStrikeRule : SkillRuleBase<PlayerCharacter>
    {
        #region Construction

        /// <summary>
        /// The base walks triggers in registration order and, when no result list is requested,
        /// stops at the first failing one. The three mandatory triggers are registered first, so
        /// they are checked first.
        /// </summary>
        public PiercingStrikeRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Fire skill for the killer if he is a player character.
            AddMandatoryTrigger(new LivingEnemySkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.Payload));

            // Fire skill for the assassin skill owner.
            AddMandatoryTrigger(new CategorySkillTrigger<AssassinCharacter>(this, SkillFrequency, ETriggerCategoryFlags.Roaming | ETriggerCategoryFlags.InCombat | ETriggerCategoryFlags.BeingChased | ETriggerCategoryFlags.Parcour | ETriggerCategoryFlags.NonInteractive | ETriggerCategoryFlags.NoSkillFired | ETriggerCategoryFlags.NoBirth) { TriggerCondition = false, ActivityCondition = true });

            // Fire skill for the player character if he has at least one piercing strike in his stats.
            AddMandatoryTrigger(new TargetPredicateSkillTrigger<PlayerCharacter, ISkillPayload>(this, SkillFrequency, SkillCategories, ETargetSource.RuleOwner, ActivityPredicate) { TriggerCondition = false, ActivityCondition = true });
            // Registered through AddTrigger, so these two triggers count as mandatory only if they
            // report IsMandatory themselves.
            AddTrigger(new CombatIdleDelayedSkillTrigger<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, false));

            AddTrigger(new CombatActiveSkillTrigger<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.Payload));

            // Create the buff that will grant the bonuses.
            int piercingStrikeCount = Definition.Get_int(EStatType.Rule_PiercingStrikeCount);
            // One generator instance is shared by every buff effect added below, and each effect
            // uses Value 1. With a count of 3 the rule registers three identical buff effects, so
            // one application pushes the buff three times. A count of 0 or less registers none,
            // which leaves only the fearsome, stats update and combat init effects.
            AdditiveNumberBuffGenerator<int> piercingStrikeBuff = new AdditiveNumberBuffGenerator<int>(EBuffType.PiercingStrike, StatValueCollection, EStatType.Rule_SkillDuration, EStatType.Invalid,  EStatType.Invalid, true)
                                                                    {
                                                                        Value = 1
                                                                    };

            // Add one buff effect per piercing strike count.
            for (int i = 0; i < piercingStrikeCount; ++i)
            {
                // Add the effect to apply the piercing strike buff to the player character.
                AddEffect(new BuffSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, piercingStrikeBuff));
            }

			// Add the effect to provide an AoE Fearsome effect to the assassin.
            AddEffect(new FearsomeSkillEffect<AssassinCharacter, ISkillPayload>(this, ETargetSource.RuleOwner));

			// Mark the player stats as dirty to make sure they are updated.
            AddEffect(new ExplicitStatsUpdateSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner));

            // Init the combat indicators for the player character.
            AddEffect(new CombatInitSkillEffect(this));
		}

        #endregion

        /// <summary>
        /// A zero or negative piercing strike count in the player stats blocks activity.
        /// </summary>
        private bool ActivityPredicate(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _entityId)
        {
            return _entityId.GetEntity<PlayerCharacter>().PlayerStats.Get_int(EStatType.Character_Conflict_PiercingStrikeCount) > 0;
        }
    }
}
