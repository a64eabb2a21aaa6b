/*
 * Decides, for one recycled shop cell, whether its node is shown by the cell's own item details or
 * by an overlay view borrowed from a cache, and keeps that overlay anchored over the cell. Each
 * time the cell is reused, UIShopItemScroller calls the three-argument UpdateData, which first
 * returns any previously borrowed overlay to its cache. Banner nodes and items whose bundle has a
 * heroic-rank payout get the overlay, and all others use the normal details. Disabling the cell
 * returns the overlay and forgets the node.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	public class UIShopItemViewController : MonoBehaviour
	{
		/// <summary>
		/// Gives callers the view that actually displays the node: the borrowed overlay if one is
		/// held, otherwise the normal details.
		/// </summary>
		public UIShopBaseItem CurrentActiveView
		{
			get
			{
				return (!(this.m_overlayItemDetails != null)) ? this.m_normalItemDetails : this.m_overlayItemDetails;
			}
		}

		/// <summary>
		/// Looked up in the parent objects on first use and then kept. OnDisable clears it so it is
		/// searched again later.
		/// </summary>
		private UIFocusChildInScrollView FocusChildInScrollView
		{
			get
			{
				if (this.m_focusChildInScrollView == null)
				{
					this.m_focusChildInScrollView = NGUITools.FindInParents<UIFocusChildInScrollView>(base.gameObject);
				}
				return this.m_focusChildInScrollView;
			}
		}

		/// <summary>
		/// True once a node is assigned. It becomes false after OnDisable or after UpdateData is
		/// called with a null node.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.m_itemNodeData != null;
			}
		}

		/// <summary>
		/// Pushes the stored node again into whichever view shows it, without touching anchors or
		/// the cache entry.
		/// </summary>
		public void UpdateData()
		{
			if (this.m_itemNodeData == null)
			{
				return;
			}
			if (this.ShowItemAsOverlay())
			{
				this.m_overlayItemDetails.UpdateData(this.m_itemNodeData);
			}
			else
			{
				this.m_normalItemDetails.UpdateData(this.m_itemNodeData);
			}
		}

		public void UpdateData(ShopBaseNode _baseNode, UIRect _anchorTarget, GameObjectCache _previewCache)
		{
			// ReleasePreview must run before m_previewCache is replaced, because it returns the
			// held entry to the cache it came from.
			this.ReleasePreview();
			this.m_previewCache = _previewCache;
			this.m_itemNodeData = _baseNode;
			if (this.m_itemNodeData == null)
			{
				this.m_normalItemDetails.DisableItem();
			}
			else if (this.ShowItemAsOverlay())
			{
				this.SetupPreview(_anchorTarget);
				this.m_overlayItemDetails.ResetScale();
				this.m_overlayItemDetails.UpdateData(this.m_itemNodeData);
				UIFocusOnClick focusOnClick = this.m_overlayItemDetails.GetComponent<UIFocusOnClick>();
				if (focusOnClick != null)
				{
					focusOnClick.FocusChildInScrollView = this.FocusChildInScrollView;
				}
				// While the overlay covers the cell, the normal details are disabled.
				this.m_normalItemDetails.DisableItem();
			}
			else
			{
				this.m_normalItemDetails.ResetScale();
				this.m_normalItemDetails.UpdateData(this.m_itemNodeData);
			}
		}

		private void Awake()
		{
		}

		private void OnDisable()
		{
			this.ReleasePreview();
			this.m_previewCache = null;
			this.m_itemNodeData = null;
			this.m_focusChildInScrollView = null;
		}

		/// <summary>
		/// Clears both overlay references so that the next SetupPreview takes a fresh entry.
		/// </summary>
		private void ReleasePreview()
		{
			if (this.m_overlayItemCacheItem != null)
			{
				this.m_previewCache.Release(this.m_overlayItemCacheItem);
			}
			this.m_overlayItemDetails = null;
			this.m_overlayItemCacheItem = null;
		}

		/// <summary>
		/// A HappyHourBanner gives true. Any other node is cast to ShopItemNode, and the result
		/// depends on whether its bundle has a heroic-rank payout. With no node the result is
		/// false.
		/// </summary>
		private bool ShowItemAsOverlay()
		{
			if (this.m_itemNodeData != null)
			{
				if (this.m_itemNodeData.DataType == EShopDataType.HappyHourBanner)
				{
					return true;
				}
				ShopItemNode shopItemNode = (ShopItemNode)this.m_itemNodeData;
				return shopItemNode.ShopBundle.HasHeroicRankPayout();
			}
			return false;
		}

		/// <summary>
		/// The left and right anchors follow the normal details at relative 0 and 1, so the overlay
		/// matches the cell's width. The top and bottom anchors follow the scroll area, so the
		/// overlay spans its height minus 12 units at the bottom.
		/// </summary>
		private void SetupPreview(UIRect _anchorTarget)
		{
			// Because UpdateData calls ReleasePreview first, this always dequeues a new entry on
			// that path.
			if (this.m_overlayItemDetails == null)
			{
				this.m_overlayItemCacheItem = this.m_previewCache.Dequeue();
			}
			UIWidget widget = this.m_overlayItemCacheItem.Item.GetComponent<UIWidget>();
			widget.leftAnchor.target = this.m_normalItemDetails.transform;
			widget.rightAnchor.target = this.m_normalItemDetails.transform;
			widget.topAnchor.target = _anchorTarget.transform;
			widget.bottomAnchor.target = _anchorTarget.transform;
			widget.leftAnchor.relative = 0f;
			widget.rightAnchor.relative = 1f;
			widget.bottomAnchor.relative = 0f;
			widget.topAnchor.relative = 1f;
			widget.leftAnchor.absolute = 0;
			widget.rightAnchor.absolute = 0;
			widget.bottomAnchor.absolute = 12;
			widget.topAnchor.absolute = 0;
			widget.ResetAndUpdateAnchors();
			this.m_overlayItemDetails = this.m_overlayItemCacheItem.Item.GetComponent<UIShopBaseItem>();
		}

		[SerializeField]
		private UIShopItemDetails m_normalItemDetails;

		private UIFocusChildInScrollView m_focusChildInScrollView;

		private UIShopBaseItem m_overlayItemDetails;

		private GameObjectCache.GameObjectCacheEntry m_overlayItemCacheItem;

		private GameObjectCache m_previewCache;

		private ShopBaseNode m_itemNodeData;
	}
}
