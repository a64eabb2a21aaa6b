/*
 * Mystery-box tutorial step on the mystery box screen that shows a button prompt once the second
 * item container has finished animating. OnScreenInit subscribes to the chain manager's
 * container-added event. When the category is active and at least two containers exist, the
 * handler hooks the animation-finished event of containers[1]. That callback unhooks itself and
 * then runs the base activation. Activate itself never calls the base; it only enables the button
 * widget and finds its button.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxCongratulations : Bases.TutorialButtonClickBase
    {
        /// <summary>
        /// Dereferenced in OnScreenInit without a null check, so it has to be assigned in the
        /// inspector. Teardown does check it.
        /// </summary>
        [SerializeField] private Screens.MysteryBoxScreen.ChainManager m_ChainManager;
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideMysteryBoxInfoContinue);
        private Screens.MysteryBoxScreen.MysteryBoxItemContainer itemContainer;

        public override string Name
        {
            get
            {
                return "Mystery Box Congratulations";
            }
        }

        protected override void OnScreenInit()
        {
            // Hooks the container event before base init runs.
            m_ChainManager.ItemContainersAdded.Add(OnItemContainersAdded);
            base.OnScreenInit();
        }

        protected override void OnScreenDestroy()
        {
            if (itemContainer != null)
            {
                itemContainer.OnAnimationFinished.Remove(FirstItemAnimationFinished);
                itemContainer = null;
            }
            if (m_ChainManager != null)
            {
                m_ChainManager.ItemContainersAdded.Remove(OnItemContainersAdded);
            }
            base.OnScreenDestroy();
        }

        /// <summary>
        /// Only prepares the button. When no button is set but a widget is, the widget's object is
        /// enabled and the first UIExtendedButton in its children becomes m_button.
        /// </summary>
        public override void Activate()
        {
            // Uses Unity's object-to-bool conversion, which also treats destroyed objects as
            // missing.
            if (!m_button && m_buttonWidget)
            {
                m_buttonWidget.gameObject.SetActive(true);
                m_button = m_buttonWidget.GetComponentInChildren<UIExtendedButton>();
            }
        }

        private void OnItemContainersAdded(params object[] _params)
        {
            if (!SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(Category))
            {
                return;
            }
            System.Collections.Generic.List<Screens.MysteryBoxScreen.MysteryBoxItemContainer> containers =
                _params[0] as System.Collections.Generic.List<Screens.MysteryBoxScreen.MysteryBoxItemContainer>;
            // Needs more than one container and watches index 1, the same choice the claim-reward
            // step makes.
            if (containers != null && containers.Count > 1)
            {
                itemContainer = containers[1];
                itemContainer.OnAnimationFinished.Add(FirstItemAnimationFinished);
            }
        }

        private void FirstItemAnimationFinished(params object[] _params)
        {
            // Unhooks before base.Activate, so only the first animation finish triggers
            // activation.
            itemContainer.OnAnimationFinished.Remove(FirstItemAnimationFinished);
            base.Activate();
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideMysteryBox(this);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatMs25MysteryBox;
            }
        }


        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override ScreenManager.EScreenID GetScreenId()
        {
            return ScreenManager.EScreenID.MysteryBox;
        }

        public override int GetHeaderText()
        {
            return 6956;
        }

        public override int GetDescriptionText()
        {
            return 6901;
        }

        protected override int GetButtonText()
        {
            return 2162;
        }
    }
}
