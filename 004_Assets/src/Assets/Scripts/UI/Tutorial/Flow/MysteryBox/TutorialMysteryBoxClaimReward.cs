/*
 * Mystery-box tutorial step on the mystery box screen that waits first for a reward animation and
 * then for the claim before it advances. Activate only shows the object and its blockers.
 * OnScreenInit subscribes to the chain manager's container-added event, and that handler hooks the
 * second container's animation-finished event and the chain's claimed event. When the animation
 * ends, the base activation runs. When the claim fires, the base click handling runs. The class's
 * own OnClickInternal override is empty, so the base click handling is reached through OnClaimed.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxClaimReward : Bases.TutorialButtonClickBase
    {
        /// <summary>
        /// Serialized chain manager. Every use is null-checked, so the step tolerates it being
        /// unassigned but then never gets container events.
        /// </summary>
        [SerializeField] private Screens.MysteryBoxScreen.ChainManager m_ChainManager;
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxClaim);
        /// <summary>
        /// The container being watched, kept so its animation handler can be removed when the
        /// screen is destroyed.
        /// </summary>
        private Screens.MysteryBoxScreen.MysteryBoxItemContainer itemContainer;

        /// <summary>
        /// Shows the step and its blockers without calling base.Activate. The base activation waits
        /// for OnItemAnimationFinished.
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

        protected override void OnScreenInit()
        {
            if (m_ChainManager != null)
            {
                m_ChainManager.ItemContainersAdded.Add(OnItemContainersAdded);
            }
            base.OnScreenInit();
        }

        protected override void OnScreenDestroy()
        {
            if (itemContainer != null)
            {
                itemContainer.OnAnimationFinished.Remove(OnItemAnimationFinished);
                itemContainer = null;
            }
            if (m_ChainManager != null)
            {
                if (m_ChainManager.GetChainDataClaimedEvent() != null)
                {
                    m_ChainManager.GetChainDataClaimedEvent().Remove(OnClaimed);
                }
                m_ChainManager.ItemContainersAdded.Remove(OnItemContainersAdded);
            }
            base.OnScreenDestroy();
        }

        private void OnItemContainersAdded(params object[] _params)
        {
            // Container updates are ignored unless the tutorial manager reports the mystery-box
            // category as active.
            if (!SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(Category))
            {
                return;
            }
            System.Collections.Generic.List<Screens.MysteryBoxScreen.MysteryBoxItemContainer> containers =
                _params[0] as System.Collections.Generic.List<Screens.MysteryBoxScreen.MysteryBoxItemContainer>;
            // Needs at least two containers and always watches index 1. For example, a list of
            // three uses its second entry. With zero or one container, no handlers are attached
            // and the step keeps waiting.
            if (containers != null && containers.Count>1)
            {
                itemContainer = containers[1];
                itemContainer.OnAnimationFinished.Add(OnItemAnimationFinished);
                // The claimed event is subscribed only when the chain manager returns one, and
                // only after the container hook is set.
                if (m_ChainManager.GetChainDataClaimedEvent() != null)
                {
                    m_ChainManager.GetChainDataClaimedEvent().Add(OnClaimed);
                }
            }
        }

        private void OnItemAnimationFinished(params object[] _params)
        {
            // Unhooks before activating, so a repeated animation finish activates the base only
            // once.
            itemContainer.OnAnimationFinished.Remove(OnItemAnimationFinished);
            base.Activate();
        }

        /// <summary>
        /// Left empty so this override adds no click handling. The base version is called from
        /// OnClaimed instead.
        /// </summary>
        protected override void OnClickInternal()
        {
        }

        private void OnClaimed(params object[] _params)
        {
            // Unsubscribes before advancing, so a second claimed event does not run the base click
            // handling again.
            if (m_ChainManager != null && m_ChainManager.GetChainDataClaimedEvent() != null)
            {
                m_ChainManager.GetChainDataClaimedEvent().Remove(OnClaimed);
            }
            base.OnClickInternal();
        }

        public override string Name
        {
            get
            {
                return "Mystery Box Claim Reward";
            }
        }

        public override bool ConditionAllowShow()
        {
            // Uses the default check with the flags true and false, rather than the
            // guide-mystery-box condition used by most of the mystery-box steps here.
            return TutorialHelper.ConditionDefaultCheck(this, true, false);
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
            return 6902;
        }
    }
}
