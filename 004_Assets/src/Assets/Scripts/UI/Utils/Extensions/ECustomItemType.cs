namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// This is used for special items, like the custom event item type. 
    /// </summary>
    public enum ECustomItemType
    {
        /// <summary>
        /// None is the default, 0, and means the item has no special handling.
        /// </summary>
        None,
        EventScore
    }
}
