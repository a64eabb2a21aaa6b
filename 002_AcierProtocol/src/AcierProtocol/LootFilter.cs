/*
 * Pairs a loot template name with an optional LootTypes message, under tags 1 and 2. The name
 * starts as an empty string, which is its DefaultValue and so is not written; lootTypes stays null
 * unless set or read, and while null it is left off the wire.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LootFilter")]
    public class LootFilter : global::ProtoBuf.IExtensible
    {
        private global::AcierProtocol.LootTypes _lootTypes;

        private global::ProtoBuf.IExtension extensionObject;
        private string _lootTemplateName = "";
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"lootTemplateName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string lootTemplateName
        {
            get => _lootTemplateName;
            set => _lootTemplateName = value;
        }

        /// <summary>
        /// Written as a nested length-prefixed message; a non-null instance is written even when
        /// all its arrays are empty, as a zero-length body.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"lootTypes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::AcierProtocol.LootTypes lootTypes
        {
            get => _lootTypes;
            set => _lootTypes = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
