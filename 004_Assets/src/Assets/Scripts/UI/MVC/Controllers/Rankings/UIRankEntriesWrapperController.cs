/*
 * Binds an array of rank entry models to the rows of a list wrapper view. Initialize subscribes to
 * the wrapper's item-created and item-update events and then calls Init. UpdateRankEntries
 * replaces the array, sets the item count and resets the scroll position. Each update callback
 * passes the entry at the given index to that row's UIRankEntryController. The update callback
 * also tracks which row matches CurrentSelectedId. DestroyController removes both subscriptions
 * again.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using Assets.Scripts.UI.MVC.Models.Rankings;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.Utils.Development;
  using Assets.Scripts.UI.Utils.Extensions;
  using UnityEngine;

  public class UIRankEntriesWrapperController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIRankEntriesWrapperView m_rankEntriesWrapperView = default(UIRankEntriesWrapperView);

    private UIRankEntryBaseModel[] m_rankEntries = default(UIRankEntryBaseModel[]);

    public long CurrentSelectedId { get; set; }

    public UIRankEntryController CurrentSelected { get; set; }

    public void Initialize()
    {
      // Handlers are attached before Init so that any item the wrapper creates or updates during
      // Init already reaches them.
      m_rankEntriesWrapperView.Wrapper.OnUpdateItem += OnWraperItemUpdate;
      m_rankEntriesWrapperView.Wrapper.OnItemCreated += OnWrapperItemCreated;
      m_rankEntriesWrapperView.Wrapper.Init();
    }

    public void DestroyController()
    {
      m_rankEntriesWrapperView.Wrapper.OnUpdateItem -= OnWraperItemUpdate;
      m_rankEntriesWrapperView.Wrapper.OnItemCreated -= OnWrapperItemCreated;
    }

    public void UpdateRankEntries(UIRankEntryBaseModel[] _rankEntries)
    {
      // The array is stored before the count is set, because update callbacks index into it and
      // may run as the count changes.
      m_rankEntries = _rankEntries;
      m_rankEntriesWrapperView.SetItemCount(m_rankEntries.Length);
      m_rankEntriesWrapperView.ResetPosition();
    }

    private void OnWrapperItemCreated(Transform _transform)
    {
      var itemController = _transform.GetComponent<UIRankEntryController>();
      if (itemController != null)
      {
        itemController.UpdateItemAnchor(m_rankEntriesWrapperView.AnchorTarget);
      }
    }

    private void OnWraperItemUpdate(Transform _transform, int _index)
    {
      // _index must lie inside m_rankEntries. Before the first UpdateRankEntries the array is
      // still null.
      var rankEntry = m_rankEntries[_index];
      var entryController = _transform.GetComponent<UIRankEntryController>();
      entryController.UpdateRankController(rankEntry, _index);
      // Selection is matched against the entry's Position, not a user id. For example,
      // CurrentSelectedId 3 selects the row showing position 3. CurrentSelected is never cleared
      // here, so it keeps the last row that matched.
      var isSelected = CurrentSelectedId == rankEntry.Position;
      if (isSelected)
      {
        CurrentSelected = entryController;
      }
    }
  }
}
