/*
 * Top-level protobuf-net message holding the mission loot table as an array of Entry records; two
 * entries with the same mission kind are not rejected here.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"MissionTypeLootMapping")]
	public partial class MissionTypeLootMapping : IExtensible
	{
		private MissionTypeLootMapping.Entry[] _entries = new MissionTypeLootMapping.Entry[0];
		[ProtoMember(1, Name=@"entries", DataFormat=DataFormat.Default)]
		public MissionTypeLootMapping.Entry[] entries
		{
			get { return this._entries; }
			// Passing null throws; pass an empty array to clear the table.
			set { Array.Resize(ref this._entries, value.Length); value.CopyTo(this._entries, 0); }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
