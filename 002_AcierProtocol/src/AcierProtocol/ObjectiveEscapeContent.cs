/*
 * Escape objective settings. Targets and base settings come through the nested
 * ObjectiveTargetContent at tag 10, and two own fields add a float Distance and a HideOutside
 * flag. Tags 8 and 9 are numbered below 10 even though they are declared after it, which has no
 * effect on the wire.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveEscape
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveEscapeContent")]
	public class ObjectiveEscapeContent : global::ProtoBuf.IExtensible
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
        /// Written as a fixed four-byte float. Zero is the default and is not written, so a missing
        /// Distance and an explicit 0 read back the same.
        /// </summary>
        private float _Distance;
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Distance", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float Distance
        {
            get { return _Distance; }
            set { _Distance = value; }
        }
        
        /// <summary>
        /// Only true is written; when tag 8 is absent, the flag reads back as false.
        /// </summary>
        private bool _HideOutside;
        
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"HideOutside", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool HideOutside
        {
            get { return _HideOutside; }
            set { _HideOutside = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
