/*
 * Presents a tab button with title, subtitle and timer labels. Selection is shown by hiding a
 * shadows object, and a box collider can be toggled. NGUI's OnClick message is forwarded to the
 * controller once it is initialized.
 */
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UITabButtonViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_titleText;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_subTitleText;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_timer;

		[SerializeField]
		[CheckAssigned]
		private UIWidget m_timerContainer;

		[SerializeField]
		[CheckAssigned]
		private GameObject m_shadows;

		[SerializeField]
		[CheckAssigned]
		private BoxCollider m_boxCollider;

		[SerializeField]
		[CheckAssigned]
		private UITabButtonController m_controller;

		#endregion

		/// <summary>
		/// Selection is the inverse of the shadows object's active flag: selected means the shadows
		/// are hidden, and unselected shows them.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return !m_shadows.activeSelf;
			}

			set
			{
				m_shadows.SetActive(!value);
			}
		}

		/// <summary>
		/// Toggles the collider that NGUI raycasts against, so disabling it stops the tab from
		/// receiving touches.
		/// </summary>
		public bool IsColliderEnabled
		{
			get { return m_boxCollider.enabled; }
			set { m_boxCollider.enabled = value; }
		}

		public string Title { set { m_titleText.text = value; } }

		public string SubTitle { set { m_subTitleText.text = value; } }
			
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

		public bool SubTitleVisibility
		{
			get
			{ 
				return m_subTitleText.gameObject.activeSelf; 
			}
			set
			{ 
				m_subTitleText.gameObject.SetActive(value);
			}
		}

		#region Events

		// method to be used by NGUI
		private void OnClick()
		{
			// Taps before the controller reports IsInitialized are ignored.
			if (m_controller.IsInitialized)
			{
				m_controller.OnClickTab();
			}
		}

		#endregion
	}
}
