/*
 * Hotspot objective settings. It nests ObjectiveBaseContent directly at tag 10, without the target
 * layer, and adds a repeated list of int hotspot values and an Invert flag.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveHotspot
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveHotspotContent")]
	public class ObjectiveHotspotContent : global::ProtoBuf.IExtensible
	{
        private AcierProtocol.ObjectiveBaseContent _ObjectiveBaseContent;
        /// <summary>
        /// Content for ObjectiveBase
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveBaseContent ObjectiveBaseContent
        {
            get { return _ObjectiveBaseContent; }
            set { _ObjectiveBaseContent = value; }
        }
        
        /// <summary>
        /// Starts as an empty array, so a message with no tag 9 entries reads back as a zero-length
        /// array.
        /// </summary>
        private int[] _TargetHotspots = new int[0];
        
        /// <summary>
        /// IsPacked is not set, so each element is written as its own tag-9 varint with its own key
        /// byte. Three entries cost three key bytes plus their values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"TargetHotspots", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] TargetHotspots
        {
            get { return _TargetHotspots; }
            // The setter copies instead of keeping the caller's array. It resizes the private
            // array to value.Length and copies the elements in, so a 4-element field set from a
            // 2-element array ends with length 2. Passing null throws on value.Length. The getter
            // returns the private array itself, so edits made through it change this object.
            set
            {
                global::System.Array.Resize<int>(ref this._TargetHotspots, value.Length);
                value.CopyTo(this._TargetHotspots, 0);
            }
        }
        
        private bool _Invert;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Invert", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(false)]
        public bool Invert
        {
            get { return _Invert; }
            set { _Invert = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
