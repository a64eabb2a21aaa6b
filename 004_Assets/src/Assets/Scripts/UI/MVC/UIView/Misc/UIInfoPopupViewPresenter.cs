/*
 * Wraps one info popup and reports its pre-close moment to a controller. Close is passed straight
 * to the popup. In OnAwakeUnity the presenter subscribes to the popup's
 * OnBeforePopupCloseCallback, and OnDestroyUnity removes that subscription.
 */
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UIInfoPopupViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIInfoPopup m_detailsPopup;

		[SerializeField]
		[CheckAssigned]
		private UIInfoPopupController m_controller;

		#endregion

		public UIInfoPopup InfoPopup { get { return m_detailsPopup; } }

		public void Close()
		{
			m_detailsPopup.Close();
		}

		#region Events

		protected override void OnAwakeUnity()
		{
			m_detailsPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
		}

		/// <summary>
		/// Forwards to the controller only after it reports IsInitialized. Earlier close
		/// notifications are ignored.
		/// </summary>
		private void OnBeforePopupCloseCallback()
		{
			if (m_controller.IsInitialized)
			{
				m_controller.OnBeforePopupCloseCallback();
			}
		}

		protected override void OnDestroyUnity()
		{
			// Unity's null test also catches a popup destroyed before this presenter, in which
			// case there is nothing to detach.
			if(m_detailsPopup != null)
			{
				m_detailsPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
			}
		}

		#endregion
	}
}
