/*
 * Drives one item slot of the inventory UI, which can show a protocol inventory element, a
 * resource, an empty category slot, an empty module slot, a reserved slot or a locked/buy slot.
 * Every full display path first calls ResetValues, so nothing from the previous content stays
 * visible. A slot can also hold an InventoryItemBase that draws itself into the view:
 * UpdateView(item, index) makes it current at once, while Prepare only stores a pending item and
 * index that OnSwapItems later makes current. Button clicks, the swipe observer and the
 * swap-equipment observer are subscribed in OnEnable and dropped in OnDisable, which also clears
 * the current and pending items. Selection, blocking and non-equipable overlays are alpha tweens
 * that either animate or jump straight to an end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Assets.Scripts.UI.State;
using Database;
using Assets.Scripts.UI.Animations.ValueObservers;
using Assets.UI.Debriefing;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Database;
using SolraDor.Utils;
using Development = Assets.Scripts.UI.Utils.Development;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using Animation = UnityEngine.Animation;
    /// <summary>
    /// Every serialized reference below is dereferenced without a null check, so each one must be
    /// assigned on the prefab before any method here runs.
    /// </summary>
    public class UIInventoryItemView : MonoBehaviour
    {
        /// <summary>
        /// Chooses the look that UpdateView(ELockType) gives a slot. None (-1) marks a slot that
        /// shows no lock, and ResetValues always returns the slot to it.
        /// </summary>
        public enum ELockType
        {
            None = -1,
            BuyInventory,
            BuyBluePrint,
            Locked
        }

        #region Fields / Properties

        #region Definitions
        /// <summary>
        /// Sprite name drawn by ReservedSlotIcon at half alpha.
        /// </summary>
        private const string c_reservedSlotIcon = "aUI_icon_lock_S";
        /// <summary>
        /// Sprite name shared by EmptyModule and SetModuleIcon.
        /// </summary>
        private const string c_emptyModuleIcon = "aUI_icon_boost";
        #endregion 
        
        #region Assigned in editor/can be nulled
        [Development.CheckAssigned]
        [SerializeField]
        private UIWidget m_textureContainer;

        [Development.CheckAssigned]
        [SerializeField]
        private UIPortraitTexture m_mainTexture;

        [Development.CheckAssigned]
		[SerializeField]
		private UISprite m_backgroundIconSprite;

        [Development.CheckAssigned]
		[SerializeField]
		private UISprite m_backgroundIconFrame;

        [Development.CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_backgroundIconTween;

        [Development.CheckAssigned]
        [SerializeField]
        private UISprite m_newIconSprite;

        [Development.CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_highlightTween;

        [Development.CheckAssigned]
        [SerializeField]
        private UIButtonProxy m_button;

        [Development.CheckAssigned]
        [SerializeField]
        private UISprite m_countDownSprite;

        [Development.CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_blockerTween;

        [Development.CheckAssigned]
        [SerializeField]
        private BoxCollider m_collider;

        [Development.CheckAssigned]
        [SerializeField]
        private UIWidget m_contentRoot;

        [Development.CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_nonEquipTween;

        [Development.CheckAssigned]
        [SerializeField]
        private Animation m_animation;

        [Development.CheckAssigned]
        [SerializeField]
        private UIBoolObserver m_swipeTrigger;

        [Development.CheckAssigned]
        [SerializeField]
        private TextureOffsetAnimation m_swipeEffect;

        [Development.CheckAssigned]
        [SerializeField]
        private UIBoolObserver m_swapEquipmentObserver;

        [Development.CheckAssigned]
        [SerializeField]
        private Animation m_lockedItemAnim;

        [Development.CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_lockedItemTween;

        [Development.CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_amountLabel;

        [Development.CheckAssigned]
        [SerializeField]
        private UIWidget m_itemAmountContainer;

        [Development.CheckAssigned]
        [SerializeField]
        private CompareItemHandler m_compareItemHandler;
        #endregion

        #region Private fields
        /// <summary>
        /// Holds the value of the last SetSelected call. ResetValues clears it without moving the
        /// highlight tween, so the flag and the visible highlight can differ until SetSelected runs
        /// again.
        /// </summary>
        private bool m_selected;
        /// <summary>
        /// Item drawn by UpdateView(). When it is null, the content root is deactivated and its
        /// alpha is set to 0.
        /// </summary>
        private InventoryItemBase m_currentItem;
        /// <summary>
        /// Pending item stored by Prepare; it only becomes current when OnSwapItems runs.
        /// </summary>
        private InventoryItemBase m_nextItem;
        private bool m_initialized;
        /// <summary>
        /// Starts as true, but only the setter draws the reserved-slot icon, so the initial value
        /// has no visible effect.
        /// </summary>
        private bool m_isLocked = true;
        /// <summary>
        /// Stays at -1 until UpdateView(item, index) or OnSwapItems assigns a position, and
        /// OnDisable sets it back to -1.
        /// </summary>
        private int m_index = -1;
        private int m_nextIndex = -1;

        /// <summary>
        /// Last lock look applied. UpdateView(ELockType) compares against it so that the blueprint
        /// texture is rebuilt only when the look changes.
        /// </summary>
        private ELockType m_lockedType = ELockType.None;
        #endregion

        #region Events
        /// <summary>
        /// Raised by the buy button's click. ResetValues deactivates that button, and in this class
        /// only UpdateView(ELockType) turns it back on, for buy slots.
        /// </summary>
        public event Action<UIInventoryItemView> OnViewClicked;
        /// <summary>
        /// Raised each time the swap-equipment observer becomes active.
        /// </summary>
        public event Action OnSwapEquipment;
        #endregion

        #region Public Properties
        public int Index
        {
            get { return m_index; }
        }

        /// <summary>
        /// Setting either true or false redraws the reserved-slot icon. Clearing the lock therefore
        /// does not hide that icon; another display call has to replace it.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return m_isLocked;
            }
            set
            {
                m_isLocked = value;
                ReservedSlotIcon();
            }
        }

        /// <summary>
        /// True while the buy button is active. UpdateView(ELockType) activates it for both
        /// BuyInventory and BuyBluePrint, so this is also true on blueprint slots.
        /// </summary>
        public bool IsBuyInventory
        {
            get
            {
                return m_button.gameObject.activeSelf;
            }
        }

        public BBTweenAlpha LockedItemTween
        {
            get
            {
                return m_lockedItemTween;
            }
        }

        public BBTweenAlpha BackgroundIconTween
        {
            get
            {
                return m_backgroundIconTween;
            }
        }

        /// <summary>
        /// Switches the collider itself, so a slot that is not clickable gets no input at all.
        /// </summary>
        public bool Clickable
        {
            get
            {
                return m_collider.enabled;
            }
            set
            {
                m_collider.enabled = value;
            }
        }

        public bool Selected
        {
            get { return m_selected; }
            set { SetSelected(value); }
        }

        public Animation Animation
        {
            get { return m_animation; }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs only once; any later call returns immediately. It resets the slot and puts the
        /// highlight tween at its start, so the slot begins unselected.
        /// </summary>
        public void Init()
        {
            if (m_initialized) { return; }
            m_initialized = true;

            ResetValues();

            m_highlightTween.SetTweenToBeginning();
        }

        public void UpdateView(InventoryItemBase _item, int _index)
        {
            m_currentItem = _item;
            m_index = _index;
            UpdateView();
        }

        /// <summary>
        /// Lets the item draw itself through Render(this), then activates the content root and sets
        /// its alpha to match. With a null item nothing is rendered and the root is both inactive
        /// and transparent.
        /// </summary>
        public void UpdateView()
        {
            if (m_currentItem != null)
            {
                m_currentItem.Render(this);
            }
            m_contentRoot.gameObject.SetActive(m_currentItem != null);
            ToggleContent(m_currentItem != null);
        }

        /// <summary>
        /// Only stores the item and index. Nothing is drawn and Index keeps its old value until
        /// OnSwapItems promotes them.
        /// </summary>
        public void Prepare(InventoryItemBase _item, int _index)
        {
            m_nextItem = _item;
            m_nextIndex = _index;
        }

        /// <summary>
        /// Changes only the alpha, so the content root stays active and keeps its layout while
        /// hidden.
        /// </summary>
        public void ToggleContent(bool _show)
        {
            m_contentRoot.alpha = _show ? 1.0f : 0.0f;
        }

        /// <summary>
        /// Blocked means the blocker tween at its end, unblocked means at its beginning. With
        /// _instant the tween jumps to that end; otherwise it plays forward or in reverse.
        /// </summary>
        public void SetBlocked(bool _blocked, bool _instant = false)
        {
            if (_blocked)
            {
                if (_instant)
                {
                    m_blockerTween.SetTweenToEnd();
                }
                else
                {
                    m_blockerTween.StartTweenPlayForward();
                }
            }
            else
            {
                if (_instant)
                {
                    m_blockerTween.SetTweenToBeginning();
                }
                else
                {
                    m_blockerTween.StartTweenPlayReverse();
                }
            }
        }

        public void ShowNewsIcon(bool _show)
        {
            m_newIconSprite.gameObject.SetActive(_show);
        }

        /// <summary>
        /// Follows the same pattern as SetBlocked, but on the non-equipable tween: shown means the
        /// end, hidden means the beginning.
        /// </summary>
        public void ShowNonEquipableIcon(bool _show, bool _instant = false)
        {
            if (_show)
            {
                if (_instant)
                {
                    m_nonEquipTween.SetTweenToEnd();
                }
                else
                {
                    m_nonEquipTween.StartTweenPlayForward();
                }
            }
            else
            {
                if (_instant)
                {
                    m_nonEquipTween.SetTweenToBeginning();
                }
                else
                {
                    m_nonEquipTween.StartTweenPlayReverse();
                }
            }
        }

        /// <summary>
        /// A null element leaves the slot in its reset, empty state. Mystery boxes take their own
        /// drawing path, and plain items take the regular one.
        /// </summary>
        public void UpdateView(AcierProtocol.InventoryElement _item)
        {
            ResetValues();

            if (_item != null)
            {
                if (_item.mysteryBoxData == null)
                {
                    UIItemUtil.UpdateItem(_item, false, m_mainTexture);
                }
                else
                {
                    UIItemUtil.UpdateMysteryBoxElement(_item, false, m_mainTexture);
                }

                m_backgroundIconFrame.gameObject.SetActive(false);

                m_textureContainer.gameObject.SetActive(true);

                // Marks the element as better, worse or neutral compared with the current
                // assassin's equipment in the same category.
                CompareItemToEquipedItem(_item);

                // The label is always set, but the badge appears only for stacks above one. For
                // example, a stackSize of 3 shows "3", while a stackSize of 1 keeps the container
                // hidden.
                m_amountLabel.text = LocalizationManager.Instance.GetInteger(_item.stackSize);

                m_itemAmountContainer.gameObject.SetActive(_item.stackSize > 1);
            }
        }

        

        /// <summary>
        /// Tints the resource with the color of the given quality.
        /// </summary>
        public void UpdateView(AcierProtocol.Resource _resource, AcierProtocol.Quality.EQuality _quality)
        {
            ResetValues();

            UpdateResource(_resource, UIItemUtil.GetItemQualityColor(_quality));
        }

        /// <summary>
        /// Tints the resource with the default shop color.
        /// </summary>
        public void UpdateView(AcierProtocol.Resource _resource)
        {
            ResetValues();

            UpdateResource(_resource, UIItemUtil.s_defaultShopItemColor);
        }

		public void UpdateView(ELockType _lock)
        {
            // This must be read before ResetValues, which sets m_lockedType to None; reading it
            // afterwards would compare against None instead of the previous look.
            bool changedType = m_lockedType != _lock;

            ResetValues();

            m_lockedType = _lock;

            // BuyBluePrint shows the main texture and the button. BuyInventory shows the button
            // and the frame. Locked shows only the texture container, with the texture, button,
            // frame and icon all hidden.
            m_mainTexture.gameObject.SetActive(m_lockedType == ELockType.BuyBluePrint);
            m_textureContainer.gameObject.SetActive(true);
            m_button.gameObject.SetActive((_lock == ELockType.BuyInventory) || (m_lockedType == ELockType.BuyBluePrint));
            m_backgroundIconFrame.gameObject.SetActive((_lock == ELockType.BuyInventory));
            m_backgroundIconSprite.gameObject.SetActive(false);

            // The empty-blueprint texture with its glow color is drawn only when the slot switches
            // into BuyBluePrint. Repeating the call keeps the texture drawn earlier, because
            // ResetValues does not clear it.
            if (m_lockedType == ELockType.BuyBluePrint && changedType)
            {
                ColorDef blueprintGlowColor = UIItemUtil.GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor);

                UIItemUtil.UpdateItemByColorDef(Singleton<GlobalGameIDs>.Instance.m_blueprintEmpty, blueprintGlowColor.Color0,
                    false, blueprintGlowColor, m_mainTexture);
            }
		}

        /// <summary>
        /// Clamps the factor to 0..1 before use. For example, 1.4 fills the countdown sprite
        /// completely, while 0 or -0.2 turns the sprite off.
        /// </summary>
        public void UpdateFactor(float _factor)
        {
            _factor = Mathf.Clamp01(_factor);

            m_countDownSprite.enabled = _factor > 0.0f;
            m_countDownSprite.fillAmount = _factor;
        }

        /// <summary>
        /// None shows a blank slot. Any other category shows its icon and frame at full alpha with
        /// zero anchor offsets. A category that has no description stays in the reset state, with
        /// the frame hidden.
        /// </summary>
        public void EmptyItem(AcierProtocol.Item.EItemCategory _category)
        {
            ResetValues();

            if (_category == Item.EItemCategory.None)
            {
                m_backgroundIconFrame.gameObject.SetActive(false);
            }
            else
            {
                ItemCategoryDescription desc;
                if (Singleton<UIDataMapper>.Instance.ItemCategoryDescriptions.TryGetValue((int)_category, out desc))
                {
                    m_backgroundIconSprite.spriteName = desc.IconName;
                    m_backgroundIconFrame.gameObject.SetActive(true);
                    m_backgroundIconSprite.gameObject.SetActive(true);
                    AdjustbackroundSprite(1.0f, Vector4.zero);
                }
            }
        }

        /// <summary>
        /// Changes only the icon and its alpha. It does not reset the slot or activate the frame or
        /// icon, so the change is visible only where they are already active. Categories without a
        /// description are ignored.
        /// </summary>
        public void SetEmptyItemIcon(AcierProtocol.Item.EItemCategory _category, float _alpha = 1.0f)
        {
            ItemCategoryDescription desc;
            if (Singleton<UIDataMapper>.Instance.ItemCategoryDescriptions.TryGetValue((int)_category, out desc))
            {
                m_backgroundIconSprite.spriteName = desc.IconName;
                AdjustbackroundSprite(_alpha, Vector4.zero);
            }
        }

        public void EmptyModule()
        {
            ResetValues();
            m_backgroundIconSprite.spriteName = c_emptyModuleIcon;
            AdjustbackroundSprite(1.0f, Vector4.zero);
            // The frame and icon appear only after local storage records that the module-slot
            // entitlement was shown; until then the slot stays blank.
            m_backgroundIconFrame.gameObject.SetActive(Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID));
            m_backgroundIconSprite.gameObject.SetActive(Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID));
        }

        /// <summary>
        /// Like SetEmptyItemIcon, this sets the icon without activating anything.
        /// </summary>
        public void SetModuleIcon()
        {
            m_backgroundIconSprite.spriteName = c_emptyModuleIcon;
            AdjustbackroundSprite(1.0f, Vector4.zero);
        }

        /// <summary>
        /// Shows the empty frame without any category icon.
        /// </summary>
        public void EmptyIcon()
        {
            ResetValues();


            m_backgroundIconFrame.gameObject.SetActive(true);
            m_backgroundIconSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws the lock icon at alpha 0.5 together with its frame. It does not call ResetValues,
        /// so the icon lies over whatever else the slot is showing.
        /// </summary>
        public void ReservedSlotIcon()
        {
            m_backgroundIconSprite.spriteName = c_reservedSlotIcon;
            AdjustbackroundSprite(0.5f, Vector4.zero);
            m_backgroundIconFrame.gameObject.SetActive(true);
            m_backgroundIconSprite.gameObject.SetActive(true);
        }

        /// <summary>
        /// Keeps the icon's RGB and replaces only its alpha. The anchor offsets are read in the
        /// order x = left, y = right, z = bottom, w = top, each truncated to int. Every caller here
        /// passes Vector4.zero, which leaves all four offsets at 0.
        /// </summary>
        private void AdjustbackroundSprite(float _alphaAdjust, Vector4 _anchor)
        {
            m_backgroundIconSprite.color = new Color(m_backgroundIconSprite.color.r, m_backgroundIconSprite.color.g, m_backgroundIconSprite.color.b, _alphaAdjust);
            m_backgroundIconSprite.leftAnchor.absolute = (int)_anchor.x;
            m_backgroundIconSprite.rightAnchor.absolute = (int)_anchor.y;
            m_backgroundIconSprite.bottomAnchor.absolute = (int)_anchor.z;
            m_backgroundIconSprite.topAnchor.absolute = (int)_anchor.w;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The badge appears only for amounts above one; for example, 250 shows "250", while 1
        /// keeps the container hidden.
        /// </summary>
        private void UpdateResource(AcierProtocol.Resource _resource, Color _color)
        {
            UIItemUtil.UpdateResourceItem(_resource.type, _color, false, m_mainTexture);

            m_itemAmountContainer.gameObject.SetActive(_resource.amount > 1);
            m_amountLabel.text = LocalizationManager.Instance.GetInteger(_resource.amount);

            m_textureContainer.gameObject.SetActive(true);
        }

        /// <summary>
        /// Promotes the item and index stored by Prepare, then redraws the slot.
        /// </summary>
        private void OnSwapItems()
        {
            m_currentItem = m_nextItem;
            m_index = m_nextIndex;
            UpdateView();
        }

        private void OnSwapEquipmentEvent()
        {
            if (OnSwapEquipment != null)
            {
                OnSwapEquipment();
            }
        }

        /// <summary>
        /// Subscribes here and unsubscribes in OnDisable, so each enable cycle adds every handler
        /// exactly once.
        /// </summary>
        private void OnEnable()
        {
            EventDelegate.Add(m_button.onClick, OnClick);
            m_swipeTrigger.OnActive += OnSwipeTrigger;
            m_swapEquipmentObserver.OnActive += OnSwapEquipmentEvent;
        }

        /// <summary>
        /// Also clears the indices and both items, so a re-enabled slot shows nothing until
        /// UpdateView is called again.
        /// </summary>
        private void OnDisable()
        {
            EventDelegate.Remove(m_button.onClick, OnClick);
            m_swipeTrigger.OnActive -= OnSwipeTrigger;
            m_swapEquipmentObserver.OnActive -= OnSwapEquipmentEvent;
            m_index = -1;
            m_nextIndex = -1;
            m_currentItem = null;
            m_nextItem = null;
        }

        private void OnClick()
        {
            if (OnViewClicked != null)
            {
                OnViewClicked(this);
            }
        }

        private void OnSwipeTrigger()
        {
            // Activates the effect's object before starting it, so the effect also runs when its
            // object was inactive.
            m_swipeEffect.gameObject.SetActive(true);
            m_swipeEffect.ActivateEffect();
        }

        /// <summary>
        /// Baseline that every full display path starts from. The main texture is active but its
        /// container is hidden; the button, badge, frame, icon and countdown are hidden; the
        /// compare marker is neutral; the blocker and non-equip tweens are at their beginning; the
        /// locked-item animation is sampled at time 1; and its tween object is hidden.
        /// </summary>
        private void ResetValues()
        {
            m_lockedType = ELockType.None;
            m_mainTexture.gameObject.SetActive(true);
            m_button.gameObject.SetActive(false);
            m_textureContainer.gameObject.SetActive(false);

            m_selected = false;
            m_newIconSprite.gameObject.SetActive(false);
            m_itemAmountContainer.gameObject.SetActive(false);
            m_backgroundIconFrame.gameObject.SetActive(false);
            m_backgroundIconSprite.gameObject.SetActive(false);

            m_compareItemHandler.State = CompareItemHandler.EState.Neutral;

            m_countDownSprite.enabled = false;

            m_blockerTween.SetTweenToBeginning();
            m_nonEquipTween.SetTweenToBeginning();

            m_lockedItemAnim.SampleAnimation(1.0f, string.Empty);
            m_lockedItemTween.gameObject.SetActive(false);
        }

        /// <summary>
        /// With _instant the highlight is sampled directly at 1 (selected) or 0 (unselected);
        /// otherwise it plays forward or in reverse. The flag is updated first in both cases.
        /// </summary>
        public void SetSelected(bool _selected, bool _instant = false)
        {
            m_selected = _selected;
            if (_selected)
            {
                if (_instant)
                {
                    m_highlightTween.Sample(1.0f, true);
                }
                else
                {
                    m_highlightTween.PlayForward();
                }
            }
            else
            {
                if (_instant)
                {
                    m_highlightTween.Sample(0.0f, true);
                }
                else
                {
                    m_highlightTween.PlayReverse();
                }
            }
        }

        /// <summary>
        /// Non-items are always neutral. If the assassin has nothing equipped in that category, the
        /// item counts as better. Otherwise the sign of CompareTo decides: positive is better, zero
        /// is neutral and negative is worse. A category mismatch is neutral whatever the comparison
        /// returned.
        /// </summary>
        private void CompareItemToEquipedItem(AcierProtocol.InventoryElement _item)
        {
            Assassin assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
            if (_item.IsItem())
            {
                InventoryElement ownedElement = assassin.GetElementForCategory(_item.itemData.category);
                if (ownedElement == null)
                {
                    m_compareItemHandler.State = CompareItemHandler.EState.Better;
                    return;
                }

                var result = _item.CompareTo(ownedElement);

                // Not comparable (should not happen)
                if (_item.category != ownedElement.category)
                {
                    m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
                    return;
                }

                // same item
                if (result == 0)
                {
                    m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
                    return;
                }

                // _item is better than owned element
                if (result > 0)
                {
                    m_compareItemHandler.State = CompareItemHandler.EState.Better;
                    return;
                }

                m_compareItemHandler.State = CompareItemHandler.EState.Worse;
            }
            else
            {
                m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
            }
        }

        /// <summary>
        /// With true, the locked-item animation is rewound to time 0 and its first clip is played.
        /// With false, the animation is skipped and the frame tween's finished callbacks run
        /// immediately, so anything waiting on them continues as if the tween had ended.
        /// </summary>
        public void PlaySlotUnlockAnimation(bool _playUnlockAnim)
        {
            if(_playUnlockAnim)
            {
                m_lockedItemAnim.SampleAnimation(0.0f, string.Empty);
                m_lockedItemAnim.PlayFirstClip();
            }
            else
            {
                BBTweenAlpha tweenAlpha = m_backgroundIconFrame.gameObject.GetComponent<BBTweenAlpha>();
                if(tweenAlpha != null && tweenAlpha.onFinished != null)
                {
                    EventDelegate.Execute(tweenAlpha.onFinished);
                }
            }
        }
        #endregion
    }
}
