/*
 * A field-less protobuf-net message that scopes the EQuality enum and keeps unknown fields in its
 * extension store.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"Quality")]
	public class Quality : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Five members numbered 1 (Mundane) to 5 (Perfect), each written with the same number on
		/// the wire, and 0 is not a member.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EQuality")]
		public enum EQuality
		{
			[global::ProtoBuf.ProtoEnum(Name=@"Mundane", Value=1)]
			Mundane = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Common", Value=2)]
			Common = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"Uncommon", Value=3)]
			Uncommon = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"Rare", Value=4)]
			Rare = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"Perfect", Value=5)]
			Perfect = 5
		}
			
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
