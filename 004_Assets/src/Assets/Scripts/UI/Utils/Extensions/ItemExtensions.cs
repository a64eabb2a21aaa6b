/*
 * Extension methods behind the inventory, forge and loot screens. They classify item categories
 * and decide whether an element can be equipped, forged or sold, checking assassin level,
 * entitlements and inventory overflow. They also compute item power and sell value from the
 * StateManager template globals, build stat-difference rows between two modification lists, and
 * walk LootTemplate arrays to find, visit or turn sub-templates into preview InventoryElements.
 * Shared state comes from singletons (StateManager, Main.Instance.GameDB, LocalStorage,
 * UIDataMapper, AudioGameIds), so these methods need those singletons set up before they are
 * called.
 */
namespace Assets.Scripts.UI.Utils.Extensions
{
    using System;
    using System.Collections.Generic;
    using AcierProtocol;
    using UnityEngine;
    using SolraDor.Utils;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.UI.Screens.ModuleScreen;
    using Assets.Scripts.Database;
    using global::Database;
    using Assets.Scripts.Audio;
    using MissionSkillData = Assets.Scripts.Mission.Definitions.SkillData;
    using Assets.Scripts.Mission.Logic.Stats;
    using Assets.Scripts.Mission.Utilities;
    using Item = AcierProtocol.Item;

    public static class ItemExtensions
    {
        /// <summary>
        /// Raw integer category values compared against the enum cast in AltersVisuals; any
        /// category whose underlying value appears here counts as changing the character's look.
        /// </summary>
        private static int[] s_visualChangingItems = new int[] { 
            14, 
            2
         };

        /// <summary>
        /// Insignia is special-cased: it changes visuals only when the incoming or outgoing element
        /// is a head accessory, meaning its item definition has a prefab path. A null new or old
        /// element is skipped, so unequipping into an empty slot still works. Every other category
        /// is checked by linear search of s_visualChangingItems.
        /// </summary>
        public static bool AltersVisuals(this Item.EItemCategory _category, InventoryElement _newItem, InventoryElement _oldItem)
        {
            if (_category == Item.EItemCategory.Insignia)
            {
                if (_newItem != null && _newItem.IsHeadAccessoryItem())
                {
                    return true;
                }
                if (_oldItem != null && _oldItem.IsHeadAccessoryItem())
                {
                    return true;
                }
            }
            else
            {
                for (int i = 0; i < s_visualChangingItems.Length; i++)
                {
                    if (s_visualChangingItems[i] == (int)_category)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the element's neutral language key as a StringId and fills its placeholders
        /// from GetTitleStringMapper, so module titles can embed their first skill's value.
        /// </summary>
        public static string GetTitle(this InventoryElement _element)
        {
            return LocalizationManager.Instance.Get((StringId)_element.langKey.neutral, GetTitleStringMapper(_element));
        }

        /// <summary>
        /// Returns an empty mapper for anything without module modifications, so callers can always
        /// pass it to the localizer.
        /// </summary>
        public static StringMapper GetTitleStringMapper(this InventoryElement _element)
        {
            StringMapper mapper = new StringMapper();
            if ((_element.moduleData != null) && (_element.moduleData.modifications != null) && (_element.moduleData.modifications.Length > 0))
            {
                Modification modification = _element.moduleData.modifications[0];
                // Only the first modification feeds the placeholder; for example a module whose
                // modifications are [15, 40] yields "modules_1_skill_1_factor" = 15. The same key
                // is written by FillLootTemplatetringBuilder for loot previews.
                mapper.Add("modules_1_skill_1_factor", modification.effectValue);
            }
            return mapper;
        }

        /// <summary>
        /// Modules store a quality that is remapped through the global module quality mapping
        /// before display; every other category shows its stored quality unchanged.
        /// </summary>
        public static Quality.EQuality GetItemDisplayQuality(this InventoryElement _element)
        {
            Quality.EQuality quality = _element.quality;
            if (_element.category == EInventoryElementCategory.EModule)
            {
                ModuleQualityMapping mapping = SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.Globals.moduleQualityMapping;
                quality = mapping.GetModuleDisplayItemQuality(quality);
            }
            return quality;
        }

        /// <summary>
        /// Equivalence is by kind, not identity: two items match when their item categories match,
        /// blueprints by type, boxes and custom loot by their type fields, and modules through
        /// IsModuleEqual. Two nulls are equivalent, one null is not, and categories outside the
        /// switch always return false.
        /// </summary>
        public static bool Equivalent(this InventoryElement _element, InventoryElement _other)
        {
            if ((_element == null) && (_other == null))
            {
                return true;
            }
            if ((_element == null) || (_other == null))
            {
                return false;
            }
            if (_element.category != _other.category)
            {
                return false;
            }
            switch (_element.category)
            {
                case EInventoryElementCategory.EItem:
                    return (_element.itemData.category == _other.itemData.category);

                case EInventoryElementCategory.EModule:
                    return _element.moduleData.IsModuleEqual(_other.moduleData);

                case EInventoryElementCategory.EBlueprint:
                    return (_element.blueprintData.type == _other.blueprintData.type);

                case EInventoryElementCategory.EBox:
                    return (_element.mysteryBoxData.mysteryBoxType == _other.mysteryBoxData.mysteryBoxType);

                case EInventoryElementCategory.ECustomLoot:
                    return (_element.customLootData.customLootType == _other.customLootData.customLootType);
            }
            return false;
        }

        /// <summary>
        /// Resolves the element GUID to a GameID in the game database. The element counts as a head
        /// accessory when that ItemDef has a non-empty prefab resource path. A null element or an
        /// unresolved GUID gives false.
        /// </summary>
        public static bool IsHeadAccessoryItem(this InventoryElement _element)
        {
            GameID gameID;
            if ((_element != null) && Main.Instance.GameDB.TryFindGameIdFromGuid(_element.guid, out gameID))
            {
                ItemDef item = Main.Instance.GameDB.GetItem<ItemDef>(gameID);
                if (!string.IsNullOrEmpty(item.ItemPrefab.GetResourcePath()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Null element or assassin gives false. Items must also pass the level check, which uses
        /// the level after reduction; other categories depend only on the isEquipable flag.
        /// </summary>
        public static bool IsItemEquippable(this InventoryElement _element, Assassin _assassin)
        {
            if ((_element == null) || (_assassin == null))
            {
                return false;
            }
            if (_element.IsItem())
            {
                return (_element.isEquipable && _element.IsAssassinLevelReachedForItem(_assassin));
            }
            return _element.isEquipable;
        }

        /// <summary>
        /// Uses the reduced level from GetEquippableItemLevel, so an item of level 20 with a
        /// level-reduction modification of 3 needs only assassin level 17.
        /// </summary>
        public static bool IsAssassinLevelReachedForItem(this InventoryElement _element, Assassin _assassin)
        {
            return (_element.itemData.GetEquippableItemLevel() <= _assassin.level);
        }

        /// <summary>
        /// Both checks depend on enum ordering. UI validity excludes None, while a filter also
        /// accepts None; values ordered below None fail both.
        /// </summary>
        public static bool IsValidInUI(this Item.EItemCategory _category)
        {
            return (_category > Item.EItemCategory.None);
        }

        public static bool IsValidAsFilter(this Item.EItemCategory _category)
        {
            return (_category >= Item.EItemCategory.None);
        }

        /// <summary>
        /// Items and blueprints can be forged, but only items can start a forge, so a blueprint is
        /// shown in the forge without being a starting element.
        /// </summary>
        public static bool CanBeForged(this InventoryElement _element)
        {
            return (_element.IsItem() || _element.IsBlueprint());
        }

        public static bool CanStartForge(this InventoryElement _element)
        {
            return _element.IsItem();
        }

        /// <summary>
        /// Accepts exactly the same set as CanBeForged: items and blueprints.
        /// </summary>
        public static bool VisibleForForge(this InventoryElement _element)
        {
            return (_element.CanBeForged() || _element.IsBlueprint());
        }

        /// <summary>
        /// Orders by computed item power in ascending order. A null other sorts before this element
        /// (returns 1). If either side is not an item, the two are treated as equal, so mixed lists
        /// keep no power order between those entries.
        /// </summary>
        public static int CompareTo(this InventoryElement _item, InventoryElement _other)
        {
            if (_other == null)
            {
                return 1;
            }
            if (!_item.IsItem() || !_other.IsItem())
            {
                return 0;
            }
            int power = _item.itemData.CalculateItemPower();
            int otherPower = _other.itemData.CalculateItemPower();
            return power.CompareTo(otherPower);
        }

        /// <summary>
        /// Three conditions must all hold: equippable (including level), entitled to the slot, and,
        /// while the profile reports an inventory overflow, the assassin must have no equipped
        /// equivalent in that slot.
        /// </summary>
        public static bool CanEquipItem(this InventoryElement _element, AcierProtocol.Assassin _assassin)
        {
            return ((_element.IsItemEquippable(_assassin) && _element.EntitledToEquip()) && (!SolraDor.Utils.Singleton<StateManager>.Instance.ProfileManager.HasOverflowOfItemsInInventory || (_assassin.GetEquipedEquivalent(_element) == null)));
        }

        public static bool CanSell(this InventoryElement _item)
        {
            return _item.IsItem();
        }

        /// <summary>
        /// Returns null for anything that is not an item. For items it finds the sell entry by
        /// quality, then within it the entry for the item's level, and pays that amount in soft
        /// currency. The mapping is expected to contain an entry for each quality and level that
        /// reaches this method.
        /// </summary>
        public static Resource SellValue(this InventoryElement _item)
        {
            if (!_item.CanSell())
            {
                return null;
            }
            ItemSellMapping itemSellMapping = SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.ItemSellMapping;
            ItemSellMapping.QualityMapping qualityMapping = itemSellMapping.qualityMapping.Find(delegate (ItemSellMapping.QualityMapping _x) {
                return _x.quality == _item.quality;
            });
            ItemSellMapping.QualityMapping.LevelMapping levelMapping = qualityMapping.levelMappings.Find(delegate (ItemSellMapping.QualityMapping.LevelMapping _x) {
                return _x.level == _item.itemData.level;
            });
            Resource resource = new Resource {
                amount = levelMapping.amount,
                type = EResourceType.SoftCurrency
            };
            return resource;
        }

        /// <summary>
        /// Modules need the module-slot entitlement. Items defer to their category. Every other
        /// kind, such as blueprints or boxes, is always entitled.
        /// </summary>
        public static bool EntitledToEquip(this InventoryElement _item)
        {
            if (_item.IsModule())
            {
                return SolraDor.Utils.Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotModuleEntitlementGUID);
            }
            return (!_item.IsItem() || _item.itemData.category.EntitledToEquip());
        }

        /// <summary>
        /// Only Insignia and Outfit slots are gated by an entitlement; every other category returns
        /// true.
        /// </summary>
        public static bool EntitledToEquip(this Item.EItemCategory _category)
        {
            switch (_category)
            {
                case Item.EItemCategory.Insignia:
                    return SolraDor.Utils.Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID);

                case Item.EItemCategory.Outfit:
                    return SolraDor.Utils.Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID);
            }
            return true;
        }

        /// <summary>
        /// Reports from LocalStorage whether the entitlement for the category has already been
        /// shown. Ungated categories return true, so callers treat them as having nothing left to
        /// show.
        /// </summary>
        public static bool WasEntitledToEquipShown(this Item.EItemCategory _category)
        {
            switch (_category)
            {
                case Item.EItemCategory.Insignia:
                    return Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID);

                case Item.EItemCategory.Outfit:
                    return Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID);
            }
            return true;
        }

        /// <summary>
        /// Modules use a single fixed string id, items look up their category, and any other kind
        /// gets StringId.Invalid.
        /// </summary>
        public static StringId MissingEntitlementPopupMessage(this InventoryElement _item)
        {
            if (_item.IsModule())
            {
                return new StringId(0x1c1d);
            }
            if (_item.IsItem())
            {
                return _item.itemData.category.MissingEntitlementPopupMessage();
            }
            return StringId.Invalid;
        }

        /// <summary>
        /// Looks up the category in UIDataMapper's descriptions by its integer value; a category
        /// with no description yields StringId.Invalid.
        /// </summary>
        public static StringId MissingEntitlementPopupMessage(this Item.EItemCategory _category)
        {
            ItemCategoryDescription description;
            if (Singleton<UIDataMapper>.Instance.ItemCategoryDescriptions.TryGetValue((int)_category, out description))
            {
                return description.MissingEntitlementMessage;
            }
            return StringId.Invalid;
        }

        /// <summary>
        /// Builds comparison rows between the current item's modifications and another's. The first
        /// pass walks the current list against the other; the second, "twisted" pass walks the
        /// other list against the current one to add stats only the other has. If the other list is
        /// null, only the first pass runs and every Diff is 0.
        /// </summary>
        public static List<ModificationComparison> CompareWith(List<Modification> _itemMods, List<Modification> _otherItemMods)
        {
            List<ModificationComparison> result = new List<ModificationComparison>(_itemMods.Count + ((_otherItemMods != null) ? _otherItemMods.Count : 0));
            result.AddRange(CompareList(_itemMods, _otherItemMods, result, false));
            if (_otherItemMods != null)
            {
                // The rows from the first pass are already in result at this point, so the twisted
                // pass can skip any NameId they produced. Duplicates within a single pass are not
                // checked against each other, because that pass's rows join result only after it
                // returns.
                result.AddRange(CompareList(_otherItemMods, _itemMods, result, true));
            }
            // Final order is by StatType. List.Sort is not stable, so rows sharing a StatType may
            // come out in any order.
            result.Sort((l, r) => l.StatType.CompareTo(r.StatType));
            return result;
        }

        /// <summary>
        /// Power combines a curved and a linear part. The base stat seeds the weighting: weapons
        /// use the weapon-damage weight and armor the armor-rating weight, while other categories
        /// start at 0. Each modification adds effectValue × the skill's Rule_ItemModWeight, either
        /// to the weighting or, when plainItemPower is set, to a linear term.
        /// </summary>
        public static int CalculateItemPower(this ItemData _item)
        {
            int power = 0;
            float weighting = 0f;
            Globals globals = SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.Globals;
            if (_item.category.IsWeaponCategory())
            {
                weighting += (globals.itemModWeightWeaponDamage * _item.baseValue) * 1f;
            }
            else if (_item.category.IsArmorCategory())
            {
                weighting += (globals.itemModWeightArmorRating * _item.baseValue) * 1f;
            }
            float plainPower = 0f;
            for (int i = 0; i < _item.modifications.Length; i++)
            {
                string skillGuid = _item.modifications[i].skillGuid;
                // Modifications with an empty GUID, a "_ColorVariation" prefix or a GUID the
                // database cannot resolve add nothing to power.
                if (!string.IsNullOrEmpty(skillGuid) && !skillGuid.StartsWith("_ColorVariation"))
                {
                    GameID id = Main.Instance.GameDB.FindGameIdFromGuid(skillGuid);
                    if (id != GameID.Invalid)
                    {
                        MissionSkillData.SkillDefinition definition = Main.Instance.GameDB.GetItem<MissionSkillData.SkillDefinition>(id);
                        // The skill definition's Name must parse as a SkillTypes value; its rule
                        // definition provides the per-point weight.
                        MissionSkillData.ISkillDefinition skillDefinition = Assets.Scripts.Mission.Logic.Helpers.GetDefinition(definition.Name.ToEnum<SkillTypes>());
                        float modWeight = skillDefinition.RuleDefinition.Get_float(StatTypes.EStatType.Rule_ItemModWeight);
                        if (_item.modifications[i].plainItemPower)
                        {
                            plainPower += _item.modifications[i].effectValue * modWeight;
                        }
                        else
                        {
                            weighting += _item.modifications[i].effectValue * modWeight;
                        }
                    }
                }
            }
            // For example, weighting 100, exponent 0.5, factor 2 and plain power 3.2 give 100^0.5
            // = 10, × 2 = 20, + 3.2 = 23.2, and CeilToInt rounds that up to 24.
            power = Mathf.CeilToInt((Mathf.Pow(weighting, globals.itemPowerExponential) * globals.itemPowerFactor) + plainPower);
            return power;
        }

        /// <summary>
        /// Subtracts the value of the first modification whose skill GUID equals the global
        /// level-reduction skill. For example, level 12 with a reduction of 4 gives 8. The result
        /// is not clamped, so a large reduction can go below zero.
        /// </summary>
        public static int GetEquippableItemLevel(this ItemData _data)
        {
            int level = _data.level;
            string itemLevelReductionSkillGuid = SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.Globals.itemLevelReductionSkillGuid;
            Modification levelReductionModification = _data.modifications.Find(x => x.skillGuid == itemLevelReductionSkillGuid);
            if (levelReductionModification != null)
            {
                level -= levelReductionModification.effectValue;
            }
            return level;
        }

        /// <summary>
        /// Skips colour variations, the level-reduction skill and the item-power-bonus skill, so
        /// they never appear as stat rows. Client modifiers are compared through skill previews;
        /// all other modifiers are compared by their module modifier type.
        /// </summary>
        private static IEnumerable<ModificationComparison> CompareList(List<Modification> _lhs, List<Modification> _rhs, List<ModificationComparison> _result, bool _twisted)
        {
            List<ModificationComparison> comparison = new List<ModificationComparison>();
            for (int index = 0; index < _lhs.Count; index++)
            {
                Modification leftMod = _lhs[index];
                if ((!leftMod.skillGuid.StartsWith("_ColorVariation") && (leftMod.skillGuid != SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.Globals.itemLevelReductionSkillGuid)) && (leftMod.skillGuid != SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.Globals.itemPowerBonusSkillGuid))
                {
                    ModificationComparison item = null;
                    if (leftMod.moduleModifier == EModuleModifier.EClientModifier)
                    {
                        item = CompareClientModifier(leftMod, _rhs, _result, _twisted);
                    }
                    else
                    {
                        item = CompareOtherModifier(leftMod, _rhs, _result, _twisted);
                    }
                    if (item != null)
                    {
                        comparison.Add(item);
                    }
                }
            }
            return comparison;
        }

        /// <summary>
        /// Pairs the left modification with the right-hand one that has the same skill GUID, and
        /// gets a skill preview for each side from the effect value.
        /// </summary>
        private static ModificationComparison CompareClientModifier(Modification _leftMod, List<Modification> _rhs, List<ModificationComparison> _result, bool _twisted)
        {
            GameDB gameDB = Main.Instance.GameDB;
            GameID id = gameDB.FindGameIdFromGuid(_leftMod.skillGuid);
            MissionSkillData.SkillDefinition skillDef = gameDB.GetItem<MissionSkillData.SkillDefinition>(id);
            Modification rightMod = (_rhs == null) ? null : _rhs.Find(x => x.skillGuid == _leftMod.skillGuid);
            MissionSkillData data = Singleton<MissionSkillData>.Instance;
            MissionSkillData.SkillPreview leftSkillPreview = data.GetSkillPreview(_leftMod.skillGuid, (float)_leftMod.effectValue, false);
            MissionSkillData.SkillPreview rightSkillPreview = (rightMod != null) ? data.GetSkillPreview(rightMod.skillGuid, (float)rightMod.effectValue, false) : null;
            // In the twisted pass, a stat that has a preview on both sides was already paired from
            // the first pass, so it is not emitted again.
            if (_twisted && ((leftSkillPreview != null) && (rightSkillPreview != null)))
            {
                return null;
            }
            // A stat with no preview on either side produces no row.
            if ((leftSkillPreview == null) && (rightSkillPreview == null))
            {
                return null;
            }
            // A row whose NameId is already in the earlier pass's results is dropped.
            StringId key = ModuleFormatHelper.BuildUnitRawKey(_leftMod);
            if (_result.Find(x => x.NameId == key) != null)
            {
                return null;
            }
            // Value is the current item's magnitude, or 0 when only the other item has the stat.
            // Diff is 0 without another list. In the twisted pass Diff is the negated magnitude of
            // the stat the current item lacks; otherwise it is the left preview compared with the
            // right preview, which may be null. Type and unit come from the left preview when it
            // exists, else from the right.
            ModificationComparison comparison = new ModificationComparison
            {
                NameId = key,
                Value = (_twisted || (leftSkillPreview == null)) ? 0f : leftSkillPreview.Magnitude,
                Diff = ((_rhs == null) || (leftSkillPreview == null)) ? 0f : (_twisted ? -leftSkillPreview.Magnitude : leftSkillPreview.CompareMagnitude(rightSkillPreview)),
                StatType = (leftSkillPreview == null) ? rightSkillPreview.StatType : leftSkillPreview.StatType,
                StatUnit = (leftSkillPreview == null) ? StatTypes.GetStatUnit(rightSkillPreview.RuleStatType) : StatTypes.GetStatUnit(leftSkillPreview.RuleStatType),
                ModuleModifierType = _leftMod.moduleModifier
            };
            return comparison;
        }

        /// <summary>
        /// Pairs by module modifier type rather than by skill GUID, and always reports the unit as
        /// Chance. Example: left 15 and right 10 give Diff 5, and left 15 with no match gives Diff
        /// 15. In the twisted pass a left value of 8 gives Value 0 and Diff -8, whether or not the
        /// current item has a match.
        /// </summary>
        private static ModificationComparison CompareOtherModifier(Modification _leftMod, List<Modification> _rhs, List<ModificationComparison> _result, bool _twisted)
        {
            StringId id = ModuleFormatHelper.BuildUnitRawKey(_leftMod);
            if (_result.Find(x => x.NameId == id) == null)
            {
                Modification rightMod = (_rhs == null) ? null : _rhs.Find(_mod => _mod.moduleModifier == _leftMod.moduleModifier);
                int diff = _leftMod.effectValue;
                if (rightMod != null)
                {
                    diff = _leftMod.effectValue - rightMod.effectValue;
                }
                ModificationComparison comparison = new ModificationComparison
                {
                    NameId = id,
                    Value = _twisted ? 0 : _leftMod.effectValue,
                    Diff = (_rhs == null) ? 0 : (_twisted ? -_leftMod.effectValue : diff),
                    StatUnit = StatTypes.EStatUnit.Chance,
                    ModuleModifierType = _leftMod.moduleModifier
                };
                return comparison;
            }
            return null;
        }

        /// <summary>
        /// Uses the template's maxValue as the effect, so a modification built from loot shows the
        /// top of its roll range.
        /// </summary>
        public static Modification Clone(this LootTemplate.ItemTemplate.ModStaticTemplate _mod)
        {
            return new Modification
            {
                effectValue = _mod.maxValue,
                skillGuid = _mod.skillGuid,
                moduleModifier = _mod.moduleModifier,
                plainItemPower = _mod.plainItemPower
            };
        }

        /// <summary>
        /// Copies field by field into a new Modification, so later edits to the copy, such as
        /// summing in UniqueModifiers, leave the source item's data untouched.
        /// </summary>
        public static Modification Clone(this Modification _mod)
        {
            return new Modification
            {
                effectValue = _mod.effectValue,
                skillGuid = _mod.skillGuid,
                moduleModifier = _mod.moduleModifier,
                plainItemPower = _mod.plainItemPower
            };
        }

        /// <summary>
        /// Merges modifications that share a skill GUID by summing their effect values, for example
        /// [A:5, A:3, B:2] becomes [A:8, B:2]. The weapon-damage bonus on a weapon and the
        /// armor-rating bonus on armor are folded into _baseValue through the ref parameter. Those
        /// bonus modifications are never added to the list, so every occurrence of them goes to the
        /// base value.
        /// </summary>
        public static List<Modification> UniqueModifiers(this ItemData _item, ref int _baseValue)
        {
            List<Modification> uniqueModifications = new List<Modification>(_item.modifications.Length);
            bool isWeaponType = _item.category.IsWeaponCategory();
            bool isArmorType = _item.category.IsArmorCategory();
            for (int i = 0; i < _item.modifications.Length; i++)
            {
                Modification existingMod = uniqueModifications.Find(x => x.skillGuid == _item.modifications[i].skillGuid);
                if (existingMod == null)
                {
                    if ((isWeaponType && (_item.modifications[i].skillGuid == GlobalGameIDs.WeaponDamageBonusSkillGuidStr)) || (isArmorType && (_item.modifications[i].skillGuid == GlobalGameIDs.ArmorRatingBonusSkillGuidStr)))
                    {
                        _baseValue += _item.modifications[i].effectValue;
                    }
                    else
                    {
                        // Cloning here is what lets the summing below change the list entry
                        // without writing into _item.modifications.
                        uniqueModifications.Add(_item.modifications[i].Clone());
                    }
                }
                else
                {
                    existingMod.effectValue += _item.modifications[i].effectValue;
                }
            }
            return uniqueModifications;
        }

        /// <summary>
        /// Multi-key order with fallbacks, returning 0 only when all keys tie: higher level first
        /// when B is an item, then category ascending, then higher quality, then higher base value
        /// when B is an item, then higher neutral language key.
        /// </summary>
        public static int CompareItem(this InventoryElement _itemA, InventoryElement _itemB)
        {
            if (_itemB.IsItem() && (_itemB.itemData.level != _itemA.itemData.level))
            {
                return _itemB.itemData.level.CompareTo(_itemA.itemData.level);
            }
            if (_itemA.category != _itemB.category)
            {
                return _itemA.category.CompareTo(_itemB.category);
            }
            if (_itemB.quality != _itemA.quality)
            {
                return _itemB.quality.CompareTo(_itemA.quality);
            }
            if (_itemB.IsItem() && (_itemB.itemData.baseValue != _itemA.itemData.baseValue))
            {
                return _itemB.itemData.baseValue.CompareTo(_itemA.itemData.baseValue);
            }
            if (_itemA.langKey.neutral != _itemB.langKey.neutral)
            {
                return _itemB.langKey.neutral.CompareTo(_itemA.langKey.neutral);
            }
            return 0;
        }

        /// <summary>
        /// Both module data objects must be non-null, so two nulls are not equal. Type, duration,
        /// duration type and expiry timestamp must all match; modifications are not compared.
        /// </summary>
        public static bool IsModuleEqual(this ModuleData _itemA, ModuleData _itemB)
        {
            return ((((_itemA != null) && (_itemB != null)) && (((_itemA.moduleType == _itemB.moduleType) && (_itemA.duration == _itemB.duration)) && (_itemA.durationType == _itemB.durationType))) && (_itemA.expireTimeStamp == _itemB.expireTimeStamp));
        }

        /// <summary>
        /// Each LootTemplate wraps one or more optional sub-templates. The GetFirst* helpers return
        /// the first wrapper whose sub-template of the requested kind is set, or null if none is.
        /// </summary>
        public static LootTemplate GetFirstItemTemplateWrapper(this LootTemplate[] _lootTemplates)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].itemTemplate != null)
                {
                    return _lootTemplates[i];
                }
            }
            return null;
        }

        public static LootTemplate.ItemTemplate GetFirstItemTemplate(this LootTemplate[] _lootTemplates)
        {
            LootTemplate wrapper = _lootTemplates.GetFirstItemTemplateWrapper();
            return (wrapper == null) ? null : wrapper.itemTemplate;
        }

        /// <summary>
        /// Runs the action on every item sub-template and returns how many there were. A null
        /// action is allowed and turns the call into a plain count; the other DoFor* helpers below
        /// follow the same pattern for their sub-template kind.
        /// </summary>
        public static int DoForItemTemplates(this LootTemplate[] _lootTemplates, Action<LootTemplate.ItemTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].itemTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i].itemTemplate);
                    }
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Passes the whole wrapper rather than the box sub-template, so the action can read shared
        /// fields such as keys or quality.
        /// </summary>
        public static int DoForMysteryBoxTemplateWrappers(this LootTemplate[] _lootTemplates, Action<LootTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].mysteryBoxTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i]);
                    }
                    count++;
                }
            }
            return count;
        }

        public static int DoForMysteryBoxTemplates(this LootTemplate[] _lootTemplates, Action<LootTemplate.MysteryBoxTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].mysteryBoxTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i].mysteryBoxTemplate);
                    }
                    count++;
                }
            }
            return count;
        }

        public static int DoForItemTemplateWrappers(this LootTemplate[] _lootTemplates, Action<LootTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].itemTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i]);
                    }
                    count++;
                }
            }
            return count;
        }

        public static LootTemplate GetFirstResourceTemplateWrapper(this LootTemplate[] _lootTemplates)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].resourceTemplate != null)
                {
                    return _lootTemplates[i];
                }
            }
            return null;
        }

        public static LootTemplate.ResourceTemplate GetFirstResourceTemplate(this LootTemplate[] _lootTemplates)
        {
            LootTemplate wrapper = _lootTemplates.GetFirstResourceTemplateWrapper();
            return (wrapper == null) ? null : wrapper.resourceTemplate;
        }

        public static int DoForResourceTemplates(this LootTemplate[] _lootTemplates, Action<LootTemplate.ResourceTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].resourceTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i].resourceTemplate);
                    }
                    count++;
                }
            }
            return count;
        }

        public static int DoForResourceTemplateWrappers(this LootTemplate[] _lootTemplates, Action<LootTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].resourceTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i]);
                    }
                    count++;
                }
            }
            return count;
        }

        public static LootTemplate GetFirstModuleTemplateWrapper(this LootTemplate[] _lootTemplates)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].moduleTemplate != null)
                {
                    return _lootTemplates[i];
                }
            }
            return null;
        }

        public static LootTemplate GetFirstMysteryBoxTemplateWrapper(this LootTemplate[] _lootTemplates)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].mysteryBoxTemplate != null)
                {
                    return _lootTemplates[i];
                }
            }
            return null;
        }

        public static LootTemplate.ModuleTemplate GetFirstModuleTemplate(this LootTemplate[] _lootTemplates)
        {
            LootTemplate wrapper = _lootTemplates.GetFirstModuleTemplateWrapper();
            return (wrapper == null) ? null : wrapper.moduleTemplate;
        }

        /// <summary>
        /// Returns the wrapper itself, not its mysteryBoxTemplate, so callers read the box
        /// sub-template from the result.
        /// </summary>
        public static LootTemplate GetFirstMysteryBoxTemplate(this LootTemplate[] _lootTemplates)
        {
            LootTemplate wrapper = _lootTemplates.GetFirstMysteryBoxTemplateWrapper();
            return (wrapper == null) ? null : wrapper;
        }

        public static int DoForModuleTemplates(this LootTemplate[] _lootTemplates, Action<LootTemplate.ModuleTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].moduleTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i].moduleTemplate);
                    }
                    count++;
                }
            }
            return count;
        }

        public static int DoForModuleTemplateWrappers(this LootTemplate[] _lootTemplates, Action<LootTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].moduleTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i]);
                    }
                    count++;
                }
            }
            return count;
        }

        public static int DoForEntitlementTemplateWrappers(this LootTemplate[] _lootTemplates, Action<LootTemplate> _action)
        {
            int count = 0;
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].entitlementTemplate != null)
                {
                    if (_action != null)
                    {
                        _action(_lootTemplates[i]);
                    }
                    count++;
                }
            }
            return count;
        }

        public static LootTemplate GetFirstBlueprintTemplateWrapper(this LootTemplate[] _lootTemplates)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                if (_lootTemplates[i].blueprintTemplate != null)
                {
                    return _lootTemplates[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Like GetFirstMysteryBoxTemplate, this hands back the wrapper rather than the blueprint
        /// sub-template.
        /// </summary>
        public static LootTemplate GetFirstBlueprintTemplate(this LootTemplate[] _lootTemplates)
        {
            return _lootTemplates.GetFirstBlueprintTemplateWrapper();
        }

        /// <summary>
        /// Calls FillLootTemplatetringBuilder on every template in array order; each one with
        /// module skills writes the same placeholder key.
        /// </summary>
        public static void FillLootTemplateStringBuilder(this LootTemplate[] _lootTemplates, ref StringMapper _stringMapper)
        {
            for (int i = 0; i < _lootTemplates.Length; i++)
            {
                _lootTemplates[i].FillLootTemplatetringBuilder(ref _stringMapper);
            }
        }

        /// <summary>
        /// Only module templates that have at least one skill contribute, using the first skill's
        /// effect value for the title placeholder, the same key GetTitleStringMapper fills for
        /// owned modules.
        /// </summary>
        public static void FillLootTemplatetringBuilder(this LootTemplate _lootTemplates, ref StringMapper _stringMapper)
        {
            if (_lootTemplates.moduleTemplate != null)
            {
                LootTemplate.ModuleTemplate temp = _lootTemplates.moduleTemplate;
                if ((temp != null) && (temp.skills.Length > 0))
                {
                    _stringMapper.Add("modules_1_skill_1_factor", temp.skills[0].effectValue);
                }
            }
        }

        /// <summary>
        /// Exactly these six categories count as weapons; the equip-sound switch further down
        /// groups the same six.
        /// </summary>
        public static bool IsWeaponCategory(this Item.EItemCategory _itemCategory)
        {
            switch (_itemCategory)
            {
                case Item.EItemCategory.Blunt:
                case Item.EItemCategory.Dagger:
                case Item.EItemCategory.Polearm:
                case Item.EItemCategory.TwoHanded:
                case Item.EItemCategory.DualWield:
                case Item.EItemCategory.Sword:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Armor is everything that is not None, not a weapon and not Outfit, so Insignia and
        /// Shoulder also count as armor for power and base-value rules.
        /// </summary>
        public static bool IsArmorCategory(this Item.EItemCategory _itemCategory)
        {
            if (_itemCategory == Item.EItemCategory.None)
            {
                return false;
            }
            return (!_itemCategory.IsWeaponCategory() && (_itemCategory != Item.EItemCategory.Outfit));
        }

        public static bool IsMysteryBox(this LootTemplate _template)
        {
            return (_template.mysteryBoxTemplate != null);
        }

        /// <summary>
        /// In single-item mode the array must hold exactly one template and that one must be a box;
        /// otherwise any box in the array is enough. An empty array gives false in both modes.
        /// </summary>
        public static bool IsMysteryBox(this LootTemplate[] _templates, bool _isSingleItem = true)
        {
            if (_isSingleItem)
            {
                return ((_templates.Length == 1) && _templates[0].IsMysteryBox());
            }
            for (int index = 0; index < _templates.Length; index++)
            {
                if (_templates[index].mysteryBoxTemplate != null)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsBluePrint(this LootTemplate _template)
        {
            return (_template.blueprintTemplate != null);
        }

        /// <summary>
        /// Same two modes as IsMysteryBox, applied to blueprint sub-templates.
        /// </summary>
        public static bool IsBluePrint(this LootTemplate[] _templates, bool _isSingleItem = true)
        {
            if (_isSingleItem)
            {
                return ((_templates.Length == 1) && _templates[0].IsBluePrint());
            }
            for (int index = 0; index < _templates.Length; index++)
            {
                if (_templates[index].blueprintTemplate != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Requires an entitlement template whose GUID the codex manager maps to a codex
        /// definition; other entitlements give false.
        /// </summary>
        public static bool IsCodexEntitlement(this LootTemplate _template)
        {
            return ((_template.entitlementTemplate != null) && (SolraDor.Utils.Singleton<StateManager>.Instance.CodexManager.GetCodexDefinitionByEntitlementGuid(_template.entitlementTemplate.gameIdGuid) != null));
        }

        public static bool IsCustomItemType(this LootTemplate _template, ECustomLootTemplateType _type)
        {
            return ((_template.customTemplate != null) && (_template.customTemplate.type == _type));
        }

        /// <summary>
        /// Same single-or-any rule as IsMysteryBox, matching custom templates of the given type.
        /// </summary>
        public static bool IsCustomItemType(this LootTemplate[] _templates, ECustomLootTemplateType _type, bool _isSingleItem = true)
        {
            if (_isSingleItem)
            {
                return (((_templates.Length == 1) && (_templates[0].customTemplate != null)) && (_templates[0].customTemplate.type == _type));
            }
            for (int index = 0; index < _templates.Length; index++)
            {
                if ((_templates[index].customTemplate != null) && (_templates[index].customTemplate.type == _type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a preview InventoryElement that exists only on the client, with empty id and
        /// template name and a creation time of 0. The first description and name keys are used, or
        /// -1 when a template has none.
        /// </summary>
        public static InventoryElement GetItemFromLootTemplate(this LootTemplate _template, int _amountMultiplier = 1)
        {
            int neutral = -1;
            if (_template.descKeys.Length > 0)
            {
                neutral = _template.descKeys[0];
            }
            int nameKey = -1;
            if (_template.nameKeys.Length > 0)
            {
                nameKey = _template.nameKeys[0];
            }
            // Stack size is the template count times the multiplier, for example a box template
            // with maxAmount 3 and multiplier 2 gives 6.
            InventoryElement result = new InventoryElement {
                createdAt = 0L,
                debugRollCode = "FakeItem",
                descriptionlangKey = new LangKey { neutral = neutral },
                guid = _template.guid,
                id = string.Empty,
                langKey = new LangKey { neutral = nameKey },
                quality = _template.quality,
                stackSize = _template.GetItemStackCount() * _amountMultiplier,
                templateName = string.Empty,
                itemData = null,
                moduleData = null,
                mysteryBoxData = null,
                blueprintData = null
            };
            // Each Copy step sets category and data only when its sub-template exists. If several
            // are present, the later step's category wins, with blueprint last. With none present
            // the category stays at its default.
            result.CopyItemModificationsToItem(_template.itemTemplate, _template.level);
            result.CopyModuleSkillToModule(_template.moduleTemplate);
            result.CopyMysteryBox(_template.mysteryBoxTemplate);
            result.CopyCustomLoot(_template.customTemplate);
            result.CopyBlueprint(_template.blueprintTemplate);
            return result;
        }

        /// <summary>
        /// Checks blueprint, box, module and custom sub-templates in that order and uses the first
        /// one's maxAmount; items, resources and anything else count as 1.
        /// </summary>
        private static int GetItemStackCount(this LootTemplate _template)
        {
            int count = 1;
            if (_template.blueprintTemplate != null)
            {
                count = (int)_template.blueprintTemplate.maxAmount;
            }
            else if (_template.mysteryBoxTemplate != null)
            {
                count = (int)_template.mysteryBoxTemplate.maxAmount;
            }
            else if (_template.moduleTemplate != null)
            {
                count = (int)_template.moduleTemplate.maxAmount;
            }
            else if (_template.customTemplate != null)
            {
                count = (int)_template.customTemplate.maxAmount;
            }
            else
            {
                count = 1;
            }
            return count;
        }

        /// <summary>
        /// Level comes from the wrapper rather than the item sub-template. Base value uses the
        /// maximum roll, and preset modifications are cloned at their max values.
        /// </summary>
        private static void CopyItemModificationsToItem(this InventoryElement _item, LootTemplate.ItemTemplate _itemTemplate, int _level)
        {
            if (_itemTemplate != null)
            {
                _item.category = EInventoryElementCategory.EItem;
                _item.itemData = new ItemData {
                    baseValue = _itemTemplate.maxBaseStatValue,
                    level = _level,
                    category = _itemTemplate.category,
                    modifications = new Modification[_itemTemplate.presetMods.Length]
                };
                for (int i = 0; i < _itemTemplate.presetMods.Length; i++)
                {
                    LootTemplate.ItemTemplate.ModStaticTemplate mod = _itemTemplate.presetMods[i];
                    _item.itemData.modifications[i] = mod.Clone();
                }
            }
        }

        /// <summary>
        /// The expiry timestamp is 0 because nothing is owned yet. Each skill is cloned so the
        /// preview never shares Modification instances with the template.
        /// </summary>
        private static void CopyModuleSkillToModule(this InventoryElement _module, LootTemplate.ModuleTemplate _moduleTemplate)
        {
            if (_moduleTemplate != null)
            {
                _module.category = EInventoryElementCategory.EModule;
                _module.moduleData = new ModuleData {
                    duration = _moduleTemplate.duration,
                    durationType = _moduleTemplate.durationType,
                    expireTimeStamp = 0L,
                    moduleType = _moduleTemplate.type,
                    modifications = new Modification[_moduleTemplate.skills.Length]
                };
                for (int i = 0; i < _moduleTemplate.skills.Length; i++)
                {
                    Modification mod = _moduleTemplate.skills[i];
                    _module.moduleData.modifications[i] = mod.Clone();
                }
            }
        }

        private static void CopyMysteryBox(this InventoryElement _box, LootTemplate.MysteryBoxTemplate _boxTemplate)
        {
            if (_boxTemplate != null)
            {
                _box.category = EInventoryElementCategory.EBox;
                _box.mysteryBoxData = new MysteryBoxData {
                    mysteryBoxType = _boxTemplate.type
                };
            }
        }

        private static void CopyCustomLoot(this InventoryElement _box, LootTemplate.CustomTemplate _customTemplate)
        {
            if (_customTemplate != null)
            {
                _box.category = EInventoryElementCategory.ECustomLoot;
                _box.customLootData = new CustomLootData {
                    customLootType = _customTemplate.type
                };
            }
        }

        private static void CopyBlueprint(this InventoryElement _blueprint, LootTemplate.BlueprintTemplate _blueprintTemplate)
        {
            if (_blueprintTemplate != null)
            {
                _blueprint.category = EInventoryElementCategory.EBlueprint;
                _blueprint.blueprintData = new BlueprintData {
                    type = _blueprintTemplate.type
                };
            }
        }

        /// <summary>
        /// Chooses the equip sound from element kind and item category. Weapons, armor (chest,
        /// legs, arms) and insignia have their own sounds, and an insignia that is a head accessory
        /// gets a separate one. None, Shoulder and Outfit use the cloth sound; modules and
        /// blueprints have their own, and anything else uses the generic equip sound.
        /// </summary>
        public static GameID GetEquipSoundGameIDByItemType(this InventoryElement _item)
        {
            GameID weaponEquipSoundGameID;
            switch (_item.category)
            {
                case EInventoryElementCategory.EItem:
                    switch (_item.itemData.category)
                    {
                        case Item.EItemCategory.Blunt:
                        case Item.EItemCategory.Dagger:
                        case Item.EItemCategory.Polearm:
                        case Item.EItemCategory.TwoHanded:
                        case Item.EItemCategory.DualWield:
                        case Item.EItemCategory.Sword:
                            weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_weapon;
                            break;

                        case Item.EItemCategory.Chest:
                        case Item.EItemCategory.Legs:
                        case Item.EItemCategory.Arms:
                            weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_armour;
                            break;

                        case Item.EItemCategory.Insignia:
                            if (_item.IsHeadAccessoryItem())
                            {
                                weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_bf_inventory_equip_piratestuff;
                            }
                            else
                            {
                                weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_insignia;
                            }
                            break;

                        case Item.EItemCategory.None:
                        case Item.EItemCategory.Shoulder:
                        case Item.EItemCategory.Outfit:
                            weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_cloth;
                            break;

                        default:
                            weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_equip;
                            break;
                    }
                    break;

                case EInventoryElementCategory.EModule:
                    weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_booster;
                    break;

                case EInventoryElementCategory.EBlueprint:
                    weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_blueprints;
                    break;

                default:
                    weaponEquipSoundGameID = Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_equip;
                    break;
            }
            return weaponEquipSoundGameID;
        }

        /// <summary>
        /// Returns the loot filters of the first mapping entry for the mission kind, or null when
        /// no entry matches.
        /// </summary>
        public static LootFilter[] GetLootFiltersForContractMissionKind(this EMissionKind missionKind)
        {
            foreach (MissionTypeLootMapping.Entry _entry in SolraDor.Utils.Singleton<StateManager>.Instance.TemplateManager.MissionTypeLootMapping.entries)
            {
                if (_entry.missionKind == missionKind)
                {
                    return _entry.lootFilters;
                }
            }
            return null;
        }

        /// <summary>
        /// One stat row produced by CompareWith. Value is the current item's amount (0 for stats
        /// only the other item has), Diff is the change relative to the other item, and StatType is
        /// the sort key; CompareOtherModifier leaves StatType unset.
        /// </summary>
        public class ModificationComparison
        {
            public StringId NameId;
            public float Value;
            public float Diff;
            public StatTypes.EStatType StatType;
            public StatTypes.EStatUnit StatUnit;
            public AcierProtocol.EModuleModifier ModuleModifierType;
        }
    }
}
