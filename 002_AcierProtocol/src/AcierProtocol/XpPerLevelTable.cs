/*
 * Declares a protobuf-net message holding a long version and an array of Entry, each pairing an
 * int level with a long xp amount. Entries are stored in the order given and written in that order
 * under tag 1.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"XpPerLevelTable")]
	public partial class XpPerLevelTable : IExtensible
	{
		private long _version;
		private IExtension extensionObject;


		/// <summary>
		/// The setter copies rather than keeps the caller's array; pass a non-null array, since
		/// value.Length is read before any copy.
		/// </summary>
		private XpPerLevelTable.Entry[] _entries = new XpPerLevelTable.Entry[0];
		[ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
		public XpPerLevelTable.Entry[] entries
		{
			get { return _entries; }
			set {
				Array.Resize(ref _entries, value.Length);
				value.CopyTo(_entries, 0);
			}
		}

		[ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long version
		{
			get { return _version; }
			set { _version = value; }
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[Serializable, ProtoContract(Name=@"Entry")]
		public partial class Entry : IExtensible
		{
			private int _level;
			private IExtension extensionObject;
			/// <summary>
			/// xp is a long while level is an int, so an xp total beyond the int range still fits.
			/// </summary>
			private long _xp;
			[ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
			[DefaultValue(default(int))]
			public int level
			{
				get { return _level; }
				set { _level = value; }
			}

			[ProtoMember(2, IsRequired = false, Name=@"xp", DataFormat = DataFormat.TwosComplement)]
			[DefaultValue(default(long))]
			public long xp
			{
				get { return _xp; }
				set { _xp = value; }
			}
			IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

	}
}
