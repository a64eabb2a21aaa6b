using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Rankings
{
	/// <summary>
	/// Bottom strip of a ranking view, showing a timer string.
	/// </summary>
	public class UIRankBottomView : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_timer;		

		#endregion

		/// <summary>
		/// Toggles the whole ViewRoot object, not just the timer label, so everything under the
		/// view root hides with it.
		/// </summary>
		public bool TimerContainerVisibility
		{
			get{ return ViewRoot.gameObject.activeSelf;}
			set{ ViewRoot.gameObject.SetActive(value);}
		}

		public void SetTimer(string _dateTimer)
		{
			m_timer.text = _dateTimer;
		}
	}
}
