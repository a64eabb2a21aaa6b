/*
 * Protobuf-net request to open a mystery box, selecting quality, box type, item id, chain start,
 * overspending and assassin id, with a response that returns a MysteryBoxChain. Each request
 * field's initializer equals its DefaultValue, so a field left at that value is not sent and
 * decodes back to the same value.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="OpenMysteryBoxRequest")]
	public class OpenMysteryBoxRequest : IExtensible
	{
		/// <summary>
		/// Mundane matches the DefaultValue below. Changing one without the other would make an
		/// omitted quality decode differently from what was sent.
		/// </summary>
		private Quality.EQuality _quality = Quality.EQuality.Mundane;
		private EMysteryBoxType _mysteryBoxType = EMysteryBoxType.MysteryBoxItemType;
		private string _itemId = "";
		private bool _startChain;
		private bool _overspending;
		private string _assassinId = "";
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="quality", DataFormat=DataFormat.TwosComplement), DefaultValue(Quality.EQuality.Mundane)]
		public Quality.EQuality quality
		{
			get { return this._quality; }
			set { this._quality = value; }
		}

		[ProtoMember(2, IsRequired=false, Name="mysteryBoxType", DataFormat=DataFormat.TwosComplement), DefaultValue(EMysteryBoxType.MysteryBoxItemType)]
		public EMysteryBoxType mysteryBoxType
		{
			get { return this._mysteryBoxType; }
			set { this._mysteryBoxType = value; }
		}

		[ProtoMember(3, IsRequired=false, Name="itemId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string itemId
		{
			get { return this._itemId; }
			set { this._itemId = value; }
		}

		/// <summary>
		/// Tag 5 is declared ahead of tag 4. Wire identity comes from these numbers, not from
		/// declaration order, so they must stay fixed for peers to agree.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="startChain", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool startChain
		{
			get { return this._startChain; }
			set { this._startChain = value; }
		}

		[ProtoMember(4, IsRequired=false, Name="overspending", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool overspending
		{
			get { return this._overspending; }
			set { this._overspending = value; }
		}

		/// <summary>
		/// Tag 6. An empty string is the default, so it is omitted rather than sent as a
		/// zero-length field.
		/// </summary>
		[ProtoMember(6, IsRequired=false, Name="assassinId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string assassinId
		{
			get { return this._assassinId; }
			set { this._assassinId = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="OpenMysteryBoxResponse")]
	public class OpenMysteryBoxResponse : IExtensible
	{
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
