using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    /// <summary>
    /// Text ids the leaderboard pages show; the texts are in the string table.
    /// </summary>
    public static class LocalizationIDs
    {
        public static readonly StringId UI_LEADERBOARD_X_SCREEN_PAGE_TITLE = StringId.UI_LEADERBOARD_X_SCREEN_PAGE_TITLE;
    }
}
