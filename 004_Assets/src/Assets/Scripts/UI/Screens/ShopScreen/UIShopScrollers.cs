/*
 * Switches the shop between a category scroller and an item scroller, and routes selection from
 * every shop cell. UpdateShopLayout shows one of the two scrollers for a category node and queues
 * its enter tweens on a shared tween handler. OnItemSelected reads UIShopBaseItem.Current.
 * Category and advertisement cells resolve to a target category, which may first wait for
 * direct-purchase data before OnSelectCategoryVerified opens it, while item cells simply become
 * the last selection. SelectionChanged reports the selection to OnItemSelectedCallback and opens
 * or closes the bundle preview. m_lastSelectedShopItem carries the selection between these steps.
 */
using System;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.TweenHandling;
using AcierProtocol;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	public class UIShopScrollers : MonoBehaviour
	{
		/// <summary>
		/// Called with the new selection and the previous one. The new selection is null when the
		/// layout is reset or hidden.
		/// </summary>
		public Action<UIShopBaseItem, UIShopBaseItem> OnItemSelectedCallback;

		public UIShopCategoriesScroller CategoryScroller
		{
			get
			{
				return this.m_categoryScroller;
			}
		}

		public UIShopItemScroller ItemScroller
		{
			get
			{
				return this.m_itemScroller;
			}
		}

		public void Init()
		{
			this.m_itemScroller.Init();
			this.m_categoryScroller.Init();
		}

		/// <summary>
		/// Reporting a null selection lets listeners react and closes the bundle preview.
		/// </summary>
		public void HideScrollers()
		{
			this.m_categoryScroller.gameObject.SetActive(false);
			this.m_itemScroller.gameObject.SetActive(false);
			this.m_currentDataNode = null;
			this.m_lastSelectedShopItem = null;
			this.SelectionChanged(null);
		}

		/// <summary>
		/// Clears the selection and earlier tweens, then starts the new tweens after 0.05 s plus
		/// any extra delay set by OnSelectCategoryVerified. That extra delay is used once and then
		/// reset, so after opening an items-only category the delay is 0.05 + 0.2 = 0.25 s.
		/// Items-only categories fill the item scroller, hiding the category scroller at once only
		/// on request. Other categories hide the item scroller and fill the category scroller.
		/// </summary>
		public void UpdateShopLayout(ShopCategoryNode _currentCategoryContainer, bool _switchToItemScrollerInstant)
		{
			this.m_currentDataNode = _currentCategoryContainer;
			this.m_lastSelectedShopItem = null;
			this.SelectionChanged(null);
			this.m_changeLayoutTweenHandler.RemoveAllTweendReferences();
			this.m_changeLayoutTweenHandler.StartTimeDelay = 0.05f + this.m_categoryTweenStartTimeDelay;
			this.m_categoryTweenStartTimeDelay = 0f;
			if (this.m_currentDataNode.IsOnlyContainingItems)
			{
				if (_switchToItemScrollerInstant)
				{
					this.m_categoryScroller.gameObject.SetActive(false);
				}
				this.m_itemScroller.UpdateData(_currentCategoryContainer);
				this.m_itemScroller.AddChildrenToTweener(this.m_changeLayoutTweenHandler);
			}
			else
			{
				this.m_itemScroller.gameObject.SetActive(false);
				this.m_categoryScroller.UpdateShopCategories(_currentCategoryContainer);
				this.m_categoryScroller.AddEnterScreenTweens(this.m_changeLayoutTweenHandler);
			}
			this.m_changeLayoutTweenHandler.StartTweeningForward();
		}

		/// <summary>
		/// For an items-only category, this builds a chain of one-shot focus handlers (the true
		/// argument to EventDelegate.Add). When a focus finishes, instant movement is turned off,
		/// the view scrolls to _index with animation and the enter tweens start. The focus finish
		/// after that clears UIShopDetails.s_flipOnFocusId. Any other category just focuses its
		/// category scroller.
		/// </summary>
		public void SetFocusOnChildByIndex(int _index)
		{
			if (this.m_currentDataNode != null && this.m_currentDataNode.IsOnlyContainingItems)
			{
				if (this.m_changeLayoutTweenHandler.IsTweening)
				{
					this.m_changeLayoutTweenHandler.ResetToEnd();
				}
				// Dropping old handlers first means only the chain built by this call runs.
				this.m_itemScroller.ItemWrapContainer.OnFocusFinishedEvent.Clear();
				this.m_itemScroller.ItemWrapContainer.MoveInstant = true;
				// The instant jump lays out the cells around _index, so the tweens collected next
				// belong to those cells.
				this.m_itemScroller.SetFocusOnChildByIndex(_index);
				this.m_changeLayoutTweenHandler.RemoveAllTweendReferences();
				this.m_itemScroller.AddChildrenToTweener(this.m_changeLayoutTweenHandler);
				EventDelegate.Add(this.m_itemScroller.ItemWrapContainer.OnFocusFinishedEvent, delegate()
				{
					this.m_itemScroller.ItemWrapContainer.MoveInstant = false;
					this.m_itemScroller.SetFocusOnChildByIndex(_index);
					this.m_changeLayoutTweenHandler.StartTweeningForward();
					EventDelegate.Add(this.m_itemScroller.ItemWrapContainer.OnFocusFinishedEvent, delegate()
					{
						UIShopDetails.s_flipOnFocusId = string.Empty;
					}, true);
				}, true);
				// Snaps instantly to the first cell. The handler registered above then scrolls
				// from there to _index with animation.
				this.m_itemScroller.SetFocusOnChildByIndex(0);
			}
			else
			{
				this.m_categoryScroller.SetFocusOnChildByIndex(_index);
			}
		}

		public void OnTapBack()
		{
			this.ClearCallbacks();
		}

		/// <summary>
		/// Clears only the category scroller's category-change callback.
		/// </summary>
		public void ClearCallbacks()
		{
			this.m_categoryScroller.ClearCategoryChangeCallback();
		}

		/// <summary>
		/// Resets whichever scroller the current category shows and closes the bundle preview.
		/// </summary>
		public void ResetScroller()
		{
			if (this.m_currentDataNode != null && this.m_currentDataNode.IsOnlyContainingItems)
			{
				this.m_itemScroller.ResetScroller();
			}
			else
			{
				this.m_categoryScroller.ResetScroller();
			}
			Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnClosePopup();
		}

		public void SwitchToNextCategory()
		{
			this.m_shopDetails.SetNextToCurrentCategory();
		}

		private void OnEnable()
		{
			if (Singleton<UIScreenManager>.Instance.SceneData != null)
			{
				Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewCloseCallback += new Action(this.OnItemBundlePreviewClose);
			}
		}

		/// <summary>
		/// Also drops a pending OnSelectCategoryVerified that OnItemSelected may have added, so a
		/// disabled screen does not open a category later.
		/// </summary>
		private void OnDisable()
		{
			if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview != null)
			{
				Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewCloseCallback -= new Action(this.OnItemBundlePreviewClose);
			}
			if (this.m_shopDetails != null)
			{
				EventDelegate.Remove(this.m_shopDetails.OnDirectPurchasesItemUpdated, new EventDelegate.Callback(this.OnSelectCategoryVerified));
			}
		}

		private void OnDestroy()
		{
			this.m_currentDataNode = null;
			this.m_lastSelectedShopItem = null;
		}

		/// <summary>
		/// When the preview closes, the last selected cell's container is reset.
		/// </summary>
		private void OnItemBundlePreviewClose()
		{
			if (this.m_lastSelectedShopItem != null)
			{
				this.m_lastSelectedShopItem.ResetItemContainer();
			}
		}

		/// <summary>
		/// The second argument is m_lastSelectedShopItem as it stands at the call. OnItemSelected
		/// updates it first for category, advertisement and item cells, and the layout methods set
		/// it to null first. Item cells open the bundle preview, and are tracked only when
		/// bundleValue is non-zero. Any other selection closes the preview.
		/// </summary>
		public void SelectionChanged(UIShopBaseItem _selectedItem)
		{
			if (this.OnItemSelectedCallback != null)
			{
				this.OnItemSelectedCallback(_selectedItem, this.m_lastSelectedShopItem);
			}
			if (_selectedItem != null && _selectedItem.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Item)
			{
				ShopBundle shopBundle = ((UIShopItemDetails)_selectedItem).ShopBundle;
				if (shopBundle != null && shopBundle.bundleValue != 0)
				{
					TrackingManager.OpenShopBundles("Shop", shopBundle.id, true);
				}
				Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OpenPreviewByShopItem(shopBundle, string.Empty, string.Empty);
			}
			else
			{
				Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnClosePopup();
			}
		}

		/// <summary>
		/// The action depends on the type of the selected cell. Every path except a locked category
		/// or an unresolved target ends in SelectionChanged.
		/// </summary>
		public void OnItemSelected()
		{
			UIShopBaseItem current = UIShopBaseItem.Current;
			if (current.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Category || current.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Advertisement)
			{
				this.m_lastSelectedShopItem = current;
				ShopCategoryNode shopCategoryNode = null;
				if (current.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Advertisement)
				{
					UIShopAdvertisementDetails uishopAdvertisementDetails = (UIShopAdvertisementDetails)current;
					ShopBaseNode shopBaseNode = null;
					uishopAdvertisementDetails.GetSelectTargets(out shopCategoryNode, out shopBaseNode);
				}
				else
				{
					shopCategoryNode = (this.m_lastSelectedShopItem.CurrentShopBaseNode as ShopCategoryNode);
					// A locked category shows a message and returns before SelectionChanged.
					if (shopCategoryNode != null && !shopCategoryNode.IsUnlocked)
					{
						SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.ModeLocked, null), false, null);
						return;
					}
				}
				if (shopCategoryNode == null)
				{
					return;
				}
				// If the category has direct-purchase items, it is opened only after m_shopDetails
				// reports the updated list, through a one-shot handler. Otherwise it opens at
				// once.
				if (shopCategoryNode.HasDirectPurchasesItem())
				{
					EventDelegate.Add(this.m_shopDetails.OnDirectPurchasesItemUpdated, new EventDelegate.Callback(this.OnSelectCategoryVerified), true);
					this.m_shopDetails.UpdateDirectPurchasesShopList(shopCategoryNode);
				}
				else
				{
					this.OnSelectCategoryVerified();
				}
			}
			else if (current.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Item)
			{
				// Selecting a different item cell resets the previously selected cell's container.
				if (this.m_lastSelectedShopItem != null && this.m_lastSelectedShopItem != current)
				{
					this.m_lastSelectedShopItem.ResetItemContainer();
				}
				this.m_lastSelectedShopItem = current;
			}
			else if (current.ShopDataNodeType == UIShopBaseItem.EShopNodeType.AdColony && AdColonyManager.IsAvailable)
			{
				AdColonyManager.Instance.ShowAdColonyVideoWithCallback(AdColonyManager.ERewardType.MysteryBox, true, false);
			}
			this.SelectionChanged(current);
		}

		/// <summary>
		/// Re-resolves the target from m_lastSelectedShopItem because this may run later, from the
		/// direct-purchase event. If the selection was cleared in the meantime, nothing happens.
		/// </summary>
		private void OnSelectCategoryVerified()
		{
			UIShopBaseItem lastSelectedShopItem = this.m_lastSelectedShopItem;
			if (lastSelectedShopItem == null)
			{
				return;
			}
			ShopCategoryNode shopCategoryNode = null;
			ShopBaseNode shopBaseNode = null;
			if (this.m_lastSelectedShopItem.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Advertisement)
			{
				UIShopAdvertisementDetails uishopAdvertisementDetails = this.m_lastSelectedShopItem as UIShopAdvertisementDetails;
				uishopAdvertisementDetails.GetSelectTargets(out shopCategoryNode, out shopBaseNode);
			}
			else
			{
				shopCategoryNode = (this.m_lastSelectedShopItem.CurrentShopBaseNode as ShopCategoryNode);
			}
			if (shopCategoryNode == null)
			{
				return;
			}
			this.m_shopDetails.NextCategoryContainer = shopCategoryNode;
			this.m_changeLayoutTweenHandler.ResetToEnd();
			this.m_changeLayoutTweenHandler.RemoveAllTweendReferences();
			// An items-only category becomes current at once and gets 0.2 s of extra delay for the
			// next layout tween. An advertisement may name a child node, whose index becomes the
			// focus target, and otherwise the focus goes to index 0.
			if (shopCategoryNode.IsOnlyContainingItems)
			{
				this.m_categoryTweenStartTimeDelay = 0.2f;
				this.m_shopDetails.SetCurrentCategory(shopCategoryNode, false);
				int childIndexByNode = 0;
				if (shopBaseNode != null)
				{
					childIndexByNode = this.m_shopDetails.CurrentCategoryContainer.GetChildIndexByNode(shopBaseNode);
				}
				this.SetFocusOnChildByIndex(childIndexByNode);
			}
			this.m_categoryScroller.StartTweenForNewCategorySelected(lastSelectedShopItem);
		}

		[SerializeField]
		private UIShopCategoriesScroller m_categoryScroller;

		[SerializeField]
		private UIShopItemScroller m_itemScroller;

		[SerializeField]
		private UIShopDetails m_shopDetails;

		[SerializeField]
		private TweenHandler m_changeLayoutTweenHandler;

		/// <summary>
		/// Extra start delay consumed by the next UpdateShopLayout and then reset to 0.
		/// </summary>
		private float m_categoryTweenStartTimeDelay;

		/// <summary>
		/// Most recently selected category, advertisement or item cell, or null after the layout
		/// changes.
		/// </summary>
		private UIShopBaseItem m_lastSelectedShopItem;

		private ShopCategoryNode m_currentDataNode;
	}
}
