/*
 * Provides predicates that the inventory screen uses as its current filter when it builds the
 * visible item list. Each filter except FilterAll rejects null items and items without an element.
 * The forge filters also keep the buy-blueprint slot even though it has no element.
 */
using AcierProtocol;
using static AcierProtocol.Item;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    public static class ItemFilters
    {
        public static bool FilterAll(InventoryItemBase _item)
        {
            return true;
        }

        public static bool FilterModules(InventoryItemBase _item)
        {
            return _item != null && _item.Element != null && _item.Element.IsModule();
        }

        public static bool FilterEquipment(InventoryItemBase _item)
        {
            return _item != null && _item.Element != null && _item.Element.IsItem();
        }

        public static bool FilterForgeItems(InventoryItemBase _item)
        {
            // The blueprint-purchase slot passes even without an element, so the forge view always
            // keeps it.
            return _item != null && ((_item.Element != null && _item.Element.VisibleForForge()) || _item is BuyBluePrintSlot);
        }
        
        public static bool FilterForgeItemsNoBluePrints(InventoryItemBase _item)
        {
            return _item != null && ((_item.Element != null && _item.Element.VisibleForForge() && !_item.Element.IsBlueprint()) || _item is BuyBluePrintSlot);
        }
    }
}
