/*
 * Turns the name/value properties of a shop banner event, or the default values of its template,
 * into one banner description. The description holds localization keys, background and icon ids, a
 * linked shop product or category, layout flags and a set of color ids. Each ProcessEvent call
 * resets every value, parses each property by name, then runs three validation passes that fill
 * what the event left unset from the game database, the shop table and global id tables. The
 * validation order matters: the icon is resolved first, the 1x1 background next, and the linked
 * 1x2 background, call-to-action background and theme colors last, since each step reads what the
 * one before produced. After processing, the getters pick 1x1 or 1x2 variants by banner type and
 * query the shop table for the linked product's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using AcierProtocol;
using SolraDor.Utils;

using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.State.EventManager.Data
{
 
/// <summary>
/// Instances can be reused, because every ProcessEvent call starts from ResetData and nothing
/// survives from an earlier event.
/// </summary>
public class EventShopBannerTemplate
{
    // cf. EventUtils::Keys::
    private const string c_titleLocaParamName_1X1 = "titleLineId_1x1";
    private const string c_titleLocaParamName_1X2 = "titleLineId_1x2";
    private const string c_subTitleLocaParamName_1X1 = "subTitleLineId_1x1";
    private const string c_subTitleLocaParamName_1X2 = "subTitleLineId_1x2";
    /// <summary>
    /// Only the 1x1 background has a property key; the 1x2 background is derived from it in
    /// ValidateLinkedBackgroundsAndColors.
    /// </summary>
    private const string c_backgroundGuidParamName_1X1 = "background_1x1";

    private const string c_bigBannerParamName = "bigBanner";
    private const string c_iconOverrideGuidParamName = "iconOverride";
    private const string c_shopProductParamName = "shopProduct";
    private const string c_shopCategoryParamName = "shopCategory";
    private const string c_advertisementBannerTypeParamName = "advertisementBannerType";
    private const string c_showInShopParamName = "showInShop";
    private const string c_showInNewsfeedParamName = "showInNewsfeed";
    
    private const string c_titleColorParamName = "titleColor";
    private const string c_subTitleColorParamName = "subtitleColor";
    private const string c_secondSubTitleColorParamName = "secondSubtitleColor";
    private const string c_discountColorParamName = "discountColor";
    private const string c_remainingTimeLabelColorParamName = "remainingTimeLabelColor";
    private const string c_remainingColorParamName = "remainingColor";
    private const string c_oldPriceColorParamName = "oldPriceColor";    
    private const string c_newPriceColorParamName = "newPriceColor";
    private const string c_glowLayerColorParamName = "glowLayerColor";
    
    /// <summary>
    /// These four snake_case names serve twice: as event property names here and as lookup keys
    /// into a theme color table in ValidateLinkedBackgroundsAndColors, so renaming one changes
    /// both.
    /// </summary>
    private const string c_ctaTitleColorParamName = "cta_title_color";
    private const string c_ctaSubtitleColorParamName = "cta_subtitle_color";
    private const string c_ctaTitleBackgroundColorParamName = "cta_title_background_color";
    private const string c_ctaBackgroundColorParamName = "cta_background_color";
    
    private const string c_ctaHighlightWithShopCta = "highlightWithShopCta";

    // parameters
    private Assets.Scripts.UI.Localization.StringId m_title1X1LocaKey;
    private Assets.Scripts.UI.Localization.StringId m_title1X2LocaKey;
    private Assets.Scripts.UI.Localization.StringId m_subTitle1X1LocaKey;
    private Assets.Scripts.UI.Localization.StringId m_subTitle1X2LocaKey;
    private GameID m_background1X1GameId;
    /// <summary>
    /// Never set from a property; it stays Invalid unless the linked-background lookup finds a 1x2
    /// variant of the 1x1 background.
    /// </summary>
    private GameID m_background1X2GameId;

    public EventShopBannerTemplate() { }

    public GameID IconOverrideGameId { get; private set; }
    public bool IsBigBannerPrefered { get; private set; }
    public string ShopProductId { get; private set; }
    public EShopCategory ShopCategory { get; private set; }
    public EAdvertisementBannerType AdvertisementBannerLayoutType { get; private set; }
    public bool ShowInShop { get; private set; }

    public bool ShowInNewsFeed { get; private set; }
    /// <summary>
    /// Unlike the other flags this has a public setter, but ResetData clears it on every
    /// ProcessEvent call, so a value set from outside lasts only until the next processing.
    /// </summary>
    public bool HighlightWithShopCta { get; set; }

    
    /// <summary>
    /// Each color id starts Invalid after ResetData; an event value wins, and any color still
    /// Invalid after parsing may be filled from the background's theme color table.
    /// </summary>
    public GameID TitleColorGameId { get; private set; }
    public GameID SubTitleColorGameId { get; private set; }
    public GameID SecondSubtitleColorGameId { get; private set; }
    public GameID DiscountColorGameId { get; private set; }
    public GameID RemainingTimeLabelColorGameId { get; private set; }
    public GameID RemainingColorGameId { get; private set; }
    public GameID OldPriceColorGameId { get; private set; }
    public GameID NewPriceColorGameId { get; private set; }
    public GameID GlowLayerColorGameId { get; private set; }
    /// <summary>
    /// Set by key from the advertisement background items during validation, never by a property;
    /// it is distinct from CTABackgroundColorGameId below, which holds a color id.
    /// </summary>
    public GameID CTABackgroundGameId { get; private set; }
    public GameID CTATitleColorColorGameId { get; private set; }
    public GameID CTASubTitleColorGameId { get; private set; }
    public GameID CTATitleBackgroundColorGameId { get; private set; }
    public GameID CTABackgroundColorGameId { get; private set; }

    /// <summary>
    /// Gets the title loca.
    /// </summary>
    /// <returns>The title loca.</returns>
    /// <param name="_type">Type.</param>
    public Assets.Scripts.UI.Localization.StringId GetTitleLocaKey(Assets.Scripts.UI.Utils.Extensions.EBannerType _type)
    {
        // Only the two 1x2 banner types use the 1x2 key; every other banner type falls back to the
        // 1x1 key.
        switch(_type)
        {
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.Advertisement1X2:
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.EventBanner1X2:
            return m_title1X2LocaKey;
            default: return m_title1X1LocaKey;
        }
    }

    /// <summary>
    /// Gets the subtitle loca.
    /// </summary>
    /// <returns>The subtitle loca.</returns>
    /// <param name="_type">Type.</param>
    public Assets.Scripts.UI.Localization.StringId GetSubTitleLocaKey(Assets.Scripts.UI.Utils.Extensions.EBannerType _type)
    {
        switch(_type)
        {
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.Advertisement1X2:
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.EventBanner1X2:
            return m_subTitle1X2LocaKey;
            default: return m_subTitle1X1LocaKey;
        }
    }

    /// <summary>
    /// Gets the background game identifier.
    /// </summary>
    /// <returns>The background game identifier.</returns>
    /// <param name="_type">Type.</param>
    public GameID GetBackgroundGameId(Assets.Scripts.UI.Utils.Extensions.EBannerType _type)
    {
        // The 1x2 id can be Invalid even when a valid 1x1 background exists, if no linked 1x2
        // background was found; callers then get that Invalid id rather than the 1x1 one.
        switch(_type)
        {
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.Advertisement1X2:
            case Assets.Scripts.UI.Utils.Extensions.EBannerType.EventBanner1X2:        
            return m_background1X2GameId;
            default: return m_background1X1GameId;
        }
    }

    /// <summary>
    /// Determines whether this instance is happy hour banner and allowed to be shown.
    /// </summary>
    /// <returns><c>true</c> if this instance is happy hour banner and allowed to be shown; otherwise, <c>false</c>.</returns>
    public bool IsHappyHourBannerAndAllowedToBeShown() {

    // A banner that is not a happy-hour banner is always allowed; a happy-hour banner is shown
    // only while ShopBundleExtension reports the payout increase active for its category.
    if(IsHappyHourBanner())
      return ShopBundleExtension.IsPayoutIncreaseActForCategory(ShopCategory);
    
    return true;
  }

    /// <summary>
    /// Determines whether this instance is happy hour banner.
    /// </summary>
    /// <returns><c>true</c> if this instance is happy hour banner; otherwise, <c>false</c>.</returns>
    public bool IsHappyHourBanner() {
        // A banner counts as happy hour only without a linked product, and then either by layout
        // type or by having no category; for example, no product with category None gives true
        // even with a Standard layout.
        return !HasValidShopProductId()
               && (AdvertisementBannerLayoutType == EAdvertisementBannerType.HappyHours
                   || ShopCategory == EShopCategory.None);
    }


    public bool IsAffectedItemShownInShop() {

  // With a linked product, visibility comes from the bundle alone: it needs a campaign unlock or
  // the bundle's own shop flag, and an id missing from the shop table yields false. Without a
  // product, the category decides.
  if (HasValidShopProductId()) {
    ShopTable shopTable = Singleton<StateManager>.Instance.TemplateManager.ShopTable;
    ShopBundle shopBundle = shopTable.bundles.Find((_entry) => { return _entry.id == ShopProductId; } );

    if (shopBundle != null)
      return shopBundle.HasCampaignUnlock() || shopBundle.IsShownInShop();
    
    return false;
  }

  return ShopCategory.IsCategoryShownInShop();
}

    /// <summary>
    /// Gets the shop product shop bundle.
    /// </summary>
    /// <returns>The shop product shop bundle.</returns>
    public ShopBundle GetShopProductShopBundle()
    {
        // An unset id returns null without touching the shop table; List.Find also returns null
        // when no bundle matches, and null entries are skipped by the predicate.
        if(HasValidShopProductId())
        {
            ShopTable shopTable = Singleton<StateManager>.Instance.TemplateManager.ShopTable;
            ShopBundle shopBundle = shopTable.bundles.Find((_entry) => { return _entry != null && _entry.id == ShopProductId; } );
            return shopBundle;
        }

        return null;
    }

    public bool IsUsingTintableBackground()
    {
        // Only the 1x1 background is compared, and after validation, so a background taken from
        // the offer's item definition counts as well.
        return Singleton<GlobalGameIDs>.Instance.TintableBackground1X1GameId == m_background1X1GameId;
    }

    public bool IsShopItemUnlocked() {
    ShopBundle shopBundle = GetShopProductShopBundle();

    // A banner without a resolvable bundle is treated as unlocked, so only a found, locked bundle
    // gives false.
    if (shopBundle == null || shopBundle.IsUnlocked())
      return true;

    return false;
  }

    /// <summary>
    /// Process the specified properties.
    /// </summary>
    /// <param name="_properties">Properties.</param>
    public void ProcessEvent(AcierProtocol.Event.Property[] _properties)
    {
        // Resetting first keeps values from an earlier event from leaking into this one;
        // properties missing from the array keep the reset defaults.
        ResetData();

        for(int index = 0; index < _properties.Length; ++index)
        {
            // Properties apply in array order, so a repeated name leaves its last value, and
            // unknown names are ignored.
            ParsePropertieDate(_properties[index]);
        }

        // Validation must come after parsing because it only fills what the properties left unset.
        ValidateData();
    }

    // this is required to displayed default value of templates
    /// <summary>
    /// Process the specified property definitions.
    /// </summary>
    /// <param name="_properties">Properties.</param>
    public void ProcessEvent(AcierProtocol.EventTemplate.PropertyDefinition[] _properties)
    {
        ResetData();

        for(int index = 0; index < _properties.Length; ++index)
        {
            AcierProtocol.EventTemplate.PropertyDefinition propertie = _properties[index];
            // Each definition is wrapped as a Property carrying its default value, so template
            // defaults run through the same parser and validation as live event values.
            ParsePropertieDate(new AcierProtocol.Event.Property() { name = propertie.name, value = propertie.defaultValue });
        }

        ValidateData();
    }

    public bool HasValidShopProductId()
    {
        return IsIdValid(ShopProductId);
    }

    private bool IsIdValid(string _guidID)
    {
        // An id counts as set only when it is non-empty and not equal to the text of Guid.Empty,
        // compared by exact string equality.
        return !string.IsNullOrEmpty(_guidID) && Guid.Empty.ToString() != _guidID;
    }

    /// <summary>
    /// Resets the data.
    /// </summary>
    private void ResetData() {
    // Every parsed or derived value is cleared here, including the 1x2 background and the CTA
    // background that only validation sets.
    m_title1X1LocaKey = Assets.Scripts.UI.Localization.StringId.Invalid;
    m_title1X2LocaKey = Assets.Scripts.UI.Localization.StringId.Invalid;

    m_subTitle1X1LocaKey = Assets.Scripts.UI.Localization.StringId.Invalid;
    m_subTitle1X2LocaKey = Assets.Scripts.UI.Localization.StringId.Invalid;

    m_background1X1GameId = GameID.Invalid;
    m_background1X2GameId = GameID.Invalid;

    CTABackgroundGameId = GameID.Invalid;
    
    IsBigBannerPrefered = false;
    IconOverrideGameId = GameID.Invalid;
    ShopProductId = string.Empty;
    ShopCategory = EShopCategory.None;
    AdvertisementBannerLayoutType = EAdvertisementBannerType.Standard;
    ShowInShop = false;
    ShowInNewsFeed = false;
    HighlightWithShopCta = false;
    
    TitleColorGameId = GameID.Invalid;
    SubTitleColorGameId = GameID.Invalid;
    SecondSubtitleColorGameId = GameID.Invalid;
    DiscountColorGameId = GameID.Invalid;
    RemainingTimeLabelColorGameId = GameID.Invalid;
    RemainingColorGameId = GameID.Invalid;
    OldPriceColorGameId = GameID.Invalid;
    NewPriceColorGameId = GameID.Invalid;
    GlowLayerColorGameId = GameID.Invalid;
    CTATitleColorColorGameId = GameID.Invalid;
    CTASubTitleColorGameId = GameID.Invalid;
    CTATitleBackgroundColorGameId = GameID.Invalid;
    CTABackgroundColorGameId = GameID.Invalid;
  }


    /// <summary>
    /// Parses the propertie date.
    /// </summary>
    /// <param name="_propertie">Propertie.</param>
    private void ParsePropertieDate(AcierProtocol.Event.Property _propertie)
    {
    // Names are compared ordinally ignoring case, so "TitleColor" and "titlecolor" both match. The
    // first test stands alone before an else-if chain, but each name matches at most one key, so
    // one property changes at most one field.
    if (String.Compare(_propertie.name, c_titleLocaParamName_1X1, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse titleLocaKey
      m_title1X1LocaKey = (Assets.Scripts.UI.Localization.StringId)_propertie.GetIntValue();
    }

    if (String.Compare(_propertie.name, c_titleLocaParamName_1X2, StringComparison.OrdinalIgnoreCase) == 0) {
      m_title1X2LocaKey = (Assets.Scripts.UI.Localization.StringId)_propertie.GetIntValue();
    }
    else if (String.Compare(_propertie.name, c_subTitleLocaParamName_1X1, StringComparison.OrdinalIgnoreCase) == 0) {
      m_subTitle1X1LocaKey = (Assets.Scripts.UI.Localization.StringId)_propertie.GetIntValue();
    }
    else if (String.Compare(_propertie.name, c_subTitleLocaParamName_1X2, StringComparison.OrdinalIgnoreCase) == 0) {
      m_subTitle1X2LocaKey = (Assets.Scripts.UI.Localization.StringId)_propertie.GetIntValue();
    }
    else if (String.Compare(_propertie.name, c_backgroundGuidParamName_1X1, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse background1X1GameId
      m_background1X1GameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_bigBannerParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse bigBanner
      IsBigBannerPrefered = _propertie.GetBoolValue();
    }
    else if (String.Compare(_propertie.name, c_iconOverrideGuidParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse iconOverrideGuid
      IconOverrideGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_shopProductParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse shopProduct
      ShopProductId = _propertie.GetStringValue();
    }
    else if (String.Compare(_propertie.name, c_shopCategoryParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse shopCategory
      ShopCategory = _propertie.ParseEnum<EShopCategory>();
    }
    else if (String.Compare(_propertie.name, c_advertisementBannerTypeParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse c_advertisementLayoutType
      AdvertisementBannerLayoutType = _propertie.ParseEnum<EAdvertisementBannerType>();
    }
    else if (String.Compare(_propertie.name, c_showInShopParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse showInShop
      ShowInShop = _propertie.GetBoolValue();
    }
    else if (String.Compare(_propertie.name, c_showInNewsfeedParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      // parse showInNewsfeed
      ShowInNewsFeed = _propertie.GetBoolValue();
    }
    else if (String.Compare(_propertie.name, c_titleColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      TitleColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_subTitleColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      SubTitleColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_secondSubTitleColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      SecondSubtitleColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_discountColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      DiscountColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_remainingTimeLabelColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      RemainingTimeLabelColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_remainingColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      RemainingColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_oldPriceColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      OldPriceColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_newPriceColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      NewPriceColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_glowLayerColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      GlowLayerColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_ctaBackgroundColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      CTABackgroundColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_ctaTitleBackgroundColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      CTATitleBackgroundColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_ctaSubtitleColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      CTASubTitleColorGameId = _propertie.GetGameIdValue();
    }
    else if (String.Compare(_propertie.name, c_ctaTitleColorParamName, StringComparison.OrdinalIgnoreCase) == 0) {
      CTATitleColorColorGameId = _propertie.GetGameIdValue();
    }
    else if (string.Compare(_propertie.name, c_ctaHighlightWithShopCta, StringComparison.OrdinalIgnoreCase) == 0)
    {
      HighlightWithShopCta = _propertie.GetBoolValue();
    }
  }


    
    /// <summary>
    /// Validates the data.
    /// </summary>
    private void ValidateData()
    {
        // Order matters: ValidateItem can set the icon, which stops ValidateBackground from
        // consulting the offer, and ValidateBackground can set the 1x1 background from which
        // ValidateLinkedBackgroundsAndColors derives everything else.
        ValidateItem();
        ValidateBackground();
        ValidateLinkedBackgroundsAndColors();
    }


    /// <summary>
    /// Validates the item.
    /// </summary>
    private void ValidateItem() {
        // Only banners with neither an explicit icon nor a linked product take the icon from their
        // category description, looked up by the category's integer value; if no description
        // exists the icon stays Invalid.
        if (!IconOverrideGameId.Valid() && !HasValidShopProductId()) {
            ShopCategoryDescription shopCategoryDescription;
            if (Singleton<UIDataMapper>.Instance.ShopCategoryDescriptions.TryGetValue((int) ShopCategory,
                out shopCategoryDescription)) {
                IconOverrideGameId = shopCategoryDescription.ItemGameId;
            }
        }
    }

    /// <summary>
    /// Validates the background.
    /// </summary>
    private void ValidateBackground() {
        GameDB gameDB = Main.Instance.GameDB;
        // check if background Guid has been specified if not see if we can extract one from the offer
        if (!m_background1X1GameId.Valid()) {
            // nothing was defined in the event. check if we can find something in the offers
            GameID offerItem = GameID.Invalid;
            // An explicit or category-derived icon skips the offer lookup, so only product banners
            // without an icon use the bundle's preview image.
            if (!IconOverrideGameId.Valid()) {
                ShopBundle shopBundle = GetShopProductShopBundle();
                // shopBundle might be null when the event is not active and the tooltip is shown;
                if (shopBundle != null) {
                    offerItem = shopBundle.GetPreviewImageGameID();
                }
            }

            // When the preview id is Invalid or has no ItemDef, the 1x1 background stays Invalid;
            // otherwise the item definition's BannerBackground1x1 is used as is.
            if (offerItem.Valid()) {
                // we should we display because there is an valid item
                // check in the game database if there is overriden back ground
                ItemDef itemDef = gameDB.GetItem<ItemDef>(offerItem);
                if (itemDef != null) {
                    m_background1X1GameId = itemDef.BannerBackground1x1;
                }
            }
        }
    }

    private bool HasCampaignUnlock() {
    ShopBundle shopBundle = GetShopProductShopBundle();

    // Without a resolvable bundle there is no campaign unlock.
    if (shopBundle != null)
      return shopBundle.HasCampaignUnlock();

    return false;
  }

    /// <summary>
    /// Validates the linked backgrounds and color.
    /// </summary>
    private void ValidateLinkedBackgroundsAndColors()
    {
        string backgroundPrefix = string.Empty;
        string backgroundSuffixAndFormat = string.Empty;

        // Prefix and suffix come back empty when the 1x1 background has no ItemDef; otherwise they
        // name the theme, as traced in GetBackgroundAndSufixFromBackground.
        GetBackgroundAndSufixFromBackground(m_background1X1GameId, out backgroundPrefix, out backgroundSuffixAndFormat);

        if (string.IsNullOrEmpty(backgroundPrefix) || string.IsNullOrEmpty(backgroundSuffixAndFormat))
        {
            // nothing further to do the background is invalid.
            return;
        }

        Dictionary<string, GameID> advertiementBackgroundsItemGamesIds = Singleton<GlobalGameIDs>.Instance.AdvertiesmentBackgroundItems;

        // Example: suffix "red" gives the key "ad_background_1x2_red". The field changes only on a
        // hit, so a missing key leaves it Invalid from ResetData.
        string background2X1Lookup = backgroundPrefix + "1x2_" + backgroundSuffixAndFormat;
        GameID background2X1Id = GameID.Invalid;

        if (advertiementBackgroundsItemGamesIds.TryGetValue(background2X1Lookup, out background2X1Id))
        { 
            // if we found it, than we change it
            m_background1X2GameId = background2X1Id;
        }

        // With suffix "red" the CTA key is "ad_background_2x1_red"; a bundle with a campaign
        // unlock replaces it by "ad_background_2x1_forli", dropping the theme suffix.
        string ctaBackgroundLookup = backgroundPrefix + "2x1_" + backgroundSuffixAndFormat;
        if (HasCampaignUnlock()) {
            ctaBackgroundLookup = backgroundPrefix + "2x1_forli";
        }

        GameID ctaBackgroundId = GameID.Invalid;
        if (advertiementBackgroundsItemGamesIds.TryGetValue(ctaBackgroundLookup, out ctaBackgroundId)) {
            // if we found it, than we change it
            CTABackgroundGameId = ctaBackgroundId;
        }

        //
        // check for color sets associated with the theme.
        //
        string backgroundColorTableKey = backgroundPrefix + backgroundSuffixAndFormat + "_colors";

        // With suffix "red" the color table key is "ad_background_red_colors"; without such a
        // table every color stays as parsed.
        Dictionary<string, Dictionary<string, GameID>> backgroundsColorTables = Singleton<GlobalGameIDs>.Instance.AdvertiesmentBackgroundColorTables;

        Dictionary<string, GameID> colorGameIds = null;
        if(backgroundsColorTables.TryGetValue(backgroundColorTableKey, out colorGameIds))
        { 
            // if we found it , change all the colors. Some might not specified in the future. Validation still necessery
            TitleColorGameId = UpdateColor(TitleColorGameId, "title_color", colorGameIds);
            // Each color is taken from the table only if the event left it Invalid, so explicit
            // event colors always win, and a key missing from the table leaves the color
            // unchanged.
            SubTitleColorGameId = UpdateColor(SubTitleColorGameId, "subtitle_color", colorGameIds);
            SecondSubtitleColorGameId = UpdateColor(SecondSubtitleColorGameId, "second_subtitle_color", colorGameIds);
            DiscountColorGameId = UpdateColor(DiscountColorGameId, "discount_color", colorGameIds);
            RemainingTimeLabelColorGameId = UpdateColor(RemainingTimeLabelColorGameId, "remaining_time_label_color", colorGameIds);
            RemainingColorGameId = UpdateColor(RemainingColorGameId, "remaining_time_color", colorGameIds);
            OldPriceColorGameId = UpdateColor(OldPriceColorGameId, "old_price_color", colorGameIds);
            NewPriceColorGameId = UpdateColor(NewPriceColorGameId, "new_price_color", colorGameIds );
            GlowLayerColorGameId = UpdateColor(GlowLayerColorGameId, "glow_layer_color", colorGameIds);
            // The CTA colors reuse the property-name constants as table keys, unlike the literal
            // keys above.
            CTATitleColorColorGameId = UpdateColor(CTATitleColorColorGameId, c_ctaTitleColorParamName, colorGameIds);
            CTASubTitleColorGameId = UpdateColor(CTASubTitleColorGameId, c_ctaSubtitleColorParamName, colorGameIds);
            CTATitleBackgroundColorGameId = UpdateColor(CTATitleBackgroundColorGameId, c_ctaTitleBackgroundColorParamName, colorGameIds);
            CTABackgroundColorGameId = UpdateColor(CTABackgroundColorGameId, c_ctaBackgroundColorParamName, colorGameIds);
        }
    }

    /// <summary>
    /// Gets the background and sufix.
    /// </summary>
    private static void GetBackgroundAndSufixFromBackground(GameID _itemDef, out string _backgroundPrefix, out string _backgroundSufix)
    {
        // Both outputs start empty, so an unknown item returns a pair that the caller treats as
        // having no theme.
        _backgroundPrefix = string.Empty;
        _backgroundSufix = string.Empty;

        // find the item so that we can query back ground and background colors.
        GameDB gameDB = Main.Instance.GameDB;
        ItemDef itemDef = gameDB.GetItem<ItemDef>(_itemDef);

        if (itemDef == null)
        {
            return;
        }

        // The prefix is fixed here rather than read from the item name.
        _backgroundPrefix = "ad_background_";
        int prefixLength = _backgroundPrefix.Length;

        // The suffix skips the 14-character prefix plus four more characters; for example, an item
        // named "ad_background_1x1_red" yields "red". A name shorter than 18 characters makes
        // Substring throw.
        _backgroundSufix = itemDef.Name.Substring(prefixLength + 4);
    }

    private GameID UpdateColor(GameID _target, string _targetLookupName, Dictionary<string, GameID> _colors)
    {
        GameID colorId = GameID.Invalid;

        // The table is consulted only when the target is Invalid, so a valid target, or a key
        // missing from the table, returns the target unchanged.
        if (!_target.Valid() && _colors.TryGetValue(_targetLookupName, out colorId))
        {
            _target = colorId;
        }

        return _target;
    }
}

}
