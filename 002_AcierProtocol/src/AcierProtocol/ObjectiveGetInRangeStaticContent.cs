/*
 * Pairs the nested ObjectiveGetInRangeContent at tag 10 with a TypeGuid string. The string uses
 * the same field number and default that MissionSpawnStaticObjectContent uses for its own
 * TypeGuid.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveGetInRangeStatic
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveGetInRangeStaticContent")]
	public class ObjectiveGetInRangeStaticContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// As in the mobile variant, every link down to ObjectiveBaseContent may be null after a
        /// read.
        /// </summary>
        private AcierProtocol.ObjectiveGetInRangeContent _ObjectiveGetInRangeContent;
        /// <summary>
        /// Content for ObjectiveGetInRange
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveGetInRangeContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveGetInRangeContent ObjectiveGetInRangeContent
        {
            get { return _ObjectiveGetInRangeContent; }
            set { _ObjectiveGetInRangeContent = value; }
        }
        
        /// <summary>
        /// Starts as "" so that an absent tag 9 reads back as empty rather than null, and an empty
        /// string is not written. Assigning null stores null in the field.
        /// </summary>
        private string _TypeGuid = "";
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string TypeGuid
        {
            get { return _TypeGuid; }
            set { _TypeGuid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
