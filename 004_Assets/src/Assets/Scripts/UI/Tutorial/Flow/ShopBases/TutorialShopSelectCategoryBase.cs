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
	/// Tutorial shop select category, overridables title, etc with abstract functions
	/// </summary>
	// Token: 0x02001945 RID: 6469
	public abstract class TutorialShopSelectCategoryBase : TutorialFlowBase
	{
		// Token: 0x06005D21 RID: 23841
		protected abstract EShopCategory GetShopCategory();

		// Token: 0x06005D22 RID: 23842
		public abstract int GetHeaderText();

		// Token: 0x06005D23 RID: 23843
		public abstract int GetDescriptionText();

		// Token: 0x06005D24 RID: 23844 RVA: 0x001D4BA4 File Offset: 0x001D2DA4
		protected TutorialShopSelectCategoryBase()
		{
		}

		// Token: 0x06005D25 RID: 23845 RVA: 0x000065DB File Offset: 0x000047DB
		protected void Awake()
		{
		}

		/// <summary>
		/// Tutorial frame blockers and text
		/// </summary>
		// Token: 0x06005D26 RID: 23846 RVA: 0x001D4BAC File Offset: 0x001D2DAC
		public override void Activate()
		{
			base.Activate();
			this.ActivateMenuBarBlockers(true);
			// The popup object is activated before its texts are set and it moves in.
			this.m_textPopup.gameObject.SetActive(true);
			this.m_textPopup.SetHeaderTextLocalized(this.GetHeaderText());
			this.m_textPopup.SetDescriptionTextLocalized(this.GetDescriptionText());
			this.m_textPopup.MoveIn();
			this.m_categoryBlocker.gameObject.SetActive(true);
			this.m_blocker.gameObject.SetActive(true);
			// Removed again in Deactivate, and in OnDestroyBase when a category item was found.
			EventDelegate.Add(this.m_shopDetails.OnShopCategoryChanged, new EventDelegate.Callback(this.OnShopCategoryChanged));
			UIWidget uiwidget = null;
			// The first category item whose node matches GetShopCategory is scrolled into focus
			// and kept; later matches are ignored.
			foreach (UIShopBaseItem uishopBaseItem in this.m_shopDetails.CategoryItems)
			{
				ShopCategoryNode shopCategoryNode = uishopBaseItem.CurrentShopBaseNode as ShopCategoryNode;
				if (shopCategoryNode != null && shopCategoryNode.Category == this.GetShopCategory())
				{
					this.m_shopDetails.CategoryScroller.SetFocusOnChildByIndex(this.m_shopDetails.CategoryItems.IndexOf(uishopBaseItem));
					this.m_shopCategoryItem = uishopBaseItem;
					uiwidget = uishopBaseItem.gameObject.GetComponent<UIWidget>();
					break;
				}
			}
			// A matching category has to exist in CategoryItems, since uiwidget is only assigned
			// inside the loop above.
			this.m_drag = uiwidget.GetComponent<UIDragScrollView>();
			this.m_drag.enabled = false;
			UIWidget[] componentsInChildren = uiwidget.GetComponentsInChildren<UIWidget>(true);
			// Adds the category's widgets and children to the non-blocked set instead of replacing
			// it. The options button is then unblocked on both blockers.
			this.m_categoryBlocker.AddNonBlocked(componentsInChildren);
			this.UnblockOptionsButton(this.m_blocker);
			this.UnblockOptionsButton(this.m_categoryBlocker);
			// Both depth increments are paired with the decrements in Deactivate.
			this.m_categoryBlocker.IncrementDepth();
			this.m_blocker.IncrementDepth();
			base.CreateButtonHighlight(uiwidget.gameObject, Vector3.zero);
			base.ActivateBackButton(false);
		}

		// Token: 0x06005D27 RID: 23847 RVA: 0x001D4D7C File Offset: 0x001D2F7C
		public override void Deactivate()
		{
			if (!base.IsActive)
			{
				return;
			}
			base.Deactivate();
			this.ActivateMenuBarBlockers(false);
			EventDelegate.Remove(this.m_shopDetails.OnShopCategoryChanged, new EventDelegate.Callback(this.OnShopCategoryChanged));
			this.m_categoryBlocker.gameObject.SetActive(false);
			this.m_categoryBlocker.DecrementDepth();
			this.m_blocker.gameObject.SetActive(false);
			this.m_blocker.DecrementDepth();
			base.ActivateBackButton(true);
		}

		/// <summary>
		/// remove event listener
		/// </summary>
		// Token: 0x06005D28 RID: 23848 RVA: 0x0004B664 File Offset: 0x00049864
		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			// The category listener is only removed when activation got as far as finding a
			// category item.
			if (this.m_shopCategoryItem != null)
			{
				EventDelegate.Remove(this.m_shopDetails.OnShopCategoryChanged, new EventDelegate.Callback(this.OnShopCategoryChanged));
			}
			this.m_shopCategoryItem = null;
			this.m_drag = null;
		}

		// Token: 0x06005D29 RID: 23849 RVA: 0x00235A94 File Offset: 0x00233C94
		public override EScreenID GetScreenId()
		{
			return EScreenID.ShopScreen;
		}

		/// <summary>
		/// move in the next step
		/// </summary>
		// Token: 0x06005D2A RID: 23850 RVA: 0x001D4DFC File Offset: 0x001D2FFC
		private void OnShopCategoryChanged()
		{
			// Re-enables dragging of the category item, then moves to the next step of the
			// category instead of finishing it.
			this.m_drag.enabled = true;
			EventDelegate.Remove(this.m_shopCategoryItem.OnSelected, new EventDelegate.Callback(this.OnShopCategoryChanged));
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(this.Category);
		}

		[SerializeField]
		private FullscreenBlocker m_blocker;

		[SerializeField]
		private FullscreenBlocker m_categoryBlocker;

		[SerializeField]
		private UISlantedPopup m_textPopup;

		[SerializeField]
		private UIShopDetails m_shopDetails;

		private UIDragScrollView m_drag;

		private UIShopBaseItem m_shopCategoryItem;
	}
}
