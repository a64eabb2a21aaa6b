/*
 * Raises the modules news flag when the basic tutorial is finished and local storage reports an
 * unseen module. It is recomputed on each Update call, on the module notification manager's change
 * event, and through the base profile and tutorial callbacks.
 */
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Notifications
{
    public class UIModulesEvaluator : UINewsEvaluatorBase
    {
        #region INewsEvaluator Implementation

        public override ENewsType Type
        {
            get { return ENewsType.Modules; }
        }

        public override void Init()
        {
            base.Init();
            // Paired with the removal in Destroy; both use the same handler instance.
            EventDelegate.Add(StateManager.Instance.ModuleNotificationManager.onModulesChanged, OnLocalStorageUpdate);
        }

        public override void Destroy()
        {
            base.Destroy();
            EventDelegate.Remove(StateManager.Instance.ModuleNotificationManager.onModulesChanged, OnLocalStorageUpdate);
        }

        public override void Update()
        {
            OnLocalStorageUpdate();
        }

        #endregion

        #region implementation

        /// <summary>
        /// Before the basic tutorial finishes, Value stays false regardless of unseen modules.
        /// </summary>
        private void OnLocalStorageUpdate()
        {
            Value = Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished
                && LocalStorage.Instance.ModuleUnseen;
        }
        #endregion
    }
}
