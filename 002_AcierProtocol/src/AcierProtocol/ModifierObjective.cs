/*
 * A modifier: an ObjectiveBase plus the ranks it supports, held in the modifier lists of
 * MissionDefinition and MissionPhase. objectiveBase is tag 1 and supportedRanks tag 21; tags 2 to
 * 20 have no member, so data under them goes to the extension object.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ModifierObjective")]
    public class ModifierObjective : global::ProtoBuf.IExtensible
    {
        private global::AcierProtocol.ObjectiveBase _objectiveBase;

        private global::ProtoBuf.IExtension extensionObject;
        private global::AcierProtocol.RankSetting[] _supportedRanks = {};
        /// <summary>
        /// Tag 21 needs a two-byte key on the wire: 21 &lt;&lt; 3 | 2 is 170, written as varint
        /// 0xAA 0x01, one byte more than any tag below 16.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, Name = @"supportedRanks", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.RankSetting[] supportedRanks
        {
            get { return _supportedRanks; }
            set
            {
                Array.Resize(ref _supportedRanks, value.Length);
                value.CopyTo(_supportedRanks, 0);
            }
        }
        /// <summary>
        /// Null until set or read; a null value is not written, and a set one goes out as a nested
        /// length-prefixed message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"objectiveBase", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::AcierProtocol.ObjectiveBase objectiveBase
        {
            get => _objectiveBase;
            set => _objectiveBase = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
