/*
 * Shows one news feed entry. UpdateData fills the header, message, icon and link, then asks the
 * resize box to resize. Because OnResized hands out the resize box's own delegate list,
 * UINewsFeedDetails can add itself there and wait until every item has resized. After the table is
 * laid out, UpdateAnchorTarget stretches the item across a target rect, and UpdateTween builds a
 * slide-in from off the right edge and registers it with a TweenHandler. The tap handlers open
 * either a link inside the text or the entry's own URL.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Screens.NewsFeedScreen.Data;
using Assets.Scripts.UI.TweenHandling;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen {
    public class UINewsFeedItemDetails : MonoBehaviour {

        [SerializeField]
        private UIWidget m_widget;

        [SerializeField]
        private UIExtendedLabel m_headerLabel;
        [SerializeField]
        private UIExtendedLabel m_feedText;
        [SerializeField]
        private UISprite m_feedIcon;

        [SerializeField]
        private UIResizeBox m_resizeBox; //Box who will handle resizing etc after this box height change

        [SerializeField]
        private BBTweenPosition m_positionTween;
        

        private string m_feedUrl = string.Empty;

        /// <summary>
        /// Returns the resize box's list itself, not a copy, so delegates added here fire when that
        /// box finishes resizing.
        /// </summary>
        public List<EventDelegate> OnResized {
            get { return m_resizeBox.OnResized; }
        }

        public void UpdateData(NewsFeedDataBase _newsFeedEntry) {
            m_headerLabel.text     = _newsFeedEntry.Header;

            m_feedText.text = _newsFeedEntry.Message;
            m_feedText.MarkAsChanged();

            m_feedUrl = _newsFeedEntry.GoToUrl;
            NewsFeedDescription data = null;
            // The icon is looked up by the entry's IconType cast to int; when no description
            // matches, the sprite keeps its previous name, such as the one from an earlier entry
            // when the item is reused.
            if( UIDataMapper.Instance.NewsFeedDescription.TryGetValue( (int)_newsFeedEntry.IconType, out data ) ) {
                m_feedIcon.spriteName = data.SpriteName;
            }

            // Set after the text changes so the resize box measures the new message; it later
            // raises OnResized.
            m_resizeBox.ResizeNow = true;
        }


        /// <summary>
        /// Called when news feed text is clicked/tapped, opens the url at the tapped position if there is one
        /// </summary>
        public void OnTapText() {
            // Uses the world point of NGUI's last hit, so this only makes sense when called from a
            // tap NGUI just handled.
            var link = m_feedText.GetUrlAtPosition(UICamera.lastHit.point);
            if( !string.IsNullOrEmpty( link ) ) {
                Application.OpenURL( link );
            }
        }

        /// <summary>
        /// Called when news feed item is clicked/tapped
        /// </summary>
        public void OnTap() {
            if( !string.IsNullOrEmpty( m_feedUrl ) ) {
                Application.OpenURL( m_feedUrl );
                return;
            }
        }

        public void UpdateAnchorTarget(UIRect _anchorTarget) {
            // Relative values 0 and 1 with no offset pin the widget's left and right edges to the
            // target's edges; ForceUpdate applies the new width at once.
            m_widget.leftAnchor.Set (_anchorTarget.transform, 0, 0);
            m_widget.rightAnchor.Set(_anchorTarget.transform, 1, 0);
            m_widget.ForceUpdate(true);
        }


        public void UpdateTween(BBTweenPosition _tweenItemRef, int _startOrder, TweenHandler _handler, out float _tweenDistance) {

            // Refreshed first so the offscreen X is worked out from the widget's current laid-out
            // size.
            m_widget.ForceUpdate(true);
            float offscreenMovement = UIUtil.GetOffscreenPositionX(m_widget, UIUtil.ESide.Right);

            // The settings come from the shared reference tween; the end becomes the current
            // laid-out position and the start is the offscreen X with y 0.
            m_positionTween.CopyFrom(_tweenItemRef);
            m_positionTween.SetEndToCurrentValue();
            m_positionTween.from = new Vector3(offscreenMovement, 0);
            m_positionTween.StartOrder = _startOrder;

            // This is the horizontal travel; for example, from 900 to 100 gives 800. The caller
            // keeps the last item's value for the banner tweens.
            _tweenDistance = Mathf.Abs(m_positionTween.from.x - m_positionTween.to.x);

            _handler.AddTweens(new BBTweenPosition[] { m_positionTween }, 1);
        }

        private void Awake() {
            
        }

    }
}
