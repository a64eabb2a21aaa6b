/*
 * Maps one mission kind to a list of loot filters; entries of this protobuf-net message fill the
 * entries array of MissionTypeLootMapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class MissionTypeLootMapping
	{
		[Serializable, ProtoContract(Name=@"Entry")]
		public partial class Entry : IExtensible
		{
			private EMissionKind _missionKind;
			/// <summary>
			/// A kind equal to Escort_EMissionKind is treated as the default and is not written
			/// when serializing.
			/// </summary>
			[DefaultValue(EMissionKind.Escort_EMissionKind),ProtoMember(1, IsRequired=false, Name=@"missionKind", DataFormat=DataFormat.TwosComplement)]
			public EMissionKind missionKind
			{
				get { return this._missionKind; }
				set { this._missionKind = value; }
			}

			private LootFilter[] _lootFilters = new LootFilter[0];
			[ProtoMember(2, Name=@"lootFilters", DataFormat=DataFormat.Default)]
			public LootFilter[] lootFilters
			{
				get { return this._lootFilters; }
				// Resizes and then copies, so the entry owns its own array slots while the
				// LootFilter objects themselves stay shared with the caller.
				set { Array.Resize(ref this._lootFilters, value.Length); value.CopyTo(this._lootFilters, 0); }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
