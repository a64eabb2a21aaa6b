/*
 * Sets the header's title text, marks the controller as initialized and shows it, so every title
 * update also makes the header visible.
 */
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Misc {
	public class UIHeaderTitleController : UIControllerBase {
		[SerializeField, CheckAssigned] private UIHeaderTitleViewPresenter m_headerTitleView = null;

		public void UpdateTitle(string _title) {
			m_headerTitleView.Title = _title;
			IsInitialized = true;
			Show();
		}
	}
}
