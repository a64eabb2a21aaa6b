/*
 * Declares a protobuf-net message with five lists that map labels to other values. Theme labels
 * map to sets of asset id strings, message and sub-message labels map to locaKey numbers, loot
 * template labels map to names with a sortingIdx, and counter labels map to ECounterType values.
 * Both display lists reuse one entry type and are told apart only by their tags, 2 and 3. None of
 * the classes holds logic: protobuf-net fills and writes them by tag, and every class keeps a slot
 * for fields it does not declare.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="EventsUserFriendlyMapping")]
	[global::System.Serializable]
	public class EventsUserFriendlyMapping : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds unrecognized fields of the top-level message. protobuf-net creates it on demand
		/// and writes its contents back out on serialization.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ClientThemeAssetMappingEntry")]
		public class ClientThemeAssetMappingEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			/// <summary>
			/// Every string starts as "" to match its DefaultValue(""). Unset strings are therefore
			/// left off the stream, and readers see "" rather than null.
			/// </summary>
			private string _themeLabel = "";
			private string _screenImageGuiId = "";
			private string _bannerImageGuiId = "";
			/// <summary>
			/// The GuId and GuiId property names are tied only to their own tags, so renaming
			/// either in source changes no wire data.
			/// </summary>
			private string _notificationImageGuId = "";
			private string _bannerBackgroundLargeGuId = "";
			private string _bannerBackgroundSmallGuId = "";
			private string _bannerFontColor1GuId = "";
			private string _bannerFontColor2GuId = "";
			private string _bannerFontColor3GuId = "";
			private string _bannerFontColor4GuId = "";
			private string _bannerTintingColorGuId = "";
			
			/// <summary>
			/// Tags, not declaration order, fix the wire layout. Changing a tag number breaks
			/// reading of data written before, while reordering the properties in source does not.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="themeLabel", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string themeLabel
			{
				get { return _themeLabel; }
				set { _themeLabel = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="screenImageGuiId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string screenImageGuiId
			{
				get { return _screenImageGuiId; }
				set { _screenImageGuiId = value; }
			}
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="bannerImageGuiId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerImageGuiId
			{
				get { return _bannerImageGuiId; }
				set { _bannerImageGuiId = value; }
			}
			/// <summary>
			/// Tag 11 is declared between tags 3 and 4. The number, not this position, identifies
			/// the field in the stream, so any new field must take a tag other than 1 through 11.
			/// </summary>
			[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name="notificationImageGuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string notificationImageGuId
			{
				get { return _notificationImageGuId; }
				set { _notificationImageGuId = value; }
			}
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="bannerBackgroundLargeGuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerBackgroundLargeGuId
			{
				get { return _bannerBackgroundLargeGuId; }
				set { _bannerBackgroundLargeGuId = value; }
			}
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="bannerBackgroundSmallGuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerBackgroundSmallGuId
			{
				get { return _bannerBackgroundSmallGuId; }
				set { _bannerBackgroundSmallGuId = value; }
			}
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="bannerFontColor1GuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerFontColor1GuId
			{
				get { return _bannerFontColor1GuId; }
				set { _bannerFontColor1GuId = value; }
			}
			[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="bannerFontColor2GuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerFontColor2GuId
			{
				get { return _bannerFontColor2GuId; }
				set { _bannerFontColor2GuId = value; }
			}
			[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="bannerFontColor3GuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerFontColor3GuId
			{
				get { return _bannerFontColor3GuId; }
				set { _bannerFontColor3GuId = value; }
			}
			[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="bannerFontColor4GuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerFontColor4GuId
			{
				get { return _bannerFontColor4GuId; }
				set { _bannerFontColor4GuId = value; }
			}
			[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name="bannerTintingColorGuId", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string bannerTintingColorGuId
			{
				get { return _bannerTintingColorGuId; }
				set { _bannerTintingColorGuId = value; }
			}
			
			/// <summary>
			/// Returns the stored extension object, creating it first only when createIfMissing is
			/// true. With false and nothing stored, it yields null.
			/// </summary>
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		/// <summary>
		/// Pairs a messageLabel with an int locaKey. The same type backs both displayMessageMapping
		/// and displaySubMessageMapping.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DisplayMessageMappingEntry")]
		public class DisplayMessageMappingEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			private string _messageLabel = "";
			private int _locaKey = default(int);

			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="messageLabel", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string messageLabel
			{
				get { return _messageLabel; }
				set { _messageLabel = value; }
			}
			/// <summary>
			/// Uses plain varint encoding. A locaKey of 0 is the DefaultValue and is never written,
			/// values 1 to 127 take one byte, and negative values take ten.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="locaKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
			public int locaKey
			{
				get { return _locaKey; }
				set { _locaKey = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		/// <summary>
		/// Maps a lootTemplateLabel to a lootTemplateName and carries a sortingIdx. The class
		/// itself does not sort anything, so the list keeps the order in which entries were added
		/// or read.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="LootTemplateNameMappingEntry")]
		public class LootTemplateNameMappingEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			private string _lootTemplateLabel = "";
			private string _lootTemplateName = "";
			private int _sortingIdx = default(int);

			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="lootTemplateLabel", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string lootTemplateLabel
			{
				get { return _lootTemplateLabel; }
				set { _lootTemplateLabel = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="lootTemplateName", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string lootTemplateName
			{
				get { return _lootTemplateName; }
				set { _lootTemplateName = value; }
			}
			/// <summary>
			/// Defaults to 0, so an entry with sortingIdx 0 and one with no sortingIdx cannot be
			/// told apart after a round trip.
			/// </summary>
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="sortingIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
			public int sortingIdx
			{
				get { return _sortingIdx; }
				set { _sortingIdx = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}

		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CounterMappingEntry")]
		public class CounterMappingEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			private string _counterLabel = "";
			/// <summary>
			/// Starts as InvalidCounter, matching the DefaultValue below, so a counterLabel with no
			/// counter reads back as InvalidCounter.
			/// </summary>
			private ECounterType _counter = global::AcierProtocol.ECounterType.InvalidCounter;
			
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="counterLabel", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
			public string counterLabel
			{
				get { return _counterLabel; }
				set { _counterLabel = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="counter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.ECounterType.InvalidCounter)]
			public ECounterType counter
			{
				get { return _counter; }
				set { _counter = value; }
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		/// <summary>
		/// Starts as an empty array rather than null. A message read with no theme entries never
		/// calls the setter, so it still exposes a zero-length array.
		/// </summary>
		private EventsUserFriendlyMapping.ClientThemeAssetMappingEntry[] _clientThemeAssetMapping = new EventsUserFriendlyMapping.ClientThemeAssetMappingEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="clientThemeAssetMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventsUserFriendlyMapping.ClientThemeAssetMappingEntry[] clientThemeAssetMapping
		{
			get { return _clientThemeAssetMapping; }
			set
			{
				// All five list setters work the same way. The backing array is resized to the new
				// length, reallocated only if the length differs, and then the elements are copied
				// in. The message keeps its own array but shares the entry objects with the
				// caller.
				System.Array.Resize(ref _clientThemeAssetMapping, value.Length);
				value.CopyTo(_clientThemeAssetMapping, 0);
			}
		}
		private EventsUserFriendlyMapping.DisplayMessageMappingEntry[] _displayMessageMapping = new EventsUserFriendlyMapping.DisplayMessageMappingEntry[0];
		[global::ProtoBuf.ProtoMember(2, Name="displayMessageMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventsUserFriendlyMapping.DisplayMessageMappingEntry[] displayMessageMapping
		{
			get { return _displayMessageMapping; }
			set
			{
				System.Array.Resize(ref _displayMessageMapping, value.Length);
				value.CopyTo(_displayMessageMapping, 0);
			}
		}
		/// <summary>
		/// Uses the same entry type as displayMessageMapping and is kept apart only by tag 3.
		/// Moving an entry between the two lists changes which tag it is written under.
		/// </summary>
		private EventsUserFriendlyMapping.DisplayMessageMappingEntry[] _displaySubMessageMapping = new EventsUserFriendlyMapping.DisplayMessageMappingEntry[0];
		[global::ProtoBuf.ProtoMember(3, Name="displaySubMessageMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventsUserFriendlyMapping.DisplayMessageMappingEntry[] displaySubMessageMapping
		{
			get { return _displaySubMessageMapping; }
			set
			{
				System.Array.Resize(ref _displaySubMessageMapping, value.Length);
				value.CopyTo(_displaySubMessageMapping, 0);
			}
		}
		private EventsUserFriendlyMapping.LootTemplateNameMappingEntry[] _lootTemplateNameMapping = new EventsUserFriendlyMapping.LootTemplateNameMappingEntry[0];
		[global::ProtoBuf.ProtoMember(4, Name="lootTemplateNameMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventsUserFriendlyMapping.LootTemplateNameMappingEntry[] lootTemplateNameMapping
		{
			get { return _lootTemplateNameMapping; }
			set
			{
				System.Array.Resize(ref _lootTemplateNameMapping, value.Length);
				value.CopyTo(_lootTemplateNameMapping, 0);
			}
		}
		/// <summary>
		/// The binary stream identifies this list by tag 5 alone. Its property name and its entry
		/// type name play no part in the encoded bytes.
		/// </summary>
		private EventsUserFriendlyMapping.CounterMappingEntry[] _counterNameMapping = new EventsUserFriendlyMapping.CounterMappingEntry[0];
		[global::ProtoBuf.ProtoMember(5, Name="counterNameMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventsUserFriendlyMapping.CounterMappingEntry[] counterNameMapping
		{
			get { return _counterNameMapping; }
			set
			{
				System.Array.Resize(ref _counterNameMapping, value.Length);
				value.CopyTo(_counterNameMapping, 0);
			}
		}
		
		/// <summary>
		/// This is the extension slot for the top-level message. Entries keep their own slots, so
		/// unknown fields stay attached to the level where they were read.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
