namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Ids of the inventory screen's texts.
    /// </summary>
    public static class StringIdLegacy
    {
        public const int STR_SPACE_SECURED = 440;
        public const int STR_SELECTED_CATEGORIES = 441;
        public const int STR_SHOW_ALL = 442;
    }
}
