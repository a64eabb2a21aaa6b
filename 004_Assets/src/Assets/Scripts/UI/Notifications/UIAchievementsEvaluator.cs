/*
 * Raises the achievements news flag when the basic tutorial is finished and the achievement
 * category data has unread entries. The flag is recomputed on every Update and on each
 * AchievementDataUpdated event; the handler is subscribed in Init and unsubscribed in Destroy.
 */
using SolraDor.Utils;
using Assets.Scripts.Achievements;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Notifications {
  public class UIAchievementsEvaluator : UINewsEvaluatorBase {
    public override ENewsType Type { get { return ENewsType.Achievements; } }

    public UIAchievementsEvaluator() {
    }

    public override void Init() {
      base.Init();
      Singleton<StateManager>.Instance.AchievementsManager.AchievementDataUpdated += OnAchievementDataUpdated;
    }

    public override void Destroy() {
      base.Destroy();
      Singleton<StateManager>.Instance.AchievementsManager.AchievementDataUpdated -= OnAchievementDataUpdated;
    }

    public override void Update() {
      OnAchievementUpdate();
    }

    private void OnAchievementDataUpdated() {
      Update();
    }

    private void OnAchievementUpdate() {
      // Both conditions are required, so unread achievements stay hidden until the tutorial ends.
      Value = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished && Singleton<StateManager>.Instance.AchievementsManager.AchievementCategoryData.HasUnread;
    }
  }
}
