/*
 * Protobuf-net request identifying a campaign, mission, assassin and rank index, answered by an
 * empty response. The three id strings start as empty strings matching their DefaultValue, so
 * unset ids are omitted and decode as empty rather than null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="RemoveHirelingAndMissionRequest")]
	public class RemoveHirelingAndMissionRequest : IExtensible
	{
		private string _campaignId = "";
		private string _missionId = "";
		private string _assassinId = "";
		/// <summary>
		/// 0 is the default and is not written, so a rankIdx of 0 and an absent one decode
		/// identically.
		/// </summary>
		private int _rankIdx;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="campaignId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string campaignId
		{
			get { return this._campaignId; }
			set { this._campaignId = value; }
		}

		[ProtoMember(2, IsRequired=false, Name="missionId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string missionId
		{
			get { return this._missionId; }
			set { this._missionId = value; }
		}

		[ProtoMember(3, IsRequired=false, Name="assassinId", DataFormat=DataFormat.Default), DefaultValue("")]
		public string assassinId
		{
			get { return this._assassinId; }
			set { this._assassinId = value; }
		}

		[ProtoMember(4, IsRequired=false, Name="rankIdx", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int rankIdx
		{
			get { return this._rankIdx; }
			set { this._rankIdx = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="RemoveHirelingAndMissionResponse")]
	public class RemoveHirelingAndMissionResponse : IExtensible
	{
		/// <summary>
		/// Carries no fields, so only unknown fields kept through the extension object are ever
		/// written.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
