/*
 * Selectable assassin portrait. Three tweens (scale, highlight alpha and color) are always driven
 * together to show the selected or deselected state. SetTweenTo* methods snap the tweens to a
 * state without animation, and Play* methods animate between the states. The view also sets the
 * title, plays a selection sound, and forwards NGUI clicks to its controller.
 */
using Assets.Scripts.UI.MVC.Controllers;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.NGUIExtentions;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Assassin
{
    public class UIAssassinPortraitSelectableView : UIViewPresenterBase
    {
        [CheckAssigned] [SerializeField] private UIPortraitTexture m_assassinPortrait;

        [CheckAssigned] [SerializeField] private UIExtendedLabel                                                     m_titleText;
        [CheckAssigned] [SerializeField] private BBTweenScale m_selectionTween;
        [CheckAssigned] [SerializeField] private BBTweenAlpha m_selectionHighlightTween;
        [CheckAssigned] [SerializeField] private BBTweenColor       m_selectionColorTween;
        [CheckAssigned] [SerializeField] private UIPlayAudio         m_playSelectedAudio;
        [CheckAssigned] [SerializeField] private UIControllerBase m_controller;

        public UIPortraitTexture AssassinPortrait => m_assassinPortrait;

        public void SetTitle(string _title)
        {
            m_titleText.text = _title;
        }

        public void SetColorForColorTween(Color _selectedColor, Color _deselectedColor)
        {
            // "to" is the selected color and "from" is the deselected one, so PlayForward moves
            // toward selected and PlayReverse moves back.
            m_selectionColorTween.to    = _selectedColor;
            m_selectionColorTween.from  = _deselectedColor;
        }

        public void PlaySelectedAudioSound()
        {
            m_playSelectedAudio.Play();
        }

        /// <summary>
        /// Snaps all three tweens to the deselected state with no animation, for example when
        /// setting up the initial state.
        /// </summary>
        public void SetTweenToBeginning()
        {
            m_selectionTween.SetTweenToBeginning();
            m_selectionHighlightTween.SetTweenToBeginning();
            m_selectionColorTween.SetTweenToBeginning();
        }

        /// <summary>
        /// Snaps all three tweens to the selected state with no animation.
        /// </summary>
        public void SetTweenToEnd()
        {
            m_selectionTween.SetTweenToEnd();
            m_selectionHighlightTween.SetTweenToEnd();
            m_selectionColorTween.SetTweenToEnd();
        }

        /// <summary>
        /// Animates all three tweens toward the selected state.
        /// </summary>
        public void PlayForward()
        {
            m_selectionTween.PlayForward();
            m_selectionHighlightTween.PlayForward();
            m_selectionColorTween.PlayForward();
        }

        /// <summary>
        /// Animates all three tweens back toward the deselected state.
        /// </summary>
        public void PlayReverse()
        {
            m_selectionTween.PlayReverse();
            m_selectionHighlightTween.PlayReverse();
            m_selectionColorTween.PlayReverse();
        }

        // ReSharper disable once UnusedMember.Local - Because, its attached via prefab.
        private void OnClick()
        {
            // Clicks are not handled here; they go to the controller assigned on the prefab.
            m_controller.OnControllerClicked();
        }
    }
}
