using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    /// <summary>
    /// Text ids the quest and event headers show; the texts are in the string table.
    /// </summary>
    public static class Static
    {
        public static readonly StringId NewQuestDescription = StringId.NewQuestDescription;
        public static readonly StringId NewRankQuestDescription = StringId.NewRankQuestDescription;
        public static readonly StringId NewEventHeaderDescription2 = StringId.NewEventHeaderDescription2;
    }
}
