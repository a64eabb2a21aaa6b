/*
 * Holds an unsigned minimum and maximum as a protobuf-net message nested in
 * QuestGenerationMapping; Configuration uses it for chainLength, and Strategy uses it for slot
 * locations and times to complete.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QuestGenerationMapping
	{
		[Serializable, ProtoContract(Name=@"MinMaxRegion")]
		public partial class MinMaxRegion : IExtensible
		{
			private uint _minValue = default(uint);
			private uint _maxValue = default(uint);
			/// <summary>
			/// Both bounds default to zero and are left off the wire when zero; nothing here checks
			/// that minValue does not exceed maxValue.
			/// </summary>
			[DefaultValue(default(uint)),ProtoMember(1, IsRequired=false, Name=@"minValue", DataFormat=DataFormat.TwosComplement)]
			public uint minValue
			{
				get { return this._minValue; }
				set { this._minValue = value; }
			}

			[DefaultValue(default(uint)),ProtoMember(2, IsRequired=false, Name=@"maxValue", DataFormat=DataFormat.TwosComplement)]
			public uint maxValue
			{
				get { return this._maxValue; }
				set { this._maxValue = value; }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
