/*
 * Carries a name and a float value as a Protocol Buffers message through protobuf-net, the name
 * under tag 1 and the value under tag 2. Fields read from the wire that match neither tag are kept
 * in an extension object instead of being dropped.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GlobalVariable")]
    public class GlobalVariable : global::ProtoBuf.IExtensible
    {
        private float _value;

        /// <summary>
        /// Created on demand by protobuf-net to hold unknown fields, so a message read and written
        /// again still carries them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        private string _name = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// FixedSize writes the float as four bytes after its tag; a value of 0 equals the
        /// DefaultValue and is left off the wire.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float value
        {
            get => _value;
            set => _value = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
