/*
 * Wraps a list of MissionDefinition messages under tag 1 so a whole set of missions can be read or
 * written as one message. The list keeps wire order and holds no index or key; finding an entry
 * means scanning the array. The setter copies elements into the stored array and throws on null.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionDefinitionMap")]
    public class MissionDefinitionMap : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        private global::AcierProtocol.MissionDefinition[] _mapping = {};
        [global::ProtoBuf.ProtoMember(1, Name = @"mapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.MissionDefinition[] mapping
        {
            get { return _mapping; }
            set
            {
                Array.Resize(ref _mapping, value.Length);
                value.CopyTo(_mapping, 0);
            }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
