/*
 * Fills the rank details view from a leaderboard user model. Rank and player name are tinted with
 * the model's selected text color, and the assassin name and classes are set. The controller then
 * marks itself initialized and shows itself.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using Assets.Scripts.UI.MVC.Models.Assassin;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.Utils.Development;
  using UnityEngine;

  public class UIRankEntryDetailsController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIRankEntryDetailsView m_playerRankSummery = default(UIRankEntryDetailsView);

    public virtual void UpdateRankEntryDetails(UIAssassinLeaderboardUserDetailsModel _leaderboardUser)
    {
      m_playerRankSummery.SetLeaderboardRank(_leaderboardUser.Position, _leaderboardUser.SelectedTextColor);
      m_playerRankSummery.SetPlayerName(_leaderboardUser.UserName, _leaderboardUser.SelectedTextColor);
      m_playerRankSummery.SetAssassinName(_leaderboardUser.AssassinName);
      m_playerRankSummery.SetAssassinClasses(_leaderboardUser.ClassName);
      // IsInitialized is set only after the view holds data, and before Show makes it active.
      IsInitialized = true;
      Show();
    }
  }
}
