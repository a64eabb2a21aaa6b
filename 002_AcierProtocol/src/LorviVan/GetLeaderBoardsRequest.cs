/*
 * A request with no fields, so its serialized form is empty apart from any unknown fields kept in
 * the extension object, which is created only when asked for.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"GetLeaderBoardsRequest")]
	public class GetLeaderBoardsRequest : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
