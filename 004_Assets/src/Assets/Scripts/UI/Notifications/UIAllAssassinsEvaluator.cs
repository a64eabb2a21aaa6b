/*
 * Sets the assassins news flag when any owned assassin has unspent skill points, but only after
 * the basic tutorial is finished.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using Assets.Scripts.Mission.UI;

namespace Assets.Scripts.UI.Notifications {
  public class UIAllAssassinsEvaluator : UINewsEvaluatorBase {
    public UIAllAssassinsEvaluator() {
    }

    public override ENewsType Type {
      get { return ENewsType.Assassins; }
    }

    public override void Update() {
      if(!SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished) {
        Value = false;
        return;
      }

      // A missing assassins container or array counts as no news instead of failing.
      if((Singleton<StateManager>.Instance.ProfileManager.Profile.assassins == null) || (Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins==null)) {
        Value = false;
        return;
      }

      // Stops at the first assassin with skillPoints above zero.
      for(int i = 0; i < Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins.Length; ++i) {
        if(Singleton<StateManager>.Instance.ProfileManager.Profile.assassins.assassins[i].skillPoints>0) {
          Value = true;
          return;
        }
      }
      Value = false;
    }
  }
}
