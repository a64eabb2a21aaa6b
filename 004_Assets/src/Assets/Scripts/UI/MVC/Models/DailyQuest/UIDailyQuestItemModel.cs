namespace Assets.Scripts.UI.MVC.Models.DailyQuest
{
  using SolraDor.Utils;
  using AcierProtocol;
  using Assets.Scripts.UI.Localization;
  using Assets.Scripts.UI.MVC.Controllers.Misc;
  using Assets.Scripts.UI.MVC.Models.Events;
  using Assets.Scripts.UI.Network;
  using Assets.Scripts.UI.State;
  using Assets.Scripts.UI.Utils.Extensions;
  using System;

  /// <summary>
  /// One daily quest entry. Every member reads Quest, so Quest must be set before any of them is
  /// used.
  /// </summary>
  public class UIDailyQuestItemModel : UIEventBaseModel
  {
    public AcierProtocol.ProgressionQuests.RankQuests.Quest Quest { get; set; }

    public override int CurrentValue
    {
      get
      {
        return (int)Quest.progress;
      }
    }

    public override int MaxValue
    {
      get
      {
        return (int)Quest.numberOfTimesToPerform;
      }
    }

    public override bool IsLocked
    {
      get
      {
        // An Open quest shows as locked, a Finished one as claimable and a Claimed one as claimed.
        return Quest.status == EQuestStatus.Open;
      }
    }

    public override bool IsClaimed
    {
      get
      {
        return Quest.status == EQuestStatus.Claimed;
      }
    }

    public override bool IsClaimable
    {
      get
      {
        return Quest.status == EQuestStatus.Finished;
      }
    }

    public override bool CanClaimItem
    {
      get
      {
        // Only the first reward element is checked for inventory space. With no elements, or an
        // empty list, claiming is allowed.
        return Quest.reward.elements != null && Quest.reward.elements.elements.Length > 0 ? Quest.reward.elements.elements[0].HasInventorySpaceForItem() : true;
      }
    }

    public override string HeaderText
    {
      get
      {
        return LocalizationManager.Instance.Get((StringId)Quest.titleLocaKey);
      }
    }

    public override string HeaderDescription
    {
      get
      {
        // The quest_amount placeholder in the description is filled with the number of times the
        // quest must be done.
        return LocalizationManager.Instance.Get((StringId)Quest.descriptionLocaKey, new StringMapper {{"quest_amount", Quest.numberOfTimesToPerform}});
      }
    }

    public override int RewardItemCount()
    {
      // The whole reward goes into a single item, so the reward index is ignored.
      return 1;
    }

    public override void InitializeRewardItem(int _rewardIndex, UIRewardItemController _item)
    {
      _item.Initialize(Quest.reward);
    }

    public override void OnClaimItem(Action<bool, bool, bool> _onItemClaimed)
    {
      //Need to capture the currently selected daily quest because confiming the request can take more than a second. In this case the user could
      //have already changed to another rank which would get the daily quests of another rank
      int currentRank = Singleton<StateManager>.Instance.MissionSelectionManager.ContractHeroicMissionRank;
      UINetworkAdaptor.BlockedNetworkRequest(
          delegate(AsyncCallback _asyncCallback)
          {
            Singleton<StateManager>.Instance.ProfileManager.ClaimQuestReward(currentRank, _asyncCallback);
          }, null, delegate(IAsyncResult _result)
          {
            if (_onItemClaimed != null)
            {
              // The first flag is true only when the request had no error. The other two are
              // always true.
              _onItemClaimed(!_result.IsError(), true, true);
            }
          });
    }
  }
}
