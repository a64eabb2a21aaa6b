namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Layout of the banners in the UI shop.
    /// </summary>
    public enum EBannerType
    {
        /// <summary>
        /// The names give the banner's grid size, for example 1X2 or 1X1.
        /// </summary>
        Advertisement1X2,
        Advertisement1X1,
        EventBanner1X2,
        EventBanner1X1,
        EventBanner2X2,
        EventBanner1X,
    }
}
