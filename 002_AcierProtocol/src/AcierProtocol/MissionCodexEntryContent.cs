/*
 * Message type for protocol buffers that attaches a TypeGuid string (tag 9) to the shared
 * MissionBaseContent sub-message (tag 10). When writing, protobuf-net skips a null sub-message and
 * an empty TypeGuid, because both match their DefaultValue.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionCodexEntryContent")]
	[Serializable]
	public class MissionCodexEntryContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
		/// <summary>
		/// Starting at "" means that a message without tag 9 reads back as an empty string, not
		/// null.
		/// </summary>
		private string _TypeGuid = "";
		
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
		
		[ProtoMember(9, IsRequired=false, Name="TypeGuid", DataFormat=DataFormat.Default), DefaultValue("")]
		public string TypeGuid
		{
			get
			{
				return this._TypeGuid;
			}
			set
			{
				this._TypeGuid = value;
			}
		}
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
