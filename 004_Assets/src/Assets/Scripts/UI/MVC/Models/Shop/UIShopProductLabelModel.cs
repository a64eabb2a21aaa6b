/*
 * Holds a shop product label's localization key, icon name and background name.
 */
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.MVC.Models.Shop
{
    public class UIShopProductLabelModel : UIModelBase
    {
        public StringId LocaKey;
        public string Icon;
        public string Background;
    }
}
