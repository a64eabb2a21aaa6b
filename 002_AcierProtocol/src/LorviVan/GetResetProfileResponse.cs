/*
 * A field-less response whose single private member is the extension store, created only when
 * protobuf-net asks with createIfMissing set.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"GetResetProfileResponse")]
	public class GetResetProfileResponse : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
