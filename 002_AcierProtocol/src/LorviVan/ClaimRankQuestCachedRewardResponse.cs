/*
 * An empty protobuf-net message whose only member is the extension store, and GetExtensionObject
 * creates that store only when called with createIfMissing true, so unused instances keep it null.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"ClaimRankQuestCachedRewardResponse")]
	public class ClaimRankQuestCachedRewardResponse : global::ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
