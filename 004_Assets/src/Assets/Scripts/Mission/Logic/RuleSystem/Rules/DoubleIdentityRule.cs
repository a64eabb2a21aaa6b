/*
 * When the rule's action fires, a listener is attached to the owning player's stats. When
 * Character_Conspicuous_Notoriety drops from at least 1 to below 1, the listener looks up the
 * target entity as a player. If DoubleIdentity is not already flagged, it lowers that player's
 * notoriety further by the Double_Identity_01 skill's Rule_NotorietyDecrease. It then adds a
 * finite DoubleIdentity buff lasting the skill's cooldown duration. State passes between the
 * pieces only through the captured target id and the player's stats and buffs.
 */
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class DoubleIdentityRule : PassiveStatModifierRuleBase<PlayerCharacter>
    {
        public DoubleIdentityRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // The action effect targets the rule owner and hands control to OnAction.
            AddEffect(new ActionEffect<PlayerCharacter>(this, ETargetSource.RuleOwner, OnAction));
        }

        /// <summary>
        /// Static so the skill name is parsed once and shared by every listener.
        /// </summary>
        private static readonly Enum<SkillTypes> SkillType = "Double_Identity_01".ToEnum<SkillTypes>();

        /// <summary>
        /// OnAction only registers a stat listener and returns null, so no effect instance is
        /// produced. Each call adds another listener.
        /// </summary>
        private static IEffectInstance OnAction(PlayerCharacter _player, IBuffedStatsCollectionHandle _stats, ActionEffect<PlayerCharacter> _effect, EntityId _targetId)
        {
            // The lambda captures the target id rather than a player reference, so the entity is
            // resolved again on every stat change.
            _player.PlayerStats.AddListener((novel, previous) => OnStatChanged(novel, previous, _targetId));
            return null;
        }

        private static void OnStatChanged(IReadonlyStatValue _statValue, IStatValueWrapper _previousValue, EntityId _entityId)
        {
            // Every stat change reaches this listener, so anything other than notoriety is
            // ignored.
            if (_statValue.StatType != EStatType.Character_Conspicuous_Notoriety)
            {
                return;
            }

            float previousValue = _previousValue.Float;
            // Only a drop that starts at 1 or higher counts. For example, a change from 0.8 to 0.5
            // is ignored.
            if (previousValue < 1)
            {
                return;
            }

            float novelValue = _statValue.Value_float;
            // The new value must be below 1. A change from 1.2 to 1.0 does not trigger.
            if (novelValue >= 1)
            {
                return;
            }

            // If the target id no longer resolves to a player, nothing happens.
            var player = _entityId.TryGetEntity<PlayerCharacter>();
            if (player == null)
            {
                return;
            }
            // When this flag is set, the reduction and buff are not applied again.
            if (player.PlayerStats.Get_bool(EStatType.Player_DoubleIdentityActive))
            {
                return;
            }

            // The handle is disposed at the end of the using block, after the cooldown duration
            // has also been read from it.
            using (var stats = player.Skills.GetBuffedStatsCollectionHandle(SkillType))
            {
                // The multiplier is 1 minus the decrease, clamped to [0,1]. A decrease of 0.3
                // gives 0.7, and a decrease of 1.5 gives 0.
                float notorietyDecrease = Mathf.Clamp01(1 - stats.Get_float(EStatType.Rule_NotorietyDecrease));
                // With notoriety 0.9 and multiplier 0.7, the new value is 0.63.
                float newNotoriety = Mathf.Clamp01(novelValue * notorietyDecrease);
                // With a multiplier of 1, which happens when the decrease is 0 or negative, the
                // new value equals the old value, so nothing is forced and no buff is added.
                if (newNotoriety >= novelValue)
                {
                    return;
                }

                player.PlayerCharacterStateMachines.PlayerAlertLevel.ForceNotoriety(newNotoriety);
                int duration = stats.Get_int(EStatType.Rule_SkillCooldownDuration);
                // The buff length is the skill's Rule_SkillCooldownDuration. The remaining
                // arguments are passed as literals.
                player.Buffs.AddBuff(new BooleanOrBuff(EBuffType.DoubleIdentity, EBuffDurationType.Finite, duration, 0, true));
            }
        }
    }
}
