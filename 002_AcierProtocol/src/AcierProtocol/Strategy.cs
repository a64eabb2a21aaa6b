/*
 * Describes one quest generation strategy as a protobuf-net message nested in
 * QuestGenerationMapping, which keeps an array of them. It combines a Template of selection lists,
 * a slot Rarity, slot location and completion ranges built from MinMaxRegion, a LootFilter reward
 * with a multiplier, per-quality weights, a loot table range and localisation keys. Fields holding
 * their default are omitted on write, and message fields default to null, so readers must
 * null-check template, slotRarity, timesToComplete, reward and range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QuestGenerationMapping
	{
		[Serializable, ProtoContract(Name=@"Strategy")]
		public partial class Strategy : IExtensible
		{
			private string _strategyId = "";
			private global::AcierProtocol.QuestGenerationMapping.Strategy.Template _template;
			private global::AcierProtocol.QuestGenerationMapping.Strategy.Rarity _slotRarity;
			private global::AcierProtocol.QuestGenerationMapping.MinMaxRegion _timesToComplete;
			private global::AcierProtocol.LootFilter _reward;
			/// <summary>
			/// Initialized to 1 to match its DefaultValue, so a message lacking field 12 reads back
			/// as a multiplier of 1, not 0.
			/// </summary>
			private int _rewardMultiplier = (int)1;
			/// <summary>
			/// Both localisation keys start at 0, which is also their declared default and is
			/// therefore not serialized.
			/// </summary>
			private int _descriptionLocaKey = (int)0;
			private global::AcierProtocol.LootMasterTable.LootMacroTableRange.Range _range;
			private int _titleLocaKey = (int)0;
			[DefaultValue(""),ProtoMember(1, IsRequired=false, Name=@"strategyId", DataFormat=DataFormat.Default)]
			public string strategyId
			{
				get { return this._strategyId; }
				set { this._strategyId = value; }
			}

			[DefaultValue(null),ProtoMember(2, IsRequired=false, Name=@"template", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.QuestGenerationMapping.Strategy.Template template
			{
				get { return this._template; }
				set { this._template = value; }
			}

			[DefaultValue(null),ProtoMember(3, IsRequired=false, Name=@"slotRarity", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.QuestGenerationMapping.Strategy.Rarity slotRarity
			{
				get { return this._slotRarity; }
				set { this._slotRarity = value; }
			}

			/// <summary>
			/// Each element is a separate MinMaxRegion; an empty array writes no field 4 at all.
			/// </summary>
			private QuestGenerationMapping.MinMaxRegion[] _slotLocations = new QuestGenerationMapping.MinMaxRegion[0];
			[ProtoMember(4, Name=@"slotLocations", DataFormat=DataFormat.Default)]
			public QuestGenerationMapping.MinMaxRegion[] slotLocations
			{
				get { return this._slotLocations; }
				set { Array.Resize(ref this._slotLocations, value.Length); value.CopyTo(this._slotLocations, 0); }
			}

			[DefaultValue(null),ProtoMember(5, IsRequired=false, Name=@"timesToComplete", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.QuestGenerationMapping.MinMaxRegion timesToComplete
			{
				get { return this._timesToComplete; }
				set { this._timesToComplete = value; }
			}

			private int[] _heroicIndices = new int[0];
			[ProtoMember(6, Name=@"heroicIndices", DataFormat=DataFormat.TwosComplement)]
			public int[] heroicIndices
			{
				get { return this._heroicIndices; }
				// Element order is kept as given, and duplicates are not removed.
				set { Array.Resize(ref this._heroicIndices, value.Length); value.CopyTo(this._heroicIndices, 0); }
			}

			[DefaultValue(null),ProtoMember(7, IsRequired=false, Name=@"reward", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.LootFilter reward
			{
				get { return this._reward; }
				set { this._reward = value; }
			}

			/// <summary>
			/// Carries tag 12 although it is declared between tags 7 and 8; protobuf-net matches
			/// fields by number, so declaration order does not affect the wire format.
			/// </summary>
			[DefaultValue((int)1),ProtoMember(12, IsRequired=false, Name=@"rewardMultiplier", DataFormat=DataFormat.TwosComplement)]
			public int rewardMultiplier
			{
				get { return this._rewardMultiplier; }
				set { this._rewardMultiplier = value; }
			}

			[DefaultValue(default(int)),ProtoMember(8, IsRequired=false, Name=@"descriptionLocaKey", DataFormat=DataFormat.TwosComplement)]
			public int descriptionLocaKey
			{
				get { return this._descriptionLocaKey; }
				set { this._descriptionLocaKey = value; }
			}

			private QuestGenerationMapping.Strategy.QualityWeight[] _qualityWeights = new QuestGenerationMapping.Strategy.QualityWeight[0];
			[ProtoMember(9, Name=@"qualityWeights", DataFormat=DataFormat.Default)]
			public QuestGenerationMapping.Strategy.QualityWeight[] qualityWeights
			{
				get { return this._qualityWeights; }
				// Replaces the contents with a copy of value; the QualityWeight objects are
				// shared, not cloned.
				set { Array.Resize(ref this._qualityWeights, value.Length); value.CopyTo(this._qualityWeights, 0); }
			}

			/// <summary>
			/// The Range type is nested two levels inside LootMasterTable, and the property stays
			/// null when field 10 is absent.
			/// </summary>
			[DefaultValue(null),ProtoMember(10, IsRequired=false, Name=@"range", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.LootMasterTable.LootMacroTableRange.Range range
			{
				get { return this._range; }
				set { this._range = value; }
			}

			[DefaultValue(default(int)),ProtoMember(11, IsRequired=false, Name=@"titleLocaKey", DataFormat=DataFormat.TwosComplement)]
			public int titleLocaKey
			{
				get { return this._titleLocaKey; }
				set { this._titleLocaKey = value; }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
