/*
 * Wraps one integer, rankIdx, as a protocol buffers message for protobuf-net, and keeps any
 * unknown incoming fields in an extension object created on demand.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ClaimQuestRewardRequest")]
	public class ClaimQuestRewardRequest: global::ProtoBuf.IExtensible
	{
		
		private int _rankIdx = default(int);

		/// <summary>
		/// Field number 1 is a plain varint, and 0 matches the default and is not written, so a
		/// missing field reads back as 0.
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
