/*
 * Declares a protobuf-net message that nests three levels. The root holds a salePercentage, a
 * version and an array of QualityMapping. Each QualityMapping names one Quality.EQuality value and
 * holds an array of LevelMapping, and each LevelMapping pairs an int level with a long amount, so
 * the data nests from quality to level to amount.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"ItemSellMapping")]
	public partial class ItemSellMapping : IExtensible
	{
		private long _version;
		private IExtension extensionObject;
		private double _salePercentage;

		/// <summary>
		/// Serialized as tag 2 at the root; it starts as an empty array, and each QualityMapping in
		/// it is written as a nested length-delimited message.
		/// </summary>
		private QualityMapping[] _qualityMapping = new QualityMapping[0];
		[ProtoMember(1, IsRequired = false, Name=@"salePercentage", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0d)]
		public double salePercentage
		{
			get { return _salePercentage; }
			set { _salePercentage = value; }
		}

		[ProtoMember(2, Name=@"qualityMapping", DataFormat = DataFormat.Default)]
		public ItemSellMapping.QualityMapping[] qualityMapping
		{
			get { return _qualityMapping; }
			set {
				Array.Resize(ref _qualityMapping, value.Length);
				value.CopyTo(_qualityMapping, 0);
			}
		}

		[ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long version
		{
			get { return _version; }
			set { _version = value; }
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[Serializable, ProtoContract(Name=@"QualityMapping")]
		public partial class QualityMapping : IExtensible
		{
			private IExtension extensionObject;
			/// <summary>
			/// The field initializer and the DefaultValue attribute name the same member.
			/// protobuf-net skips writing a value equal to the default, and on reading a message
			/// without tag 1 it leaves the initializer's value in place, so both must agree for a
			/// Mundane quality to round-trip.
			/// </summary>
			private Quality.EQuality _quality = Quality.EQuality.Mundane;

			/// <summary>
			/// Each QualityMapping owns its own levelMappings array, so two qualities can list
			/// different sets of levels.
			/// </summary>
			private ItemSellMapping.QualityMapping.LevelMapping[] _levelMappings = new ItemSellMapping.QualityMapping.LevelMapping[0];
			[ProtoMember(1, IsRequired = false, Name=@"quality", DataFormat = DataFormat.TwosComplement)]
			[DefaultValue(Quality.EQuality.Mundane)]
			public Quality.EQuality quality
			{
				get { return _quality; }
				set { _quality = value; }
			}

			[ProtoMember(2, Name=@"levelMappings", DataFormat = DataFormat.Default)]
			public ItemSellMapping.QualityMapping.LevelMapping[] levelMappings
			{
				get { return _levelMappings; }
				set {
					Array.Resize(ref _levelMappings, value.Length);
					value.CopyTo(_levelMappings, 0);
				}
			}
			IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
			[Serializable, ProtoContract(Name=@"LevelMapping")]
			public partial class LevelMapping : IExtensible
			{
				private int _level;
				private IExtension extensionObject;
				/// <summary>
				/// level and amount both default to zero and are left off the wire when zero; a
				/// LevelMapping for level 0 with amount 50 therefore encodes only tag 2.
				/// </summary>
				private long _amount;
				[ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
				[DefaultValue(default(int))]
				public int level
				{
					get { return _level; }
					set { _level = value; }
				}

				[ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = DataFormat.TwosComplement)]
				[DefaultValue(default(long))]
				public long amount
				{
					get { return _amount; }
					set { _amount = value; }
				}
				IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
			}

		}

	}
}
