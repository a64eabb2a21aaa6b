/*
 * Base contract for range objectives: the nested ObjectiveTargetContent at tag 10, plus a TargetID
 * and the Inverse and ResetIfInvalidated flags. ObjectiveGetInRangeMobileContent and
 * ObjectiveGetInRangeStaticContent embed this message at their own tag 10. From those types, the
 * shared objective settings sit three nested messages down: this one, then ObjectiveTargetContent,
 * then ObjectiveBaseContent.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveGetInRange
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveGetInRangeContent")]
	public class ObjectiveGetInRangeContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Null when tag 10 was not received; check it before reading Targets.
        /// </summary>
        private AcierProtocol.ObjectiveTargetContent _ObjectiveTargetContent;
        /// <summary>
        /// Content for ObjectiveTarget
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveTargetContent ObjectiveTargetContent
        {
            get { return _ObjectiveTargetContent; }
            set { _ObjectiveTargetContent = value; }
        }
        
        /// <summary>
        /// A single long id, held apart from the Targets array in the nested
        /// ObjectiveTargetContent. Zero is the default and is omitted on write.
        /// </summary>
        private long _TargetID;
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TargetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long TargetID
        {
            get { return _TargetID; }
            set { _TargetID = value; }
        }
        
        /// <summary>
        /// Inverse and ResetIfInvalidated both default to false and are written only when true.
        /// </summary>
        private bool _Inverse;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Inverse", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool Inverse
        {
            get { return _Inverse; }
            set { _Inverse = value; }
        }
        
        private bool _ResetIfInvalidated;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ResetIfInvalidated", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool ResetIfInvalidated
        {
            get { return _ResetIfInvalidated; }
            set { _ResetIfInvalidated = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
