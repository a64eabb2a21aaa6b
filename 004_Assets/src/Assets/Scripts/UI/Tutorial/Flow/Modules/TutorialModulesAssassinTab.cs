/*
 * Modules step that sends the player to the assassin selection screen through the root navigation
 * base. GetScreenId expects the step on whichever screen is currently open. The one exception is
 * the news feed screen, which is replaced by the mission screen.
 */
using SolraDor.Utils;
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.Modules
{
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	internal class TutorialModulesAssassinTab : TutorialRootGotoBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
		public override string				Name { get { return "TutorialModulesAssassinTab"; } }

		public override Boolean				ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideModules(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26Modules; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID	GetScreenId()
		{
			// Example: from the inventory screen this returns InventoryScreen, while from the news
			// feed screen it stays Mission.
			EScreenID			screenId = EScreenID.Mission;

			// When triggered from the news feed screen, fall back to the mission screen
			if (Singleton<UIScreenManager>.Instance.CurrentScreenId != EScreenID.NewsFeedScreen)
			{
				screenId = Singleton<UIScreenManager>.Instance.CurrentScreenId;
			}

			return screenId;
		}

		protected override EScreenID GetNextScreenId()
		{
			return EScreenID.AssassinSelection;
		}

		public override Int32	GetHeaderText()
		{
			return 7317;
		}

		public override Int32	GetDescriptionText()
		{
			return 7319;
		}
	}
}
