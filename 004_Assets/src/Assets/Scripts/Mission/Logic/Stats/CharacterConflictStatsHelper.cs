/*
 * Keeps a character's combat stats in three stat ranges, immutable, mutable and computed, which
 * the constructor passes to the shared stats helper base. InitializeMutable starts current health
 * at base health and clears the about-to-die flag. UpdateComputedTurn clears bleeding damage and
 * the pickpocket flag each turn. UpdateComputedExplicit reads the current source, target and
 * damage flags out of the same collection and resets actual max health to base health. It then
 * runs the derived step before the primary step, so the derived values come from the Actual stats
 * and piercing counters as they stood before the primary step rewrites them.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.UI.LogicInterface;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;
    using Assets.Scripts.Mission.Logic.Combat;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.Logic;
    using SBL = SharedBaseLib;
    using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

    public class CharacterConflictStatsHelper : GenericStatsHelper.StatsHelper<CharacterConflictStatsHelper>
    {
        public CharacterConflictStatsHelper()
            : base(new StatTypes.StatsRange(EStat.__Start_Immutable_CharacterConflict, EStat.__End_Immutable_CharacterConflict)
                  , new StatTypes.StatsRange(EStat.__Start_Mutable_CharacterConflict, EStat.__End_Mutable_CharacterConflict)
                  , new StatTypes.StatsRange(EStat.__Start_Computed_CharacterConflict, EStat.__End_Computed_CharacterConflict))
        {
        }

        public override void InitializeMutable(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier)
        {
            base.InitializeMutable(_stats, _instanceCarrier);
            // Copy writes BaseHealth's value into Health, so a fresh character starts at full
            // health; later health changes act on Health and leave BaseHealth alone.
            _stats.Copy(EStat.Character_Conflict_BaseHealth, EStat.Character_Conflict_Health);
            _stats.Set_bool(EStat.Character_Conflict_AboutToDie, false);
        }

        public override void UpdateComputedTurn(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , int _deltaTurns)
        {
            // Bleeding damage and the pickpocket flag last only one turn; each turn update sets
            // them back to zero or false before anything adds to them again.
            _stats.Set_float(EStat.Character_Conflict_BleedingDamage, 0);
            _stats.Set_float(EStat.Character_Conflict_BleedingDamageRelative, 0);
            _stats.Set_bool(EStat.Character_Conflict_WasPickpocketed, false);
        }

        public override void UpdateComputedExplicit(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier)
        {
            // Source and target come from entity ids stored in the stats themselves, so whoever
            // triggers an explicit update has to write CurrentSourceCharacter,
            // CurrentTargetCharacter and CurrentDamageFlags into the collection first.
            var source = _stats.Get_EntityId(EStat.Character_Conflict_CurrentSourceCharacter).TryGetEntity<Character>();
            var target = _stats.Get_EntityId(EStat.Character_Conflict_CurrentTargetCharacter).TryGetEntity<Character>();
            var flags = (EApplyDamageFlags)_stats.Get_int(EStat.Character_Conflict_CurrentDamageFlags);

            _stats.Copy(EStat.Character_Conflict_BaseHealth, EStat.Character_Conflict_ActualMaxHealth);

            // The order matters: the derived step reads ActualEvasion, ActualPrecision,
            // ActualArmourRating, PiercingStrikeCount and PiercingSurpriseArmourFactor, and the
            // primary step then overwrites them. If the two calls were swapped, the piercing count
            // would already be 0 and the surprise factor 0 when the derived step read them.
            UpdateComputedExplicitDerived(_stats, _instanceCarrier, source, target, flags);
            UpdateComputedExplicitPrimary(_stats, _instanceCarrier, source, target, flags);
        }

        private static void UpdateComputedExplicitDerived(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , Character _source
                , Character _target
                , EApplyDamageFlags _flags)
        {
            // The surprise factor stays 0 unless the ApplySkills flag is set, a target exists and
            // at least one piercing strike was counted. With 0 the piercing factor below is
            // Clamp01(1 - 0) = 1; with 0.3 it becomes 0.7.
            float pierceingSuprise = 0f;
            if (CombatHelper.IsSet(_flags, EApplyDamageFlags.ApplySkills) && _target != null)
            {
                if (_stats.Get_int(EStat.Character_Conflict_PiercingStrikeCount) > 0)
                {
                    pierceingSuprise = _stats.Get_float(EStat.Character_Conflict_PiercingSurpriseArmourFactor);
                }
            }

            // An override value of 0 or more replaces the formula in DerivedStatsHelper; a
            // negative value leaves the formula in charge.
            float armourDamageReductionOverride = _stats.Get_float(EStat.Character_Conflict_ArmourDamageReductionOverride);
            float dodgeChanceOverride = _stats.Get_float(EStat.Character_Conflict_DodgeChanceOverride);
            float criticalChanceOverride = _stats.Get_float(EStat.Character_Conflict_CriticalChanceOverride);
            float armourPiercingFlatOverride = _stats.Get_float(EStat.Character_Conflict_ArmourPiercingFlatOverride);
            float feintOverride = _stats.Get_float(EStat.Character_Conflict_FeintOverride);

            float actualEvasion = _stats.Get_float(EStat.Character_Conflict_ActualEvasion);
            float actualPrecision = _stats.Get_float(EStat.Character_Conflict_ActualPrecision);
            float actualArmour = _stats.Get_float(EStat.Character_Conflict_ActualArmourRating);

            // players can't miss attacks
            _stats.Set_float(EStat.Character_Conflict_AttackChance, 1f);

            // define attack result windows
            _stats.Set_float(EStat.Character_Conflict_DodgeChance, 1f - DerivedStatsHelper.DodgeChance(actualEvasion, dodgeChanceOverride));
            // Both chances are stored as 1 minus the chance. Evasion 250 gives a dodge chance of
            // 250 * 0.06 * 0.01 = 0.15, stored as 0.85.
            _stats.Set_float(EStat.Character_Conflict_CriticalChance, 1f - DerivedStatsHelper.CriticalChance(actualPrecision, criticalChanceOverride));
            _stats.Set_float(EStat.Character_Conflict_CriticalDamageBonus, 0f);
            _stats.Set_float(EStat.Character_Conflict_GunpowderDamageBonusFactor, 1f);

            // define armour multiplier
            _stats.Set_float(EStat.Character_Conflict_ArmourDamageReduction, DerivedStatsHelper.ArmourDamageReduction(actualArmour, armourDamageReductionOverride));
            // Flat armour piercing grows with precision along the same banded curve as critical
            // chance, but with larger factors and without the 0.01 scaling.
            _stats.Set_float(EStat.Character_Conflict_ArmourPiercingFlat, DerivedStatsHelper.ArmourPiercingFlat(actualPrecision, armourPiercingFlatOverride));
            _stats.Set_float(EStat.Character_Conflict_ArmourPiercingFactor, DerivedStatsHelper.ArmourPiercingFactor(pierceingSuprise));

            // define evaded damage
            _stats.Set_float(EStat.Character_Conflict_Feint, DerivedStatsHelper.Feint(actualEvasion, feintOverride));

            // define bonus
            _stats.Set_float(EStat.Character_Conflict_ActualDamageMultiplier, 1f);
        }

        private static void UpdateComputedExplicitPrimary(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , Character _source
                , Character _target
                , EApplyDamageFlags _flags)
        {
            // The primary step rebuilds every Actual stat from its Base stat, so anything applied
            // to an Actual value since the last explicit update is discarded here.
            _stats.Copy(EStat.Character_Conflict_BaseWeaponDamage, EStat.Character_Conflict_ActualWeaponDamage);
            _stats.Copy(EStat.Character_Conflict_BaseStrength, EStat.Character_Conflict_ActualStrength);
            _stats.Copy(EStat.Character_Conflict_BaseEvasion, EStat.Character_Conflict_ActualEvasion);
            _stats.Copy(EStat.Character_Conflict_BaseArmourRating, EStat.Character_Conflict_ActualArmourRating);
            _stats.Copy(EStat.Character_Conflict_BaseCriticalMultiplier, EStat.Character_Conflict_ActualCriticalMultiplier);
            _stats.Copy(EStat.Character_Conflict_BaseCourage, EStat.Character_Conflict_ActualCourage);
            _stats.Copy(EStat.Character_Conflict_BaseRangedWeaponDamage, EStat.Character_Conflict_ActualRangedlWeaponDamage);
            _stats.Copy(EStat.Character_Conflict_BaseWeaponDeflect, EStat.Character_Conflict_ActualWeaponDeflect);

            // The shredded factor scales precision only while the target has the Shredded buff.
            // Base precision 200 with a factor of 0.5 gives 100.
            float precision = _stats.Get_float(EStat.Character_Conflict_BasePrecision);
            var target = _target as Character;
            if (target != null)
            {
                if (target.Buffs.HasBuffs(EBuffType.Shredded))
                {
                    precision *= _stats.Get_float(EStat.Character_Conflict_PrecisionFactorShredded);
                }
            }
            _stats.Set_float(EStat.Character_Conflict_ActualPrecision, precision);

            // The strike counters are zeroed after the derived step has read them. They have to be
            // counted again before the next explicit update for piercing surprise to apply.
            _stats.Set_int(EStat.Character_Conflict_PiercingStrikeCount, 0);
            _stats.Set_int(EStat.Character_Conflict_FastFingersStrikeCount, 0);

            _stats.Set_float(EStat.Character_Conflict_PiercingSurpriseArmourFactor, 0f);
            // The shredded factor is set back to 1 right after use, so a reduced factor only takes
            // effect if it is set again before the next explicit update.
            _stats.Set_float(EStat.Character_Conflict_PrecisionFactorShredded, 1f);

            // RED-85241: remove multiple damage from anonymous bonus
            _stats.Set_bool(EStat.Character_Conflict_InitAnonymousBonus, false);
            // The anonymous bonus is switched off and its multiplier set to a neutral 1 on each
            // explicit update.
            _stats.Set_float(EStat.Character_Conflict_InitAnonymousDamageMultiplier, 1f);

            // flush to 1
            _stats.Set_float(EStat.Character_Conflict_SkillDamageBonusFactor, 1f);
        }
    }
}
