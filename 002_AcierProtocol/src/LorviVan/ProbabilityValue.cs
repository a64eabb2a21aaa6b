/*
 * Defines five small messages, each pairing a float Probability at tag 1 with a Value at tag 2.
 * They differ only in Value's type: bool, EAlertLevel, ECompare, ELimitType or EObjectSubCategory.
 * The classes hold no logic. They do not check that Probability lies in any range or that the
 * probabilities of several entries add up to anything. Each keeps its own extension object for
 * unknown fields, and each member is written only when it differs from the value its DefaultValue
 * attribute names.
 */
#pragma warning disable CSE0002, CSE0003
namespace AcierProtocol{
    #region concrete classes
    /// <summary>
    /// Pairs a chance with a boolean outcome. Probability and Value are separate optional fields,
    /// so either one can be present on the wire without the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProbabilityValueBoolean")]
    public class ProbabilityValueBoolean : global::ProtoBuf.IExtensible
    {
        private float _Probability;
        /// <summary>
        /// Has no initializer, so it starts at 0, which is also its DefaultValue. A zero
        /// probability is never written, and an absent tag 1 reads as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Probability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Probability
        {
            get { return _Probability; }
            set { _Probability = value; }
        }
        private bool _Value;
        /// <summary>
        /// A true Value goes out as key 0x10 and byte 0x01. False equals the default and is left
        /// out.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same layout as the boolean variant, with an EAlertLevel outcome in place of the bool.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProbabilityValueEAlertLevel")]
    public class ProbabilityValueEAlertLevel : global::ProtoBuf.IExtensible
    {
        private float _Probability;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Probability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Probability
        {
            get { return _Probability; }
            set { _Probability = value; }
        }
        private EAlertLevel _Value;
        /// <summary>
        /// The enum goes out as the varint of its underlying number under tag 2, so renumbering
        /// EAlertLevel members changes what data already stored reads back as.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EAlertLevel.Anonymous)]
        public EAlertLevel Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProbabilityValueECompare")]
    public class ProbabilityValueECompare : global::ProtoBuf.IExtensible
    {
        private float _Probability;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Probability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Probability
        {
            get { return _Probability; }
            set { _Probability = value; }
        }
        /// <summary>
        /// Starts at ECompare.Less, the same member its DefaultValue names. A new instance
        /// therefore writes no Value field until another member is set, and a missing tag 2 reads
        /// back as Less.
        /// </summary>
        private ECompare _Value = ECompare.Less;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ECompare.Less)]
        public ECompare Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same layout again, with an ELimitType outcome. Its Value is an enum varint under tag 2, like
    /// the other enum variants.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProbabilityValueELimitType")]
    public class ProbabilityValueELimitType : global::ProtoBuf.IExtensible
    {
        private float _Probability;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Probability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Probability
        {
            get { return _Probability; }
            set { _Probability = value; }
        }
        private ELimitType _Value;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ELimitType.Roof)]
        public ELimitType Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProbabilityValueEObjectSubCategory")]
    public class ProbabilityValueEObjectSubCategory : global::ProtoBuf.IExtensible
    {
        private float _Probability;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Probability", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Probability
        {
            get { return _Probability; }
            set { _Probability = value; }
        }
        /// <summary>
        /// Starts at EObjectSubCategory.Chest, matching its DefaultValue. Chest is therefore never
        /// written, and a message without tag 2 reads back as Chest.
        /// </summary>
        private EObjectSubCategory _Value = EObjectSubCategory.Chest;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EObjectSubCategory.Chest)]
        public EObjectSubCategory Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
#pragma warning restore CSE0002, CSE0003
