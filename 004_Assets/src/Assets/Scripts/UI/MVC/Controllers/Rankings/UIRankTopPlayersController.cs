/*
 * Shows the top-ranked players as selectable assassin portraits. UpdateTopRankPlayers sets the
 * localized title, builds models with CreateTopPlayerModels and fills the portrait list. It then
 * selects the first player that has leaderboard data, unless a selection already exists. Each
 * selection, whether from that update or from the list's event subscribed in Start, sets the
 * subtitle to the user's name and calls OnChanged on m_controller.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using AcierProtocol;
  using Assets.Scripts.UI.Localization;
  using Assets.Scripts.UI.MVC.Controllers.Assassin;
  using Assets.Scripts.UI.MVC.Controllers.Misc;
  using Assets.Scripts.UI.MVC.Models.Assassin;
  using Assets.Scripts.UI.Screens.Leaderboard;
  using Assets.Scripts.UI.Utils.Development;
  using Assets.Scripts.UI.Utils.Extensions;
  using UnityEngine;

  public class UIRankTopPlayersController : UIControllerBase
  {
    [CheckAssigned]
    [SerializeField]
    private UIHeaderTitleController m_titleController = default(UIHeaderTitleController);

    [CheckAssigned]
    [SerializeField]
    private UIHeaderTitleController m_subTitleController = default(UIHeaderTitleController);

    [SerializeField]
    [CheckAssigned]
    private UIAssassinPortraitSelectableListController m_assassinsListController = default(UIAssassinPortraitSelectableListController);

    [SerializeField]
    [CheckAssigned]
    private UIControllerBase m_controller = default(UIControllerBase);

    public UIAssassinBaseModel CurrentSelectedModel
    {
      get
      {
        return m_assassinsListController.CurrentSelectedModel;
      }
    }
    
    public void UpdateTopRankPlayers(GetLeaderBoardsResponse _leaderboardResult, ELeaderboardType _type)
    {
      // Both branches use the same string id, so the leaderboard type does not change the title.
      int titleId = 8556;
      if (_type == ELeaderboardType.EventsHeader)
      {
        titleId = 8556;
      }

      m_titleController.UpdateTitle(LocalizationManager.Instance.Get((StringId)titleId));
      var topPlayers = _leaderboardResult.CreateTopPlayerModels(_type);
      m_assassinsListController.UpdatePortraitList(topPlayers);
      SelectHigestAvailablePlayer(topPlayers);
    }

    protected override void OnStartUnity()
    {
      base.OnStartUnity();
      m_assassinsListController.OnSelectionChanged += OnSelectionChanged;
    }

    protected override void OnDestroyUnity()
    {
      base.OnDestroyUnity();
      // The list may already be destroyed during teardown. Unity reports destroyed objects as
      // equal to null, so unsubscribing is skipped then.
      if (m_assassinsListController != null)
      {
        m_assassinsListController.OnSelectionChanged -= OnSelectionChanged;
      }
    }

    private void SelectHigestAvailablePlayer(UIAssassinBaseModel[] _topPlayers)
    {
      // Falls back to index 0 when no model has a LeaderBoardUser or the array is empty. Example:
      // if only entry 2 has user data, index 2 is chosen.
      int indexOfFirstPlayerWithData = 0;                
      for (int i = 0; i < _topPlayers.Length; i++)
      {
        // The cast requires every top player model to be a UIAssassinLeaderboardUserDetailsModel
        // or a subclass, or it throws InvalidCastException.
        var topPlayerWithUserData = (UIAssassinLeaderboardUserDetailsModel)_topPlayers[i];
        if (topPlayerWithUserData.LeaderBoardUser != null)
        {
          indexOfFirstPlayerWithData = i;
          break;
        }
      }

      // An existing selection is kept across refreshes. Only an empty selection is replaced.
      if (m_assassinsListController.CurrentSelectedModel == null)
      {
        m_assassinsListController.SelectPortraitInstantlyByIndex(indexOfFirstPlayerWithData);
      }

      // Runs even when nothing new was selected, so the subtitle and m_controller are refreshed on
      // every update.
      UpdateCurrentSelectedRank(CurrentSelectedModel);
    }

    private void UpdateCurrentSelectedRank(UIAssassinBaseModel _model)
    {
      // The explicit cast leaves null as null. The null check below then skips both the subtitle
      // and the notification.
      var selectedPlayer = (UIAssassinLeaderboardUserDetailsModel)_model;
      if (selectedPlayer != null)
      {
        if (selectedPlayer.LeaderBoardUser != null)
        {
          m_subTitleController.UpdateTitle(selectedPlayer.LeaderBoardUser.userName);
        }
        else
        {
          // A selected player without leaderboard data clears the subtitle instead of keeping the
          // previous name.
          m_subTitleController.UpdateTitle(string.Empty);
        }

        // Passes itself so m_controller can read CurrentSelectedModel from the sender.
        m_controller.OnChanged(this);
      }
    }

    private void OnSelectionChanged(UIAssassinBaseModel _uiAssassinBaseModel)
    {
      UpdateCurrentSelectedRank(_uiAssassinBaseModel);
    }
  }
}
