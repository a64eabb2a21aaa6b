namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Extensions for event items; its callers only name it in a using alias, so it holds nothing yet.
    /// </summary>
    public static class EventItemExtension
    {
    }
}
