/*
 * Wraps flow enum values as STutorialFlowId. It also looks up per-category flow bounds from two
 * 17-entry arrays indexed by the category's integer value.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow
{
	public static class FlowIdHelper
	{
		private static readonly EFlowId[] m_minFlowIds = new EFlowId[17];

		/// <summary>
		/// One entry per category index from 0 to 16. For example, the category whose value is 1
		/// maps to IntroMission.
		/// </summary>
		private static readonly EFlowId[] m_maxFlowIds = new EFlowId[]
		{
			EFlowId.ProfileCreation,
			EFlowId.IntroMission,
			EFlowId.GuideLoadout,
			EFlowId.IntroMission,
			EFlowId.IntroMission,
			EFlowId.DEPRECATEDGuideHirelingSelect,
			EFlowId.GuideMysteryBoxInventoryReturn,
			EFlowId.GuideMysteryBoxLootAgain,
			EFlowId.DEPRECATEDGuideHirelingSelect,
			EFlowId.GuideForgeClaim,
			EFlowId.GuideShopSelectItem,
			EFlowId.GuideMysteryBoxClaim,
			EFlowId.GuideShopSelectItem,
			EFlowId.DEPRECATEDGuideHirelingSelect,
			EFlowId.ProfileCreation,
			EFlowId.IntroMission,
			EFlowId.IntroMission,
		};

		/// <summary>
		/// Extension method that wraps the enum's integer value.
		/// </summary>
		public static STutorialFlowId ToTutorialFlowId(this EFlowId _flowId)
		{
			return new STutorialFlowId( (int) _flowId );
		}

		public static EFlowId GetMinOfCategory( ETutorialCategory _category )
		{
			// A category value outside 0 to 16 throws IndexOutOfRangeException.
			return m_minFlowIds[(int)_category];
		}

		public static EFlowId GetMaxOfCategory( ETutorialCategory _category )
		{
			return m_maxFlowIds[(int)_category];
		}
	}

}
