/*
 * Drives the friends list screen, which fetches the friend list through UINetworkAdaptor, shows it
 * in a recycled wrap list of FriendTab items, and adds or removes friends. Each network call goes
 * through QueueRequest before sending and ConsumeRequest in its response handler; the shared
 * counter shows a loading animation while any call is outstanding. Each response rebuilds or edits
 * m_friendList, and UpdateFriendsView then picks the selection, resizes the wrap list and
 * refreshes the detail panel. The player's own profile is kept in the list, so one entry means "no
 * friends". Activity shown in the details is refreshed every 60 seconds once the first view update
 * has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
  using Helpers = Assets.Scripts.Engine.Helpers;
  public class FriendScreen : UIScreenChild
  {
    [SerializeField] private GameObject                               m_contentContainer;
    [SerializeField] private UIExtendedWrapContent                    m_contentWrapper;
    [SerializeField] private GameObject                               m_loadingAnimation;
    [SerializeField] private GameObject                               m_noFriendsWidget;
    [SerializeField] private UIButton                                 m_addFriendButton;
    [SerializeField] private UIButton                                 m_writeMsgButton;
    [SerializeField] private UIButton                                 m_removeFriendButton;
    [SerializeField] private FriendDetails                            m_details;
    [SerializeField] private SendMailController                       m_friendMail;
    [SerializeField] private UITweenedScreenComponent[]               m_tweenedScreenComponents;
    private FriendTab                                                 m_selectedTab;
    private FriendProfile                                             m_selectedFriend;
    /// <summary>
    /// Count of outstanding network calls. QueueRequest increments it and ConsumeRequest decrements
    /// it, so every QueueRequest must be paired with one ConsumeRequest in the matching response
    /// handler.
    /// </summary>
    private int                                                       m_requestInProgress;
    /// <summary>
    /// Hash of the friend being added. UpdateFriendsView selects that friend and notifies once it
    /// appears in a refreshed list.
    /// </summary>
    private string                                                    m_addedFriendHash;
    /// <summary>
    /// Set while a removal is pending so UpdateFriendsView shows the removal notice; cleared on
    /// error or after the notice.
    /// </summary>
    private string                                                    m_removedFriendId;
    private string                                                    m_removedFriendName;
    /// <summary>
    /// The player's own entry in m_friendList, matched by id. It can be null until the first
    /// successful fetch.
    /// </summary>
    private FriendProfile                                             m_player;
    private FriendErrorHandler                                        m_errorHandlerAddFriend;
    /// <summary>
    /// Makes only the first view update after each activation play the screen tween.
    /// </summary>
    private bool                                                      m_startScreenTweenAfterRequest;
    private readonly List<UIRequestToken>                             m_requests = new List<UIRequestToken>(32);
    private readonly List<FriendProfile>                              m_friendList = new List<FriendProfile>(64);
    /// <summary>
    /// Index of the selected friend in m_friendList, or -1 when unknown; OnItemUpdated and
    /// OnItemSelected set it from the tab.
    /// </summary>
    private int                                                       m_selectedIndex = -1;
    /// <summary>
    /// Stays -1 until the first friends response reads maxFriends from the profile.
    /// </summary>
    private int                                                       m_maxFriends = -1;
    /// <summary>
    /// Starts at float.MaxValue so Update does nothing until UpdateFriendsView schedules the first
    /// refresh.
    /// </summary>
    private float                                                     m_nextTimeUpdate = float.MaxValue;

    #region UIScreen methods

    protected override void OnScreenInit()
    {
      EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
      EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);

      EventDelegate.Add(m_removeFriendButton.onClick, OnRemoveFriendClick);
      EventDelegate.Add(m_writeMsgButton.onClick, OnWriteMsgClick);

      // The first argument receives a hash the server reports as already a friend; see
      // ConvertAlreadyFriendHashToUsername.
      m_errorHandlerAddFriend = new FriendErrorHandler(ConvertAlreadyFriendHashToUsername, null, null);

      m_contentWrapper.OnItemCreated += OnItemCreated;
      m_contentWrapper.OnUpdateItem += OnItemUpdated;

      // Handlers are attached before Init so items created during Init are wired for clicks and
      // anchoring.
      m_contentWrapper.Init();
    }

    protected override void OnScreenDestroy()
    {
      if (m_screen != null)
      {
        EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
        EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
      }

      if (m_removeFriendButton)
      {
        EventDelegate.Remove(m_removeFriendButton.onClick, OnRemoveFriendClick);
      }

      if (m_writeMsgButton)
      {
        EventDelegate.Remove(m_writeMsgButton.onClick, OnWriteMsgClick);
      }

      m_errorHandlerAddFriend = null;

      if (m_contentWrapper != null)
      {
        m_contentWrapper.OnItemCreated -= OnItemCreated;
        m_contentWrapper.OnUpdateItem -= OnItemUpdated;
      }
    }

    private void OnDestroy()
    {
      m_selectedTab = null;
      Helpers.ClearIfNotEmpty(m_friendList);
    }

    /// <summary>
    /// Polls the time so UpdateActivity runs about once per 60 seconds; each UpdateActivity call
    /// reschedules the next one.
    /// </summary>
    private void Update()
    {
      if (Time.time >= m_nextTimeUpdate)
      {
        UpdateActivity();
      }
    }

    /// <summary>
    /// Puts every tweened component at its start, then fetches friends; the tween-in plays only
    /// after the response arrives.
    /// </summary>
    private void OnScreenActivate()
    {
      for (int i = 0; i < m_tweenedScreenComponents.Length; i++)
      {
        var comp = m_tweenedScreenComponents[i];

        if (comp != null)
        {
          comp.SetToBegining();
        }
      }

      m_startScreenTweenAfterRequest = true;

      RequestFriends();
    }

    /// <summary>
    /// Tokens are flagged rather than removed, so their handlers are expected not to run after the
    /// screen closes.
    /// </summary>
    private void OnScreenDeActivate()
    {
      // abandon all pending and/or in-flight network requests
      for (int i = 0; i < m_requests.Count; i++)
      {
        m_requests[i].Abandoned = true;
      }
    }

    private void OnRemoveFriendClick()
    {
      FriendUtil.PopUpDeleteFriend(m_selectedFriend.userName, OnRemoveFriendPopupClick);
    }

    private void OnRemoveFriendPopupClick(bool _success)
    {
      if (_success)
      {
        RequestRemoveSelectedFriend();
      }
    }

    /// <summary>
    /// Only friends of type DEFAULT get the mail composer; any other relation type only gets a
    /// notification naming the player.
    /// </summary>
    private void OnWriteMsgClick()
    {
      if (m_selectedFriend.friendType == EFriendType.DEFAULT)
      {
        SendMailConfiguration configuration = new SendMailConfiguration
        {
          RecieverId = m_selectedFriend.id,
          RecieverName = m_selectedFriend.userName,
          OnMailSent = OnMailSent
        };

        m_friendMail.Show(configuration);
      }
      else
      {
        FriendUtil.NotificationGeneric(StringConstants.Get_R5TO6_MSG_SENDING_MAIL, new StringMapper{{"player_name", m_selectedFriend.userName}});
      }
    }

    private void OnMailSent(string _recieverid)
    {
      AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_social_email_send);

      Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringConstants.Get_R5TO6_MSG_EMAIL_SENT, null), false, null);
    }

    /// <summary>
    /// Back first closes an open mail composer; only when it is hidden does the screen return to
    /// the social selection screen.
    /// </summary>
    public override void OnBackKey()
    {
      if (m_friendMail.gameObject.activeSelf)
      {
        m_friendMail.HideMailScreen();
      }
      else
      {
        Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.SocialSelectionScreen, new UITweenHandle(null, null));
      }
    }

    #endregion

    #region Requests

    /// <summary>
    /// Sends the profile request for the friend list. The result is read from
    /// ProfileManager.Profile in OnResponseFriends, not from the response object.
    /// </summary>
    private void RequestFriends()
    {
      QueueRequest();

      var token = UINetworkAdaptor.NetworkRequest(result =>
      {
        Singleton<StateManager>.Instance.ProfileManager.GetMyFriends(result, null);
      }, null, OnResponseFriends);

      m_requests.Add(token);
    }

    /// <summary>
    /// maxFriends is read even on error, so the add-button limit is current either way. On error
    /// the old list is kept and the view is still refreshed.
    /// </summary>
    private void OnResponseFriends(IAsyncResult _response)
    {
      var player = Singleton<StateManager>.Instance.ProfileManager.Profile;

      m_maxFriends = player.maxFriends;

      if (!FriendUtil.IsError(_response))
      {
        Helpers.ClearIfNotEmpty(m_friendList);

        var fps = player.friends;

        if (fps != null)
        {
          m_friendList.AddRange(fps.friendProfiles);
        }
        
        // Sorted by CompareFriends: user name in the current culture, with ties broken by user id
        // hash.
        if (m_friendList.Count > 1)
        {
          m_friendList.Sort(CompareFriends);
        }

        // The player is expected to appear in their own friend list. If not found, m_player
        // becomes null and the self-add check is skipped.
        m_player = m_friendList.Find(_profile => _profile.id == player.id);
      }
      
      UpdateFriendsView();

      ConsumeRequest();
    }

    /// <summary>
    /// Takes the user hash in its human-readable form and converts it before comparing. An empty
    /// result after conversion, or the player's own hash, shows a popup and sends nothing.
    /// </summary>
    public void RequestAddFriend(string _friendHash)
    {
      _friendHash = FriendUtil.FromHumanReadableUserHash(_friendHash);

      // does not allow adding yourself
      if (m_player != null && _friendHash == m_player.userIdHash)
      {
        FriendUtil.PopUpGeneric(StringConstants.Get_R5TO6_TILE_ADDFRIENDFAILED, StringConstants.Get_R5TO6_MSG_ADDFRIENDFAILED_SELF,
                                        null, null, null);
      }
      else if (string.IsNullOrEmpty(_friendHash))
      {
        FriendUtil.PopUpGeneric(StringConstants.Get_R5TO6_TITLE_INVALID_USER_ID, StringConstants.Get_R5TO6_MSG_INVALID_USER_ID,
                                        null, null, null);
      }
      else
      {
        m_addedFriendHash = _friendHash;

        QueueRequest();

        var token = UINetworkAdaptor.NetworkRequest(result =>
        {
          Singleton<StateManager>.Instance.ProfileManager.SendFriendRequest(_friendHash, EModuleOrigin.UI, result, null);
        }, m_errorHandlerAddFriend, OnResponseAddFriend);

        m_requests.Add(token);
      }
    }

    /// <summary>
    /// On error, the failed hash is handed to the error handler and the pending add is cleared. On
    /// success, the list is fetched again so the new friend can be selected. In both cases the
    /// screen is re-entered.
    /// </summary>
    private void OnResponseAddFriend(IAsyncResult _response)
    {
      // registered by error handler, used to restore data in case of an error
      if (FriendUtil.IsError(_response))
      {
        m_errorHandlerAddFriend.AddedFriendHash = m_addedFriendHash;
        m_addedFriendHash = null;
      }
      else
      {
        RequestFriends();
      }
      
      Singleton<UIScreenManager>.Instance.ChangeScreen(m_screen.ScreenId, new UITweenHandle());

      ConsumeRequest();
    }

    /// <summary>
    /// Stores the id and name before the request, so the success notice can still name the removed
    /// friend after the selection moves.
    /// </summary>
    private void RequestRemoveSelectedFriend()
    {
      m_removedFriendId = m_selectedFriend.id;
      m_removedFriendName = m_selectedFriend.userName;

      QueueRequest();

      var token = UINetworkAdaptor.NetworkRequest(result => Singleton<StateManager>.Instance.ProfileManager.RemoveFriend(m_selectedFriend.id, result, null),
                                                  null, OnResponseRemoveSelectedFriend);

      m_requests.Add(token);
    }

    /// <summary>
    /// On success the entry is removed locally without a new fetch. The selection moves to the
    /// entry now at the same index, clamped to the list. Example: with 5 entries and index 4
    /// removed, index 4 clamps to 3. If no valid selection existed, the whole list is fetched again
    /// instead.
    /// </summary>
    private void OnResponseRemoveSelectedFriend(IAsyncResult _response)
    {
      if (FriendUtil.IsError(_response))
      {
        m_removedFriendId = null;
        m_removedFriendName = null;
      }
      else
      {
        if (m_selectedFriend == null || m_selectedIndex < 0)
        {
          m_selectedIndex = -1;
          m_selectedFriend = null;

          RequestFriends();
        }
        else
        {
          m_friendList.RemoveAt(m_selectedIndex);

          if (m_friendList.Count > 0)
          {
            m_selectedIndex = Mathf.Clamp(m_selectedIndex, 0, m_friendList.Count - 1);
            m_selectedFriend = m_friendList[m_selectedIndex];
          }
          else
          {
            m_selectedIndex = -1;
            m_selectedFriend = null;
          }

          UpdateFriendsView();
        }
      }

      ConsumeRequest();
    }

    #endregion

    #region UI Update

    /// <summary>
    /// Selection is chosen in priority order. First, the clamped index after a removal. Next, the
    /// friend just added, if present. Otherwise the previous selection is found again by id in the
    /// rebuilt list, then the first entry if there are at least two, and finally the player.
    /// </summary>
    private void UpdateFriendsView()
    {
      var selectPreviousIfNotFound = false;
      var addedHashIndex = -1;

      // selects a friend if needed
      if (m_removedFriendId != null)
      {
        if (m_friendList.Count > 0)
        {
          // Example: with 3 entries left and index 5, the clamp selects index 2; a negative index
          // selects 0.
          m_selectedFriend = m_friendList[Mathf.Clamp(m_selectedIndex, 0, m_friendList.Count - 1)];
        }
        else
        {
          m_selectedFriend = null;
        }

        selectPreviousIfNotFound = true;
      }

      if (m_addedFriendHash != null)
      {
        addedHashIndex = m_friendList.FindIndex(_fp => _fp.userIdHash == m_addedFriendHash);

        if (addedHashIndex >= 0)
        {
          m_selectedFriend = m_friendList[addedHashIndex];
          selectPreviousIfNotFound = true;
        }
      }

      if (m_selectedFriend != null && !selectPreviousIfNotFound)
      {
        // The list holds new profile objects after a fetch, so the old selection is matched by id.
        // It becomes null if that friend is gone.
        m_selectedFriend = m_friendList.Find(_fp => _fp.id == m_selectedFriend.id);
      }

      if (m_selectedFriend == null && m_friendList.Count >= 2)
      {
        m_selectedFriend = m_friendList[0];
      }

      // falls back to the player if no selection was found
      if (m_selectedFriend == null)
      {
        m_selectedFriend = m_player;
      }

      // The tab and index are cleared here. OnItemUpdated sets them again only if it runs for the
      // selected friend's tab before the focus check below.
      m_selectedTab = null;
      m_selectedIndex = -1;

      // a list holding only the player is shown as empty
      if (m_friendList.Count == 1 && m_friendList[0] == m_player)
      {
        m_contentWrapper.ItemCount = 0;
      }
      else
      {
        m_contentWrapper.ItemCount = m_friendList.Count;
      }

      // Repositions the scroll view for the new item count.
      m_contentWrapper.WrapScrollView.UpdatePosition();

      // updates display
      if (m_selectedIndex >= 0)
      {
        m_contentWrapper.SetFocusOnChildByIndex(m_selectedIndex);
      }

      // The second argument tells the details panel whether the shown profile is the player's own.
      m_details.UpdateData(m_selectedFriend, m_selectedFriend == m_player);

      m_nextTimeUpdate = Time.time + 60f;

      // immediate notification if adding succeeds
      if (addedHashIndex >= 0)
      {
        FriendProfile guy = m_friendList[addedHashIndex];

        FriendUtil.NotificationGeneric(StringConstants.Get_R5TO6_MSG_ADDFRIENDSUCCESS, new StringMapper{{"player_name", guy.userName}});

        m_addedFriendHash = null;
      }

      // immediate notification if removal succeeds
      if (m_removedFriendId != null)
      {
        FriendUtil.NotificationGeneric(StringConstants.Get_R5TO6_MSG_REMOVEFRIENDSUCCESS, new StringMapper{{"player_name", m_removedFriendName}});
        m_removedFriendName = null;
        m_removedFriendId = null;
      }
      
      // The flag set on activation makes only the first refresh after activation start the
      // tween-in.
      if (m_startScreenTweenAfterRequest)
      {
        StartTweenInScreen();
      }
    }

    /// <summary>
    /// Clears the flag first, so later refreshes don't replay the tween.
    /// </summary>
    private void StartTweenInScreen()
    {
      m_startScreenTweenAfterRequest = false;

      StartCoroutine(OnStartTweenInScreen());
    }


    private IEnumerator OnStartTweenInScreen()
    {
      // Ignore the first loop because the UI position of the children are still not positionned
      yield return new WaitForEndOfFrame();

      for (int i = 0; i < m_tweenedScreenComponents.Length; i++)
      {
        var comp = m_tweenedScreenComponents[i];

        if (comp != null)
        {
          comp.ForcePlayTween();
        }
      }
    }

    private void UpdateActivity()
    {
      m_details.UpdateActivity();

      m_nextTimeUpdate = Time.time + 60f;
    }

    #endregion

    #region wrap content methods

    /// <summary>
    /// Called when the wrap list assigns a profile to a recycled tab. If the tab showed a different
    /// friend, its highlight snaps into place instead of animating. Whichever tab holds the
    /// selected friend becomes m_selectedTab and sets m_selectedIndex.
    /// </summary>
    private void OnItemUpdated(Transform _transform, int _index)
    {
      FriendProfile friend = m_friendList[_index];
      FriendTab tab = _transform.GetComponent<FriendTab>();

      var friendChanged = tab.Friend != friend;
      var isSelected = m_selectedFriend == friend;
      var isCurrentPlayer = m_player == friend;

      tab.UpdateData(friend, _index, isCurrentPlayer);

      if (friendChanged)
      {
        tab.SetSelectedInstant(isSelected);
      }
      else
      {
        tab.SetSelected(isSelected);
      }

      if (isSelected)
      {
        m_selectedTab = tab;
        m_selectedIndex = _index;
      }
    }

    /// <summary>
    /// Runs once per pooled tab. It hooks the click and stretches the tab horizontally to the
    /// content container.
    /// </summary>
    private void OnItemCreated(Transform _transform)
    {
      FriendTab tab = _transform.GetComponent<FriendTab>();

      EventDelegate.Add(tab.onClick, OnItemSelected);

      UIWidget w = _transform.GetComponent<UIWidget>();
      w.leftAnchor.target = w.rightAnchor.target = m_contentContainer.transform;
    }

    /// <summary>
    /// FriendTab.Current is only set while a tab's click delegates run, so it must be read during
    /// this call. Clicking the already selected friend does nothing.
    /// </summary>
    private void OnItemSelected()
    {
      if (m_selectedTab != null && FriendTab.Current.Friend == m_selectedFriend)
      {
        return;
      }

      if (m_selectedTab != null)
      {
        m_selectedTab.SetSelected(false);
      }

      m_selectedTab = FriendTab.Current;
      m_selectedFriend = m_selectedTab.Friend;
      m_selectedIndex = m_selectedTab.Index;

      m_details.UpdateData(m_selectedFriend, m_selectedFriend == m_player);

      SetButtonsEnabled(true);

      m_selectedTab.SetSelected(true);
    }

    #endregion

    #region helpers

    /// <summary>
    /// Called by the add-friend error handler with a hash. If that hash is already in the list, the
    /// friend is focused and selected, and the user name is returned. Otherwise it returns null.
    /// </summary>
    private string ConvertAlreadyFriendHashToUsername(string _userIdHash)
    {
      var friendIndex = m_friendList.FindIndex(_fp => _fp.userIdHash == _userIdHash);

      // if someone not in list cannot be found, forget about it.
      if (friendIndex < 0)
      {
        return null;
      }

      if (m_selectedTab != null && m_selectedTab.Friend == m_selectedFriend)
      {
        m_selectedTab.SetSelected(false);
      }

      m_contentWrapper.SetFocusOnChildByIndex(friendIndex);

      // The focused index may have no live tab in the recycled pool; then only the data selection
      // changes.
      var t = m_contentWrapper.Children.Find(_t => _t.GetComponent<FriendTab>().Index == friendIndex);

      m_selectedTab = t != null ? t.GetComponent<FriendTab>() : null;
      m_selectedFriend = m_friendList[friendIndex];
      m_selectedIndex = friendIndex;

      m_details.UpdateData(m_selectedFriend, m_selectedFriend == m_player);

      SetButtonsEnabled(true);

      if (m_selectedTab != null)
      {
        m_selectedTab.SetSelected(true);
      }

      return m_selectedFriend.userName;
    }

    /// <summary>
    /// Starts from 0, so an empty assassin array, or all negative powers, yields 0.
    /// </summary>
    public static long GetHighestAssassinItemPower(FriendProfile _friendProfile)
    {
      long highest = 0;

      for (int i = 0; i < _friendProfile.friendAssassin.Length; i++)
      {
        long power = _friendProfile.friendAssassin[i].itemPower;

        if(power > highest)
        {
          highest = power;
        }
      }

      return highest;
    }

    /// <summary>
    /// Returns a negative, zero or positive order suitable for List.Sort.
    /// </summary>
    public static int CompareFriends(FriendProfile _a, FriendProfile _b)
    {
      var result = String.Compare(_a.userName, _b.userName, StringComparison.CurrentCulture);

      if (result != 0)
      {
        return result;
      }

      return String.Compare(_a.userIdHash, _b.userIdHash);
    }

    /// <summary>
    /// Counts include the player's own entry. Example: maxFriends 10 allows adding while the list
    /// holds at most 10 entries (player plus 9). Remove and write need another friend in the list
    /// and a selection that is not the player.
    /// </summary>
    private void SetButtonsEnabled(bool _enable)
    {
      bool interact = m_selectedFriend != null && m_selectedFriend == m_player;
      m_addFriendButton.isEnabled = _enable && m_friendList.Count < m_maxFriends + 1;
      m_removeFriendButton.isEnabled = _enable && m_friendList.Count > 1 && !interact;
      m_writeMsgButton.isEnabled = _enable && m_friendList.Count > 1 && !interact;
    }

    /// <summary>
    /// Only the first outstanding call switches to the loading state, so overlapping calls don't
    /// toggle it again.
    /// </summary>
    private void QueueRequest()
    {
      ++m_requestInProgress;

      if (m_requestInProgress == 1)
      {
        SetButtonsEnabled(false);

        m_contentContainer.SetActive(false);
        m_noFriendsWidget.SetActive(false);
        m_loadingAnimation.SetActive(true);
      }
    }

    /// <summary>
    /// A negative count is caught by Verify and reset to 0. When the last call finishes, buttons
    /// are re-enabled and the list shows if there are at least two entries (player plus one
    /// friend); otherwise the empty widget shows.
    /// </summary>
    private void ConsumeRequest()
    {
      --m_requestInProgress;

      if (!Helpers.Verify(m_requestInProgress >= 0, "FriendScreen::ConsumeRequest"))
      {
        m_requestInProgress = 0;
      }

      if (m_requestInProgress == 0)
      {
        SetButtonsEnabled(true);

        m_loadingAnimation.SetActive(false);
        m_noFriendsWidget.SetActive(m_friendList.Count <= 1);
        m_contentContainer.SetActive(m_friendList.Count >= 2);
      }

      m_contentWrapper.SortBasedOnScrollMovement();
    }

    #endregion
  }
}
