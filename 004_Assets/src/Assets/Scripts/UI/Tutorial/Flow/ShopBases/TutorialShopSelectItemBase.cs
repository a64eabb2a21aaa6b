using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.ShopBases
{
	/// <summary>
	/// Tutorial shop select item, overridables title, etc with abstract functions
	/// </summary>
	// Token: 0x02001946 RID: 6470
	public abstract class TutorialShopSelectItemBase : TutorialFlowBase
	{
		// Token: 0x06005D2C RID: 23852
		protected abstract string GetItemToSelect();

		// Token: 0x06005D2D RID: 23853
		public abstract EFlowId GetGotoShopStep();

		// Token: 0x06005D2E RID: 23854
		public abstract int GetHeaderText();

		// Token: 0x06005D2F RID: 23855
		public abstract int GetDescriptionText();

		// Token: 0x06005D31 RID: 23857 RVA: 0x0004BBB7 File Offset: 0x00049DB7
		protected TutorialShopSelectItemBase()
		{
		}

		// Token: 0x06005D32 RID: 23858 RVA: 0x0004BBBF File Offset: 0x00049DBF
		protected void Awake()
		{
			// The wrap listener is attached in Awake, so it lives beyond the active step.
			// Deactivate and OnDestroyBase detach it.
			this.m_shopDetails.ItemScroller.OnItemWrapped += this.OnShopItemWrapped;
		}

		/// <summary>
		/// Tutorial frame blockers and text
		/// </summary>
		// Token: 0x06005D33 RID: 23859 RVA: 0x001D4E3C File Offset: 0x001D303C
		public override void Activate()
		{
			base.Activate();
			this.ActivateMenuBarBlockers(true);
			this.UnblockOptionsButton(this.m_blocker);
			this.m_textPopup.SetHeaderTextLocalized(this.GetHeaderText());
			this.m_textPopup.SetDescriptionTextLocalized(this.GetDescriptionText());
			this.m_textPopup.MoveIn();
			this.m_itemsBlocker.gameObject.SetActive(true);
			this.m_blocker.gameObject.SetActive(true);
			// Only m_blocker's depth is raised here. m_itemsBlocker's depth is raised when the
			// target item wraps into view.
			this.m_blocker.IncrementDepth();
			UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
			ShopCategoryNode categoryRootNode = shopDetails.CategoryRootNode;
			ShopItemNode shopItemById = categoryRootNode.GetShopItemById(this.GetItemToSelect());
			// Opens the item's category and focuses the item. The item itself is hooked in
			// OnShopItemWrapped, not here.
			shopDetails.OpenAndSetFocusOnItem(shopItemById, false);
			base.ActivateBackButton(false);
		}

		// Token: 0x06005D34 RID: 23860 RVA: 0x001D4F08 File Offset: 0x001D3108
		public override void Deactivate()
		{
			if (!base.IsActive)
			{
				return;
			}
			base.Deactivate();
			this.ActivateMenuBarBlockers(false);
			this.m_shopDetails.ItemScroller.OnItemWrapped -= this.OnShopItemWrapped;
			if (this.m_shopBaseItem != null)
			{
				EventDelegate.Remove(this.m_shopBaseItem.OnSelected, new EventDelegate.Callback(this.OnItemSelected));
				this.m_itemsBlocker.DecrementDepth();
				this.m_shopBaseItem = null;
			}
			this.m_textPopup.MoveOutInstant();
			if (this.m_shopItemDrag != null)
			{
				this.m_shopItemDrag.enabled = true;
			}
			this.m_itemsBlocker.gameObject.SetActive(false);
			this.m_blocker.DecrementDepth();
			this.m_blocker.gameObject.SetActive(false);
			base.ActivateBackButton(true);
		}

		/// <summary>
		/// lets to check if we're on correct screen
		/// </summary>
		// Token: 0x06005D35 RID: 23861 RVA: 0x00235A94 File Offset: 0x00233C94
		public override EScreenID GetScreenId()
		{
			return EScreenID.ShopScreen;
		}

		/// <summary>
		/// remove event listener
		/// </summary>
		// Token: 0x06005D36 RID: 23862 RVA: 0x001D4FD8 File Offset: 0x001D31D8
		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			this.m_shopItemDrag = null;
			if (this.m_shopDetails != null && this.m_shopDetails.ItemScroller != null)
			{
				this.m_shopDetails.ItemScroller.OnItemWrapped -= this.OnShopItemWrapped;
			}
			if (this.m_shopBaseItem != null)
			{
				EventDelegate.Remove(this.m_shopBaseItem.OnSelected, new EventDelegate.Callback(this.OnItemSelected));
				this.m_shopBaseItem = null;
			}
		}

		/// <summary>
		/// on item wrapped during scroll, check if it is item to select
		/// </summary>
		// Token: 0x06005D37 RID: 23863 RVA: 0x001D5064 File Offset: 0x001D3264
		private void OnShopItemWrapped(UIShopBaseItem _item)
		{
			// Because the listener comes from Awake, this also fires outside the step. Items are
			// hooked only once the tutorial has passed GetGotoShopStep.
			if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsShopTutorialBeyondGotoShop(this.Category, this.GetGotoShopStep()))
			{
				ShopItemNode shopItemNode = _item.CurrentShopBaseNode as ShopItemNode;
				// Wrapped items without a ShopItemNode are skipped, and bundle ids are compared
				// ignoring case.
				if (shopItemNode != null && string.Compare(shopItemNode.ShopBundle.id, this.GetItemToSelect(), true) == 0)
				{
					// The target can wrap into view again while scrolling. The previous hook, its
					// blocker depth and its drag lock are undone before re-hooking, so each wrap
					// adds one depth level at most.
					if (this.m_shopBaseItem)
					{
						EventDelegate.Remove(this.m_shopBaseItem.OnSelected, new EventDelegate.Callback(this.OnItemSelected));
						this.m_itemsBlocker.DecrementDepth();
					}
					if (this.m_shopItemDrag)
					{
						this.m_shopItemDrag.enabled = true;
					}
					this.ClearEffects();
					this.m_shopBaseItem = _item;
					EventDelegate.Add(this.m_shopBaseItem.OnSelected, new EventDelegate.Callback(this.OnItemSelected));
					UIWidget widget = this.m_shopBaseItem.gameObject.GetComponent<UIWidget>();
					this.m_shopItemDrag = widget.GetComponent<UIDragScrollView>();
					this.m_shopItemDrag.enabled = false;
					// Only widgets on the item's own object are unblocked, not its children,
					// unlike the buy step.
					UIWidget[] components = widget.GetComponents<UIWidget>();
					this.m_itemsBlocker.SetNonBlocked(components);
					this.m_itemsBlocker.IncrementDepth();
					base.CreateButtonHighlight(widget.gameObject, Vector3.zero);
				}
			}
		}

		/// <summary>
		/// move to next step
		/// </summary>
		// Token: 0x06005D38 RID: 23864 RVA: 0x0004BBDF File Offset: 0x00049DDF
		private void OnItemSelected()
		{
			EventDelegate.Remove(this.m_shopBaseItem.OnSelected, new EventDelegate.Callback(this.OnItemSelected));
			// Dragging stays off after selection. The items blocker depth raised in
			// OnShopItemWrapped is lowered here.
			this.m_shopItemDrag.enabled = false;
			this.m_itemsBlocker.DecrementDepth();
			this.m_shopBaseItem = null;
			// Moves to the next step within the category instead of finishing it.
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(this.Category);
		}

		[SerializeField]
		private FullscreenBlocker m_blocker;

		[SerializeField]
		private FullscreenBlocker m_itemsBlocker;

		[SerializeField]
		private UISlantedPopup m_textPopup;

		[SerializeField]
		private UIShopDetails m_shopDetails;

		// Token: 0x040048C4 RID: 18628
		private Assets.Scripts.UI.Screens.ShopScreen.UIShopBaseItem m_shopBaseItem;

		private UIDragScrollView m_shopItemDrag;

		// Token: 0x040048C5 RID: 18629
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);
	}
}
