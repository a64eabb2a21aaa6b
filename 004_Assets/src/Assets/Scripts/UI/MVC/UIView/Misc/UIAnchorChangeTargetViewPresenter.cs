/*
 * Exposes a scroll view and three UIRect references: a current anchor target plus short and long
 * alternatives. Other code reads them; this class holds no logic beyond returning the serialized
 * fields.
 */
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UIAnchorChangeTargetViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIRect m_anchorTarget;

		[SerializeField]
		[CheckAssigned]
		private UIRect m_shortAnchorTarget;

		[SerializeField]
		[CheckAssigned]
		private UIRect m_longAnchorTarget;

		[SerializeField]
		[CheckAssigned]
		private UIScrollView m_scrollView;

		#endregion

		#region Properties

		public UIScrollView ScrollView { get { return m_scrollView; } }

		public UIRect AnchorTarget
		{
			get
			{
				return m_anchorTarget;
			}
		}

		public UIRect ShortAnchorTarget
		{
			get
			{
				return m_shortAnchorTarget;
			}
		}

		public UIRect LongAnchorTarget
		{
			get
			{
				return m_longAnchorTarget;
			}
		}

		#endregion
	}
}
