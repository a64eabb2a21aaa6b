/*
 * Base for inventory screen steps that highlight the item view whose technical name the subclass
 * returns. GetEquippableItemView maps that name to an index through the inventory handler, then to
 * a view among the wrap container's children. OnSetupInternal cancels the tutorial when no view
 * comes back. Otherwise it uses that view's widget and button as the click target before running
 * the base setup.
 */
using System;

using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases
{
	using System.Collections.Generic;

	using Assets.Scripts.UI.Screens.InventoryScreen;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.UI.Interaction;

	using SolraDor.Utils;

	public abstract class TutorialInventorySelectBase : TutorialButtonClickBase
	{
		[SerializeField]
		private UIInventoryHandler			m_inventoryHandler;

		[SerializeField]
		private UIExtendedWrapContent		m_itemContainer;

		private UIInventoryItemView			m_equippableItem;

		
		protected abstract String	GetItemTechnicalName();

		protected override void OnSetupInternal()
		{
			m_equippableItem = GetEquippableItemView();

			if (m_equippableItem == null)
			{
				CancelTutorial();
				return;
			}

			m_buttonWidget = m_equippableItem.GetComponent<UIWidget>();
			m_button = m_equippableItem.GetComponent<UIExtendedButton>();

			base.OnSetupInternal();
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();

			m_equippableItem = null;
			m_buttonWidget = null;
			m_button = null;
		}

		protected UIInventoryItemView	GetEquippableItemView()
		{
			Int32						itemIndex = m_inventoryHandler.GetItemIndexByTechnicalName(GetItemTechnicalName());
			List<Transform>				children = m_itemContainer.Children;

			return TutorialHelper.GetInventoryItemView(children, itemIndex);
		}

		public override EScreenID	GetScreenId()
		{
			return EScreenID.InventoryScreen;
		}
	}
}
