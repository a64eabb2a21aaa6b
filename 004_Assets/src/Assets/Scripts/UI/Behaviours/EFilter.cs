namespace Assets.Scripts.UI.Behaviours
{
    /// <summary>
    /// Filter types for Profile State
    /// </summary>
    public enum EFilter
    {
        /// <summary>
        /// All applies no filter, while the other values restrict the profile view to one category.
        /// </summary>
        All,
        Equipment,
        Modules
    }
}
