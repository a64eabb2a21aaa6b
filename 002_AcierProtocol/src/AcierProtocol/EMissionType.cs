/*
 * Defines the protobuf-net codes 0 to 3 for mission types. Each code has several alias names that
 * share its value.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionType")]
    public enum EMissionType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Animus_EMissionType", Value=0)]
        Animus_EMissionType = 0,
        Animus = Animus_EMissionType,
        EMISSIONTYPE_ANIMUS = Animus_EMissionType,
        EMT_Lobby = Animus_EMissionType,
        Freeroaming = Animus_EMissionType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Mission_EMissionType", Value=1)]
        Mission_EMissionType = 1,
        MissionNormal = Mission_EMissionType,
        Story = Mission_EMissionType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Template_EMissionType", Value=2)]
        Template_EMissionType = 2,
        StoryIntro = Template_EMissionType,
            
        /// <summary>
        /// EMISSIONTYPE_MAX, Mission_Invalid and None all equal 3, the highest code. With four
        /// names on 3, ToString may return any of them, so comparing values is reliable and
        /// comparing strings is not.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"None_EMissionType", Value=3)]
        None_EMissionType = 3,
        EMISSIONTYPE_MAX = None_EMissionType,
        Mission_Invalid = None_EMissionType,
        None = None_EMissionType,
    }

}
