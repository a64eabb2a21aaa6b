namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Used for the advertisement banners ! (Overshadowed by the EBannerType for the UI shop).
    /// </summary>
    public enum EAdvertisementBannerType
    {
        /// <summary>
        /// Separate from EBannerType, which sets the layout of the shop.
        /// </summary>
        Standard,
        HappyHours,
        DirectPurchase,
    }
}
