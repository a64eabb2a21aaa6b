/*
 * Defines the protobuf-net message holding up to three assassin skills: one active slot and two
 * passive slots. Each slot is an optional nested AssassinSkill message under tags 2, 3 and 4.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
    #region Enums
    #endregion
    
    #region Messages
    [global::System.Serializable, ProtoContract(Name=@"AssassinSkills")]
    public class AssassinSkills : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Every slot is null by default and written only when set, so any subset of the three can
        /// arrive, and a reader must null-check each slot separately.
        /// </summary>
        private global::AcierProtocol.AssassinSkill _activeSkill;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"activeSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AssassinSkill activeSkill
        {
            get { return _activeSkill; }
            set { _activeSkill = value; }
        }

        private global::AcierProtocol.AssassinSkill _passiveOneSkill;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"passiveOneSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AssassinSkill passiveOneSkill
        {
            get { return _passiveOneSkill; }
            set { _passiveOneSkill = value; }
        }

        private global::AcierProtocol.AssassinSkill _passiveTwoSkill;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"passiveTwoSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AssassinSkill passiveTwoSkill
        {
            get { return _passiveTwoSkill; }
            set { _passiveTwoSkill = value; }
        }

        /// <summary>
        /// Keeps any tag other than 2, 3 and 4 for round-tripping instead of dropping it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
    
    #region Services
    #endregion
}
