/*
 * Runs a forge step on the inventory screen that waits for the forge item popup to open instead of
 * reacting to a click. Activate subscribes OnConfirmShown to the forge handler's popup event. When
 * that event fires, OnConfirmShown unsubscribes itself and advances the forge category, unless the
 * exit popup is showing. Deactivate and OnDestroyBase also remove the subscription, so the
 * callback is detached whether the step advances, is deactivated or is destroyed.
 */
using SolraDor.Utils;
using System;

using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
	using Assets.Scripts.UI.Screens.InventoryScreen;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Localization;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	internal class TutorialForgeStartToForge : TutorialButtonClickBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideForgeStartToForge);

		[SerializeField]
		private UIForgeHandler				m_forgeHandler;

		public override void	Activate()
		{
			base.Activate();

			EventDelegate.Add(m_forgeHandler.OnOpenForgeItemPopup, OnConfirmShown);
		}

		/// <summary>
		/// Left empty because this step advances from the popup event, not from the click.
		/// </summary>
		protected override void	OnClickInternal()
		{
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();

			EventDelegate.Remove(m_forgeHandler.OnOpenForgeItemPopup, OnConfirmShown);
		}

		private void	OnConfirmShown()
		{
			// While the exit popup is up, the step keeps waiting and stays subscribed, so the next
			// popup open can still advance it.
			if (GenericAndroidBackKey.IsExitPopupShown)
			{
				return;
			}

			EventDelegate.Remove(m_forgeHandler.OnOpenForgeItemPopup, OnConfirmShown);

			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
		}

		public override void	Deactivate()
		{
			if (IsActive == false)
			{
				return;
			}

			EventDelegate.Remove(m_forgeHandler.OnOpenForgeItemPopup, OnConfirmShown);

			base.Deactivate();
		}

		public override ETutorialCategory Category { get { return ETutorialCategory.TutCatMs25Forge; } }
		public override STutorialFlowId		Index { get { return m_index; } }

		public override string				Name { get { return "TutorialForgeStartToForge"; } }

		public override bool				ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideForge(this);
		}

		public override EScreenID			GetScreenId()
		{
			return EScreenID.InventoryScreen;
		}

		public override Int32				GetHeaderText()
		{
			return 6923;
		}

		public override Int32				GetDescriptionText()
		{
			return (Int32)StringId.Invalid.Value;
		}

		public override String				GetDescription()
		{
			return TutorialHelper.ExchangeCurrencyInString(6931, EResourceType.SoftCurrency);
		}
	}
}
