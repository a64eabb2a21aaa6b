/*
 * Message type for protocol buffers that gives a mission target a float Range (tag 1, four bytes
 * on the wire) and a list of ETemplateTargetKind values (tag 2), next to the shared
 * MissionBaseContent sub-message.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionTargetContent")]
	[Serializable]
	public class MissionTargetContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
		private float _Range;
		
		private ETemplateTargetKind[] _TargetKind = new ETemplateTargetKind[0];
		
		private IExtension extensionObject;
		
		[ProtoMember(10, IsRequired=false, Name="MissionBaseContent", DataFormat=DataFormat.Default), DefaultValue(null)]
		public MissionBaseContent MissionBaseContent
		{
			get
			{
				return this._MissionBaseContent;
			}
			set
			{
				this._MissionBaseContent = value;
			}
		}
		
		[ProtoMember(1, IsRequired=false, Name="Range", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
		public float Range
		{
			get
			{
				return this._Range;
			}
			set
			{
				this._Range = value;
			}
		}
		
		/// <summary>
		/// Without IsPacked, each enum entry is written with its own tag and varint, so three kinds
		/// cost three one-byte tags plus their values. The setter copies the values into the owned
		/// array.
		/// </summary>
		[ProtoMember(2, Name="TargetKind", DataFormat=DataFormat.TwosComplement)]
		public ETemplateTargetKind[] TargetKind
		{
			get
			{
				return this._TargetKind;
			}
			set
			{
				Array.Resize<ETemplateTargetKind>(ref this._TargetKind, value.Length);
				value.CopyTo(this._TargetKind, 0);
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
