/*
 * Protobuf-net request to buy an assassin slot, sending the count of slots already bought and the
 * currency to pay with, plus an empty response.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="PurchaseAssassinSlotRequest")]
	public class PurchaseAssassinSlotRequest : IExtensible
	{
		private int _alreadyPurchasedAssassinSlots;
		/// <summary>
		/// Initialized to HardCurrency to match its DefaultValue. Paying with hard currency
		/// therefore sends nothing for field 2, and a missing field reads back as HardCurrency.
		/// </summary>
		private EResourceType _paymentResource = EResourceType.HardCurrency;
		private IExtension extensionObject;
		
		/// <summary>
		/// A request with 0 here and HardCurrency payment encodes to an empty body.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="alreadyPurchasedAssassinSlots", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int alreadyPurchasedAssassinSlots
		{
			get { return this._alreadyPurchasedAssassinSlots; }
			set { this._alreadyPurchasedAssassinSlots = value; }
		}

		[ProtoMember(2, IsRequired=false, Name="paymentResource", DataFormat=DataFormat.TwosComplement), DefaultValue(EResourceType.HardCurrency)]
		public EResourceType paymentResource
		{
			get { return this._paymentResource; }
			set { this._paymentResource = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="PurchaseAssassinSlotResponse")]
	public class PurchaseAssassinSlotResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
