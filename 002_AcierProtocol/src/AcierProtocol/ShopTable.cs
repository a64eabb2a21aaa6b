/*
 * Declares two protobuf-net messages. ShopTable holds an unsigned version and an array of
 * ShopBundle. ShopBundle describes one bundle through an id, an optional Resources cost, an
 * optional nested Payout, display data such as language keys, colour and preview fields, and flags
 * such as enabled. Payout is nested inside ShopBundle and carries a premiumTime int and its own
 * array of LootTemplate. Each ShopBundle is written under ShopTable tag 2 and each Payout under
 * ShopBundle tag 3, so a whole table serializes as one message tree. Unknown tags on any of the
 * three types are held in that object's extension store.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"ShopTable")]
	public partial class ShopTable : IExtensible
	{
		private ulong _version;
		private IExtension extensionObject;

		/// <summary>
		/// Empty at construction, so a ShopTable with no bundles reads back as a zero-length array
		/// rather than null.
		/// </summary>
		private ShopBundle[] _bundles = new ShopBundle[0];
		[ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0f)]
		public ulong version
		{
			get { return _version; }
			set { _version = value; }
		}

		[ProtoMember(2, Name=@"bundles", DataFormat = DataFormat.Default)]
		public ShopBundle[] bundles
		{
			get { return _bundles; }
			set {
				// Copies the caller's bundles into the table's own array. The ShopBundle objects
				// are shared, so editing one through either array is seen by both.
				Array.Resize(ref _bundles, value.Length);
				value.CopyTo(_bundles, 0);
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"ShopBundle")]
	public partial class ShopBundle : IExtensible
	{
		private IExtension extensionObject;

		[Serializable, ProtoContract(Name=@"Payout")]
		public partial class Payout : IExtensible
		{
			private IExtension extensionObject;
			private int _premiumTime;

			private LootTemplate[] _lootTemplates = new LootTemplate[0];
			/// <summary>
			/// Payout binds only tags 2 and 5. Protobuf tags need not be contiguous, and any other
			/// tag in a Payout is not bound to a property here but lands in the extension store.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name=@"premiumTime", DataFormat = DataFormat.TwosComplement)]
			[DefaultValue(0)]
			public int premiumTime
			{
				get { return _premiumTime; }
				set { _premiumTime = value; }
			}

			[ProtoMember(5, Name=@"lootTemplates", DataFormat = DataFormat.Default)]
			public LootTemplate[] lootTemplates
			{
				get { return _lootTemplates; }
				set {
					Array.Resize(ref _lootTemplates, value.Length);
					value.CopyTo(_lootTemplates, 0);
				}
			}
			IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Strings default to the empty string in both the initializer and the attribute, so an
		/// unset id is not null right after construction and is not written to the wire.
		/// </summary>
		private string _id = "";
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}

		private Resources _costs = null;
		[ProtoMember(2, IsRequired = false, Name=@"costs", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Resources costs
		{
			get { return _costs; }
			set { _costs = value; }
		}

		/// <summary>
		/// A nested message reference; null means the bundle carries no payout and tag 3 is
		/// omitted.
		/// </summary>
		private Payout _payout = null;
		[ProtoMember(3, IsRequired = false, Name=@"payout", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Payout payout
		{
			get { return _payout; }
			set { _payout = value; }
		}

		private string _itemDefGuid = "";
		[ProtoMember(4, IsRequired = false, Name=@"itemDefGuid", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string itemDefGuid
		{
			get { return _itemDefGuid; }
			set { _itemDefGuid = value; }
		}

		private LangKey _nameLangKey = null;
		[ProtoMember(5, IsRequired = false, Name=@"nameLangKey", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LangKey nameLangKey
		{
			get { return _nameLangKey; }
			set { _nameLangKey = value; }
		}

		private LangKey _descLangKey = null;
		[ProtoMember(6, IsRequired = false, Name=@"descLangKey", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LangKey descLangKey
		{
			get { return _descLangKey; }
			set { _descLangKey = value; }
		}

		private bool _enabled;
		/// <summary>
		/// Booleans use DataFormat.Default and default to false, so only a bundle with enabled set
		/// to true carries tag 8 on the wire.
		/// </summary>
		[ProtoMember(8, IsRequired = false, Name=@"enabled", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// Initialized to Shopcat_HcPackage to match its DefaultValue. Because a default value is
		/// skipped on write, a bundle in that category has no tag 9 in its encoding and reads back
		/// as Shopcat_HcPackage through this initializer.
		/// </summary>
		private EShopCategory _category = EShopCategory.Shopcat_HcPackage;
		[ProtoMember(9, IsRequired = false, Name=@"category", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(EShopCategory.Shopcat_HcPackage)]
		public EShopCategory category
		{
			get { return _category; }
			set { _category = value; }
		}

		/// <summary>
		/// Unsigned and defaulting to zero, so a position of zero is not written and reads back as
		/// zero.
		/// </summary>
		private uint _position;
		[ProtoMember(10, IsRequired = false, Name=@"position", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(uint))]
		public uint position
		{
			get { return _position; }
			set { _position = value; }
		}

		private string _colorDefGuid = "";
		[ProtoMember(11, IsRequired = false, Name=@"colorDefGuid", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string colorDefGuid
		{
			get { return _colorDefGuid; }
			set { _colorDefGuid = value; }
		}

		private string _name = "";
		[ProtoMember(12, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private Quality.EQuality _quality = Quality.EQuality.Mundane;
		[ProtoMember(13, IsRequired = false, Name=@"quality", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(Quality.EQuality.Mundane)]
		public Quality.EQuality quality
		{
			get { return _quality; }
			set { _quality = value; }
		}

		private LootTemplate _shopPreview = null;
		[ProtoMember(14, IsRequired = false, Name=@"shopPreview", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LootTemplate shopPreview
		{
			get { return _shopPreview; }
			set { _shopPreview = value; }
		}

		private bool _isShopPreviewEnabled;
		[ProtoMember(15, IsRequired = false, Name=@"isShopPreviewEnabled", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool isShopPreviewEnabled
		{
			get { return _isShopPreviewEnabled; }
			set { _isShopPreviewEnabled = value; }
		}

		private string _shopPreviewColorDefGuid = "";
		[ProtoMember(16, IsRequired = false, Name=@"shopPreviewColorDefGuid", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string shopPreviewColorDefGuid
		{
			get { return _shopPreviewColorDefGuid; }
			set { _shopPreviewColorDefGuid = value; }
		}

		/// <summary>
		/// Tag 17 is a repeated string field, and strings cannot be packed: each GUID string is
		/// written as its own tag 17 entry, and an empty array writes nothing.
		/// </summary>
		private string[] _reqEntitlementGuids = new string[0];
		[ProtoMember(17, Name=@"reqEntitlementGuids", DataFormat = DataFormat.Default)]
		public string[] reqEntitlementGuids
		{
			get { return _reqEntitlementGuids; }
			set {
				Array.Resize(ref _reqEntitlementGuids, value.Length);
				value.CopyTo(_reqEntitlementGuids, 0);
			}
		}

		private LangKey _shortDescLangKey = null;
		[ProtoMember(18, IsRequired = false, Name=@"shortDescLangKey", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LangKey shortDescLangKey
		{
			get { return _shortDescLangKey; }
			set { _shortDescLangKey = value; }
		}

		/// <summary>
		/// Defaults to NoLabel in both places, so a bundle without a label sends no tag 19.
		/// </summary>
		private EShopProductLabel _shopProductLabel = EShopProductLabel.NoLabel;
		[ProtoMember(19, IsRequired = false, Name=@"shopProductLabel", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(EShopProductLabel.NoLabel)]
		public EShopProductLabel shopProductLabel
		{
			get { return _shopProductLabel; }
			set { _shopProductLabel = value; }
		}

		private int _bundleValue;
		[ProtoMember(20, IsRequired = false, Name=@"bundleValue", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int bundleValue
		{
			get { return _bundleValue; }
			set { _bundleValue = value; }
		}

		private bool _displayPayoutsStacked;
		/// <summary>
		/// Tag 23 follows tag 20. Tags 7, 21 and 22 are not declared in ShopBundle, so any such
		/// field in incoming data is kept only in the extension store.
		/// </summary>
		[ProtoMember(23, IsRequired = false, Name=@"displayPayoutsStacked", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool displayPayoutsStacked
		{
			get { return _displayPayoutsStacked; }
			set { _displayPayoutsStacked = value; }
		}

		private string _houstonId = "";
		[ProtoMember(24, IsRequired = false, Name=@"houstonId", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string houstonId
		{
			get { return _houstonId; }
			set { _houstonId = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
