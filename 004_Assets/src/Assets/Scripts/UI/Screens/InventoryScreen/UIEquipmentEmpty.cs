namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using AcierProtocol;

    /// <summary>
    /// Script responsible for equipment category that has been filled with empty icon.
    /// </summary>
    public class UIEquipmentEmpty : UIEquipmentGear
    {
        /// <summary>
        /// Gets a value indicating if current element is empty or not.
        /// </summary>
        public override bool Empty
        {
            get
            {
                // Always empty, never selectable and never holds an element. Clicks therefore
                // never reach OnClickCallback, and PlaySlotUnlockAnim takes its no-item branch.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating if this element can be selected.
        /// </summary>
        public override bool Selectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets inventory element for this category.
        /// </summary>
        public override InventoryElement InventoryElement
        {
            get
            {
                return null;
            }
        }

        #region UIEquipmentGear

        /// <summary>
        /// Called when screen has been initialized.
        /// </summary>
        /// <param name="_data">Data passed.</param>
        protected override void DoInitialize(UIInventoryScreenData _data)
        {
            // Base runs first so ScreenData is set. The icon is then replaced with the
            // reserved-slot icon and made unclickable.
            base.DoInitialize(_data);

            IconItem.ReservedSlotIcon();
            IconItem.Clickable = false;
        }

        #endregion
    }
}
