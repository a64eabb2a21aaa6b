/*
 * A protobuf-net message holding a single rankIdx integer, with the same field number, wire type
 * and default as the quest reward claim request.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ClaimRankQuestCachedRewardRequest")]
	public class ClaimRankQuestCachedRewardRequest: global::ProtoBuf.IExtensible
	{
		
		private int _rankIdx = default(int);

		/// <summary>
		/// Varint-encoded field 1, where a negative value takes ten bytes on the wire and 0 is left
		/// out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int rankIdx
		{
			get { return _rankIdx; }
			set { _rankIdx = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
