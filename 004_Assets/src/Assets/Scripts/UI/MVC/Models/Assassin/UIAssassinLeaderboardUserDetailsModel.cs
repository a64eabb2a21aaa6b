/*
 * Leaderboard user model that takes its Assassin, name and position from LeaderBoardUser, with
 * empty, 0 or null defaults when there is none. The title is the localized name of HeroicRank.
 * Text colors switch to the own-player colors when the user is the current user.
 */
namespace Assets.Scripts.UI.MVC.Models.Assassin
{
  using AcierProtocol;
  using Assets.Scripts.UI.Localization;
  using Assets.Scripts.UI.Utils;
  using Assets.Scripts.UI.Utils.Extensions;
  using System.Diagnostics.CodeAnalysis;
  using SolraDor.Utils;
  using UnityEngine;

  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by reflection in the app")]
  public class UIAssassinLeaderboardUserDetailsModel : UIAssassinBaseModel
  {
    public long Score { get; set; }

    public int HeroicRank { get; set; }

    public LeaderBoardUser LeaderBoardUser { get; set; }

    public string UserName
    {
      get
      {
        return LeaderBoardUser != null ? LeaderBoardUser.userName : string.Empty;
      }
    }

    public int Position
    {
      get
      {
        return LeaderBoardUser != null ? LeaderBoardUser.position : 0;
      }
    }

    public override Assassin Assassin
    {
      get
      {
        return LeaderBoardUser != null ? LeaderBoardUser.assassin : null;
      }
    }

    public override AssassinSummary Summery
    {
      get
      {
        // base.Summery is non-null only when Assassin, and so LeaderBoardUser, is present. Power
        // is then replaced by the leaderboard score, cast from long to int.
        var summary = base.Summery;
        if (summary != null)
        {
          summary.Power = (int)LeaderBoardUser.score;
        }

        return summary;
      }
    }

    public override string Title
    {
      get
      {
        HeroicRankDescription description;
        // HeroicRank is looked up in the mapper's rank table, and the NameId of the entry found is
        // localized.
        Singleton<UIDataMapper>.Instance.HeroicRankDescription.TryGetValue(HeroicRank, out description);
        return LocalizationManager.Instance.Get(description.NameId);
      }
    }

    public override Color SelectedTextColor
    {
      get
      {
        // White for other players when selected. Only the current user gets the own-player color.
        var selectedColor = Color.white;
        if (LeaderBoardUser != null && LeaderBoardUser.currentUser)
        {
          selectedColor = UIDataMapper.UITextColors.LeaderboardOwnPlayerColor;
        }

        return selectedColor;
      }
    }

    public override Color DeselectedTextColor
    {
      get
      {
        // Other players get the leaderboard deselected color, and the current user its own
        // deselected variant.
        var color = UIDataMapper.UITextColors.LeaderboardDeselectedColor;
        if (LeaderBoardUser != null && LeaderBoardUser.currentUser)
        {
          color = UIDataMapper.UITextColors.LeaderboardOwnPlayerDeselectedColor;
        }

        return color;
      }
    }
  }
}
