/*
 * Era-select category step on the mission screen that uses the click base for its highlight. It is
 * gated by the same default check, with both flags false, as the location and mission selection
 * steps.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow
{
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialMissionLoadout : TutorialButtonClickBase
	{
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);
		public override string			Name { get { return "Mission loadout"; } }

		public override Boolean			ConditionAllowShow()
		{
			return TutorialHelper.ConditionDefaultCheck(this, false, false);
		}

		public override ETutorialCategory Category { get { return ETutorialCategory.TutCatGuideEraSelect; } }
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID		GetScreenId()
		{
			return EScreenID.Mission;
		}

		public override Int32	GetHeaderText()
		{
			return 3784;
		}

		public override Int32	GetDescriptionText()
		{
			return 3777;
		}

		/// <summary>
		/// Empty override, so a click does not advance or finish the category from this class.
		/// </summary>
		protected override void		OnClickInternal()
		{
		}
	}
}
