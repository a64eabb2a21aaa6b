/*
 * Protobuf enum of seven blueprint kinds numbered 1 to 7 with no member at 0. As a result
 * default(EBlueprintType) has no name, and Enum.IsDefined returns false for it.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EBlueprintType")]
    public enum EBlueprintType
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintWeapon", Value=1)]
      BlueprintWeapon = 1,
      /// <summary>
      /// HAT is an alias that shares the value 1 with BlueprintWeapon and has no ProtoEnum
      /// attribute of its own.
      /// </summary>
      HAT = BlueprintWeapon,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintBoots", Value=2)]
      BlueprintBoots = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintLegs", Value=3)]
      BlueprintLegs = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintChest", Value=4)]
      BlueprintChest = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintArms", Value=5)]
      BlueprintArms = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintShoulder", Value=6)]
      BlueprintShoulder = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"BlueprintInsignia", Value=7)]
      BlueprintInsignia = 7
    }
}
