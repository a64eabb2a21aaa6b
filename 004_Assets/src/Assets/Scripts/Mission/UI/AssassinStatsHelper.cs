/*
 * Computes an assassin stat value for an avatar definition, with or without bonuses from the
 * avatar's equipped skills. GetStat handles each stat separately. Primary stats read a base stat
 * type through the static mapping table. Derived stats first get a primary stat through a nested
 * GetStat call, then pass it to a DerivedStatsHelper formula along with a per-avatar override
 * value. Most paths finish in the ApplyBuffs chain, which adds additive skill magnitudes first and
 * then adds multiplicative ones. The _isBuffed flag is passed by ref through that chain, while
 * IsPrimaryStat and the ApplyBuffs lookup share the read-only mapping table.
 */
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.UI
{
    /// <summary>
    /// Stateless helper: everything it reads comes from the avatar definition passed in, the static
    /// mapping table and the SkillData singleton.
    /// </summary>
    public static class AssassinStatsHelper
    {
        /// <summary>
        /// Pairs the stat type whose value is read from the avatar with the stat type that a skill
        /// preview must target to buff that value.
        /// </summary>
        private class AssassinStatsMappingEntry
        {
            #region Fields
            public StatTypes.EStatType BaseStatType;
            public StatTypes.EStatType ActualStatType;
            #endregion
        }

        /// <summary>
        /// Keyed by the int value of EAssassinStat, with seven entries. The enum-based ApplyBuffs
        /// overload indexes this table directly, so it is only called for these stats.
        /// </summary>
        private static readonly BBDictionary<int, AssassinStatsMappingEntry> s_AssassinStatsMapping =
            new BBDictionary<int, AssassinStatsMappingEntry>
                {
                    {
                        (int)LogicInterface.EAssassinStat.Health,
                        new AssassinStatsMappingEntry
                            {
                                BaseStatType = StatTypes.EStatType.Character_Conflict_BaseHealth,
                                ActualStatType = StatTypes.EStatType.Character_Conflict_ActualMaxHealth
                            }
                        },
                    {
                        (int)LogicInterface.EAssassinStat.Strength,
                        new AssassinStatsMappingEntry
                            {
                                BaseStatType = StatTypes.EStatType.Character_Conflict_BaseStrength,
                                ActualStatType = StatTypes.EStatType.Character_Conflict_ActualStrength
                            }
                        },
                    {
                        (int)LogicInterface.EAssassinStat.Evasion,
                        new AssassinStatsMappingEntry
                        {
                            BaseStatType = StatTypes.EStatType.Character_Conflict_BaseEvasion,
                            ActualStatType = StatTypes.EStatType.Character_Conflict_ActualEvasion
                        }
                    },
                    {
                        (int)LogicInterface.EAssassinStat.Precision,
                        new AssassinStatsMappingEntry
                        {
                            BaseStatType = StatTypes.EStatType.Character_Conflict_BasePrecision,
                            ActualStatType = StatTypes.EStatType.Character_Conflict_ActualPrecision
                        }
                    },
                    {
                        (int)LogicInterface.EAssassinStat.Incognito,
                        new AssassinStatsMappingEntry
                        {
                            BaseStatType = StatTypes.EStatType.Player_BaseIncognito,
                            ActualStatType = StatTypes.EStatType.Player_ActualIncognito
                        }
                    },
                    {
                        (int)LogicInterface.EAssassinStat.ArmorRating,
                        new AssassinStatsMappingEntry
                        {
                            BaseStatType = StatTypes.EStatType.Character_Conflict_BaseArmourRating,
                            ActualStatType = StatTypes.EStatType.Character_Conflict_ActualArmourRating
                        }
                    },
                    {
                        (int)LogicInterface.EAssassinStat.FearsomeFactor,
                        new AssassinStatsMappingEntry
                        {
                            BaseStatType = StatTypes.EStatType.Player_BaseFearsomeFactor,
                            ActualStatType = StatTypes.EStatType.Player_BaseFearsomeFactor
                        }
                    },
                };

        /// <summary>
        /// Checks whether _stat is the base or actual type of a mapped entry whose key is at most
        /// the numeric value of ArmorRating. A stat type found in no entry, or only in entries with
        /// larger keys, gives false.
        /// </summary>
        public static bool IsPrimaryStat(StatTypes.EStatType _stat)
        {
            foreach (KeyValuePair<int, AssassinStatsMappingEntry> kvp in s_AssassinStatsMapping)
            {
                if (kvp.Value.BaseStatType == _stat || kvp.Value.ActualStatType == _stat)
                {
                    // This test depends on the numeric order of EAssassinStat values, so
                    // reordering that enum changes which mapped stats count as primary.
                    if (kvp.Key <= (int)LogicInterface.EAssassinStat.ArmorRating)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns one stat's value for display or comparison. Passing _ignoreBuffs skips every
        /// skill bonus, and _isBuffed reports whether any matching skill bonus changed a value
        /// along the way. Derived cases call GetStat recursively for their primary stat.
        /// </summary>
        public static float GetStat(IAvatarDefinition _avatarDefinition, LogicInterface.EAssassinStat _statType, bool _ignoreBuffs, out bool _isBuffed)
        {
            // Only the ApplyBuffs overloads ever set this to true, and only when a matching
            // additive or multiplicative skill applies.
            _isBuffed = false;

            switch (_statType)
            {
                case LogicInterface.EAssassinStat.Health:
                case LogicInterface.EAssassinStat.Strength:
                case LogicInterface.EAssassinStat.Evasion:
                case LogicInterface.EAssassinStat.Precision:
                case LogicInterface.EAssassinStat.Incognito:
                case LogicInterface.EAssassinStat.FearsomeFactor:
                {

                    // The enum overload reads the mapped base stat and applies skills that target
                    // the mapped actual stat.
                    return ApplyBuffs(_avatarDefinition, _statType, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.ArmorRating:
                {
                    // With buffs ignored armour rating is 0, so ArmorBlock, which reads it through
                    // GetStat, also starts from a rating of 0 in that mode.
                    return _ignoreBuffs ? 0f : ApplyBuffs(_avatarDefinition, _statType, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.Damage:
                {
                    // When buffs are ignored the weapon part is the fixed 6 instead of the
                    // avatar's base weapon damage.
                    float baseWeaponDamage = _ignoreBuffs ? 6f : ApplyBuffs(_avatarDefinition, StatTypes.EStatType.Character_Conflict_BaseWeaponDamage, StatTypes.EStatType.Character_Conflict_ActualWeaponDamage, _ignoreBuffs, ref _isBuffed);
                    // Because the nested call takes _isBuffed as out, it resets the flag to false
                    // first, so after this line the flag reflects the strength lookup and later
                    // steps only.
                    float strength = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Strength, _ignoreBuffs, out _isBuffed);
                    float damageMultiplier = ApplyBuffs(_avatarDefinition, 1f, StatTypes.EStatType.Character_Conflict_ActualDamageMultiplier, _ignoreBuffs, ref _isBuffed);

                    // Example: multiplier 1.2, weapon damage 6 and a strength damage term of 4
                    // give 1.2 × (6 + 4) = 12.
                    return damageMultiplier *
                           (baseWeaponDamage + DerivedStatsHelper.StrengthDamage(strength, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_StrengthDamageOverride)));
                }

                case LogicInterface.EAssassinStat.GunpowderBonus:
                    // Starts from 0, so the result is just the sum of additive skills, and
                    // multiplicative skills scale that 0 sum.
                    float gunpowderBonus = ApplyBuffs(_avatarDefinition, 0f, StatTypes.EStatType.Character_Conflict_GunpowderDamageBonusFactor, _ignoreBuffs, ref _isBuffed);
                    return gunpowderBonus;

                case LogicInterface.EAssassinStat.Dodge:
                {
                    float evasion = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Evasion, _ignoreBuffs, out _isBuffed);
                    // Example: dodge chance 0.2 is buffed as 0.8; a multiplicative skill of 0.5
                    // makes it 0.4, so 0.6 is returned, while an additive +0.1 would make it 0.9
                    // and return 0.1.
                    float dodgeChance = DerivedStatsHelper.DodgeChance(evasion, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_DodgeChanceOverride));

                    //On stat character inspection in-game we display the dodge factor calculated from the dodge chance ie factor = (1-dodge)
                    //Therefore, buffs will not be directly multiplied, instead the dodge chance will be considered
                    return 1f - ApplyBuffs(_avatarDefinition, 1 - dodgeChance, StatTypes.EStatType.Character_Conflict_DodgeChance, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.CriticalChances:
                {
                    float precision = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Precision, _ignoreBuffs, out _isBuffed);
                    // Same inversion as Dodge: with a critical chance of 0.3, a multiplicative
                    // skill of 0.5 turns 0.7 into 0.35 and the result becomes 0.65.
                    float criticalChances = DerivedStatsHelper.CriticalChance(precision, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_CriticalChanceOverride));

                    //On stat character inspection in-game we display the critical chance factor calculated from the critical chance ie factor = (1-chance)
                    //Therefore, buffs will not be directly multiplied, instead the critical chance will be considered
                    return 1f - ApplyBuffs(_avatarDefinition, 1f - criticalChances, StatTypes.EStatType.Character_Conflict_CriticalChance, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.CriticalModifier:
                    // Returns the bonus above 1, for example a buffed multiplier of 1.5 becomes
                    // 0.5.
                    return ApplyBuffs(_avatarDefinition, StatTypes.EStatType.Character_Conflict_BaseCriticalMultiplier, StatTypes.EStatType.Character_Conflict_ActualCriticalMultiplier, _ignoreBuffs, ref _isBuffed) - 1.0f;

                case LogicInterface.EAssassinStat.StealthModifier:
                {
                    // The buffed modifier is divided by 100, so a value of 25 is returned as 0.25.
                    float incognito = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Incognito, _ignoreBuffs, out _isBuffed);
                    float stealthModifier = DerivedStatsHelper.StealthModifier(incognito);

                    return (ApplyBuffs(_avatarDefinition, stealthModifier, StatTypes.EStatType.Player_StealthModifier, _ignoreBuffs, ref _isBuffed)) / 100f;
                }

                case LogicInterface.EAssassinStat.StealthDamage:
                    // Starts from a multiplier of 1 and returns only the part above 1.
                    return ApplyBuffs(_avatarDefinition, 1f, StatTypes.EStatType.Character_Conflict_InitAnonymousDamageMultiplier, _ignoreBuffs, ref _isBuffed) - 1.0f;

                case LogicInterface.EAssassinStat.ArmorBlock:
                {
                    // The armour rating found here goes through the ArmorRating case, including
                    // its 0 result when buffs are ignored.
                    float armorRating = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.ArmorRating, _ignoreBuffs, out _isBuffed);
                    float armorBlock = DerivedStatsHelper.ArmourDamageReduction(armorRating, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_ArmourDamageReductionOverride));

                    return ApplyBuffs(_avatarDefinition, armorBlock, StatTypes.EStatType.Character_Conflict_ArmourDamageReduction, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.Parry:
                {
                    float strength = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Strength, _ignoreBuffs, out _isBuffed);
                    // The strength reduction term is not buffed; only the weapon deflect term goes
                    // through ApplyBuffs, and _isBuffed keeps any flag set by the strength lookup.
                    return DerivedStatsHelper.StrengthDamageReduction(strength, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_StrengthDamageReductionOverride))
                        + ApplyBuffs(_avatarDefinition, StatTypes.EStatType.Character_Conflict_BaseWeaponDeflect, StatTypes.EStatType.Character_Conflict_ActualWeaponDeflect, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.Feinting:
                {
                    float evasion = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Evasion, _ignoreBuffs, out _isBuffed);
                    // The feint value from evasion and its override is the base that skills
                    // targeting the feint stat are applied to.
                    float feint = DerivedStatsHelper.Feint(evasion, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_FeintOverride));
                    return ApplyBuffs(_avatarDefinition, feint, StatTypes.EStatType.Character_Conflict_Feint, _ignoreBuffs, ref _isBuffed);
                }

                case LogicInterface.EAssassinStat.ArmorPiercing:
                {
                    float precision = GetStat(_avatarDefinition, LogicInterface.EAssassinStat.Precision, _ignoreBuffs, out _isBuffed);
                    // The flat piercing derived from precision and its override is the base for
                    // skills targeting the flat armour piercing stat.
                    return ApplyBuffs(_avatarDefinition,
                        DerivedStatsHelper.ArmourPiercingFlat(precision, _avatarDefinition.Get_float(StatTypes.EStatType.Character_Conflict_ArmourPiercingFlatOverride)),
                        StatTypes.EStatType.Character_Conflict_ArmourPiercingFlat, _ignoreBuffs, ref _isBuffed);
                }

                default:
                    // Any stat not handled above gives 0 with _isBuffed left false.
                    return 0f;
            }
        }

        /// <summary>
        /// Returns true for seven stats: the critical modifier, gunpowder bonus, stealth damage,
        /// stealth modifier, dodge, fearsome factor and critical chance. Every other stat returns
        /// false.
        /// </summary>
        public static bool IsFactor(LogicInterface.EAssassinStat _assassinStat)
        {
            switch (_assassinStat)
            {
                case LogicInterface.EAssassinStat.CriticalModifier:
                case LogicInterface.EAssassinStat.GunpowderBonus:
                case LogicInterface.EAssassinStat.StealthDamage:
                case LogicInterface.EAssassinStat.StealthModifier:
                case LogicInterface.EAssassinStat.Dodge:
                case LogicInterface.EAssassinStat.FearsomeFactor:
                case LogicInterface.EAssassinStat.CriticalChances:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the stat through the mapping table. Only stats present there may be passed
        /// here.
        /// </summary>
        private static float ApplyBuffs(IAvatarDefinition _avatarDefinition, LogicInterface.EAssassinStat _assassinStat, bool _ignore, ref bool _isBuffed)
        {
            AssassinStatsMappingEntry statsMappingEntry = s_AssassinStatsMapping[(int)_assassinStat];
            return ApplyBuffs(_avatarDefinition, statsMappingEntry.BaseStatType, statsMappingEntry.ActualStatType, _ignore, ref _isBuffed);
        }

        /// <summary>
        /// Reads the current base value from the avatar, then hands it to the value-based overload.
        /// </summary>
        private static float ApplyBuffs(IAvatarDefinition _avatarDefinition, StatTypes.EStatType _baseStatType, StatTypes.EStatType _buffedStatType, bool _ignore, ref bool _isBuffed)
        {
            return ApplyBuffs(_avatarDefinition, _avatarDefinition.Get_float(_baseStatType), _buffedStatType, _ignore, ref _isBuffed);
        }

        /// <summary>
        /// Returns _baseStatValue unchanged when _ignore is set. Otherwise it gathers the avatar's
        /// equipped skills whose preview targets _buffedStatType and sums their additive magnitudes
        /// into the value. Each multiplicative magnitude then adds the post-additive value times
        /// (magnitude − 1), so multipliers add together rather than compound.
        /// </summary>
        private static float ApplyBuffs(IAvatarDefinition _avatarDefinition, float _baseStatValue, StatTypes.EStatType _buffedStatType, bool _ignore, ref bool _isBuffed)
        {
            float actualValue = _baseStatValue;

            //If we don't ignore the buffs
            if (!_ignore)
            {
                //The skills currently activated on this avatar
                BBList<SkillPreview> passiveSkills = new BBList<SkillPreview>();

                //All equiped skills
                IReadonlyStatCollectionValue equipedSkillNames = _avatarDefinition.StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.Character_Skills);
                // Each entry of the Character_Skills collection is a skill name, and an empty or
                // null entry is an unused slot.
                for (int i = 0; i < equipedSkillNames.Count; i++)
                {
                    string equipedSkillName = equipedSkillNames.Get_string(i);
                    if (string.IsNullOrEmpty(equipedSkillName))
                        continue;

                    //Retrieve the skill preview for this skill name
                    SkillPreview skillPreview = Singleton<Definitions.SkillData>.Instance.GetSkillPreview(equipedSkillName, true);

                    //Keep it only if it affects the considered stat
                    if (skillPreview != null && skillPreview.StatType == _buffedStatType)
                        passiveSkills.Add(skillPreview);
                }

                //Sort: first do all additive before doing multiplicative
                //The comparison placing the EBonusType with the lowest value first, hence sorting additive before multiplicative if their sequence is (Additive|Multiplicative)
                passiveSkills.Sort((l, r) => l.BonusType.CompareTo(r.BonusType));

                // The index is shared by both loops, so the second loop resumes at the first
                // multiplicative skill.
                int skillIndex = 0;
                for ( ; skillIndex < passiveSkills.Count; skillIndex++)
                {
                    // This relies on the sort putting every additive skill before the first
                    // multiplicative one.
                    if (passiveSkills[skillIndex].BonusType == SkillPreview.EBonusType.Multiplicative)
                        break;

                    // Bonus types that are neither additive nor multiplicative are skipped without
                    // setting _isBuffed.
                    if (passiveSkills[skillIndex].BonusType == SkillPreview.EBonusType.Additive)
                    {
                        actualValue += passiveSkills[skillIndex].Magnitude;
                        _isBuffed = true;
                    }
                }

                //We start the multiplication according to the first multiplicative factor
                float additiveActualValue = actualValue;
                // This anchors every multiplier to the value after additive skills, not to the
                // running total.
                for ( ; skillIndex < passiveSkills.Count; ++skillIndex)
                {
                    if(passiveSkills[skillIndex].BonusType != SkillPreview.EBonusType.Multiplicative)
                        continue;

                    // Example: base 10 with +2 additive gives 12; multipliers 1.5 then 2 give 12 −
                    // 12 + 18 = 18, then 18 − 12 + 24 = 30, not the compounded 36.
                    actualValue = actualValue - additiveActualValue + additiveActualValue * passiveSkills[skillIndex].Magnitude;
                    _isBuffed = true;
                }
            }

            // _isBuffed is only ever set to true here, never cleared, so it builds up across every
            // ApplyBuffs call sharing the same ref.
            return actualValue;
        }
    }
}
