/*
 * Pairs an objective type with an integer difficulty under tags 1 and 2. Both are varints and both
 * are left off the wire when they equal their DefaultValue; unknown tags are kept in the extension
 * object.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ObjectiveDifficultyPair")]
    public class ObjectiveDifficultyPair : global::ProtoBuf.IExtensible
    {
        private global::AcierProtocol.EObjectiveType _objectiveBaseType = default;
        private int _difficulty;

        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"objectiveBaseType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EObjectiveType.Deliver_EObjectiveType)]
        public global::AcierProtocol.EObjectiveType objectiveBaseType
        {
            get => _objectiveBaseType;
            set => _objectiveBaseType = value;
        }

        /// <summary>
        /// A difficulty of 0 is not written; 5 takes one byte after its tag, 200 takes two (0xC8
        /// 0x01), and any negative value takes ten because TwosComplement sign-extends it to 64
        /// bits.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int difficulty
        {
            get => _difficulty;
            set => _difficulty = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
