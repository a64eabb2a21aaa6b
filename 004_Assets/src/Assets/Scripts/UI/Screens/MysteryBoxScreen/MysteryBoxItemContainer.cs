/*
 * Drives one slot of the mystery box screen. It reads the rolled loot for its index, or the bonus
 * loot for the reward slot, from the shared MysteryBoxData, plays the drop into the slot, and
 * later flies the loot to the inventory when the chain is claimed. Setup subscribes it to the
 * data's update, reset, claim and loot-again events, and each event either re-reads the chain
 * through FillContainer or starts the claim coroutine. A regular slot's drop runs
 * StartItemLootEffect, which waits for the shared UIMysteryBoxBehaviour to appear and open before
 * the item flies in. When the drop finishes, its callback sets off the reward slot if that slot is
 * the next container, and the slot count it stores in LocalStorage decides which slots a later
 * Setup treats as already played.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.UI.Debriefing;
using AcierProtocol;
using static AcierProtocol.Quality;
using Database;
using SharedBaseLib.Core;
using System.Collections;
using SolraDor.Utils;
using UnityEngine;
using Screen = UnityEngine.Screen;
using MysteryBoxData = Assets.Scripts.UI.Screens.MysteryBox.MysteryBoxData;

namespace Assets.Scripts.UI.Screens.MysteryBoxScreen
{
    public class MysteryBoxItemContainer : MonoBehaviour
    {
        #region Public & Serialized Vars

        /// <summary>
        /// Edge length in pixels of the square widget for regular slots; Setup gives the reward
        /// slot k_specialSize instead.
        /// </summary>
        private const int k_standardSize = 196;
        private const int k_specialSize = 256;

        [SerializeField]
        private UISprite m_arrowSprite;

        [SerializeField]
        private UIWidget m_thisWidget;

        [SerializeField]
        private BBTweenAlpha m_highlightTween;

        [SerializeField]
        private GameObject m_itemTextureContainer;

        [SerializeField]
        private UIPortraitTexture m_texture;

        [SerializeField]
        private UIPortraitTexture m_rewardItemTexture;

        [SerializeField]
        private ParticleSystem m_rewardImpact;

        [SerializeField]
        private GameObject m_impactEffect;

        [SerializeField]
        private MysteryBoxEffects m_mysteryBoxEffects;

        [SerializeField]
        private UIExtendedLabel m_itemAmountLabel;

        /// <summary>
        /// Triggered with this container when a filled slot is clicked while the box is open.
        /// </summary>
        public SimpleDelegate ClickDelegate;
        /// <summary>
        /// Triggered with the slot index once the drop animation into this slot completes.
        /// </summary>
        public SimpleDelegate OnAnimationFinished;
        #endregion Public & Serialized Vars

        #region Properties

        public bool IsRewardItem
        {
            get
            {
                return m_rewardItem;
            }
        }

        /// <summary>
        /// Both loot accessors return null while no loot is carried; the rest of the class treats
        /// loot with a null element as resource loot.
        /// </summary>
        public InventoryElement CarriedElement
        {
            get
            {
                return  m_carriedLoot != null ? m_carriedLoot.element : null;
            }
        }

        public Resource CarriedResource
        {
            get
            {
                return m_carriedLoot != null ? m_carriedLoot.resources : null;
            }
        }
        #endregion Properties

        #region Private Vars

        /// <summary>
        /// Loot shown by this slot, taken from the chain in FillContainer; null while the slot has
        /// no rolled loot, and cleared again after the claim animation.
        /// </summary>
        private MysteryBoxChain.RolledLoot m_carriedLoot;
        private MysteryBoxData m_data;
        private int m_index;
        private bool m_rewardItem;
        private GameObject m_startTarget;
        /// <summary>
        /// True once the drop into this slot has been shown, in this session or, per the stored
        /// slot count, earlier; FillContainer starts a new drop only while it is false.
        /// </summary>
        private bool m_animationPlayed;
        /// <summary>
        /// True from the start of StartItemLootEffect until OnLootAnimationFinished; the claim
        /// coroutine waits on it, and FillContainer skips showing loot while it is set.
        /// </summary>
        private bool m_animationRunning;
        private UIMysteryBoxBehaviour m_mysteryBoxBehaviour;
        private bool m_selected;
        private bool m_containsItem;
        /// <summary>
        /// Following slot in the row; it is only acted on when it is the reward slot, which this
        /// slot's finished drop sets off.
        /// </summary>
        private MysteryBoxItemContainer m_nextContainer;

        #endregion Private Vars

        /// <summary>
        /// The delegates are built here so they exist before Setup or any click; their type
        /// arguments match what each is triggered with, this container and an int index.
        /// </summary>
        private MysteryBoxItemContainer()
        {
            ClickDelegate = new SimpleDelegate(this, typeof(MysteryBoxItemContainer));
            OnAnimationFinished = new SimpleDelegate(this, typeof(int));
        }
        #region MonoBehaviour Functions
        public void OnItemClicked()
        {
            // A click counts only on a filled slot and only while the profile reports the box as
            // open.
            if (ContainsItem && Singleton<StateManager>.Instance.ProfileManager.Profile.IsMysteryBoxOpen())
            {
                ClickDelegate.Trigger(gameObject.GetComponent<MysteryBoxItemContainer>());
            }
        }

        #endregion MonoBehaviour Functions

        #region Properties
        public bool Selected
        {
            get
            {
                return m_selected;
            }
            // Setting takes effect only on a filled slot; on an empty slot the highlight is
            // snapped to zero and m_selected keeps its old value.
            set
            {
                if (ContainsItem)
                {
                    m_selected = value;
                    if (value)
                    {
                        m_highlightTween.PlayForward();
                    }
                    else
                    {
                        m_highlightTween.PlayReverse();
                    }
                }
                else
                {
                    m_highlightTween.value = 0;
                }
            }
        }

        public bool AnimationPlayed
        {
            get { return m_animationPlayed; }
        }

        public bool AnimationRunning
        {
            get { return m_animationRunning; }
        }

        private bool ContainsItem
        {
            get 
            {
                return m_containsItem;
            }
            // Toggles the loot visuals together: the item texture container, the arrow (shown only
            // on an empty regular slot) and, for the reward slot, its placeholder texture, which
            // stays visible while the slot is empty.
            set
            {
                m_itemTextureContainer.SetActive(value);
                m_containsItem = value;
                ArrowSpriteEnabled = !value && !m_rewardItem;
                if (m_rewardItem)
                {
                    m_rewardItemTexture.gameObject.SetActive(!value);
                }
            }
        }

        private bool ArrowSpriteEnabled
        {
            get { return m_arrowSprite.enabled; }
            set { m_arrowSprite.enabled = value; }
        }

        #endregion Properties

        #region Setup
        /// <summary>
        /// Must run before the slot is used, because every event handler and OnDestroy read m_data.
        /// </summary>
        public void Setup(MysteryBoxData _data, int _index, bool _rewardItem, GameObject _startTarget, UIMysteryBoxBehaviour _behaviour, MysteryBoxItemContainer _next)
        {
            m_data = _data;
            m_index = _index;
            m_rewardItem = _rewardItem;
            m_startTarget = _startTarget;
            m_mysteryBoxBehaviour = _behaviour;
            m_nextContainer = _next;
            int _isRewardItemNumber = IsRewardItem ? 1: 0;
            // A drop still running from an earlier setup is finished at once, which also fills the
            // slot and records its index as the stored slot count.
            if (m_animationRunning == true)
            {
                OnLootAnimationFinished();
            }

            // Slots up to the stored count count as already shown, and the reward slot gets one
            // extra. Example: with a stored count of 2, a regular slot at index 3 is unplayed (3
            // <= 2 fails), but a reward slot at index 3 is played (3 <= 3).
            m_animationPlayed = m_index <= Singleton<LocalStorage>.Instance.MysteryBoxSlotCount + _isRewardItemNumber;

            // Each handler re-reads m_data.Chain, so it reflects the current chain;
            // RemoveListeners removes these subscriptions in OnDestroy.
            m_data.OnGeneralUpdate += GeneralUpdate;
            m_data.OnReset += Reset;
            m_data.OnClaimedChain += ClaimedChain;
            m_data.OnLootedAgain += LootAgain;

            // Do Setup
            if (_rewardItem)
            {
                m_thisWidget.width = m_thisWidget.height = k_specialSize;
            }
            else
            {
                m_thisWidget.width = m_thisWidget.height = k_standardSize;
            }

            ContainsItem = false;

            FillContainer();
            // Re-applied after FillContainer; the reward placeholder is shown only while the
            // reward slot is empty and not yet played.
            ArrowSpriteEnabled = !_rewardItem && !ContainsItem;
            m_rewardItemTexture.gameObject.SetActive(_rewardItem && !ContainsItem && !m_animationPlayed);

            // The rarity tint of the reward placeholder is the second color of the reward
            // quality's color definition.
            ColorDef _colorDef = UIItemUtil.GetColorDefForColorGuid(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)m_data.RewardQuality].ColorGUID);
            m_rewardItemTexture.RarityColor = _colorDef.Color1;
            Selected = false;
        }
#endregion Setup

        #region Data Update Handling

        private void GeneralUpdate(object _param)
        {
            FillContainer();
        }

        private void LootAgain(object _param)
        {
            FillContainer();
        }

        /// <summary>
        /// Empties the slot and clears the played flag, so the next FillContainer on a regular slot
        /// starts a fresh drop.
        /// </summary>
        private void Reset(object _param)
        {
            ContainsItem = false;
            m_animationPlayed = false;
        }

        private void ClaimedChain(object _param)
        {
            Selected = false;

            // The flight to the inventory runs in a coroutine so a regular slot can first wait for
            // its drop to finish.
            StartCoroutine(ClaimedChainDelayed());
        }

        /// <summary>
        /// Regular slots wait until their drop animation ends before flying to the inventory. The
        /// reward slot is filled when the bonus has rolled loot, its running effects are stopped,
        /// and it flies at once.
        /// </summary>
        private IEnumerator ClaimedChainDelayed()
        {
            if (IsRewardItem == false)
            {
                while (true)
                {
                    if (m_animationRunning == true)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                // The reward slot is forced to its end state: filled only if the bonus rolled
                // loot, marked as played, and its pending effect coroutines and impact particles
                // stopped.
                ContainsItem = m_data.Chain.bonus.rolledLoot.Length > 0;
                m_animationPlayed = true;
                m_animationRunning = false;
                StopAllCoroutines();
                m_rewardImpact.Stop();
            }

            UIRecivedItemManager _reciveItenMgr = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
            // An empty slot starts no flight, so OnClaimAnimationFinished does not run for it.
            if (ContainsItem)
            {
                #region Item To Inventory Animation
                // Admits indices up to slots.Length, one past the last regular slot; a regular
                // slot reads its own slot entry, while the reward slot reads the first bonus loot.
                if (m_index < m_data.Chain.slots.Length + 1)
                {
                    MysteryBoxChain.RolledLoot _loot = m_rewardItem == true ? m_data.Chain.bonus.rolledLoot[0] : m_data.Chain.slots[m_index].rolledLoot[0];
                    // Items fly with the slot texture, and resources fly through the resource
                    // animation with their type and amount; both call OnClaimAnimationFinished
                    // when done.
                    if (_loot.element != null)
                    {
                        _reciveItenMgr.StartMysteryBoxItemToInventoryAnimation(m_texture, gameObject, null, new EventDelegate.Callback(OnClaimAnimationFinished), null, _loot.inInventory);
                    }
                    else
                    {
                        _reciveItenMgr.StartMysteryBoxResourceToInventoryAnimation(_loot.resources, gameObject, null, false, new EventDelegate.Callback(OnClaimAnimationFinished), null, _loot.inInventory);
                    }
                }
                #endregion Item To Inventory Animation

                // The slot is emptied as soon as the flight starts.
                ContainsItem = false;
            }
        }

        private void OnClaimAnimationFinished()
        {
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_missionreward_currency_gained);
            // The data is reset before the inventory-full check; m_carriedLoot is still held at
            // this point and is cleared only at the end.
            m_data.ResetData();
            // The inventory-full message applies only to an item (no resources) that was not
            // placed in the inventory.
            if (m_carriedLoot != null && m_carriedLoot.inInventory == false && m_carriedLoot.resources == null)
            {
                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.ID_6972_MysteryBox_InventoryFull), true);
            }
            m_carriedLoot = null;
        }
        #endregion Data Update Handling

        #region Item Functionality
        private void FillContainer()
        {
            MysteryBoxChain.RolledLoot _loot = null;
            // Cleared first, so a slot with no loot for its index ends up carrying nothing.
            m_carriedLoot = null;
            
            if (m_rewardItem == false)
            {
                // Regular slots past the chain's slot count get no loot, and each slot shows only
                // the first rolled loot entry.
                if (m_index < m_data.Chain.slots.Length)
                { 
                    _loot = m_data.Chain.slots[m_index].rolledLoot[0];
                }
            }
            else if(m_data.Chain.bonus.rolledLoot.Length >0)
            {
                _loot = m_data.Chain.bonus.rolledLoot[0];
            }

            if (_loot != null)
            {
                m_carriedLoot = _loot;
                if (m_rewardItem == false)
                {
                    // Starting animation after player launchs mystery box
                    if (m_animationPlayed == false && m_animationRunning == false)
                    {
                        // Fresh loot: the texture is set before the drop so the item flies in with
                        // the right image, and the slot stays empty until OnLootAnimationFinished
                        // fills it.
                        StartCoroutine(StartItemLootEffect());
                        // set dropped item or resource
                        ChooseElementAndUpdateTexture(_loot);
                    }//Player is loading the items from former game
                    else if (m_animationRunning == false)
                    {
                        // set dropped item or resource
                        ChooseElementAndUpdateTexture(_loot);
                        // Already played and idle: the loot is shown directly, and a reward slot
                        // next in line is filled to match. While a drop is running, neither branch
                        // applies and only m_carriedLoot changes.
                        ContainsItem = true;
                        if(m_nextContainer.IsRewardItem == true)
                        {
                            m_nextContainer.ContainsItem = ContainsItem;
                        }
                    }
                }
                else
                {
                    // set dropped item or resource
                    ChooseElementAndUpdateTexture(_loot);
                    m_carriedLoot = _loot;
                    // The reward loot is shown only once its effect has played; until then the
                    // placeholder stays visible.
                    ContainsItem = AnimationPlayed;
                }
            }
        }

        private void ChooseElementAndUpdateTexture(MysteryBoxChain.RolledLoot _loot)
        {
            // Items hide the amount label; resources show it only for a positive amount.
            if (_loot.element != null)
            {
                UIItemUtil.UpdateItem(_loot.element, false, m_texture);
                m_itemAmountLabel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_itemAmountLabel.transform.parent.gameObject.SetActive(_loot.resources.amount > 0);
                m_itemAmountLabel.text = LocalizationManager.Instance.Get(StringId.ID_5402_Resource_Amount, new StringMapper
                {
                    { "Amount", _loot.resources.amount }
                });
                UIItemUtil.UpdateResourceItem(_loot.resources.type, false, m_texture);
            }
        }

        /// <summary>
        /// Called by the previous slot when its drop ends; it does nothing on regular slots.
        /// </summary>
        public void RewardItemLootEffect()
        {
            if (IsRewardItem)
            {
                StartCoroutine(DelayedRewardItemLootEffect());
            }
        }

        /// <summary>
        /// Plays the sound and impact first, then the quality effect half a second later, and shows
        /// the reward about a second after the call.
        /// </summary>
        private IEnumerator DelayedRewardItemLootEffect()
        {
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_unlockfinalreward);
            m_rewardImpact.Play();
            
            yield return new WaitForSeconds(0.5f);
            m_mysteryBoxEffects.PlayEffect(m_data.RewardQuality);
            yield return new WaitForSeconds(0.5f);

            m_animationRunning = true;
            ContainsItem = true;
            m_animationPlayed = true;
            m_animationRunning = false;
        }

        private IEnumerator StartItemLootEffect()
        {
            // Set before the first yield so FillContainer and ClaimedChainDelayed see the drop as
            // running.
            m_animationRunning = true;

            // Waits one frame, then polls each frame until the box has finished appearing.
            yield return new WaitForEndOfFrame();
            while (true)
            {
                if (m_mysteryBoxBehaviour.IsAppearing == true)
                {
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    break;
                }
            }

            // The box opens as special for special chains; it is tinted by the item's quality, or
            // by the chain quality when the loot is a resource.
            m_mysteryBoxBehaviour.OpenBox(m_data.Chain.mysteryBoxType == EMysteryBoxType.kSpecial, CarriedElement != null ? CarriedElement.quality : m_data.Chain.quality);

            // After one frame, polls each frame until the box has finished opening before the loot
            // flies to the slot.
            yield return new WaitForEndOfFrame();

            while (true)
            {
                if (m_mysteryBoxBehaviour.IsOpening == true)
                {
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    break;
                }
            }

            UIRecivedItemManager _reciveItenMgr = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
            // Resources fly with Common quality; items use their own quality.
            EQuality tempQuality = EQuality.Common;
            if (m_carriedLoot != null)
            {
                tempQuality = m_carriedLoot.element != null ? m_carriedLoot.element.quality : EQuality.Common;
            }
            _reciveItenMgr.StartReciveMysteryBoxToSlotAnimation(m_texture, m_startTarget, gameObject, tempQuality, new EventDelegate.Callback(OnLootAnimationFinished));
        }

        private void OnLootAnimationFinished()
        {
            // Completes the drop: fills the slot and clears the running flag so a waiting claim
            // can go ahead, then closes the box and plays the impact effect.
            ContainsItem = true;
            m_animationPlayed = true;
            m_animationRunning = false;
            m_mysteryBoxBehaviour.CloseBox();

            m_impactEffect.SetActive(true);
            m_impactEffect.GetComponent<TextureOffsetAnimation>().ActivateEffect();

            if(m_nextContainer != null && m_nextContainer.IsRewardItem == true)
            {
                m_nextContainer.RewardItemLootEffect();
            }

            // Storing this index marks it and every lower index as played for the next Setup.
            Singleton<LocalStorage>.Instance.MysteryBoxSlotCount = m_index;
            
            OnAnimationFinished.Trigger(m_index);

            // A resource drop also tweens its amount into the wallet bar.
            if(CarriedResource != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.SetupTweenCurrencyCallback(CarriedResource.type, CarriedResource.amount, null);
            }
        }

        #endregion Item Functionality
        
        #region OnDestroy
        /// <summary>
        /// Removes the subscriptions added in Setup so the data stops calling a destroyed slot.
        /// </summary>
        private void RemoveListeners()
        {
            m_data.OnGeneralUpdate -= GeneralUpdate;
            m_data.OnReset -= Reset;
            m_data.OnClaimedChain -= ClaimedChain;
            m_data.OnLootedAgain -= LootAgain;
        }

        private void OnDestroy()
        {
            RemoveListeners();
        }
        #endregion OnDestroy
    }
}
