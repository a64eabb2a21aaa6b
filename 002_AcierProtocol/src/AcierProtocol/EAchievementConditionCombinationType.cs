/*
 * Protobuf enum with two members, CombinationTypeAll = 0 and CombinationTypeOne = 1, so
 * default(EAchievementConditionCombinationType) is CombinationTypeAll.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EAchievementConditionCombinationType")]
    public enum EAchievementConditionCombinationType
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"CombinationTypeAll", Value=0)]
      CombinationTypeAll = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CombinationTypeOne", Value=1)]
      CombinationTypeOne = 1
    }
}
