/*
 * Declares a protobuf-net message that holds a list of rank entries. Each rank entry pairs a
 * LootFilter and a rankIdx with its own list of quality-to-weight entries, so the data nests three
 * levels deep on the wire. No method here reads or writes anything: protobuf-net builds and emits
 * the objects from the ProtoMember tags, and each class only supplies its slot for unknown fields.
 * Array properties copy incoming arrays into their own storage, while the getters hand out that
 * storage directly.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="AdColonyRewardMapping")]
	[global::System.Serializable]
	public class AdColonyRewardMapping : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Created on demand by protobuf-net to hold fields whose tags this class does not declare,
		/// so those fields survive a read and rewrite.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="RankEntry")]
		public class RankEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			private LootFilter _lootFilter = null;
			private int _rankIdx = default(int);

			/// <summary>
			/// Null by default and marked DefaultValue(null), so an unset filter is left out of the
			/// stream and reads back as null.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="lootFilter", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
			public LootFilter lootFilter
			{
				get { return _lootFilter; }
				set { _lootFilter = value; }
			}
			private AdColonyRewardMapping.RankEntry.RarityWeightEntry[] _rarityWeightEntries = new AdColonyRewardMapping.RankEntry.RarityWeightEntry[0];
			[global::ProtoBuf.ProtoMember(2, Name="rarityWeightEntries", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public AdColonyRewardMapping.RankEntry.RarityWeightEntry[] rarityWeightEntries
			{
				get { return _rarityWeightEntries; }
				set
				{
					// Resize reallocates only when the length changes, and CopyTo then overwrites
					// every slot. Setting a 2-element array over a 3-element one leaves exactly
					// those 2 elements. A null value throws at value.Length.
					System.Array.Resize(ref _rarityWeightEntries, value.Length);
					value.CopyTo(_rarityWeightEntries, 0);
				}
			}
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
			public int rankIdx
			{
				get { return _rankIdx; }
				set { _rankIdx = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
			
			[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="RarityWeightEntry")]
			public class RarityWeightEntry : global::ProtoBuf.IExtensible
			{
				private global::ProtoBuf.IExtension extensionObject;
				/// <summary>
				/// The initializer must stay equal to the DefaultValue below. protobuf-net omits a
				/// field that equals its DefaultValue, and a reader that finds no such field keeps
				/// this initializer.
				/// </summary>
				private Quality.EQuality _quality = global::AcierProtocol.Quality.EQuality.Mundane;
				private double _weight = default(double);

				[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.Quality.EQuality.Mundane)]
				public Quality.EQuality quality
				{
					get { return _quality; }
					set { _quality = value; }
				}
				[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
				public double weight
				{
					get { return _weight; }
					set { _weight = value; }
				}
				
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{
					return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
				}
			}
		}
		
		private AdColonyRewardMapping.RankEntry[] _rankEntries = new AdColonyRewardMapping.RankEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="rankEntries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AdColonyRewardMapping.RankEntry[] rankEntries
		{
			get { return _rankEntries; }
			set
			{
				System.Array.Resize(ref _rankEntries, value.Length);
				value.CopyTo(_rankEntries, 0);
			}
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
