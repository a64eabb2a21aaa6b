/*
 * Binds one serialized inventory slot to a reward-item display and forwards highlight state and
 * the click delegate to that item. Initialize shows the assassin's item in the slot, or an icon
 * for the empty slot chosen through the slot's item category. The boost slot, and any slot whose
 * category has no description, fall back to "aUI_icon_boost".
 */
using AcierProtocol;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using System;
using SolraDor.Utils;

namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
  public class UIAssassinEquipmentGearController : UIControllerBase
  {
    [UnityEngine.SerializeField]
    private EInventorySlot m_equipmentSlot;

    [UnityEngine.SerializeField]
    private UIRewardItemController m_rewardItem;

    public bool IsHighlighted
    {
      get { return m_rewardItem.IsHighlighted; }
      set { m_rewardItem.IsHighlighted = value; }
    }

    /// <summary>
    /// Because the property reads and writes the item's delegate, a += on it puts the handler on
    /// the reward item itself.
    /// </summary>
    public Action<UIRewardItemController> OnClicked
    {
      get { return m_rewardItem.OnClicked; }
      set { m_rewardItem.OnClicked = value; }
    }

    /// <summary>
    /// An empty slot gets only an icon; a filled slot passes _compareItemToCurrentAssassin through
    /// to the item display.
    /// </summary>
    public void Initialize(AcierProtocol.Assassin _assassin, bool _compareItemToCurrentAssassin)
    {
      m_rewardItem.MoveInfoPopupToTarget = false;
      InventoryElement _item = _assassin.GetElementForSlot(m_equipmentSlot);
      if (_item == null)
      {
        m_rewardItem.Initialize(GetItemSlotIcon());
      }
      else
      {
        m_rewardItem.Initialize(_item, true, _compareItemToCurrentAssassin);
      }
    }

    /// <summary>
    /// Example: Bearing1 maps to Boots, and the Boots description's IconName is returned; the Boost
    /// slot skips the lookup and returns "aUI_icon_boost".
    /// </summary>
    private string GetItemSlotIcon()
    {
      if (m_equipmentSlot != EInventorySlot.EInventorySlot_Boost)
      {
        ItemCategoryDescription _description;
        if (UIDataMapper.Instance.ItemCategoryDescriptions.TryGetValue((int)GetItemCategoryByItemSlot(), out _description))
        {
          return _description.IconName;
        }
      }
      return "aUI_icon_boost";
    }

    /// <summary>
    /// Slots not listed here, such as Boost, fall through to Insignia.
    /// </summary>
    private Item.EItemCategory GetItemCategoryByItemSlot()
    {
      switch (m_equipmentSlot)
      {
      case EInventorySlot.EInventorySlot_DecayRune:
        return Item.EItemCategory.Insignia;

      case EInventorySlot.EInventorySlot_DecayType:
        return Item.EItemCategory.Shoulder;

      case EInventorySlot.EInventorySlot_Bearing1:
        return Item.EItemCategory.Boots;

      case EInventorySlot.EInventorySlot_Bearing2:
        return Item.EItemCategory.Legs;

      case EInventorySlot.EInventorySlot_Bearing3:
        return Item.EItemCategory.Chest;

      case EInventorySlot.EInventorySlot_Bearing4:
        return Item.EItemCategory.Arms;

      case EInventorySlot.EInventorySlot_Gear1:
        return Item.EItemCategory.Sword;

      case EInventorySlot.EInventorySlot_Gear2:
        return Item.EItemCategory.Outfit;
      }

      return Item.EItemCategory.Insignia;
    }
  }
}
