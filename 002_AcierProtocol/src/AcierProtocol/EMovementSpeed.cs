/*
 * Defines the protobuf-net codes for movement speed: 0 to 4 rise from WalkSlow to Sprint, and 10
 * marks an invalid speed. Many alias names are mapped onto these six values. Only the six
 * attributed members define wire codes, and each alias serializes as the number it shares.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMovementSpeed")]
    public enum EMovementSpeed
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"WalkSlow", Value=0)]
        WalkSlow = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Walk", Value=1)]
        Walk = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"WalkFast", Value=2)]
        WalkFast = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Run", Value=3)]
        Run = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Sprint", Value=4)]
        Sprint = 4,
            
        /// <summary>
        /// At 10, Invalid and every alias of it, such as Idle and WalkUltraSlow, compare greater
        /// than Sprint (4). An ordered test such as speed &gt;= Run therefore also holds for them.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_EMovementSpeed", Value=10)]
        Invalid_EMovementSpeed = 10,
        // The names the game code uses for these speeds.
        Undefined = Invalid_EMovementSpeed,
        Invalid = Invalid_EMovementSpeed,
        INVALID = Invalid_EMovementSpeed,
        NoMove = Invalid_EMovementSpeed,
        Stand = Invalid_EMovementSpeed,
        Idle = Invalid_EMovementSpeed,
        Custom = Invalid_EMovementSpeed,
        IDLE = Invalid_EMovementSpeed,
        WalkUltraSlow = Invalid_EMovementSpeed,
        SlowWalk = WalkSlow,
        /// <summary>
        /// Slow is 1 (Walk) while SlowWalk is 0. WALK below is 2 (WalkFast), not 1, and Medium is 3
        /// (Run).
        /// </summary>
        Slow = Walk,
        Sneak = WalkSlow,
        Crawl = WalkSlow,
        Stance_Crouch = WalkSlow,
        ShuffleOutdoors = WalkSlow,
        ShuffleIndoors = WalkSlow,
        WALK = WalkFast,
        WalkNormal = Walk,
        Medium = Run,
        MS_Walk = Walk,
        EMovementSpeed_Walk = Walk,
        kNpc_WALK = Walk,
        Stance_Walk = Walk,
        Stance_Default = Walk,
        WalkingIndoors = Walk,
        LOW_PROFILE = Walk,
        WalkRunning = WalkFast,
        Jog = WalkFast,
        EMS_Jog = WalkFast,
        SneakA = WalkFast,
        HIGH_PROFILE = Run,
        Running = Run,
        MS_Run = Run,
        EMovementSpeed_Run = Run,
        kNpc_RUN = Run,
        Stance_Run = Run,
        Stance_GreedyRun = Run,
        Run_08 = Run,
        SPRINT = Sprint,
        SprintFast = Sprint,
    }

}
