/*
 * Carries only the era, mood and region enums of a location as a small protobuf-net message under
 * tags 1 to 3, the same three values Location holds under tags 7 to 9. Each goes on the wire as a
 * varint and is skipped when it equals its DefaultValue, so a set holding EEra_None, Daytime and
 * Animus writes nothing but any kept unknown fields.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LocationSet")]
    public class LocationSet : global::ProtoBuf.IExtensible
    {
        private global::AcierProtocol.EEra _era;

        private global::AcierProtocol.EMood _mood;

        private global::AcierProtocol.ERegion _region;

        /// <summary>
        /// Holds fields from the wire that match no member here, so they survive a read and
        /// rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EEra.EEra_None)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"era", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EEra era
        {
            get => _era;
            set => _era = value;
        }

        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EMood.Daytime)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mood", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EMood mood
        {
            get => _mood;
            set => _mood = value;
        }

        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.ERegion.Animus)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"region", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.ERegion region
        {
            get => _region;
            set => _region = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
