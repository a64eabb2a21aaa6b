/// <summary>
/// Explicit values have gaps, so keep them when serialized or stored.
/// </summary>
public enum eLinkType
{
    Invalid = -1,
    None = 0,
    JumpHorizontal = 1,
    JumpDown = 2,
    Climb = 3,
    Balance = 5,
    ToHayStack = 6,
    ClimbUpLadder = 10,
    ClimbDownLadder = 11,
    RunPassOver = 12,
    RunPassOverDown = 14,
    JumpHorizontalToWall = 15,
    ParkourSequence = 16
}
