/*
 * Weights one item quality for a quest generation strategy; Strategy holds a list of these in
 * qualityWeights.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QuestGenerationMapping
	{
		public partial class Strategy
		{
			[Serializable, ProtoContract(Name=@"QualityWeight")]
			public partial class QualityWeight : IExtensible
			{
				private float _weight = default(float);
				/// <summary>
				/// Initialized to Mundane to match the declared default, so a fresh instance and a
				/// message missing field 1 agree, and Mundane is never written.
				/// </summary>
				private Quality.EQuality _quality = Quality.EQuality.Mundane;
				[DefaultValue(Quality.EQuality.Mundane),ProtoMember(1, IsRequired=false, Name=@"quality", DataFormat=DataFormat.TwosComplement)]
				public Quality.EQuality quality
				{
					get { return this._quality; }
					set { this._quality = value; }
				}

				/// <summary>
				/// Written as a 4-byte fixed float; a zero weight is omitted.
				/// </summary>
				[DefaultValue(default(float)),ProtoMember(2, IsRequired=false, Name=@"weight", DataFormat=DataFormat.FixedSize)]
				public float weight
				{
					get { return this._weight; }
					set { this._weight = value; }
				}

				private IExtension extensionObject;
				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
					=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

			}
		}
	}
}
