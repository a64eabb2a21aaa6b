/*
 * Flags codex news when the basic tutorial is finished and local storage reports unread codex
 * entries. The same handler runs on Update and on the codex unlock and read events from local
 * storage.
 */
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;

namespace Assets.Scripts.UI.Notifications {
  public class UICodexEvaluator : UINewsEvaluatorBase {
    public UICodexEvaluator() {
    }

    public override ENewsType Type {
      get { return ENewsType.Codex; }
    }

    public override void Init() {
      base.Init();
      SolraDor.Utils.Singleton<LocalStorage>.Instance.OnCodexEntryUnlocked += OnCodexUpdate;
      SolraDor.Utils.Singleton<LocalStorage>.Instance.OnCodexEntryRead += OnCodexUpdate;
    }

    public override void Destroy() {
      base.Destroy();
      SolraDor.Utils.Singleton<LocalStorage>.Instance.OnCodexEntryUnlocked -= OnCodexUpdate;
      SolraDor.Utils.Singleton<LocalStorage>.Instance.OnCodexEntryRead -= OnCodexUpdate;
    }

    public override void Update() {
      // The handler ignores its id argument, so Update passes GameID.Invalid just to reuse it.
      OnCodexUpdate(global::Database.GameID.Invalid);
    }

    private void OnCodexUpdate(global::Database.GameID _id) {
      Value = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished && SolraDor.Utils.Singleton<LocalStorage>.Instance.CodexUnreadEntries;
    }
  }
}
