/*
 * A leaderboard category that adds a leaderboard type, its users and a flag. When the flag is set,
 * the deselected text uses the own-player leaderboard color instead of the base white.
 */
namespace Assets.Scripts.UI.MVC.Models.Accordion
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using AcierProtocol;
  using Assets.Scripts.UI.Screens.Leaderboard;
  using Assets.Scripts.UI.Utils;
  using UnityEngine;

  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by reflection in the app")]
  public class UIAccordionCategoryLeaderboardModel : UIAccordionCategoryBaseModel
  {
    public ELeaderboardType Type;

    public LeaderBoardUser[] Users;

    public bool ShowPlayerColor;

    public override Color DeselectedTextColor
    {
      get
      {
        return ShowPlayerColor ? UIDataMapper.UITextColors.LeaderboardOwnPlayerColor : base.DeselectedTextColor;
      }
    }

  }
}
