using AcierProtocol;
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Localization;
using Database;
using System;
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	/// <summary>
	/// Plain data holders with public fields and no logic.
	/// </summary>
	public class LeaderboardTypeDescription
	{
		public StringId ScoreType;
		public string ScoreTypeIcon;
	}

    public class ClassDescription
    {
		public class HirelingDescription
		{
			public StringId ActiveNameId;
			public StringId PassiveNameId;
			public StringId ActiveDescriptionId;
			public StringId PassiveDescriptionId;
        }

        public HirelingDescription HirelingDescriptionData;
		public EClassTypeId Type;
        public StringId NameId;
        /// <summary>
        /// An array of ids, unlike the single ids in the other descriptions.
        /// </summary>
        public int[] DescriptionId;
        public string AvatarCreation;
        public string TrainingTab;
    }

	public class AssassinStatDescription
    {
        public string StatTextureIdentifier;
        public int NameId;
        public int DescriptionId;
        public bool Primary;
    }

	public class AlertLevelDescription
    {
		public int DescriptionId;
    }

	public class HeroicRankDescription
	{
		public string GUID;
		public StringId NameId;
		/// <summary>The rank's frame item, read from GlobalGameIDs when asked (they are set once the GameDB is in).</summary>
		public int Rank;
		public GameID PortraitItem
		{
			get
			{
				GlobalGameIDs ids = GlobalGameIDs.Instance;
				GameID[] portraits = { ids.HeroicRank0PortraitItem, ids.HeroicRank1PortraitItem, ids.HeroicRank2PortraitItem, ids.HeroicRank3PortraitItem, ids.HeroicRank4PortraitItem, ids.HeroicRank5PortraitItem };
				return portraits[Rank];
			}
		}
        public string NormalIcon;
        public string DisabledIcon;
    }

	/// <summary>
	/// Stored in UIDataMapper.CurrencyDescriptions under the int value of EResourceType. Both icon
	/// names are set as UISprite sprite names.
	/// </summary>
	public class CurrencyDescription
	{
		public int LocaKey;
		public string IconName;
        public string SmallIconName;
	}

	public class ShopProductLabelDescription
	{
		public StringId LocaKey;
		public string Icon;
		public string Background;
        public string HeroicBackground;
	}

	/// <summary>
	/// The UI's lookup tables: sprite and atlas names, text colours, and the descriptions (names, icons,
	/// texts) of each enum value the screens show, keyed by the enum's int value. The tables start
	/// empty; an entry that is missing is a case the callers handle (TryGetValue).
	/// </summary>
	public class UIDataMapper : Singleton<UIDataMapper>
	{
		public const string SHARED_ATLAS_NAME = "SharedAtlas";
		public const string INGAME_ATLAS_NAME = "IngameAtlas";
		public const string ANIMUS_ATLAS_NAME = "AnimusAtlas";

		public static float GlobalScrollViewMomentum = 1f;

		/// <summary>
		/// The language files under Resources, by ELanguages value.
		/// </summary>
		public static readonly Dictionary<int, string> AvailableLanguages = new Dictionary<int, string>
		{
			{ (int)ELanguages.en_GB, "Localization/en_GB" },
		};

		public static readonly Dictionary<int, ButtonConfiguration> ButtonConfigurations = new Dictionary<int, ButtonConfiguration>();

		public static readonly TextColors UITextColors = new TextColors();

		public string EmptyModuleGUID = string.Empty;

		public Dictionary<int, AchievementConfig> AchievementConfigurations = new Dictionary<int, AchievementConfig>();
		public Dictionary<int, AlertLevelDescription> AlertLevelDescriptions = new Dictionary<int, AlertLevelDescription>();
		public Dictionary<int, ClassDescription> AssassinClassDescriptions = new Dictionary<int, ClassDescription>();
		public Dictionary<int, ClassEntitlementDescription> ClassEntitlementDescriptions = new Dictionary<int, ClassEntitlementDescription>();
		public Dictionary<int, CurrencyDescription> CurrencyDescriptions = new Dictionary<int, CurrencyDescription>();
		public Dictionary<int, CustomItemDescription> CustomItemDescriptions = new Dictionary<int, CustomItemDescription>();
		public List<EntitlementHighlightDescription> EntitlementHighlightDescription = new List<EntitlementHighlightDescription>();
		public Dictionary<int, EraDescription> EraDescriptions = new Dictionary<int, EraDescription>();
		public Dictionary<int, ErrorDescription> ErrorDescriptions = new Dictionary<int, ErrorDescription>();
		public Dictionary<int, ErrorGroupDescription> ErrorGroupDescriptions = new Dictionary<int, ErrorGroupDescription>();
		public Dictionary<int, FontConfig> FontConfigs = new Dictionary<int, FontConfig>();
		public Dictionary<int, ForgeConfig> ForgeDescriptions = new Dictionary<int, ForgeConfig>();
		public Dictionary<int, UIPath> FriendRelationSprite = new Dictionary<int, UIPath>();
		public Dictionary<int, HeroicRankDescription> HeroicRankDescription = new Dictionary<int, HeroicRankDescription>();
		public Dictionary<int, ItemCategoryDescription> ItemCategoryDescriptions = new Dictionary<int, ItemCategoryDescription>();
		public Dictionary<int, MysteryBoxDescription> ItemMysteryBoxDescription = new Dictionary<int, MysteryBoxDescription>();
		public Dictionary<int, ItemQualityDescription> ItemQualityDescriptions = new Dictionary<int, ItemQualityDescription>();
		public Dictionary<int, LeaderboardTypeDescription> LeaderboardTypeDescription = new Dictionary<int, LeaderboardTypeDescription>();
		public Dictionary<int, MissionKindDescription> MissionKindDescriptions = new Dictionary<int, MissionKindDescription>();
		public Dictionary<int, MoodDescription> MoodDescriptions = new Dictionary<int, MoodDescription>();
		public Dictionary<int, NewsFeedDescription> NewsFeedDescription = new Dictionary<int, NewsFeedDescription>();
		public Dictionary<int, ObjectiveDescription> ObjectiveDescriptions = new Dictionary<int, ObjectiveDescription>();
		public Dictionary<int, UIPath> PlayerLevelSprite = new Dictionary<int, UIPath>();
		public Dictionary<int, PushNotificationSwitchDescription> PushNotificationSwitchDescription = new Dictionary<int, PushNotificationSwitchDescription>();
		public Dictionary<int, ResourceDescription> ResourceDescriptions = new Dictionary<int, ResourceDescription>();
		public Dictionary<int, MysteryBoxDescription> ResourceMysteryBoxDescription = new Dictionary<int, MysteryBoxDescription>();
		public Dictionary<int, RuleDescription> RuleDescriptions = new Dictionary<int, RuleDescription>();
		public Dictionary<int, ShopCategoryDescription> ShopCategoryDescriptions = new Dictionary<int, ShopCategoryDescription>();
		public Dictionary<int, ShopProductLabelDescription> ShopProductLabelDescriptions = new Dictionary<int, ShopProductLabelDescription>();
		public Dictionary<int, AssassinStatDescription> StatDescriptions = new Dictionary<int, AssassinStatDescription>();
		public Dictionary<int, SupportDescription> SupportDescription = new Dictionary<int, SupportDescription>();
		public Dictionary<string, ThemeIconsDescription> ThemeIconsDescriptions = new Dictionary<string, ThemeIconsDescription>();
		public Dictionary<int, ThemeLocaDescription> ThemeLocaDescriptions = new Dictionary<int, ThemeLocaDescription>();
		public List<TutorialEntitlementDescription> TutorialEntitlementDescription = new List<TutorialEntitlementDescription>();
		public Dictionary<string, string> TutorialMissionDescription = new Dictionary<string, string>();
		public Dictionary<int, UnitDescription> UnitDescriptions = new Dictionary<int, UnitDescription>();

		/// <summary>
		/// The heroic ranks (0-based, as the statics' heroicRankMapping) with the frame items of GlobalGameIDs;
		/// the localization has no rank names. The four assassin classes with their name and three description texts;
		/// the friend relations' icons; the item qualities, categories and stat units; the shop categories; the leaderboards' score;
		/// the currencies; the invalid profile name's error text.
		/// </summary>
		public UIDataMapper()
		{
			// GlobalGameIDs is not touched here: UiMain makes this mapper before the GameDB is in, and a
			// GlobalGameIDs made then would make Main skip its InitializeIDs.
			for (int rank = 0; rank < 6; rank++)
				HeroicRankDescription[rank] = new HeroicRankDescription { NameId = StringId.Invalid, Rank = rank };
			StringId[] names = { StringId.m_CharacterBerserkHeader, StringId.m_CharacterShadowbladeHeader, StringId.m_CharacterTricksterHeader, StringId.m_CharacterThiefHeader };
			for (EClassTypeId type = EClassTypeId.Berserker; type <= EClassTypeId.Thief; type++)
			{
				int first = 21100 + 3 * (type - EClassTypeId.Berserker);
				AssassinClassDescriptions[(int)type] = new ClassDescription { Type = type, NameId = names[type - EClassTypeId.Berserker], DescriptionId = new[] { first, first + 1, first + 2 },
					HirelingDescriptionData = new ClassDescription.HirelingDescription { ActiveNameId = StringId.Invalid, PassiveNameId = StringId.Invalid, ActiveDescriptionId = StringId.Invalid, PassiveDescriptionId = StringId.Invalid } }; // no hireling skill texts
			}
			foreach (EFriendType relation in new[] { EFriendType.FriendTypeBidirectional, EFriendType.FriendTypeUnidirectional })
				FriendRelationSprite[(int)relation] = relation.ToString(); // the relation's icon, by its name
			// The item qualities, without names, all in the one quality colour of the GameDB.
			foreach (Quality.EQuality quality in Enum.GetValues(typeof(Quality.EQuality)))
				ItemQualityDescriptions[(int)quality] = new ItemQualityDescription { NameId = StringId.Invalid, Quality = quality, ColorGUID = new GameID("c0a1b2c3-0003-4d5e-8f90-a1b2c3d4e5f6", null), ColorTextGUID = new GameID("c0a1b2c3-0003-4d5e-8f90-a1b2c3d4e5f6", null) };
			// The item categories, by their names (as icons), without texts.
			foreach (Item.EItemCategory category in Enum.GetValues(typeof(Item.EItemCategory)))
				ItemCategoryDescriptions[(int)category] = new ItemCategoryDescription { IconName = category.ToString(), ValueUnitIdNormalCase = StringId.Invalid, ValueUnitIdUpperCase = StringId.Invalid, HelpTextId = StringId.Invalid, CategoryNameId = StringId.Invalid, MissingEntitlementMessage = StringId.Invalid };
			// The stat units (EStatUnit) and the module modifiers' unit (6, read by ModuleModifierValueHandler), without names.
			for (int unit = 0; unit <= 6; unit++)
				UnitDescriptions[unit] = new UnitDescription { Unit = (Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatUnit)unit, NameId = StringId.Invalid, NameShortId = StringId.Invalid };
			// The shop categories in their order, their names as icons, without texts.
			foreach (EShopCategory category in Enum.GetValues(typeof(EShopCategory)))
				ShopCategoryDescriptions[(int)category] = new ShopCategoryDescription { SortId = (int)category, SortNoColonyId = (int)category, CategoryNameId = StringId.Invalid, IconName = category.ToString() };
			// Every board ranks by the score the server keeps (the event score); the localization has no name for it.
			foreach (Screens.Leaderboard.ELeaderboardType type in Enum.GetValues(typeof(Screens.Leaderboard.ELeaderboardType)))
				LeaderboardTypeDescription[(int)type] = new LeaderboardTypeDescription { ScoreType = StringId.Invalid, ScoreTypeIcon = "aUI_icon_event" };
			// The currencies, by their names (as icons), each its name's text (25001 on, in the enum's order).
			int currencyName = 25001;
			foreach (EResourceType resource in Enum.GetValues(typeof(EResourceType)))
				CurrencyDescriptions[(int)resource] = new CurrencyDescription { LocaKey = currencyName++, IconName = resource.ToString(), SmallIconName = resource.ToString() };
			// The error popups' texts: the generic one (UIErrorHelper's fallback) but for a name the account creation refuses.
			ErrorDescriptions[(int)ErrorCode.INVALID_PROFILENAME] = new ErrorDescription { DescriptionId = new StringId(25007) };
		}
	}
}
