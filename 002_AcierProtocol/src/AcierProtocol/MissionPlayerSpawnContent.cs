/*
 * Message type for protocol buffers that carries only the shared MissionBaseContent sub-message as
 * tag 10, written only when it is not null. Through IExtensible it keeps tags it does not declare,
 * so they survive a read and a later write.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionPlayerSpawnContent")]
	[Serializable]
	public class MissionPlayerSpawnContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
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
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
