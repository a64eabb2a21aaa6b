/*
 * A response message with no fields of its own, whose unknown fields read into it are held in the
 * extension object and emitted again when it is serialized.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"RegenerateRankQuestsResponse")]
	public class RegenerateRankQuestsResponse : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
