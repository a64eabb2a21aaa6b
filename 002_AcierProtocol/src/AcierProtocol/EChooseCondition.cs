/*
 * Protobuf enum of choose conditions with contiguous values 0 to 12. The first three members use
 * bare names, and members from value 3 onward carry the _EChooseCondition suffix.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EChooseCondition")]
    public enum EChooseCondition
    {
            
      /// <summary>
      /// Population holds 0, so default(EChooseCondition) and any never-assigned field of this type
      /// read as Population.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"Population", Value=0)]
      Population = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"KillType", Value=1)]
      KillType = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DeliverType", Value=2)]
      DeliverType = 2,
            
      /// <summary>
      /// KillType at 1 and KillEnemyType_EChooseCondition at 3 are separate wire values despite
      /// their similar names. Code that handles one does not cover the other.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"KillEnemyType_EChooseCondition", Value=3)]
      KillEnemyType_EChooseCondition = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CivilianType_EChooseCondition", Value=4)]
      CivilianType_EChooseCondition = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CourtesanType_EChooseCondition", Value=5)]
      CourtesanType_EChooseCondition = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DoctorType_EChooseCondition", Value=6)]
      DoctorType_EChooseCondition = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CaptivesType_EChooseCondition", Value=7)]
      CaptivesType_EChooseCondition = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ThievesType_EChooseCondition", Value=8)]
      ThievesType_EChooseCondition = 8,
            
      [global::ProtoBuf.ProtoEnum(Name=@"EscortType_EChooseCondition", Value=9)]
      EscortType_EChooseCondition = 9,
            
      [global::ProtoBuf.ProtoEnum(Name=@"TailType_EChooseCondition", Value=10)]
      TailType_EChooseCondition = 10,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Parkour_EChooseCondition", Value=11)]
      Parkour_EChooseCondition = 11,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Reinforcements_EChooseCondition", Value=12)]
      Reinforcements_EChooseCondition = 12
    }
}
