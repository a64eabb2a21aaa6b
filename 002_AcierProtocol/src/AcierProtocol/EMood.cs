/*
 * Defines the protobuf-net codes 0 to 8, with no gaps and no aliases, for mood settings. Daytime,
 * at 0, is the default.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMood")]
    public enum EMood
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Daytime", Value=0)]
        Daytime = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Nighttime", Value=1)]
        Nighttime = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Sunny", Value=2)]
        Sunny = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Stormy", Value=3)]
        Stormy = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Foggy", Value=4)]
        Foggy = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Afternoon", Value=5)]
        Afternoon = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Overcast", Value=6)]
        Overcast = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Dusk", Value=7)]
        Dusk = 7,
            
        /// <summary>
        /// The values are single codes, not bit flags, so one EMood field holds exactly one mood.
        /// For example, Stormy (3) cannot be combined with Nighttime (1), because 3 | 1 is 3 again.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Siege", Value=8)]
        Siege = 8
    }

}
