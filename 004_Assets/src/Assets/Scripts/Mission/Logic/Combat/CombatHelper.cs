/*
 * Resolves combat outcomes for characters: melee, ranged, skill and generic damage, heals, miss,
 * dodge and flee rolls, the player's kill-token meter, and direction picks for hit and death
 * reactions. Each damage entry point first calls UpdateExplicitStats so that both sides' computed
 * stats reflect this attack's flags and opponent. It then builds a raw damage figure and passes it
 * to ApplyInternalDamage, which applies armour, parry, criticals and multipliers, reports hits
 * through LogicMain.LogicInterface, writes health and tags kill types. The kill-token methods
 * share three player stats (count, mode flag, decay clock) and announce each change through
 * Combat_KillToken. Random decisions go through DiceRoll or LogicMain.Random, so the order of
 * calls decides which random numbers each roll consumes.
 */
using System;
using System.Text;
using SharedBaseLib.System;
using UnityEngine;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.LogicInterface;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.RuleSystem.Rules;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using EngineHelpers = Assets.Scripts.Engine.Helpers;

namespace Assets.Scripts.Mission.Logic.Combat
{
    /// <summary>
    /// Stateless apart from the static caches at the bottom, the Builder buffer and the
    /// LoseAllTokensOnHit switch, all of which every caller shares.
    /// </summary>
    static class CombatHelper
    {
        /// <summary>
        /// Shared text buffer that DebugCharacterType appends a character's name and type suffix
        /// to; being static, its contents carry over between calls.
        /// </summary>
        private static readonly StringBuilder Builder = new StringBuilder(100);

        /// <summary>
        /// When true, DecreaseKillTokenCount drops the whole token count to zero instead of
        /// removing one token; being a public static, a change affects every later call.
        /// </summary>
        public static bool LoseAllTokensOnHit = false;

        /// <summary>
        /// Unwraps both participants and uses the Character overload, so the rules are the same
        /// whether the caller holds participants or characters.
        /// </summary>
        public static void ApplyWeaponDamage(CombatParticipant _source, CombatParticipant _target, EApplyDamageFlags _flags)
        {
            ApplyWeaponDamage(_source.Character, _target.Character, _flags);
        }

        /// <summary>
        /// Melee damage starts from the source's ActualWeaponDamage. It can then be scaled by the
        /// piercing-strike skill factor, raised by strength damage and scaled by the anonymous
        /// bonus. A parry reduction from the target's stats is computed separately, and both go to
        /// ApplyInternalDamage. Example: weapon 10 plus strength damage 3 gives 13; defence damage
        /// 4, deflect 2, strength reduction 1 and feint 3 give a parry of 4, so ApplyInternalDamage
        /// receives 13 and 4.
        /// </summary>
        public static void ApplyWeaponDamage(Character _source, Character _target, EApplyDamageFlags _flags)
        {
            // Has to run first, because the Actual* stats read below are recomputed for these
            // flags and this opponent.
            UpdateExplicitStats(_source, _target, _flags);

            EntityStats sourceEntity = _source.EntityStats;
            EntityStats targetEntity = _target.EntityStats;

            float inflictedDmg = sourceEntity.Get_float(EStatType.Character_Conflict_ActualWeaponDamage);

            // The piercing factor is applied before strength damage is added, so it scales only
            // the weapon part. With weapon 10, factor 1.5 and strength 3 the result is 18, not
            // 19.5.
            if (IsSet(_flags, EApplyDamageFlags.ApplySkills) && sourceEntity.Get_int(EStatType.Character_Conflict_PiercingStrikeCount) > 0)
            {
                Skills sourceSkills = EngineHelpers.Cast<ISkillsCarrier>(_source).Skills;
                // The skill is looked up by its name string, and its buffed Rule_SkillDamageFactor
                // is read from the source's skill set, so the source must work with the
                // ISkillsCarrier cast.
                inflictedDmg *= sourceSkills.GetBuffedStat_float(EnumExtensions.ToEnum<SkillTypes>("Piercing_Strike_01"), EStatType.Rule_SkillDamageFactor);
            }

            if (IsSet(_flags, EApplyDamageFlags.ApplyStrengthDmg))
            {
                float strengthDamageOverride = sourceEntity.Get_float(EStatType.Character_Conflict_StrengthDamageOverride);
                inflictedDmg += DerivedStatsHelper.StrengthDamage(sourceEntity.Get_float(EStatType.Character_Conflict_ActualStrength), strengthDamageOverride);
            }

            // This multiplier runs after strength damage is added, so it scales the full melee
            // figure.
            if (sourceEntity.Get_bool(EStatType.Character_Conflict_InitAnonymousBonus))
            {
                inflictedDmg *= sourceEntity.Get_float(EStatType.Character_Conflict_InitAnonymousDamageMultiplier);
            }

            float parryDmgRed = 0f;
            if (IsSet(_flags, EApplyDamageFlags.ApplyDeflect))
            {
                // The target's own weapon damage counts toward the parry, together with its
                // deflect and strength-based reduction.
                float defenseDamage = targetEntity.Get_float(EStatType.Character_Conflict_ActualWeaponDamage);
                float weaponDeflect = targetEntity.Get_float(EStatType.Character_Conflict_ActualWeaponDeflect);

                float strengthDamageReductionOverride = targetEntity.Get_float(EStatType.Character_Conflict_StrengthDamageReductionOverride);
                float strengthDamageReduction = DerivedStatsHelper.StrengthDamageReduction(targetEntity.Get_float(EStatType.Character_Conflict_ActualStrength), strengthDamageReductionOverride);

                float feintDamage = DerivedStatsHelper.FeintDamage(sourceEntity.Get_float(EStatType.Character_Conflict_Feint));

                // The source's feint lowers the parry. The clamp below stops a large feint from
                // turning into extra damage through a negative reduction.
                parryDmgRed = defenseDamage + weaponDeflect + strengthDamageReduction - feintDamage;
                // Any positive result here also marks every resulting strike as Deflected in
                // ApplyInternalDamage.
                parryDmgRed = Mathf.Max(parryDmgRed, 0f);
            }

            ApplyInternalDamage(_source, _target, _flags, inflictedDmg, parryDmgRed);
        }

        /// <summary>
        /// Ranged damage uses only the source's ranged weapon stat and the RangedAttack flag. It
        /// adds no skill factor and no strength, and the parry defaults to zero, so these hits are
        /// never marked Deflected.
        /// </summary>
        public static void ApplyRangedWeaponDamage(Character _source, Character _target)
        {
            UpdateExplicitStats(_source, _target, EApplyDamageFlags.RangedAttack);

            EntityStats sourceEntity = _source.EntityStats;
            float inflictedDmg = sourceEntity.Get_float(EStatType.Character_Conflict_ActualRangedlWeaponDamage);
            ApplyInternalDamage(_source, _target, EApplyDamageFlags.RangedAttack, inflictedDmg);
        }

        /// <summary>
        /// Builds skill damage from the skill's Rule_Damage. The four hireling processors run in
        /// order, each taking the previous result; then come the gunpowder factor, a
        /// weapon-and-strength component and the anonymous multiplier. Returns what
        /// ApplyInternalDamage reports as dealt. Example: Rule_Damage 20, skill factor 0.5 times
        /// source bonus 1.2 gives 0.6; weapon 10 plus strength damage 5 gives 15, so 20 + 0.6 × 15
        /// = 29 goes on to mitigation.
        /// </summary>
        public static float ApplySkillDamage(ISkillsCarrier _skillsCarrier, Character _source, Character _target, IBuffedStatsCollectionHandle _skillStatsHandle, EApplyDamageFlags _flags)
        {
            UpdateExplicitStats(_source, _target, _flags);

            EntityStats sourceEntity = _source != null ? _source.EntityStats : null;

            float inflictedDmg = _skillStatsHandle.Get_float(EStatType.Rule_Damage);

            // These mask tests do the same as IsSet. Several scaling flags can be set at once, and
            // their processors then chain.
            if ((_flags & EApplyDamageFlags.ApplyHirelingLevelScaling1) == EApplyDamageFlags.ApplyHirelingLevelScaling1)
            {
                inflictedDmg = (float)RulesHelper.LinearHirelingLevelValueProcessor1_float(_skillsCarrier, _skillStatsHandle, inflictedDmg);
            }

            if ((_flags & EApplyDamageFlags.ApplyHirelingLevelScaling2) == EApplyDamageFlags.ApplyHirelingLevelScaling2)
            {
                inflictedDmg = (float)RulesHelper.LinearHirelingLevelValueProcessor2_float(_skillsCarrier, _skillStatsHandle, inflictedDmg);
            }

            if ((_flags & EApplyDamageFlags.ApplyHirelingLevelScaling3) == EApplyDamageFlags.ApplyHirelingLevelScaling3)
            {
                inflictedDmg = (float)RulesHelper.LinearHirelingLevelValueProcessor3_float(_skillsCarrier, _skillStatsHandle, inflictedDmg);
            }

            if ((_flags & EApplyDamageFlags.ApplyHirelingLevelScaling4) == EApplyDamageFlags.ApplyHirelingLevelScaling4)
            {
                inflictedDmg = (float)RulesHelper.LinearHirelingLevelValueProcessor4_float(_skillsCarrier, _skillStatsHandle, inflictedDmg);
            }

            if (IsSet(_flags, EApplyDamageFlags.ApplyGunpowder))
            {
                inflictedDmg *= sourceEntity.Get_float(EStatType.Character_Conflict_GunpowderDamageBonusFactor);
            }

            float rawDamageFactor = _skillStatsHandle.Get_float(EStatType.Rule_SkillDamageFactor);
            // Without a source, or with a factor of zero or less, the skill deals only its
            // Rule_Damage plus the earlier scaling, with no weapon or strength part.
            if (_source != null && rawDamageFactor > 0f)
            {
                rawDamageFactor *= sourceEntity.Get_float(EStatType.Character_Conflict_SkillDamageBonusFactor);
                float sourceWeaponDamage = sourceEntity.Get_float(EStatType.Character_Conflict_ActualWeaponDamage);
                float strengthDamageOverride = sourceEntity.Get_float(EStatType.Character_Conflict_StrengthDamageOverride);
                float sourceStrengthDamage = DerivedStatsHelper.StrengthDamage(sourceEntity.Get_float(EStatType.Character_Conflict_ActualStrength), strengthDamageOverride);
                inflictedDmg += rawDamageFactor * (sourceWeaponDamage + sourceStrengthDamage);
            }

            // Both the flag and the source's anonymous state must hold before the skill's
            // Rule_AnonymousDamageMultiplier is applied.
            if (IsSet(_flags, EApplyDamageFlags.ApplyAnonymous) && PlayerExtensions.GetIsAnonymous(EngineHelpers.Cast<PlayerCharacter>(_source)))
            {
                inflictedDmg *= _skillStatsHandle.Get_float(EStatType.Rule_AnonymousDamageMultiplier);
            }

            return ApplyInternalDamage(_source, _target, _flags, inflictedDmg);
        }


        /// <summary>
        /// The caller gives the pre-mitigation amount directly. The flags still decide armour,
        /// criticals and kill tagging in ApplyInternalDamage, and the returned dealt amount is
        /// dropped.
        /// </summary>
        public static void ApplyGenericDamage(Character _source, Character _target, EApplyDamageFlags _flags, float _inflictedDmg)
        {
            UpdateExplicitStats(_source, _target, _flags);

            ApplyInternalDamage(_source, _target, _flags, _inflictedDmg);
        }


        /// <summary>
        /// Returns the actually inflicted damage.
        /// </summary>
        private static float ApplyInternalDamage(Character _source, Character _target, EApplyDamageFlags _flags, float _inflictedDmg, float _parryDmgRed = 0f)
        {
            // Stays zero until the strike loop has summed its per-strike results.
            float actualInflictedDmg = 0f;

            EntityStats sourceEntity = _source != null ? _source.EntityStats : null;
            EntityStats targetEntity = _target.EntityStats;


            // Number of strikes resolved from one call. The fast-fingers state makes it two, and
            // each strike gets its own critical roll, its own hit event and its own multipliers,
            // with the results summed.
            int count = 1;
            if (sourceEntity != null && IsSet(_flags, EApplyDamageFlags.ApplySkills))
            {
                bool isGradualSkill = sourceEntity.Get_int(EStatType.Character_Conflict_PiercingStrikeCount) > 0;
                bool isFastFingersSkill = sourceEntity.Get_int(EStatType.Character_Conflict_FastFingersStrikeCount) > 0;
                if (isGradualSkill || isFastFingersSkill)
                {
                    // Marking the damage as skill origin makes a kill count as Skill instead of
                    // melee, and keeps the damage out of the player's regular-damage total further
                    // down.
                    _flags |= EApplyDamageFlags.IsSkillOrigin;
                }

                if (isFastFingersSkill)
                {
                    count = 2;
                }
            }

            // A kill move needs both flags. It raises each strike's damage, later triggers slow
            // motion and, if the target survives, a kill-move deflect event.
            bool hasKillMove = IsSet(_flags, EApplyDamageFlags.ApplyKillMove) && IsSet(_flags, EApplyDamageFlags.ApplyDeflect);

            float totalAfterArmorBreachInflictedDmg = 0f;
            float armourDamageReduction = 0f;
            if (IsSet(_flags, EApplyDamageFlags.ApplyArmour))
            {
                // Armour is worked out once, before the loop, and every strike subtracts the same
                // amount. Piercing scales it and then subtracts a flat value: armour 10, factor
                // 0.5 and flat 2 leave 3.
                armourDamageReduction = targetEntity.Get_float(EStatType.Character_Conflict_ArmourDamageReduction);
                armourDamageReduction = Mathf.Max(armourDamageReduction, 0f);

                if (_source != null)
                {
                    float armourPiercingFactor = sourceEntity.Get_float(EStatType.Character_Conflict_ArmourPiercingFactor);
                    float armourPiercingFlat = sourceEntity.Get_float(EStatType.Character_Conflict_ArmourPiercingFlat);
                    armourDamageReduction = Mathf.Max(armourDamageReduction * armourPiercingFactor - armourPiercingFlat, 0f);
                }
            }
            for (int c = 0; c < count; c++)
            {
                // Deflected depends only on whether a parry reduction was passed in, not on how
                // much damage it removed.
                bool isDeflected = _parryDmgRed > 0f;
                bool isCritical = false;
                float inflictedDmg = _inflictedDmg;

                if (hasKillMove)
                {
                    // The kill-move multiplier applies before parry and armour are subtracted, so
                    // those flat reductions are not scaled by it.
                    inflictedDmg *= LogicMain.GameDefinition.KillMoveDeflectDamageMultiplier;
                }

                // Flat reductions come before the critical multiplier, so a critical scales the
                // mitigated figure: 13 − 4 − 3 = 6.
                inflictedDmg = Mathf.Max(inflictedDmg - _parryDmgRed - armourDamageReduction, 0f);

                if (IsSet(_flags, EApplyDamageFlags.ApplyCriticalDmg) && !CombatController.Instance.DebugDisableCriticalDamage)
                {
                    // The chance passed is 1 minus the CriticalChance stat, so a stat of 0.8 means
                    // a roll at 0.2. ForceCriticalDamage short-circuits the roll, and then no
                    // random number is drawn.
                    isCritical = IsSet(_flags, EApplyDamageFlags.ForceCriticalDamage) ||
                        DiceRoll(1f - sourceEntity.Get_float(EStatType.Character_Conflict_CriticalChance));
                    if (isCritical)
                    {
                        // Multiplier first, then the flat bonus: 6 × 2 + 1 = 13.
                        inflictedDmg *= sourceEntity.Get_float(EStatType.Character_Conflict_ActualCriticalMultiplier);
                        inflictedDmg += sourceEntity.Get_float(EStatType.Character_Conflict_CriticalDamageBonus);

                        // The intimidation stun fires once per critical strike on real hits only.
                        // Its effect is prepared, pointed at this target, and then applied, in
                        // that order.
                        if (!IsSet(_flags, EApplyDamageFlags.SimulateOnly) &&
                            _source as ISkillsCarrier != null && ((ISkillsCarrier)_source).Skills.Has(m_intimidationSkill))
                        {
                            ISkillsCarrier skillsSourceEntity = ((ISkillsCarrier)_source);
                            IntimidationRule rule = EngineHelpers.Cast<IntimidationRule>(skillsSourceEntity.Skills.GetBuffedRule(m_intimidationSkill));
                            rule.StunEffect.Prepare(skillsSourceEntity);
                            rule.StunEffect.TargetEntityId = _target.Id;
                            rule.StunEffect.Apply(skillsSourceEntity);
                        }
                    }
                }

                // The damage multiplier and the minimum-strike floor come after criticals. Because
                // of the floor, a strike that armour reduced to zero still deals MinStrikeDamage.
                // Damage without a source skips both.
                if (sourceEntity != null)
                {
                    inflictedDmg *= sourceEntity.Get_float(EStatType.Character_Conflict_ActualDamageMultiplier);
                    inflictedDmg = Math.Max(inflictedDmg, sourceEntity.Get_float(EStatType.Character_Conflict_MinStrikeDamage));
                }

                ECombatEventModifierFlags modifierFlags = ECombatEventModifierFlags.None;
                modifierFlags |= isCritical ? ECombatEventModifierFlags.Critical : 0;
                modifierFlags |= isDeflected ? ECombatEventModifierFlags.Deflected : 0;

                // In simulation the hit event and critical counter are skipped, but every dice
                // roll above has still drawn random numbers.
                if (!IsSet(_flags, EApplyDamageFlags.SimulateOnly))
                {
                    LogicMain.LogicInterface.Combat_Hit(_source, _target, inflictedDmg, modifierFlags);

                    if (isCritical)
                    {
                        LogicMain.MissionResult.IncreaseCriticalHitCount();
                    }
                }

                // The total after armour, parry and multipliers across all strikes; this is what
                // health loses and what is returned.
                totalAfterArmorBreachInflictedDmg += inflictedDmg;
            }

            actualInflictedDmg = totalAfterArmorBreachInflictedDmg;


            // A simulated call returns the preview total before any health, kill, buff or
            // slow-motion change.
            if (IsSet(_flags, EApplyDamageFlags.SimulateOnly))
            {
                return actualInflictedDmg;
            }

            // Only player damage that is not marked skill origin counts as regular damage dealt.
            if (_source is PlayerCharacter && !IsSet(_flags, EApplyDamageFlags.IsSkillOrigin))
            {
                LogicMain.MissionResult.RegisterRegularDamageDealt(totalAfterArmorBreachInflictedDmg);
            }

            bool targetIsPlayer = _target is PlayerCharacter;
            float hpAfterInflictedDmg;

            // Health is subtracted unless the target is a player with Player_Invulnerable set. In
            // that case the current health is read back unchanged for the checks below, and
            // non-players always take the damage.
            if (!targetIsPlayer || !_target.EntityStats.Get_bool(EStatType.Player_Invulnerable))
            {
                hpAfterInflictedDmg = _target.EntityStats.AddFloat(EStatType.Character_Conflict_Health, -totalAfterArmorBreachInflictedDmg);
                if (hpAfterInflictedDmg <= 0f && targetIsPlayer)
                {
                    // ProtectedFromDeath saves the player once and is cleared when used, while
                    // Invincible is not cleared and saves every time. Either way health is pinned
                    // at 1.
                    if (_target.EntityStats.Get_bool(EStatType.Player_ProtectedFromDeath) || _target.EntityStats.Get_bool(EStatType.Player_Invincible))
                    {
                        _target.EntityStats.Set_bool(EStatType.Player_ProtectedFromDeath, false);
                        _target.EntityStats.Set_float(EStatType.Character_Conflict_Health, 1f);
                        hpAfterInflictedDmg = 1f;
                    }
                }
            }
            else
            {
                hpAfterInflictedDmg = _target.EntityStats.Get_float(EStatType.Character_Conflict_Health);
            }

            // Kill-type flags add up: Combat while the controller is active, then Skill or Meelee,
            // plus Bomb and Suicide when they apply.
            if (hpAfterInflictedDmg <= 0f)
            {
                if (CombatController.IsActive)
                {
                    CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target), EKillType.Combat);
                }
                if (IsSet(_flags, EApplyDamageFlags.IsSkillOrigin))
                {
                    CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target), EKillType.Skill);
                }
                else
                {
                    CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target), EKillType.Meelee);
                }
                if (IsSet(_flags, EApplyDamageFlags.SkillBomb))
                {
                    CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target), EKillType.Bomb);
                }
                // Suicide covers self-damage and damage without a source to an AssassinCharacter.
                if (_source == _target ||
                    (_source == null && _target is AssassinCharacter))
                {
                    CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target), EKillType.Suicide);
                }
            }

            // Runs after the damage is applied; the strike counts read at the top have already
            // decided this hit's multiplier, strike count and origin.
            if (IsSet(_flags, EApplyDamageFlags.ApplySkills))
            {
                _source.Buffs.RemoveBuffs(EBuffType.PiercingStrike, int.MaxValue);
                _source.Buffs.RemoveBuffs(EBuffType.FastFingers, int.MaxValue);
            }

            // Slow motion always starts for a kill move, but the deflect event is sent only when
            // the target survived.
            if (hasKillMove)
            {
                SlowMotionEventManager slowManager = LogicMain.PlayerEntity.GameObject.GetComponent<SlowMotionEventManager>();
                slowManager.AddSlowMotion(CombatController.Instance.SlowMotionParryKillMove);

                if (hpAfterInflictedDmg > 0f)
                {
                    LogicMain.LogicInterface.Combat_KillMoveDeflect(_source, _target);
                }
            }

            return actualInflictedDmg;
        }

        /// <summary>
        /// Token kill: reports a hit equal to the target's remaining health, sets health to zero
        /// and tags the kill as Token. It then spends the source's tokens and, if the player has
        /// the greed skill, tries to pickpocket an enemy target. It bypasses ApplyInternalDamage,
        /// so armour, criticals and death protection do not apply.
        /// </summary>
        public static void ApplyKillTokenKill(CombatParticipant _source, CombatParticipant _target)
        {
            Character source = _source.Character;
            Character target = _target.Character;

            EntityStats targetEntity = target.EntityStats;

            float hp = targetEntity.Get_float(EStatType.Character_Conflict_Health);
            // The event is sent before health is zeroed, so it carries the health the target had.
            LogicMain.LogicInterface.Combat_Hit(source, target, hp, ECombatEventModifierFlags.None);

            targetEntity.Set_float(EStatType.Character_Conflict_Health, 0f);
            CharacterHelper.AddKillTypeFlag(EngineHelpers.Cast<ICharacterVitalityCarrierEntity>(_target.Character), EKillType.Token);

            PlayerCharacter player = LogicMain.PlayerEntity;
            // Spending happens only when the source is the player, and it leaves one token, not
            // zero.
            SpendTokensForKillMove(source);

            if (player.Skills.Has(m_greedSkill) && target is EnemyCharacter)
            {
                // The buffed-stats handle is disposed when the pickpocket attempt ends, through
                // the using block.
                using (IBuffedStatsCollectionHandle skillHandle = player.Skills.GetBuffedStatsCollectionHandle(m_greedSkill))
                {
                    EnemyHelper.TryPickpocket((EnemyCharacter)target, player, m_greedSkill, skillHandle);
                }
            }
        }

        /// <summary>
        /// Only reports the dodge or miss to the logic interface; no stats change here.
        /// </summary>
        public static void ApplyDodge(CombatParticipant _source, CombatParticipant _target, bool _missed)
        {
            LogicMain.LogicInterface.Combat_Dodge(_source.Character, _target.Character, _missed);
        }

        /// <summary>
        /// Missing health, found as actual max health minus current health; for example 100 − 90 =
        /// 10.
        /// </summary>
        public static float ComputeHealthToHeal(Character _target)
        {
            float realMaxHp = _target.EntityStats.Get_float(EStatType.Character_Conflict_ActualMaxHealth);
            float hp = _target.EntityStats.Get_float(EStatType.Character_Conflict_Health);

            return realMaxHp - hp;
        }

        /// <summary>
        /// The heal is capped at missing health: a request of 25 at 90/100 heals 10. A heal event
        /// is sent only when the applied amount is positive, and that amount is returned.
        /// </summary>
        public static float ApplyGenericHeal(Character _source, Character _target, EApplyDamageFlags _flags, float _healedDmg)
        {
            _healedDmg = Mathf.Min(ComputeHealthToHeal(_target), _healedDmg);

            IStatValue hpStatValue = _target.EntityStats.GetStatValue(EStatType.Character_Conflict_Health);
            hpStatValue.Value_float += _healedDmg;

            if (_healedDmg > 0f)
            {
                LogicMain.LogicInterface.Combat_Heal(_source, _target, _healedDmg, ECombatEventModifierFlags.None);
            }

            return _healedDmg;
        }

        /// <summary>
        /// Returns false when token kills are disabled or the character is not the player;
        /// otherwise the result is whether the token count is still below the required count.
        /// </summary>
        public static bool CanKillTokenKill(Character _character)
        {
            if (!CombatController.Instance.EnableKillTokenKill)
            {
                return false;
            }

            if (_character != LogicMain.PlayerEntity)
            {
                return false;
            }

            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            return playerStats.Get_int(EStatType.Player_KillTokenCount) < CombatController.Instance.KillTokenCountRequired;
        }

        /// <summary>
        /// Refills the decay clock to its full value of 1 for the player only, so the next token
        /// loss from decay is a full duration away.
        /// </summary>
        public static void ResetKillTokenDecayClock(Character _character)
        {
            if (_character != LogicMain.PlayerEntity)
            {
                return;
            }

            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 1f);
        }

        /// <summary>
        /// Idempotent: returns at once when the mode is already on. Otherwise it turns the mode on,
        /// fills the clock and sends the enter event with a count of 0.
        /// </summary>
        public static void EnterKillTokenMode()
        {
            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            if (playerStats.Get_bool(EStatType.Player_KillTokenModeActive))
            {
                return;
            }

            playerStats.Set_bool(EStatType.Player_KillTokenModeActive, true);
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 1f);
            LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.EnterKillTokenMode, 0);
        }

        /// <summary>
        /// Does nothing when the mode is off. Held tokens are cleared and reported as Spend or Lost
        /// before the exit event is sent, and then the mode flag and clock are reset.
        /// </summary>
        public static void ExitKillTokenMode(bool _spend = false)
        {
            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            if (!playerStats.Get_bool(EStatType.Player_KillTokenModeActive))
            {
                return;
            }

            int killTokenCount = playerStats.Get_int(EStatType.Player_KillTokenCount);
            if (killTokenCount > 0)
            {
                playerStats.Set_int(EStatType.Player_KillTokenCount, 0);
                CombatKillTokenUiEvent.EType type = _spend ? CombatKillTokenUiEvent.EType.Spend : CombatKillTokenUiEvent.EType.Lost;
                LogicMain.LogicInterface.Combat_KillToken(type, 0);
            }
            playerStats.Set_bool(EStatType.Player_KillTokenModeActive, false);
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 0f);
            LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.ExitKillTokenMode, 0);
        }

        /// <summary>
        /// Chance read from the player's stats. On success it requests a non-kill gain, which adds
        /// a token only when kill-token mode is already active.
        /// </summary>
        public static void EscapeKillTokenChance()
        {
            float killTokenEscapeChance = LogicMain.PlayerEntity.PlayerStats.Get_float(EStatType.Player_EnemyEscapeKillTokenChance);
            if (DiceRoll(killTokenEscapeChance))
            {
                IncreaseKillTokenCount(false);
            }
        }

        /// <summary>
        /// Single-event form starting from zero: a kill adds one token, and a non-kill adds one
        /// only when the mode is active.
        /// </summary>
        public static bool IncreaseKillTokenCount(bool _kill)
        {
            int increase = 0;
            return IncreaseKillTokenCountMultiEnemy(_kill, ref increase);
        }

        /// <summary>
        /// returns true if kill token count was actually increased
        /// </summary>
        public static bool IncreaseKillTokenCountMultiEnemy(bool _kill, ref int _increase)
        {
            if (!CombatController.Instance.EnableKillTokenKill)
            {
                return false;
            }

            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            int killTokenCount = playerStats.Get_int(EStatType.Player_KillTokenCount);
            // Remove previous increase
            killTokenCount -= _increase;

            // A non-kill with no earlier increase and the mode off stays at 0, returns false below
            // and does not enter the mode.
            bool killTokenModeActive = playerStats.Get_bool(EStatType.Player_KillTokenModeActive);

            int localIncrease = _increase;
            if (_kill)
            {
                localIncrease = 1;
            }
            else if (localIncrease < 1 && killTokenModeActive)
            {
                localIncrease = 1;
            }

            if (localIncrease == _increase)
            {
                return false;
            }

            // Entering the mode sends its own event and fills the clock before the Gain event
            // below.
            if (!killTokenModeActive)
            {
                EnterKillTokenMode();
            }

            // Clamped to the range 0 to KillTokenCountRequired. At the cap the count stays the
            // same, but the clock still refills, Gain is still sent and true is returned.
            killTokenCount = Mathf.Clamp(killTokenCount + localIncrease, 0, CombatController.Instance.KillTokenCountRequired);
            playerStats.Set_int(EStatType.Player_KillTokenCount, killTokenCount);
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 1f);
            LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.Gain, killTokenCount);

            _increase = localIncrease;

            return true;
        }

        /// <summary>
        /// Removes one token, or all of them when LoseAllTokensOnHit is set, refills the clock and
        /// reports Lost with the new count. With no tokens left, an active mode is exited.
        /// </summary>
        public static void DecreaseKillTokenCount()
        {
            if (!CombatController.Instance.EnableKillTokenKill)
            {
                return;
            }

            PlayerStats playerStats = LogicMain.PlayerEntity.PlayerStats;
            int killTokenCount = playerStats.Get_int(EStatType.Player_KillTokenCount);
            if (killTokenCount > 0)
            {
                killTokenCount = LoseAllTokensOnHit && killTokenCount > 0 ? 0 : killTokenCount - 1;
                playerStats.Set_int(EStatType.Player_KillTokenCount, killTokenCount);
                playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 1f);

                LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.Lost, killTokenCount);
            }
            else
            {
                bool killTokenModeActive = playerStats.Get_bool(EStatType.Player_KillTokenModeActive);
                if (killTokenModeActive)
                {
                    ExitKillTokenMode();
                }
            }
        }

        /// <summary>
        /// Runs only during a turn update, for the player, with token kills enabled and the mode
        /// on. The clock falls from 1 toward 0 over a duration chosen by whether tokens are held
        /// and whether the player is in combat. When it reaches 0 a token is lost and the clock
        /// rises by 1; with no tokens, the mode ends.
        /// </summary>
        public static void DecayKillTokenCount(Character _character)
        {
            if (!LogicMain.IsInTurnUpdate)
            {
                return;
            }

            if (!CombatController.Instance.EnableKillTokenKill)
            {
                return;
            }

            PlayerCharacter player = LogicMain.PlayerEntity;
            PlayerStats playerStats = player.PlayerStats;
            if (_character != player)
            {
                return;
            }
            int killTokenCount = playerStats.Get_int(EStatType.Player_KillTokenCount);
            bool killTokenModeActive = playerStats.Get_bool(EStatType.Player_KillTokenModeActive);
            if (!killTokenModeActive)
            {
                return;
            }
            CombatController cc = CombatController.Instance;
            bool inCombat = player.CombatParticipantProxy.IsInCombat;
            // Tokens held use the KillTokenDecayDuration pair; an empty meter uses the
            // KillTokenModeDecayDuration pair, which times how long the mode lasts with no tokens.
            float decayDuration = killTokenCount > 0 ? (inCombat ? cc.KillTokenDecayDurationCombat : cc.KillTokenDecayDurationNormal)
                                  : (inCombat ? cc.KillTokenModeDecayDurationCombat : cc.KillTokenModeDecayDurationNormal);

            float killTokenDeacayClock = playerStats.Get_float(EStatType.Player_KillTokenDecayClock);
            // The fraction of the duration that passed since the last turn update: with a duration
            // of 5 and 0.5 elapsed, the clock drops by 0.1.
            killTokenDeacayClock -= player.StateMachines.TimeSinceTurnUpdate / decayDuration;

            if (killTokenDeacayClock <= 0)
            {
                // At most one token goes per call. A clock at −0.2 after the +1 stays negative, so
                // the next call takes another token.
                if (killTokenCount > 0)
                {
                    int value = 1;
                    killTokenCount -= value;
                    killTokenDeacayClock += value;
                    playerStats.Set_int(EStatType.Player_KillTokenCount, killTokenCount);
                    LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.Lost, killTokenCount);
                }
                else
                {
                    // ExitKillTokenMode zeroes the stored clock, and the local is zeroed too so
                    // the write below agrees with it.
                    ExitKillTokenMode();
                    killTokenDeacayClock = 0;
                }
            }
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, killTokenDeacayClock);
        }

        /// <summary>
        /// Sets the player's count to 1 rather than 0 and refills the clock. A Spend event with the
        /// number used, count − 1, is sent only when more than one token was held.
        /// </summary>
        public static void SpendTokensForKillMove(Character _character)
        {
            PlayerCharacter player = LogicMain.PlayerEntity;
            if (_character != player)
            {
                return;
            }

            PlayerStats playerStats = player.PlayerStats;
            int killTokenCount = playerStats.Get_int(EStatType.Player_KillTokenCount);
            playerStats.Set_int(EStatType.Player_KillTokenCount, 1);
            playerStats.Set_float(EStatType.Player_KillTokenDecayClock, 1f);
            if (killTokenCount > 1)
            {
                LogicMain.LogicInterface.Combat_KillToken(CombatKillTokenUiEvent.EType.Spend, killTokenCount - 1);
            }
        }

        /// <summary>
        /// Snaps the local reaction direction to one of three results: forward when within 45° of
        /// forward, sideways by the sign of x between 45° and 90°, and backward at 90° and beyond.
        /// Example: (0.8, 0, 0.6) is about 53° off forward, giving (1, 0, 0).
        /// </summary>
        public static Vector3 ReactionDirectionAngle(IPositionProvider _source, Character _target)
        {
            Vector3 direction = ReactionDirectionRaw(_source, _target);

            float angle = Vector3.Angle(direction, Vector3.forward);

            if (angle < 45f)
            {
                return new Vector3(0f, 0f, 1f);
            }
            else if (angle < 90f)
            {
                return new Vector3(Mathf.Sign(direction.x), 0f, 0f);
            }
            else
            {
                return new Vector3(0f, 0f, -1f);
            }
        }

        /// <summary>
        /// Picks the dominant local axis by comparing |z| with |x|, with ties going to x. Example:
        /// (0.6, 0, −0.8) has |z| 0.8 &gt; 0.6, giving (0, 0, −1).
        /// </summary>
        public static Vector3 ReactionDirection(IPositionProvider _source, Character _target)
        {
            Vector3 direction = ReactionDirectionRaw(_source, _target);

            float signX = Mathf.Sign(direction.x);
            float signZ = Mathf.Sign(direction.z);
            bool reactForward = signZ * direction.z > signX * direction.x;

            return reactForward ? new Vector3(0f, 0f, signZ) : new Vector3(signX, 0f, 0f);
        }


        /// <summary>
        /// Computed the relative reaction direction in target coordinate, the result then needs a slight direction rounding
        /// </summary>
        private static Vector3 ReactionDirectionRaw(IPositionProvider _source, Character _target)
        {
            // Serves as local/relative direction
            Vector3 direction = _source.Position - _target.Position;
            // Rotating by the inverse of the target's rotation turns the world offset into target
            // space, so +z means the source is in front of the target. y is flattened afterwards,
            // so the result lies in the target's horizontal plane.
            direction = Quaternion.Inverse(_target.Rotation) * direction;
            direction.y = 0f;

            float mag = direction.magnitude;
            // When the positions nearly match, the method returns forward instead of dividing by a
            // near-zero length.
            if (mag < 0.001f)
            {
                return new Vector3(0f, 0f, 1f);
            }
            return direction / mag;
        }

        /// <summary>
        /// Picks a death animation by first reducing special attacks to one of the four diagonal
        /// types, then reading the DirectionMapMatrix row chosen by the snapped reaction direction.
        /// The index subtracts 1, so it relies on UpLeft through DownRight having values 1 to 4.
        /// Example: backward (row 4) with UpLeft reads entry 4, which is UpRight. A zero vector
        /// stays on the forward row.
        /// </summary>
        public static AttackMeleeType DieAnimationDirection(AttackMeleeType _attackMeleeType, Vector3 _roundedReactionDir)
        {
            if (_attackMeleeType == AttackMeleeType.Invalid)
            {
                return AttackMeleeType.Invalid;
            }

            _attackMeleeType = MapToDirectionalAttackMeleeType(_attackMeleeType);

            int baseIndex = 0;
            if (_roundedReactionDir.z > 0f) baseIndex = 0;      // Forward
            else if (_roundedReactionDir.z < 0f) baseIndex = 4; // Backward
            else if (_roundedReactionDir.x > 0f) baseIndex = 8; // Right
            else if (_roundedReactionDir.x < 0f) baseIndex = 12; // Left

            return (AttackMeleeType)DirectionMapMatrix[baseIndex + (int)_attackMeleeType - 1];
        }

        /// <summary>
        /// The StunningStrike and WaveOfFury choices, and the default, draw random numbers, so
        /// calling this changes the random sequence. The default adds Rand(0, 3) to UpLeft,
        /// spreading over the four directional types with the same inclusive bounds that
        /// RandomWithoutRepetition relies on.
        /// </summary>
        private static AttackMeleeType MapToDirectionalAttackMeleeType(AttackMeleeType _attackMeleeType)
        {
            switch (_attackMeleeType)
            {
                case AttackMeleeType.UpLeft:
                case AttackMeleeType.UpRight:
                case AttackMeleeType.DownLeft:
                case AttackMeleeType.DownRight:
                case AttackMeleeType.Invalid:
                    // No mapping needed
                    return _attackMeleeType;
                case AttackMeleeType.StunningStrike:
                    return (LogicMain.Random.RandF() > 0.5f) ? AttackMeleeType.UpLeft : AttackMeleeType.DownLeft;
                case AttackMeleeType.ShreddingArmor:
                    return AttackMeleeType.UpLeft;
                case AttackMeleeType.WaveOfFury:
                    return (LogicMain.Random.RandF() > 0.5f) ? AttackMeleeType.UpRight : AttackMeleeType.DownRight;
                default:
                    return (AttackMeleeType)((int)AttackMeleeType.UpLeft + LogicMain.Random.Rand(0, 3));
            }
        }

        // Returns true for a miss.
        public static bool DecideToMiss(CombatParticipant _source, CombatParticipant _target)
        {
            Character sourceCharacter = _source.Character;
            Character targetCharacter = _target.Character;

            UpdateExplicitStatsSource(sourceCharacter, targetCharacter, EApplyDamageFlags.None);

            float attackChance = sourceCharacter.EntityStats.Get_float(EStatType.Character_Conflict_AttackChance);
            return !DiceRoll(attackChance);

        }

        // Returns true if dodging successfull.
        public static bool DecideToDodge(CombatParticipant _source, CombatParticipant _target, float _dodgeFactor, bool _applyFeint)
        {
            Character sourceCharacter = _source.Character;
            Character targetCharacter = _target.Character;

            return DecideToDodge(sourceCharacter, targetCharacter, _dodgeFactor, _applyFeint);
        }

        // Returns true if dodging successfull.
        public static bool DecideToDodge(Character _sourceCharacter, Character _targetCharacter, float _dodgeFactor = 1f, bool _applyFeint = true)
        {
            // Both sides are refreshed with no flags, since the target's dodge and the source's
            // feint are read.
            UpdateExplicitStats(_sourceCharacter, _targetCharacter, EApplyDamageFlags.None);

            // Like the critical roll, the stat is used as 1 minus its value. Stat 0.7 gives 0.3;
            // with a factor of 2 that is 0.6, and a feint deduction of 0.1 leaves a roll at 0.5.
            float dodgeChance = 1f - _targetCharacter.EntityStats.Get_float(EStatType.Character_Conflict_DodgeChance);
            dodgeChance *= _dodgeFactor;

            float feintDeductedDodgeChance = 0f;
            if (_applyFeint)
            {
                float sourceFeint = _sourceCharacter.EntityStats.Get_float(EStatType.Character_Conflict_Feint);
                feintDeductedDodgeChance = DerivedStatsHelper.FeintDodgeChance(sourceFeint);
            }

            bool dodged = DiceRoll(dodgeChance - feintDeductedDodgeChance);
            return dodged;
        }

        // Returns true if Fleeing
        public static bool DecideToFlee(CombatParticipant _source, CombatParticipant _target, CombatParticipant _victim, float _fearFactor)
        {
            // Only the fleeing candidate is refreshed, with no source, before its courage is read.
            UpdateExplicitStats(null, _target.Character, EApplyDamageFlags.None);

            CombatController cc = CombatController.Instance;

            EntityStats sourceEntity = _target.Entity.EntityStats;
            float sourceCourage = sourceEntity.Get_float(EStatType.Character_Conflict_ActualCourage);

            // With no victim, the candidate's own courage stands in. The victim term is clamped to
            // a range of 1 to 2.
            float victimCourage = sourceCourage;
            if (_victim != null)
            {
                victimCourage = _victim.Entity.EntityStats.Get_float(EStatType.Character_Conflict_BaseCourage);
            }

            float courageModifier = Mathf.Clamp01(1f - sourceCourage) * Mathf.Clamp(victimCourage + 1f, 1f, 2f);
            EnemyCharacter enemy = _target.Character as EnemyCharacter;
            if (enemy != null)
            {
                _fearFactor *= enemy.EnemyNpcStats.Get_float(EStatType.Enemy_FearsomeFactor);
            }

            PlayerCharacter playerCharacter = _source.Character as PlayerCharacter;
            if (playerCharacter != null)
            {
                _fearFactor *= playerCharacter.PlayerStats.Get_float(EStatType.Player_ActualFearsomeFactor);
            }

            int killed = LogicMain.GameStats.Get_int(EStatType.Game_RecentlyKilledEnemyCount);
            // The base chance is never above 1. The factors after it then scale it.
            float killChance = Math.Min(1f, (killed + 1f) / cc.ParticipantCount());
            killChance *= courageModifier * _fearFactor * cc.GlobalFleeChanceMultiplier;
            return DiceRoll(killChance);
        }

        // Returns true if Fleeing
        public static bool DecideToFlee(CombatParticipant _target, float _fearFactor)
        {
            CombatController cc = CombatController.Instance;
            return DecideToFlee(cc.PlayerParticipant, _target, null, _fearFactor);
        }

        /// <summary>
        /// Duration seconds are turned into buff frames of 0.1 s each: 3 s gives 30 frames. Any
        /// other reason leaves 0, so no buff is added and the condition payload is left alone.
        /// </summary>
        public static void StartFleeing(Character _character, FleeingConditionState.Reason _fleeingReason)
        {
            int buffFrames = 0;
            switch (_fleeingReason)
            {
                case FleeingConditionState.Reason.Fleeing:
                    buffFrames = Mathf.RoundToInt(LogicMain.GameDefinition.EnemyFleeFromCombatDuration / 0.1f);
                    break;
                case FleeingConditionState.Reason.WalkFromCombat:
                    buffFrames = Mathf.RoundToInt(LogicMain.GameDefinition.EnemyWalkFromCombatDuration / 0.1f);
                    break;
            }

            if (buffFrames > 0)
            {
                _character.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.Fleeing, buffFrames, 1f));
                CharacterCondition condition = EngineHelpers.Cast<ICharacterConditionCarrier>(_character.CharacterStateMachines).CharacterCondition;
                // Stores the reason in the fleeing condition's payload, right after the buff is
                // added.
                condition.GetPayload<FleeingConditionState.Payload>(EStateType.CharacterCondition_Fleeing).Reason = _fleeingReason;
            }
        }

        /// <summary>
        /// True only when the skill's base type name matches the fixed name. An invalid skill
        /// returns false before any definition lookup.
        /// </summary>
        public static bool TargetNeedsWeaponForSkill(Enum<SkillTypes> _skill)
        {
            if (_skill == Enum<SkillTypes>.Invalid)
            {
                return false;
            }

            return Helpers.GetDefinition(_skill).BaseSkillType.Name == "Stunning_Strike_01";
        }

        /// <summary>
        /// Source first, then target; each side sees the other's id only while its own stats are
        /// recomputed.
        /// </summary>
        public static void UpdateExplicitStats(Character _source, Character _target, EApplyDamageFlags _flags)
        {
            UpdateExplicitStatsSource(_source, _target, _flags);
            UpdateExplicitStatsTarget(_source, _target, _flags);
        }

        /// <summary>
        /// Sets the flags and target id on the source only for the length of
        /// UpdateComputedStatsExplicit, then clears them. The computed results stay, but the
        /// context does not leak into later recomputes. The target id is cleared only when one was
        /// set, since it is already invalid otherwise.
        /// </summary>
        public static void UpdateExplicitStatsSource(Character _source, Character _target, EApplyDamageFlags _flags)
        {
            if (_source != null)
            {
                EntityStats sourceEntity = _source.EntityStats;
                sourceEntity.Set_int(EStatType.Character_Conflict_CurrentDamageFlags, (int)_flags);
                sourceEntity.Set_EntityId(EStatType.Character_Conflict_CurrentSourceCharacter, EntityId.InvalidId);
                sourceEntity.Set_EntityId(EStatType.Character_Conflict_CurrentTargetCharacter, _target != null ? _target.Id : EntityId.InvalidId);
                sourceEntity.UpdateComputedStatsExplicit();

                if (_target != null)
                {
                    sourceEntity.Set_EntityId(EStatType.Character_Conflict_CurrentTargetCharacter, EntityId.InvalidId);
                }
                sourceEntity.Set_int(EStatType.Character_Conflict_CurrentDamageFlags, (int)EApplyDamageFlags.None);
            }
        }

        /// <summary>
        /// Mirrors the source update: the target recomputes with the flags and the source id in
        /// place, and both are cleared afterwards.
        /// </summary>
        public static void UpdateExplicitStatsTarget(Character _source, Character _target, EApplyDamageFlags _flags)
        {
            if (_target != null)
            {
                EntityStats targetEntity = _target.EntityStats;
                targetEntity.Set_int(EStatType.Character_Conflict_CurrentDamageFlags, (int)_flags);
                targetEntity.Set_EntityId(EStatType.Character_Conflict_CurrentSourceCharacter, _source != null ? _source.Id : EntityId.InvalidId);
                targetEntity.Set_EntityId(EStatType.Character_Conflict_CurrentTargetCharacter, EntityId.InvalidId);
                targetEntity.UpdateComputedStatsExplicit();

                if (_source != null)
                {
                    targetEntity.Set_EntityId(EStatType.Character_Conflict_CurrentSourceCharacter, EntityId.InvalidId);
                }
                targetEntity.Set_int(EStatType.Character_Conflict_CurrentDamageFlags, (int)EApplyDamageFlags.None);
            }
        }

        /// <summary>
        /// Returns a value in the range min to max, both inclusive, that differs from the last
        /// value when it can. Equal bounds return without drawing a random number.
        /// </summary>
        public static int RandomWithoutRepetition(int _minInclusive, int _maxInclusive, int _lastValue)
        {
            if (_minInclusive == _maxInclusive)
            {
                return _minInclusive;
            }
            // When last lies in the range min to max − 1, the method draws from min to max − 1 and
            // shifts any value at or above last up by one. For min 0, max 3, last 1, the draws 0,
            // 1, 2 map to 0, 2, 3.
            if (_lastValue >= _minInclusive && _lastValue < _maxInclusive)
            {
                int value = LogicMain.Random.Rand(_minInclusive, _maxInclusive - 1);
                return value >= _lastValue ? value + 1 : value;
            }

            // When last equals max, max is dropped from the range; a last value outside the range
            // leaves the full range.
            _maxInclusive = _lastValue == _maxInclusive ? _maxInclusive - 1 : _maxInclusive;
            return LogicMain.Random.Rand(_minInclusive, _maxInclusive);
        }

        public static bool DiceRoll(float _chance)
        {
            // Many chance parameters send an unclamped result (i.e. < 0% chance) to DiceRoll.
            // Yet this function called RandF() before checking the chance, thus cause therealted
            // RNG sequence to be thrown off.
            // Hence, we now check the chance before accessing RandF().
            if (_chance < SolraDor.MathHelper.Epsilon)
            {
                return false;
            }

            // Otherwise exactly one RandF() value is drawn, and the roll succeeds when the chance
            // is at least that value.
            return _chance >= LogicMain.Random.RandF();
        }

        /// <summary>
        /// True only when every bit of _checkFor is present. Checking for None is therefore always
        /// true.
        /// </summary>
        public static bool IsSet(EApplyDamageFlags _flags, EApplyDamageFlags _checkFor)
        {
            return (_flags & _checkFor) == _checkFor;
        }

        /// <summary>
        /// Reachable only when a path is found and it reaches the player completely; a partial path
        /// counts as unreachable. The single static m_dummyPath is reused for every query.
        /// </summary>
        public static bool IsCombatReachable(Vector3 _enemyPos, Vector3 _playerPos)
        {
            return NavMesh.CalculatePath(_enemyPos, _playerPos,
                NavMeshLayers.WalkableLayerMaskPreset, m_dummyPath) &&
                m_dummyPath.status == NavMeshPathStatus.PathComplete;
        }

        /// <summary>
        /// Appends the GameObject name when attached, else the character name. For characters with
        /// an NPC definition it adds the definition name after its first underscore, in
        /// parentheses; with no underscore, IndexOf gives −1 and the whole name is used.
        /// </summary>
        private static void DebugCharacterType(Character _character)
        {
            string name = _character.IsAttached ? _character.GameObject.name : _character.Name;
            Builder.Append(name);

            INpcDefinitionCarrier npc = _character as INpcDefinitionCarrier;
            if (npc == null)
            {
                return;
            }

            string type = npc.NpcDefinition.Definition.Name;
            Builder.Append(" (");
            Builder.Append(type.Substring(type.IndexOf('_') + 1));
            Builder.Append(')');
        }

        #region Caches

        /// <summary>
        /// Rows are forward, backward, right and left reaction directions; columns are the incoming
        /// UpLeft, UpRight, DownLeft and DownRight types. The backward row swaps left and right,
        /// while the right and left rows keep only the up/down part and force the side.
        /// </summary>
        private static readonly int[] DirectionMapMatrix = new int[] {
            (int)AttackMeleeType.UpLeft,    (int)AttackMeleeType.UpRight,   (int)AttackMeleeType.DownLeft,  (int)AttackMeleeType.DownRight,        // Forward
            (int)AttackMeleeType.UpRight,   (int)AttackMeleeType.UpLeft,    (int)AttackMeleeType.DownRight, (int)AttackMeleeType.DownLeft,         // Backward
            (int)AttackMeleeType.UpRight,   (int)AttackMeleeType.UpRight,   (int)AttackMeleeType.DownRight, (int)AttackMeleeType.DownRight,        // Right
            (int)AttackMeleeType.UpLeft,    (int)AttackMeleeType.UpLeft,    (int)AttackMeleeType.DownLeft,  (int)AttackMeleeType.DownLeft          // Left
        };
        /// <summary>
        /// Reusable path buffer for IsCombatReachable, which avoids allocating a new path on every
        /// query.
        /// </summary>
        private static readonly NavMeshPath m_dummyPath = new NavMeshPath();

        /// <summary>
        /// Skill handles are resolved once by name when the class is first used, and then reused by
        /// the token-kill and critical-hit code.
        /// </summary>
        private static readonly Enum<SkillTypes> m_greedSkill = EnumExtensions.ToEnum<SkillTypes>("Greed_01");
        private static readonly Enum<SkillTypes> m_intimidationSkill = EnumExtensions.ToEnum<SkillTypes>("Intimidation_01");

        #endregion

    }
}
