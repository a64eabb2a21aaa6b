/*
 * Flags campaign news when an unlocked, non-tutorial story mission still has normal rewards, for
 * the current campaign heroic rank, that grant no entitlements from their loot templates. The
 * check runs once in Init and again on each profile update; Update does nothing.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Notifications {
  public class UICampaignEvaluator : UINewsEvaluatorBase {
    public UICampaignEvaluator() {
    }

    public override ENewsType Type {
      get { return ENewsType.Campaign; }
    }

    public override void Init() {
      base.Init();
      OnProfileUpdated();
    }

    public override void Update() { }

    protected override void OnProfileUpdated(params object[] _params) {
      base.OnProfileUpdated(_params);

      // Walks every campaign, location and mission and stops at the first match; if nothing
      // matches, the flag is cleared.
      foreach(CampaignCatalog.Campaign campaign in Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog.campaigns) {
        for(int locationIndex = 0; locationIndex < campaign.missions.Length; ++locationIndex) {
          MissionsAtLocation missionsAtLocation = campaign.missions[locationIndex];
          for(int i = 0; i < missionsAtLocation.missions.Length; ++i) {
            MissionInfo missionInfo = missionsAtLocation.missions[i];
            if(missionInfo.IsUnlocked() && !missionInfo.IsTutorialMission()) {
              StoryMissionRewardMapping.Entry missionReward = missionInfo.GetMissionReward();
              // The rank comes from the mission selection manager; a rank with no reward entry
              // returns null and is skipped rather than counted.
              StoryMissionRewardMapping.Entry.RankEntry rankNormalRewards = 
                  missionReward.GetRankNormalRewards(Singleton<StateManager>.Instance.MissionSelectionManager.CampaignHeroicMissionRank);
              if(rankNormalRewards != null && !rankNormalRewards.lootTemplates.HasEntitlementsFomLootTemplates()) {
                Value = true;
                return;
              }
            }
          }
        }
      }
      Value = false;
    }
  }
}
