/*
 * Fills the equipment slots of a previewed assassin, shows its model and tracks which slot's item
 * is selected. The slots are found among the children, including inactive ones, on first access to
 * EquipmentSlots. Assigning that property takes click listeners off the old array before it adds
 * them to the new one. A click on a slot clears the previous highlight, and closing or disabling
 * fades the avatar and closes the selected item.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;

namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
  public class UIAssassinEquipmentController : UIControllerBase
  {
    [UnityEngine.SerializeField]
    [Assets.Scripts.UI.Utils.Development.CheckAssigned]
    private UIAssassinModulePreviewController m_assassinModulePreview;

    private UIRewardItemController m_currentSelected;
    private UIAssassinEquipmentGearController[] m_equipmentSlots;

    public UIAssassinEquipmentGearController[] EquipmentSlots
    {
      // The getter assigns through the setter, so the first read also subscribes
      // OnEquipmentClicked to every slot.
      get { return m_equipmentSlots ?? (EquipmentSlots = GetComponentsInChildren<UIAssassinEquipmentGearController>(true)); }
      set
      {
        if (m_equipmentSlots != null)
        {
          UpdateListeners(false);
        }

        m_equipmentSlots = value;

        UpdateListeners(true);
      }
    }

    /// <summary>
    /// Clears the selection, loads each slot without comparing items, then places the avatar in the
    /// AssassinPreview placeholder before marking the controller initialised and showing it.
    /// </summary>
    public void InitializeController(AcierProtocol.Assassin _assassin)
    {
      m_currentSelected = null;

      for (int i = 0; i < EquipmentSlots.Length; i++)
      {
        EquipmentSlots[i].Initialize(_assassin, false);
      }

      CharacterAppearance _appearance = new CharacterAppearance(_assassin);
      UIAssassinRankDisplay.AssassinHandle _handle = new UIAssassinRankDisplay.AssassinHandle()
      {
        Appearance = _appearance,
        RawAssassin = _assassin,
        IsPlaceHolder = false
      };

      Scripts.UI.ScreenManager.SceenPlaceholder.UIPlaceholder _placeholder = Singleton<Scripts.UI.ScreenManager.UIScreenManager>.Instance.SceneData.Placeholders.GetPlaceholder(
          Scripts.UI.ScreenManager.SceenPlaceholder.UIPlaceholders.EPlaceholderType.AssassinPreview);

      m_assassinModulePreview.UpdateController(_handle, false, _placeholder);

      IsInitialized = true;
      Show();
    }

    /// <summary>
    /// Runs both from the preview popup's close and from OnDisableUnity, so it can run twice per
    /// close. The selection reference is kept, only its highlight is cleared.
    /// </summary>
    public void OnClosePopup()
    {
      m_assassinModulePreview.FadeAvatar(false, 0.1f);

      if (m_currentSelected != null)
      {
        m_currentSelected.IsHighlighted = false;
        m_currentSelected.Close();
      }
    }

    protected override void OnDisableUnity()
    {
      base.OnDisableUnity();
      OnClosePopup();
    }

    protected override void OnDestroyUnity()
    {
      base.OnDestroyUnity();
      EquipmentSlots = null;
    }

    private void Clear()
    {
      EquipmentSlots = null;
      m_assassinModulePreview.FadeAvatar(true, 0.1f);
    }

    private void UpdateListeners(bool _addListeners)
    {
      if (EquipmentSlots != null)
      {
        for (int i = 0; i < EquipmentSlots.Length; i++)
        {
          if (_addListeners)
          {
            EquipmentSlots[i].OnClicked += OnEquipmentClicked;
          }
          else
          {
            EquipmentSlots[i].OnClicked -= OnEquipmentClicked;
          }
        }
      }
    }

    /// <summary>
    /// Clicking the already-selected item leaves its highlight alone; a different item unhighlights
    /// the previous one.
    /// </summary>
    private void OnEquipmentClicked(UIRewardItemController _controller)
    {
      if (m_currentSelected != null && m_currentSelected != _controller)
      {
        m_currentSelected.IsHighlighted = false;
      }

      m_currentSelected = _controller;
    }

  }
}
