/*
 * Declares a protobuf-net message that holds a list of entries, each linking an
 * EExclusiveContentType to an EMailTemplateType and an entitlementGuidStr string. The classes only
 * hold values. protobuf-net serializes them by tag and keeps any field it does not recognize in
 * each class's extension slot.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="ExclusiveContentMapping")]
	[global::System.Serializable]
	public class ExclusiveContentMapping : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ExclusiveContentMappingEntry")]
		public class ExclusiveContentMappingEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			/// <summary>
			/// Both enum fields start at a named member that is also their DefaultValue. An entry
			/// holding exactly those members writes neither field, and reading a bare entry
			/// restores them. An explicitly set default therefore cannot be told apart from an
			/// unset one.
			/// </summary>
			private EExclusiveContentType _type = global::AcierProtocol.EExclusiveContentType.ExclusiveContent_AppleWinterOutfit;
			private EMailTemplateType _mailTemplateType = global::AcierProtocol.EMailTemplateType.WelcomeMail;
			private string _entitlementGuidStr = "";
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.EExclusiveContentType.ExclusiveContent_AppleWinterOutfit)]
			public EExclusiveContentType type
			{
				get { return _type; }
				set { _type = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="mailTemplateType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.EMailTemplateType.WelcomeMail)]
			public EMailTemplateType mailTemplateType
			{
				get { return _mailTemplateType; }
				set { _mailTemplateType = value; }
			}
			/// <summary>
			/// Stored as a string, not a Guid, so this class does no parsing or format checks on
			/// it. An empty string is the unset value and is not written.
			/// </summary>
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="entitlementGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string entitlementGuidStr
			{
				get { return _entitlementGuidStr; }
				set { _entitlementGuidStr = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		private ExclusiveContentMapping.ExclusiveContentMappingEntry[] _exclusiveContentEntries = new ExclusiveContentMapping.ExclusiveContentMappingEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="exclusiveContentEntries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ExclusiveContentMapping.ExclusiveContentMappingEntry[] exclusiveContentEntries
		{
			get { return _exclusiveContentEntries; }
			set
			{
				// Replaces the stored list with a copy of the given array's contents. Passing an
				// empty array clears the list, and passing null throws.
				System.Array.Resize(ref _exclusiveContentEntries, value.Length);
				value.CopyTo(_exclusiveContentEntries, 0);
			}
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
