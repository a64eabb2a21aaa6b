/*
 * Fills a scrolling table with stat rows for an item, taken from a reusable object cache. The item
 * overload builds the rows in a fixed order: the required level, an optional recommended level, a
 * spacer, a base value for weapons and armor, and one row per modifier comparison against an
 * optional second item. The resource overload shows no stat rows. It shows only a localized
 * description label.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.UI.Behaviours.Buttons;
using AssassinInventoryScreen = Assets.Scripts.UI.Screens.AssassinInventoryScreen;

namespace Assets.Scripts.UI.InfoPopup.Misc
{
	public class ItemStatsListHandler : InfoStatsListHandler
	{
		[SerializeField]
		private UIExtendedLabel m_specialOutfitDescription;

		// widget to mimic spacer as bug workaround on looked weird otherwise
		private UIWidget m_gridSpacer;

		/// <summary>
		/// Creates a 10x10 spacer widget under the scroll table and anchors its left and right
		/// edges to this object, so it spans the full width.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
            GameObject go = NGUITools.AddChild(m_scrollTable.gameObject);
			m_gridSpacer = go.AddComponent<UIWidget>();
			m_gridSpacer.SetDimensions(10, 10);

	        m_gridSpacer.leftAnchor.Set(this.transform, 0.0f, 0.0f);
			m_gridSpacer.rightAnchor.Set(this.transform, 1.0f, 0.0f);
		}

	    /// <summary>
	    /// Each row takes the next cache slot through cacheIndex. For example, when the recommended
	    /// level differs, the slots run 0 required, 1 recommended, 2 spacer, 3 base value, then the
	    /// modifiers from 4 on.
	    /// </summary>
	    public void Init(ItemData _item, ItemData _other = null, Assassin _assassin = null)
	    {
			// The cache is created lazily on the first Init, because Awake does not create it.
			if (m_gameObjectCache == null)
			{
				m_gameObjectCache = new GameObjectCache(m_statItemPrefab, m_scrollTable.transform);
			}
	        m_boxCollider.enabled = false;
	        // Rows from an earlier Init are returned to the cache before slots are counted again
	        // from 0.
	        ReleaseEntries();

	        int baseValue = _item.baseValue;
	        // -1 marks that there is no other item's base value to compare with.
	        int otherBaseValue = _other != null ? _other.baseValue : -1;

	        // baseValue is passed by ref, so UniqueModifiers may change it before it is shown in
	        // the base-value row.
	        List<Modification> mods = _item.UniqueModifiers(ref baseValue);
	        List<Modification> otherMods = _other == null ? null : _other.UniqueModifiers(ref otherBaseValue);
	        List<ItemExtensions.ModificationComparison> comparisons = ItemExtensions.CompareWith(mods, otherMods);
	        m_specialOutfitDescription.gameObject.SetActive(false);

	        AssassinInventoryScreen.ModifierValueHandler mvh = null;
	        int cacheIndex = 0;

	        int minLevel = _item.GetEquippableItemLevel();
	        // Without an assassin, the user level equals the minimum level, so the level rows
	        // compare the minimum level against itself.
	        int userLevel = _assassin != null ? _assassin.level : minLevel;

	        // Required level
            mvh = this.GetCachedGameObject<AssassinInventoryScreen.ModifierValueHandler>(cacheIndex++);
            mvh.InitLevel(_item.level, LocalizationManager.Instance.Get(StringId.ITEM_STAT_REQUIRED_LEVEL), minLevel, userLevel);

            // Recommended level, if different.
            if (minLevel != _item.level)
            {
                mvh = this.GetCachedGameObject<AssassinInventoryScreen.ModifierValueHandler>(cacheIndex++);
                mvh.InitLevel(minLevel, LocalizationManager.Instance.Get(StringId.LC_RECOMMENDED_LEVEL), minLevel, userLevel);
            }

            // Spacer.
	        m_gridSpacer.name = cacheIndex.ToString("D3");
			m_gridSpacer.ForceUpdate(true);
            cacheIndex += 1;

            // Armor/weapon values.
            if (_item.category.IsWeaponCategory() || _item.category.IsArmorCategory())
            {
                mvh = this.GetCachedGameObject<AssassinInventoryScreen.ModifierValueHandler>(cacheIndex++);
                mvh.InitBaseValue(baseValue, LocalizationManager.Instance.Get(UIDataMapper.Instance.ItemCategoryDescriptions[(int)_item.category].ValueUnitIdNormalCase), otherBaseValue);
            }

            // Modifiers
	        for (int i = 0; i < comparisons.Count; i++)
	        {
	            var modComparison = comparisons[i];
                mvh = this.GetCachedGameObject<AssassinInventoryScreen.ModifierValueHandler>(cacheIndex++);
                mvh.Init(modComparison.NameId, modComparison.Value, modComparison.Diff, modComparison.StatType, modComparison.StatUnit, modComparison.ModuleModifierType);
	        }

	        // Sets a flag for a deferred relayout instead of calling Reposition at once.
	        m_scrollTable.repositionNow = true;
	    }

	    /// <summary>
	    /// Stat rows are released and none are added; only the description label is shown, and the
	    /// table is repositioned immediately.
	    /// </summary>
	    public void Init(EResourceType _resType, ResourceDescription _resDesc)
	    {
	        m_boxCollider.enabled = false;
	        ReleaseEntries();
			
			m_specialOutfitDescription.text = LocalizationManager.Instance.Get(_resDesc.ItemDescriptionId);
	        m_specialOutfitDescription.gameObject.SetActive(true);
	        m_scrollTable.Reposition();
	    }
	}
}
