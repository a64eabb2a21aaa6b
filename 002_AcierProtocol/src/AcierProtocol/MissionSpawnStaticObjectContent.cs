/*
 * Describes, as a protobuf-net message, a static object to spawn: a TypeGuid string, three float
 * scale components, and the shared spawn-entity fields, which are carried by nesting a
 * MissionSpawnEntityContent at tag 10. Each property only wraps its backing field. The ProtoMember
 * numbers, not declaration order, fix the wire layout, so renumbering a member breaks reading of
 * data written earlier.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for MissionSpawnStaticObject
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionSpawnStaticObjectContent")]
	public class MissionSpawnStaticObjectContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Starts as "" so that a message without tag 9 reads back as empty rather than null.
        /// DefaultValue("") means an empty value is left out on write.
        /// </summary>
        private string _TypeGuid = "";
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string TypeGuid
        {
            get { return _TypeGuid; }
            set { _TypeGuid = value; }
        }
        
        private float _ScaleX;
        
        /// <summary>
        /// FixedSize stores the float as four raw bytes. A scale of 0, the declared default, is not
        /// written at all, so ScaleY and ScaleZ behave the same way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ScaleX", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float ScaleX
        {
            get { return _ScaleX; }
            set { _ScaleX = value; }
        }
        
        private float _ScaleY;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ScaleY", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float ScaleY
        {
            get { return _ScaleY; }
            set { _ScaleY = value; }
        }
        
        private float _ScaleZ;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ScaleZ", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float ScaleZ
        {
            get { return _ScaleZ; }
            set { _ScaleZ = value; }
        }
        
        /// <summary>
        /// Stays null until it is assigned or tag 10 is read. Nothing is written when it is null,
        /// so readers must check for null before using the nested fields.
        /// </summary>
        private MissionSpawnEntityContent _MissionSpawnEntityContent;
        /// <summary>
        /// Content for MissionSpawnEntity
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionSpawnEntityContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MissionSpawnEntityContent MissionSpawnEntityContent
        {
            get { return _MissionSpawnEntityContent; }
            set { _MissionSpawnEntityContent = value; }
        }
        /// <summary>
        /// Keeps fields read from the wire whose tags this class does not declare, so they survive
        /// a read-then-write round trip. The store is created through the explicit IExtensible
        /// method below only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
