/*
 * A protobuf-net request with a rankIdx integer and a paymentResource enum, each written only when
 * it differs from its default.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"RegenerateRankQuestsRequest")]
	public class RegenerateRankQuestsRequest: global::ProtoBuf.IExtensible
	{
		
		private int _rankIdx = default(int);

		/// <summary>
		/// Varint field 1, where 0 is the default and is omitted.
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
		/// Field 2, whose initializer and DefaultValue both use HardCurrency, so a request paying
		/// with HardCurrency sends no bytes for it and the receiver still reads HardCurrency.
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
