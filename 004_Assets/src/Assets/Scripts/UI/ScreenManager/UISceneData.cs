/*
 * Holds the scene's UI references, assigned in the Unity inspector, and exposes each one through a
 * property, so other code reaches shared UI objects through one component instead of searching the
 * scene. UISceneStartup hands this component to UIScreenManager.Instance.SceneData in its Awake.
 * Screens then read members such as BackButton and AssassinContainer through that manager. Only
 * ShopDetails and DimmingBehaviour can be changed from code; every other reference comes from its
 * serialized field.
 */
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.MVC.Controllers.Assassin;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UISceneData : MonoBehaviour
    {
        [SerializeField]
        [CheckAssigned]
        private UIRoot m_mainUIRoot;

        [SerializeField]
        [CheckAssigned]
        private UIPlaceholders m_uiPlaceholders;

        [SerializeField]
        [CheckAssigned]
        private Camera m_ui3DCamera;

        [SerializeField]
        [CheckAssigned]
        private Camera m_mainUICamera;

        [SerializeField]
        [CheckAssigned]
        private UIPlayerCard m_playerCard;

        [SerializeField]
        [CheckAssigned]
        private UIMysteryBoxBehaviour m_mysterBoxBehaviour;

        [SerializeField]
        [CheckAssigned]
        private EarthSpinManager m_eartSpinMgr;

        /// <summary>
        /// UIScreen calls UpdateBackButtonVisibility on this from Enter, after a null check, and
        /// from the ShowBackButton setter, which dereferences it directly. So this must be assigned
        /// before any screen's ShowBackButton is set.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private GenericBackButton m_backButton;


        [SerializeField]
        [CheckAssigned]
        private UIRecivedItemManager m_recivedItemMgr;

        [SerializeField]
        [CheckAssigned]
        private UIWidget m_optionsButton;

        [SerializeField]
        [CheckAssigned]
        private UIOnScreenMessageBehaviour m_uiOnScreenMessage;

        [SerializeField]
        [CheckAssigned]
        private UINotificationPopupBehaviour m_notificationPopupBehaviour;

        [SerializeField]
        [CheckAssigned]
        private UIMenubars m_uiMenuBars;

        [SerializeField]
        [CheckAssigned]
        private LoadAnimationManager m_loadAnimationManager;

        [SerializeField]
        [CheckAssigned]
        private UISlantedPopup m_staticPopup;

        /// <summary>
        /// UIScreen.UpdateAssassinContainer shows or hides this container for each non-modal screen
        /// that is entered, depending on that screen's m_showAssassinInfoBox flag.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private UIAssassinContainer m_assassinContainer;

        [SerializeField]
        [CheckAssigned]
        private GameObject m_fullScreenBlocker;

        /// <summary>
        /// The property returns this same array instance, so a caller that changes its elements
        /// changes what this component holds.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private GameObject[] m_extraGamepadInteractables;

        [SerializeField]
        [CheckAssigned]
        private Behaviours.ShopBundlePreview.UIItemBundlePreview m_itemBundlePreview;

        [SerializeField]
        [CheckAssigned]
        private Behaviours.ShopBundlePreview.UIBannerBundlePreview m_eventBundlePreview;

        [SerializeField]
        [CheckAssigned]
        private Behaviours.ShopBundlePreview.UIUnlockMissionBundlePreview m_unlockMissionBundlePreview;

        [SerializeField]
        [CheckAssigned]
        private UIAssassinAndEquipmentPreviewController m_assassinAndEquipmentPreview;

        /// <summary>
        /// The properties below have getters only, so these references can be replaced only through
        /// the serialized fields they return.
        /// </summary>
        public UIRoot MainUIRoot
        {
            get { return m_mainUIRoot; }
        }

        public UIPlaceholders Placeholders
        {
            get { return m_uiPlaceholders; }
        }

        public Camera UI3DCamera
        {
            get { return m_ui3DCamera; }
        }

        public UIPlayerCard PlayerCard
        {
            get { return m_playerCard; }
        }

        public UIMysteryBoxBehaviour MysteryBoxBehaviour
        {
            get { return m_mysterBoxBehaviour; }
        }

        public Camera MainUICamera
        {
            get { return m_mainUICamera; }
        }

        public EarthSpinManager EartSpinMgr
        {
            get { return m_eartSpinMgr; }
        }

        public GenericBackButton BackButton
        {
            get { return m_backButton; }
        }

        public UIRecivedItemManager RecivedItemMgr
        {
            get { return m_recivedItemMgr; }
        }

        public UIWidget OptionsButton
        {
            get { return m_optionsButton; }
        }

        public UIOnScreenMessageBehaviour UIOnScreenMessage
        {
            get { return m_uiOnScreenMessage; }
        }
        public UINotificationPopupBehaviour UINotificationPopupBehaviour
        {
            get { return m_notificationPopupBehaviour; }
        }

        public UIMenubars UIMenuBars
        {
            get { return m_uiMenuBars; }
        }

        public LoadAnimationManager LoadAnimationManager
        {
            get { return m_loadAnimationManager; }
        }

        public UISlantedPopup StaticPopup
        {
            get { return m_staticPopup; }
        }

        public UIAssassinContainer AssassinContainer
        {
            get { return m_assassinContainer; }
        }

        public GameObject FullScreenBlocker
        {
            get { return m_fullScreenBlocker; }
        }

        public GameObject[] ExtraGamepadInteractables
        {
            get { return m_extraGamepadInteractables; }
        }


        public Behaviours.ShopBundlePreview.UIItemBundlePreview ItemBundlePreview
        {
            get { return m_itemBundlePreview; }
        }

        public Behaviours.ShopBundlePreview.UIBannerBundlePreview EventBundlePreview
        {
            get { return m_eventBundlePreview; }
        }

        public Behaviours.ShopBundlePreview.UIUnlockMissionBundlePreview UnlockMissionBundlePreview
        {
            get { return m_unlockMissionBundlePreview; }
        }

        /// <summary>
        /// Unlike the inspector-assigned references, this one is not serialized and stays null
        /// until some code assigns it at run time.
        /// </summary>
        public UIShopDetails ShopDetails { get; set; }

        public UIAssassinAndEquipmentPreviewController AssassinAndEquipmentPreview
        {
            get { return m_assassinAndEquipmentPreview; }
        }

        /// <summary>
        /// This is a public field rather than a property. Unity serializes public fields, so it can
        /// be set in the inspector as well as from code, and nothing here checks it for null.
        /// </summary>
        public UIBackgroundDimmingBehaviour DimmingBehaviour;

        /// <summary>
        /// Empty: nothing is computed when the component wakes, since all values come from
        /// serialized fields or later assignment.
        /// </summary>
        void Awake()
        {
        }
    }
}
