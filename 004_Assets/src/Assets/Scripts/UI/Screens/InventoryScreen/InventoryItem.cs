/*
 * Defines the kinds of cells an inventory grid can hold: a real element, an empty cell, a locked
 * slot, a buy-more-slots cell and a buy-blueprint cell. Each one reports whether it can be
 * selected or clicked, gives an Order value, draws itself onto a UIInventoryItemView and reacts to
 * clicks. InventoryItem reads the shared UIInventoryScreenData to adapt its icons and popup
 * buttons to the Inventory or Forge state. BuyBluePrintSlot keeps shop event subscriptions alive
 * only while its bundle preview stays open.
 */
using System;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using UnityEngine;
using SolraDor;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	using InfoPopup = Assets.Scripts.UI.Helpers.InfoPopup;

	public class InventoryItem : InventoryItemBase
	{
		// LOCALIZATION
		private static readonly StringId s_noAddToForge = new StringId(7258);

		/// <summary>
		/// The element this cell shows, and the shared popup that every click fills and moves next
		/// to the clicked cell.
		/// </summary>
		private readonly InventoryElement m_item;
		private readonly UIInfoPopup m_popup;

		public InventoryItem(InventoryElement _item, UIInfoPopup _popup, UIInventoryScreenData _data) : base(_data)
		{
			m_item = _item;
			m_popup = _popup;
		}

		#region IInventoryItem implementation

		public override bool Selectable
		{
			get { return true; }
		}

		public override bool Clickable
		{
			get { return true; }
		}

		public bool IsInForge
		{
			get { return ScreenData.IsInForge(m_item); }
		}

		public override InventoryElement Element
		{
			get { return m_item; }
		}
		public override int Order
		{
			get { return 0; }
		}

		/// <summary>
		/// Items count as equippable only in the Inventory state. In any other state, and for
		/// non-items, the non-equippable icon is hidden, and items already placed in the forge are
		/// drawn blocked.
		/// </summary>
		public override void Render(UIInventoryItemView _view)
		{
			_view.UpdateView(m_item);

			_view.ShowNewsIcon(!SolraDor.Utils.Singleton<LocalStorage>.Instance.ItemIsSeen(m_item.id));

			_view.SetBlocked(ScreenData.IsInForge(m_item), true);
			if (m_item.IsItem() && ScreenData.State == UIInventoryScreenData.EScreenState.Inventory)
			{
				// Both checks must pass. For example, an item the current assassin could equip but
				// is not entitled to still shows the non-equippable icon.
				bool isEquipable = m_item.IsItemEquippable(Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin) && m_item.EntitledToEquip();
				_view.ShowNonEquipableIcon(!isEquipable, true);
			}
			else
			{
				_view.ShowNonEquipableIcon(false, true);
			}
			_view.ShowNewsIcon(!SolraDor.Utils.Singleton<LocalStorage>.Instance.ItemIsSeen(m_item.id));
			_view.Clickable = Clickable;
		}

		/// <summary>
		/// The element kind is tested in a fixed order (item, blueprint, module, mystery box,
		/// custom loot), and the first match shows its popup and returns. An element that matches
		/// none opens no popup.
		/// </summary>
		public override void Clicked(Transform _transform)
		{
			Assassin currentAssassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
			if (m_item.IsItem())
			{
				// In Forge state the mode is replaced by AddToForge rather than combined with
				// Equip. In any other state, a sellable item gets Equip | Sell.
				InfoPopup.ItemInfoPopupHelper.EMode mode = InfoPopup.ItemInfoPopupHelper.EMode.Equip;
				if (ScreenData.State == UIInventoryScreenData.EScreenState.Forge)
				{
					ScreenData.ShowForgeGridPreview(m_item);

					mode = InfoPopup.ItemInfoPopupHelper.EMode.AddToForge;
					// If the item is already in the forge or the forge is full, the AddToForge
					// action is shown with the Disabled flag.
					if (ScreenData.IsInForge(m_item) || ScreenData.IsForgeFull)
					{
						mode |= InfoPopup.ItemInfoPopupHelper.EMode.Disabled;
					}
				}
				else if (m_item.CanSell())
				{
					mode |= InfoPopup.ItemInfoPopupHelper.EMode.Sell;
				}

				// The equipped equivalent is passed so the popup can show the item next to what
				// the assassin currently wears.
				InventoryElement equipedEquivalent = currentAssassin.GetEquipedEquivalent(m_item);
				InfoPopup.ItemInfoPopupHelper.ShowInfoPopup(m_popup, currentAssassin, mode, m_item, equipedEquivalent, _transform);
				m_popup.MovePopupToTarget(_transform.gameObject, UIInfoPopup.EPlacementSide.Auto);
				return;
			}
			if (m_item.IsBlueprint())
			{
				// Outside the forge, the single button starts forging. Inside it, the button adds
				// this blueprint to the forge instead.
				InfoPopup.Button[] buttons = {new Button() { Active = true, Mode = Button.ButtonMode.StartForge } };
				if (ScreenData.State == UIInventoryScreenData.EScreenState.Forge)
				{
					ScreenData.HideForgeGridPreview();

					buttons[0].Mode = Button.ButtonMode.AddToForge;
					// A full forge still allows the add when ForgeIndexBluePrint() is not -1. For
					// example, full with an index of 2 stays active, while full with -1 is
					// inactive.
					buttons[0].Active = ScreenData.IsForgeValid && !ScreenData.IsInForge(m_item) && !(ScreenData.IsForgeFull && ScreenData.ForgeIndexBluePrint() == -1);
					buttons[0].OnClick = delegate(bool _active)
					{
						// The click handler receives the button's active flag. A message is shown
						// only for an inactive press while the forge is invalid; other inactive
						// presses do nothing.
						if (!_active && !ScreenData.IsForgeValid)
						{
							SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(s_noAddToForge, null), false, null);
						}
					};
				}
				else
				{
					buttons[0].Mode = Button.ButtonMode.StartForge;
					buttons[0].Active = UIForgeHandler.CanForge();
					buttons[0].OnClick = delegate(bool _active)
					{
						if (_active)
						{
							m_popup.Close();
							ScreenData.State = UIInventoryScreenData.EScreenState.Forge;
						}
					};
				}

				Transform deleteButtonTransform = _transform;
				InfoPopup.BlueprintInfoPopupHelper.ShowBlueprintInfoPopup(m_popup, m_item, buttons, true, deleteButtonTransform);
				m_popup.MovePopupToTarget(_transform.gameObject, UIInfoPopup.EPlacementSide.Auto);
				return;
			}
			if (m_item.IsModule())
			{
				InfoPopup.ModuleInfoPopupHelper.ShowInfoPopup(m_popup, InfoPopup.ModuleInfoPopupHelper.EMode.Equip, m_item, _transform);
				m_popup.MovePopupToTarget(_transform.gameObject, UIInfoPopup.EPlacementSide.Auto);
				return;
			}

			if (m_item.IsMysteryBox())
			{
				// A mystery box has no equipped counterpart, so null is passed in its place.
				InfoPopup.ItemInfoPopupHelper.ShowInfoPopup(m_popup, currentAssassin, InfoPopup.ItemInfoPopupHelper.EMode.OpenMysteryBox, m_item, null, _transform);
				m_popup.MovePopupToTarget(_transform.gameObject, UIInfoPopup.EPlacementSide.Auto);
				return;
			}

			if (m_item.IsCustomLoot())
			{
				InfoPopup.CustomLootInfoPopupHelper.ShowInfoPopup(m_popup, m_item, true, _transform);
				m_popup.MovePopupToTarget(_transform.gameObject, UIInfoPopup.EPlacementSide.Auto);
			}
		}
		#endregion // IInventoryItem
	}

	/// <summary>
	/// Placeholder cell with no element; it cannot be selected or clicked and ignores clicks.
	/// </summary>
	public class EmptyInventoryItem : InventoryItemBase
	{
		public EmptyInventoryItem(UIInventoryScreenData _data) : base(_data)
		{
		}

		public override bool Selectable
		{
			get { return false; }
		}
		public override bool Clickable
		{
			get { return false; }
		}

		public override InventoryElement Element
		{
			get { return null; }
		}
		/// <summary>
		/// Order is 1 here, against 0 for real items, -1 for the buy-blueprint cell and 99 for
		/// locked slots.
		/// </summary>
		public override int Order
		{
			get { return 1; }
		}

		public override void Render(UIInventoryItemView _view)
		{
			_view.EmptyIcon();
			_view.Clickable = Clickable;
		}

		public override void Clicked(Transform _transform)
		{
		}
	}

	public class LockedInventorySlot : InventoryItemBase
	{
		public LockedInventorySlot(UIInventoryScreenData _data) : base(_data)
		{
		}

		public override bool Selectable
		{
			get { return false; }
		}
		public override bool Clickable
		{
			get { return false; }
		}

		public override InventoryElement Element
		{
			get { return null; }
		}
		public override int Order
		{
			get { return 99; }
		}

		public override void Render(UIInventoryItemView _view)
		{
			_view.UpdateView(UIInventoryItemView.ELockType.Locked);
			_view.Clickable = Clickable;
		}

		public override void Clicked(Transform _transform)
		{
		}
	}

	public class BuyInventorySlot : InventoryItemBase
	{
		public BuyInventorySlot(UIInventoryScreenData _data)
			: base(_data)
		{
		}

		public override bool Selectable
		{
			get { return false; }
		}
		public override bool Clickable
		{
			get { return true; }
		}

		public override InventoryElement Element
		{
			get { return null; }
		}
		/// <summary>
		/// Unlike the other cells, the order comes from the template data instead of a constant.
		/// </summary>
		public override int Order
		{
			get { return Singleton<StateManager>.Instance.TemplateManager.BuyInventorySlotsSortId; }
		}

		public override void Render(UIInventoryItemView _view)
		{
			_view.UpdateView(UIInventoryItemView.ELockType.BuyInventory);
			_view.Clickable = Clickable;
		}

		public override void Clicked(Transform _transform)
		{
			// Clicking asks the buy helper to open the inventory purchase popup with a count of 1.
			Assets.Scripts.UI.Helpers.UIBuyHelper.OpenBuyInventoryPopup(null, 1);
		}
	}

	/// <summary>
	/// The optional callback is invoked after every opening of the blueprint purchase popup,
	/// including reopenings caused by shop events.
	/// </summary>
	public class BuyBluePrintSlot : InventoryItemBase
	{
		private readonly Action m_onPopUpOpenedCallback;
		
		public BuyBluePrintSlot(UIInventoryScreenData _data, Action _onPopUpOpenedCallback) : base(_data)
		{
			m_onPopUpOpenedCallback = _onPopUpOpenedCallback;
		}

		public override bool Selectable
		{
			get { return false; }
		}
		public override bool Clickable
		{
			get { return true; }
		}

		public override InventoryElement Element
		{
			get { return null; }
		}
		
		public override int Order
		{
			get { return -1; }
		}

		public override void Render(UIInventoryItemView _view)
		{
			_view.UpdateView(UIInventoryItemView.ELockType.BuyBluePrint);
			_view.Clickable = Clickable;
		}

		public override void Clicked(Transform _transform)
		{
			// Subscriptions made here are removed by RemoveBlueprintsEventsDelegates once the
			// bundle preview reports it has closed.
			EventManager eventManager = Singleton<StateManager>.Instance.EventManager;

			eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility).OnChanged += OnShopItemEventChanged;
			eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility).OnChanged += OnShopCategoryEventChanged;
			Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewCloseCallback += RemoveBlueprintsEventsDelegates;

			// After the double negation, the value handed to the popup equals
			// ScreenData.IsForgeEmpty.
			bool forgeEmpty = !ScreenData.IsForgeEmpty;
			Assets.Scripts.UI.Helpers.UIBuyHelper.OpenBuyBluePrintPopup(!forgeEmpty);

			Action popUpOpenedCallback = m_onPopUpOpenedCallback;
			if (popUpOpenedCallback != null)
			{
				popUpOpenedCallback();
			}
		}

		/// <summary>
		/// When shop item visibility changes, the preview is closed and Clicked runs again to
		/// reopen the popup with fresh content. Null is passed because Clicked in this class never
		/// reads the transform.
		/// </summary>
		private void OnShopItemEventChanged(params object[] _params)
		{
			Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnClosePopup();
			Clicked(null);
		}

		private void OnShopCategoryEventChanged(params object[] _params)
		{
			Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnClosePopup();
			Clicked(null);
		}

		/// <summary>
		/// Unsubscribes both shop handlers and itself, so each handler runs only while a preview
		/// opened from this slot is alive.
		/// </summary>
		private void RemoveBlueprintsEventsDelegates()
		{
			EventManager eventManager = Singleton<StateManager>.Instance.EventManager;
			eventManager.GetEventManger(EEventType.Event_Shop_Item_Visibility).OnChanged -= OnShopItemEventChanged;
			eventManager.GetEventManger(EEventType.Event_Shop_Category_Visibility).OnChanged -= OnShopCategoryEventChanged;
			Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewCloseCallback -= RemoveBlueprintsEventsDelegates;
		}
	}
}
