/*
 * Declares a protobuf-net message that lists, per EResourceType, a sequence of cost entries, plus
 * a long version for the whole mapping. Each cost entry pairs a purchaseIndex with a Resources
 * value. The nesting runs from the mapping to one DynamicCostEntry per resource type, then to a
 * CostEntry per purchaseIndex. No lookup or selection by index happens here. The classes only
 * carry the data, serialized by tag, with an extension slot on each level.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="ResourceDynamicCostMapping")]
	[global::System.Serializable]
	public class ResourceDynamicCostMapping : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::ProtoBuf.ProtoContract(Name="CostEntry")]
		[global::System.Serializable]
		public class CostEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			/// <summary>
			/// Unsigned, so purchaseIndex cannot be negative. The value 0 is the DefaultValue and
			/// is not written.
			/// </summary>
			private uint _purchaseIndex = default(uint);
			
			/// <summary>
			/// Null until assigned. DefaultValue(null) means a CostEntry without costs leaves field
			/// 2 out entirely.
			/// </summary>
			private Resources _costs = null;
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="purchaseIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(uint))]
			public uint purchaseIndex
			{
				get { return _purchaseIndex; }
				set { _purchaseIndex = value; }
			}
			
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="costs", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
			public Resources costs
			{
				get { return _costs; }
				set { _costs = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DynamicCostEntry")]
		public class DynamicCostEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			/// <summary>
			/// HardCurrency is both the initializer and the DefaultValue. A DynamicCostEntry for
			/// HardCurrency therefore writes no resourceType field and still reads back as
			/// HardCurrency.
			/// </summary>
			private EResourceType _resourceType = global::AcierProtocol.EResourceType.HardCurrency;
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="resourceType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.EResourceType.HardCurrency)]
			public EResourceType resourceType
			{
				get { return _resourceType; }
				set { _resourceType = value; }
			}
			private ResourceDynamicCostMapping.CostEntry[] _entries = new ResourceDynamicCostMapping.CostEntry[0];
			[global::ProtoBuf.ProtoMember(2, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public ResourceDynamicCostMapping.CostEntry[] entries
			{
				get { return _entries; }
				set
				{
					System.Array.Resize(ref _entries, value.Length);
					value.CopyTo(_entries, 0);
				}
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		/// <summary>
		/// version is the mapping's own long at tag 2. Left at 0, it is omitted from the stream, so
		/// a reader cannot tell version 0 from no version.
		/// </summary>
		private long _version = default(long);

		private ResourceDynamicCostMapping.DynamicCostEntry[] _dynamicCostEntries = new ResourceDynamicCostMapping.DynamicCostEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="dynamicCostEntries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ResourceDynamicCostMapping.DynamicCostEntry[] dynamicCostEntries
		{
			get { return _dynamicCostEntries; }
			set
			{
				// Copies the array's contents into the stored array. A later change to the passed
				// array's slots does not reach this message, though the CostEntry objects inside
				// stay shared.
				System.Array.Resize(ref _dynamicCostEntries, value.Length);
				value.CopyTo(_dynamicCostEntries, 0);
			}
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
		public long version
		{
			get { return _version; }
			set { _version = value; }
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
