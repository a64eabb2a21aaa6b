/*
 * Pairs a top-players list with a details panel for the assassin selected in that list.
 * UpdateLeaderboard passes the response and leaderboard type only to the top-players controller.
 * The details panel is refreshed in OnChanged from that controller's current selection.
 */
using AcierProtocol;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Controllers.Rankings;
using Assets.Scripts.UI.MVC.Models.Assassin;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Leaderboard {
	public class UILeaderboardRanksOverViewController : UIControllerBase {
		[CheckAssigned, SerializeField] private UIRankTopPlayersController m_rankTopPlayersController = null;
		[CheckAssigned, SerializeField] private UIRankAssassinDetailsController m_assassinRankDetailsController = null;

		public void UpdateLeaderboard(GetLeaderBoardsResponse _leaderboardResult, ELeaderboardType _type) {
			m_rankTopPlayersController.UpdateTopRankPlayers(_leaderboardResult, _type);
		}
		/// <summary>
		/// The changed controller argument is ignored; the selection is always read from
		/// m_rankTopPlayersController. The cast requires CurrentSelectedModel to be a
		/// UIAssassinLeaderboardUserDetailsModel, or null.
		/// </summary>
		public override void OnChanged(UIControllerBase _changedController) {
			var selectedPlayerDetailsModel = (UIAssassinLeaderboardUserDetailsModel)m_rankTopPlayersController.CurrentSelectedModel;
			m_assassinRankDetailsController.UpdateRankAssassinDetails(selectedPlayerDetailsModel);
		}
		public override void Show() {
			base.Show();
			gameObject.SetActive(true);
		}
		public override void Hide() {
			base.Hide();
			gameObject.SetActive(false);
		}
	}
}
