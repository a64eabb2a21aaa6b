/*
 * A selectable portrait. UpdatePortrait binds a model, sets the title, text colours and portrait
 * image, applies the selection state without animation and shows the portrait. A click either
 * toggles the selection or only selects, depending on m_isAllowedToDeselectOnClick. The click
 * sound and OnPortraitClicked happen only when the selection really changed. The IsSelected setter
 * animates the view, while SetSelectedIntantly jumps the tween to its end state.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
    using System;
    using Assets.Scripts.UI.MVC.Models.Assassin;
    using Assets.Scripts.UI.MVC.UIView.Assassin;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Assassin Portrait With Selection Controller
    /// </summary>
    public class UIAssassinPortraitSelectableController : UIControllerBase
    {
        #region Events

        /// <summary>
        /// Receives this controller after a click that changed the selection state.
        /// </summary>
        public Action<UIAssassinPortraitSelectableController> OnPortraitClicked;
        #endregion

        #region Fields
        /// <summary>
        /// Passed as _customUV for every portrait image drawn by this controller.
        /// </summary>
        private static readonly Vector4 s_portraitUV = new Vector4(0f, 0.4f, 0.6f, 1f);

        [SerializeField]
        [CheckAssigned]
        private UIAssassinPortraitSelectableView m_assassinPortraitView;
        
        /// <summary>
        /// When true a click toggles the selection; when false a click can only select.
        /// </summary>
        private bool m_isAllowedToDeselectOnClick;
        private bool m_isSelected;
        #endregion


        #region Properties

        /// <summary>
        /// False when the portrait is already selected or has no model bound.
        /// </summary>
        public bool CanBeSelected
        {
            get { return IsSelected == false && Model != null; }
        }

        /// <summary>
        /// Is this portrait in a selected state
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }

            // Plays the tween on every assignment, even when the value does not change.
            set
            {
                m_isSelected = value;

                if (m_isSelected == true)
                {
                    m_assassinPortraitView.PlayForward();
                }
                else
                {
                    m_assassinPortraitView.PlayReverse();
                }
            }
        }

        /// <summary>
        /// The current model setup for this portrait
        /// </summary>
        public UIAssassinBaseModel Model { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// _assassinModel must not be null, since its title is read straight away. The portrait
        /// image is redrawn only when the model has an Assassin; otherwise the previous image
        /// stays. The IDs start as Invalid and GetAssasssinPortraitData fills them in.
        /// </summary>
        public void UpdatePortrait(UIAssassinBaseModel _assassinModel, bool _isSelected)
        {
            Model = _assassinModel;
            m_assassinPortraitView.SetTitle(_assassinModel.Title);
            m_assassinPortraitView.SetColorForColorTween(_assassinModel.SelectedTextColor, _assassinModel.DeselectedTextColor);

            if (_assassinModel.Assassin != null)
            {
                global::Database.GameID headId = global::Database.GameID.Invalid;
                global::Database.GameID humanoidId = global::Database.GameID.Invalid;
                global::Database.GameID colorId = global::Database.GameID.Invalid;
                global::Database.GameID itemId = global::Database.GameID.Invalid;

                _assassinModel.GetAssasssinPortraitData(ref headId, ref humanoidId, ref colorId, ref itemId);

                UIPortraitUtil.UpdatePortraitByColorDef(
                    headId,
                    humanoidId,
                    colorId,
                    itemId,
                    m_assassinPortraitView.AssassinPortrait, _customUV: s_portraitUV);
            }

            SetSelectedIntantly(_isSelected);

            IsInitialized = true;
            Show();
        }

        /// <summary>
        /// Writes the field directly and jumps the tween, so there is no animation and no event.
        /// </summary>
        public void SetSelectedIntantly(bool _isSelected)
        {
            m_isSelected = _isSelected;

            if (m_isSelected == true)
            {
                m_assassinPortraitView.SetTweenToEnd();
            }
            else
            {
                m_assassinPortraitView.SetTweenToBeginning();
            }
        }

        #endregion

        #region Click Handling

        /// <summary>
        /// prev lets the sound and event fire only on a real change. For example, with deselect
        /// disallowed, clicking a selected portrait leaves it selected, prev equals IsSelected, and
        /// nothing fires. Clicking an unselected one selects it, plays the sound and raises
        /// OnPortraitClicked.
        /// </summary>
        public override void OnControllerClicked()
        {
            bool prev = IsSelected;

            if (m_isAllowedToDeselectOnClick == true)
            {
                IsSelected = !IsSelected;
            }
            else
            {
                if (IsSelected == false)
                {
                    IsSelected = true;
                }
            }

            if (prev != IsSelected)
            {
                m_assassinPortraitView.PlaySelectedAudioSound();
                var handler = OnPortraitClicked;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }
        #endregion
    }
}
