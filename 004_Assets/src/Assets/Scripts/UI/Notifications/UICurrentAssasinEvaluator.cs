/*
 * Flags skill-point news for the currently selected assassin. The check runs on Update and
 * whenever the profile manager reports an assassin change.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.State;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.UI;

namespace Assets.Scripts.UI.Notifications {
  public class UICurrentAssasinEvaluator : UINewsEvaluatorBase {
    public UICurrentAssasinEvaluator() {
    }

    public override ENewsType Type { get { return ENewsType.SkillPointsCurrent; } }

    public override void Init() {
      base.Init();
      // Registered in Init and removed in Destroy, so change notifications stop reaching a
      // destroyed evaluator.
      Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);
    }

    public override void Destroy() {
      base.Destroy();
      Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);
    }

    public override void Update() {
      if(!SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished) {
        Value = false;
        return;
      }
      // No current assassin, or this news type not yet unlocked, clears the flag; otherwise
      // skillPoints above zero sets it.
      if(Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin==null || !IsNewsTypeUnlocked()) {
        Value = false;
        return;
      }
      Value = (Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.skillPoints > 0);
    }

    private void OnAssassinChange(params object[] _params) {
      Update();
    }

  }
}
