/*
 * Presents a timer label with settable text and colour, plus a container whose active flag
 * controls the timer's visibility.
 */
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UITimerViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_timer;

		[SerializeField]
		[CheckAssigned]
		private UIWidget m_timerContainer;

		#endregion

		public string Timer { set { m_timer.text = value; } }

		public Color TimerColor { set { m_timer.color = value; } } 

		public bool TimerContainerVisibility
		{
			get
			{
				return m_timerContainer.gameObject.activeSelf;
			}
			set
			{
				m_timerContainer.gameObject.SetActive(value);
			}
		}
	}
}
