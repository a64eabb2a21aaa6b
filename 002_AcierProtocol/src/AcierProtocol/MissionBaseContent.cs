/*
 * Common mission data that the other Mission*Content messages embed as a sub-message: an ID, two
 * long IDs for activation and removal, a map icon kind and a clamp flag. protobuf-net lays out the
 * wire data by the tag numbers in the attributes, not by declaration order, so ID travels as tag 9
 * while the other members use tags 1 to 4.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionBaseContent")]
	[Serializable]
	public class MissionBaseContent : IExtensible
	{
		private long _ID;
		
		private long _ActivateAtId;
		
		private long _RemoveAtId;
		
		private EMapIconType _MapIcon;
		
		private bool _ClampMapIconOnBorder;
		
		private IExtension extensionObject;
		
		/// <summary>
		/// TwosComplement writes a plain varint, so an ID of 100 takes one byte, 300 takes two and
		/// any negative value takes ten, while 0 is not written at all.
		/// </summary>
		[ProtoMember(9, IsRequired=false, Name="ID", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
		public long ID
		{
			get
			{
				return this._ID;
			}
			set
			{
				this._ID = value;
			}
		}
		
		[ProtoMember(1, IsRequired=false, Name="ActivateAtId", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
		public long ActivateAtId
		{
			get
			{
				return this._ActivateAtId;
			}
			set
			{
				this._ActivateAtId = value;
			}
		}
		
		[ProtoMember(2, IsRequired=false, Name="RemoveAtId", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
		public long RemoveAtId
		{
			get
			{
				return this._RemoveAtId;
			}
			set
			{
				this._RemoveAtId = value;
			}
		}
		
		[ProtoMember(3, IsRequired=false, Name="MapIcon", DataFormat=DataFormat.TwosComplement), DefaultValue(EMapIconType.Invalid_EMapIconType)]
		public EMapIconType MapIcon
		{
			get
			{
				return this._MapIcon;
			}
			set
			{
				this._MapIcon = value;
			}
		}
		
		[ProtoMember(4, IsRequired=false, Name="ClampMapIconOnBorder", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool ClampMapIconOnBorder
		{
			get
			{
				return this._ClampMapIconOnBorder;
			}
			set
			{
				this._ClampMapIconOnBorder = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
