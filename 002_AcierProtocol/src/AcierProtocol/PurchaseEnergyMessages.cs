/*
 * Protobuf-net request to buy energy for an assassin id with a chosen payment resource, answered
 * by an empty response.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="PurchaseEnergyRequest")]
	public class PurchaseEnergyRequest : IExtensible
	{
		/// <summary>
		/// An empty string is both the initial value and the DefaultValue, so an unset id is not
		/// sent and decodes as "" rather than null.
		/// </summary>
		private string _assassinId = "";
		private EResourceType _paymentResource = EResourceType.HardCurrency;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="assassinId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string assassinId
		{
			get { return this._assassinId; }
			set { this._assassinId = value; }
		}

		/// <summary>
		/// HardCurrency matches the field initializer, so only other payment types put field 2 on
		/// the wire.
		/// </summary>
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

	[Serializable, ProtoContract(Name="PurchaseEnergyResponse")]
	public class PurchaseEnergyResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
