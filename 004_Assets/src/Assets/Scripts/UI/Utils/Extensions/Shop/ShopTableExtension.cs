/*
 * Builds the shop's display tree from a ShopTable and answers bundle lookups over the same table.
 * GetShopCatalog walks the bundles in table order and skips any that are not shown in the shop.
 * For each remaining bundle it creates the bundle's category node on first use, then inserts an
 * item node with a sort id taken from event overrides or the table position. After all bundles are
 * placed, the heroic category is padded with null entries and happy hour banners are added, so
 * both passes see the finished tree. The lookups scan the bundles array linearly and read nothing
 * from the tree.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using SharedBaseLib.Core;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.Utils.Extensions.Shop
{
    public static partial class ShopTableExtension
    {
        public static ShopCategoryNode GetShopCatalog(this ShopTable _shopTable)
        {
            // Starts empty so the override lookup further down simply misses when no visibility
            // event manager exists.
            Dictionary<string, int> _overridedIds = new Dictionary<string, int>();
            EventManager _eventManager = Singleton<StateManager>.Instance.EventManager;
            EventShopBundleVisibilityManager _itemManager = (EventShopBundleVisibilityManager)_eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility);
            if (_itemManager != null)
            {
                _overridedIds = _itemManager.GetItemOverrideSortIds();
            }
            ShopCategoryNode _root = new ShopCategoryNode();
            // Read once and passed to every IsShownInShop call, so all bundles are filtered
            // against the same tutorial state.
            bool _isShopTutorialActive = Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatGuideShop);
            for (int i = 0; i < _shopTable.bundles.Length; ++i)
            {
                ShopBundle _bundle = _shopTable.bundles[i];
                if (!_bundle.IsShownInShop(_isShopTutorialActive))
                {
                    continue;
                }
                // A category node is created only for the first visible bundle of that category;
                // later bundles reuse it.
                ShopCategoryNode _currentCategory = _root.GetShopCategoryByType(_bundle.category);

                if (_currentCategory == null)
                {
                    ShopCategoryDescription _categoryDescription = null;
                    // Bundles whose category has no description are dropped, and each later bundle
                    // of that category repeats this failed lookup.
                    if (!Singleton<UIDataMapper>.Instance.ShopCategoryDescriptions.TryGetValue((int)_bundle.category, out _categoryDescription))
                    {
                        continue;
                    }

                    int _goodSortId = _categoryDescription.SortId;

                    // The no-AdColony sort id is used both when AdColony is unavailable and when
                    // the template asks for AdColony to be shown last.
                    if (!AdColonyManager.IsAvailable || Singleton<StateManager>.Instance.TemplateManager.ShowAdColonyLastInShop)
                    {
                        _goodSortId = _categoryDescription.SortNoColonyId;
                    }
                    _currentCategory = new ShopCategoryNode
                    {
                        SortID = _goodSortId,
                        NameKey = _categoryDescription.CategoryNameId,
                        ItemIconName = _categoryDescription.IconName,
                        Category = _bundle.category,
                        ParentNode = _root,
                    };

                    _root.InsertNode(_currentCategory);
                }

                int _finalSortId;
                // Event overrides are matched by bundle id and replace the table
                // position.
                if (_overridedIds.TryGetValue(_bundle.id, out _finalSortId) == false)
                {
                    // Without an override, the table position becomes the sort id, cast to int.
                    _finalSortId = (int)_bundle.position;
                }

                bool _isDirectPurchaseItem = _bundle.IsDirectPurchasesBundle();
                // Direct purchase bundles get their own node type with empty currency text, and
                // the continue keeps them from also being added as a plain item.
                if (_isDirectPurchaseItem)
                {
                    var _directPurchaseItem = new ShopDirectPurchasItemNode
                    {
                        SortID = _finalSortId,
                        ShopBundle = _bundle,
                        ParentNode = _currentCategory,
                        ItemCurrencyText = string.Empty,
                    };
                    _currentCategory.InsertNode(_directPurchaseItem);
                    continue;
                }

                var _item = new ShopItemNode
                {
                    SortID = _finalSortId,
                    ShopBundle = _bundle,
                    ParentNode = _currentCategory
                };
                _currentCategory.InsertNode(_item);
            }

            // Runs after every bundle is inserted, because the heroic padding depends on final
            // entry positions.
            UpdateHeroicShop(_root);

            UpdateHappyHourBanners(_root);

            return _root;
        }

        /// <summary>
        /// Collects houstonId values in table order, keeping duplicates; with the check on,
        /// visibility is tested as if the shop tutorial were inactive.
        /// </summary>
        public static string[] GetAllDirectPurchaseProductIds(this ShopTable _shopTable, bool _checkShownInShop = true)
        {
            BBList<string> _result = new BBList<string>();
            for(int i = 0; i < _shopTable.bundles.Length; ++i)
            {
                ShopBundle _bundle = _shopTable.bundles[i];
                if (_bundle.IsDirectPurchasesBundle())
                {
                    if (!_checkShownInShop || _bundle.IsShownInShop(false))
                    {
                        _result.Add(_bundle.houstonId);
                    }
                }
            }

            return _result.ToArray();
        }

        /// <summary>
        /// Returns the first bundle with a matching id, or null when none matches.
        /// </summary>
        public static ShopBundle GetShopBundleById(this ShopTable _shopTable, string _id)
        {
            for (int i = 0; i < _shopTable.bundles.Length; ++i)
            {
                ShopBundle _bundle = _shopTable.bundles[i];
                if (_bundle.id == _id)
                {
                    return _bundle;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns every bundle whose payout is only the given resource type; the list is empty
        /// when none qualify.
        /// </summary>
        public static BBList<ShopBundle> GetShopBundleByResourcePayout(this ShopTable _shopTable, EResourceType _resourceType)
        {
            BBList<ShopBundle> _result = new BBList<ShopBundle>();
            for (int i = 0; i < _shopTable.bundles.Length; ++i)
            {
                ShopBundle _bundle = _shopTable.bundles[i];

                if (_bundle.HasOnlyResourceTypePayout(_resourceType))
                {
                    _result.Add(_bundle);
                }
            }

            return _result;
        }

        public static BBList<ShopBundle> GetShopBundleByEntitlementsPayout(this ShopTable _shopTable, string[] _entitlements)
        {
            BBList<ShopBundle> _result = new BBList<ShopBundle>();
            // An empty array returns an empty list without scanning; a null array throws on the
            // Length read.
            if (_entitlements.Length > 0)
            {
                for (int i = 0; i < _shopTable.bundles.Length; ++i)
                {
                    ShopBundle _bundle = _shopTable.bundles[i];

                    if (_bundle.HasEntitlementsPayout(_entitlements))
                    {
                        _result.Add(_bundle);
                    }
                }
            }

            return _result;
        }

        /// <summary>
        /// Returns the first heroic-category entry that casts to ShopItemNode and pays out the
        /// entitlement; null for a null or empty entitlement or a missing heroic category.
        /// </summary>
        public static ShopBaseNode GetHeroicRankShopBundleByEntitlement(this ShopCategoryNode _rootNode, string _entitlement)
        {
            // Look for heroic items categories
            ShopCategoryNode _heroicRank = _rootNode.GetShopCategoryByType(EShopCategory.Shopcat_Heroic);
            if (_heroicRank != null)
            {
                if (!string.IsNullOrEmpty(_entitlement))
                {
                    string[] _array = { _entitlement };
                    // Check heroic items within category
                    for (int i = 0; i < _heroicRank.ItemCount; i++)
                    {
                        ShopBaseNode _item = _heroicRank.GetItemByIndex(i);
                        ShopItemNode _shopBaseNode = _item as ShopItemNode;
                        if (_shopBaseNode != null && _shopBaseNode.ShopBundle.HasEntitlementsPayout(_array))
                        {
                            return _item;
                        }
                    }
                }
            }
            return null;
        }

        private static void UpdateHeroicShop(ShopCategoryNode _root)
        {
            ShopCategoryNode heroicRank = _root.GetShopCategoryByType(EShopCategory.Shopcat_Heroic);
            if (heroicRank != null)
            {
                int _offset = 0;
                // The count is taken before any insert, so the padding nulls are never visited as
                // items.
                int _size = heroicRank.ItemCount;
                for (int i = 0; i < _size; ++i)
                {
                    // _offset adds the nulls inserted so far to the entry index, so later items
                    // are still found after the raw list has grown.
                    int _index = heroicRank.GetItemEntrieIndex(i) + _offset;
                    ShopBaseNode node = heroicRank.RawItemEntriesList[_index];
                    ShopItemNode _shopNode = node as ShopItemNode;
                    if (_shopNode != null && _shopNode.ShopBundle.HasHeroicRankPayout())
                    {
                        // A null after each heroic-payout item leaves it alone in its pair of
                        // slots.
                        heroicRank.Insert(_index + 1, null, false);
                        ++_offset;

                        bool _isEven = _index % 2 == 0;
                        // At an odd index, a null is also inserted before the item. For example,
                        // an item at 3 gets a null at 4, then one at 3, which moves it to 4 with a
                        // null at 5; an item at 2 just gets a null at 3.
                        if (!_isEven)
                        {
                            heroicRank.Insert(_index, null, false);
                            ++_offset;
                        }
                    }
                }

                // Called once after all inserts, which were made with the update flag set to
                // false.
                heroicRank.ForceUpdateIndexList();
            }
        }

        /// <summary>
        /// Each category with a running happy hour gets its banner at the top.
        /// </summary>
        private static void UpdateHappyHourBanners(ShopCategoryNode _root)
        {
            // Only top-level entries that are category nodes are checked; any other node types in
            // the root list are ignored.
            BBList<ShopBaseNode> entries = _root.RawItemEntriesList;
            for (int i = 0; i < entries.Count; ++i)
            {
                ShopCategoryNode category = entries[i] as ShopCategoryNode;
                if (category != null && ShopBundleExtension.IsPayoutIncreaseActForCategory(category.Category))
                {
                    category.InsertNode(new ShopHappyHour { ParentNode = category });
                }
            }
        }
    }
}
