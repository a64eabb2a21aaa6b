namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Text ids of fixed headlines; the texts are in the string table.
    /// </summary>
    public static class LocalizationConstants
    {
        public static readonly StringId LOC_ACHIEVEMENTS_HEADLINE = new StringId(20401);
    }
}
