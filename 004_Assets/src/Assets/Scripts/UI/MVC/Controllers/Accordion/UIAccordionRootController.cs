/*
 * Builds and maintains a tree of accordion tabs from a category model, reusing hidden tab objects
 * before it instantiates new ones from prefabs. Each update hides every known tab, then walks the
 * model depth-first, reactivating or creating one tab per node and collecting the tables that must
 * be laid out. Clicks go through OnClickedTab to SelectTab, which toggles categories open, moves
 * the highlighter for entries, raises OnSelectionChanged and restarts alignment. The alignment
 * coroutine repositions all collected tables each frame until about 0.8 seconds of frame time have
 * built up, and it shares m_delayLayoutUpdateTimer with StartAlignment.
 */
using Assets.Scripts.UI.MVC.Models.Accordion;
using Assets.Scripts.UI.Behaviours.AccordionTab;
using Assets.Scripts.UI.MVC.UIView.Accordion;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Accordion
{
  public class UIAccordionRootController : UIControllerBase
  {
    /// <summary>
    /// Seconds of summed deltaTime after which AlignElements stops; a StartAlignment call while it
    /// runs resets the sum, which stretches the window.
    /// </summary>
    private const float c_layoutUpdateTimer = 0.8f;

    [UnityEngine.SerializeField]
    [Assets.Scripts.UI.Utils.Development.CheckAssigned]
    private UIAccordionRootView m_accordionRootView;

    /// <summary>
    /// Every tab created at any layer, in post-order (a category is added after its own entries);
    /// OnDestroyUnity unhooks click handlers from these.
    /// </summary>
    private readonly List<UIAccordionBaseTab> m_children = new List<UIAccordionBaseTab>();
    /// <summary>
    /// Tabs created with no parent category, searched when a layer-0 tab is to be reused.
    /// </summary>
    private readonly List<UIAccordionBaseTab> m_firstLayerOfCategory = new List<UIAccordionBaseTab>();
    /// <summary>
    /// Rebuilt on every update: the root table first, then the child table of each category that
    /// has subcategories.
    /// </summary>
    private readonly List<UITable> m_tables = new List<UITable>();

    public Action<UIAccordionBaseTab> OnSelectionChanged;
    /// <summary>
    /// Time summed by the running AlignElements; StartAlignment treats a value above zero as
    /// "alignment already running".
    /// </summary>
    private float m_delayLayoutUpdateTimer;
    private UIAccordionCategoryBaseModel m_rootModel;

    public UIAccordionBaseTab CurrentSelectedTab { get; set; }

    /// <summary>
    /// The second PrepareAccordionBeforeUpdate hides every tab again after building, so the objects
    /// exist but stay hidden until a later update reactivates them.
    /// </summary>
    public void PreInitialize(UIAccordionCategoryBaseModel _rootModel)
    {
      m_rootModel = _rootModel;
      UpdateAccordionn();
      PrepareAccordionBeforeUpdate();
    }

    public void Initialize(UIAccordionCategoryBaseModel _rootModel)
    {
      m_rootModel = _rootModel;
      UpdateAccordionn();
    }

    /// <summary>
    /// Entries come before their category in m_children, so the type check skips them; nothing is
    /// selected if no visible, unlocked category exists.
    /// </summary>
    public void SelectFirstAvailableCategoryTab()
    {
      for (int i = 0; i < m_children.Count; i++)
      {
        UIAccordionBaseTab _child = m_children[i];

        UIAccordionCategoryTab _tab = _child as UIAccordionCategoryTab;
        if (_child.gameObject.activeSelf && _tab != null && _tab.IsLocked == false)
        {
          SelectTab(_tab);
          break;
        }
      }
    }

    protected override void OnEnableUnity()
    {
      base.OnEnableUnity();

      // Unity stops coroutines when the object is disabled, which can leave a nonzero timer;
      // clearing it lets StartAlignment launch a fresh coroutine.
      m_delayLayoutUpdateTimer = 0f;
      StartAlignment();
    }

    protected override void OnDestroyUnity()
    {
      base.OnDestroyUnity();
      CurrentSelectedTab = null;
      for (int i = 0; i < m_children.Count; i++)
      {
        UIAccordionBaseTab _child = m_children[i];
        // Destroyed Unity objects compare equal to null, so tabs already torn down are skipped.
        if (_child == null)
        {
          continue;
        }
        UIButton _childButton = _child.GetComponent<UIButton>();
        if (_childButton != null)
        {
          EventDelegate.Remove(_child.GetComponent<UIButton>().onClick, OnClickedTab);
        }
      }
      m_children.Clear();
      m_firstLayerOfCategory.Clear();
      m_accordionRootView.ClearTable();
      m_tables.Clear();
    }

    /// <summary>
    /// Tabs whose model node still exists are reactivated during the walk; any left over stay
    /// hidden.
    /// </summary>
    private void UpdateAccordionn()
    {
      PrepareAccordionBeforeUpdate();

      m_tables.Clear();
      m_tables.Add(m_accordionRootView.RootTable);

      for (int i = 0; i < m_rootModel.SubCategories.Count; i++)
      {
        CreateOrUpdateAccordionn(null, m_accordionRootView.ViewRoot, m_rootModel.SubCategories[i], 0);
      }
      m_accordionRootView.UpdateTable();
    }

    private void PrepareAccordionBeforeUpdate()
    {
      for (int i = 0; i < m_children.Count; i++)
      {
        m_children[i].gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Example: root holding category A with entries a1 and a2, built for the first time, gives
    /// m_children = [a1, a2, A] and m_tables = [root, A.ChildTable]. Children are handled before
    /// this tab's data is set, so a category's table follows its descendants' tables.
    /// </summary>
    private void CreateOrUpdateAccordionn(UIAccordionCategoryTab _categoryTab, UIRect _anchorTarget, UIAccordionCategoryBaseModel _dataNode, int _layer)
    {
      UIAccordionBaseTab _tab = GetChildByLayer(_categoryTab, _layer);
      bool _createTab = _tab == null;

      if (_createTab)
      {
        _tab = CreateAndSetupAccordionByLayer(_layer, _categoryTab, _anchorTarget);

        // Only parentless tabs are layer 0, and only they are recorded for later reuse lookups.
        if (_categoryTab == null)
        {
          m_firstLayerOfCategory.Add(_tab);
        }
      }

      if (_dataNode.SubCategories.Count > 0)
      {
        int _nextLayer = _layer + 1;

        UIAccordionCategoryTab _categoryParentTab = _tab.GetComponent<UIAccordionCategoryTab>();
        for (int i = 0; i < _dataNode.SubCategories.Count; i++)
        {
          CreateOrUpdateAccordionn(_categoryParentTab, _tab.GetComponent<UIRect>(), _dataNode.SubCategories[i], _nextLayer);
        }

        m_tables.Add(_categoryParentTab.ChildTable);
      }

      // A new tab is initialised and recorded once; a reused tab only gets new data and is shown
      // again, since it was hidden by PrepareAccordionBeforeUpdate.
      if (_createTab)
      {
        _tab.SetDisplayData(_dataNode);
        _tab.Init(false);
        m_children.Add(_tab);
      }
      else
      {
        _tab.SetDisplayData(_dataNode);
        _tab.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Searches the parent's child table, or the layer-0 list, for the first hidden tab. A reused
    /// tab is reactivated before this method runs for its next sibling, so siblings never get the
    /// same object.
    /// </summary>
    private UIAccordionBaseTab GetChildByLayer(UIAccordionCategoryTab _categoryTab, int _layer)
    {
      if (_categoryTab != null)
      {
        Transform _categoryTransform = _categoryTab.ChildTable.transform;
        for (int i = 0; i < _categoryTransform.childCount; i++)
        {
          UIAccordionBaseTab _tab = GetNotActiveAccordionTabByLayer(_categoryTransform.GetChild(i).gameObject, _layer);
          if (_tab != null)
          {
            return _tab;
          }
        }
      }
      else
      {
        for (int i = 0; i < m_firstLayerOfCategory.Count; i++)
        {
          UIAccordionBaseTab _tab = GetNotActiveAccordionTabByLayer(m_firstLayerOfCategory[i].gameObject, _layer);
          if (_tab != null)
          {
            return _tab;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Layer 0 expects a category component, deeper layers an entry component; an active object, or
    /// one without that component, gives null.
    /// </summary>
    private UIAccordionBaseTab GetNotActiveAccordionTabByLayer(GameObject _object, int _layer)
    {
      if (_object.activeSelf == false)
      {
        if (_layer == 0)
        {
          return _object.GetComponent<UIAccordionCategoryTab>();
        }
        return _object.GetComponent<UIAccordionEntryTab>();
      }
      return null;
    }

    /// <summary>
    /// Layer 0 clones the category prefab into the root table; deeper layers clone the entry prefab
    /// into the parent's child table. The clone is anchored to _anchorTarget and its UIButton click
    /// is hooked, so the prefab must carry a UIButton.
    /// </summary>
    private UIAccordionBaseTab CreateAndSetupAccordionByLayer(int _layer, UIAccordionCategoryTab _parentTab, UIRect _anchorTarget)
    {
      UITable _table = _parentTab == null ? m_accordionRootView.RootTable : _parentTab.ChildTable;

      UIAccordionBaseTab _source = m_accordionRootView.CategoryTabPrefab;
      if (_layer > 0)
      {
        _source = m_accordionRootView.EntryTabPrefab;
      }

      GameObject _copyObject = _table.gameObject.AddChild(_source.gameObject);
      UIAccordionBaseTab _copyTab = _copyObject.GetComponent<UIAccordionBaseTab>();
      _copyTab.UpdateTabAnchors(_anchorTarget);

      EventDelegate.Add(_copyTab.GetComponent<UIButton>().onClick, OnClickedTab);
      return _copyTab;
    }

    private void OnClickedTab()
    {
      // UIButton.current is the NGUI button whose onClick is firing, which maps the click back to
      // its tab.
      UIAccordionBaseTab _buttonSource = UIButton.current.GetComponent<UIAccordionBaseTab>();
      SelectTab(_buttonSource);
    }

    /// <summary>
    /// A new target clears the old highlight (hidden at once after a category, tweened out after an
    /// entry). A category then toggles open; an entry gets the highlighter at its y position.
    /// Clicking the same category again toggles it; the same entry changes nothing but still
    /// realigns and raises the event.
    /// </summary>
    private void SelectTab(UIAccordionBaseTab _tabToBeSelected)
    {
      UIAccordionCategoryTab _current_category = CurrentSelectedTab as UIAccordionCategoryTab;

      if (_tabToBeSelected != CurrentSelectedTab)
      {
        if (CurrentSelectedTab != null)
        {
          if (_current_category != null)
          {
            m_accordionRootView.SetTabHighlighterVisibility(false);
          }
          else
          {
            m_accordionRootView.PlayTabHighlighterTween(false);
          }
        }

        UIAccordionCategoryTab _categoryTab = _tabToBeSelected as UIAccordionCategoryTab;
        if (_categoryTab)
        {
          _categoryTab.IsOpend = !_categoryTab.IsOpend;
        }
        else
        {
          m_accordionRootView.SetTabHighlighterVisibility(true);
          m_accordionRootView.UpdateTabHighlighterLocation(_tabToBeSelected.transform.position.y);
          m_accordionRootView.PlayTabHighlighterTween(true);
        }

        _tabToBeSelected.IsActivated = true;
        if (CurrentSelectedTab != null)
        {
          CurrentSelectedTab.IsActivated = false;
        }
      }
      else
      {
        if (CurrentSelectedTab != null && _current_category)
        {
          _current_category.IsOpend = !_current_category.IsOpend;
        }
      }

      // Opening or closing changes table heights, so layout restarts on every selection.
      StartAlignment();
      CurrentSelectedTab = _tabToBeSelected;

      if (OnSelectionChanged != null)
      {
        OnSelectionChanged(CurrentSelectedTab);
      }
    }

    /// <summary>
    /// Starts a coroutine only when none is counting; otherwise restarting the count extends the
    /// running one by another 0.8 s.
    /// </summary>
    private void StartAlignment()
    {
      if (m_delayLayoutUpdateTimer <= 0f)
      {
        StartCoroutine(AlignElements());
      }
      else
      {
        m_delayLayoutUpdateTimer = 0f;
      }
    }

    /// <summary>
    /// At 60 fps (about 0.0167 s per frame) the sum passes 0.8 after about 49 frames. Each pass
    /// repositions every table and then pulls the scroll view back within bounds.
    /// </summary>
    private IEnumerator AlignElements()
    {
      m_delayLayoutUpdateTimer = 0f;

      while (true)
      {
        yield return new WaitForEndOfFrame();
        m_delayLayoutUpdateTimer += UnityEngine.Time.deltaTime;
        for (var i = 0; i < m_tables.Count; i++)
        {
          m_tables[i].Reposition();
        }

        m_accordionRootView.RepositionScrollViewIfOutofBounds();

        if (m_delayLayoutUpdateTimer > c_layoutUpdateTimer)
        {
          m_delayLayoutUpdateTimer = 0f;
          yield break;
        }
      }
    }
  }
}
