/*
 * Defines two protobuf-net messages for skill tiers. AssassinSkillTiers carries a repeated list of
 * AssassinSkillTier_ entries. Each entry pairs a tier number and a remaining point count with an
 * optional nested AssassinSkills message. Each message keeps unknown tags in its extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AcierProtocol
{
    #region Enums
    #endregion
    
    #region Messages
    [global::System.Serializable, ProtoContract(Name=@"AssassinSkillTiers")]
    public class AssassinSkillTiers : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as an empty array rather than null, so callers can read Length without a check;
        /// an empty list writes nothing on the wire.
        /// </summary>
        private AssassinSkillTier_[] _skillTiers = new AssassinSkillTier_[0];
        [global::ProtoBuf.ProtoMember(1, Name = @"skillTiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public AssassinSkillTier_[] skillTiers
        {
            get { return _skillTiers; }
            // Copies the incoming elements into this message's own array, so later reassigning
            // slots in the caller's array does not change this message; the tier objects
            // themselves are shared, not cloned. A null value throws at value.Length before
            // anything changes.
            set
            {
                global::System.Array.Resize(ref _skillTiers, value.Length);
                value.CopyTo(_skillTiers, 0);
            }
        }
    
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, ProtoContract(Name=@"AssassinSkillTier_")]
    public class AssassinSkillTier_ : global::ProtoBuf.IExtensible
    {
        private int _tier;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tier
        {
            get { return _tier; }
            set { _tier = value; }
        }

        /// <summary>
        /// Null by default and left off the wire while null. A tier read without tag 2 has skills
        /// equal to null, so readers must check it before reaching into its slots.
        /// </summary>
        private global::AcierProtocol.AssassinSkills _skills;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AssassinSkills skills
        {
            get { return _skills; }
            set { _skills = value; }
        }

        private int _pointsRemaining;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pointsRemaining", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int pointsRemaining
        {
            get { return _pointsRemaining; }
            set { _pointsRemaining = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
    
    #region Services
    #endregion
}
