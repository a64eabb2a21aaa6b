/*
 * Shows the player's own rank and score in a short summary. A null user is treated as rank 0 and
 * score 0. Once the values are set, the view realigns and the controller marks itself initialized
 * and shown.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using AcierProtocol;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.Utils.Development;
  using UnityEngine;

  public class UIRankShortDetailsController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIRankShortDetailsView m_shortDeatailsView = default(UIRankShortDetailsView);

    public virtual void UpdateRankShortDetails(LeaderBoardUser _leaderboardUser)
    {
      var playerRank = 0;
      long playerScore = 0;

      if (_leaderboardUser != null)
      {
        playerRank = _leaderboardUser.position;
        playerScore = _leaderboardUser.score;
      }

      // A score of 0 means "no rank", whatever position was sent. The no-rank state is shown
      // instead of the rank number, but ScoreValue is still set below.
      if (playerScore == 0)
      {
        m_shortDeatailsView.OnPlayerNoRank();
      }
      else
      {
        m_shortDeatailsView.PlayerRank = playerRank;
      }

      m_shortDeatailsView.ScoreValue = playerScore;
      m_shortDeatailsView.AlignDetails();

      IsInitialized = true;
      Show();
    }
  }
}
