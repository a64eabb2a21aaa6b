/*
 * Era-select category step on the mission screen. It relies on the click base for its highlight
 * and click handling, and supplies only its category, flow index, screen and text numbers.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.Missions
{
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialEraSelection : TutorialButtonClickBase
	{
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
		public override string			Name { get { return "Era selector"; } }

		public override Boolean			ConditionAllowShow()
		{
			return false;
		}

		public override ETutorialCategory Category { get { return ETutorialCategory.TutCatGuideEraSelect; } }
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID		GetScreenId()
		{
			return EScreenID.Mission;
		}

		public override Int32	GetHeaderText()
		{
			return 3780;
		}

		public override Int32	GetDescriptionText()
		{
			return 3774;
		}
	}
}
