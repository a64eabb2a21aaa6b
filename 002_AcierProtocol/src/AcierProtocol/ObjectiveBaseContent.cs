/*
 * Holds the settings shared by objective kinds: description texts and their visibility flags,
 * primary, optional and elite markers, long ids for success and fail, a tracker icon, a
 * termination result, and a MissionBaseContent nested at tag 20. Other contracts in this
 * namespace, such as ObjectiveTargetContent and ObjectiveHotspotContent, embed this type at their
 * own tag 10. An objective message therefore nests outer content, then this type, then
 * MissionBaseContent. Every member is optional on the wire and is omitted when it equals its
 * DefaultValue.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveBase
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveBaseContent")]
	public class ObjectiveBaseContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Tag 20 needs a two-byte key, because (20 &lt;&lt; 3) | 2 = 162 is more than one varint
        /// byte holds. A null value means no base mission data is sent.
        /// </summary>
        private AcierProtocol.MissionBaseContent _MissionBaseContent;
        /// <summary>
        /// Content for MissionBase
        /// </summary>        
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.MissionBaseContent MissionBaseContent
        {
            get { return _MissionBaseContent; }
            set { _MissionBaseContent = value; }
        }
        
        /// <summary>
        /// Tags here do not follow declaration order: IsOptionalObjective is 1 and this field is
        /// 10. Only the numbers matter when fields are matched on read.
        /// </summary>
        private bool _IsPrimaryObjective;
        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"IsPrimaryObjective", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool IsPrimaryObjective
        {
            get { return _IsPrimaryObjective; }
            set { _IsPrimaryObjective = value; }
        }
        
        private bool _IsOptionalObjective;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"IsOptionalObjective", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool IsOptionalObjective
        {
            get { return _IsOptionalObjective; }
            set { _IsOptionalObjective = value; }
        }
        
        private bool _IsEliteObjective;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"IsEliteObjective", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool IsEliteObjective
        {
            get { return _IsEliteObjective; }
            set { _IsEliteObjective = value; }
        }
        
        private bool _HideDescription;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"HideDescription", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool HideDescription
        {
            get { return _HideDescription; }
            set { _HideDescription = value; }
        }
        
        /// <summary>
        /// Description, ShortDescription and SecondaryDescription each start as "" to match their
        /// DefaultValue. An empty text is therefore omitted on write and restored as "" on read.
        /// </summary>
        private string _Description = "";
        
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Description", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        
        private string _ShortDescription = "";
        
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ShortDescription", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string ShortDescription
        {
            get { return _ShortDescription; }
            set { _ShortDescription = value; }
        }
        
        private bool _ShowFailMessageEvenIfHidden;
        
        /// <summary>
        /// Tag 16 is the first tag here whose key takes two bytes: (16 &lt;&lt; 3) | 0 = 128, one
        /// more than a single varint byte can hold.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"ShowFailMessageEvenIfHidden", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool ShowFailMessageEvenIfHidden
        {
            get { return _ShowFailMessageEvenIfHidden; }
            set { _ShowFailMessageEvenIfHidden = value; }
        }
        
        private string _SecondaryDescription = "";
        
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"SecondaryDescription", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string SecondaryDescription
        {
            get { return _SecondaryDescription; }
            set { _SecondaryDescription = value; }
        }
        
        /// <summary>
        /// TwosComplement writes a plain varint. Small non-negative values take one or two bytes,
        /// while any negative int is sign-extended and takes ten.
        /// </summary>
        private int _PhaseCompletedMessage;
        
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"PhaseCompletedMessage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int PhaseCompletedMessage
        {
            get { return _PhaseCompletedMessage; }
            set { _PhaseCompletedMessage = value; }
        }
        
        /// <summary>
        /// Zero is the declared default for this id and for OnFailId. An id of 0 is not written and
        /// reads back as 0.
        /// </summary>
        private long _OnSuccessId;
        
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"OnSuccessId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long OnSuccessId
        {
            get { return _OnSuccessId; }
            set { _OnSuccessId = value; }
        }
        
        private long _OnFailId;
        
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"OnFailId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long OnFailId
        {
            get { return _OnFailId; }
            set { _OnFailId = value; }
        }
        
        /// <summary>
        /// The initializer must agree with DefaultValue(true). protobuf-net skips true on write, so
        /// if the field started as false, a stored true would come back false after a round trip.
        /// </summary>
        private bool _IsVisibleInEagleVision = true;
        
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"IsVisibleInEagleVision", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(true)]
        public bool IsVisibleInEagleVision
        {
            get { return _IsVisibleInEagleVision; }
            set { _IsVisibleInEagleVision = value; }
        }
        
        private EObjectiveType _TrackerIcon;
        
        /// <summary>
        /// The enum goes out as its underlying integer in a varint. A value equal to
        /// Deliver_EObjectiveType is left out on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"TrackerIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EObjectiveType.Deliver_EObjectiveType)]
        public EObjectiveType TrackerIcon
        {
            get { return _TrackerIcon; }
            set { _TrackerIcon = value; }
        }
        
        /// <summary>
        /// Initialized to Failed_EObjectiveResult to match its DefaultValue. A message that omits
        /// tag 14 therefore reads back as Failed_EObjectiveResult rather than the enum's zero
        /// value.
        /// </summary>
        private EObjectiveResult _TerminationResult = EObjectiveResult.Failed_EObjectiveResult;
        
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"TerminationResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EObjectiveResult.Failed_EObjectiveResult)]
        public EObjectiveResult TerminationResult
        {
            get { return _TerminationResult; }
            set { _TerminationResult = value; }
        }
        /// <summary>
        /// Stores unknown fields from a read so they are written back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
