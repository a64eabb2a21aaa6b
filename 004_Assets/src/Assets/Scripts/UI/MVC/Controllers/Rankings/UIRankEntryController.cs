/*
 * Drives one leaderboard row. UpdateRankController stores the model and index and writes position,
 * name, score, relation icon and color into the view. A click requests that row's user's assassin
 * from the network and opens the assassin preview with the result. The click path reads
 * m_rankModel, so UpdateRankController must have run before the row can be clicked.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using SolraDor.Utils;
  using Assets.Scripts.Network;
  using Assets.Scripts.UI.MVC.Models.Rankings;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.Network;
  using Assets.Scripts.UI.ScreenManager;
  using Assets.Scripts.UI.State;
  using Assets.Scripts.UI.Utils;
  using Assets.Scripts.UI.Utils.Development;
  using Assets.Scripts.UI.Utils.Extensions;
  using System;
  using UnityEngine;
  
  public class UIRankEntryController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIRankEntryView m_rankEntryView = default(UIRankEntryView);

    private UIRankEntryBaseModel m_rankModel = default(UIRankEntryBaseModel);

    public int EntryIndex { get; set; }

    public override void Show()
    {
      base.Show();
      m_rankEntryView.Show();
    }

    public override void Hide()
    {
      base.Hide();
      m_rankEntryView.Hide();
    }

    /// <summary>
    /// _index defaults to 0 for callers that do not place the row in a list.
    /// </summary>
    public void UpdateRankController(UIRankEntryBaseModel _rankModel, int _index = 0)
    {
      m_rankModel = _rankModel;
      EntryIndex = _index;
      m_rankEntryView.SetPosition(m_rankModel.Position);
      m_rankEntryView.SetPlayerName(m_rankModel.Name);
      m_rankEntryView.SetScore(m_rankModel.Score);
      m_rankEntryView.SetRelationIcon(m_rankModel.RelationIconName);
      m_rankEntryView.SetColor(m_rankModel.Color);
    }

    /// <summary>
    /// Stretches the row's left and right anchors to the given target. The wrapper controller calls
    /// this once when an item is created.
    /// </summary>
    public void UpdateItemAnchor(UIRect _anchorTarget)
    {
      UIUtil.UpdateLeftAndRightAnchorsForTarget(m_rankEntryView.ViewRoot, _anchorTarget);
    }

    public override void OnControllerClicked()
    {
      base.OnControllerClicked();
      // The user is read at click time, so the request goes out for the row as it was bound when
      // clicked.
      var user = m_rankModel.User;
      AsyncCallback onGetAssasssin = delegate(IAsyncResult _response)
      {
        // On an error response the callback returns without opening anything.
        if (NetworkExtensions.IsError(_response))
        {
          return;
        }
      
        var result = ((AsyncDataResult<AcierProtocol.GetForeignAssassinResponse>)_response).Result();
        Singleton<UIScreenManager>.Instance.SceneData.AssassinAndEquipmentPreview.OpenPreview(
          m_rankModel.Name,
          m_rankModel.HeroicRank,
          -1,
          result.assassin);
      };

      // The first delegate issues the profile request with the adaptor's callback, and
      // onGetAssasssin handles the completed result.
      UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncResult)
      {
        Singleton<StateManager>.Instance.ProfileManager.GetForeignAssassinByUserId(
          user.userId,
          _asyncResult);
      }, null, onGetAssasssin);
    }
  }
}
