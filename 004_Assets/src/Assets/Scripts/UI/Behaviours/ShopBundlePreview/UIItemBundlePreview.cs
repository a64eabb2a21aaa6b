/*
 * Shows a shop-bundle preview popup and lets the player buy from it. With one bundle it lists that
 * bundle's payout loot templates; with several it lists each bundle as a selectable item, and the
 * clicked one becomes the bundle that is priced and bought. Both open methods store the bundles
 * and text overrides, call UpdatePreview to fill the headline, description, price and up to two
 * item rows, then play the open animation. A counter makes the main alignment box reposition only
 * after every filled row has repositioned. Buying goes through the shop's UIBuyShopItemHelper, and
 * its purchase event starts the claim animations and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;

using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Development = Assets.Scripts.UI.Utils.Development;

namespace Assets.Scripts.UI.Behaviours.ShopBundlePreview
{
    using Animation = UnityEngine.Animation;
    public class UIItemBundlePreview : MonoBehaviour
    {
        #region FIELDS

        /// <summary>
        /// Main container width and resource row height for the multi-bundle layout;
        /// FixLayoutScreeSize applies them.
        /// </summary>
        private const int c_multiBundleScreenSize = 1160;
        private const int c_multiBundleResourceLineSize = 70;

        /// <summary>
        /// The same two sizes for the single-bundle layout.
        /// </summary>
        private const int c_singleBundleScreenSize = 1430;
        private const int c_singleBundleResourceLineSize = 120;

        /// <summary>
        /// Above this many items, the items are split across two rows and the second row gets half,
        /// rounded down. For example, 5 items give 3 in row 1 and 2 in row 2, while 4 items all go
        /// in row 1.
        /// </summary>
        private const int c_multilineItemStartCount = 4;

		private const string c_openAnimationName = "ItemBundleOpen";
		private const string c_closeAnimationName = "ItemBundleClose";

        [SerializeField, Development.CheckAssigned] private UIInfoPopup m_infoPopup;
        [SerializeField, Development.CheckAssigned] private Animation m_mainAnimation;

        [Development.CheckAssigned, SerializeField] private UIWidget m_mainContainer;
        [SerializeField, Development.CheckAssigned] private UIAlignmentBox m_alignmentBoxMain;

        [SerializeField, Development.CheckAssigned] private UISprite m_background;

        [Development.CheckAssigned, SerializeField] private UIExtendedLabel m_headline;
        [Development.CheckAssigned, SerializeField] private UIExtendedLabel m_description;

        [SerializeField, Development.CheckAssigned] private UIAlignmentBox m_alignmentBoxRow1;
        [SerializeField, Development.CheckAssigned] private UIMissionRewardItemBehaviour[] m_itemsRow1;

        [Development.CheckAssigned, SerializeField] private UIAlignmentBox m_alignmentBoxRow2;
        [Development.CheckAssigned, SerializeField] private UIMissionRewardItemBehaviour[] m_itemsRow2;

        [Development.CheckAssigned, SerializeField] private UIWidget m_resourceContainer;
        [Development.CheckAssigned, SerializeField] private GameObject m_oldPriceContainer;

        [SerializeField, Development.CheckAssigned] private UIExtendedLabel m_oldPrice;
        [SerializeField, Development.CheckAssigned] private UISprite m_oldPriceLine;

        [SerializeField, Development.CheckAssigned] private UIAlignmentBox m_priceAlignmentBox;

        [SerializeField, Development.CheckAssigned] private UIAlignmentBox m_alignmentBoxNewPrice;
        [SerializeField, Development.CheckAssigned] private UIExtendedLabel m_newPrice;
        [SerializeField, Development.CheckAssigned] private UIExtendedLabel m_prePriceText;
        [Development.CheckAssigned, SerializeField] private UISprite m_newPriceCurrencyIcon;

        [SerializeField, Development.CheckAssigned] private GameObject m_discountContainer;
        [Development.CheckAssigned, SerializeField] private UIExtendedLabel m_discountValue;

        [SerializeField, Development.CheckAssigned] private UIButtonProxy m_buyButton;
        
        [SerializeField, Development.CheckAssigned] private UIWidget m_timerContainer;
        [SerializeField, Development.CheckAssigned] private UIExtendedLabel m_timerText;

        /// <summary>
        /// Raw end time from GetAvailableEndTimer. Only a value above zero makes Update run the
        /// expiry countdown.
        /// </summary>
        private long m_availableEndTimeValue = 0;
        /// <summary>
        /// m_availableEndTimeValue converted with ServerTimeManager.ToUtcTime, so Update can
        /// compare it with server UTC time.
        /// </summary>
        private DateTime m_availableEndTimeInDateTime;

        /// <summary>
        /// The bundle whose price is shown and which BuySelectedShopBundle buys.
        /// OpenPreviewByShopItem sets it; in the multi-bundle layout a click on an item sets or
        /// clears it.
        /// </summary>
        private ShopBundle m_currentSelectedShopBundle;
        /// <summary>
        /// Item that is highlighted (multi-bundle) or shown in the info popup (single bundle); null
        /// when nothing is selected.
        /// </summary>
        private UIMissionRewardItemBehaviour m_currentSelectedItem;

        private bool m_showBuyAnimation = false;
        private bool m_showBuyInventorySpace = false;
        private bool m_checkMailIsFull = false;

        private string m_overrideTitle = string.Empty;
        private string m_overrideDescription = string.Empty;

        /// <summary>
        /// Background colour that ResetInfoPoup restores on every UpdatePreview.
        /// </summary>
        private static Color32 s_defaultbackgroundColor = new Color32(68, 136, 162, 255);     
        private ShopBundle[] m_shopBundles;

        /// <summary>
        /// Number of row alignment boxes whose OnReposition has not fired yet since the last
        /// UpdatePreview.
        /// </summary>
        private int m_waitForAlignmentCounter = 0;

        #endregion

        #region EVENTS

        public event Action OnPreviewOpenCallback;
        public event Action OnPreviewCloseCallback;

        /// <summary>
        /// NGUI delegate lists: OnClosePopup executes the first, OnShopItemPurchased executes the
        /// second.
        /// </summary>
        public List<EventDelegate> OnCloseButton = new List<EventDelegate>();
        public List<EventDelegate> OnAcceptedButton = new List<EventDelegate>();

        #endregion

        #region PROPERTIES

        /// <summary>
        /// True when more than one bundle was passed in. It reads m_shopBundles, so it needs a
        /// bundle array to be stored.
        /// </summary>
        public bool IsMultiBundelPreview
        {
            get { return (m_shopBundles.Length > 1); }
        }

        /// <summary>
        /// While this tutorial category is active, the displayed price is forced to zero and the
        /// buy action only closes the popup.
        /// </summary>
        private bool IsForgeTutorialActive
        {
            get { return SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Forge); }
        }

        #endregion

        #region MAIN_METHODS

        /// <summary>
        /// Brings the per-open settings back to their defaults before an open call sets them. The
        /// mailbox check and the buy animation default to on. The selected bundle is not cleared
        /// here.
        /// </summary>
        private void ResetValue()
        {
            m_showBuyInventorySpace = false;
            m_checkMailIsFull = true;
            m_showBuyAnimation = true;
            m_overrideTitle = string.Empty;
            m_overrideDescription = string.Empty;
            m_shopBundles = null;
        }

        /// <summary>
        /// Opens the popup for a set of bundles with the caller's title, description and flags. It
        /// does not pick a bundle itself; in the multi-bundle layout the player's click sets the
        /// selected bundle. Here the open callback fires after the preview is filled.
        /// </summary>
        public void OpenPreviewForShopItemSelection(ShopBundle[] _bundles, string _title, string _description, bool _showBuyAnimation, bool _showBuyInventorySpace = false, bool _checkMailIsFull = true)
        {
            ResetValue();
            m_checkMailIsFull = _checkMailIsFull;
            m_showBuyInventorySpace = _showBuyInventorySpace;
            m_showBuyAnimation = _showBuyAnimation;
            m_overrideTitle = _title;
            m_overrideDescription = _description;
            m_shopBundles = _bundles;
            UpdatePreview();

            if (OnPreviewOpenCallback != null)
                OnPreviewOpenCallback();

            // Activating the object runs OnEnable, which subscribes to the shop event and purchase
            // updates.
            gameObject.SetActive(true);

            // Stopping a running close animation first keeps its end callback from deactivating
            // the popup that was just reopened.
            StopAllCoroutines();
            StartCoroutine(OnStartAnimation(c_openAnimationName));
        }

        /// <summary>
        /// Opens the popup for a single bundle. Here the open callback fires before validation, so
        /// it fires even when the bundle is then rejected.
        /// </summary>
        public void OpenPreviewByShopItem(ShopBundle _bundle, string _title = "", string _description = "")
        {
            ResetValue();

            if (OnPreviewOpenCallback != null)
                OnPreviewOpenCallback();

            // A missing bundle, a bundle value of zero or a locked bundle closes the popup
            // instead. If the popup is already inactive, OnClosePopup does nothing.
            if (_bundle == null || _bundle.bundleValue == 0 || !_bundle.IsUnlocked())
            {
                OnClosePopup();
                return;
            }

            // Wrapping the bundle in a one-element array makes IsMultiBundelPreview false, which
            // selects the payout-template layout.
            m_shopBundles = new ShopBundle[] { _bundle };
            m_currentSelectedShopBundle = _bundle;
            m_overrideTitle = _title;
            m_overrideDescription = _description;

            UpdatePreview();

            gameObject.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(OnStartAnimation(c_openAnimationName));
        }

        /// <summary>
        /// Searches row 1 first, then row 2, and returns null when no item holds a bundle with that
        /// id.
        /// </summary>
        public UIMissionRewardItemBehaviour GetRewardItemByBundleId(string _bundleId)
        {
            UIMissionRewardItemBehaviour row1 = GetRewardItemByBundleId(_bundleId, m_itemsRow1);
            if (row1 == null)
                row1 = GetRewardItemByBundleId(_bundleId, m_itemsRow2);
            return row1;
        }

        private UIMissionRewardItemBehaviour GetRewardItemByBundleId(string _bundleId, UIMissionRewardItemBehaviour[] _items)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                UIMissionRewardItemBehaviour reward = _items[i];
                // Items without a ShopBundle are skipped, so the id comparison never runs on them.
                if (reward.ShopBundle != null && reward.ShopBundle.id.Equals(_bundleId))
                    return reward;
            }

            return null;
        }

        /// <summary>
        /// Parameterless entry point that forwards to OnClosePopup.
        /// </summary>
        public void OnClosePopupUnity()
        {
            OnClosePopup();
        }

        /// <summary>
        /// Returns early when already inactive, so the close callback and OnCloseButton cannot run
        /// twice. OnCloseButton runs right away, while the object is deactivated only once the
        /// close animation has finished.
        /// </summary>
        public void OnClosePopup()
        {
            if (gameObject.activeSelf == false)
                return;

            if (OnPreviewCloseCallback != null)
            {
                OnPreviewCloseCallback();
            }

            m_infoPopup.Close();

			StopAllCoroutines();
			// Stopping other coroutines first means an open animation still running cannot overlap
			// the close animation.
			StartCoroutine(OnStartAnimation(c_closeAnimationName, delegate { gameObject.SetActive(false); }));
			EventDelegate.Execute(OnCloseButton);
		}

		/// <summary>
		/// Handles the buy button. During the forge tutorial it only closes the popup. With the
		/// inventory check on and too little space it asks for confirmation first; otherwise it
		/// buys straight away.
		/// </summary>
		public void OnBuyBundle()
		{
			if (IsForgeTutorialActive)
			{
				OnClosePopup();
				return;
			}

			if (m_showBuyInventorySpace)
			{
				ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

				// Free slots minus the slots the bundle's loot needs. For example, 3 free and 5
				// needed gives -2, and the popup is told 2 slots are missing and gets
				// BuySelectedShopBundle as its confirm action.
				var inventorySpaceNeeded = profileManager.InventoryFreeSpace - m_currentSelectedShopBundle.GetInventorySpaceNeededForLootTemplates();
				if (inventorySpaceNeeded < 0)
				{
					// Inform players they miss some space to receive all packages. We will host remaining packages in their mailbox
					UIBuyHelper.ShowInventoryAndMailIsFullPopup(BuySelectedShopBundle, Math.Abs(inventorySpaceNeeded), m_checkMailIsFull);
				}
				else
				{
					BuySelectedShopBundle();
				}
			}
			else
			{
				BuySelectedShopBundle();
			}
		}

        #endregion

        #region UNITY_METHODS

        /// <summary>
        /// Subscribes once to every item in both rows and to the info popup's close. OnDestroy
        /// removes these subscriptions, and OnEnable/OnDisable handle the ones that should only
        /// live while the popup is visible.
        /// </summary>
        private void Awake()
        {
            for (int i = 0; i < m_itemsRow1.Length; i++)
            {
                m_itemsRow1[i].OnClickCallback += OnRewardItemClicked;
            }

            for (int i = 0; i < m_itemsRow2.Length; i++)
            {
                m_itemsRow2[i].OnClickCallback += OnRewardItemClicked;
            }

            m_infoPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
        }

        /// <summary>
        /// Any change to item or category discount events rebuilds the preview. The purchase
        /// handler is hooked up only when UiMain is available and the scene has shop details.
        /// </summary>
        private void OnEnable()
        {
            EventManager eventManager = Singleton<StateManager>.Instance.EventManager;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged += OnEventUpdatePopup;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged += OnEventUpdatePopup;

            if (SolraDor.Utils.Singleton<UiMain>.IsAvailable && Singleton<UIScreenManager>.Instance.SceneData.ShopDetails != null)
            {
                UIBuyShopItemHelper buyHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (buyHelper != null)
                {
                    buyHelper.OnPurchasedEvent += OnShopItemPurchased;
                }
            }
        }

        /// <summary>
        /// Clears the selection and the bundle state so the next open starts fresh, then removes
        /// the subscriptions made in OnEnable. The null checks allow for managers that are gone by
        /// the time the object is disabled.
        /// </summary>
        private void OnDisable()
        {
            m_overrideTitle = string.Empty;
            m_overrideDescription = string.Empty;

            if (m_currentSelectedItem != null)
            {
                m_currentSelectedItem.IsSelected = false;
            }

            m_shopBundles = null;
            m_currentSelectedItem = null;
            m_currentSelectedShopBundle = null;

            EventManager eventManager = Singleton<StateManager>.Instance.EventManager;
            if (eventManager != null)
            {
                eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged -= OnEventUpdatePopup;
                eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged -= OnEventUpdatePopup;
            }

            if (SolraDor.Utils.Singleton<UiMain>.IsAvailable && Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.ShopDetails != null)
            {
                UIBuyShopItemHelper buyHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (buyHelper != null)
                {
                    buyHelper.OnPurchasedEvent -= OnShopItemPurchased;
                }
            }
        }

        /// <summary>
        /// Null checks skip row items that were destroyed before this component.
        /// </summary>
        private void OnDestroy()
        {
            for (int i = 0; i < m_itemsRow1.Length; i++)
            {
                if (m_itemsRow1[i] != null)
                {
                    m_itemsRow1[i].OnClickCallback -= OnRewardItemClicked;
                }
            }
            for (int i = 0; i < m_itemsRow2.Length; i++)
            {
                if (m_itemsRow2[i] != null)
                {
                    m_itemsRow2[i].OnClickCallback -= OnRewardItemClicked;
                }
            }

            m_infoPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
        }

        #endregion

        #region EVENT_METHODS

        /// <summary>
        /// The event parameters are ignored; the whole preview is rebuilt from the stored bundles.
        /// </summary>
        private void OnEventUpdatePopup(params object[] _params)
        {
            UpdatePreview();
        }

		/// <summary>
		/// Runs for a purchase reported by the buy helper while the popup is enabled. It executes
		/// OnAcceptedButton, optionally starts the claim animations, then always closes the popup.
		/// </summary>
		private void OnShopItemPurchased(params object[] _params)
		{
			EventDelegate.Execute(OnAcceptedButton);

			if (m_showBuyAnimation)
			{
				// The second event parameter tells whether the purchase went to the inventory; if
				// it did not, an on-screen message is shown.
				var itemWasSentToInventory = (bool)_params[1];
				if (!itemWasSentToInventory)
				{
					SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.LOC_EL7001MSG));
				}

				// The multi-bundle layout animates the selected item as a whole bundle, while the
				// single-bundle layout animates each visible item with its own loot template.
				if (IsMultiBundelPreview)
				{
					EventDelegate.Callback onFirstItemEnterSound = null;
					EventDelegate.Callback onLastItemEnterSound = null;

					// Bundles with a wallet payout play the claim sound when the first item
					// arrives; all other bundles play it when the last item arrives.
					if (m_currentSelectedItem.ShopBundle.HasWalletPayoutResource())
						onFirstItemEnterSound = OnAnimationFinished;
					else
						onLastItemEnterSound = OnAnimationFinished;

					UIRecivedItemManager recivedItemManager = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
					recivedItemManager.StartReciveItemAnimation(m_currentSelectedItem.ShopBundle, m_currentSelectedItem.gameObject, null, onLastItemEnterSound, true, onFirstItemEnterSound, itemWasSentToInventory);
				}
				else
				{
					for (int i = 0; i < m_itemsRow1.Length; i++)
					{
						if (m_itemsRow1[i].gameObject.activeSelf)
						{
							StartClaimAnimation(m_itemsRow1[i].gameObject, m_itemsRow1[i].LootTemplate, itemWasSentToInventory);
						}
					}

					for (int i = 0; i < m_itemsRow2.Length; i++)
					{
						if (m_itemsRow2[i].gameObject.activeSelf)
						{
							StartClaimAnimation(m_itemsRow2[i].gameObject, m_itemsRow2[i].LootTemplate, itemWasSentToInventory);
						}
					}
				}
			}

			OnClosePopup();
		}

		/// <summary>
		/// Starts the received-item animation for one loot template of the selected bundle,
		/// starting at the given item. It uses the same first-or-last sound rule as the
		/// multi-bundle branch.
		/// </summary>
		private void StartClaimAnimation(GameObject _target, LootTemplate _template, bool _wasSentToInventory)
		{
			EventDelegate.Callback onFirstItemEnterSound = null;
			EventDelegate.Callback onLastItemEnterSound = null;

			if (m_currentSelectedShopBundle.HasWalletPayoutResource())
				onFirstItemEnterSound = OnAnimationFinished;
			else
				onLastItemEnterSound = OnAnimationFinished;

			UIRecivedItemManager recivedItemManager = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
			recivedItemManager.StartReciveItemAnimation(m_currentSelectedShopBundle, _template, _target, null, onLastItemEnterSound, true, onFirstItemEnterSound, _wasSentToInventory);
		}

		/// <summary>
		/// Passed to the received-item manager as the item-enter sound callback; it plays the
		/// generic claim sound.
		/// </summary>
		private void OnAnimationFinished()
		{
			Assets.Scripts.Audio.AudioManager.Instance.Play(SolraDor.Utils.Singleton<Assets.Scripts.Audio.AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
		}

        /// <summary>
        /// Clearing the selection when the info popup closes means the next click on the same item
        /// is treated as a new selection.
        /// </summary>
        private void OnBeforePopupCloseCallback()
        {
            if (m_currentSelectedItem != null)
            {
                m_currentSelectedItem.IsSelected = false;
            }
            m_currentSelectedItem = null;
        }

		/// <summary>
		/// In the multi-bundle layout a click toggles the selection: clicking the selected item
		/// again clears both the item and the bundle, which hides the new price and lets Update
		/// disable the buy button. In the single-bundle layout the info popup helper decides the
		/// new selection, which may be null, and the popup is moved next to it.
		/// </summary>
		private void OnRewardItemClicked(UIMissionRewardItemBehaviour _rewardItem)
        {
            if (IsMultiBundelPreview)
            {
                if (m_currentSelectedItem != null)
                {
                    m_currentSelectedItem.IsSelected = false;
                }

                if (m_currentSelectedItem != _rewardItem && _rewardItem != null)
                {
                    m_currentSelectedItem = _rewardItem;
                    m_currentSelectedItem.IsSelected = true;
                    m_currentSelectedShopBundle = _rewardItem.ShopBundle;
                }
                else 
                {
                    m_currentSelectedItem = null;
                    m_currentSelectedShopBundle = null;
                }

                UpdateCurrency();
            }
            else
            {
                m_currentSelectedItem = UIInfoPopupHelper.UpdateInfoPopupByRewardItem(m_infoPopup, m_currentSelectedItem, _rewardItem, true);
                if (m_currentSelectedItem != null)
                {
                    UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, m_currentSelectedItem.gameObject, UIInfoPopup.EPlacementSide.Auto);
                }
            }
        }

        #endregion

        #region UI_EVENT_METHODS

        /// <summary>
        /// Samples the clip at time zero before playing it so it starts from its first frame, waits
        /// one end-of-frame per step while the animation plays, then runs the callback. One
        /// WaitForEndOfFrame instance is reused for every wait.
        /// </summary>
        private IEnumerator OnStartAnimation(string _name, Action _callback = null)
        {
            m_mainAnimation.SampleAnimation(0, _name);
            m_mainAnimation.Play(_name);

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (m_mainAnimation.isPlaying)
            {
                yield return wait;
            }

            if (_callback != null)
                _callback();	
        }

        /// <summary>
        /// Registered as a one-shot callback on each filled row box. For example, with two filled
        /// rows the counter goes from 2 to 1 to 0, and only the second reposition triggers the main
        /// box.
        /// </summary>
        public void OnAlignmentBoxReposition()
        {
            m_waitForAlignmentCounter--;

            if (m_waitForAlignmentCounter <= 0)
            {
                m_alignmentBoxMain.RepositionNow = true;
            }
        }

        #endregion

        #region UPDATE_METHODS

        /// <summary>
        /// In the multi-bundle layout, the buy button is enabled only while an item is selected. In
        /// the single-bundle layout, the button stays enabled and the remaining time is shown while
        /// an end time is set.
        /// </summary>
        private void Update()
        {
            if (IsMultiBundelPreview)
            {
                m_buyButton.isEnabled = m_currentSelectedItem != null;
            }
            else
            {
                // Refresh expire data if needed & check expire state
                m_buyButton.isEnabled = true;
                double seconds = 0;
                if (m_availableEndTimeValue > 0)
                {
                    DateTime now = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
                    seconds = (m_availableEndTimeInDateTime - now).TotalSeconds;
                    // Once the end time is reached, the preview is rebuilt so that a fresh end
                    // timer is read; the rest of this frame's update is skipped.
                    if (seconds <= 0)
                    {
                        UpdatePreview();
                        return;
                    }
                }

                // Update the expire labels if needed
                if (seconds > 0)
                {
                    // Whole seconds left are formatted as a duration for the timer label.
                    m_timerText.text = UIDuration.FromSeconds((long)seconds, false, false).ToString();
                }

                // Show widgets only if something to show
                m_timerContainer.gameObject.SetActive(seconds > 0);
            }
        }

        #endregion

        #region PRIVATE_METHODS

        /// <summary>
        /// Rebuilds the whole preview in this order: reset the selection and the row counter, fill
        /// the text, update the price, fill the rows, then resize the layout. The description uses
        /// the override first, then the short description when its key is set, and otherwise the
        /// long description.
        /// </summary>
        private void UpdatePreview()
        {
            ResetInfoPoup();
            m_waitForAlignmentCounter = 0;
            // Line breaks in the localized bundle name are replaced with spaces so the headline
            // stays on one line.
            m_headline.text = !string.IsNullOrEmpty(m_overrideTitle) ? m_overrideTitle : m_currentSelectedShopBundle.LocaName().Replace("\n", " ");

            if (!string.IsNullOrEmpty(m_overrideDescription))
            {
                m_description.text = m_overrideDescription;
            }
            else if (m_currentSelectedShopBundle.shortDescLangKey != null)
            {
                m_description.text = m_currentSelectedShopBundle.LocaShortDescription();
            }
            else
            {
                m_description.text = m_currentSelectedShopBundle.LocaDescription();
            }

            UpdateCurrency();

            if (IsMultiBundelPreview)
            {
                int itemCount = m_shopBundles.Length;

                // Splits the bundles between the rows; for example, 7 bundles give 4 in row 1 and
                // 3 in row 2. payoutStart is passed by ref so row 2 carries on where row 1
                // stopped.
                int line2Count = (itemCount > c_multilineItemStartCount ? (itemCount / 2) : 0);
                int line1Count = itemCount - line2Count;

                int payoutStart = 0;
                UpdateShopBundleResourceRow(ref payoutStart, line1Count, m_itemsRow1, m_alignmentBoxRow1);
                UpdateShopBundleResourceRow(ref payoutStart, line2Count, m_itemsRow2, m_alignmentBoxRow2);

                // The multi-bundle layout never shows the expiry timer.
                m_timerContainer.gameObject.SetActive(false);
            }
            else
            {
                // Same row split as above, but over the selected bundle's payout loot templates.
                int itemCount = m_currentSelectedShopBundle.payout.lootTemplates.Length;

                int line2Count = (itemCount > c_multilineItemStartCount ? (itemCount / 2) : 0);
                int line1Count = itemCount - line2Count;

                int payoutStart = 0;
                UpdatePayoutResourceRow(ref payoutStart, line1Count, m_itemsRow1, m_alignmentBoxRow1);
                UpdatePayoutResourceRow(ref payoutStart, line2Count, m_itemsRow2, m_alignmentBoxRow2);

                // Stores the end time and calls Update right away so the button and timer show the
                // current state before the next frame.
                var  availableEndTimer = m_currentSelectedShopBundle.GetAvailableEndTimer();
                m_availableEndTimeValue = availableEndTimer;
                m_availableEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_availableEndTimeValue);
                Update();
            }

            FixLayoutScreeSize();
        }

        /// <summary>
        /// Picks the width and row height of the single-bundle layout, or those of the multi-bundle
        /// layout when more than one bundle is shown.
        /// </summary>
        private void FixLayoutScreeSize()
        {
            int screenSize = c_singleBundleScreenSize;
            int resourceRowHeight = c_singleBundleResourceLineSize;

            if (IsMultiBundelPreview)
            {
                screenSize = c_multiBundleScreenSize;
                resourceRowHeight = c_multiBundleResourceLineSize;
            }

            m_mainContainer.width = screenSize;
            m_resourceContainer.height = resourceRowHeight;
        }

        /// <summary>
        /// Hides the row's alignment box when it has no items. Otherwise it fills the first
        /// _itemCount items from consecutive loot templates starting at _payoutIndex, hides the
        /// remaining items, adds the row to the reposition counter and registers a one-shot
        /// callback before asking the row to reposition.
        /// </summary>
        private void UpdatePayoutResourceRow(ref int _payoutIndex, int _itemCount, UIMissionRewardItemBehaviour[] _items, UIAlignmentBox _alignmentBox)
        {
            _alignmentBox.gameObject.SetActive(_itemCount > 0);
            if (_itemCount > 0)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    UIMissionRewardItemBehaviour reward = _items[i];
                    if (i < _itemCount)
                    {
                        reward.UpdateRewardByTemplate(m_currentSelectedShopBundle.payout.lootTemplates[_payoutIndex]);
                        ++_payoutIndex;
                    }
                    reward.gameObject.SetActive(i < _itemCount);
                }

                ++m_waitForAlignmentCounter;

                EventDelegate.Add(_alignmentBox.OnReposition, OnAlignmentBoxReposition, true);
                _alignmentBox.RepositionNow = true;
            }
        }

        /// <summary>
        /// Same as UpdatePayoutResourceRow, but fills each item with a whole bundle from
        /// m_shopBundles starting at _startIndex.
        /// </summary>
        private void UpdateShopBundleResourceRow(ref int _startIndex, int _itemCount, UIMissionRewardItemBehaviour[] _items, UIAlignmentBox _alignmentBox)
        {
            _alignmentBox.gameObject.SetActive(_itemCount > 0);
            if (_itemCount > 0)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    UIMissionRewardItemBehaviour reward = _items[i];
                    if (i < _itemCount)
                    {
                        reward.UpdateRewardByShopBundle(m_shopBundles[_startIndex]);
                        ++_startIndex;
                    }
                    reward.gameObject.SetActive(i < _itemCount);
                }

                ++m_waitForAlignmentCounter;
                EventDelegate.Add(_alignmentBox.OnReposition, OnAlignmentBoxReposition, true);
                _alignmentBox.RepositionNow = true;
            }
        }

        /// <summary>
        /// Old price, discount and pre-price text are shown only for a single bundle that is not a
        /// direct purchase. The currency icon is hidden for direct purchases, and the new price is
        /// hidden while no bundle is selected.
        /// </summary>
        private void UpdateCurrency()
        {
            bool isMultiBundelPreview = IsMultiBundelPreview;
            bool isDirectPurchasesBundle = (m_currentSelectedShopBundle != null ? m_currentSelectedShopBundle.IsDirectPurchasesBundle() : false);

            bool showPriceInfo = !isMultiBundelPreview && !isDirectPurchasesBundle;

            m_discountContainer.gameObject.SetActive(showPriceInfo);
            m_oldPriceContainer.gameObject.SetActive(showPriceInfo);
            m_prePriceText.gameObject.SetActive(showPriceInfo);
            m_newPriceCurrencyIcon.transform.parent.gameObject.SetActive(!isDirectPurchasesBundle);
            m_alignmentBoxNewPrice.gameObject.SetActive(m_currentSelectedShopBundle != null);

            if (m_currentSelectedShopBundle != null)
            {
                if (isDirectPurchasesBundle)
                {
                    UpdateDirectPriceInfo();
                }
                else
                {
                    // During the forge tutorial the cost shown is zero soft currency instead of
                    // the bundle's discounted cost.
                    Resource finalCost = IsForgeTutorialActive ? new Resource { amount = 0, type = EResourceType.SoftCurrency } : m_currentSelectedShopBundle.GetFinalDiscountedResourceCost();
                    UIUtil.SetupCurrencyWidgets(finalCost, m_newPrice, m_newPriceCurrencyIcon);
                    if (!isMultiBundelPreview)
                    {
                        m_prePriceText.LocalizationKey = StringId.LOC_EL7755;
                        UpdatePriceInfo(finalCost);
                    }
                }

                m_alignmentBoxNewPrice.RepositionNow = true;
                m_priceAlignmentBox.RepositionNow = true;
            }
        }

        /// <summary>
        /// Shows the discount and a crossed-out old price. The discount percent is the absolute
        /// value of round((1 - final / old) * 100); for example, a final cost of 75 against a
        /// bundle value of 100 gives 25.
        /// </summary>
        private void UpdatePriceInfo(Resource _finalCost)
        {
            int oldPriceValue = m_currentSelectedShopBundle.bundleValue;
            m_discountValue.text = LocalizationManager.Instance.Get(StringId.LOC_EL1785,
                new StringMapper { { "value", Math.Abs(Math.Round((1.0f - (float)_finalCost.amount / (float)oldPriceValue) * 100)) } });
            m_oldPrice.text = LocalizationManager.Instance.GetInteger(oldPriceValue);
            m_oldPrice.color = UIDataMapper.UITextColors.DiscountOldPriceColorBright;

            // Old price line
            Vector3[] localConers = m_oldPrice.localCorners;
            // The strike-through runs along the label's diagonal, from the difference between
            // corner 0 and corner 2. Its width is the diagonal length; for example, a 60 by 30
            // label gives sqrt(4500), truncated to 67.
            Vector2 ElementTop = localConers[0] - localConers[2];
            float rotationZ = UnityEngine.Mathf.Atan2(ElementTop.y, ElementTop.x) * 180.0f / Mathf.PI;
            m_oldPriceLine.width = (int)Mathf.Sqrt(m_oldPrice.width * m_oldPrice.width + m_oldPrice.height * m_oldPrice.height);
            m_oldPriceLine.transform.localRotation = Quaternion.Euler(0, 0, rotationZ);
            // Integer division halves the label width, so the line is placed from the label's left
            // half-width.
            m_oldPriceLine.transform.localPosition = new Vector3(-m_oldPrice.width / 2, 0);
            m_oldPriceLine.color = UIDataMapper.UITextColors.DiscountCrossOutLineColorBright;
        }

        /// <summary>
        /// Finds the bundle's node in the shop category tree. Only a direct-purchase node supplies
        /// the price text, which is shown with its format flags cleared; the discount label is set
        /// whether or not the node was found.
        /// </summary>
        private void UpdateDirectPriceInfo()
        {
            UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
            ShopItemNode item = shopDetails.CategoryRootNode.GetShopItemById(m_currentSelectedShopBundle.id);
            ShopDirectPurchasItemNode directPurchaseItem = item as ShopDirectPurchasItemNode;
            if (directPurchaseItem != null)
            {
                m_newPrice.ClearFormatFlags();
                m_newPrice.text = directPurchaseItem.ItemCurrencyText;
            }
            m_discountValue.text = LocalizationManager.Instance.Get(StringId.LOC_EL4604);
        }

        #endregion

        #region COMMUNICATION

        /// <summary>
        /// With too little inventory space, the buy animation is turned on whatever the open call
        /// asked for. Otherwise, a bundle that pays wallet resources turns off the wallet's profile
        /// sync before the purchase. Then the buy helper is asked to buy at the bundle's discounted
        /// cost.
        /// </summary>
        private void BuySelectedShopBundle()
        {
            // Buy shop bundle
			ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

			var freeSpace = profileManager.InventoryFreeSpace - m_currentSelectedShopBundle.GetInventorySpaceNeededForLootTemplates();
			if (freeSpace < 0)
			{
				m_showBuyAnimation = true;
			}
			else if (m_currentSelectedShopBundle.HasWalletPayoutResource())
			{
				Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
			}

            UIBuyShopItemHelper buyHelper = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.BuyShopItemHelper;
            buyHelper.BuyItem(m_currentSelectedShopBundle, m_currentSelectedShopBundle.GetFinalDiscountedResourceCost());
        }

        /// <summary>
        /// Turns off the info popup, clears the highlighted item and restores the default
        /// background colour before the preview is rebuilt.
        /// </summary>
        private void ResetInfoPoup()
        {
            m_infoPopup.IsEnabled = false;
            if (m_currentSelectedItem != null)
            {
                m_currentSelectedItem.IsSelected = false;
            }
            m_currentSelectedItem = null;
            m_background.color = s_defaultbackgroundColor;
        }

        #endregion
    }
}
