/*
 * Wraps a numeric text id as a long. Comparison, hashing and ordering use that number alone, so
 * two separate instances with the same number are equal and act as one dictionary key. Ints, longs
 * and numeric strings convert into it, and it converts back to long and int without a cast, so
 * plain numbers can be passed wherever a StringId is expected. Only numbers above zero count as
 * valid; Invalid and a failed TryParse hold -1. The static fields name the ids the screens use,
 * numbered 20001 to 20400 in declaration order.
 */
using System;
using System.Globalization;
using Assets.Scripts.UI.Interfaces;

namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// A class, not a struct, so a variable can be null; == and Equals handle null, but the
    /// conversions to long and int read the field directly.
    /// </summary>
    public class StringId : IComparable, IValidated
    {
        /// <summary>
        /// Every constructor assigns this, so the -1 initializer never remains in an instance.
        /// </summary>
        private readonly long m_id = -1;

        /// <summary>
        /// Accepts any long, including zero and negatives; validity is checked only through Valid.
        /// </summary>
        public StringId(Int64 _id)
        {
            m_id = _id;
        }

        /// <summary>
        /// Widens the int, so new StringId(5) and new StringId(5L) are equal.
        /// </summary>
        public StringId(int _id)
        {
            m_id = _id;
        }

        public StringId(string _id)
        {
            // Convert.ToInt64 gives 0 for a null string, which is an invalid id, and throws on
            // text that isn't a whole number in long range; TryParse below reports failure instead
            // of throwing.
            m_id = Convert.ToInt64(_id);
        }

        /// <summary>
        /// -1 fails the &gt; 0 test in ValidStringId, so Valid is false; any other instance holding
        /// -1 compares equal to this one.
        /// </summary>
        public static readonly StringId Invalid = new StringId(-1);

        #region Text ids

        // Ids of the texts the screens name in code; the translation tables hold one text for each.
        public static readonly StringId ACTION_CONTINUE = new StringId(20001);
        /// <summary>
        /// Values rise by one per field in declaration order, so each id is 20000 plus the field's
        /// position: ACTION_CONTINUE, the first, is 20001. Up to uiEquipment_empty_agent_slot,
        /// names follow ordinal character order: upper case first, then names starting with '_',
        /// then lower case.
        /// </summary>
        public static readonly StringId ALL = new StringId(20002);
        public static readonly StringId AM_FRIEND_LIST_FULL = new StringId(20003);
        public static readonly StringId AM_NO_MORE_REWARD_AVAILABLE = new StringId(20004);
        public static readonly StringId ASSASSIN_SKILLTREE_HAS_UPGRADES = new StringId(20005);
        public static readonly StringId ASSASSIN_SKILLTREE_LOCK_UNLOCK = new StringId(20006);
        public static readonly StringId ASSASSIN_SKILLTREE_NO_UPGRADES = new StringId(20007);
        public static readonly StringId ASSASSIN_SKILLTREE_SECONDCLASS_HELP = new StringId(20008);
        public static readonly StringId ASSASSIN_SKILLTREE_SELECT_SECONDCLASS_HELP = new StringId(20009);
        public static readonly StringId ASSASSIN_SKILLTREE_SKILL_RANK = new StringId(20010);
        public static readonly StringId ASSASSIN_SKILLTREE_UNLOCKS_HELP = new StringId(20011);
        public static readonly StringId AV__CLASS_DUAL = new StringId(20012);
        public static readonly StringId Animus_Restart = new StringId(20013);
        public static readonly StringId Animus_VersionError = new StringId(20014);
        public static readonly StringId Animus_VersionError_Available = new StringId(20015);
        public static readonly StringId Animus_VersionError_Install = new StringId(20016);
        public static readonly StringId BS_Game_ItemStoredInInventory = new StringId(20017);
        public static readonly StringId BTN_BUY = new StringId(20018);
        public static readonly StringId BTN_BUY_INVENTORY_DETAILED_INVENTORY = new StringId(20019);
        public static readonly StringId BTN_BUY_INVENTORY_DETAILED_INVENTORY_MULTIRESOURCE = new StringId(20020);
        public static readonly StringId BTN_BUY_INVENTORY_EXTEND = new StringId(20021);
        public static readonly StringId BTN_GET_MORE_RESOURCES = new StringId(20022);
        public static readonly StringId BTN_OK = new StringId(20023);
        public static readonly StringId BTN_SALE_REJECT = new StringId(20024);
        public static readonly StringId Banner_bundle_campaign_action_button = new StringId(20025);
        public static readonly StringId Banner_bundle_category_action_button = new StringId(20026);
        public static readonly StringId Banner_bundle_category_desc = new StringId(20027);
        public static readonly StringId Banner_bundle_category_header = new StringId(20028);
        public static readonly StringId Banner_bundle_shop_button = new StringId(20029);
        public static readonly StringId Banner_bundle_single_item_header = new StringId(20030);
        public static readonly StringId Banner_bundle_unlock_mission_header = new StringId(20031);
        /// <summary>
        /// CANCEL, GUIButtonLabelCancel, Generic_Cancel, IDS_BUTTON_CANCEL and
        /// STRING_GLOBAL_CHOICE_CANCEL are separate ids (20032, 20130, 20137, 20156, 20277), each
        /// with its own table entry.
        /// </summary>
        public static readonly StringId CANCEL = new StringId(20032);
        public static readonly StringId CATALOG_CURRENT = new StringId(20033);
        public static readonly StringId CATALOG_MAX_RANK = new StringId(20034);
        public static readonly StringId CATALOG_NEXT = new StringId(20035);
        /// <summary>
        /// COMMON_LOADING, Download_Loading, General_Loading and loadingscreen_loading hold 20036,
        /// 20065, 20135 and 20379; equal names in spirit don't make equal ids.
        /// </summary>
        public static readonly StringId COMMON_LOADING = new StringId(20036);
        public static readonly StringId COMMON_PLEASEWAIT = new StringId(20037);
        public static readonly StringId COMP_FB_SHARE_YOUR_ACHIEVEMENT = new StringId(20038);
        public static readonly StringId COMP_PU_CONGRATULATIONS = new StringId(20039);
        public static readonly StringId COMP_PU_OK = new StringId(20040);
        public static readonly StringId CRAFTING_REWARD_NOT_YET_IMPLEMENTED_TOAST = new StringId(20041);
        public static readonly StringId CampaignMissionLockedStatusTUT = new StringId(20042);
        public static readonly StringId Claim = new StringId(20043);
        public static readonly StringId CommonOk = new StringId(20044);
        public static readonly StringId Community_FacebookForceLinkHeading = new StringId(20045);
        public static readonly StringId Community_SocialScreenNavigation_ChangeUserClicked = new StringId(20046);
        public static readonly StringId Community_SocialScreenNavigation_ConfirmSignOutGP = new StringId(20047);
        public static readonly StringId Community_SocialScreenNavigation_FacebookChangeUserWarning = new StringId(20048);
        public static readonly StringId Community_SocialScreenNavigation_ForceLinkButton = new StringId(20049);
        public static readonly StringId Community_SocialScreenNavigation_ForceLinkOtherSocialNetwork = new StringId(20050);
        public static readonly StringId Community_SocialScreenNavigation_GPSignOutDescription = new StringId(20051);
        public static readonly StringId Community_SocialScreenNavigation_GPSignOutHeading = new StringId(20052);
        public static readonly StringId Community_SocialScreenNavigation_SameAccountWarning = new StringId(20053);
        public static readonly StringId Community_SocialScreenNavigation_SameWeiboAccountWarning = new StringId(20054);
        public static readonly StringId Community_SocialScreenNavigation_ValdemexChangeUserWarning = new StringId(20055);
        public static readonly StringId Community_SocialScreenNavigation_WeiboChangeUserWarning2 = new StringId(20056);
        public static readonly StringId Community_WeiboForceLinkHeading = new StringId(20057);
        public static readonly StringId ContactConstantSupportURLPrivacypolicy = new StringId(20058);
        public static readonly StringId CurrentDecryptionAmount = new StringId(20059);
        public static readonly StringId DESCRIPTION_COMING_SOON = new StringId(20060);
        public static readonly StringId DESTRUCTION_CHANCE_UNIT_RAW = new StringId(20061);
        public static readonly StringId DRAFT_NOTIFICATION_ADD_FRIEND_MESSAGE = new StringId(20062);
        public static readonly StringId DecryptAgain = new StringId(20063);
        public static readonly StringId Download_DownloadingUpdate = new StringId(20064);
        public static readonly StringId Download_Loading = new StringId(20065);
        public static readonly StringId Download_MB = new StringId(20066);
        public static readonly StringId Download_TapToJoin = new StringId(20067);
        public static readonly StringId ELITE_MISSION = new StringId(20068);
        public static readonly StringId ENEMY_PLAYER_NOT_FOUND_DESCRIPTION = new StringId(20069);
        public static readonly StringId ENEMY_PLAYER_NOT_FOUND_TITLE = new StringId(20070);
        public static readonly StringId ERROR_BROWSER = new StringId(20071);
        public static readonly StringId ERROR_OK = new StringId(20072);
        public static readonly StringId ERROR_QUIT = new StringId(20073);
        public static readonly StringId EVENT_IS_NOT_RUNNING = new StringId(20074);
        public static readonly StringId EVENT_IS_RUNNING = new StringId(20075);
        public static readonly StringId EVERY_PLAY_RECORDING = new StringId(20076);
        public static readonly StringId ErrorPopupHeading = new StringId(20077);
        public static readonly StringId FB_FRIEND_LAST_SEPARATOR = new StringId(20078);
        public static readonly StringId FB_FRIEND_SEPARATOR = new StringId(20079);
        public static readonly StringId FB_POPUP_CONFIRM_PROFILE_LINKED = new StringId(20080);
        public static readonly StringId FB_POPUP_HEADING_RESET = new StringId(20081);
        public static readonly StringId FB_POPUP_TITLE_PROFILE_LINKED = new StringId(20082);
        public static readonly StringId FB_POPUP_TITLE_RESET = new StringId(20083);
        public static readonly StringId FIRST_NAME___DELETE_ASSASIN_BODY = new StringId(20084);
        public static readonly StringId FIRST_NAME___DELETE_ASSASIN_CANCEL_BTN = new StringId(20085);
        public static readonly StringId FIRST_NAME___DELETE_ASSASIN_DELETE_BTN = new StringId(20086);
        public static readonly StringId FIRST_NAME___DELETE_ASSASIN_HEADING = new StringId(20087);
        public static readonly StringId FRIENDDETAIL_ASSASSINS = new StringId(20088);
        public static readonly StringId FRIENDDETAIL_FRIEND_ASSASSINS = new StringId(20089);
        public static readonly StringId FRIENDS = new StringId(20090);
        public static readonly StringId FRIENDS_BUTTON_COPY_CLIPBOARD = new StringId(20091);
        public static readonly StringId FRIENDS_BUTTON_USE_EMAIL = new StringId(20092);
        public static readonly StringId FRIENDS_BUTTON_USE_TEXTMSG = new StringId(20093);
        public static readonly StringId FRIENDS_COPYID_NOTIFICATION_HEADING = new StringId(20094);
        public static readonly StringId FRIENDS_COPYID_NOTIFICATION_ONDONE = new StringId(20095);
        public static readonly StringId FRIENDS_COPYID_NOTIFICATION_SUBHEADER = new StringId(20096);
        public static readonly StringId FRIENDS_ID = new StringId(20097);
        public static readonly StringId FRIENDS_INVITE_MAIL_TITLE = new StringId(20098);
        public static readonly StringId FRIENDS_MY_ID_COPY = new StringId(20099);
        public static readonly StringId FRIENDS_SEND_SMS_INVITE = new StringId(20100);
        public static readonly StringId FRIENDS_SEND_TEXT_INVITE = new StringId(20101);
        public static readonly StringId FRIENDS_TOP_NOTIFICATION_BODY = new StringId(20102);
        public static readonly StringId FRIEND_BANNED_POPUP_BODY = new StringId(20103);
        public static readonly StringId FRIEND_BANNED_POPUP_TITLE = new StringId(20104);
        public static readonly StringId FRIEND_MISSION_ASSASSIN_ADD = new StringId(20105);
        public static readonly StringId FRIEND_MISSION_ASSASSIN_QUESTION = new StringId(20106);
        public static readonly StringId FRIEND_MISSION_ASSASSIN_TITLE = new StringId(20107);
        /// <summary>
        /// The ANDROID and IOS variants are two ids, 20108 and 20109, so each can hold its own
        /// text.
        /// </summary>
        public static readonly StringId FRIEND_RATING_APP_LINK_TEXT_ANDROID = new StringId(20108);
        public static readonly StringId FRIEND_RATING_APP_LINK_TEXT_IOS = new StringId(20109);
        public static readonly StringId FRIEND_RELATION_ONLINE = new StringId(20110);
        public static readonly StringId FRIEND_RELATION_REGULAR = new StringId(20111);
        public static readonly StringId Flavor_Pirate_Anniversary = new StringId(20112);
        public static readonly StringId GAMEPAD_CHANGE_TO_ANIMUS_LAYOUT = new StringId(20113);
        public static readonly StringId GAMEPAD_CHANGE_TO_STD_LAYOUT = new StringId(20114);
        public static readonly StringId GAMEPAD_LABEL_BIG_CENTER_BUTTON = new StringId(20115);
        public static readonly StringId GAMEPAD_LABEL_DIGITAL_PAD = new StringId(20116);
        public static readonly StringId GAMEPAD_LABEL_LEFT_ANALOG = new StringId(20117);
        public static readonly StringId GAMEPAD_LABEL_LEFT_ANALOG_CLIMB_ROOFTOP = new StringId(20118);
        public static readonly StringId GAMEPAD_LABEL_LEFT_TRIGGER = new StringId(20119);
        public static readonly StringId GAMEPAD_LABEL_LEFT_TRIGGER_ANIMUS_LAYOUT = new StringId(20120);
        public static readonly StringId GAMEPAD_LABEL_LOWER_ACTION_BUTTONS = new StringId(20121);
        public static readonly StringId GAMEPAD_LABEL_LOWER_ACTION_BUTTONS_CLIMB_ROOFTOP = new StringId(20122);
        public static readonly StringId GAMEPAD_LABEL_RIGHT_ANALOG = new StringId(20123);
        public static readonly StringId GAMEPAD_LABEL_RIGHT_ANALOG_CLIMB_ROOFTOP = new StringId(20124);
        public static readonly StringId GAMEPAD_LABEL_RIGHT_TRIGGER = new StringId(20125);
        public static readonly StringId GAMEPAD_LABEL_UPPER_ACTION_BUTTONS = new StringId(20126);
        public static readonly StringId GAMEPAD_LABEL_UPPER_ACTION_BUTTONS_CLIMB_ROOFTOP = new StringId(20127);
        public static readonly StringId GENERIC_IAP_BUY_BLUEPRINT_DESCRIPTION = new StringId(20128);
        public static readonly StringId GENERIC_IAP_BUY_BLUEPRINT_HEADER = new StringId(20129);
        public static readonly StringId GUIButtonLabelCancel = new StringId(20130);
        public static readonly StringId GUIButtonLabelOK = new StringId(20131);
        public static readonly StringId GUITextPleaseManageInventory = new StringId(20132);
        public static readonly StringId GUI_ACI_BUY_RESOURCES_HEADER_INVENTORY = new StringId(20133);
        public static readonly StringId Game_Quit = new StringId(20134);
        public static readonly StringId General_Loading = new StringId(20135);
        public static readonly StringId General_Previously = new StringId(20136);
        public static readonly StringId Generic_Cancel = new StringId(20137);
        public static readonly StringId Generic_OK = new StringId(20138);
        public static readonly StringId HEADER_EVENTS = new StringId(20139);
        public static readonly StringId HEADER_GLOBALS = new StringId(20140);
        public static readonly StringId Heroe = new StringId(20141);
        public static readonly StringId Huddle_hh_banner_offer = new StringId(20142);
        public static readonly StringId IDS_ACCOUNT_DIFF_DESCRIPTION = new StringId(20143);
        public static readonly StringId IDS_ACCOUNT_DIFF_KEEP = new StringId(20144);
        public static readonly StringId IDS_ACCOUNT_DIFF_LOAD = new StringId(20145);
        public static readonly StringId IDS_ACCOUNT_DIFF_NEW_GAME = new StringId(20146);
        public static readonly StringId IDS_ACCOUNT_DIFF_OVERRIDE_DESCRIPTION = new StringId(20147);
        public static readonly StringId IDS_ACCOUNT_DIFF_OVERRIDE_TITLE = new StringId(20148);
        public static readonly StringId IDS_ACCOUNT_DIFF_TITLE = new StringId(20149);
        public static readonly StringId IDS_ACCOUNT_LINK_DESCRIPTION_FACEBOOK = new StringId(20150);
        public static readonly StringId IDS_ACCOUNT_LINK_TITLE = new StringId(20151);
        public static readonly StringId IDS_ACCOUNT_RECOVERED_DESCRIPTION = new StringId(20152);
        public static readonly StringId IDS_ACCOUNT_RECOVERED_TITLE = new StringId(20153);
        public static readonly StringId IDS_ACCOUNT_THIRSPARTY_WARNING_DESCRIPTION = new StringId(20154);
        public static readonly StringId IDS_ACCOUNT_THIRSPARTY_WARNING_TITLE = new StringId(20155);
        public static readonly StringId IDS_BUTTON_CANCEL = new StringId(20156);
        public static readonly StringId IDS_BUTTON_OK = new StringId(20157);
        public static readonly StringId IDS_FACEBOOK_NOTLOGGEDIN_DESCRIPTION = new StringId(20158);
        public static readonly StringId IDS_FACEBOOK_NOTLOGGEDIN_TITLE = new StringId(20159);
        public static readonly StringId IDS_FACEBOOK_PLEASE_WAIT = new StringId(20160);
        public static readonly StringId IDS_FACEBOOK_SHARE_ACHIEVEMENT_CAPTION = new StringId(20161);
        public static readonly StringId IDS_MECHANICAL_DRIVE_FRIENDINVITATION_TITLE = new StringId(20162);
        public static readonly StringId IDS_NO_FACEBOOK_DESCRIPTION = new StringId(20163);
        public static readonly StringId IDS_NO_FACEBOOK_TITLE = new StringId(20164);
        public static readonly StringId IDS_SOCIAL_POPUP_NEWGAME_DESCRIPTION = new StringId(20165);
        public static readonly StringId IDS_SOCIAL_POPUP_NEWGAME_TITLE = new StringId(20166);
        public static readonly StringId IDS_nc_label_3 = new StringId(20167);
        public static readonly StringId IDS_nc_label_4 = new StringId(20168);
        public static readonly StringId IDS_nc_label_5 = new StringId(20169);
        /// <summary>
        /// Digits inside a name are not the id: ID_1936 holds 20170, ID_5402_Resource_Amount holds
        /// 20172, and LOC_EL1785 holds 20197.
        /// </summary>
        public static readonly StringId ID_1936 = new StringId(20170);
        public static readonly StringId ID_44ED30C02AE2E7C2BD60C2D9DCD76FCC = new StringId(20171);
        public static readonly StringId ID_5402_Resource_Amount = new StringId(20172);
        public static readonly StringId ID_6690_MysteryBox_Preview_Title = new StringId(20173);
        public static readonly StringId ID_6691_MysteryBox_PreviewDescription = new StringId(20174);
        public static readonly StringId ID_6972_MysteryBox_InventoryFull = new StringId(20175);
        public static readonly StringId ID_7250_MysteryBoxSpecialTourney_Description = new StringId(20176);
        public static readonly StringId ID_7257_MysteryBoxSpecialTourney_Title = new StringId(20177);
        public static readonly StringId ID_B9ACEF00CB3E7A6F4C94EA41FA4EAD6A = new StringId(20178);
        public static readonly StringId INVITE_FRIENDS_INVITES_SENDED = new StringId(20179);
        public static readonly StringId ITEM_STAT_REQUIRED_LEVEL = new StringId(20180);
        public static readonly StringId ImportantNotice = new StringId(20181);
        public static readonly StringId InGamePopUpKeepAndStartBtn = new StringId(20182);
        public static readonly StringId InGamePopUpKeepAndStartHeading = new StringId(20183);
        public static readonly StringId InGamePopUpKeepAndStartText = new StringId(20184);
        public static readonly StringId InGamePopUpPlayTutorialBtn = new StringId(20185);
        public static readonly StringId InGamePopUpPlayTutorialText = new StringId(20186);
        public static readonly StringId InGamePopUpStartMissionBtn = new StringId(20187);
        public static readonly StringId Ingame_BuySupplies_Transaction = new StringId(20188);
        public static readonly StringId Ingame_Stealth_Broken = new StringId(20189);
        public static readonly StringId InventoryPopupEquipModule = new StringId(20190);
        public static readonly StringId InventoryPopupEquipModuleDescription = new StringId(20191);
        public static readonly StringId InventoryPopupEquipModuleQuestion = new StringId(20192);
        public static readonly StringId LC_RECOMMENDED_LEVEL = new StringId(20193);
        public static readonly StringId LOAD = new StringId(20194);
        public static readonly StringId LOAD_CONFIRMATION_BODY = new StringId(20195);
        public static readonly StringId LOAD_CONFIRMATION_TITLE = new StringId(20196);
        public static readonly StringId LOC_EL1785 = new StringId(20197);
        public static readonly StringId LOC_EL4604 = new StringId(20198);
        public static readonly StringId LOC_EL7001MSG = new StringId(20199);
        public static readonly StringId LOC_EL7755 = new StringId(20200);
        public static readonly StringId LearnByKey = new StringId(20201);
        public static readonly StringId Loading_Km = new StringId(20202);
        public static readonly StringId LockPickNotEnough = new StringId(20203);
        public static readonly StringId MAIL_FORGE_NOT_ENOUGH_RESOURCE = new StringId(20204);
        public static readonly StringId MAIL_INVENTORY_AR_IS_FULL_WHEN_LEVEL_HIGH_ENOUGH = new StringId(20205);
        public static readonly StringId MAIL_INVENTORY_AR_IS_FULL_WHEN_LEVEL_LOW = new StringId(20206);
        public static readonly StringId MENU_VMALERT_FACEBOOK_NOT_INITIALIZE = new StringId(20207);
        public static readonly StringId MISSION_ALERT = new StringId(20208);
        public static readonly StringId MISSION_LEVEL_COURAGE_REQ = new StringId(20209);
        public static readonly StringId MODIFIER_PLUS = new StringId(20210);
        public static readonly StringId MODULES_DESTRUCTION_CHANCE_UNIT_RAW = new StringId(20211);
        public static readonly StringId MODULE_POPUP_INVENTORY_SPACE_DESCRIPTION = new StringId(20212);
        public static readonly StringId MP_GENERIC_CLOSE = new StringId(20213);
        public static readonly StringId ModeLocked = new StringId(20214);
        public static readonly StringId NGUI_PROGRESSION_INELIGIBLE_MESSAGE = new StringId(20215);
        public static readonly StringId NGUI_PROGRESSION_PROGRESS_HEADLINE = new StringId(20216);
        public static readonly StringId NOTIFICATIONS_WANT_TO_RECEIVE = new StringId(20217);
        public static readonly StringId NetworkMessageShareYesButton = new StringId(20218);
        /// <summary>
        /// OK is one of many ok-named ids, with BTN_OK 20023, COMP_PU_OK 20040, CommonOk 20044,
        /// ERROR_OK 20072, GUIButtonLabelOK 20131, Generic_OK 20138, IDS_BUTTON_OK 20157,
        /// PopupButtonOk 20248 and SIID_OK 20270; none of them compare equal.
        /// </summary>
        public static readonly StringId OK = new StringId(20219);
        /// <summary>
        /// Differs from OK only in case; the two fields hold 20219 and 20220 and never compare
        /// equal.
        /// </summary>
        public static readonly StringId Ok = new StringId(20220);
        public static readonly StringId OnScreenPopFromSettingsBackContents2NodeCtaRestricted = new StringId(20221);
        public static readonly StringId POOL_ADD_UNIT_RAW = new StringId(20222);
        public static readonly StringId POPUP_COMMON_UNKNOWN = new StringId(20223);
        public static readonly StringId POPUP_ITEMSREWARD_XITEMS = new StringId(20224);
        public static readonly StringId POS_COMPLETE_MISSION = new StringId(20225);
        public static readonly StringId POS_UNLOCKED = new StringId(20226);
        public static readonly StringId PRIORITY_UNIT_RAW = new StringId(20227);
        public static readonly StringId PROFILE_PLAYER_NAME_SHOW_OTHERS = new StringId(20228);
        public static readonly StringId PROFILE_RESET_ACCOUNT_BUTTON_DELETE_LABEL = new StringId(20229);
        public static readonly StringId PROFILE_RESET_ACCOUNT_CONFIRM_BUTTON_PERMADELETE = new StringId(20230);
        public static readonly StringId PROFILE_RESET_ACCOUNT_DELETE_WARNING = new StringId(20231);
        public static readonly StringId PROFILE_RESET_NOT_LINKED_BUTTON_IGNORE = new StringId(20232);
        public static readonly StringId PROFILE_RESET_NOT_LINKED_BUTTON_LINK_PROFILE = new StringId(20233);
        public static readonly StringId PROFILE_RESET_NOT_LINKED_PROFILE_WARNING = new StringId(20234);
        public static readonly StringId PROFILE_RESET_PROFILE_RESTART_APP = new StringId(20235);
        public static readonly StringId PROFILE_RESET_PROFILE_RESTART_APP_MSG = new StringId(20236);
        public static readonly StringId PROFILE_RESET_PROFILE_TITLE = new StringId(20237);
        public static readonly StringId PROFILE_RESET_RESTART_APP_BUTTON = new StringId(20238);
        public static readonly StringId PROFILE_RESET_SUSPENSION_WARNING_DESCRIPTION = new StringId(20239);
        public static readonly StringId PROFILE_RESET_SUSPENSION_WARNING_HEADER = new StringId(20240);
        public static readonly StringId PROGRESSION_CHALLENGE_NOT_ACTIVE = new StringId(20241);
        public static readonly StringId PROMPT_CAPTION_INVENTORY_FULL = new StringId(20242);
        public static readonly StringId PROMPT_NOT_ENOUGH_RESOURCE_TYPE_SHORT_DESCRIPTION = new StringId(20243);
        public static readonly StringId PVP_COMING_SOON = new StringId(20244);
        public static readonly StringId Park_Assassin_Details_ClassName = new StringId(20245);
        public static readonly StringId PopupAdditionalDecryptionHeadline = new StringId(20246);
        public static readonly StringId PopupAdditionalDecryptionText = new StringId(20247);
        public static readonly StringId PopupButtonOk = new StringId(20248);
        public static readonly StringId PopupSecondaryClassAvailable = new StringId(20249);
        public static readonly StringId REMOVE_FRIEND = new StringId(20250);
        public static readonly StringId REWARD_FRIEND = new StringId(20251);
        public static readonly StringId REWARD_RECRUIT = new StringId(20252);
        public static readonly StringId RateUsAppStore = new StringId(20253);
        public static readonly StringId RateUsNo = new StringId(20254);
        public static readonly StringId RateUsRemind = new StringId(20255);
        public static readonly StringId RateUsText = new StringId(20256);
        public static readonly StringId RateUsTitle = new StringId(20257);
        public static readonly StringId RateUsYeah = new StringId(20258);
        public static readonly StringId RestartMissionQuestion = new StringId(20259);
        public static readonly StringId ReturnToAnimusMissionAbortedQuestion = new StringId(20260);
        public static readonly StringId RewardsCongratulationsContentReward = new StringId(20261);
        public static readonly StringId RewardsCongratulationsHeading = new StringId(20262);
        public static readonly StringId RewardsOfferAdColonyContent = new StringId(20263);
        public static readonly StringId RewardsOfferAdColonyFooter = new StringId(20264);
        public static readonly StringId RewardsOfferAdColonyHeading = new StringId(20265);
        public static readonly StringId RoleNotEquippable = new StringId(20266);
        public static readonly StringId SHOP_CATEGORY_CHANGED_ALERT_DESC = new StringId(20267);
        public static readonly StringId SHOP_DIRECT_PURCHASES_ITEM_CHANGED_PRICE_ALERT = new StringId(20268);
        public static readonly StringId SIID_CONTROL_REGION = new StringId(20269);
        public static readonly StringId SIID_OK = new StringId(20270);
        public static readonly StringId SKILLTREE_CLASSDESCRIPTION = new StringId(20271);
        public static readonly StringId STORE_BUNDLE_UNLOCK_EVENT_DISCOUNT = new StringId(20272);
        public static readonly StringId STORE_BUNDLE_UNLOCK_MISION_BUTTON_TEXT = new StringId(20273);
        public static readonly StringId STORE_BUNDLE_UNLOCK_MISSION_HEADLINE = new StringId(20274);
        public static readonly StringId STORE_SALE_BUTTON_DOWNLOAD = new StringId(20275);
        public static readonly StringId STORE_SALE_PREPRICE = new StringId(20276);
        public static readonly StringId STRING_GLOBAL_CHOICE_CANCEL = new StringId(20277);
        public static readonly StringId STRING_REVIVE_PLAYER_BUTTON = new StringId(20278);
        public static readonly StringId STRING_REVIVE_PLAYER_DESCRIPTION = new StringId(20279);
        public static readonly StringId STRING_REVIVE_PLAYER_DESCRIPTION_WITH_VIDEO = new StringId(20280);
        public static readonly StringId STRING_REVIVE_PLAYER_TITLE = new StringId(20281);
        public static readonly StringId STRING_VIDEO_POPUP_CALL_TO_ACTION = new StringId(20282);
        public static readonly StringId STR_CLOSEAPPLICATION = new StringId(20283);
        public static readonly StringId STR_DEFAULT_2016_CANCEL = new StringId(20284);
        public static readonly StringId STR_DEFAULT_2016_TRY_AGAIN = new StringId(20285);
        public static readonly StringId STR_DIALOG_WARNING = new StringId(20286);
        public static readonly StringId STR_DLG_MINOR_GRANT_ACCESS = new StringId(20287);
        public static readonly StringId STR_PERM_ACCESS_NEEDED = new StringId(20288);
        public static readonly StringId STR_PERM_CLOSE_APPLICATION = new StringId(20289);
        public static readonly StringId STR_PERM_CLOSE_APPLICATION_DESC = new StringId(20290);
        public static readonly StringId STR_PERM_GRAND_ACCESS = new StringId(20291);
        public static readonly StringId STR_PERM_MANUAL_ACTIVATION = new StringId(20292);
        public static readonly StringId ScreensAccountCreationConfirmationTxt = new StringId(20293);
        public static readonly StringId ScreensAccountCreationEnterUsername = new StringId(20294);
        public static readonly StringId ScreensAccountCreationLoginFacebookPrompt = new StringId(20295);
        public static readonly StringId ScreensAccountCreationLoginWeiboPrompt = new StringId(20296);
        public static readonly StringId ScreensAccountCreationNamesLabel = new StringId(20297);
        public static readonly StringId ScreensAccountCreationTitel = new StringId(20298);
        public static readonly StringId SecondaryClassHeader = new StringId(20299);
        public static readonly StringId ShopCategoriesAdCurrency = new StringId(20300);
        public static readonly StringId Shop_ComboOffers_Instruction1 = new StringId(20301);
        public static readonly StringId Shop_Discount_Time_Left = new StringId(20302);
        public static readonly StringId Shop_HappyHour_ValueText = new StringId(20303);
        public static readonly StringId Shop_HeroicRank_UnlockTitle = new StringId(20304);
        public static readonly StringId Shop_Shop0118_desc = new StringId(20305);
        public static readonly StringId SocialNetworkPopUpFBShareHeading = new StringId(20306);
        public static readonly StringId SocialNetworkPopUpWeiboShareHeading = new StringId(20307);
        public static readonly StringId StrId_AssassinClassNames_CombinationClass = new StringId(20308);
        public static readonly StringId StrId_ResultFail_Label = new StringId(20309);
        public static readonly StringId StrId_ResultSuccess_Label = new StringId(20310);
        public static readonly StringId TXT_HIRELING_DETAIL_PURCHASED = new StringId(20311);
        public static readonly StringId TargetingDisplayLabelLocked = new StringId(20312);
        public static readonly StringId Train1 = new StringId(20313);
        public static readonly StringId TwitterUserId = new StringId(20314);
        public static readonly StringId UIButtonNoThanks = new StringId(20315);
        public static readonly StringId UIButtonYes = new StringId(20316);
        public static readonly StringId UI_ACHIEVEMENT_POPUP_HEADER = new StringId(20317);
        public static readonly StringId UI_CS_CONTRACT_MISSION_LEVEL = new StringId(20318);
        public static readonly StringId UI_CS_CONTRACT_MISSION_NAME_ELITE_MISSION = new StringId(20319);
        public static readonly StringId UI_DURATION_DISCOUNT_TIME_LEFT = new StringId(20320);
        public static readonly StringId UI_FB_DISCOUNT_NORMAL = new StringId(20321);
        public static readonly StringId UI_GUI_LEVEL_SELECT_CONTINUE = new StringId(20322);
        public static readonly StringId UI_GUI_SIGN_OUT_BUTTON_BACK = new StringId(20323);
        public static readonly StringId UI_HEADER_CODEX_ENTRY_UNLOCKED = new StringId(20324);
        public static readonly StringId UI_MET_LOOT_GOAL_LOCKPICKS = new StringId(20325);
        public static readonly StringId UI_SHOP_ITEMS_LEFT = new StringId(20326);
        /// <summary>
        /// UI_STRING_ID_692 sorts after UI_STRING_ID_5214 because names compare character by
        /// character and '6' comes after '5'.
        /// </summary>
        public static readonly StringId UI_STRING_ID_1780 = new StringId(20327);
        public static readonly StringId UI_STRING_ID_5212 = new StringId(20328);
        public static readonly StringId UI_STRING_ID_5214 = new StringId(20329);
        public static readonly StringId UI_STRING_ID_692 = new StringId(20330);
        public static readonly StringId UNLOCK_CONDITION = new StringId(20331);
        public static readonly StringId UNLOCK_EVENT_BUNDLE_UNAVAILABLE_ERROR_MESSAGE = new StringId(20332);
        public static readonly StringId URL_PrivacyPolicy = new StringId(20333);
        public static readonly StringId USE_COUNT = new StringId(20334);
        public static readonly StringId USE_RATE_UNIT_RAW = new StringId(20335);
        public static readonly StringId UiScreenSkilltreeMenuButtonConfirm = new StringId(20336);
        public static readonly StringId UiScreenSkilltreeMenuConfirmTitle = new StringId(20337);
        public static readonly StringId UiScreenSkilltreePopupContentNextbuffskill = new StringId(20338);
        public static readonly StringId UiScreenSkilltreePopupContentNextpassive = new StringId(20339);
        public static readonly StringId UiScreenSkilltreePopupTitle = new StringId(20340);
        public static readonly StringId UiScreenSkilltreePopupTitleNextpassive = new StringId(20341);
        public static readonly StringId UiScreenSkilltreePopupUnlockclasspopupSelectsubtitle = new StringId(20342);
        public static readonly StringId UiScreenSkilltreePopupUnlockclasspopupSelecttitle = new StringId(20343);
        public static readonly StringId UiScreenSkilltreeSkilltreeResetAlarm = new StringId(20344);
        public static readonly StringId UiScreenSkilltreeSkilltreeResetSubtitle = new StringId(20345);
        public static readonly StringId UiScreenSkilltreeSkilltreeResetTitle = new StringId(20346);
        public static readonly StringId UiScreenSkilltreeSkilltreeTrainSkillanddependencysubtitle = new StringId(20347);
        public static readonly StringId UiScreenSkilltreeSkilltreeTrainsubtitle = new StringId(20348);
        public static readonly StringId UiScreenSkilltreeSkilltreeUnlockpassiveSkill = new StringId(20349);
        public static readonly StringId UiScreenSkilltreeSkilltreeUnlockpassiveskills = new StringId(20350);
        public static readonly StringId UiTTDiscountPercentage = new StringId(20351);
        public static readonly StringId UiTTShopOnly = new StringId(20352);
        public static readonly StringId Unlock = new StringId(20353);
        public static readonly StringId WEIBO_IGNORE_TO_LINK_USE_CURRENT = new StringId(20354);
        public static readonly StringId WEIBO_POPUP_DESCRIPTION_ACCOUNT_MISSING = new StringId(20355);
        public static readonly StringId WEIBO_POPUP_MESSAGE_LINK_PROFILE_CHANGES = new StringId(20356);
        public static readonly StringId WEIBO_POPUP_TITLE_LINK_PROFILE_CHANGES = new StringId(20357);
        public static readonly StringId WEIBO_POPUP_TITLE_PROFILE_LINKED = new StringId(20358);
        public static readonly StringId WEIBO_POPUP_TITLE_PROFILE_RECOVERED = new StringId(20359);
        public static readonly StringId WEIBO_WARN_RESET_BUTTON = new StringId(20360);
        /// <summary>
        /// _1780 (20361) and UI_STRING_ID_1780 (20327) are different ids despite the shared digits.
        /// </summary>
        public static readonly StringId _1780 = new StringId(20361);
        public static readonly StringId _3804 = new StringId(20362);
        public static readonly StringId _4625 = new StringId(20363);
        public static readonly StringId _5629 = new StringId(20364);
        public static readonly StringId _5630 = new StringId(20365);
        public static readonly StringId _5663 = new StringId(20366);
        public static readonly StringId _5715 = new StringId(20367);
        public static readonly StringId _7272 = new StringId(20368);
        public static readonly StringId _8017 = new StringId(20369);
        public static readonly StringId _8251 = new StringId(20370);
        public static readonly StringId _string_64421_slo = new StringId(20371);
        public static readonly StringId eCommon = new StringId(20372);
        public static readonly StringId eTtAck = new StringId(20373);
        public static readonly StringId eUpgradeableStatusFree = new StringId(20374);
        public static readonly StringId kMoneyStatsScreensNotEnoughSoftCurrencyDetailsHard = new StringId(20375);
        public static readonly StringId kMoneyStatsScreensNotEnoughSoftCurrencyDetailsSocial = new StringId(20376);
        public static readonly StringId kMoneyStatsScreensNotEnoughSoftCurrencyDetailsSoft = new StringId(20377);
        public static readonly StringId k_toast_you_cannot_delete_this_assassin = new StringId(20378);
        public static readonly StringId loadingscreen_loading = new StringId(20379);
        public static readonly StringId loadingscreen_missionname_startelitesession = new StringId(20380);
        /// <summary>
        /// Despite the m_ prefix, these are static read-only fields like the rest of the list.
        /// </summary>
        public static readonly StringId m_CharacterBerserkHeader = new StringId(20381);
        public static readonly StringId m_CharacterShadowbladeHeader = new StringId(20382);
        public static readonly StringId m_CharacterThiefHeader = new StringId(20383);
        public static readonly StringId m_CharacterTricksterHeader = new StringId(20384);
        public static readonly StringId m_DisplayNone = new StringId(20385);
        public static readonly StringId m_NotAssigned = new StringId(20386);
        public static readonly StringId screen_entersession_missiontitle_generic = new StringId(20387);
        public static readonly StringId screen_ingame_myprofile_leaderboard_title = new StringId(20388);
        public static readonly StringId screen_results_failed_hostility30 = new StringId(20389);
        public static readonly StringId screen_results_failure_subtext = new StringId(20390);
        public static readonly StringId screen_results_headline = new StringId(20391);
        public static readonly StringId screen_results_mission_failed = new StringId(20392);
        public static readonly StringId screen_results_mission_survived = new StringId(20393);
        public static readonly StringId screen_social_mail_confirmation_txt = new StringId(20394);
        public static readonly StringId shop_still_free = new StringId(20395);
        public static readonly StringId uiEquipment_empty_agent_slot = new StringId(20396);
        /// <summary>
        /// The last four fields break the name order but continue the numbering, 20397 to 20400.
        /// Each id is written out as a literal, so a field's place in the list doesn't change its
        /// value.
        /// </summary>
        public static readonly StringId NewQuestDescription = new StringId(20397);
        public static readonly StringId NewRankQuestDescription = new StringId(20398);
        public static readonly StringId NewEventHeaderDescription2 = new StringId(20399);
        /// <summary>
        /// The highest id in the list.
        /// </summary>
        public static readonly StringId UI_LEADERBOARD_X_SCREEN_PAGE_TITLE = new StringId(20400);

        #endregion

        /// <summary>
        /// Prints the number with the invariant culture, so 20001 becomes "20001" in any locale and
        /// Invalid becomes "-1".
        /// </summary>
        public override string ToString()
        {
            return m_id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Hashes the number alone, matching Equals, so separate instances with the same id reach
        /// one dictionary entry; the manager's tables rely on this when a key is a freshly
        /// converted int or long.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// Int64.TryParse accepts an optional sign and surrounding white space, so " 42 " parses to
        /// 42. Null, empty or non-numeric text returns false with an id of -1, a new instance equal
        /// to Invalid but not the same object.
        /// </summary>
        public static bool TryParse(string _value, out StringId _id)
        {
            Int64 parsedValue = -1;
            if (Int64.TryParse(_value, out parsedValue))
            {
                _id = new StringId(parsedValue);
                return true;
            }

            _id = new StringId(-1);
            return false;
        }

        #region Equality

        /// <summary>
        /// Orders by number; any StringId sorts after null, and an argument that isn't a StringId
        /// throws.
        /// </summary>
        public int CompareTo(object _obj)
        {
            if (_obj == null)
            {
                return 1;
            }

            StringId stringId = _obj as StringId;
            if (stringId != null)
            {
                // Through the implicit conversion to long this compares two longs, so 20001
                // against 20002 gives a negative result.
                return Value.CompareTo(stringId);
            }
            else
            {
                throw new ArgumentException("Right hand side must be, or be convertible to StringId");
            }
        }

        /// <summary>
        /// Null gives false, the same reference gives true, and otherwise the numbers decide, so
        /// new StringId(7).Equals(new StringId(7)) is true.
        /// </summary>
        public bool Equals(StringId _other)
        {
            if (ReferenceEquals(_other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, _other))
            {
                return true;
            }

            return Value.Equals(_other.Value);
        }

        public override bool Equals(object _obj)
        {
            // Anything that isn't a StringId, including a boxed long, becomes null through as and
            // so compares unequal.
            return Equals(_obj as StringId);
        }

        #endregion

        #region IValidated implementation

        public bool Valid
        {
            // True only above zero, so Invalid, 0 and a string id of "0" are all invalid;
            // Translate and UILocalization skip such ids.
            get { return ValidStringId(Value); }
        }

        #endregion

        public long Value
        {
            get { return m_id; }
        }

        public static bool ValidStringId(long _stringId)
        {
            // Works on raw numbers before any StringId exists.
            return _stringId > 0;
        }

        #region type cast

        public static implicit operator long(StringId _id)
        {
            // Lets a StringId go where a long is expected; the argument must not be null.
            return _id.m_id;
        }

        /// <summary>
        /// For callers that keep ids as int, as UILocalization.Key and FriendUtil do.
        /// </summary>
        public static implicit operator int(StringId _id)
        {
            // The cast keeps only ids that fit in an int; larger values don't come back as the
            // same number.
            return (int)_id.m_id;
        }

        public static implicit operator StringId(int _id)
        {
            // Each conversion makes a new instance, and comparison is by number, so StringId.OK ==
            // 20219 is true.
            return new StringId(_id);
        }

        public static implicit operator StringId(long _id)
        {
            // Lets a long id read from the language file go straight into a StringId-keyed table,
            // as LoadLanguageFileAsync does.
            return new StringId(_id);
        }

        public static bool operator ==(StringId _lhs, StringId _rhs)
        {
            // Two nulls are equal and null never equals an instance; otherwise Equals compares the
            // numbers, and Equals is never called on a null left side.
            if (ReferenceEquals(_lhs, null))
            {
                return ReferenceEquals(_rhs, null) ? true : false;
            }

            return _lhs.Equals(_rhs);
        }

        public static bool operator !=(StringId _lhs, StringId _rhs)
        {
            // The negation of ==, so it follows the same null rules.
            return !(_lhs == _rhs);
        }

        #endregion
    }
}
