/*
 * Message type for protocol buffers that pairs the shared MissionBaseContent sub-message (tag 10)
 * with an Achievement string (tag 9). protobuf-net reads the ProtoMember attributes and leaves out
 * a null sub-message or an empty Achievement, because both equal their DefaultValue.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionAchievementEntryContent")]
	[Serializable]
	public class MissionAchievementEntryContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
		private string _Achievement = "";
		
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
		
		[ProtoMember(9, IsRequired=false, Name="Achievement", DataFormat=DataFormat.Default), DefaultValue("")]
		public string Achievement
		{
			get
			{
				return this._Achievement;
			}
			set
			{
				this._Achievement = value;
			}
		}
		
		/// <summary>
		/// Gives protobuf-net a store for tags this class does not declare, created only when
		/// needed, so those tags survive a read and a later write.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
