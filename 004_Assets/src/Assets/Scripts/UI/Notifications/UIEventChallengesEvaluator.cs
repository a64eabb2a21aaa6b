/*
 * Flags event news from either of two sources: an active quest for the contract heroic rank, or a
 * valid progression-challenges event with something claimable in the profile. Update and the
 * profile's event progress notifications both run the same check.
 */
using SolraDor.Utils;
using AcierProtocol;
using static AcierProtocol.ProgressionQuests;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Notifications {
  public class UIEventChallengesEvaluator : UINewsEvaluatorBase {
    public UIEventChallengesEvaluator() {
    }

    public override ENewsType Type { get { return ENewsType.Event; } }

    public override void Init() {
      base.Init();
      Singleton<StateManager>.Instance.ProfileManager.OnEventProgressChanged += OnEventProgressChanged;
    }

    public override void Destroy() {
      base.Destroy();
      Singleton<StateManager>.Instance.ProfileManager.OnEventProgressChanged -= OnEventProgressChanged;
    }

    public override void Update() {
      UpdateEvntProgressNewState();
    }

    private void OnEventProgressChanged(object[] _params) {
      UpdateEvntProgressNewState();
    }

    private void UpdateEvntProgressNewState() {
      int rank = Singleton<StateManager>.Instance.MissionSelectionManager.ContractHeroicMissionRank;
      UserProfile user = Singleton<StateManager>.Instance.ProfileManager.Profile;
      // The rank used is the contract heroic mission rank, not the campaign one. If there is no
      // quest set for that rank, the check skips straight to the event test.
      RankQuests onFireTask = user.GetQuestByRank(rank);

      if (onFireTask != null) {
        RankQuests.Quest latestTask = onFireTask.GetLatestActiveQuest();

        // Only the latest active quest is inspected, and its status must still be Active for it to
        // count.
        if (latestTask != null && latestTask.status == EQuestStatus.Active) {
          Value = true;
          return;
        }
      }

      // The cast expects the event manager to return the progression-challenges manager for this
      // event type.
      EventProgressionChallengesManager manager = (EventProgressionChallengesManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);

      Value = manager.HasValidProgressionEvent() && Singleton<StateManager>.Instance.ProfileManager.Profile.HasClaimableEvent();
    }
  }
}
