/*
 * Mystery-box tutorial step that prompts a second loot with a confirmation popup, showing a
 * virtual hard-currency amount in the wallet on top of the real balance. Activate shows the step
 * and its blockers and sets the wallet's virtual hard currency to the overspending cost plus the
 * tutorial completion reward, with profile sync switched off. The base activation waits until the
 * first item container finishes animating. After the modal popup closes, the virtual amount is
 * reset to the reward alone before the base popup handling runs. Profile sync stays off until the
 * return-to-inventory step turns it back on when the category finishes.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.MysteryBox;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxLootAgain : Bases.TutorialButtonAndConfirmationBase
    {
        [SerializeField] private Screens.MysteryBoxScreen.ChainManager m_ChainManager;
        /// <summary>
        /// Virtual hard currency added to the wallet display. Activate builds it as cost plus
        /// reward, and OnModalScreenPoppedInternal replaces it with the reward alone.
        /// </summary>
        private long m_addedVirtualHardCurrency;
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxLootAgain);
        private Screens.MysteryBoxScreen.MysteryBoxItemContainer itemContainer;

        protected override void OnScreenInit()
        {
            // The chain manager is used here and in OnScreenDestroy without null checks, so it
            // must be assigned.
            m_ChainManager.ItemContainersAdded.Add(OnItemContainersAdded);
            base.OnScreenInit();
        }

        protected override void OnScreenDestroy()
        {
            if (itemContainer != null)
            {
                itemContainer.OnAnimationFinished.Remove(OnItemAnimationFinished);
                itemContainer = null;
            }
            m_ChainManager.ItemContainersAdded.Remove(OnItemContainersAdded);
            base.OnScreenDestroy();
        }

        public override void Activate()
        {
            IsActive = true;
            // Takes the overspending cost from the mystery box screen under the current screen. If
            // none is found, the reward below is added to whatever the field already holds.
            UIMysteryBoxScreen mysteryBoxScreen = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIMysteryBoxScreen>();
            if (mysteryBoxScreen != null)
            {
                Resource cost = mysteryBoxScreen.OverspendingCost;
                m_addedVirtualHardCurrency = cost.amount;
            }
            AcierProtocol.Resources rewards = Singleton<StateManager>.Instance.TemplateManager.Globals.mysteryBoxTutorialRewardAfterCompletion;
            // Adds the hard-currency part of the configured completion reward. For example, a cost
            // of 50 and a reward of 20 give a virtual amount of 70.
            m_addedVirtualHardCurrency += TutorialHelper.GetCostOfType(rewards, EResourceType.HardCurrency);
            UIWalletHandler wallet = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler;
            wallet.SetVirtualAddedAmount(EResourceType.HardCurrency, m_addedVirtualHardCurrency);
            // Sync is switched off before the forced hard-currency refresh and stays off after
            // this step. TutorialMysteryBoxReturnToInventory re-enables it.
            wallet.ProfileSyncEnabled = false;
            wallet.ForceUpdateResourceType(EResourceType.HardCurrency);
            gameObject.SetActive(true);
            CollectBlockers();
            InitializeBlockers();
            for (int i = 0; i < m_blockers.Count; i++)
            {
                FullscreenBlocker blocker = m_blockers[i];
                ActivateBlocker(blocker);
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
            // Needs only one container and watches index 0, unlike the claim and congratulations
            // steps, which watch index 1.
            if (containers != null && containers.Count > 0)
            {
                itemContainer = containers[0];
                itemContainer.OnAnimationFinished.Add(OnItemAnimationFinished);
            }
        }

        private void OnItemAnimationFinished(params object[] _params)
        {
            // Unhooks before base.Activate, so only the first animation finish activates the base.
            itemContainer.OnAnimationFinished.Remove(OnItemAnimationFinished);
            base.Activate();
        }

        public override string Name
        {
            get
            {
                return "Mystery Box Loot Again";
            }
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
            return 6900;
        }

        /// <summary>
        /// Overwrites the field instead of adding to it, so the overspending cost drops out of the
        /// displayed amount. In the earlier example, 70 becomes 20. The refresh runs before the
        /// base handling.
        /// </summary>
        protected override void OnModalScreenPoppedInternal()
        {
            AcierProtocol.Resources rewards = Singleton<StateManager>.Instance.TemplateManager.Globals.mysteryBoxTutorialRewardAfterCompletion;
            m_addedVirtualHardCurrency = TutorialHelper.GetCostOfType(rewards, EResourceType.HardCurrency);
            UIWalletHandler wallet = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler;
            wallet.SetVirtualAddedAmount(EResourceType.HardCurrency, m_addedVirtualHardCurrency);
            wallet.ForceUpdateResourceType(EResourceType.HardCurrency);
            base.OnModalScreenPoppedInternal();
        }

        protected override Screens.Popup.UIPopup.EContentType GetPopupType()
        {
            return Screens.Popup.UIPopup.EContentType.EarlyAccess;
        }
    }
}
