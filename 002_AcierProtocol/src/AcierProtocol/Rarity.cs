/*
 * Carries a single float weight for a strategy's slot rarity as a protobuf-net message nested in
 * Strategy.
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
			[Serializable, ProtoContract(Name=@"Rarity")]
			public partial class Rarity : IExtensible
			{
				private float _weight = default(float);
				/// <summary>
				/// Zero is the default and is left off the wire; the value is stored unchecked, so
				/// negative weights pass through.
				/// </summary>
				[DefaultValue(default(float)),ProtoMember(1, IsRequired=false, Name=@"weight", DataFormat=DataFormat.FixedSize)]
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
