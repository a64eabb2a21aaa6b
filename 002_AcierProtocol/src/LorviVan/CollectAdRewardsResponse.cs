/*
 * A field-less response message, where any fields received are parked in the extension object and
 * written back when the instance is serialized again.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"CollectAdRewardsResponse")]
	public class CollectAdRewardsResponse : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
