/*
 * A protobuf-net message carrying one string, challengeId, with unknown fields kept through the
 * extension object.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ClaimWeeklyEventRewardRequest")]
	public class ClaimWeeklyEventRewardRequest: global::ProtoBuf.IExtensible
	{
		
		private string _challengeId = "";

		/// <summary>
		/// Written under field number 2, length-delimited as UTF-8, and an empty string equals the
		/// default and is omitted; the field starts as empty rather than null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"challengeId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string challengeId
		{
			get { return _challengeId; }
			set { _challengeId = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
