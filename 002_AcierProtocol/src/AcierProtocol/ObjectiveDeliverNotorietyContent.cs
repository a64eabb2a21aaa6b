/*
 * Adds three optional fields to a nested ObjectiveTargetContent at tag 10, which supplies the
 * targets and base settings: a flee flag, a FleeTargetID and a MaxNotoriety alert level. The
 * members are independent on the wire, and nothing in this class ties FleeTargetID to
 * FleeOnTransgression. All three are omitted on write when they hold their declared defaults.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveDeliverNotoriety
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveDeliverNotorietyContent")]
	public class ObjectiveDeliverNotorietyContent : global::ProtoBuf.IExtensible
	{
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
        /// False is the default, so only a true flag is written, as the key byte 0x08 followed by
        /// 0x01.
        /// </summary>
        private bool _FleeOnTransgression;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"FleeOnTransgression", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool FleeOnTransgression
        {
            get { return _FleeOnTransgression; }
            set { _FleeOnTransgression = value; }
        }
        
        /// <summary>
        /// As with the other ids, 0 is omitted on write and is also what a reader gets when tag 2
        /// is absent.
        /// </summary>
        private long _FleeTargetID;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"FleeTargetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long FleeTargetID
        {
            get { return _FleeTargetID; }
            set { _FleeTargetID = value; }
        }
        
        /// <summary>
        /// The enum is sent as its integer in a varint under tag 3. A value equal to
        /// EAlertLevel.Anonymous, the declared default, is not written.
        /// </summary>
        private EAlertLevel _MaxNotoriety;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MaxNotoriety", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(EAlertLevel.Anonymous)]
        public EAlertLevel MaxNotoriety
        {
            get { return _MaxNotoriety; }
            set { _MaxNotoriety = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
