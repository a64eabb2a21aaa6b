/*
 * Protobuf-net request to buy inventory slots, carrying the count already bought, the payment
 * resource and an amount, with an empty response.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="PurchaseInventorySlotRequest")]
	public class PurchaseInventorySlotRequest : IExtensible
	{
		private int _alreadyPurchasedInventorySlots;
		private EResourceType _paymentResource = EResourceType.HardCurrency;
		/// <summary>
		/// Has no initializer and a DefaultValue of 0, so an amount of 0 is not sent, and the
		/// receiver sees 0 either way.
		/// </summary>
		private int _amount;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="alreadyPurchasedInventorySlots", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int alreadyPurchasedInventorySlots
		{
			get { return this._alreadyPurchasedInventorySlots; }
			set { this._alreadyPurchasedInventorySlots = value; }
		}

		/// <summary>
		/// The initializer and DefaultValue are both HardCurrency, so an omitted field 2 reads back
		/// as HardCurrency.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="paymentResource", DataFormat=DataFormat.TwosComplement), DefaultValue(EResourceType.HardCurrency)]
		public EResourceType paymentResource
		{
			get { return this._paymentResource; }
			set { this._paymentResource = value; }
		}

		/// <summary>
		/// Varint-encoded. A negative amount still serializes and takes ten bytes, since the
		/// contract itself sets no range.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="amount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int amount
		{
			get { return this._amount; }
			set { this._amount = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="PurchaseInventorySlotResponse")]
	public class PurchaseInventorySlotResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
