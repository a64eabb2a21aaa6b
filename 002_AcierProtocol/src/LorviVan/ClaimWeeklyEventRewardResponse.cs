/*
 * A protobuf-net message with two independent booleans, each written as a one-byte varint only
 * when true, since false is their declared default.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ClaimWeeklyEventRewardResponse")]
	public class ClaimWeeklyEventRewardResponse: global::ProtoBuf.IExtensible
	{
		
		private bool _challengeRewardInInventory = default(bool);

		/// <summary>
		/// Field 1, and a receiver that finds it absent keeps false from the field initializer,
		/// which matches the DefaultValue, so omitting false loses nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"challengeRewardInInventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool challengeRewardInInventory
		{
			get { return _challengeRewardInInventory; }
			set { _challengeRewardInInventory = value; }
		}
		
		private bool _mainEventRewardInInventory = default(bool);

		/// <summary>
		/// Field 2 is handled the same way, and true is sent as the varint 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mainEventRewardInInventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool mainEventRewardInInventory
		{
			get { return _mainEventRewardInInventory; }
			set { _mainEventRewardInInventory = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
