/*
 * Tree node for an accordion category. It holds child categories, sorts the whole tree by SortId,
 * recomputes own and total counts bottom up, and clears unread state and counts through all
 * levels. Children are added only through Add and exposed read-only.
 */
namespace Assets.Scripts.UI.MVC.Models.Accordion
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using Assets.Scripts.UI.Localization;
  using UnityEngine;

  public class UIAccordionCategoryBaseModel : UIModelBase
  {
    public string Id;

    public int SortId;

    public bool IsUnread;

    public bool IsLocked;

    public int OwnCount;

    public int TotalCount;

    public StringId NameId = StringId.Invalid;

    public string NameIconName = string.Empty;

    /// <summary>
    /// The selected color is the same RGBA value the rank header uses. The deselected color is
    /// plain white.
    /// </summary>
    private static readonly Color s_selectedTextColor = new Color32(6, 88, 102, 255);

    private static readonly Color s_deselectedTextColor = new Color32(255, 255, 255, 255);

    private readonly List<UIAccordionCategoryBaseModel> m_subCategories = new List<UIAccordionCategoryBaseModel>();

    public ReadOnlyCollection<UIAccordionCategoryBaseModel> SubCategories
    {
      get
      {
        // AsReadOnly returns a wrapper over the live list, so later Add calls show through it.
        return m_subCategories.AsReadOnly();
      }
    }

    public virtual Color SelectedTextColor
    {
      get
      {
        return s_selectedTextColor;
      }
    }

    public virtual Color DeselectedTextColor
    {
      get
      {
        return s_deselectedTextColor;
      }
    }

    public void Sort()
    {
      // List.Sort is not stable, so children with equal SortId may come out in any order. Each
      // child is then sorted recursively.
      m_subCategories.Sort(SortItems);
      for (int i = 0; i < m_subCategories.Count; i++)
      {
        m_subCategories[i].Sort();
      }
    }

    public virtual void Add(UIAccordionCategoryBaseModel _achievement)
    {
      m_subCategories.Add(_achievement);
    }

    public virtual void UpdateProgress()
    {
      // OwnCount is the number of direct children. TotalCount adds each child's TotalCount after
      // the child recomputes. Example: children A (3 leaf children) and B (none) give A.TotalCount
      // 3, so this node gets OwnCount 2 and TotalCount 2+3=5.
      OwnCount = m_subCategories.Count;
      TotalCount = OwnCount;
      for (int i = 0; i < m_subCategories.Count; i++)
      {
        var child = m_subCategories[i];
        child.UpdateProgress();
        TotalCount += child.TotalCount;
      }
    }

    public virtual void ClearDynamicData()
    {
      IsUnread = false;
      for (var i = 0; i < m_subCategories.Count; i++)
      {
        var child = m_subCategories[i];
        child.ClearDynamicData();
      }

      // Counts are zeroed rather than recomputed, so UpdateProgress must run again to restore
      // them.
      OwnCount = 0;
      TotalCount = 0;
    }

    private static int SortItems(UIAccordionCategoryBaseModel _entryA, UIAccordionCategoryBaseModel _entryB)
    {
      return _entryA.SortId.CompareTo(_entryB.SortId);
    }
  }
}
