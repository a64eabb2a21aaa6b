using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Modules
{
    /// <summary>
    /// Inventory selection step whose highlight waits until the background item tween has finished.
    /// </summary>
    public class TutorialModulesSelect : TutorialInventorySelectBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);
        [SerializeField] private BBTweenAlpha m_backgroundItemTween;

        /// <summary>
        /// The tween finish handler is what completes activation, so it is registered before the
        /// base screen init runs.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_backgroundItemTween.onFinished, OnUnlockAnimFinsihed);
            base.OnScreenInit();
        }

        protected override void OnScreenDestroy()
        {
            if (m_backgroundItemTween != null)
            {
                EventDelegate.Remove(m_backgroundItemTween.onFinished, OnUnlockAnimFinsihed);
            }
            base.OnScreenDestroy();
        }

        /// <summary>
        /// Does not call base.Activate. It only marks the step active and raises the full-screen
        /// blockers, so input stays blocked until OnUnlockAnimFinsihed runs the base activation.
        /// </summary>
        public override void Activate()
        {
            IsActive = true;
            gameObject.SetActive(true);
            CollectBlockers();
            InitializeBlockers();
            for (int i = 0; i < m_blockers.Count; i++)
            {
                FullscreenBlocker blocker = m_blockers[i];
                ActivateBlocker(blocker);
            }
        }

        /// <summary>
        /// Tween finishes that arrive while the step is inactive are ignored. The handler
        /// unsubscribes before base activation so a replayed tween cannot activate the step twice.
        /// </summary>
        private void OnUnlockAnimFinsihed ()
        {
            if (!IsActive)
            {
                return;
            }
            EventDelegate.Remove(m_backgroundItemTween.onFinished, OnUnlockAnimFinsihed);
            base.Activate();
        }

        public override string Name
        {
            get { return "TutorialModulesSelect"; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideModules(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.Modules; }
        }


        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        protected override string GetItemTechnicalName()
        {
            return TutorialHelper.TutorialEquipModule;
        }

        public override int GetHeaderText()
        {
            return 7317;
        }

        public override int GetDescriptionText()
        {
            return 7320;
        }
    }
}
