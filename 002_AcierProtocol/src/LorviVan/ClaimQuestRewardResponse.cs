/*
 * A field-less protobuf-net message, so an instance serializes to zero bytes unless it holds
 * unknown fields, which the extension object keeps and writes back.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"ClaimQuestRewardResponse")]
	public class ClaimQuestRewardResponse : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
