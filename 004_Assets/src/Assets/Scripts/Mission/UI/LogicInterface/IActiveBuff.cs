namespace Assets.Scripts.Mission.UI.LogicInterface
{
    /// <summary>
    /// Read-only view of a buff for the UI.
    /// </summary>
    public interface IActiveBuff
    {
        int Id { get; }
        /// <summary>
        /// StartTime, EndTime and Duration are ints, matching the turn-based values used for
        /// skills.
        /// </summary>
        int StartTime { get; }
        int EndTime { get; }
        int Duration { get; }

        /// <summary>
        /// This enum cannot simply map the super.buffs as each one is effective with no real ID...
        /// </summary>
        EBuffType Type { get; }
    }
}
