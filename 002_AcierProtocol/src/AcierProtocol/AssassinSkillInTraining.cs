/*
 * Defines a protobuf-net message for a skill in training: its class and type, a start time,
 * remaining and total durations in milliseconds, and a tier id, under tags 1 to 6. A value equal
 * to a field's DefaultValue is not written. A reader that gets no such tag keeps the field
 * initializer, which here always matches the DefaultValue.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
    #region Enums
    #endregion
    
    #region Messages
    [global::System.Serializable, ProtoContract(Name=@"AssassinSkillInTraining")]
    public class AssassinSkillInTraining : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// None_SkillClass is 1, not 0, so default(SkillClass) is not a named member; this
        /// initializer starts every new message on a named value.
        /// </summary>
        private global::AcierProtocol.AssassinSkillInTraining.SkillClass _skillClass = SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(SkillClass.None_SkillClass)]
        public global::AcierProtocol.AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }

        /// <summary>
        /// Active is 0 and the default, so an active skill adds no bytes for tag 2.
        /// </summary>
        private global::AcierProtocol.AssassinSkillInTraining.SkillType _skillType = SkillType.Active;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(SkillType.Active)]
        public global::AcierProtocol.AssassinSkillInTraining.SkillType skillType
        {
            get { return _skillType; }
            set { _skillType = value; }
        }

        private long _startTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        /// <summary>
        /// Remaining and total are separate fields. Nothing here keeps remaining within total, or
        /// total above 0, so progress math built on them must handle both cases.
        /// </summary>
        private long _remainingTimeInMs;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"remainingTimeInMs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long remainingTimeInMs
        {
            get { return _remainingTimeInMs; }
            set { _remainingTimeInMs = value; }
        }

        private long _totalTimeInMs;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"totalTimeInMs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long totalTimeInMs
        {
            get { return _totalTimeInMs; }
            set { _totalTimeInMs = value; }
        }

        private int _tierId;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"tierId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tierId
        {
            get { return _tierId; }
            set { _tierId = value; }
        }

        /// <summary>
        /// Stores fields whose tags are not declared here so they survive a round trip; Extensible
        /// creates the store only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        #region Nested Types
        /// <summary>
        /// Only the three members with ProtoEnum give wire names. The others are aliases that share
        /// those numbers, so == treats, for example, Primary and BaseClass as the same value.
        /// </summary>
        [ProtoContract(Name = @"SkillClass")]
        public enum SkillClass
        {
            [ProtoEnum(Name = @"None_SkillClass", Value = 1)]
            None_SkillClass = 1,
            None = None_SkillClass,
            [ProtoEnum(Name = @"BaseClass", Value = 2)]
            BaseClass = 2,
            Base = BaseClass,
            GENERIC = BaseClass,
            PRIMARY = BaseClass,
            Primary = BaseClass,
            [ProtoEnum(Name = @"ExtendedClass", Value = 3)]
            ExtendedClass = 3,
            Extended = ExtendedClass,
            SECONDARY = ExtendedClass,
            Secondary = ExtendedClass,
        }

        /// <summary>
        /// Unlike SkillClass, zero here is Active and the None member is 3, so code handling both
        /// enums cannot assume None is the zero value.
        /// </summary>
        [ProtoContract(Name = @"SkillType")]
        public enum SkillType
        {
            [ProtoEnum(Name = @"Active", Value = 0)]
            Active = 0,
            ACTIVE = Active,
            [ProtoEnum(Name = @"PassiveOne", Value = 1)]
            PassiveOne = 1,
            /// <summary>
            /// Common and Specialization share numbers with PassiveOne and PassiveTwo. A switch
            /// therefore cannot list an alias and its target as separate cases, and Enum.ToString
            /// may print either name.
            /// </summary>
            Common = PassiveOne,
            [ProtoEnum(Name = @"PassiveTwo", Value = 2)]
            PassiveTwo = 2,
            Specialization = PassiveTwo,
            [ProtoEnum(Name = @"None_SkillType", Value = 3)]
            None_SkillType = 3,
            None = None_SkillType,
        }

        #endregion
        
    }
    #endregion
    
    #region Services
    #endregion
}
