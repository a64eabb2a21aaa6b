/*
 * Protobuf enum of challenge kinds with values 0 to 15. Each name ends in _EChallengeType, which
 * keeps it from clashing with the same value name in other enums of the package, since protobuf
 * scopes enum values as siblings of their enum.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EChallengeType")]
    public enum EChallengeType
    {
            
      /// <summary>
      /// Invalid_EChallengeType holds 0, so a default-constructed or never-assigned value reads as
      /// invalid rather than as a real challenge kind.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"Invalid_EChallengeType", Value=0)]
      Invalid_EChallengeType = 0,
            
      /// <summary>
      /// The named challenge kinds fill 1 through 15 with no gaps. The test 1 &lt;= (int)v
      /// &amp;&amp; (int)v &lt;= 15 therefore accepts exactly those kinds, and a member appended
      /// after TreasureChest_EChallengeType would take 16 and fall outside that test.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"HealthLimit_EChallengeType", Value=1)]
      HealthLimit_EChallengeType = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"KillTypeLimit_EChallengeType", Value=2)]
      KillTypeLimit_EChallengeType = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DontKillTypeLimit_EChallengeType", Value=3)]
      DontKillTypeLimit_EChallengeType = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoAssassination_EChallengeType", Value=4)]
      NoAssassination_EChallengeType = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoCombat_EChallengeType", Value=5)]
      NoCombat_EChallengeType = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoDoctor_EChallengeType", Value=6)]
      NoDoctor_EChallengeType = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoFleeing_EChallengeType", Value=7)]
      NoFleeing_EChallengeType = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoHidingSpots_EChallengeType", Value=8)]
      NoHidingSpots_EChallengeType = 8,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoKill_EChallengeType", Value=9)]
      NoKill_EChallengeType = 9,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoSkills_EChallengeType", Value=10)]
      NoSkills_EChallengeType = 10,
            
      [global::ProtoBuf.ProtoEnum(Name=@"OnlyAssassinations_EChallengeType", Value=11)]
      OnlyAssassinations_EChallengeType = 11,
            
      [global::ProtoBuf.ProtoEnum(Name=@"StayAnonymous_EChallengeType", Value=12)]
      StayAnonymous_EChallengeType = 12,
            
      [global::ProtoBuf.ProtoEnum(Name=@"StayUndetected_EChallengeType", Value=13)]
      StayUndetected_EChallengeType = 13,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TimeLimit_EChallengeType", Value=14)]
      TimeLimit_EChallengeType = 14,
            
      /// <summary>
      /// TreasureChest_EChallengeType is the last member and has no trailing comma, so appending a
      /// member means adding a comma here.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"TreasureChest_EChallengeType", Value=15)]
      TreasureChest_EChallengeType = 15
    }
}
