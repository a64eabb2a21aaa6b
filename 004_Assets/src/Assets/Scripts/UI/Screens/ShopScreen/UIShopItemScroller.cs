/*
 * Fills a recycled list of shop cells from the current category node and connects each cell's
 * selection to the parent scrollers. Init subscribes to the wrap container's update and creation
 * events, then builds two object caches for overlay views: one for regular 1x2 overlays and one
 * for banners. When the container assigns a data index to a cell, OnUpdateItemWrap looks up that
 * node and passes it to the cell's view controller, together with the scroll area and the matching
 * cache, then raises OnItemWrapped. The id lookups and tween setup walk the cells in position
 * order and read each cell's active view. OnDestroy removes the subscriptions and releases both
 * caches.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.TweenHandling;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	public class UIShopItemScroller : MonoBehaviour
	{
		/// <summary>
		/// Listeners receive the view that a recycled cell currently shows, which is either its
		/// normal details or an overlay taken from a cache.
		/// </summary>
		public delegate void UIShopBaseItemCallback(UIShopBaseItem _item);

		/// <summary>
		/// Raised after each recycled cell has been refilled, with that cell's CurrentActiveView as
		/// the argument.
		/// </summary>
		public event UIShopItemScroller.UIShopBaseItemCallback OnItemWrapped;

		public UIExtendedWrapContent ItemWrapContainer
		{
			get
			{
				return this.m_itemWrapContainer;
			}
		}

		public UIHeroicRankUnlock HeroicRankUnlockOverlay
		{
			get
			{
				return this.m_heroicRankUnlockOverlay;
			}
		}

		/// <summary>
		/// Must run before UpdateData. The handlers are attached before the container's Init so
		/// that any creation or update events raised during that Init already reach them.
		/// </summary>
		public void Init()
		{
			this.m_itemWrapContainer.OnUpdateItem += new Action<Transform, int>(this.OnUpdateItemWrap);
			this.m_itemWrapContainer.OnItemCreated += new Action<Transform>(this.OnItemWrapCreated);
			this.m_itemWrapContainer.Init();
			this.m_overlayItems1X2Cache = new GameObjectCache(this.m_overlayItem1X2, this.m_overlayContainer.transform);
			// Objects created by this cache go through the same selection wiring as wrap cells.
			// The banner cache gets no such hook.
			this.m_overlayItems1X2Cache.OnNewItemCreated += new SimpleDelegate.CallbackFunction(this.OnOverlayCreated);
			this.m_overlayItems1X2Cache.Reserve(2);
			this.m_overlayBannerItems1X2Cache = new GameObjectCache(this.m_overlayAdPrefab, this.m_overlayContainer.transform);
			this.m_overlayBannerItems1X2Cache.Reserve(1);
		}

		/// <summary>
		/// Refreshes every existing cell from the node its controller already holds, without
		/// looking nodes up by index again.
		/// </summary>
		public void OnForceUpdateLayout(object[] _params = null)
		{
			for (int i = 0; i < this.m_itemWrapContainer.Children.Count; i++)
			{
				UIShopItemViewController uishopItemViewController = this.m_itemWrapContainer.Children[i].GetComponent<UIShopItemViewController>();
				uishopItemViewController.UpdateData();
			}
		}

		/// <summary>
		/// OnUpdateItemWrap does nothing while m_currentDataNode is null, so the node is stored
		/// before ItemCount changes and cells are refilled.
		/// </summary>
		public void UpdateData(ShopCategoryNode _currentCategoryContainer)
		{
			this.m_currentDataNode = _currentCategoryContainer;
			base.gameObject.SetActive(true);
			this.m_itemWrapContainer.ItemCount = _currentCategoryContainer.ItemCount;
			this.m_itemWrapContainer.WrapScrollView.ResetPosition();
		}

		/// <summary>
		/// Scans the cells in position order and returns the first active view whose node is a
		/// ShopItemNode with a matching bundle id. The comparison ignores case, so "ABC" matches
		/// "abc". Category and banner nodes fail the as-cast and are skipped. Only cells currently
		/// in the container are searched, so the result is null for items not laid out.
		/// </summary>
		public UIShopBaseItem GetShopBaseItemById(string _id)
		{
			UIShopBaseItem result = null;
			List<Transform> sortedChildrenByPositionList = this.m_itemWrapContainer.SortedChildrenByPositionList;
			for (int i = 0; i < sortedChildrenByPositionList.Count; i++)
			{
				UIShopItemViewController viewController = sortedChildrenByPositionList[i].GetComponent<UIShopItemViewController>();
				UIShopBaseItem currentActiveView = viewController.CurrentActiveView;
				ShopItemNode shopItemNode = currentActiveView.CurrentShopBaseNode as ShopItemNode;
				if (shopItemNode != null && string.Compare(shopItemNode.ShopBundle.id, _id, true) == 0)
				{
					result = currentActiveView;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Same scan as GetShopBaseItemById, matched on the bundle's houstonId instead of its id.
		/// </summary>
		public UIShopBaseItem GetShopBaseItemByHustonId(string _houstonId)
		{
			UIShopBaseItem result = null;
			List<Transform> sortedChildrenByPositionList = this.m_itemWrapContainer.SortedChildrenByPositionList;
			for (int i = 0; i < sortedChildrenByPositionList.Count; i++)
			{
				UIShopItemViewController viewController = sortedChildrenByPositionList[i].GetComponent<UIShopItemViewController>();
				UIShopBaseItem currentActiveView = viewController.CurrentActiveView;
				ShopItemNode shopItemNode = currentActiveView.CurrentShopBaseNode as ShopItemNode;
				if (shopItemNode != null && string.Compare(shopItemNode.ShopBundle.houstonId, _houstonId, true) == 0)
				{
					result = currentActiveView;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gives every enter tween of a cell a start order equal to its position plus one, so the
		/// first cell gets 1 and the third gets 3. Cells without data are skipped but still use up
		/// their index, so an empty second cell leaves order 2 unused.
		/// </summary>
		public void AddChildrenToTweener(TweenHandler _handler)
		{
			List<Transform> sortedChildrenByPositionList = this.m_itemWrapContainer.SortedChildrenByPositionList;
			for (int i = 0; i < sortedChildrenByPositionList.Count; i++)
			{
				UIShopItemViewController viewController = sortedChildrenByPositionList[i].GetComponent<UIShopItemViewController>();
				if (viewController.IsValid)
				{
					BBTargetedTween[] enterScreenTweens = viewController.CurrentActiveView.EnterScreenTweens;
					for (int j = 0; j < enterScreenTweens.Length; j++)
					{
						enterScreenTweens[j].StartOrder = i + 1;
					}
					_handler.AddTweens(enterScreenTweens, 1, false);
				}
			}
		}

		public void SetFocusOnChildByIndex(int _index)
		{
			this.m_itemWrapContainer.SetFocusOnChildByIndex(_index);
		}

		public void ResetScroller()
		{
			this.m_itemWrapContainer.WrapScrollView.ResetPosition();
		}

		/// <summary>
		/// Selection listeners are removed from wrap cells and overlay objects before the caches
		/// are released. The banner cache never had them added, so it is released without a
		/// callback.
		/// </summary>
		private void OnDestroy()
		{
			this.m_currentDataNode = null;
			this.DestroyWraperContainer(this.m_itemWrapContainer);
			if (this.m_overlayItems1X2Cache != null)
			{
				this.m_overlayItems1X2Cache.OnNewItemCreated -= new SimpleDelegate.CallbackFunction(this.OnOverlayCreated);
				// For each released overlay object, removes the listener that OnItemWrapCreated
				// added. This is skipped when the object or the parent reference is gone.
				this.m_overlayItems1X2Cache.ReleaseAll(delegate(GameObject _obj)
				{
					if (_obj != null && this.m_parent != null)
					{
						UIShopBaseItem shopItem = _obj.GetComponent<UIShopBaseItem>();
						if (shopItem != null)
						{
							EventDelegate.Remove(shopItem.OnSelected, new EventDelegate.Callback(this.m_parent.OnItemSelected));
						}
					}
				});
				this.m_overlayItems1X2Cache.Destroy();
			}
			if (this.m_overlayBannerItems1X2Cache != null)
			{
				this.m_overlayBannerItems1X2Cache.ReleaseAll(null);
				this.m_overlayBannerItems1X2Cache.Destroy();
			}
		}

		/// <summary>
		/// Detaches the update and creation handlers, then the parent's selection callback from
		/// each child that has a UIShopBaseItem. A null container is ignored.
		/// </summary>
		private void DestroyWraperContainer(UIExtendedWrapContent _container)
		{
			if (_container != null)
			{
				_container.OnUpdateItem -= new Action<Transform, int>(this.OnUpdateItemWrap);
				_container.OnItemCreated -= new Action<Transform>(this.OnItemWrapCreated);
				if (this.m_parent != null && _container.Children != null)
				{
					for (int i = 0; i < _container.Children.Count; i++)
					{
						Transform child = _container.Children[i];
						if (child != null)
						{
							UIShopBaseItem shopItem = child.GetComponent<UIShopBaseItem>();
							if (shopItem != null)
							{
								EventDelegate.Remove(shopItem.OnSelected, new EventDelegate.Callback(this.m_parent.OnItemSelected));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// HappyHourBanner nodes use the banner cache. Every other type, and a null node, use the
		/// 1x2 overlay cache.
		/// </summary>
		private GameObjectCache GetGameObjectCacheByShopBaseNode(ShopBaseNode _baseNode)
		{
			GameObjectCache result = this.m_overlayItems1X2Cache;
			if (_baseNode != null)
			{
				EShopDataType dataType = _baseNode.DataType;
				if (dataType == EShopDataType.HappyHourBanner)
				{
					result = this.m_overlayBannerItems1X2Cache;
				}
			}
			return result;
		}

		/// <summary>
		/// The container calls this whenever a cell is assigned data index _index. If the lookup
		/// returns null, the controller disables the cell.
		/// </summary>
		private void OnUpdateItemWrap(Transform _transform, int _index)
		{
			if (this.m_currentDataNode == null)
			{
				return;
			}
			ShopBaseNode itemByIndex = this.m_currentDataNode.GetItemByIndex(_index);
			UIShopItemViewController viewController = _transform.GetComponent<UIShopItemViewController>();
			viewController.UpdateData(itemByIndex, this.m_scrollArea, this.GetGameObjectCacheByShopBaseNode(itemByIndex));
			if (this.OnItemWrapped != null)
			{
				this.OnItemWrapped.Invoke(viewController.CurrentActiveView);
			}
		}

		/// <summary>
		/// Cache creation callback. The first parameter is the new GameObject, which is routed to
		/// the same setup as a wrap cell.
		/// </summary>
		private void OnOverlayCreated(object[] _params)
		{
			GameObject go = (GameObject)_params[0];
			this.OnItemWrapCreated(go.transform);
		}

		/// <summary>
		/// Objects without a UIShopBaseItem are left alone. Item-detail views also get a
		/// back-reference to this scroller.
		/// </summary>
		private void OnItemWrapCreated(Transform _transform)
		{
			UIShopBaseItem shopItem = _transform.GetComponent<UIShopBaseItem>();
			if (shopItem != null)
			{
				EventDelegate.Add(shopItem.OnSelected, new EventDelegate.Callback(this.m_parent.OnItemSelected));
				UIShopItemDetails itemDetails = _transform.GetComponent<UIShopItemDetails>();
				if (itemDetails != null)
				{
					itemDetails.ShopItemsScrollParent = this;
				}
			}
		}

		[SerializeField]
		private UIExtendedWrapContent m_itemWrapContainer;

		[SerializeField]
		private UIShopScrollers m_parent;

		[SerializeField]
		private UIRect m_scrollArea;

		[SerializeField]
		private GameObject m_overlayContainer;

		[SerializeField]
		private GameObject m_overlayItem1X2;

		[SerializeField]
		private GameObject m_overlayAdPrefab;

		[SerializeField]
		private UIHeroicRankUnlock m_heroicRankUnlockOverlay;

		/// <summary>
		/// Overlay cells borrow their overlay view from this cache or from the banner cache,
		/// through GetGameObjectCacheByShopBaseNode.
		/// </summary>
		private GameObjectCache m_overlayItems1X2Cache;

		private GameObjectCache m_overlayBannerItems1X2Cache;

		/// <summary>
		/// Category whose items fill the cells. It is null before the first UpdateData and after
		/// OnDestroy.
		/// </summary>
		private ShopCategoryNode m_currentDataNode;
	}
}
