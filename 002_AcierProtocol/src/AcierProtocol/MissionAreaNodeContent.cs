/*
 * Message type for protocol buffers that holds only a MissionBaseContent sub-message under tag 10,
 * and protobuf-net writes nothing for it while it is null. The explicit IExtensible method keeps
 * tags the class does not declare, so they survive a read and a later write.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionAreaNodeContent")]
	[Serializable]
	public class MissionAreaNodeContent : IExtensible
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
