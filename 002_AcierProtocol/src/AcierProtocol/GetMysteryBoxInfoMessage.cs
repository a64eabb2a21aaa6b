/*
 * Protobuf-net request and response pair for reading mystery box state. The request has no fields,
 * and the response returns a single MysteryBoxChain, which is left out of the payload when null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="GetMysteryBoxInfoRequest")]
	public class GetMysteryBoxInfoRequest : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="GetMysteryBoxInfoResponse")]
	public class GetMysteryBoxInfoResponse : IExtensible
	{
		/// <summary>
		/// Null after decoding a response that lacked field 1, so callers must check it before use.
		/// </summary>
		private MysteryBoxChain _mysteryBoxChain;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="mysteryBoxChain", DataFormat=DataFormat.Default), DefaultValue(null)]
		public MysteryBoxChain mysteryBoxChain
		{
			get { return this._mysteryBoxChain; }
			set { this._mysteryBoxChain = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
