/*
 * Base behaviour for one entry in the mission list. Selecting it plays scale and header-color
 * tweens, shows a highlight and raises the depth of all its widgets so it draws above its
 * neighbours; deselecting reverses all of this. It can also draw an animated line to an earth pin
 * once the selection tween has finished. Subclasses supply validity, selectability, setup in
 * OnAwake and cleanup in OnDestroyItem, and a click reports the item through
 * OnItemClickedCallback.
 */
namespace Assets.Scripts.UI.Screens.MissionScreen
{
    using AcierProtocol;
    using Assets.Scripts.Database;
    using Assets.Scripts.Engine;
    using Assets.Scripts.UI.Helpers;
    using Assets.Scripts.UI.NGUIExtensions.Tweens;
    using Assets.Scripts.UI.Screens.Generic;
    using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using System;
    using UnityEngine;

    public abstract class UIMissionItemBase : MonoBehaviour
    {
        /// <summary>
        /// Added to every child widget's depth while the item is selected: for example, depth 5
        /// becomes 105 and returns to 5 on deselection.
        /// </summary>
        private const int c_selectedItemDepthOffset = 100;
        public string ItemId { get; protected set; }
        public int Index { get; protected set; }
        public RegionDefinition RegionData { get; protected set; }
        public Action<UIMissionItemBase> OnItemClickedCallback;

        [SerializeField]
        [CheckAssigned]
        protected UIWidget m_mainContainer;

        [SerializeField]
        [CheckAssigned]
        protected UIExtendedLabel m_title;

        [SerializeField]
        [CheckAssigned]
        protected UIAchievementTexture m_texture;

        [SerializeField]
        [CheckAssigned]
        protected BBTweenScale m_selectionTween;

        [SerializeField]
        [CheckAssigned]
        protected BBTweenColor m_headerColorTween;

        [SerializeField]
        [CheckAssigned]
        protected AnimatedLineRenderer m_lineAnimation;

        [SerializeField]
        [CheckAssigned]
        protected BoxCollider m_boxCollider;

        [SerializeField]
        [CheckAssigned]
        protected UISwapTweenValuesHelper m_tweenSwaper;

        [SerializeField]
        [CheckAssigned]
        private GameObject m_highLightContainer;

        /// <summary>
        /// True while the depth offset is applied, so repeated activation adds it only once.
        /// </summary>
        private bool m_hasDepthChanges;
        private UIWidget[] m_uiWidgets;
        private bool m_isSelected;
        protected bool m_isUnlocked;

        /// <summary>
        /// Setting it shows the texture in full color when unlocked and fully desaturated when
        /// locked.
        /// </summary>
        public virtual bool IsUnlocked
        {
            get { return m_isUnlocked; }
            protected set
            {
                m_isUnlocked = value;
                m_texture.Desaturation = m_isUnlocked ? 0 : 1;
            }
        }

        /// <summary>
        /// Animates the change; ChangeSelectedStatusInstantly sets the same state without
        /// animation.
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                m_isSelected = value;
                if (m_isSelected)
                {
                    SetActivated(false);
                }
                else
                {
                    SetDeActivated(false);
                }
            }
        }

        protected bool IsElite { get; set; }

        public virtual bool IsMissionValid()
        {
            return true;
        }

        public virtual void Clear()
        {
            m_title.text = string.Empty;
            m_texture.mainTexture = null;
        }

        public void ChangeSelectedStatusInstantly(bool _isSelected)
        {
            m_isSelected = _isSelected;
            if (m_isSelected)
            {
                SetActivated(true);
            }
            else
            {
                SetDeActivated(true);
            }
        }

        private void Awake()
        {
            // Includes inactive children, so widgets that are shown later also move with the depth
            // offset.
            m_uiWidgets = GetComponentsInChildren<UIWidget>(true);
            OnAwake();
        }

        protected abstract void OnDestroyItem();

        /// <summary>
        /// Stretches the main container horizontally between the target's left (0) and right (1)
        /// edges with no offset, and applies the change immediately.
        /// </summary>
        public void UpdateItemAnchor(UIRect _anchorTarget)
        {
            m_mainContainer.leftAnchor.Set(_anchorTarget.transform, 0, 0);
            m_mainContainer.rightAnchor.Set(_anchorTarget.transform, 1, 0);
            m_mainContainer.ForceUpdate(true);
        }

          /// <summary>
          /// Selects the pin and draws the line to it; a null pin does nothing. While the selection
          /// tween is still enabled, the line waits for it through a one-shot finish callback,
          /// which draws only if the item is still selected by then.
          /// </summary>
          public void SetEarthPin(UIPanel _parentPanel, EarthPinBase _getPin)
        {
            if (_getPin == null)
            {
                return;
            }

            _getPin.IsSelected = true;
            m_lineAnimation.StopLineAnimation();

            if (!m_selectionTween.enabled)
            {
                m_lineAnimation.StartLineAnimation(_parentPanel, _getPin);
            }
            else
            {
                EventDelegate.Add(m_selectionTween.onFinished, delegate
                    {
                        if (IsSelected)
                        {
                            m_lineAnimation.StartLineAnimation(_parentPanel, _getPin);
                        }
                    }, true);
            }
        }

        public void HideLine()
        {
            m_lineAnimation.StopLineAnimation();
        }

        public virtual bool CanSelectItem()
        {
            return true;
        }

        protected virtual void OnAwake() { }

        /// <summary>
        /// Invalid missions ignore the click and raise no callback. An unselected item becomes
        /// selected only when CanSelectItem allows it; otherwise the setter runs with false and
        /// replays the deactivation. The callback fires for every valid click, even on an item that
        /// is already selected.
        /// </summary>
        protected virtual void OnClick()
        {
            if (!IsMissionValid())
            {
                return;
            }

            if (!IsSelected)
            {
                IsSelected = CanSelectItem() && !IsSelected;
            }

            OnItemClickedCallback.Invoke(this);
        }

        /// <summary>
        /// Activation uses the swapper's values unswapped and deactivation uses them swapped. Both
        /// directions therefore play the tweens forward, and the instant path snaps both tweens to
        /// their end.
        /// </summary>
        protected virtual void SetActivated(bool _completeInstantly)
        {
            if (m_tweenSwaper.IsValuesSwaped)
            {
                m_tweenSwaper.SwapValues();
            }
            // Must run after m_isSelected is set, because the colors depend on it.
            UpdateTweenColors();
            m_tweenSwaper.DurationOffset = 0;

            if (_completeInstantly)
            {
                m_selectionTween.SetTweenToEnd();
                m_headerColorTween.SetTweenToEnd();
            }
            else
            {
                m_selectionTween.StartTweenPlayForward();
                m_headerColorTween.StartTweenPlayForward();
            }
            m_highLightContainer.SetActive(true);

            if (!m_hasDepthChanges)
            {
                m_hasDepthChanges = true;
                for (int i = 0; i < m_uiWidgets.Length; i++)
                {
                    m_uiWidgets[i].depth += c_selectedItemDepthOffset;
                }
            }
        }

        protected virtual void SetDeActivated(bool _completeInstantly)
        {
            if (!m_tweenSwaper.IsValuesSwaped)
            {
                m_tweenSwaper.SwapValues();
            }
            UpdateTweenColors();
            m_tweenSwaper.DurationOffset = -0.1f;

            if (_completeInstantly)
            {
                m_selectionTween.SetTweenToEnd();
                m_headerColorTween.SetTweenToEnd();
            }
            else
            {
                m_selectionTween.StartTweenPlayForward();
                m_headerColorTween.StartTweenPlayForward();
            }

            m_highLightContainer.SetActive(false);
            m_lineAnimation.StopLineAnimation();

            if (m_hasDepthChanges)
            {
                m_hasDepthChanges = false;
                for (int i = 0; i < m_uiWidgets.Length; i++)
                {
                    m_uiWidgets[i].depth -= c_selectedItemDepthOffset;
                }
            }
        }

        /// <summary>
        /// Selected items tween from the idle color to the selected header color, and deselected
        /// items tween back. Elite missions use the elite title color as their idle color.
        /// </summary>
        protected virtual void UpdateTweenColors()
        {
            if (IsSelected)
            {
                m_headerColorTween.to = UIDataMapper.UITextColors.SelectedHeaderText;
                m_headerColorTween.from = IsElite ? UIDataMapper.UITextColors.EliteMissionTitleColor : UIDataMapper.UITextColors.InactiveHeaderText;
            }
            else
            {
                m_headerColorTween.to = IsElite ? UIDataMapper.UITextColors.EliteMissionTitleColor : UIDataMapper.UITextColors.InactiveHeaderText;
                m_headerColorTween.from = UIDataMapper.UITextColors.SelectedHeaderText;
            }
        }

        /// <summary>
        /// Stops the line so it does not keep running from a hidden item.
        /// </summary>
        private void OnDisable()
        {
            m_lineAnimation.StopLineAnimation();
        }

        private void OnDestroy()
        {
            RegionData = null;
            m_uiWidgets.ClearIfNotEmpty();

            // OnDestroyItem runs last, after the base has released its own references.
            OnDestroyItem();
        }
    }
}
