/*
 * Reports the Friends news type; Init and Destroy only call the base versions, and Update changes
 * nothing.
 */
using SolraDor.Utils;

namespace Assets.Scripts.UI.Notifications {
  public class UIFriendsEvaluator : UINewsEvaluatorBase {
    public UIFriendsEvaluator() {
    }

    public override ENewsType Type {
      get { return ENewsType.Friends; }
    }

    public override void Init() {
      base.Init();
    }

    public override void Destroy() {
      base.Destroy();
    }

    public override void Update() {
    }
  }
}
