/*
 * A protobuf-net message with no fields that scopes the EItemCategory enum, whose members map
 * one-to-one to protocol enum names and numbers.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;
	
	[Serializable, ProtoContract(Name=@"Item")]
	public class Item : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Numbers run from None = 1 through Outfit = 14, and each ProtoEnum Value equals the C#
		/// value, so Chest goes on the wire as 10. No member is 0, so a zero-initialised variable
		/// of this type matches none of the names.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EItemCategory")]
		public enum EItemCategory
		{
			[global::ProtoBuf.ProtoEnum(Name=@"None", Value=1)]
			None = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"Sword", Value=2)]
			Sword = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"Blunt", Value=3)]
			Blunt = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"Dagger", Value=4)]
			Dagger = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"Polearm", Value=5)]
			Polearm = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"TwoHanded", Value=6)]
			TwoHanded = 6,
			[global::ProtoBuf.ProtoEnum(Name=@"DualWield", Value=7)]
			DualWield = 7,
			[global::ProtoBuf.ProtoEnum(Name=@"Boots", Value=8)]
			Boots = 8,
			[global::ProtoBuf.ProtoEnum(Name=@"Legs", Value=9)]
			Legs = 9,
			[global::ProtoBuf.ProtoEnum(Name=@"Chest", Value=10)]
			Chest = 10,
			[global::ProtoBuf.ProtoEnum(Name=@"Arms", Value=11)]
			Arms = 11,
			[global::ProtoBuf.ProtoEnum(Name=@"Shoulder", Value=12)]
			Shoulder = 12,
			[global::ProtoBuf.ProtoEnum(Name=@"Insignia", Value=13)]
			Insignia = 13,
			[global::ProtoBuf.ProtoEnum(Name=@"Outfit", Value=14)]
			Outfit = 14
		}
			
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
