/*
 * Mission lifecycle states, with NoMission as zero, so a default-initialised field reads as
 * NoMission.
 */
namespace Mission
{
    public enum EMissionState
    {
        NoMission,

        Loading,

        WaitingForGo,     // given by the player

        ShowIntroduction,

        ShowOutro,

        InProgress,

        Failed,

        Success,

        Reloading,

        Unloading,
    };
}
