/*
 * Defines protobuf-net message contracts for game configuration tables. Each top-level class wraps
 * one or two arrays of nested messages: daily buy-back costs, counter settings, an achievement
 * category tree, achievements with ranks and conditions, mail and push notification templates,
 * resource cost tables, challenge reward multipliers and skill training times. The ProtoMember tag
 * numbers set the binary layout, not the property names or the order of declaration. Every array
 * property copies the assigned array into its own backing array. Every class also keeps an
 * extension object, so fields these contracts do not declare survive a read followed by a write.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
	/// <summary>
	/// Root message for buy-back costs: a single repeated field, tag 1, of nested Entry messages,
	/// each pairing a count of missed days with a cost.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DailyRewardBuyBackMapping")]
	public class DailyRewardBuyBackMapping : global::ProtoBuf.IExtensible
	{

		/// <summary>
		/// Stores any fields read from the wire whose tags match no ProtoMember in this class. It
		/// stays null until protobuf-net asks for it with createIfMissing set, and its contents are
		/// written back on serialization.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Starts as an empty array, so the getter returns a zero-length array rather than null
		/// when nothing has been assigned.
		/// </summary>
		private DailyRewardBuyBackMapping.Entry[] _entries = new DailyRewardBuyBackMapping.Entry[]{};
		[global::ProtoBuf.ProtoMember(1, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public DailyRewardBuyBackMapping.Entry[] entries
		{
			// Returns the live backing array, so changing its elements changes this object's state
			// directly.
			get { return _entries; }
			set
			{
				// Resize gives the backing array the new length, then CopyTo fills it, so the
				// stored array is never the caller's array instance. Later writes into the
				// caller's array do not show up here, but the element objects are shared
				// references. Assigning null throws NullReferenceException at value.Length.
				global::System.Array.Resize(ref _entries, value.Length);
				value.CopyTo(_entries, 0);
			}
		}

		/// <summary>
		/// Explicit IExtensible implementation, reachable only through the interface. With
		/// createIfMissing false it returns the current field, which may be null when no unknown
		/// fields were read.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Contract name "Entry" is reused by several nested types in this file. It matters only
		/// for schema naming, because the binary encoding carries tags, not names.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Entry")]
		[global::System.Serializable]
		public class Entry : global::ProtoBuf.IExtensible
		{
			
			private int _missedDays;
			/// <summary>
			/// ZigZag keeps small negative values as short as small positive ones. Because the
			/// field is optional and DefaultValue is 0, a count of 0 is not written, and a reader
			/// gets 0 from the uninitialised field either way.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="missedDays", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int missedDays
			{
				get { return _missedDays; }
				set { _missedDays = value; }
			}
			/// <summary>
			/// Starts null and DefaultValue is also null, so the field is written only once a cost
			/// is assigned. Code reading an entry must handle a null cost.
			/// </summary>
			private Resources _cost = null;
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(Resources))]
			public Resources cost
			{
				get { return _cost; }
				set { _cost = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}
	
	/// <summary>
	/// Root message listing one Entry per counter type, each with a client-trust flag.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CounterMapping")]
	public class CounterMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private CounterMapping.Entry[] _entries = new CounterMapping.Entry[]{};
		[global::ProtoBuf.ProtoMember(1, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public CounterMapping.Entry[] entries
		{
			get { return _entries; }
			set
			{
				global::System.Array.Resize(ref _entries, value.Length);
				value.CopyTo(_entries, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		[global::ProtoBuf.ProtoContract(Name="Entry")]
		[global::System.Serializable]
		public class Entry : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// Starts at the enum's zero value, which equals the DefaultValue below. That value is
			/// therefore left off the wire and restored by this initializer on read.
			/// </summary>
			private ECounterType _type = default(ECounterType);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(ECounterType))]
			public ECounterType type
			{
				get { return _type; }
				set { _type = value; }
			}
			/// <summary>
			/// False is the default and is not serialized, so only entries set to true carry this
			/// field.
			/// </summary>
			private bool _isClientTrusted = default(bool);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="isClientTrusted", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool isClientTrusted
			{
				get { return _isClientTrusted; }
				set { _isClientTrusted = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}
	
	/// <summary>
	/// Root message holding the top-level achievement categories. Each category can contain further
	/// categories of the same type.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="AchievementCategoryMapping")]
	public class AchievementCategoryMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Holds only the top level of the tree. Nested categories are reached through each
		/// Category's subCategories.
		/// </summary>
		private AchievementCategoryMapping.Category[] _categories = new AchievementCategoryMapping.Category[]{};
		[global::ProtoBuf.ProtoMember(1, Name="categories", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AchievementCategoryMapping.Category[] categories
		{
			get { return _categories; }
			set
			{
				global::System.Array.Resize(ref _categories, value.Length);
				value.CopyTo(_categories, 0);
			}                
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Node of a category tree. Because subCategories uses this same type, the data decides how
		/// deep the tree goes, and code walking it recursively follows that depth.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Category")]
		[global::System.Serializable]
		public class Category : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// Empty string is both the initializer and the DefaultValue, so an empty id is not
			/// written and reads back as empty.
			/// </summary>
			private string _id = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string id
			{
				get { return _id; }
				set { _id = value; }
			}

			/// <summary>
			/// Tag 2, placed between id and name on the wire. Each child is encoded as a nested
			/// Category message with its own id, children and name.
			/// </summary>
			private AchievementCategoryMapping.Category[] _subCategories = new AchievementCategoryMapping.Category[]{};
			[global::ProtoBuf.ProtoMember(2, Name="subCategories", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public AchievementCategoryMapping.Category[] subCategories
			{
				get { return _subCategories; }
				set
				{
					global::System.Array.Resize(ref _subCategories, value.Length);
					value.CopyTo(_subCategories, 0);
				}
			}

			/// <summary>
			/// Tag 3. As with id, an empty name is omitted when written.
			/// </summary>
			private string _name = "";
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message for achievements: an array of Definition, each holding ranks, and each rank
	/// holding Conditions and loot templates. The nested types are declared in dependency order but
	/// linked only through their array fields.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="AchievementMapping")]
	public class AchievementMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private AchievementMapping.Definition[] _achievements = new AchievementMapping.Definition[]{};
		[global::ProtoBuf.ProtoMember(1, Name="achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AchievementMapping.Definition[] achievements
		{
			get { return _achievements; }
			set
			{
				global::System.Array.Resize(ref _achievements, value.Length);
				value.CopyTo(_achievements, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// One goal on one counter. A rank lists several of these and combines them according to
		/// its combinationType.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Condition")]
		[global::System.Serializable]
		public class Condition : global::ProtoBuf.IExtensible
		{
			
			private ECounterType _counterType = default(ECounterType);
			/// <summary>
			/// Tag 1 with ZigZag encoding, like the other enum fields in this file. The zero value
			/// of the enum is treated as absent.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="counterType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(ECounterType))]
			public ECounterType counterType
			{
				get { return _counterType; }
				set { _counterType = value; }
			}
			
			private long _goal = default(long);
			/// <summary>
			/// Long rather than int, so goals beyond the 32-bit range encode unchanged. A goal of 0
			/// matches the DefaultValue and is not written.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="goal", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(long))]
			public long goal
			{
				get { return _goal; }
				set { _goal = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		  
		/// <summary>
		/// One rank of an achievement. Its tags are 1, 2, 3 and 5, so any new member must take a
		/// number not already used in this class.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="RankDefinition")]
		[global::System.Serializable]
		public class RankDefinition : global::ProtoBuf.IExtensible
		{
			
			private int _idx = default(int);
			/// <summary>
			/// An idx of 0 is the default and is omitted, so the first index value costs nothing on
			/// the wire.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="idx", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int idx
			{
				get { return _idx; }
				set { _idx = value; }
			}
			
			/// <summary>
			/// Starts as an empty array; an empty list of conditions serializes to no bytes for
			/// this field.
			/// </summary>
			private AchievementMapping.Condition[] _conditions = new AchievementMapping.Condition[]{};
			[global::ProtoBuf.ProtoMember(2, Name="conditions", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public AchievementMapping.Condition[] conditions
			{
				get { return _conditions; }
				set
				{
					global::System.Array.Resize(ref _conditions, value.Length);
					value.CopyTo(_conditions, 0);
				}
			}
			
			/// <summary>
			/// The initializer and the DefaultValue are both CombinationTypeAll. When the rank uses
			/// that value, nothing is written, and a reader restores it from this initializer. If
			/// the two ever differed, a value equal to DefaultValue would be dropped on write and
			/// come back as the initializer.
			/// </summary>
			private EAchievementConditionCombinationType _combinationType = EAchievementConditionCombinationType.CombinationTypeAll;
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="combinationType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(EAchievementConditionCombinationType.CombinationTypeAll)]
			public EAchievementConditionCombinationType combinationType
			{
				get { return _combinationType; }
				set { _combinationType = value; }
			}
			
			private LootTemplate[] _lootTemplates = new LootTemplate[]{};
			/// <summary>
			/// Tag 5. The shape of LootTemplate is defined elsewhere, and this array only holds its
			/// instances.
			/// </summary>
			[global::ProtoBuf.ProtoMember(5, Name="lootTemplates", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public LootTemplate[] lootTemplates
			{
				get { return _lootTemplates; }
				set
				{
					global::System.Array.Resize(ref _lootTemplates, value.Length);
					value.CopyTo(_lootTemplates, 0);
				}
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
		  
		/// <summary>
		/// Top-level achievement record: an identifier, a category reference, an ordered set of
		/// ranks, a hidden flag and a display name.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Definition")]
		[global::System.Serializable]
		public class Definition : global::ProtoBuf.IExtensible
		{
			
			private string _id = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="id", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string id
			{
				get { return _id; }
				set { _id = value; }
			}
			
			private string _categoryId = "";
			/// <summary>
			/// Stored as a plain string. Nothing in this contract checks it against the ids in
			/// AchievementCategoryMapping.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="categoryId", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string categoryId
			{
				get { return _categoryId; }
				set { _categoryId = value; }
			}
			
			/// <summary>
			/// Array order is kept exactly as encoded. The separate idx field in each
			/// RankDefinition is not used here to sort them.
			/// </summary>
			private AchievementMapping.RankDefinition[] _ranks = new AchievementMapping.RankDefinition[]{};
			[global::ProtoBuf.ProtoMember(3, Name="ranks", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public AchievementMapping.RankDefinition[] ranks
			{
				get { return _ranks; }
				set
				{
					global::System.Array.Resize(ref _ranks, value.Length);
					value.CopyTo(_ranks, 0);
				}
			}
			
			/// <summary>
			/// Initialised with the literal false, which equals default(bool), so it stays in step
			/// with the DefaultValue attribute.
			/// </summary>
			private bool _hidden = false;
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="hidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool hidden
			{
				get { return _hidden; }
				set { _hidden = value; }
			}
			
			private string _name = "";
			/// <summary>
			/// Tag 5, the last field of Definition. An empty name is not serialized.
			/// </summary>
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message holding mail templates, each keyed by its EMailTemplateType.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="MailTemplates")]
	public class MailTemplates : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private MailTemplates.MailTemplate[] _templates = new MailTemplates.MailTemplate[]{};
		[global::ProtoBuf.ProtoMember(1, Name="templates", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public MailTemplates.MailTemplate[] templates
		{
			get { return _templates; }
			set
			{
				global::System.Array.Resize(ref _templates, value.Length);
				value.CopyTo(_templates, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Subject and body are LangKey references, and templates lists LootTemplate items attached
		/// to the mail.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="MailTemplate")]
		[global::System.Serializable]
		public class MailTemplate : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// WelcomeMail is both the initializer and the DefaultValue. So a WelcomeMail template
			/// writes no type field, and any reader relying on this initializer restores it
			/// correctly.
			/// </summary>
			private EMailTemplateType _type = EMailTemplateType.WelcomeMail;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(EMailTemplateType.WelcomeMail)]
			public EMailTemplateType type
			{
				get { return _type; }
				set { _type = value; }
			}
			
			/// <summary>
			/// Null by default and written only when set. Subject and body can each be absent
			/// independently.
			/// </summary>
			private LangKey _subject = null;
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="subject", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(LangKey))]
			public LangKey subject
			{
				get { return _subject; }
				set { _subject = value; }
			}
			
			private LangKey _body = null;
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="body", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(LangKey))]
			public LangKey body
			{
				get { return _body; }
				set { _body = value; }
			}
			
			/// <summary>
			/// Same property name as the outer MailTemplates.templates but a different element
			/// type: this one holds LootTemplate, not MailTemplate.
			/// </summary>
			private LootTemplate[] _templates = new LootTemplate[]{};
			[global::ProtoBuf.ProtoMember(4, Name="templates", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public LootTemplate[] templates
			{
				get { return _templates; }
				set
				{
					global::System.Array.Resize(ref _templates, value.Length);
					value.CopyTo(_templates, 0);
				}
			}
			
			/// <summary>
			/// False is omitted from the wire, so the field appears only on templates that set it
			/// to true.
			/// </summary>
			private bool _fullInventory = default(bool);
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="fullInventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool fullInventory
			{
				get { return _fullInventory; }
				set { _fullInventory = value; }
			}
			
			private EMailPriority _priority = default(EMailPriority);
			/// <summary>
			/// Tag 6 with ZigZag. The enum's zero value is the default and is not written.
			/// </summary>
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="priority", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(EMailPriority))]
			public EMailPriority priority
			{
				get { return _priority; }
				set { _priority = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message for push notification templates: each template names a notification type and
	/// carries one localized text per language.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="PushNotificationTemplates")]
	public class PushNotificationTemplates : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private PushNotificationTemplates.PushNotificationTemplate[] _templates = new PushNotificationTemplates.PushNotificationTemplate[]{};
		[global::ProtoBuf.ProtoMember(1, Name="templates", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PushNotificationTemplates.PushNotificationTemplate[] templates
		{
			get { return _templates; }
			set
			{
				global::System.Array.Resize(ref _templates, value.Length);
				value.CopyTo(_templates, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// One localized title and message for a single language, identified by the free-form lang
		/// string. No format is enforced here.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Language")]
		[global::System.Serializable]
		public class Language : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// Empty is the default and is omitted, so a Language with every field empty serializes
			/// as an empty nested message.
			/// </summary>
			private string _lang = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="lang", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string lang
			{
				get { return _lang; }
				set { _lang = value; }
			}
			
			private string _title = "";
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="title", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string title
			{
				get { return _title; }
				set { _title = value; }
			}
			
			private string _message = "";
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="message", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string message
			{
				get { return _message; }
				set { _message = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		  
		/// <summary>
		/// Binds an EPushNotificationType to its list of per-language texts. Nothing in this class
		/// prevents the same lang from appearing twice.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="PushNotificationTemplate")]
		[global::System.Serializable]
		public class PushNotificationTemplate : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// SkillTrainingFinished is both the initializer and the DefaultValue. A template of
			/// that type writes no type field and reads back as SkillTrainingFinished from this
			/// initializer.
			/// </summary>
			private EPushNotificationType _type = EPushNotificationType.SkillTrainingFinished;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(EPushNotificationType.SkillTrainingFinished)]
			public EPushNotificationType type
			{
				get { return _type; }
				set { _type = value; }
			}
			  
			/// <summary>
			/// Holds Language messages declared in the enclosing class. Order is kept as encoded.
			/// </summary>
			private PushNotificationTemplates.Language[] _languages = new PushNotificationTemplates.Language[]{};
			[global::ProtoBuf.ProtoMember(2, Name="languages", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public PushNotificationTemplates.Language[] languages
			{
				get { return _languages; }
				set
				{
					global::System.Array.Resize(ref _languages, value.Length);
					value.CopyTo(_languages, 0);
				}
			}
			  
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message with two independent arrays: tables (tag 1), one cost table per resource type,
	/// and factorTable (tag 2), one factor per resource type.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ResourceCostMapping")]
	public class ResourceCostMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// Tag 1. It is declared before the nested types, while factorTable comes after them, which
		/// has no effect on the encoding.
		/// </summary>
		private ResourceCostMapping.Table[] _tables = new ResourceCostMapping.Table[]{};
		[global::ProtoBuf.ProtoMember(1, Name="tables", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ResourceCostMapping.Table[] tables
		{
			get { return _tables; }
			set
			{
				global::System.Array.Resize(ref _tables, value.Length);
				value.CopyTo(_tables, 0);
			}
		}

		/// <summary>
		/// One row of a cost table, pairing a long amount with a double exchange value.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Entry")]
		[global::System.Serializable]
		public class Entry : global::ProtoBuf.IExtensible
		{
			
			private long _amount = default(long);
			/// <summary>
			/// ZigZag long. An amount of 0 is the default and is not written.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="amount", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(long))]
			public long amount
			{
				get { return _amount; }
				set { _amount = value; }
			}

			private double _exchange = default(double);
			/// <summary>
			/// Defaults to 0.0. A row whose exchange was never set reads back as 0.0.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="exchange", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double exchange
			{
				get { return _exchange; }
				set { _exchange = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Cost table for one resource type, listing Entry rows in encoded order.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="Table")]
		[global::System.Serializable]
		public class Table : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// HardCurrency is both the initializer and the DefaultValue. Tables for that type omit
			/// the field and regain it on read from this initializer.
			/// </summary>
			private EResourceType _resType = EResourceType.HardCurrency;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="resType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(EResourceType.HardCurrency)]
			public EResourceType resType
			{
				get { return _resType; }
				set { _resType = value; }
			}

			private ResourceCostMapping.Entry[] _entries = new ResourceCostMapping.Entry[]{};
			[global::ProtoBuf.ProtoMember(2, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public ResourceCostMapping.Entry[] entries
			{
				get { return _entries; }
				set
				{
					global::System.Array.Resize(ref _entries, value.Length);
					value.CopyTo(_entries, 0);
				}
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Tag 2 of ResourceCostMapping. It shares the Resize-and-copy setter used by every array
		/// here, so assigning null throws.
		/// </summary>
		private ResourceCostMapping.ResourceToSoftCurrency[] _factorTable = new ResourceCostMapping.ResourceToSoftCurrency[]{};
		[global::ProtoBuf.ProtoMember(2, Name="factorTable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ResourceCostMapping.ResourceToSoftCurrency[] factorTable
		{
			get { return _factorTable; }
			set
			{
				global::System.Array.Resize(ref _factorTable, value.Length);
				value.CopyTo(_factorTable, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Maps one resource type to a double factor. Nothing here keeps resource types unique
		/// across the array.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="ResourceToSoftCurrency")]
		[global::System.Serializable]
		public class ResourceToSoftCurrency : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// Same default rule as Table.resType: HardCurrency is not written and comes back from
			/// this initializer.
			/// </summary>
			private EResourceType _resType = EResourceType.HardCurrency;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="resType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(EResourceType.HardCurrency)]
			  
			public EResourceType resType
			{
				get { return _resType; }
				set { _resType = value; }
			}
			  
			private double _factor = default(double);
			/// <summary>
			/// Zero is the default and is omitted. An entry whose factor was never set reads back
			/// as 0.0.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="factor", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double factor
			{
				get { return _factor; }
				set { _factor = value; }
			}
			  
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message listing reward multipliers per challenge objective, each with forced and hidden
	/// flags.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ChallengeRewardMultiplierMapping")]
	public class ChallengeRewardMultiplierMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private ChallengeRewardMultiplierMapping.Entry[] _entries = new ChallengeRewardMultiplierMapping.Entry[]{};
		[global::ProtoBuf.ProtoMember(1, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ChallengeRewardMultiplierMapping.Entry[] entries
		{
			get { return _entries; }
			set
			{
				global::System.Array.Resize(ref _entries, value.Length);
				value.CopyTo(_entries, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		[global::ProtoBuf.ProtoContract(Name="Entry")]
		[global::System.Serializable]
		public class Entry : global::ProtoBuf.IExtensible
		{
			
			private int _challengeObjectiveId = default(int);
			/// <summary>
			/// ZigZag int. An objective id of 0 is not written, and reads back as 0 from the
			/// uninitialised field.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="challengeObjectiveId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int challengeObjectiveId
			{
				get { return _challengeObjectiveId; }
				set { _challengeObjectiveId = value; }
			}
			
			private float _multiplier = default(float);
			/// <summary>
			/// FixedSize stores the float as exactly 4 bytes. The default is 0, not 1, so an entry
			/// that never sets multiplier reads back with multiplier 0: for example, 100 scaled by
			/// it gives 0.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="multiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
			[global::System.ComponentModel.DefaultValue(default(float))]
			public float multiplier
			{
				get { return _multiplier; }
				set { _multiplier = value; }
			}
			
			private bool _forced = default(bool);
			/// <summary>
			/// Tag 3; false is omitted.
			/// </summary>
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="forced", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool forced
			{
				get { return _forced; }
				set { _forced = value; }
			}
			
			private bool _hidden = default(bool);
			/// <summary>
			/// Tag 4; false is omitted, like forced.
			/// </summary>
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="hidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool hidden
			{
				get { return _hidden; }
				set { _hidden = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	/// <summary>
	/// Root message relating skill points spent to training duration, one Entry per row in encoded
	/// order.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="SkillTrainingTimeMapping")]
	public class SkillTrainingTimeMapping : global::ProtoBuf.IExtensible
	{

		private global::ProtoBuf.IExtension extensionObject;

		private SkillTrainingTimeMapping.Entry[] _entries = new SkillTrainingTimeMapping.Entry[]{};
		[global::ProtoBuf.ProtoMember(1, Name="entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public SkillTrainingTimeMapping.Entry[] entries
		{
			get { return _entries; }
			set
			{
				global::System.Array.Resize(ref _entries, value.Length);
				value.CopyTo(_entries, 0);
			}
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		[global::ProtoBuf.ProtoContract(Name="Entry")]
		[global::System.Serializable]
		public class Entry : global::ProtoBuf.IExtensible
		{
			
			/// <summary>
			/// ZigZag int. A row with 0 spent points writes no field for it and reads back as 0.
			/// </summary>
			private int _spentSkillPoints = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="spentSkillPoints", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int spentSkillPoints
			{
				get { return _spentSkillPoints; }
				set { _spentSkillPoints = value; }
			}
			
			private int _trainingTimeSeconds = default(int);
			/// <summary>
			/// Whole seconds as an int, so durations up to int.MaxValue seconds fit. Zero is the
			/// default and is not serialized.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="trainingTimeSeconds", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int trainingTimeSeconds
			{
				get { return _trainingTimeSeconds; }
				set { _trainingTimeSeconds = value; }
			}
			
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}
}
