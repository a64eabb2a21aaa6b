/*
 * A protobuf-net response bundling three optional values: a global board result, the latest event
 * board result and a long lastUpdatedSince. The two results are nested values of their own
 * LorviVan types, and each of the three fields is written only when it differs from its default.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"GetLeaderBoardsResponse")]
	public class GetLeaderBoardsResponse: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.GlobalLeaderBoardResult _globalLeaderBoardResult = default(LorviVan.GlobalLeaderBoardResult);

		/// <summary>
		/// Field 1, and when it is absent on input it stays
		/// default(LorviVan.GlobalLeaderBoardResult).
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"globalLeaderBoardResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.GlobalLeaderBoardResult))]
		public LorviVan.GlobalLeaderBoardResult globalLeaderBoardResult
		{
			get { return _globalLeaderBoardResult; }
			set { _globalLeaderBoardResult = value; }
		}
		
		private LorviVan.EventLeaderBoardResult _latestEventLeaderBoardResult = default(LorviVan.EventLeaderBoardResult);

		/// <summary>
		/// Field 2 is read and written independently of field 1, so either result can be present
		/// alone.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"latestEventLeaderBoardResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.EventLeaderBoardResult))]
		public LorviVan.EventLeaderBoardResult latestEventLeaderBoardResult
		{
			get { return _latestEventLeaderBoardResult; }
			set { _latestEventLeaderBoardResult = value; }
		}
		
		private long _lastUpdatedSince = default(long);

		/// <summary>
		/// Field 3 as a varint of the 64-bit value, where 0 is omitted and a negative value costs
		/// ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastUpdatedSince", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long lastUpdatedSince
		{
			get { return _lastUpdatedSince; }
			set { _lastUpdatedSince = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
