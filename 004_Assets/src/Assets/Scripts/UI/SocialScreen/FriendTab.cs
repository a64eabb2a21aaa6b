/*
 * Displays one friend row in the friend list: name, rank, highest item power, portrait, list
 * position and relation icon, plus its selection highlight. Clicks are forwarded to the onClick
 * delegates, with the clicked tab exposed through the static Current property only while those
 * delegates run. FriendScreen fills the row through UpdateData and toggles the highlight with
 * SetSelected (animated) or SetSelectedInstant (snapped).
 */
using System.Collections.Generic;
using System;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
  public class FriendTab : MonoBehaviour
  {
    [SerializeField] private UIExtendedLabel                    m_username;
    [SerializeField] private UIExtendedLabel                    m_itemPower;
    [SerializeField] private UIExtendedLabel                    m_rank;
    [SerializeField] private UIExtendedLabel                    m_positionLabel;
    [SerializeField] private UIHeroicPortraitTexture            m_heroicPortrait;
    [SerializeField] private UISprite                           m_relation;
    [SerializeField] private TweenAlpha                         m_highlight;
    [SerializeField] private TweenScale                         m_scale;
    [SerializeField] private BBTweenAlpha                       m_tweenHeaderHighLight;
    [SerializeField] private BBTweenColor                       m_nameHighlightColor;
    [SerializeField] private BBTweenColor                       m_positionHighlightColor;
    private bool                                                m_selected;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Non-null only during OnClick's delegate execution; reset to null right after.
    /// </summary>
    public static   FriendTab Current { get; private set; }

    public FriendProfile Friend { get; private set; }
    /// <summary>
    /// -1 until UpdateData assigns the list position.
    /// </summary>
    public int Index { get; private set; }
    public bool IsPlayer { get; private set; }

    public bool IsSelected
    {
      get { return m_selected; }
    }

    public FriendTab()
    {
      Index = -1;
    }

    private void Awake()
    {
    }

    /// <summary>
    /// Current is set before executing onClick so handlers can tell which tab was clicked.
    /// </summary>
    private void OnClick()
    {
      Current = this;

      EventDelegate.Execute(onClick);

      Current = null;
    }

    /// <summary>
    /// Fills all labels from the profile. Rank text comes from HeroicRankDescription indexed by
    /// maxRankIdx. The relation sprite comes from FriendRelationSprite indexed by the friend type's
    /// integer value. For the player, the rank uses the player-rank format and the relation icon is
    /// hidden.
    /// </summary>
    public void UpdateData(FriendProfile _friend, int _index, bool _isPlayer)
    {
      var uiDataMapper = Singleton<UIDataMapper>.Instance;
      
      Friend = _friend;
      Index = _index;
      IsPlayer = _isPlayer;

      long power = FriendScreen.GetHighestAssassinItemPower(Friend);

      m_itemPower.text = LocalizationManager.Instance.GetInteger(power, null);

      // Displayed position is one-based, so index 0 shows "1".
      m_positionLabel.text = (Index + 1).ToString();

      string rankDesc = LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.HeroicRankDescription[_friend.maxRankIdx].NameId, null);

      m_rank.text = IsPlayer ? LocalizationManager.Instance.Get(StringConstants.Get_R6TO7____PLAYER_RANK, new StringMapper { { "player_rank", rankDesc } }) : rankDesc;

      var assassins = Friend.friendAssassin;

      // Sort items by their "item power"
      Array.Sort(assassins, (_assassin1, _assassin2) => _assassin2.itemPower.CompareTo(_assassin1.itemPower));

      var selectedAssassin = assassins.Length > 0 ? assassins[0] : null;
      
      UIPortraitUtil.UpdateHeroicPortraitByFriendAssassin(selectedAssassin, Friend.maxRankIdx, m_heroicPortrait, false);

      m_username.text = Friend.userName;
      m_relation.gameObject.SetActive(!IsPlayer);
      m_relation.spriteName = (string)(UIStringType)uiDataMapper.FriendRelationSprite[(int)Friend.friendType];
    }

    /// <summary>
    /// Does nothing when the state is unchanged, so animations don't restart. Selecting scales from
    /// 1 to 1.1, and deselecting from 1.1 back to 1.
    /// </summary>
    public void SetSelected(bool _selected)
    {
      if (m_selected == _selected)
      {
        return;
      }

      m_selected = _selected;

      m_scale.from = m_selected ? Vector3.one : new Vector3(1.1f, 1.1f, 1.1f);
      m_scale.to = !m_selected ? Vector3.one : new Vector3(1.1f, 1.1f, 1.1f);

      m_scale.ResetToBeginning();
      m_scale.PlayForward();

      m_highlight.Play(m_selected);

      m_tweenHeaderHighLight.Play(m_selected);
      m_nameHighlightColor.Play(m_selected);

      // The first row's position color is never animated.
      if (Index != 0)
      {
        m_positionHighlightColor.Play(m_selected);
      }
    }

    /// <summary>
    /// Applies the state even if unchanged and jumps every tween to its end value instead of
    /// animating. Sampling the scale at 1 gives its "to" value.
    /// </summary>
    public void SetSelectedInstant(bool _selected)
    {
      m_selected = _selected;

      m_scale.from = m_selected ? Vector3.one : new Vector3(1.1f, 1.1f, 1.1f);
      m_scale.to = !m_selected ? Vector3.one : new Vector3(1.1f, 1.1f, 1.1f);
      m_scale.Sample(1f, false);

      float value = _selected ? 1f : 0f;

      m_highlight.Sample(value, false);

      m_tweenHeaderHighLight.Sample(value, false);
      m_nameHighlightColor.Sample(value, false);

      if (Index != 0)
      {
        m_positionHighlightColor.Sample(value, false);
      }
    }
  }
}
