/*
 * Protobuf enum of comparison operators that behave as bits, with Less 1, Equal 2 and Greater 4.
 * LessEqual 3 is 1|2, Unequal 5 is 1|4 and GreaterEqual 6 is 2|4, so (value & 2) != 0 tells
 * whether equality passes. Nothing is defined at 0.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"ECompare")]
    public enum ECompare
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"Less", Value=1)]
      Less = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Equal", Value=2)]
      Equal = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"LessEqual", Value=3)]
      LessEqual = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Greater", Value=4)]
      Greater = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Unequal", Value=5)]
      Unequal = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"GreaterEqual", Value=6)]
      GreaterEqual = 6
    }
}
