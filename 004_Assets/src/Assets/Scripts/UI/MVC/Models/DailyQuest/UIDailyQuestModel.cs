/*
 * Tab model for one rank's daily quests. The end time comes from the quest set's expiry, the title
 * is a fixed string id, and the subtitle is the rank's name. The tab is always enabled.
 */
namespace Assets.Scripts.UI.MVC.Models.DailyQuest
{
  using AcierProtocol;
  using Assets.Scripts.UI.Localization;
  using Assets.Scripts.UI.MVC.Models.Misc;
  using Assets.Scripts.UI.Utils;

  public class UIDailyQuestModel : UITabButtonModel
  {
    public AcierProtocol.ProgressionQuests.RankQuests RankQuest { get; set; }

    public HeroicRankDescription RankDescription { get; set; }

    public override long EndTimeUTC
    {
      get
      {
        // The expiry timestamp is cast to long, and is 0 when no rank quest is set.
        return (long)(RankQuest != null ? RankQuest.expiresAtTimeStamp : 0);
      }
    }

    public override StringId TitleLoca
    {
      get
      {
        return (StringId)8291;
      }
    }

    public override StringId SubTitleLoca
    {
      get
      {
        // Without a rank description the subtitle id is StringId.Invalid.
        return RankDescription != null ? RankDescription.NameId : StringId.Invalid;
      }
    }

    public override bool IsEnabled
    {
      get
      {
        return true;
      }
    }
  }
}
