/*
 * Loot objective settings: the nested ObjectiveTargetContent at tag 10 and one
 * IdentityActivatesMapIcon flag.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveLoot
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveLootContent")]
	public class ObjectiveLootContent : global::ProtoBuf.IExtensible
	{
        /// <summary>
        /// Null when absent. The targets and base settings can be reached only through it.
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
        /// Written only when true, as key 0x08 followed by byte 0x01.
        /// </summary>
        private bool _IdentityActivatesMapIcon;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"IdentityActivatesMapIcon", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool IdentityActivatesMapIcon
        {
            get { return _IdentityActivatesMapIcon; }
            set { _IdentityActivatesMapIcon = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Lets unknown fields from a read be carried through to the next write.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
