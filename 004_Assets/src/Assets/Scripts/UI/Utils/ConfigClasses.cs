
/*
 * Plain UI configuration records that group localized string ids, game item and entitlement ids,
 * sprite or icon names, stat enums, colors and layout numbers, with no behavior beyond holding
 * values. TextColors is the only class with logic: its fields carry fixed default colors that any
 * caller may overwrite. Its read-only properties either build a fixed Color32 or look up a
 * ColorDef in Main.Instance.GameDB by an id taken from the GlobalGameIDs singleton and return its
 * Color0. Because those lookups run on every read, they follow the database's current contents and
 * need Main.Instance, its GameDB and the singleton to exist at the time of access.
 */
namespace Assets.Scripts.UI.Utils
{
    using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.Types;
    using global::Database;
    using System.Collections.Generic;
    using SolraDor.Utils;
    using UnityEngine;
    using AcierProtocol;
    using static AcierProtocol.Assassin;

    /// <summary>
    /// Carries two separate integer sort keys next to the category's name id, icon sprite name and
    /// item id; nothing here orders, compares or checks them, so any ordering rule lives with the
    /// code that reads them.
    /// </summary>
    public class ShopCategoryDescription
    {
        public int SortId;
        public int SortNoColonyId;
        public StringId CategoryNameId;
        public string IconName;
        public GameID ItemGameId;
    }

    public class ItemCategoryDescription
    {
        public string IconName;
        public StringId ValueUnitIdNormalCase;
        public StringId ValueUnitIdUpperCase;
        public StringId HelpTextId;
        public StringId CategoryNameId;
        public StringId MissingEntitlementMessage;
    }

    /// <summary>
    /// Pairs two color ids, one for the quality color and one for its text color, with the quality
    /// enum value and its localized name, so a single record describes how one quality tier is
    /// shown.
    /// </summary>
    public class ItemQualityDescription
    {
        public GameID ColorGUID;
        public GameID ColorTextGUID;
        public StringId NameId;
        public Quality.EQuality Quality;
    }

    public class MysteryBoxDescription
    {
        public GameID ItemGUID;

        public StringId nameId;

        public StringId descriptionId;
    }

    public class ModifierDescription
    {
        public StringId UnitId;
    }

    public class TutorialEntitlementDescription
    {
        /// <summary>
        /// Starts as an empty string rather than null, while GUID below has no initializer and
        /// stays null until it is assigned.
        /// </summary>
        public string MissionId = string.Empty;

        public string GUID;
        public GameID EntitlementGUID;
    }

    public class EntitlementHighlightDescription
    {
        public GameID EntitlementGUID;

        public bool ShowUnlock;

        public bool ShowBeforeUnlock;

        public StringId DescriptionUnlocked;

        public StringId DescriptionLocked;
    }

    public class ClassEntitlementDescription
    {
        public GameID EntitlementGUID;

        public StringId DescriptionUnlocked;
        
        public EClassTypeId classType;
        public string entitlementID;

    }

    public class EraPinGlobeLocationDescription
    {
        public Vector3 Position;
        public Vector3 Rotation;
    }

    public class UnitDescription
    {
        public EStatUnit Unit;
        public StringId NameId;
        public StringId NameShortId;
    }

    public class RuleDescription
    {
        public EStatType Rule;
        public StringId NameId;
    }

    public class ThemeLocaDescription
    {
        /// <summary>
        /// Has no initializer, so the dictionary is null until assigned, and reading it before that
        /// throws.
        /// </summary>
        public Dictionary<int, int> ThemeLocaReplacement;
    }

    public class ThemeIconsDescription
    {
        public string PirateIconSpriteName;
    }

    public class EraDescription
    {
        public StringId NameId;
    }

    public class ObjectiveDescription
    {
        public UIPath IconPath;

        public UIPath IconBackgroundPath;
    }

    public class MissionKindDescription
    {
        public string BackgrounPath;

        public string IconPath;
    }

    public class MoodDescription
    {
        public StringId NameId;
    }

    public class ResourceDescription
    {
        public GameID ItemGUID;

        public StringId InfoHeadingId;

        public StringId InfoDescriptionId;

        public StringId ItemDescriptionId;
    }
    
    public class CustomItemDescription
    {
        public GameID ItemGUID;
        public GameID PirateThemeIconGUID;
        public StringId InfoHeadingId;
        public StringId InfoDescriptionId;
        public string SmallUnitIcon;
    }

    public class ErrorDescription
    {
        public StringId DescriptionId;
    }

    /// <summary>
    /// Public fields hold default colors that a caller can overwrite per instance. Getter-only
    /// properties either return a hard-coded color that no assignment can change or read the
    /// current ColorDef from the game database.
    /// </summary>
    public class TextColors
    {
        /// <summary>
        /// super terrible Unity UI hack: As we have to use vertex colors for the animation of colored icons, these are
        /// not useable in ShopEntry anymore. To solve this, we override the quality color here, because all texts of a
        /// shop entry share this color 
        /// </summary>
        public Color32 ShopMundaneOverideColor = new Color32(180, 180, 180, 255);

        /// <summary>
        /// another super terrible UI hack: Because 1 jpg icon has the quality color all done are in the jpg, all its insignias
        /// have to have quite different color then normal quality colors.
        /// Also there are the insignia overlays as well so we need to different colors....
        /// </summary>
        public Color32 ShopMundaneInsigniaOverideColor = new Color32(119, 119, 119, 255);
        /// <summary>
        /// Holds the same value as the insignia color above but is a separate field, so overlays
        /// can be tuned without touching the insignias.
        /// </summary>
        public Color32 ShopMundaneInsigniaOverlayOverideColor = new Color32(119, 119, 119, 255);

        /// <summary>
        /// Looks the ColorDef up again on every read and returns its Color0 channel without caching
        /// it, so frequent reads repeat the database lookup each time.
        /// </summary>
        public Color32 ShopNoQualityColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.NoItemQualityColor ).Color0;
            }
        }

        /// <summary>
        /// Color32 takes byte channels in red, green, blue, alpha order, each from 0 to 255, and an
        /// alpha of 255 is fully opaque.
        /// </summary>
        public Color32 ShopCategoryNameColor = new Color32(36, 106, 119, 255);

        public Color32 BlueHighLightColor = new Color32(6, 88, 102, 255);

        public Color32 BluePrintQualityColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor ).Color0;
            }
        }

        public Color32 BluePrintFrameQualityColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.BlueprintFrameColor).Color0;
            }
        }

        public Color32 LockPickQualityColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor ).Color0;
            }
        }

        public Color32 LockPickFrameQualityColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.LockpicksFrameColor).Color0;
            }
        }

        public Color32 ResourceInfoPopupHeaderColor = new Color32( 50, 150, 210, 255 );

        public Color32 NegativeColor = new Color32(255, 0, 6, 255);

        public Color32 PositiveColor = new Color32(120, 255, 45, 255);

        public Color32 TimerColor = new Color32( 255, 121, 49, 255 );

        /// <summary>
        /// Uses the same RGB value (50, 150, 210) as ResourceInfoPopupHeaderColor and
        /// EnergyAffortable, yet each is its own field, so changing one leaves the others as they
        /// are.
        /// </summary>
        public Color32 SkillColor = new Color32(50, 150, 210, 255);

        public Color32 EnergyAffortable = new Color32(50, 150, 210, 255);

        public Color32 EnergyToLow = new Color32(255, 0, 0, 255);

        /// <summary>
        /// Declared as a float Color but set from a Color32, which Unity converts by dividing each
        /// byte by 255; for example, red 240 becomes about 0.941 and green 184 about 0.722.
        /// </summary>
        public Color LegendaryColor = new Color32( 240, 184, 105, 255 );

        /// <summary>
        /// Unlike the fields above, this value cannot be reassigned; each read builds a new Color32
        /// struct, which is a value type and needs no heap allocation.
        /// </summary>
        public Color32 EliteMissionTitleColor
        {
            get
            {
                return new Color32(255,191,90, 255);
            }
        }

        /// <summary>
        /// Get the category name color for heroic shop.
        /// </summary>
        public Color32 HeroicShopCategoryNameColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.HeroicShopCategoryNameColor ).Color0;
            }
        }

        /// <summary>
        /// Get the frame color color for heroic shop.
        /// </summary>
        public Color32 HeroicShopFrameColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.HeroicShopFrameColor).Color0;
            }
        }

        /// <summary>
        /// Get the glow color for heroic shop.
        /// </summary>
        public Color32 HeroicShopGlowColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.HeroicShopGlowColor ).Color0;
            }
        }

        public Color32 HeroicShopBackgroundColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.HeroicShopBackgroundColor).Color0;
            }
        }
        /// <summary>
        /// The bright and dark variants of the old-price and cross-out colors each read their own
        /// database id, so the two tones are configured separately.
        /// </summary>
        public Color32 DiscountOldPriceColorBright
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.DiscountOldPriceColorBright).Color0;
            }
        }
        public Color32 DiscountCrossOutLineColorBright
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.DiscountCrossOutLineColorBright).Color0;
            }
        }
        public Color32 DiscountOldPriceColorDark
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.DiscountOldPriceColorDark).Color0;
            }
        }
        public Color32 DiscountCrossOutLineColorDark
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.DiscountCrossOutLineColorDark).Color0;
            }
        }

        public Color32 CampaignUnlockBackgroundColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.CampaignUnlockBackgroundColor).Color0;
            }
        }

        public Color32 CampaignUnlockTitleColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.CampaignUnlockTitleColor).Color0;
            }
        }

        public Color32 CampaignUnlockExtraTitleColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.CampaignUnlockExtraTitleColor).Color0;
            }
        }

        /// <summary>
        /// Get the color for text of the own player in leaderboard popup.
        /// </summary>
        public Color LeaderboardOwnPlayerColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.HeroicShopFrameColor ).Color0;
            }
        }

        public Color AssassinPreviewPopupBackgroundColor
        {
            get
            {
                return Main.Instance.GameDB.GetItem<ColorDef>( Singleton<GlobalGameIDs>.Instance.AssassinPreviewPopupBackgroundColor ).Color0;
            }
        }

        /// <summary>
        /// Returns a Color32 that is converted to a float Color on return, giving 150/255, about
        /// 0.588, on each RGB channel.
        /// </summary>
        public Color LeaderboardDeselectedColor
        {
            get
            {
                return new Color32( 150, 150, 150, 255 );
            }
        }

        public Color LeaderboardOwnPlayerDeselectedColor
        {
            get
            {
                return new Color32( 213, 160, 77, 255 );
            }
        }

        /// <summary>
        /// Always returns opaque white and cannot be reassigned, while SelectedHeaderText below
        /// returns the fixed teal (17, 93, 106).
        /// </summary>
        public Color32 InactiveHeaderText
        {
            get
            {
                return new Color32(255, 255, 255, 255);
            }
        }
        public Color32 SelectedHeaderText
        {
            get
            {
                return new Color32(17, 93, 106, 255);
            }
        }

        private Color eliteInactiveHeaderColor;
    }

    public class ErrorGroupDescription
    {
        public StringId DescriptionId;
    }

    public class SupportDescription
    {
        public StringId HeadingId;

        public StringId DescriptionId;

        public StringId PopupDescriptionId;

        public StringId PopupHeadingId;

        public StringId ButtonTextId;
    }

    public class PushNotificationSwitchDescription
    {
        public StringId HeadingId;
    }

    public class NewsFeedDescription
    {
        public string SpriteName;

        public StringId HashTagId;
    }

    /// <summary>
    /// These colors are float Color values, with each channel running from 0 to 1, unlike the
    /// byte-based Color32 values used in TextColors.
    /// </summary>
    public class ButtonConfiguration
    {
        public Color DefaultColor;

        public Color HoverColor;

        public Color PressedColor;

        public Color DisabledColor;

        public Color GlowColor;

        public float TransitionDuration;
    }

    public class AchievementConfig
    {
        public string MultiRankSpriteName;

        public string SingleRankSpriteName;

        public Color EffectHighlightColor;
    }

    public class FontConfig
    {
        public float GlyphOffsetY;

        public float MixedOffsetY;

        public int LineSpacing;
    }

    public class ForgeConfig
    {
        public GameID GUID;
    }

    public class AbbreviatedNumberMapping
    {
        /// <summary>
        /// Both arrays have no initializer and stay null until assigned; nothing here checks their
        /// lengths against each other.
        /// </summary>
        public int[] Divider;

        public int[] LocaKey;
    }
}
