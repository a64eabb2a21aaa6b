/*
 * Leaderboard user model whose assassin data comes from the user's generatedLeaderBoardAssassin
 * instead of a full Assassin. Class names, summary stats and portrait ids are built from that
 * record, with empty or null results when it is absent.
 */
namespace Assets.Scripts.UI.MVC.Models.Assassin
{
  using AcierProtocol;
  using Assets.Scripts.UI.Utils.Extensions;
  using System.Diagnostics.CodeAnalysis;

  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by reflection in the app")]
  public class UIAssassinLeaderboardGeneratedUserDetailsModel : UIAssassinLeaderboardUserDetailsModel
  {
    public override string ClassName
    {
      get
      {
        if (LeaderBoardUser != null)
        {
          var generatedAssassin = LeaderBoardUser.generatedLeaderBoardAssassin;
          if (generatedAssassin != null)
          {
            return AssassinExtensions.GetAssassinClassDisplayNames(
                generatedAssassin.primaryClass,
                generatedAssassin.secondaryClass);
          }
        }

        return string.Empty;
      }
    }

    public override AssassinSummary Summery
    {
      get
      {
        if (LeaderBoardUser != null)
        {
          var genAssassin = LeaderBoardUser.generatedLeaderBoardAssassin;
          if (genAssassin != null)
          {
            // itemPower is cast to int, dropping any fractional or out-of-range part.
            var summary = new AssassinSummary
            {
              Armour = genAssassin.armorRating,
              Damage = genAssassin.damage,
              Health = genAssassin.health,
              Power = (int)genAssassin.itemPower
            };
            return summary;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Only head, humanoid and color are set, each looked up by GUID in the game database. _itemId
    /// always keeps the caller's value, and all four stay unchanged without a generated assassin.
    /// </summary>
    public override void GetAssasssinPortraitData(
      ref global::Database.GameID _headId,
      ref global::Database.GameID _humanoidId,
      ref global::Database.GameID _colorId,
      ref global::Database.GameID _itemId)
    {
      if (LeaderBoardUser != null && LeaderBoardUser.generatedLeaderBoardAssassin != null)
      {
        var database = Main.Instance.GameDB;
        var genAssassin = LeaderBoardUser.generatedLeaderBoardAssassin;
        _headId = database.FindGameIdFromGuid(genAssassin.headDefGuid);
        // The humanoid id is taken from the outfit id.
        _humanoidId = database.FindGameIdFromGuid(genAssassin.outfitId);
        _colorId = database.FindGameIdFromGuid(genAssassin.colorDefGuid);
      }
    }
  }
}
