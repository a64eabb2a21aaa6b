/// <summary>
/// Link kinds where many names alias one number, so aliases compare equal and cannot share a switch
/// with their originals.
/// </summary>
public enum eLinkType
{
    Invalid = -1,
    None = 0,
    Undefined = None,
    NONE = None,
    NORMAL = None,
    JumpHorizontal = 1,
    Jump = JumpHorizontal,
    JumJump = JumpHorizontal,
    HurdleLink = JumpHorizontal,
    JumpDown = 2,
    DROP_DOWN = JumpDown,
    Fall = JumpDown,
    Climb = 3,
    CLIMB = Climb,
    ClimbLink = Climb,
    ACCESS = Climb,
    Rebound = Climb,
    /// <summary>
    /// Values 4, 7 to 9 and 13 have no name, so casting those integers gives unnamed values.
    /// </summary>
    Balance = 5,
    ToHayStack = 6,
    Custom = ToHayStack,
    ClimbUpLadder = 10,
    ClimbDownLadder = 11,
    RunPassOver = 12,
    Parkour = RunPassOver,
    Vault = RunPassOver,
    RunPassOverDown = 14,
    RunOverEdge = RunPassOverDown,
    VaultDown = RunPassOverDown,
    JumpHorizontalToWall = 15,
    HJUMP = JumpHorizontalToWall,
    ParkourSequence = 16,
    CIVILIAN_COVER = 17,
    DropAsset = 18
}
