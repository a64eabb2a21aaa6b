/*
 * Base for shop list entries: it binds a ShopBaseNode, turns NGUI press and drag messages into
 * click events, and caches the enter-screen tweens. Awake caches the tweens before calling the
 * OnAwake hook, and OnDestroy clears shared state before calling OnDestroyItem. Subclasses react
 * through the OnItemPress, OnItemDragStart and OnItemClicked hooks.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public abstract class UIShopBaseItem : MonoBehaviour
    {
        #region Enum
        public enum EShopNodeType
        {
            Category,
            Item,
            Advertisement,
            AdColony,
            HappyHourBanner
        }

        public enum EShopItemViewType
        {
            ItemMain,
            ItemInfo,
            Category
        }
        #endregion
       
        #region Attributes
        public abstract EShopNodeType ShopDataNodeType { get; }

        [HideInInspector] 
        public List<EventDelegate> OnSelected = new List<EventDelegate>();

        /// <summary>
        /// Points at the item whose OnItemClicked is running, so code called from there can find
        /// it; null outside that call.
        /// </summary>
        public static UIShopBaseItem Current = null;
        #endregion
        #region Attributes
        [SerializeField] 
        private Transform m_mainContainerTransform;
        [SerializeField]
        private UISprite m_newIndicatorSprite;
        [SerializeField]
        private BoxCollider m_boxCollider;
        [SerializeField]
        protected GameObject m_onEnterTweensGameObject;
        #endregion
        #region Properties
        /// <summary>
        /// True from a press until its release or until a drag starts; a release counts as a click
        /// only while this is true.
        /// </summary>
        public bool IsSelected { get; protected set; }
        public ShopBaseNode CurrentShopBaseNode { get; protected set; }
        public BBTargetedTween[] EnterScreenTweens { get; private set; }
        public Transform MainContainer { get { return m_mainContainerTransform; } }
        /// <summary>
        /// If the ShopBaseNode is valid, return true
        /// </summary>
        public bool IsValid
        {
            get
            {
                return CurrentShopBaseNode != null;
            }
        }

        #endregion
        public void ResetScale() { m_mainContainerTransform.localScale = Vector3.one; }

        /// <summary>
        /// A null node disables the collider and hides the main container; the new indicator, when
        /// assigned, is hidden in every case.
        /// </summary>
        public virtual void UpdateData(ShopBaseNode _baseNode)
        {
            CurrentShopBaseNode = _baseNode;
            ActivateColliders(IsValid);
            m_mainContainerTransform.gameObject.SetActive(IsValid);
            if (m_newIndicatorSprite != null)
            {
                m_newIndicatorSprite.gameObject.SetActive(false);
            }
        }

        public void DisableItem()
        {
            UpdateData(null);
        }

        public virtual void ResetItemContainer()
        {
        }

        #region Public Methodes
        /// <summary>
        /// Also calls OnItemPress(false), so a subclass drops any pressed visual whenever taps are
        /// toggled.
        /// </summary>
        public void ActivateColliders(bool _status)
        {
            m_boxCollider.enabled = _status;
            OnItemPress(false);
        }
        #endregion

        #region Event Handler

        protected virtual void OnAwake()
        {
        }

        private void Awake()
        {
            EnterScreenTweens = m_onEnterTweensGameObject.GetComponents<BBTargetedTween>();
            OnAwake();
        }
        protected virtual void OnDestroyItem()
        {
        }
        private void OnDestroy()
        {
            Current = null;
            EnterScreenTweens = null;
            CurrentShopBaseNode = null;
            OnSelected.Clear();
            OnDestroyItem();
        }
        protected virtual void OnItemClicked()
        {
        }

        protected virtual void OnItemPress(bool _pressed)
        {
        }

        protected virtual void OnItemDragStart()
        {
        }

        #region UI Callbacks
        /// <summary>
        /// Order matters: the press hook runs, then a release after an undragged press fires the
        /// click, and only then is IsSelected updated. Example: a press sets IsSelected true; the
        /// release calls OnItemClicked with Current set and then sets it false.
        /// </summary>
        private void OnPress(bool _pressed)
        {
            OnItemPress(_pressed);
            if (!_pressed && IsSelected)
            {
                Current = this;
                OnItemClicked();
                Current = null;
            }
            IsSelected = _pressed;
        }

        /// <summary>
        /// Replays a full press and release, so it produces a click the same way a real tap does.
        /// </summary>
        private void OnSimulateTap()
        {
            OnPress(true);
            OnPress(false);
        }

        /// <summary>
        /// Clearing IsSelected here means the later release does not count as a click.
        /// </summary>
        private void OnDragStart()
        {
            OnItemDragStart();
            IsSelected = false;
        }
        #endregion
        #endregion
    }
}
