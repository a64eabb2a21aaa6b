using System;

using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases
{
	using Assets.Scripts.UI.Screens.InventoryScreen;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.UI.Interaction;
	using SolraDor.Utils;
	using AcierProtocol;

	/// <summary>
	/// Base for forge steps that highlight one inventory item view. The view may only exist after
	/// the visible inventory changes, so the button and widget are resolved from it later.
	/// </summary>
	public abstract class TutorialForgeSelectItemBase : TutorialButtonClickBase
	{
		[SerializeField]
		protected UIInventoryHandler			m_inventoryHandler;
		[SerializeField]
		protected UIExtendedWrapContent			m_itemContainer;

		private UIInventoryItemView				m_itemToSelect;

		protected abstract UIInventoryItemView	GetItemViewToSelect();

		/// <summary>
		/// base.Activate is deferred. It runs in OnVisibleInventoryChange, either right away or
		/// after the next inventory change.
		/// </summary>
		public override void Activate()
		{
			m_itemToSelect = GetItemViewToSelect();

			if (m_itemToSelect == null)
			{
				m_inventoryHandler.OnVisibleInventoryChange += OnVisibleInventoryChange;
			}
			else
			{
				OnVisibleInventoryChange();
			}
		}
		
		public override void	Deactivate()
		{
			m_itemToSelect = null;
			// Removing a handler that was never added does nothing, so this line holds whether or
			// not Activate subscribed.
			m_inventoryHandler.OnVisibleInventoryChange -= OnVisibleInventoryChange;
			base.Deactivate();
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();

			m_buttonWidget = null;
			m_itemToSelect = null;
			if (m_inventoryHandler != null)
			{
				m_inventoryHandler.OnVisibleInventoryChange -= OnVisibleInventoryChange;
			}
		}

		private void	OnVisibleInventoryChange()
		{
			// Unsubscribe first so this handler runs at most once per activation.
			m_inventoryHandler.OnVisibleInventoryChange -= OnVisibleInventoryChange;

			m_itemToSelect = GetItemViewToSelect();

			if (m_itemToSelect == null)
			{
				// The view is still missing after the refresh, so the tutorial is cancelled rather
				// than highlighting nothing.
				CancelTutorial();
				return;
			}

			m_buttonWidget = m_itemToSelect.GetComponent<UIWidget>();
			m_button = m_itemToSelect.GetComponent<UIExtendedButton>();

			base.Activate();
		}

		public override Boolean		ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideForge(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.GuideForge; }}

		public override EScreenID	GetScreenId()
		{
			return EScreenID.InventoryScreen;
		}
	}
}
