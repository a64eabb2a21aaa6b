/*
 * Drives the add-friend options panel. When it is refreshed, it shows the Facebook option only if
 * Facebook is available, shows the game-id option in every case, and waits for the alignment box
 * to lay them out. After that layout, each visible option is placed off-screen to the left and
 * tweened back in, one after another. The clicks open the name input, start a Facebook invite, or
 * pass an add request to the FriendScreen found under the friends-list screen.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.SocialScreen
{
    public class InviteScreen : UIScreenChild
    {
        //* Config
        [SerializeField] private FriendInput    m_friendInput;

        [SerializeField] private UIAlignmentBox m_alignmentBox;

        [SerializeField] private UIWidget       m_facebookInviteContainer;
        [SerializeField] private UIWidget       m_gameIdInviteContainer;

        [SerializeField] private BBTweenPosition m_facebookInviteTweenPosition;
        [SerializeField] private BBTweenPosition m_gameIdInviteTweenPosition;

        //*******************************************
        // Events
        protected override void OnScreenInit()
        {
        }

        protected override void OnScreenDestroy()
        {
        }

        // Contacts tab is activated
        public void OnRefreshAddFriendOptions()
        {
            m_facebookInviteContainer.gameObject.SetActive(FacebookManager.IsAvailable);
            m_gameIdInviteContainer.gameObject.SetActive(true);

            // Registered as a one-shot handler, so OnReposition runs only once after this
            // reposition request, and repeated refreshes do not stack handlers.
            EventDelegate.Add(m_alignmentBox.OnReposition, OnReposition, true);

            m_alignmentBox.RepositionNow = true;
        }

        /// moves all options out from left and plays animation after being visible
        public void OnReposition()
        {
            // The order value increases for each visible option, so the game-id tween gets order 1
            // when Facebook is shown and 0 otherwise.
            int startOrder = 0;

            if (FacebookManager.IsAvailable)
            {
                UpdateTween(m_facebookInviteContainer, m_facebookInviteTweenPosition, startOrder++);
                m_facebookInviteTweenPosition.StartTweenPlayForward();
            }

            UpdateTween(m_gameIdInviteContainer, m_gameIdInviteTweenPosition, startOrder++);
            m_gameIdInviteTweenPosition.StartTweenPlayForward();
        }

        /// moves option out to left, sets tween to end to current pos
        public void UpdateTween(UIWidget _widget, BBTweenPosition _tweenPosition, int _startOrder)
        {
            // The widget is updated first, so the off-screen X and the captured end value use its
            // newly laid-out position.
            _widget.ForceUpdate();
            float x = UIUtil.GetOffscreenPositionX(_widget, UIUtil.ESide.Left);
            _tweenPosition.SetEndToCurrentValue();
            // Tweens from the off-screen X, with y and z at 0, back to the position captured just
            // before.
            _tweenPosition.from = new Vector3(x,0);
            _tweenPosition.StartOrder = _startOrder;
        }

        //*******************************************
        // Facebook and Game ID Invite
        public void OnAddFriendByNameClick()
        {
            m_friendInput.Show();
        }
        
        public void OnInviteFacebookFriendsClick()
        {
            FacebookManager.Invite((success, result) =>
            {
               // The friends list is opened after the invite call returns, whether or not it
               // succeeded.
               Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.FriendsListScreen);
            });
        }

        public void RequestAddFriend(string userId)
        {
            UIScreen friendsListScreen = Singleton<UIScreenManager>.Instance.GetScreen(EScreenID.FriendsListScreen);
            // Inactive children are included in the search. Only the first FriendScreen found
            // receives the request, and nothing happens if there is none.
            FriendScreen[] screens = friendsListScreen.GetComponentsInChildren<FriendScreen>(true);

            if (screens.Length < 1)
            {
                return;
            }
            screens[0].RequestAddFriend(userId);
        }

        //*******************************************
        // Android Back button
        public override void OnBackKey()
        {
            // Back first closes an open name input. Only when the input is not showing does it
            // return to the friends list.
            if (m_friendInput.gameObject.activeSelf)
            {
                m_friendInput.HideOnAndroidBackKey();
            }
            else
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.FriendsListScreen,
                        new UITweenHandle(null, null));
            }
        }
    }
}
