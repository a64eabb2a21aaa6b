/*
 * Protobuf enum of achievement states with wire values 0 to 3. Locked, Claimable, COMPLETED,
 * Claimed and EAS_CLAIMED only reuse existing numbers, and none of them has a ProtoEnum attribute.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EAchievementState")]
    public enum EAchievementState
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"AchievementNotReached", Value=0)]
      AchievementNotReached = 0,
      Locked = AchievementNotReached,
            
      [global::ProtoBuf.ProtoEnum(Name=@"AchievementClaimable", Value=1)]
      AchievementClaimable = 1,
      Claimable = AchievementClaimable,
      /// <summary>
      /// Claimable and COMPLETED both equal 1, so a switch that lists both as case labels will not
      /// compile.
      /// </summary>
      COMPLETED = AchievementClaimable,
            
      [global::ProtoBuf.ProtoEnum(Name=@"AchievementClaimed", Value=2)]
      AchievementClaimed = 2,
      Claimed = AchievementClaimed,
      EAS_CLAIMED = AchievementClaimed,
      [global::ProtoBuf.ProtoEnum(Name=@"Read", Value=3)]
      Read = 3,
    }
}
