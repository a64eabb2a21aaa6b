/*
 * Listens to inventory notification changes from the item notification manager, registering in
 * Init and removing in Destroy, and runs the same handler on Update; that handler sets the forge
 * flag to false.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Notifications {
  public class UIForgeEvaluator : UINewsEvaluatorBase {

    public UIForgeEvaluator() {
    }

    public override ENewsType Type { get { return ENewsType.Forge; } }

    public override void Init() {
      base.Init();
      EventDelegate.Add(Singleton<StateManager>.Instance.ItemNotificationManager.onInventoryNotificationChange, OnLocalStorageUpdate);
    }

    public override void Destroy() {
      base.Destroy();
      EventDelegate.Remove(Singleton<StateManager>.Instance.ItemNotificationManager.onInventoryNotificationChange, OnLocalStorageUpdate);
    }

    public override void Update() {
      OnLocalStorageUpdate();
    }

    private void OnLocalStorageUpdate() {
      Value = false;
    }
  }
}
