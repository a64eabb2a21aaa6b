/*
 * Enumerations for entity filters, buff durations, detection ranges and the continuous notoriety
 * sources of the game and of NPCs.
 */
namespace Assets.Scripts.Mission.Logic
{
    public enum EEntityFilterType
    {
        Invalid = -1,
        UpdateableEntities,
        /// <summary>
        /// Count is 1, one past the last real filter, so it equals the number of filters.
        /// </summary>
        Count
    }
    public enum EBuffDurationType
    {
        Invalid = -1,
        Finite,
        Infinite,

        /// <summary>
        /// Turns equals Finite (0), so a duration counted in turns is stored as Finite.
        /// </summary>
        Turns = Finite,
    }
    public enum EDetectionRange
    {
        Close,
        Normal,
        Extended,
        FarAway
    }
    public enum ENotorietyGameContinuous
    {
        HidingInStalkingZone = 0,
        HidingInObject,
        HidingInPatrol,
        Unseen        
    }
    public enum ENotorietyNpcContinuous
    {
        WalkInAwarenessLow = 0,
        RunInAwarenessLow,
        WalkInAwarenessHigh,
        RunInAwarenessHigh,
        RestrictedArea,
        Combat,
    }
}
