/*
 * Fills one shared info popup from several kinds of source: inventory elements, resources, loot
 * filters, shop bundles and custom item types. Each Initialize overload hands the popup to a
 * matching helper, then calls InitializeTarget, which stores the target object, optionally moves
 * the popup next to it, and sets IsInitialized. Close and OnBeforePopupCloseCallback clear
 * IsInitialized. Close also closes the view and drops the target.
 */
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using UnityEngine;
using Resource = AcierProtocol.Resource;
using SolraDor.Utils;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Misc {
	public class UIInfoPopupController : UIControllerBase {
		[SerializeField, CheckAssigned] private UIInfoPopupViewPresenter m_infoPopupView = null;

		/// <summary>
		/// The object the popup was opened for. It is set by InitializeTarget on every path and
		/// cleared by Close.
		/// </summary>
		private GameObject m_target = null;

		public UIInfoPopup InfoPopup {
			get { return m_infoPopupView.InfoPopup; }
		}

		public void Initialize(InventoryElement _element, GameObject _target, AcierProtocol.Assassin _assassin, bool _moveToTarget = true) {
			m_target = _target;
			// The checks run in order, and the first matching kind wins. An element that matches
			// none of them fills no popup content, but InitializeTarget still runs and marks the
			// controller initialized.
			if (_element.IsModule()) {
				ModuleInfoPopupHelper.ShowInfoPopup(
					m_infoPopupView.InfoPopup, ModuleInfoPopupHelper.EMode.None, _element, m_target.transform);
			} else if (_element.IsItem()) {
				// The equipped counterpart is passed so the item popup can show it next to the
				// element. A null assassin gives null here instead of calling the lookup.
				var equippedItem = _assassin == null ? null : _assassin.GetEquipedEquivalent(_element);
				ItemInfoPopupHelper.ShowInfoPopup(
					m_infoPopupView.InfoPopup, _assassin, ItemInfoPopupHelper.EMode.None, _element, equippedItem, m_target.transform);
			} else if (_element.IsMysteryBox()) {
				ItemInfoPopupHelper.ShowInfoPopup(
					m_infoPopupView.InfoPopup, _assassin, ItemInfoPopupHelper.EMode.None, _element, null, m_target.transform);
			} else if (_element.IsBlueprint()) {
				// An empty button array is passed, so the blueprint popup is shown with no action
				// buttons.
				BlueprintInfoPopupHelper.ShowBlueprintInfoPopup(m_infoPopupView.InfoPopup, _element, new Button[0], true, m_target.transform);
			} else if (_element.IsCustomLoot()) {
				CustomLootInfoPopupHelper.ShowInfoPopup(m_infoPopupView.InfoPopup, _element, true, m_target.transform);
			}

			InitializeTarget(_target, _moveToTarget);
		}

		public void Initialize(Resource _resource, Quality.EQuality? _itemQuality, GameObject _target, bool _moveToTarget = true) {
			m_target = _target;

			ItemQualityDescription itemQualityDescription = null;
			if (_itemQuality.HasValue) {
				// The quality enum's integer value is used directly as the index into
				// ItemQualityDescriptions. That list must therefore be ordered by enum value.
				itemQualityDescription = Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_itemQuality.Value];
			}

			ItemInfoPopupHelper.ShowInfoPopup(
				m_infoPopupView.InfoPopup, ItemInfoPopupHelper.EMode.None, _resource, m_target.transform, itemQualityDescription);

			InitializeTarget(_target, _moveToTarget);
		}

		/// <summary>
		/// Unlike the other overloads, this one does not set m_target before calling the helper,
		/// because it reads only _target. InitializeTarget stores the target afterwards.
		/// </summary>
		public void Initialize(LootFilter _lootFilter, ItemDef _itemDef, Quality.EQuality? _itemQuality, GameObject _target, bool _moveToTarget = true) {
			ItemQualityDescription itemQualityDescription = null;
			if (_itemQuality.HasValue) {
				itemQualityDescription = Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_itemQuality.Value];
			}

			ItemInfoPopupHelper.ShowInfoPopup(
				m_infoPopupView.InfoPopup, ItemInfoPopupHelper.EMode.None, _itemDef, _lootFilter, _lootFilter.GetItemCategory(), _target.transform, itemQualityDescription);

			InitializeTarget(_target, _moveToTarget);
		}

		public void Initialize(ShopBundle _shopBundle, GameObject _target, bool _moveToTarget = true) {
			UIInfoPopupHelper.UpdateByShopBundle(m_infoPopupView.InfoPopup, _shopBundle, _target.transform);
			InitializeTarget(_target, _moveToTarget);
		}

		public void Initialize(ECustomItemType _customItemType, int _customItemCount, GameObject _target, bool _moveToTarget = true) {
			m_target = _target;
			CustomItemTypeInfoPopupHelper.ShowInfoPopup(m_infoPopupView.InfoPopup, _customItemType, _customItemCount, true, _target.transform);
			InitializeTarget(_target, _moveToTarget);
		}

		/// <summary>
		/// Clears only the initialized flag and leaves the target and the view as they are.
		/// </summary>
		public void OnBeforePopupCloseCallback() {
			IsInitialized = false;
		}

		public void Close() {
			m_infoPopupView.Close();
			IsInitialized = false;
			m_target = null;
		}

		/// <summary>
		/// The target is stored even when it is null. Moving happens only when the caller allows it
		/// and a target exists, and the popup side is chosen automatically.
		/// </summary>
		private void InitializeTarget(GameObject _target, bool _moveToTarget = true) {
			m_target = _target;
			if (_moveToTarget && m_target != null) {
				UIInfoPopupHelper.MovePopupToTarget(m_infoPopupView.InfoPopup, m_target, UIInfoPopup.EPlacementSide.Auto);
			}
			IsInitialized = true;
		}
	}
}
