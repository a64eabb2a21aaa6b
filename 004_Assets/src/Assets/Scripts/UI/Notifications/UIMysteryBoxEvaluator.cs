/*
 * Raises the mystery box news flag when the basic tutorial is finished and the profile reports an
 * open mystery box. It adds no subscriptions of its own, so it refreshes only from Update and from
 * the base profile and tutorial callbacks.
 */
using SolraDor.Utils;

using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Notifications
{
    public class UIMysteryBoxEvaluator : UINewsEvaluatorBase
    {
        private const string c_mysteryBoxIconName = "aUI_icon_mysteryChest";

        public override ENewsType Type
        {
            get { return ENewsType.MysteryBox; }
        }

        public override void Update()
        {
            OnLocalStorageUpdate();
        }

        public override string DisplayIcon
        {
            get { return c_mysteryBoxIconName; }
        }

        private void OnLocalStorageUpdate()
        {
            // Reads ProfileManager.Profile directly, so it expects a loaded profile whenever
            // Update runs.
            Value = Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished
                && StateManager.Instance.ProfileManager.Profile.IsMysteryBoxOpen();
        }
    }
}
