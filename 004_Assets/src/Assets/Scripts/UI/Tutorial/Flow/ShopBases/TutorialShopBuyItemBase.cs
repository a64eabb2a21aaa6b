using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.ShopBases
{
	/// <summary>
	/// Tutorial shop buy item, overridables title, etc with abstract functions
	/// </summary>
	// Token: 0x0200193E RID: 6462
	public abstract class TutorialShopBuyItemBase : TutorialFlowBase
	{
		// Token: 0x06005D01 RID: 23809
		protected abstract string GetItemToBuy();

		// Token: 0x06005D02 RID: 23810
		public abstract int GetHeaderText();

		// Token: 0x06005D03 RID: 23811
		public abstract int GetDescriptionText();

		// Token: 0x06005D05 RID: 23813 RVA: 0x0004B65C File Offset: 0x0004985C
		protected TutorialShopBuyItemBase()
		{
		}

		// Token: 0x06005D06 RID: 23814 RVA: 0x0004B664 File Offset: 0x00049864
		protected void Awake()
		{
		}

		/// <summary>
		/// Tutorial frame blockers and text
		/// </summary>
		// Token: 0x06005D07 RID: 23815 RVA: 0x001D481C File Offset: 0x001D2A1C
		public override void Activate()
		{
			// Base activation runs first. The blockers, popup and highlight are then layered on
			// top.
			base.Activate();
			this.ActivateMenuBarBlockers(true);
			// Keeps the options button usable through the full-screen blocker.
			this.UnblockOptionsButton(this.m_blocker);
			this.m_textPopup.SetHeaderTextLocalized(this.GetHeaderText());
			this.m_textPopup.SetDescriptionTextLocalized(this.GetDescriptionText());
			this.m_textPopup.MoveIn();
			this.m_itemsBlocker.gameObject.SetActive(true);
			this.m_blocker.gameObject.SetActive(true);
			// Each IncrementDepth in Activate is paired with a DecrementDepth in Deactivate; keep
			// the pairs balanced when changing either method.
			this.m_blocker.IncrementDepth();
			// OnPurchased removes this handler itself. Deactivate and OnDestroyBase also remove it
			// in case no purchase happened.
			Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent += new SimpleDelegate.CallbackFunction(this.OnPurchased);
			// The cast requires that the item found for GetItemToBuy is a UIShopItemDetails.
			this.m_shopItemDetails = (UIShopItemDetails)this.m_shopDetails.ItemScroller.GetShopBaseItemById(this.GetItemToBuy());
			UIWidget widget = this.m_shopItemDetails.gameObject.GetComponent<UIWidget>();
			this.m_shopItemDrag = widget.GetComponent<UIDragScrollView>();
			// Dragging is turned off while the step is active, and Deactivate turns it back on.
			this.m_shopItemDrag.DragEnabled = false;
			UIWidget[] componentsInChildren = this.m_shopItemDetails.BuyButton.GetComponentsInChildren<UIWidget>(true);
			// Only the buy button and its child widgets, inactive ones included, get through the
			// items blocker.
			this.m_itemsBlocker.SetNonBlocked(componentsInChildren);
			this.m_itemsBlocker.IncrementDepth();
			base.CreateButtonHighlight(this.m_shopItemDetails.BuyButton, Vector3.zero);
			// The back button is disabled for the step and re-enabled in Deactivate.
			base.ActivateBackButton(false);
		}

		// Token: 0x06005D08 RID: 23816 RVA: 0x001D4940 File Offset: 0x001D2B40
		public override void Deactivate()
		{
			if (!base.IsActive)
			{
				return;
			}
			base.Deactivate();
			this.ActivateMenuBarBlockers(false);
			Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent -= new SimpleDelegate.CallbackFunction(this.OnPurchased);
			this.m_shopItemDrag.DragEnabled = true;
			this.m_textPopup.MoveOut();
			this.m_itemsBlocker.gameObject.SetActive(false);
			this.m_itemsBlocker.DecrementDepth();
			this.m_blocker.gameObject.SetActive(false);
			this.m_blocker.DecrementDepth();
			base.ActivateBackButton(true);
		}

		/// <summary>
		/// buy listener Events
		/// </summary>
		// Token: 0x06005D09 RID: 23817 RVA: 0x0004B666 File Offset: 0x00049866
		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			UISceneData sceneData = Singleton<UIScreenManager>.Instance.SceneData;
			// The scene data, shop details or purchase helper may already be gone during teardown,
			// so each link is checked before unsubscribing.
			if (sceneData != null && sceneData.ShopDetails != null && sceneData.ShopDetails.BuyShopItemHelper != null)
			{
				sceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent -= new SimpleDelegate.CallbackFunction(this.OnPurchased);
			}
			this.m_shopItemDrag = null;
			this.m_shopItemDetails = null;
		}

		/// <summary>
		/// buy listener Events
		/// </summary>
		// Token: 0x06005D0A RID: 23818 RVA: 0x001D49E4 File Offset: 0x001D2BE4
		private void OnPurchased(object[] _params)
		{
			Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper.OnPurchasedEvent -= new SimpleDelegate.CallbackFunction(this.OnPurchased);
			UIScreenManager instance = Singleton<UIScreenManager>.Instance;
			UIWalletHandler walletHandler = instance.SceneData.UIMenuBars.WalletHandler;
			// Clears the wallet's virtual added amounts and turns profile sync back on. The hard
			// currency display is then refreshed from the profile.
			walletHandler.ResetVirtualAddedAmounts();
			walletHandler.ProfileSyncEnabled = true;
			walletHandler.ForceUpdateResourceType(EResourceType.HardCurrency);
			// Subclasses can override this; by default it finishes the step's whole category.
			this.OnPurchasedInternal();
		}

		/// <summary>
		/// can be overriden, called when purchase is finished
		/// normally moves the tutorial to the next step
		/// </summary>
		// Token: 0x06005D0B RID: 23819 RVA: 0x0004B6A2 File Offset: 0x000498A2
		protected virtual void OnPurchasedInternal()
		{
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(this.Category, null);
		}

		/// <summary>
		/// lets to check if we're on correct screen
		/// </summary>
		// Token: 0x06005D0C RID: 23820 RVA: 0x00235A94 File Offset: 0x00233C94
		public override EScreenID GetScreenId()
		{
			return EScreenID.ShopScreen;
		}

		[SerializeField]
		private FullscreenBlocker m_blocker;

		[SerializeField]
		private FullscreenBlocker m_itemsBlocker;

		[SerializeField]
		private UISlantedPopup m_textPopup;

		[SerializeField]
		private UIShopDetails m_shopDetails;

		protected UIShopItemDetails m_shopItemDetails;

		private UIDragScrollView m_shopItemDrag;
	}
}
