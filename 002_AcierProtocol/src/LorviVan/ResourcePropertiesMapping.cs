/*
 * Declares a protobuf-net message that holds a list of per-resource entries, each giving an
 * EResourceType, a long resourceCap and a spendable flag. The types carry data only and are
 * serialized by tag, with an extension slot on each level for unrecognized fields.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="ResourcePropertiesMapping")]
	[global::System.Serializable]
	public class ResourcePropertiesMapping : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResourcePropertiesEntry")]
		public class ResourcePropertiesEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			private EResourceType _resourceType = global::AcierProtocol.EResourceType.HardCurrency;
			/// <summary>
			/// resourceCap and spendable start at 0 and false, which are their DefaultValues. An
			/// entry with cap 0 and spendable false writes at most its resourceType.
			/// </summary>
			private long _resourceCap = default(long);
			private bool _spendable = default(bool);

			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="resourceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.EResourceType.HardCurrency)]
			public EResourceType resourceType
			{
				get { return _resourceType; }
				set { _resourceType = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="resourceCap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
			public long resourceCap
			{
				get { return _resourceCap; }
				set { _resourceCap = value; }
			}
			/// <summary>
			/// A bool with DataFormat.Default is written as a varint of 1 when true. False matches
			/// the default and is skipped.
			/// </summary>
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="spendable", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
			public bool spendable
			{
				get { return _spendable; }
				set { _spendable = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		private ResourcePropertiesMapping.ResourcePropertiesEntry[] _resourceProperties = new ResourcePropertiesMapping.ResourcePropertiesEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="resourceProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ResourcePropertiesMapping.ResourcePropertiesEntry[] resourceProperties
		{
			get { return _resourceProperties; }
			set
			{
				// Resizes and then copies, so the message owns its array of entries, though each
				// entry object is shared with the caller.
				System.Array.Resize(ref _resourceProperties, value.Length);
				value.CopyTo(_resourceProperties, 0);
			}
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
