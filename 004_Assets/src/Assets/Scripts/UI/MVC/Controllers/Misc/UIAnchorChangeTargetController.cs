/*
 * Switches a widget's bottom anchor between two NGUI targets exposed by the view. The leaderboard
 * ranks controller uses this to shorten the list when a separate own-rank row is shown.
 */
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Misc {
	public class UIAnchorChangeTargetController : UIControllerBase {
		[SerializeField, CheckAssigned] private UIAnchorChangeTargetViewPresenter m_anchorChangeTargetView = null;

		public void SetShortAnchorTarget() {
			var target = m_anchorChangeTargetView.ShortAnchorTarget;
			UpdateBottomAnchor(target);
		}

		public void SetLongAnchorTarget() {
			var target = m_anchorChangeTargetView.LongAnchorTarget;
			UpdateBottomAnchor(target);
		}

		/// <summary>
		/// The target is updated first so that its rect is current. The bottom anchor is then set
		/// to the target's top edge (relative 1) plus 30 pixels. Resetting, updating the anchors
		/// and calling Update applies the new anchor immediately rather than on a later frame.
		/// </summary>
		private void UpdateBottomAnchor(UIRect _target) {
			var uiRoot = m_anchorChangeTargetView.AnchorTarget;
			_target.Update();
			uiRoot.bottomAnchor.Set(_target.transform, 1, 30);
			uiRoot.ResetAnchors();
			uiRoot.UpdateAnchors();
			uiRoot.Update();
		}
	}
}
