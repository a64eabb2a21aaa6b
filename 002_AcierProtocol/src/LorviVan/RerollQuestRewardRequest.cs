/*
 * A protobuf-net request laid out like the rank quest regeneration request, with rankIdx as field
 * 1 and paymentResource as field 2, both with the same defaults.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"RerollQuestRewardRequest")]
	public class RerollQuestRewardRequest: global::ProtoBuf.IExtensible
	{
		
		private int _rankIdx = default(int);

		/// <summary>
		/// Varint field 1, so rankIdx 2 takes one byte of value while 0 is skipped.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int rankIdx
		{
			get { return _rankIdx; }
			set { _rankIdx = value; }
		}
		
		private LorviVan.EResourceType _paymentResource = LorviVan.EResourceType.HardCurrency;

		/// <summary>
		/// Defaults to HardCurrency both in the initializer and on the wire, so leaving it unset
		/// and setting HardCurrency produce the same bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paymentResource", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(LorviVan.EResourceType.HardCurrency)]
		public LorviVan.EResourceType paymentResource
		{
			get { return _paymentResource; }
			set { _paymentResource = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
