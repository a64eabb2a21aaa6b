/*
 * Maps a loot filter to a preview game ID for its contents and answers small questions about the
 * filter. A filter holding exactly one item category and nothing else maps to the unknown
 * placeholder for that equipment slot. Otherwise a filter with any mystery box type maps to a box
 * ID chosen by box type and quality, and everything else falls back to UnknownItem. The IsUniqe
 * checks treat "unique" as exactly one entry in one list and zero in the other four.
 * GetMinQualityForHeroicRank scans the template's mission loot scaling tables for the lowest
 * quality that can drop at a given rank.
 */
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Database;

using SolraDor.Utils;


namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class LootFilterExtensions
    {
        /// <summary>
        /// 아이템,리소스 등의 종류별 미리보기 GameID(UnknownItem, MysterBoxItemsRare 등)를 반환하는 함수
        /// </summary>
        /// <param name="_lootFilter">type별 previewID의 item 자원</param>>
        /// <param name="_quality">미스터리 박스 품질</param>
        /// <returns></returns>
        public static GameID GetItemDefPreview(this LootFilter _lootFilter, Quality.EQuality _quality = Quality.EQuality.Mundane)
        {
            // Fallback kept whenever nothing below matches, including unlisted item categories,
            // mystery box types other than Item or Currency, and quality values outside the five
            // listed cases.
            GameID id = GlobalGameIDs.Instance.UnknownItem;

            if (IsUniqeWeaponType(_lootFilter))
            {
                // Index 0 exists because IsUniqeWeaponType requires exactly one category.
                Item.EItemCategory itemCategory = _lootFilter.lootTypes.itemCategories[0];
                switch (itemCategory)
                {
                    case Item.EItemCategory.Sword:
                    case Item.EItemCategory.Blunt:
                    case Item.EItemCategory.Dagger:
                    case Item.EItemCategory.Polearm:
                    case Item.EItemCategory.TwoHanded:
                    // All six weapon categories share one preview ID.
                    case Item.EItemCategory.DualWield:
                        id = GlobalGameIDs.Instance.UnknownWeapon;
                        break;
                    case Item.EItemCategory.Boots:
                        id = GlobalGameIDs.Instance.UnknownBoot;
                        break;
                    case Item.EItemCategory.Legs:
                        id = GlobalGameIDs.Instance.UnknownLegs;
                        break;
                    case Item.EItemCategory.Chest:
                        id = GlobalGameIDs.Instance.UnknownChest;
                        break;
                    case Item.EItemCategory.Arms:
                        // The Arms category maps to the hidden blade preview.
                        id = GlobalGameIDs.Instance.UnknownHiddenblade;
                        break;
                    case Item.EItemCategory.Shoulder:
                        id = GlobalGameIDs.Instance.UnknownShoulder;
                        break;
                    case Item.EItemCategory.Insignia:
                        id = GlobalGameIDs.Instance.UnknownInsignia;
                        break;
                    case Item.EItemCategory.Outfit:
                        id = GlobalGameIDs.Instance.UnknownOutfit;
                        break;
                }
            }
            else if (_lootFilter.lootTypes.mysteryBoxTypes.Length > 0)
            {
                // Only the first mystery box type is used. This branch also runs when other loot
                // lists are non-empty, as long as the filter is not a single-category filter.
                EMysteryBoxType mystryBoxType = _lootFilter.lootTypes.mysteryBoxTypes[0];
                switch (mystryBoxType)
                {
                    case EMysteryBoxType.Item:
                        // The quality argument only matters for mystery boxes; it defaults to
                        // Mundane.
                        switch (_quality)
                        {
                            case Quality.EQuality.Mundane:
                                id = GlobalGameIDs.Instance.MysterBoxItemsMundane;
                                break;
                            case Quality.EQuality.Common:
                                id = GlobalGameIDs.Instance.MysterBoxItemsCommon;
                                break;
                            case Quality.EQuality.Uncommon:
                                id = GlobalGameIDs.Instance.MysterBoxItemsUncommon;
                                break;
                            case Quality.EQuality.Rare:
                                id = GlobalGameIDs.Instance.MysterBoxItemsRare;
                                break;
                            case Quality.EQuality.Perfect:
                                id = GlobalGameIDs.Instance.MysterBoxItemsPerfect;
                                break;
                        }
                        break;
                    case EMysteryBoxType.Currency:
                        switch (_quality)
                        {
                            case Quality.EQuality.Mundane:
                                id = GlobalGameIDs.Instance.MysterBoxCurrencyMundane;
                                break;
                            case Quality.EQuality.Common:
                                id = GlobalGameIDs.Instance.MysterBoxCurrencyCommon;
                                break;
                            case Quality.EQuality.Uncommon:
                                id = GlobalGameIDs.Instance.MysterBoxCurrencyUncommon;
                                break;
                            case Quality.EQuality.Rare:
                                id = GlobalGameIDs.Instance.MysterBoxCurrencyRare;
                                break;
                            case Quality.EQuality.Perfect:
                                id = GlobalGameIDs.Instance.MysterBoxCurrencyPerfect;
                                break;
                        }
                        break;
                }
            }
            return id;
        }
        
        /// <summary>
        /// 자원 Type인지 확인하는 함수
        /// 자원의 type은 아이템,자원,블루프린트가 있다 
        /// </summary>
        /// <param name="_lootFilter">type별 previewID의 item 자원</param>>
        /// <returns></returns>
        public static bool IsUniqeResourceType(this LootFilter _lootFilter)
        {
            LootTypes types = _lootFilter.lootTypes;
            // True only for exactly one resource type and nothing else; zero or two resource types
            // give false.
            return types.itemCategories.Length == 0
                   && types.blueprintTypes.Length == 0
                   && types.moduleTypes.Length == 0
                   && types.mysteryBoxTypes.Length == 0
                   && types.resourceTypes.Length == 1;
        }

        /// <summary>
        /// weapon 종류인지 확인함
        /// </summary>
        /// <param name="_lootFilter">type별 previewID의 item 자원</param>>
        /// <returns></returns>
        public static bool IsUniqeWeaponType(this LootFilter _lootFilter)
        {
            LootTypes types = _lootFilter.lootTypes;
            // Any single item category counts, not only weapons: Boots, Chest or Outfit also pass,
            // as the preview switch relies on.
            return types.itemCategories.Length == 1
                   && types.blueprintTypes.Length == 0
                   && types.moduleTypes.Length == 0
                   && types.mysteryBoxTypes.Length == 0
                   && types.resourceTypes.Length == 0;
        }

        /// <summary>
        /// 헤어로어 랭크별 최소 품질을 받아옴
        /// </summary>
        /// <param name="_templateManager">템플릿 매니저</param>
        /// <param name="_rankIdx">랭크 idx</param>
        /// <param name="_isElite">엘리트 확인</param>
        /// <returns></returns>
        public static Quality.EQuality GetMinQualityForHeroicRank(this TemplateManager _templateManager, int _rankIdx, bool _isElite)
        {
            // Starts at Perfect and only moves lower by the enum's underlying value; if no entry
            // for the rank has positive weight, Perfect is returned.
            Quality.EQuality minQuality = Quality.EQuality.Perfect;
            for (int i = 0; i < _templateManager.MissionLootScalingMapping.entries.Length; i++)
            {
                MissionLootScalingMapping.MissionFlavourEntry missionFlavor = _templateManager.MissionLootScalingMapping.entries[i];
                // Uses the elite weighting table when _isElite is set, the normal table otherwise.
                MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting rarityWeighting = _isElite ? missionFlavor.rarityWeightingElite : missionFlavor.rarityWeighting;
                if (missionFlavor != null)
                {

                    for (int j = 0; j < rarityWeighting.entries.Length; j++)
                    {
                        MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting.Entry weightingEntry = rarityWeighting.entries[j];
                        if (weightingEntry != null)
                        {
                            // Entries with zero or negative weight cannot drop and are skipped, as
                            // are entries for other ranks. Example for rank 3 with entries (3,
                            // Rare, 2.0), (3, Common, 0) and (3, Uncommon, 1.5): Common is
                            // skipped, and the result is whichever of Rare and Uncommon has the
                            // lower enum value.
                            if (weightingEntry.weight <= 0.0f || weightingEntry.rankIdx != _rankIdx)
                            {
                                continue;
                            }
                            // The minimum is taken across every mission flavour, not per flavour.
                            if (weightingEntry.quality < minQuality)
                            {
                                minQuality = weightingEntry.quality;
                            }
                        }
                    }
                }
            }
            return minQuality;
        }

        /// <summary>
        /// 타입별(weapon) 아이템 카테고리 종류를 가져옴 
        /// </summary>
        /// <param name="_lootFilter">type별 previewID의 item 자원</param>>
        /// <returns></returns>
        public static Item.EItemCategory GetItemCategory(this LootFilter _lootFilter)
        {
            // DualWield is also returned when the filter is not a single-category filter, so
            // callers cannot tell that case from a real DualWield filter.
            Item.EItemCategory category = Item.EItemCategory.DualWield;    
            // The lootTypes null check must come first, because IsUniqeWeaponType reads lootTypes
            // without checking it.
            if (_lootFilter.lootTypes != null && _lootFilter.IsUniqeWeaponType())
            {
                // IsUniqeWeaponType already requires exactly one category, so this holds whenever
                // it is reached.
                if (_lootFilter.lootTypes.itemCategories.Length > 0)
                {
                    category = _lootFilter.lootTypes.itemCategories[0];
                }
            }
            return category;
        }
    }
}
