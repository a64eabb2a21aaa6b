/*
 * Defines the shared contract for every entry in the inventory grid: its sort order, whether it
 * can be selected or clicked, its optional inventory element, and how it draws itself and handles
 * a click.
 */
using AcierProtocol;
using static AcierProtocol.Item;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    public abstract class InventoryItemBase
    {
        protected UIInventoryScreenData ScreenData { get; private set; }

        protected InventoryItemBase(UIInventoryScreenData _data)
        {
            ScreenData = _data;
        }

        public abstract bool Selectable { get; }
        public abstract bool Clickable { get; }
        public abstract InventoryElement Element { get; }
        public abstract void Render(UIInventoryItemView _view);
        public abstract void Clicked(Transform _transform);
        public abstract int Order { get; }
    }
}
