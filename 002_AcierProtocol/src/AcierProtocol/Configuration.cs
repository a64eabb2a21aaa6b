/*
 * Carries one quest generation configuration as a protobuf-net message nested in
 * QuestGenerationMapping, which keeps an array of them; it pairs an optional chainLength range
 * with a list of heroic indices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QuestGenerationMapping
	{
		[Serializable, ProtoContract(Name=@"Configuration")]
		public partial class Configuration : IExtensible
		{
			private global::AcierProtocol.QuestGenerationMapping.MinMaxRegion _chainLength;
			[DefaultValue(null),ProtoMember(1, IsRequired=false, Name=@"chainLength", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.QuestGenerationMapping.MinMaxRegion chainLength
			{
				get { return this._chainLength; }
				set { this._chainLength = value; }
			}

			private int[] _heroicIndices = new int[0];
			[ProtoMember(2, Name=@"heroicIndices", DataFormat=DataFormat.TwosComplement)]
			public int[] heroicIndices
			{
				get { return this._heroicIndices; }
				// Copies value element by element into the backing array rather than keeping the
				// caller's array; a null value throws at value.Length.
				set { Array.Resize(ref this._heroicIndices, value.Length); value.CopyTo(this._heroicIndices, 0); }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
