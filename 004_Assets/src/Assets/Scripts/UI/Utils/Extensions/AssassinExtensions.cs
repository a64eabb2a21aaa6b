/*
 * Extension helpers that read an Assassin profile plus the template and game databases to produce
 * UI values: names, class labels, stat summaries, skill grids and levels, XP progress, training
 * time, equipped elements, appearance and portrait IDs. Per-skill lookups try the primary class
 * and then the extended class, skip None, and consult the class definition from the StateManager's
 * TemplateManager. Training time is looked up from the total spent skill points and then adjusted
 * by an unexpired equipped module. Appearance prefers equipment overrides, then the assassin's
 * saved color, then the humanoid's color table.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Database;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class AssassinExtensions
    {
        public static Assassin GetAssassinById(this Assassins _assassins, string _assassinId)
        {
            // Linear scan on exact id equality; returns the first match or null.
            for (var i = 0; i < _assassins.assassins.Length; i++)
            {
                var assassin = _assassins.assassins[i];
                if (assassin.id == _assassinId)
                {
                    return assassin;
                }
            }
            return null;
        }

        public static string GetAssassinName(this Assassin _assassin)
        {
            return ComputeAssassinName(_assassin.assassinName);
        }

        public static string GetHirelingName(this HirelingAssassin _hirelingAssassin)
        {
            return ComputeAssassinName(_hirelingAssassin.assassinName);
        }

        public static string ComputeAssassinName(this AssassinName _assassinName)
        {
            // A non-empty overrideName takes precedence over the localized first and last names
            // joined by a space.
            if (string.IsNullOrEmpty(_assassinName.overrideName))
            {
                var result = LocalizationManager.Instance.Get((StringId)_assassinName.firstNameLocaId) + " " + LocalizationManager.Instance.Get((StringId)_assassinName.lastNameLocaId);

                if (string.IsNullOrEmpty(result))
                    result = "<Animus Error>";
                return result;
            }

            return _assassinName.overrideName;
        }

        public static string GetAssassinClassDisplayNames(this Assassin _assassin)
        {
            return GetAssassinClassDisplayNames(_assassin.classTypeId, _assassin.extendedClassTypeId);
        }

        public static string GetAssassinClassDisplayNames(Assassin.EClassTypeId _primaryClassType, Assassin.EClassTypeId _secondaryClassType)
        {
            // The descriptions are indexed by the enum's integer value, so their order has to line
            // up with EClassTypeId.
            var classDescriptions = SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions;
            var primaryClassName = LocalizationManager.Instance.Get(classDescriptions[(int)_primaryClassType].NameId);
            // With no secondary class, only the primary name is returned; otherwise both names are
            // substituted into the AV__CLASS_DUAL localized string by placeholder key.
            if (_secondaryClassType != Assassin.EClassTypeId.None)
            {
                var secondaryClassName = LocalizationManager.Instance.Get(classDescriptions[(int)_secondaryClassType].NameId);
                return LocalizationManager.Instance.Get(StringId.AV__CLASS_DUAL, new StringMapper
                      {
                          {"Primary_Class_Name", primaryClassName},
                          {"Secondary_Class_Name", secondaryClassName}
                      });
            }
            return primaryClassName;
        }

        /// <summary>
        /// Computes all global stats for an assassin.
        /// </summary>
        /// <returns>Returns an instance of <see cref="AssassinSummary"/></returns>
        public static AssassinSummary GetSummary(this Assassin _assassin)
        {
            // If no player definition is found, the summary is returned with every field at its
            // default of zero.
            var assassinSummary = new AssassinSummary();
            // AvatarData answers for whichever player was last set, so it is pointed at this
            // assassin before its definition is read. The singleton stays set to this assassin
            // after the call returns.
            SolraDor.Utils.Singleton<AvatarData>.Instance.SetPlayer(_assassin);
            var playerDefinition = SolraDor.Utils.Singleton<AvatarData>.Instance.GetPlayerDefinition();

            if (playerDefinition != null)
            {
                // Power is the sum of equipped item powers; armour, damage and health come from
                // the player definition.
                assassinSummary.Power = TotalItemPower(_assassin);

                bool success; //unused
                assassinSummary.Armour = AssassinStatsHelper.GetStat(playerDefinition, EAssassinStat.ArmorRating, false, out success);
                assassinSummary.Damage = AssassinStatsHelper.GetStat(playerDefinition, EAssassinStat.Damage, false, out success);
                assassinSummary.Health = AssassinStatsHelper.GetStat(playerDefinition, EAssassinStat.Health, false, out success);
            }
            return assassinSummary;
        }

        /// <summary>
        /// Retrieve the skill points for a given level
        /// </summary>
        /// <param name="_mapping">the level skill points mapping instance</param>
        /// <param name="_level">the given level</param>
        public static int GetSkillpointForLevel(this LevelSkillPointMapping _mapping, int _level)
        {
            var levelSkillPoint = 0; // Mandatory initialization (exception if no mapping found)
            // Returns the difference between the entry for _level and the entry for _level - 1, so
            // the table holds running totals. Example: level 5 stores 12 and level 4 stores 10,
            // giving 2. A missing entry counts as 0, and with duplicate levels the last one wins.
            var previousSkillPoint = 0;
            for (var i = 0; i < _mapping.skillPointsPerLevel.Length; i++)
            {
                var level = _mapping.skillPointsPerLevel[i].level;

                if (level == _level)
                {
                    levelSkillPoint = _mapping.skillPointsPerLevel[i].skillPoint;
                }
                else if (level == _level - 1)
                {
                    previousSkillPoint = _mapping.skillPointsPerLevel[i].skillPoint;
                }
            }
            var result = levelSkillPoint - previousSkillPoint;
            return result;
        }

        public static UIAssasinId GetFirstHireling(this Assassin _assassin)
        {
            // Every link in the chain is null-checked, so a null assassin or an empty hireling
            // list yields Invalid.
            if (_assassin != null && _assassin.hirelingAssassins != null
                && _assassin.hirelingAssassins.hirelingAssassins != null && _assassin.hirelingAssassins.hirelingAssassins.Length > 0)
            {
                return (UIAssasinId)_assassin.hirelingAssassins.hirelingAssassins[0].hirelingId;
            }

            return UIAssasinId.Invalid;
        }

        public static AssassinSkills GetSkillTier(this Assassin _assassin, int _id, bool _primaryClass)
        {
            // Tiers are matched on their tier number, not on their array position; the result is
            // null when no tier matches.
            var skillTiers = _primaryClass ? _assassin.baseClassskillTiers : _assassin.extendedClassskillTiers;
            for (var i = 0; i < skillTiers.skillTiers.Length; i++)
            {
                if (skillTiers.skillTiers[i].tier == _id)
                {
                    return skillTiers.skillTiers[i].skills;
                }
            }
            return null;
        }

        public static int GetTierId(this Assassin _assassin, UISkillId _id)
        {
            var avatarClassTypes = new[]
            {
                (int) _assassin.classTypeId, 
                (int) _assassin.extendedClassTypeId
            };
            // The primary class is tried before the extended one, and None is skipped. The first
            // class definition that reports a tier other than -1 wins, and -1 means neither class
            // owns the skill.
            for (int i = 0; i < avatarClassTypes.Length; ++i)
            {
                var avatarClassType = avatarClassTypes[i];
                if (avatarClassType == (int) Assassin.EClassTypeId.None)
                    continue;
                var def = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType((Assassin.EClassTypeId)avatarClassType);
                var tierId = def.GetTierId(_id);
                if (tierId != -1)
                {
                    return tierId;
                }
            }
            return -1;
        }

        public static bool IsMaxLevel(this Assassin _assassin)
        {
            // Max level is judged from the stored level field, not from the xp total.
            var xpPerLevelTable = Singleton<StateManager>.Instance.TemplateManager.XpPerLevelTable;
            return xpPerLevelTable.IsMaxLevel(_assassin.level);
        }

        public static int TotalItemPower(EquippedElement[] _equippedElements)
        {
            int totalItemPower = 0;
            for (int i = 0; i < _equippedElements.Length; i++)
            {
                var element = _equippedElements[i].element;
                // Only elements that are items add power; other equipped elements, such as
                // modules, contribute nothing.
                if (element.IsItem())
                    totalItemPower += element.itemData.CalculateItemPower();
            }

            return totalItemPower;
        }

        public static int TotalItemPower(this Assassin _assassin)
        {
            return TotalItemPower(_assassin.equippedElements);
        }


        /** XP **/
        public static float GetXPFactor(this Assassin _assassin)
        {
            // Gives progress through the current level as a value from 0 to 1, or 1 at max level.
            // Example: 150 xp into a level whose span is 600 gives 0.25; the clamp caps any
            // overshoot at 1.
            if (!_assassin.IsMaxLevel())
            {
                var currentXpRelative = _assassin.GetCurrentXPRelativeToCurrentLevel();
                return Mathf.Clamp01(currentXpRelative / (float)_assassin.GetCurrentLevelMaxXP());
            }

            return 1.0f;
        }

        public static long GetCurrentXPRelativeToCurrentLevel(this Assassin _assassin)
        {
            var xpPerLevelTable = Singleton<StateManager>.Instance.TemplateManager.XpPerLevelTable;
            // The level entry is found from the total xp, while the max comes from the level
            // field, so both have to describe the same level for the factor to be meaningful.
            var xpLevelEntry = xpPerLevelTable.GetXpLevelEntryFromXp(_assassin.xp);

            // Example: xp 1150 with an entry threshold of 1000 gives 150. At max level the level's
            // full span is reported instead, so GetXPFactor reads as full.
            var currentXpRelative = !_assassin.IsMaxLevel() ? _assassin.xp - xpLevelEntry.xp : _assassin.GetCurrentLevelMaxXP();
            return currentXpRelative;
        }

        public static long GetCurrentLevelMaxXP(this Assassin _assassin)
        {
            var xpPerLevelTable = Singleton<StateManager>.Instance.TemplateManager.XpPerLevelTable;
            return xpPerLevelTable.GetMaxXpToNextLevel(_assassin.level);
        }

        public static AssassinSkillInTraining.SkillType GetSkillType(this Assassin _assassin, UISkillId _id)
        {
            var avatarClassTypes = new[]
            {
                (int) _assassin.classTypeId, 
                (int) _assassin.extendedClassTypeId
            };
            // Same primary-then-extended order as GetTierId; the result is None when neither class
            // definition knows the skill.
            for (int i = 0; i < avatarClassTypes.Length; ++i)
            {
                var avatarClassType = avatarClassTypes[i];
                if (avatarClassType == (int) Assassin.EClassTypeId.None)
                    continue;
                var def = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType((Assassin.EClassTypeId) avatarClassType);
                var skillType = def.GetSkillType(_id);
                if (skillType != AssassinSkillInTraining.SkillType.None)
                {
                    return skillType;
                }
            }
            return AssassinSkillInTraining.SkillType.None;
        }

        public static int SkillLevel(this Assassin _assassin, UISkillId _id)
        {
            var avatarClassTypes = new[]
            {
                (int) _assassin.classTypeId, 
                (int) _assassin.extendedClassTypeId
            };
            for (int i = 0; i < avatarClassTypes.Length; ++i)
            {
                var avatarClassType = avatarClassTypes[i];
                if (avatarClassType == (int) Assassin.EClassTypeId.None)
                    continue;
                var def = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType((Assassin.EClassTypeId) avatarClassType);
                var tierId = def.GetTierId(_id);
                var st = def.GetSkillType(_id);
                // The primary flag is true when this class is the assassin's primary class, which
                // selects the base tiers over the extended ones.
                var tier = _assassin.GetSkillTier(tierId, avatarClassType == (int)_assassin.classTypeId);
                // A class whose definition reports None for the skill falls through to the next
                // class, and -1 is returned when none match.
                if (st == AssassinSkillInTraining.SkillType.Active)
                {
                    return tier.activeSkill.level;
                }
                else if (st == AssassinSkillInTraining.SkillType.PassiveOne)
                {
                    return tier.passiveOneSkill.level;
                }
                else if (st == AssassinSkillInTraining.SkillType.PassiveTwo)
                {
                    return tier.passiveTwoSkill.level;
                }
            }
            return -1;
        }

        public static AssassinSkillTier_ GetTier(this Assassin _assassin, int _id, AssassinSkillInTraining.SkillClass skillClass)
        {
            // An unrecognised skill class leaves this empty array in place, so the method returns
            // null.
            AssassinSkillTier_[] skillTiers = new AssassinSkillTier_[0];
            switch (skillClass)
            {
                case AssassinSkillInTraining.SkillClass.Base:
                    skillTiers = _assassin.baseClassskillTiers.skillTiers;
                    break;
                case AssassinSkillInTraining.SkillClass.Extended:
                    skillTiers = _assassin.extendedClassskillTiers.skillTiers;
                    break;
            }
            for (var i = 0; i < skillTiers.Length; i++)
            {
                if (skillTiers[i].tier == _id)
                {
                    return skillTiers[i];
                }
            }
            return null;
        }

        public static AssassinSkillTier_ GetTier(this Assassin _assassin, bool _primary, int _index)
        {
            var tiers = _primary ? _assassin.baseClassskillTiers.skillTiers : _assassin.extendedClassskillTiers.skillTiers;

            // Indexes by array position, not by tier number; an index out of range throws
            // IndexOutOfRangeException.
            return tiers[_index];
        }

        public static SkillData[][][] GetSkills(this Assassin _assassin)
        {
            // Index 0 holds base class skills and index 1 holds extended class skills;
            // GetSkillClass depends on this order.
            var skillsData = new SkillData[2][][];
            skillsData[0] = _assassin.GetSkills(true);
            skillsData[1] = _assassin.GetSkills(false);
            return skillsData;
        }

        public static SkillData[][] GetSkills(this Assassin _assassin, bool _baseClass)
        {
            var skillTiers = _baseClass ? _assassin.baseClassskillTiers.skillTiers : _assassin.extendedClassskillTiers.skillTiers;
            var avatarClassType = _baseClass ? _assassin.classTypeId : _assassin.extendedClassTypeId;
            // With no class assigned, the rows are left null, one per tier; GetSkillClass skips
            // these null rows.
            if (avatarClassType == Assassin.EClassTypeId.None)
                return new SkillData[skillTiers.Length][];

            var def = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(avatarClassType);
            // One row per assassin tier, in the assassin's order, with three slots: 0 Active, 1
            // PassiveOne, 2 PassiveTwo. Levels and lock state come from the assassin; skill IDs
            // come from the class definition's tier with the same tier number.
            var skillsData = new SkillData[skillTiers.Length][];
            for (int i = 0; i < skillTiers.Length; ++i)
            {
                var skillTier = skillTiers[i];
                skillsData[i] = new SkillData[3];

                skillsData[i][0] = new SkillData
                {
                    AvatarType = avatarClassType,
                    Level = skillTier.skills.activeSkill.level,
                    SkillType = AssassinSkillInTraining.SkillType.Active,
                    Locked = !skillTier.skills.activeSkill.unlocked,
                    SkillId = (UISkillId)def.GetSkillTier(skillTier.tier).activeSkill.guid,
                    TierId = skillTier.tier
                };

                skillsData[i][1] = new SkillData
                {
                    AvatarType = avatarClassType,
                    Level = skillTier.skills.passiveOneSkill.level,
                    SkillType = AssassinSkillInTraining.SkillType.PassiveOne,
                    Locked = !skillTier.skills.passiveOneSkill.unlocked,
                    SkillId = (UISkillId)def.GetSkillTier(skillTier.tier).passiveSkillOne.guid,
                    TierId = skillTier.tier
                };

                skillsData[i][2] = new SkillData
                {
                    AvatarType = avatarClassType,
                    Level = skillTier.skills.passiveTwoSkill.level,
                    SkillType = AssassinSkillInTraining.SkillType.PassiveTwo,
                    Locked = !skillTier.skills.passiveTwoSkill.unlocked,
                    SkillId = (UISkillId)def.GetSkillTier(skillTier.tier).passiveSkillTwo.guid,
                    TierId = skillTier.tier
                };
            }
            return skillsData;
        }

        public static AssassinSkillInTraining.SkillClass GetSkillClass(this Assassin _assassin, UISkillId _id)
        {
            // The whole grid is rebuilt on every call. The outer index is the class (0 base, 1
            // extended), the middle one is a tier row and the inner one is a skill slot.
            SkillData[][][] skillsData = _assassin.GetSkills();
            for (int tier = 0; tier < skillsData.Length; tier++)
            {
                for (int skill = 0; skill < skillsData[tier].Length; skill++)
                {
                    if (skillsData[tier][skill] == null)
                        continue;
                    for (int skillType = 0; skillType < skillsData[tier][skill].Length; skillType++)
                    {
                        if (skillsData[tier][skill][skillType].SkillId == _id)
                        {
                            // The first matching skill decides the class, so base class skills are
                            // found before extended ones.
                            return tier == 0 ? AssassinSkillInTraining.SkillClass.Base : AssassinSkillInTraining.SkillClass.Extended;
                        }
                    }
                }
            }
            // None is returned when neither class grid contains the skill ID.
            return AssassinSkillInTraining.SkillClass.None;
        }

        public static TrainingCost GetTrainingTimeSeconds(this Assassin _assassin)
        {
            var cost = new TrainingCost();
            var seconds = -1L;
            // Spent points across both classes select the training time entry; only an exact
            // spentSkillPoints match counts, and the first such entry wins.
            var pointsSpent = _assassin.PointSpent();
            for (int i = 0; i < Singleton<StateManager>.Instance.TemplateManager.SkillTrainingTimeMapping.entries.Length; i++)
            {
                var entry = Singleton<StateManager>.Instance.TemplateManager.SkillTrainingTimeMapping.entries[i];
                if (pointsSpent == entry.spentSkillPoints)
                {
                    seconds = entry.trainingTimeSeconds;
                    break;
                }
            }
            cost.Seconds = seconds;
            // This may replace Seconds and fill in the module fields when a module modifier
            // applies.
            ApplyTraniningTimeModifier(_assassin, ref cost);
            return cost;
        }

        /// <summary>
        /// Computes the training time when a module speeds training by a factor of 1 + percent /
        /// 100. A mission-based module lasts the whole training, so the time is simply divided by
        /// the factor. Otherwise only the module's remaining seconds run at the boosted rate, and
        /// the full division sets a floor. Example: original 1000 with factor 2 gives 500. With 200
        /// module seconds left, 1000 - 400 + 200 = 800, and max(800, 500) = 800. With 600 seconds
        /// left, the result is 400, which the floor raises to 500.
        /// </summary>
        static double CalcModRemainingTime(long _origRemainingTime, float _trainingFactor
            , long _moduleRemainingTime, bool _missionBased)
        {
            // Math.Round without a mode rounds midpoints to the nearest even number.
            double modByFactor = Math.Round((double)_origRemainingTime / _trainingFactor);
            if (_missionBased)
            {
                return modByFactor;
            }
            else
            {
                double modMinusModuleTime = Math.Round(_origRemainingTime - _moduleRemainingTime * _trainingFactor + _moduleRemainingTime);
                return Math.Max(modMinusModuleTime, modByFactor);
            }
        }

        static void ApplyTraniningTimeModifier(Assassin _assassin, ref TrainingCost _trainingCost)
        {
            // GetElementForSlot returns null for an expired module, so an expired module leaves
            // the cost unchanged.
            var element = _assassin.GetElementForSlot(EInventorySlot.Module);
            if (element != null)
            {
                var item = element.moduleData;
                var missionBased = item.durationType == EDurationType.MissionDuration;
                // Integer division truncates milliseconds to whole seconds; the long.MaxValue used
                // for mission-based modules is not read by CalcModRemainingTime.
                var remainingTime = missionBased ? long.MaxValue : item.ComputeRemainingMilliSeconds() / 1000;
                var originalTime = _trainingCost.Seconds;
                foreach (var mod in item.modifications)
                {
                    var modType = mod.moduleModifier;
                    var modValue = mod.effectValue;
                    if (modType != EModuleModifier.TrainingCostPercent)
                        continue;

                    // Example: an effect value of 50 gives a factor of 1.5.
                    var factor = modValue / 100f + 1.0f;
                    double tax = CalcModRemainingTime(originalTime, factor, remainingTime, missionBased);
                    _trainingCost.ModuleFactor = modValue;
                    _trainingCost.SpeedUpPart = 1.0f;
                    _trainingCost.ModuleDuration = remainingTime;
                    _trainingCost.NormalDuration = originalTime;
                    // The cast truncates any fractional part left in the double.
                    _trainingCost.Seconds = (long)(tax);
                    // Only the first TrainingCostPercent modification is applied; any later ones
                    // are ignored.
                    break;
                }
            }
        }

        public static int PointSpent(this Assassin _assassin)
        {
            // Example: base tiers with levels 2, 1, 0 and an extended tier with 3, 0, 0 give 3 + 3
            // = 6 points.
            return _assassin.PointSpent(false) + _assassin.PointSpent(true);
        }

        public static int PointSpent(this Assassin _assassin, bool _baseClass)
        {
            var skillTiers = _baseClass ? _assassin.baseClassskillTiers : _assassin.extendedClassskillTiers;
            var pointSpent = 0;
            for (int i = 0; i < skillTiers.skillTiers.Length; i++)
            {
                // Every tier adds the levels of all three slots, whether or not the skill is
                // unlocked.
                pointSpent += skillTiers.skillTiers[i].skills.activeSkill.level;
                pointSpent += skillTiers.skillTiers[i].skills.passiveOneSkill.level;
                pointSpent += skillTiers.skillTiers[i].skills.passiveTwoSkill.level;
            }
            return pointSpent;
        }

        public static GameID GetAssassinHeadAccessoryGameID(this Assassin _assassin)
        {
            var gameID = GameID.Invalid;
            // Uses the HeadAccessory slot; GameID.Invalid is returned when that slot is not found
            // or its guid is not valid.
            var item = _assassin.equippedElements.Find(_item => _item.slot == EInventorySlot.HeadAccessory);
            if (item != null)
            {
                var headGUID = new UIGUID(item.element.guid);
                if (headGUID.Valid)
                {
                    var gameDB = Main.Instance.GameDB;
                    gameID = gameDB.FindGameIdFromGuid(headGUID);
                }
            }
            return gameID;
        }

        public static bool HasAssassinHeadAccessoryEquiped(this Assassin _assassin)
        {
            // Unlike GetAssassinHeadAccessoryGameID, this checks the first equipped
            // Insignia-category item and asks whether it is a head accessory, instead of looking
            // at the slot.
            var _item = _assassin.GetElementForCategory(Item.EItemCategory.Insignia);
            if (_item != null)
            {
                return _item.IsHeadAccessoryItem();
            }
            return false;
        }

        public static InventoryElement GetElementForCategory(this Assassin _assassin, Item.EItemCategory _category)
        {
            for (var i = 0; i < _assassin.equippedElements.Length; i++)
            {
                // Only elements in the Item inventory category are compared by item category; the
                // first match is returned, or null.
                if (_assassin.equippedElements[i].element.category == EInventoryElementCategory.Item && _assassin.equippedElements[i].element.itemData.category == _category)
                {
                    return _assassin.equippedElements[i].element;
                }
            }
            return null;
        }

        public static InventoryElement GetElementForSlot(this Assassin _assassin, EInventorySlot _slot)
        {
            InventoryElement element = null;
            // There is no break, so if several entries share the slot, the last one wins.
            for (var i = 0; i < _assassin.equippedElements.Length; i++)
            {
                if (_assassin.equippedElements[i].slot == _slot)
                {
                    element = _assassin.equippedElements[i].element;
                }
            }

            // An expired module is treated as an empty module slot.
            if (_slot == EInventorySlot.Module)
            {
                if (element != null)
                    return element.moduleData.Expired() ? null : element;
            }

            return element;
        }

        public static InventoryElement GetEquipedEquivalent(this Assassin _assassin, InventoryElement _element)
        {
            for (var i = 0; i < _assassin.equippedElements.Length; i++)
            {
                // Returns the first equipped element that Equivalent matches against _element, or
                // null.
                if (_assassin.equippedElements[i].element.Equivalent(_element))
                {
                    return _assassin.equippedElements[i].element;
                }
            }
            return null;
        }

        /*
         * Builds and return HumanoidDef based on static data and user assassin data
         */
        public static HumanoidDef FinalizeAppearance(this Assassin _assassin, CharacterAppearance _appearance)
        {
            // Starts from the humanoid referenced by the assassin's humanoidGuid and fills
            // _appearance's two colors in place. The returned humanoid is whichever one the
            // equipment leaves in effect.
            GameID headGameID = Main.SafeGameDb.FindGameIdFromGuid(_assassin.humanoidGuid);
            var humanoid = Main.SafeGameDb.GetItem<HumanoidDef>(headGameID);
            bool colorSet = false;

            // Find if there are Humanoid and Color modifications by the items
            for (var i = 0; i < _assassin.equippedElements.Length; i++)
            {
                var equipped = _assassin.equippedElements[i];
                GameID gameHumanoid, gameColor;
                // Every equipped element is checked and nothing breaks the loop, so later elements
                // override the humanoid and colors set by earlier ones. A lookup that yields null
                // leaves the current value as it is.
                AvatarData.TryGetOutfitModification(equipped.element, out gameHumanoid, out gameColor);
                var newHumanoidDef = Main.SafeGameDb.GetItem<HumanoidDef>(gameHumanoid);
                if (newHumanoidDef != null)
                    humanoid = newHumanoidDef;

                var newColor = Main.SafeGameDb.GetItem<ColorDef>(gameColor);
                if (newColor != null)
                {
                    _appearance.Color0 = newColor.Color0;
                    _appearance.Color1 = newColor.Color1;
                    colorSet = true;
                }
            }

            // Apply the choice of the player he made in the game
            if (!colorSet)
            {
                bool colorSettingHasBeenFound = false;
                // The saved color is used only when no equipment set a color, and only if its guid
                // resolves to a ColorDef.
                if (!string.IsNullOrEmpty(_assassin.colorSetting))
                {
                    var colorSettingID = Main.SafeGameDb.FindGameIdFromGuid(_assassin.colorSetting);
                    if (colorSettingID != GameID.Invalid)
                    {
                        var outfitColor = Main.SafeGameDb.GetItem<ColorDef>(colorSettingID);
                        if (outfitColor != null)
                        {
                            _appearance.Color0 = outfitColor.Color0;
                            _appearance.Color1 = outfitColor.Color1;
                            colorSettingHasBeenFound = true;
                        }
                    }
                }

                // Apply the assassin color set, or the one from the humanoidset
                if (!colorSettingHasBeenFound)
                {
                    // This final step uses the first color of the current humanoid's color table,
                    // which may already be an equipment override.
                    var colorTable = Main.SafeGameDb.GetItem<ColorTableDef>(humanoid.ColorTable);
                    var outfitColor = Main.SafeGameDb.GetItem<ColorDef>(colorTable.Colors[0]);

                    _appearance.Color0 = outfitColor.Color0;
                    _appearance.Color1 = outfitColor.Color1;
                }
            }

            return humanoid;
        }

        public static void GetAssasssinPortraitData(this Assassin _assassin, out GameID _headId, out GameID _humanoidId,
            out GameID _colorId, out GameID _itemId, out bool _transparentAssassin)
        {
            // A null assassin falls back to the profile's current assassin, and
            // _transparentAssassin is set so the portrait can be shown differently.
            _transparentAssassin = false;
            if (_assassin == null)
            {
                _assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
                _transparentAssassin = true;
            }

            // Every output starts as Invalid, and any early return leaves all of them Invalid.
            _headId = GameID.Invalid;
            _humanoidId = GameID.Invalid;
            _colorId = GameID.Invalid;
            _itemId = GameID.Invalid;

            GameDB db = Main.Instance.GameDB;

            // guids
            var headGUID = new UIGUID(_assassin.headGuid);
            // An invalid head guid aborts before anything else is resolved.
            if (!headGUID.Valid)
            {
                return;
            }

            GameID headID = db.FindGameIdFromGuid(headGUID);

            // outfit
            GameID humanoidID = GameID.Invalid;
            GameID colorID = GameID.Invalid;

            // The outfit comes from the HumanoidSet slot when its element gives a modification.
            var outfitElement = _assassin.equippedElements.Find(_item => _item.slot == EInventorySlot.HumanoidSet);
            if (outfitElement != null)
            {
                AvatarData.TryGetOutfitModification(outfitElement.element, out humanoidID, out colorID);
            }

            // If the outfit is missing or either of its IDs is invalid, both IDs are replaced from
            // the assassin's saved humanoid and color guids; if any of those guids is not valid,
            // the method returns with every output still Invalid.
            if (outfitElement == null || ! GameID.IsValid(humanoidID) || !GameID.IsValid(colorID))
            {
                var humanoidGUID = new UIGUID(_assassin.humanoidGuid);
                var colorGUID = new UIGUID(_assassin.colorSetting);

                if (!headGUID.Valid || !humanoidGUID.Valid || !colorGUID.Valid)
                {
                    return;
                }

                humanoidID = db.FindGameIdFromGuid(humanoidGUID);
                colorID = db.FindGameIdFromGuid(colorGUID);
            }

            // item
            GameID itemId = GameID.Invalid;
            // The head accessory is optional; without it, _itemId stays Invalid and the other
            // results are still returned.
            var item = _assassin.equippedElements.Find(_item => _item.slot == EInventorySlot.HeadAccessory);
            if (item != null)
            {
                var gameGUID = new UIGUID(item.element.guid);
                if (gameGUID.Valid)
                {
                    itemId = db.FindGameIdFromGuid(gameGUID);

                }
            }

            // Outputs are assigned only here, so a caller never receives a partially filled set
            // from an early return.
            _headId = headID;
            _humanoidId = humanoidID;
            _colorId = colorID;
            _itemId = itemId;
        }
    }
}
