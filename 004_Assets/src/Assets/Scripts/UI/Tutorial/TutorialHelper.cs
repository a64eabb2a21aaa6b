/*
 * Static helper for the tutorial: it holds tutorial constants and identifiers read from the
 * templates, lookups over the user profile, the tutorial manager and the mail cache, and a family
 * of ConditionAllowShow predicates. Every predicate starts with ConditionDefaultCheck. That check
 * requires InAnimus, a current category step equal to the flow's Index, and optionally a
 * previously active flow. Each predicate then adds one specific test on inventory, resources,
 * screen or entitlements. Two nested comparers can be installed on the inventory handler so that
 * chosen items sort in front, falling back to ItemCompareDefault for the rest.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network.Missions;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AcierProtocol;
using UnityEngine;
using CurrencyDescription = Assets.Scripts.UI.Utils.CurrencyDescription;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Tutorial
{
    /// <summary>
    /// All members are constants, static members or nested types, so the helper is used without
    /// creating an instance.
    /// </summary>
    class TutorialHelper
    {
        public const AcierProtocol.EEra kDefaultEra = AcierProtocol.EEra.Italy;
        public const string kDefaultRegionGameId = "0ab7ec1e-66cd-403a-bef7-622fa6f004b2";
        /// <summary>
        /// JustFinishedFirstStoryMissionInTutorial lowercases this name and looks for it inside the
        /// mission base name.
        /// </summary>
        public const string kDefaultMissionName = "story_0001";

        public const string kDefaultButtonHighlightPrefab = "UI/Misc/ButtonHighlight";

        public const float kDefaultPopupFadeInDelay = 1.0f;
        public const float kDefaultHighlightFadeInDelay = 1.5f;

        public const int kNumberEncryptedItemsNeeded = 15;
        public const int kNumberWeaponHacksNeeded = 1;
        public const int kNumberDecryptAlgorithmsNeeded = 1;

        public const int kShopTutorialTriggerAssassinLevel = 3;
        /// <summary>
        /// Compared with the neutral field of a mail subject key; the body constant below must
        /// match on the same mail for the trigger to count.
        /// </summary>
        public const int kShopTutorialTriggerMailHeaderId = 4668;
        public const int kShopTutorialTriggerMailBodyId = 4670;

        public const int kForgeLevel = 5;
        public const AcierProtocol.Quality.EQuality kForgeQuality = AcierProtocol.Quality.EQuality.Common;

        public const int kQuestInfoTutorialTriggerHeroicRankToSelect = 1;

        /// <summary>
        /// The two fake-train getters shift this many points from available to spent, so skill
        /// point displays can show training before any real training happens.
        /// </summary>
        public const int FakeTrainingSkillPointsCost = 1;

        public const int HeroicRankToBeBoughtInTutorial = 1;

        /// <summary>
        /// Each property reads the template globals on every access instead of caching them, so the
        /// values follow whatever templates StateManager currently holds. Below, the equip and
        /// forge values are matched as inventory technical names and the shop values are used as
        /// shop bundle ids.
        /// </summary>
        public static string TutorialCampaignId { get { return StateManager.Instance.TemplateManager.Globals.tutorialCampaignGuidStr; } }
        public static string TutorialEquipItem { get { return StateManager.Instance.TemplateManager.Globals.tutorialEquipItemGuidStr; } }
        public static string TutorialEquipModule { get { return StateManager.Instance.TemplateManager.Globals.tutorialEquipModuleGuidStr; } }
        public static string TutorialShopSpecialItem { get { return StateManager.Instance.TemplateManager.Globals.tutorialShopSpecialItemGuidStr; } }
        public static string TutorialShopItemToHide { get { return StateManager.Instance.TemplateManager.Globals.tutorialShopItemToHideGuidStr; } }
        public static string TutorialShopHeroicRank1Item { get { return StateManager.Instance.TemplateManager.Globals.tutorialShopHeroicRank1GuidStr; } }

        public static string TutorialForgeItemOne { get { return StateManager.Instance.TemplateManager.Globals.tutorialForgeItemOneGuidStr; } }
        public static string TutorialForgeItemTwo { get { return StateManager.Instance.TemplateManager.Globals.tutorialForgeItemTwoGuidStr; } }

        /// <summary>
        /// Linear scan of the profile's tutorial categories. With duplicate entries the first match
        /// wins, and null is returned when the category is absent.
        /// </summary>
        public static AcierProtocol.Tutorial.Category GetProfileTutorialCategory(AcierProtocol.UserProfile _profile, AcierProtocol.ETutorialCategory _category)
        {
            for (int count = _profile.tutorial.categories.Length, i = 0; i < count; ++i)
            {
                var categoryComplete = _profile.tutorial.categories[i];
                if (categoryComplete.category == _category)
                {
                    return categoryComplete;
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match linear scan, over the template category mapping instead of the profile;
        /// null when no entry names the category.
        /// </summary>
        public static TutorialCategoryMapping.Entry GetCategoryMapping(ETutorialCategory _category)
        {
            TutorialCategoryMapping categoryMapping = StateManager.Instance.TemplateManager.TutorialCategoryMapping;
            for (int i = 0; i < categoryMapping.entries.Length; ++i)
            {
                TutorialCategoryMapping.Entry entry = categoryMapping.entries[i];
                if (entry.tutorialCategory == _category)
                {
                    return entry;
                }
            }
            return null;
        }

        //You have the category unlocked
        public static bool OwningRequiredEntitlements(ETutorialCategory _category)
        {
            // The decision is delegated to EntitlementManager.HasEntitlements with the mapping's
            // required list.
            string[] reqEntitlements = TutorialHelper.GetCategoryMapping(_category).reqEntitlements;
            EntitlementManager entitlementManager = StateManager.Instance.ProfileManager.EntitlementManager;
            return entitlementManager.HasEntitlements(reqEntitlements);
        }

        //You have finished the category
        public static bool OwningFinishedEntitlements(ETutorialCategory _category)
        {
            // Finishing is judged from owning the entitlements the category grants, not from the
            // profile's tutorial progress.
            string[] grantedEntitlements = TutorialHelper.GetCategoryMapping(_category).grantedEntitlements;
            EntitlementManager entitlementManager = StateManager.Instance.ProfileManager.EntitlementManager;
            return entitlementManager.HasEntitlements(grantedEntitlements);
        }

        public static int GetCurrentAssassinLevel()
        {
            // Minus one is the result when no assassin is selected, which keeps it apart from any
            // real level.
            int currentLevel = -1;
            Assassin _assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
            if (_assassin != null)
            {
                currentLevel = _assassin.level;
            }
            return currentLevel;
        }

        public static int AssassinEquippedItemCount()
        {
            // Zero is returned when there is no current assassin, the same as an assassin with
            // nothing equipped.
            int count = 0;
            if(StateManager.Instance.ProfileManager.CurrentAssassin != null)
            {
                count = StateManager.Instance.ProfileManager.CurrentAssassin.equippedElements.Length;
            }
            return count;
        }

        /// <summary>
        /// Scans the cached mail headers for a mail whose subject and body keys both match the
        /// shop-trigger constants. It stops at the first match, and a null header list gives false.
        /// </summary>
        public static bool CheckMailCacheForShopTutorialTriggerMail()
        {
            bool arriveMessageFound = false;

            var headers = MailCache.Headers;
            if (headers != null)
            {
                for (int i = 0; i < headers.Count; i++)
                {
                    AcierProtocol.MailHeader header = headers[i];
                    // The subject key is null-checked before its neutral id is read. A body is
                    // fetched only for headers whose subject already matches, so body lookups stay
                    // limited to candidates.
                    if(header.subjectLangKey != null && header.subjectLangKey.neutral == kShopTutorialTriggerMailHeaderId)
                    {
                        AcierProtocol.MailBody body = MailCache.GetMailBody(header);
                        // A null body or body key only skips this header; the loop goes on with
                        // the next one.
                        if (body != null && body.bodyLangKey != null && body.bodyLangKey.neutral == kShopTutorialTriggerMailBodyId)
                        {
                            arriveMessageFound = true;
                            break;
                        }
                    }
                }
            }
            return arriveMessageFound;
        }

        /// <summary>
        /// The mission check is a case-insensitive substring match on kDefaultMissionName, so any
        /// base name containing it counts. The result is true only when the category after
        /// TutCatIntroMission, by Index + 1, exists, is not finished and has a current flow id of zero
        /// or below. If TutCatIntroMission is the last category, it is false.
        /// </summary>
        public static bool JustFinishedFirstStoryMissionInTutorial(bool _success, MissionRootData _missionData)
        {
            bool result = false;
            // Lowercasing both sides makes the test case-insensitive, e.g. "Story_0001_B" becomes
            // "story_0001_b", which contains "story_0001". A failed mission returns false before
            // the profile is read.
            if (_success && _missionData.BaseName.ToLower().Contains(TutorialHelper.kDefaultMissionName.ToLower()))
            {
                AcierProtocol.UserProfile profile = StateManager.Instance.ProfileManager.Profile;
                // Without a loaded profile the result stays false, even when the mission matched.
                if (profile != null)
                {
                    TutorialCategory category = Singleton<UiMain>.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
                    if (category != null)
                    {
                        var categoryIndex = category.Index;
                        // The bounds check keeps the next-index read inside Categories. It also
                        // relies on Category.Index matching the category's position in that array.
                        if ((categoryIndex + 1) < Singleton<UiMain>.Instance.TutorialManager.Categories.Length)
                        {
                            TutorialCategory nextCategory = Singleton<UiMain>.Instance.TutorialManager.Categories[categoryIndex + 1];

                            result = !nextCategory.Finished && nextCategory.CurrentFlowId <= 0;
                        }
                    }
                }
            }

            return result;
        }

        public static SkillTreeDetails GetSkillTreeDetails(EScreenID _screenId)
        {
            UIScreen screen = Singleton<UIScreenManager>.Instance.GetScreen(_screenId);
            // Null is returned when the screen manager has no screen for the id. Unity's
            // GetComponentInChildren without arguments searches the screen object and its active
            // children.
            SkillTreeDetails skillTreeDetails = screen != null ? screen.gameObject.GetComponentInChildren<SkillTreeDetails>() : null;
            return skillTreeDetails;
        }

        /// <summary>
        /// Both bounds are inclusive once the enum values are cast to long, e.g. with min 10 and
        /// max 20, both 10 and 20 pass and 21 fails.
        /// </summary>
        public static bool InRange(long _value, Tutorial.Flow.EFlowId _min, Tutorial.Flow.EFlowId _max)
        {
            return ((long)_min <= _value && _value <= (long)_max);
        }

        /// <summary>
        /// Same as InRange but the upper bound is excluded: with min 10 and max 20, 19 passes and
        /// 20 fails.
        /// </summary>
        public static bool InRangeExcludeMax(long _value, Tutorial.Flow.EFlowId _min, Tutorial.Flow.EFlowId _max)
        {
            return ((long)_min <= _value && _value < (long)_max);
        }

        public static void TrackIntroMissionStep()
        {
            TutorialCategory tutorialCategory = Singleton<UiMain>.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
            // The Welcome step is written only while the intro mission category is unfinished and
            // networking is enabled; offline, nothing is recorded.
            if (!tutorialCategory.Finished && Main.Instance.IsNetworkEnabled)
            {
                ProfileManager profile = StateManager.Instance.ProfileManager;
                profile.SetTutorialStep(ETutorialCategory.TutCatIntroMission, TutorialMissionStep.Welcome);
            }
        }

        public static int GetFakeTrainSkillPoints()
        {
            // Example: with 5 skill points this returns 4. With 0 points it returns minus one,
            // because nothing clamps the result.
            return StateManager.Instance.ProfileManager.CurrentAssassin.skillPoints - FakeTrainingSkillPointsCost;
        }

        public static int GetFakeTrainSkillPointsSpent()
        {
            // Example: with 3 points spent this returns 4, the real total plus the fake training
            // cost.
            return StateManager.Instance.ProfileManager.CurrentAssassin.PointSpent() + FakeTrainingSkillPointsCost;
        }

        /// <summary>
        /// Matches on each child's UIInventoryScrollItem.Index, not on the child's position in the
        /// list. It returns the item view on the same transform, or null when no child carries that
        /// index.
        /// </summary>
        public static UIInventoryItemView GetInventoryItemView(List<Transform> _inventoryChildren, int _index)
        {
            for (int i = 0; i < _inventoryChildren.Count; ++i)
            {
                Transform transform = _inventoryChildren[i];
                UIInventoryScrollItem item = transform.GetComponent<UIInventoryScrollItem>();
                if (item.Index == _index)
                {
                    return transform.GetComponent<UIInventoryItemView>();
                }
            }
            return null;
        }

        /// <summary>
        /// Ranks are scanned from maxRankIdx down to zero, so the highest claimable rank wins, e.g.
        /// maxRankIdx 3 with ranks 1 and 2 claimable gives _rank 2. Rank indices with no quest data
        /// are skipped. _rank is minus one when nothing is claimable.
        /// </summary>
        public static bool HasClaimableQuest(out int _rank)
        {
            var userProfile = StateManager.Instance.ProfileManager.Profile;
            for (int i = userProfile.maxRankIdx; i >= 0; --i)
            {
                ProgressionQuests.RankQuests rankQuest = userProfile.GetQuestByRank(i);
                if (rankQuest == null)
                    continue;
                bool acceptReward = rankQuest.HasClaimableQuest();
                if (acceptReward)
                {
                    _rank = i;
                    return true;
                }
            }
            _rank = -1;
            return false;
        }
        public static void PreInitInventorySorting(string[] _itemsInFrontTechnicalNames)
        {
            UIInventoryHandler inventoryHandler = GetInventoryHandler();
            // The comparer is handed to the inventory handler before sorting is initialised, so
            // the listed technical names sort in front in the order given.
            inventoryHandler.PreInitSortingComparer(new TutorialItemCompare(_itemsInFrontTechnicalNames));
        }

        public static UIInventoryHandler GetInventoryHandler()
        {
            UIScreen screen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.InventoryScreen);
            // Passing true includes inactive children, so the handler is found even while the
            // inventory screen's objects are hidden. The first handler in hierarchy order is used.
            UIInventoryHandler[] allHandler = screen.GetComponentsInChildren<UIInventoryHandler>(true);
            UIInventoryHandler inventoryHandler = allHandler[0];
            return inventoryHandler;
        }

        /// <summary>
        /// Listed items come before unlisted ones and keep the array's order among themselves; two
        /// unlisted items fall back to ItemCompareDefault. Example with names {"a","b"}: a against
        /// b gives 0 - 1 = -1; b against an unlisted x gives -1; x against another unlisted y uses
        /// the default.
        /// </summary>
        public class TutorialItemCompare : ItemCompareBase
        {
            readonly string[] m_itemsInFrontTechnicalNames;
            readonly ItemCompareBase m_default = new ItemCompareDefault();

            public TutorialItemCompare(string[] _itemsInFrontTechnicalNames)
            {
                m_itemsInFrontTechnicalNames = _itemsInFrontTechnicalNames;
            }
            public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
            {
                // A negative index is treated as absent from the list, which selects the branches
                // below.
                int lhsIndex = m_itemsInFrontTechnicalNames.IndexOf(_lhs.Element.technicalName);
                int rhsIndex = m_itemsInFrontTechnicalNames.IndexOf(_rhs.Element.technicalName);
                if (lhsIndex >= 0 && rhsIndex >= 0)
                {
                    // The difference of the two list positions orders listed items by where they
                    // appear; equal names give zero.
                    return (lhsIndex - rhsIndex);
                }
                if (lhsIndex >= 0)
                {
                    return -1;
                }
                if (rhsIndex >= 0)
                {
                    return 1;
                }
                return m_default.Compare(_lhs, _rhs);
            }
        }

        /// <summary>
        /// Mystery boxes of type Specific sort before every other item; two Specific boxes, or two
        /// non-Specific items, fall back to ItemCompareDefault.
        /// </summary>
        public class TutorialMysteryBoxItemCompare : ItemCompareBase
        {
            readonly ItemCompareBase m_default = new ItemCompareDefault();

            public TutorialMysteryBoxItemCompare()
            {
            }
            public override int Compare(InventoryItem _lhs, InventoryItem _rhs)
            {
                // Sort the Mystery Box for the Specific tutorial mystery box on top.
                if (_lhs.Element.mysteryBoxData != null && _lhs.Element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.Specific)
                {
                    // Only when both sides are Specific does the default order decide; otherwise
                    // the left Specific box goes first.
                    bool rhsSpecific = _rhs.Element.mysteryBoxData != null && _rhs.Element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.Specific;
                    return rhsSpecific ? m_default.Compare(_lhs, _rhs) : -1;
                }
                if (_rhs.Element.mysteryBoxData != null && _rhs.Element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.Specific)
                {
                    return 1;
                }
                return m_default.Compare(_lhs, _rhs);
            }
        }

        public static bool ConditionAllowShowGuideEquip(TutorialFlowBase _tutorialFlowBase)
        {
            // The guide is shown only if the current step matches and the inventory holds an
            // element whose technical name equals the template's equip item.
            return ConditionDefaultCheck(_tutorialFlowBase) && HasTheItemToEquip(TutorialEquipItem);
        }

        public static bool ConditionAllowShowGuideSkillPointsNotInAssassinSelection(TutorialFlowBase _tutorialFlowBase)
        {
            // Adds to the skill point check that the assassin selection screen is not the current
            // one.
            return ConditionAllowShowGuideSkillPoints(_tutorialFlowBase) && Singleton<UIScreenManager>.Instance.CurrentScreenId != EScreenID.AssassinSelection;
        }

        public static bool ConditionAllowShowGuideSkillPoints(TutorialFlowBase _tutorialFlowBase)
        {
            // Needs the step check, at least one unspent skill point, and a first-tier active
            // skill that is unlocked and below the maximum level.
            return ConditionDefaultCheck(_tutorialFlowBase)
                && StateManager.Instance.ProfileManager.CurrentAssassin.skillPoints > 0
                && CanFirstActiveSkillBeTrained();
        }

        public static bool ConditionAllowShowGuideSkillPointsAfterFinishedTraining(TutorialFlowBase _tutorialFlowBase)
        {
            // Passing true also demands that some flow of this category was active before, so this
            // guide follows an earlier training step.
            return ConditionDefaultCheck(_tutorialFlowBase, true);
        }

        public static bool ConditionAllowShowGuideShop(TutorialFlowBase _tutorialFlowBase)
        {
            if (!ConditionDefaultCheck(_tutorialFlowBase))
            {
                return false;
            }
            ShopTable shopTable = StateManager.Instance.TemplateManager.ShopTable;
            // The special shop bundle's costs are compared with the profile's resources, so the
            // guide appears only when the player can afford the purchase.
            ShopBundle shopBundle = shopTable.GetShopBundleById(TutorialShopSpecialItem);
            AcierProtocol.Resources cost = shopBundle.costs;
            return StateManager.Instance.ProfileManager.Profile.HasEnoughResources(cost);
        }

        public static bool ConditionAllowShowGuideModules(TutorialFlowBase _tutorialFlowBase)
        {
            // Same shape as the equip guide, but it checks for the template's module technical
            // name.
            return ConditionDefaultCheck(_tutorialFlowBase) && HasTheItemToEquip(TutorialEquipModule);
        }

        public static bool ConditionAllowShowGuideForge(TutorialFlowBase _tutorialFlowBase)
        {
            // Both forge items must be in the inventory and each must report CanBeForged.
            return ConditionDefaultCheck(_tutorialFlowBase) && CanForge(TutorialForgeItemOne) && CanForge(TutorialForgeItemTwo);
        }

        public static bool ConditionAllowShowGuideForgeAfterForge(TutorialFlowBase _tutorialFlowBase)
        {
            // Like the training follow-up, this requires a flow of the category to have been
            // active before.
            return ConditionDefaultCheck(_tutorialFlowBase, true);
        }

        static bool CanForge(string _itemTechnicalName)
        {
            // An item that is not found counts as not forgeable.
            InventoryElement item = _itemTechnicalName.FindItemWithTechnicalName();
            return item != null && item.CanBeForged();
        }

        public static bool ConditionAllowShowGuideMysteryBox(TutorialFlowBase _tutorialFlowBase)
        {
            return ConditionDefaultCheck(_tutorialFlowBase) && HasTutorialMysteryBox();
        }

        private static bool HasTutorialMysteryBox()
        {
            ProfileManager profile = StateManager.Instance.ProfileManager;
            // True as soon as any inventory element carries a Specific mystery box, the same type
            // TutorialMysteryBoxItemCompare sorts to the top.
            foreach (InventoryElement element in profile.Profile.Inventory.elements)
            {
                if (element.mysteryBoxData != null && element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.Specific)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ConditionAllowShowGuideHirelings(TutorialFlowBase _tutorialFlowBase)
        {
            // The guide is limited to the screen that the flow itself names.
            return ConditionDefaultCheck(_tutorialFlowBase) && Singleton<UIScreenManager>.Instance.CurrentScreenId == _tutorialFlowBase.GetScreenId();
        }

        public static bool ConditionAllowShowGuideCodexTab(TutorialFlowBase _tutorialFlowBase)
        {
            return ConditionDefaultCheck(_tutorialFlowBase);
        }

        public static long GetCostOfType(AcierProtocol.Resources _resources, AcierProtocol.EResourceType _type)
        {
            // A null Resources object yields zero instead of reaching the array overload.
            long result = 0;
            if (_resources != null)
            {
                result = GetCostOfType(_resources.resources, _type);
            }
            return result;
        }

        public static long GetCostOfType(AcierProtocol.Resource[] _resources, AcierProtocol.EResourceType _type)
        {
            long result = 0;
            // Amounts of every matching entry are summed, so repeated types add up, e.g. Soft 100,
            // Hard 5 and Soft 50 queried for Soft give 150.
            for (int i = 0; i < _resources.Length; ++i)
            {
                Resource resource = _resources[i];
                if (resource.type == _type)
                {
                    result += resource.amount;
                }
            }
            return result;
        }

        public static long GetCostOfType(List<UIPopupResourcesContent.ResourceConfiguration> _resourceConfigurationList, AcierProtocol.EResourceType _type)
        {
            long result = 0;
            // A null list yields zero; otherwise each configuration's Resource is summed the same
            // way as the array overload.
            if (_resourceConfigurationList != null)
            {
                for (int i = 0; i < _resourceConfigurationList.Count; ++i)
                {
                    UIPopupResourcesContent.ResourceConfiguration config = _resourceConfigurationList[i];
                    AcierProtocol.Resource resource = config.Resource;
                    if (resource.type == _type)
                    {
                        result += resource.amount;
                    }
                }
            }
            return result;
        }

        public static bool ConditionAllowShowHeroicWithoutRank(TutorialFlowBase _tutorialFlowBase)
        {
            // For players who lack heroic rank 1 but can afford it in the shop.
            return ConditionDefaultCheck(_tutorialFlowBase) && !EntitlementExtensions.IsHeroicRankGranted(HeroicRankToBeBoughtInTutorial) && IsHeroicRankAffordable();
        }

        static bool IsHeroicRankAffordable()
        {
            // The rank's price is taken from the scene's shop category tree, found by the
            // template's heroic rank item id, rather than from the shop table.
            UIShopDetails _shopdetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
            ShopCategoryNode _rootNode = _shopdetails.CategoryRootNode;
            ShopItemNode heroicRank1 = _rootNode.GetShopItemById(TutorialShopHeroicRank1Item);
            return StateManager.Instance.ProfileManager.Profile.HasEnoughResources(heroicRank1.ShopBundle.costs);
        }

        public static bool ConditionAllowShowHeroicWithRank(TutorialFlowBase _tutorialFlowBase)
        {
            // The counterpart for players who already hold heroic rank 1.
            return ConditionDefaultCheck(_tutorialFlowBase) && EntitlementExtensions.IsHeroicRankGranted(HeroicRankToBeBoughtInTutorial);
        }

        public static bool ConditionAllowShowQuestRewards(TutorialFlowBase _tutorialFlowBase, out int _rank)
        {
            // _rank is set first because the out parameter must be assigned even when an earlier
            // condition short-circuits before HasClaimableQuest runs.
            _rank = -1;
            // _ignoreInvalid is true here, so a category whose current step is negative still
            // passes the step check.
            return ConditionDefaultCheck(_tutorialFlowBase, false, true) && Singleton<UIScreenManager>.Instance.CurrentScreenId == _tutorialFlowBase.GetScreenId() && HasClaimableQuest(out _rank);
        }

        public static string ExchangeCurrencyInString(int _translationId, EResourceType _resourceType)
        {
            // "?" is the currency name used when the resource type has no currency description.
            string currencyString = "?";

            CurrencyDescription currencyDescription;
            if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_resourceType, out currencyDescription))
            {
                currencyString = LocalizationManager.Instance.Get((StringId)currencyDescription.LocaKey);
            }

            string currencyKey = string.Empty;
            // The placeholder key is chosen per currency; any other resource type leaves it empty,
            // so the mapper gets an empty key with the name.
            switch (_resourceType)
            {
                case EResourceType.HardCurrency:
                    currencyKey = "HardCurrency_Name";
                    break;
                case EResourceType.SoftCurrency:
                    currencyKey = "SoftCurrency_Name";
                    break;
            }

            // The translation is fetched with a mapper that puts the localized currency name in
            // place of the chosen placeholder key.
            return LocalizationManager.Instance.Get((StringId)_translationId, new StringMapper { { currencyKey, currencyString } });
        }

        public static bool ConditionDefaultCheck(TutorialFlowBase _tutorialFlowBase, bool _checkForPreviousActive = false, bool _ignoreInvalid = false)
        {
            // All three parts must hold: the scene loader reports InAnimus, the category's current
            // step fits the flow, and, when requested, a flow of the category was active before.
            return Main.Instance.SceneLoader.InAnimus
                && CheckStep(_tutorialFlowBase, _ignoreInvalid)
                && (!_checkForPreviousActive || Singleton<UiMain>.Instance.TutorialManager.GetCategory(_tutorialFlowBase.Category).AnyFlowWasActive);
        }

        public static ShopBundle GetForgeBlueprintShopBundle()
        {
            // The blueprint id comes from the template globals, and the bundle is looked up in the
            // template shop table with it.
            string forgeBlueprintShopId = StateManager.Instance.TemplateManager.Globals.forgeTutorialInputBlueprintId;
            ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.GetShopBundleById(forgeBlueprintShopId);
            return bundle;
        }

        public static Resource CalculateRerollCost()
        {
            AcierProtocol.ForgeMapping forgeMapping = StateManager.Instance.TemplateManager.ForgeMapping;
            // Only the reroll entry for Common quality is read, whatever the quality of the item
            // being rerolled.
            Resource reRollCost = forgeMapping.reRollCosts.Find(_x => _x.quality == Quality.EQuality.Common).cost;
            return reRollCost;
        }

        private static bool CheckStep(TutorialFlowBase _tutorialFlowBase, bool _ignoreInvalid)
        {
            STutorialFlowId currentStep = GetCurrentTutorialStepOfCategory(_tutorialFlowBase.Category);
            // An exact match of the category's current step with the flow's Index passes.
            if (currentStep == _tutorialFlowBase.Index)
            {
                return true;
            }
            // Otherwise the check passes only when invalid steps are ignored and the current step
            // is below zero.
            return (_ignoreInvalid && currentStep < 0);
        }

        private static STutorialFlowId GetCurrentTutorialStepOfCategory(ETutorialCategory _category)
        {
            TutorialCategory category = Singleton<UiMain>.Instance.TutorialManager.GetCategory(_category);
            // A category unknown to the tutorial manager reports STutorialFlowId.Invalid instead
            // of a null category.
            return (category != null) ? category.CurrentFlowId : STutorialFlowId.Invalid;
        }

        private static bool HasTheItemToEquip(string _technicalName)
        {
            ProfileManager profile = StateManager.Instance.ProfileManager;
            foreach (InventoryElement element in profile.Profile.Inventory.elements)
            {
                // string.Equals with a string argument is an ordinal, case-sensitive comparison,
                // so the technical name must match exactly.
                if (element.technicalName.Equals(_technicalName))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool CanFirstActiveSkillBeTrained()
        {
            Assassin Assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
            // Only the first skill tier and its active skill are considered. The skill counts as
            // trainable while its level stays below UIConstants.MAX_SKILL_LEVEL.
            AssassinSkillTier_ tier1 = Assassin.baseClassskillTiers.skillTiers[0];
            AssassinSkills allTier1Skills = tier1.skills;
            return allTier1Skills.activeSkill.unlocked && allTier1Skills.activeSkill.level < UIConstants.MAX_SKILL_LEVEL;
        }
    }
}
