/*
 * Declares a single integer error enum that doubles as a protobuf-net contract, with codes grouped
 * by numeric range: 0 to 3 and 1000 to 1020 first, then 3000, then a spread of blocks from 4000 to
 * 4950, purchase-style codes in the 5000s, session and startup codes in the 6000s, and login, ad
 * and license codes from 7001 up to 9105. Every member above the trailing group carries a
 * ProtoEnum attribute whose Name and Value repeat the C# name and number exactly. Most members
 * have no number of their own and take the previous member's value plus one, so declaration order
 * decides their values. Explicit numbers at the head of each block reset that counting, and as
 * declared no two members share a value.
 */
using ProtoBuf;

namespace AcierProtocol
{
    /// <summary>
    /// The contract name is given explicitly, so the protobuf-net contract stays named ErrorCode
    /// even if the C# enum type were renamed; every member attribute below likewise names itself
    /// rather than relying on the field name.
    /// </summary>
    [ProtoContract(Name = "ErrorCode")]
    public enum ErrorCode
    {
        /// <summary>
        /// Anchors the 4000 block: INVALID_PARAM and USER_NOT_FOUND take 4001 and 4002 by implicit
        /// counting, and their attribute Values hard-code those same numbers, so inserting or
        /// moving a member here would shift the C# values while the attribute Values stayed put.
        /// </summary>
        [ProtoEnum(Name = "INTERNAL_ERROR", Value = 4000)]
        INTERNAL_ERROR = 4000,
        [ProtoEnum(Name = "INVALID_PARAM", Value = 4001)]
        INVALID_PARAM,
        [ProtoEnum(Name = "USER_NOT_FOUND", Value = 4002)]
        USER_NOT_FOUND,
        /// <summary>
        /// 4003 is skipped: this explicit 4004 restarts counting, so REQUEST_EMPTY becomes 4005 and
        /// the run continues one by one, unbroken, down to ASSASSIN_NOT_IN_TRAINING at 4049.
        /// </summary>
        [ProtoEnum(Name = "REQUEST_INVALID", Value = 4004)]
        REQUEST_INVALID = 4004,
        [ProtoEnum(Name = "REQUEST_EMPTY", Value = 4005)]
        REQUEST_EMPTY,
        [ProtoEnum(Name = "DATA_LOCK_FAILED", Value = 4006)]
        DATA_LOCK_FAILED,
        [ProtoEnum(Name = "PROTOBUF_VERSION_NOT_MAPPED", Value = 4007)]
        PROTOBUF_VERSION_NOT_MAPPED,
        [ProtoEnum(Name = "MAINTENANCE_MODE", Value = 4008)]
        MAINTENANCE_MODE,
        [ProtoEnum(Name = "STATICS_VERSION_OUTDATED", Value = 4009)]
        STATICS_VERSION_OUTDATED,
        /// <summary>
        /// The four mission codes from here on are 4010 to 4013, reached only by counting up from
        /// REQUEST_INVALID at 4004; each step relies on no member being added above.
        /// </summary>
        [ProtoEnum(Name = "MISSION_TOKEN_INVALID", Value = 4010)]
        MISSION_TOKEN_INVALID,
        [ProtoEnum(Name = "MISSION_TOKEN_EXPIRED", Value = 4011)]
        MISSION_TOKEN_EXPIRED,
        [ProtoEnum(Name = "MISSION_STATS_INVALID", Value = 4012)]
        MISSION_STATS_INVALID,
        [ProtoEnum(Name = "MISSION_NOT_FOUND", Value = 4013)]
        MISSION_NOT_FOUND,
        [ProtoEnum(Name = "FAILED_TO_GENERATE_AVATAR_DEFINITION", Value = 4014)]
        FAILED_TO_GENERATE_AVATAR_DEFINITION,
        [ProtoEnum(Name = "MISSION_LOCATION_LOCKED", Value = 4015)]
        MISSION_LOCATION_LOCKED,
        [ProtoEnum(Name = "MISSION_NO_BUDGET_MAPPING_FOUND", Value = 4016)]
        MISSION_NO_BUDGET_MAPPING_FOUND,
        [ProtoEnum(Name = "MISSION_BLACKLISTED", Value = 4017)]
        MISSION_BLACKLISTED,
        [ProtoEnum(Name = "MISSION_HIRELING_NEEDED", Value = 4018)]
        MISSION_HIRELING_NEEDED,
        [ProtoEnum(Name = "LOCATION_HAS_NO_STORY_MISSIONS", Value = 4019)]
        LOCATION_HAS_NO_STORY_MISSIONS,
        /// <summary>
        /// The item and tier codes continue the same implicit run, for example
        /// ITEM_ALREADY_EQUIPPED is 4004 plus sixteen steps, giving 4020.
        /// </summary>
        [ProtoEnum(Name = "ITEM_ALREADY_EQUIPPED", Value = 4020)]
        ITEM_ALREADY_EQUIPPED,
        [ProtoEnum(Name = "ITEM_NOT_OWNER", Value = 4021)]
        ITEM_NOT_OWNER,
        [ProtoEnum(Name = "ITEM_SLOT_NOT_EQUIPPABLE", Value = 4022)]
        ITEM_SLOT_NOT_EQUIPPABLE,
        [ProtoEnum(Name = "ITEM_NOT_FOUND", Value = 4023)]
        ITEM_NOT_FOUND,
        [ProtoEnum(Name = "NOT_ENOUGH_RESOURCES", Value = 4024)]
        NOT_ENOUGH_RESOURCES,
        [ProtoEnum(Name = "INVALID_RESOURCE", Value = 4025)]
        INVALID_RESOURCE,
        [ProtoEnum(Name = "MULTIPLE_HACK_RESOURCE", Value = 4026)]
        MULTIPLE_HACK_RESOURCE,
        [ProtoEnum(Name = "ITEM_LEVEL_TOO_HIGH", Value = 4027)]
        ITEM_LEVEL_TOO_HIGH,
        [ProtoEnum(Name = "ITEM_FULL_INVENTORY", Value = 4028)]
        ITEM_FULL_INVENTORY,
        [ProtoEnum(Name = "ITEM_CONSUMABLE_NOT_UNEQUIPPABLE", Value = 4029)]
        ITEM_CONSUMABLE_NOT_UNEQUIPPABLE,
        [ProtoEnum(Name = "TIER_LOCKED", Value = 4030)]
        TIER_LOCKED,
        [ProtoEnum(Name = "ASSASSIN_NOT_FOUND", Value = 4031)]
        ASSASSIN_NOT_FOUND,
        [ProtoEnum(Name = "NOT_ENOUGH_SKILLPOINTS", Value = 4032)]
        NOT_ENOUGH_SKILLPOINTS,
        [ProtoEnum(Name = "ASSASSIN_ALREADY_IN_TRAINING", Value = 4033)]
        ASSASSIN_ALREADY_IN_TRAINING,
        [ProtoEnum(Name = "ASSASSIN_EXT_CLASS_ALREADY_SET", Value = 4034)]
        ASSASSIN_EXT_CLASS_ALREADY_SET,
        [ProtoEnum(Name = "ASSASSIN_EXT_CLASS_NOT_SET", Value = 4035)]
        ASSASSIN_EXT_CLASS_NOT_SET,
        [ProtoEnum(Name = "NOT_ALL_TIERS_UNLOCKED", Value = 4036)]
        NOT_ALL_TIERS_UNLOCKED,
        [ProtoEnum(Name = "SKILLWHEEL_INVALID", Value = 4037)]
        SKILLWHEEL_INVALID,
        [ProtoEnum(Name = "SKILL_MAX_LEVEL_REACHED", Value = 4038)]
        SKILL_MAX_LEVEL_REACHED,
        [ProtoEnum(Name = "AVATAR_CLASS_NOT_FOUND", Value = 4039)]
        AVATAR_CLASS_NOT_FOUND,
        [ProtoEnum(Name = "INVALID_AVATAR_NAME", Value = 4040)]
        INVALID_AVATAR_NAME,
        [ProtoEnum(Name = "INVALID_HEAD_GUID", Value = 4041)]
        INVALID_HEAD_GUID,
        [ProtoEnum(Name = "INVALID_SKILL_CLASS", Value = 4042)]
        INVALID_SKILL_CLASS,
        [ProtoEnum(Name = "MAX_ASSASSIN_SLOTS_REACHED", Value = 4043)]
        MAX_ASSASSIN_SLOTS_REACHED,
        [ProtoEnum(Name = "SKILL_MIN_LEVEL_REACHED", Value = 4044)]
        SKILL_MIN_LEVEL_REACHED,
        [ProtoEnum(Name = "ASSASSIN_COUNT_MISMATCH", Value = 4045)]
        ASSASSIN_COUNT_MISMATCH,
        [ProtoEnum(Name = "CLASS_LOCKED", Value = 4046)]
        CLASS_LOCKED,
        [ProtoEnum(Name = "CLASS_NOT_ACCESSIBLE", Value = 4047)]
        CLASS_NOT_ACCESSIBLE,
        [ProtoEnum(Name = "CLASS_ENTITLEMENTS_NEEDED", Value = 4048)]
        CLASS_ENTITLEMENTS_NEEDED,
        [ProtoEnum(Name = "ASSASSIN_NOT_IN_TRAINING", Value = 4049)]
        ASSASSIN_NOT_IN_TRAINING,
        /// <summary>
        /// Declared out of numeric order: it follows 4049 in the source but is pinned to 4064,
        /// which sits just past the session codes further down.
        /// </summary>
        [ProtoEnum(Name = "ASSASSIN_EXT_CLASS_NUMBER_NOT_MAPPED", Value = 4064)]
        ASSASSIN_EXT_CLASS_NUMBER_NOT_MAPPED = 4064,
        /// <summary>
        /// Restarts counting at 4050 after the out-of-order 4064; without this explicit value the
        /// eight members from here to USERPROFILE_DOES_NOT_EXIST would become 4065 to 4072, fifteen
        /// higher than their attribute Values say.
        /// </summary>
        [ProtoEnum(Name = "USER_ALREADY_EXISTS", Value = 4050)]
        USER_ALREADY_EXISTS = 4050,
        [ProtoEnum(Name = "ACCOUNT_CREATION_FAILED", Value = 4051)]
        ACCOUNT_CREATION_FAILED,
        [ProtoEnum(Name = "WRONG_USERID_PASSWORD_COMBINATION", Value = 4052)]
        WRONG_USERID_PASSWORD_COMBINATION,
        [ProtoEnum(Name = "INVALID_PROFILENAME", Value = 4053)]
        INVALID_PROFILENAME,
        [ProtoEnum(Name = "INVALID_PROFILENAME_TOO_LONG", Value = 4054)]
        INVALID_PROFILENAME_TOO_LONG,
        [ProtoEnum(Name = "AUTHENTICATION_FAILED", Value = 4055)]
        AUTHENTICATION_FAILED,
        [ProtoEnum(Name = "ACCOUNT_DOES_NOT_EXIST", Value = 4056)]
        ACCOUNT_DOES_NOT_EXIST,
        [ProtoEnum(Name = "USERPROFILE_DOES_NOT_EXIST", Value = 4057)]
        USERPROFILE_DOES_NOT_EXIST,
        /// <summary>
        /// 4058 and 4059 stay unused; this block runs 4060 to 4063, so a member appended after
        /// SESSION_OTHER_SESSION_EXISTS without its own number would get 4064 and share that value
        /// with ASSASSIN_EXT_CLASS_NUMBER_NOT_MAPPED, which also makes Enum.ToString for that value
        /// ambiguous.
        /// </summary>
        [ProtoEnum(Name = "SESSION_INVALID", Value = 4060)]
        SESSION_INVALID = 4060,
        [ProtoEnum(Name = "SESSION_INVALID_REQUEST_TOKEN", Value = 4061)]
        SESSION_INVALID_REQUEST_TOKEN,
        [ProtoEnum(Name = "SESSIONS_CREATION_FAILED", Value = 4062)]
        SESSIONS_CREATION_FAILED,
        [ProtoEnum(Name = "SESSION_OTHER_SESSION_EXISTS", Value = 4063)]
        SESSION_OTHER_SESSION_EXISTS,
        /// <summary>
        /// The mail block runs 4100 to 4108; because each later block starts with its own explicit
        /// number, gaps such as 4109 to 4119 are never filled by implicit counting.
        /// </summary>
        [ProtoEnum(Name = "MAIL_HEADER_NOT_FOUND", Value = 4100)]
        MAIL_HEADER_NOT_FOUND = 4100,
        [ProtoEnum(Name = "MAIL_BODY_NOT_FOUND", Value = 4101)]
        MAIL_BODY_NOT_FOUND,
        [ProtoEnum(Name = "MAIL_ALREADY_FRIENDS", Value = 4102)]
        MAIL_ALREADY_FRIENDS,
        [ProtoEnum(Name = "MAIL_SUBJECT_CHARACTER_LIMIT_EXCEEDED", Value = 4103)]
        MAIL_SUBJECT_CHARACTER_LIMIT_EXCEEDED,
        [ProtoEnum(Name = "MAIL_BODY_CHARACTER_LIMIT_EXCEEDED", Value = 4104)]
        MAIL_BODY_CHARACTER_LIMIT_EXCEEDED,
        [ProtoEnum(Name = "MAIL_CANNOT_REJECT_OWN_GIFT", Value = 4105)]
        MAIL_CANNOT_REJECT_OWN_GIFT,
        [ProtoEnum(Name = "MAIL_RECEIVER_NOT_FRIEND", Value = 4106)]
        MAIL_RECEIVER_NOT_FRIEND,
        [ProtoEnum(Name = "MAIL_SENDER_ALREADY_CANCELED_REQUEST", Value = 4107)]
        MAIL_SENDER_ALREADY_CANCELED_REQUEST,
        [ProtoEnum(Name = "MAIL_HAS_NO_ATTACHMENT", Value = 4108)]
        MAIL_HAS_NO_ATTACHMENT,
        /// <summary>
        /// Four achievement codes, 4120 to 4123.
        /// </summary>
        [ProtoEnum(Name = "ACHIEVEMENT_NOT_REACHED", Value = 4120)]
        ACHIEVEMENT_NOT_REACHED = 4120,
        [ProtoEnum(Name = "ACHIEVEMENT_RANK_NOT_REACHED", Value = 4121)]
        ACHIEVEMENT_RANK_NOT_REACHED,
        [ProtoEnum(Name = "ACHIEVEMENT_ALREADY_CLAIMED", Value = 4122)]
        ACHIEVEMENT_ALREADY_CLAIMED,
        [ProtoEnum(Name = "ACHIEVEMENT_NOT_EXISTING", Value = 4123)]
        ACHIEVEMENT_NOT_EXISTING,
        /// <summary>
        /// Starts six consecutive codes that end at DAILY_REWARD_MISSED_DAYS_COUNT_CHANGED, 4145.
        /// </summary>
        [ProtoEnum(Name = "DAILY_REWARD_NO_REWARD_CALCULATED", Value = 4140)]
        DAILY_REWARD_NO_REWARD_CALCULATED = 4140,
        [ProtoEnum(Name = "DAILY_REWARD_ALREADY_HANDLED_TODAY", Value = 4141)]
        DAILY_REWARD_ALREADY_HANDLED_TODAY,
        [ProtoEnum(Name = "DAILY_REWARD_CANNOT_CONTINUE_ON_LAST_DAY", Value = 4142)]
        DAILY_REWARD_CANNOT_CONTINUE_ON_LAST_DAY,
        [ProtoEnum(Name = "DAILY_REWARD_CANNOT_HANDLE_INTERRUPTED_CHAIN", Value = 4143)]
        DAILY_REWARD_CANNOT_HANDLE_INTERRUPTED_CHAIN,
        [ProtoEnum(Name = "DAILY_REWARD_CANNOT_BUY_BACK", Value = 4144)]
        DAILY_REWARD_CANNOT_BUY_BACK,
        [ProtoEnum(Name = "DAILY_REWARD_MISSED_DAYS_COUNT_CHANGED", Value = 4145)]
        DAILY_REWARD_MISSED_DAYS_COUNT_CHANGED,
        /// <summary>
        /// Three codes, 4180 to 4182.
        /// </summary>
        [ProtoEnum(Name = "MISSION_CANNOT_REFRESH_MISSION_LIST", Value = 4180)]
        MISSION_CANNOT_REFRESH_MISSION_LIST = 4180,
        [ProtoEnum(Name = "MISSION_REVIVE_FEATURE_DISABLED", Value = 4181)]
        MISSION_REVIVE_FEATURE_DISABLED,
        [ProtoEnum(Name = "MISSION_ENTITLEMENTS_NEEDED", Value = 4182)]
        MISSION_ENTITLEMENTS_NEEDED,
        /// <summary>
        /// Three codes, 4200 to 4202.
        /// </summary>
        [ProtoEnum(Name = "MYSTERY_BOX_CHAIN_NOT_FOUND", Value = 4200)]
        MYSTERY_BOX_CHAIN_NOT_FOUND = 4200,
        [ProtoEnum(Name = "MYSTERY_BOX_CHAIN_EXPIRED", Value = 4201)]
        MYSTERY_BOX_CHAIN_EXPIRED,
        [ProtoEnum(Name = "MYSTERY_BOX_NOT_FOUND", Value = 4202)]
        MYSTERY_BOX_NOT_FOUND,
        /// <summary>
        /// A block of one at 4220; the next member needs its explicit 4240, since counting on would
        /// give it 4221.
        /// </summary>
        [ProtoEnum(Name = "ITEM_ONLY_ITEMS_CAN_BE_SOLD", Value = 4220)]
        ITEM_ONLY_ITEMS_CAN_BE_SOLD = 4220,
        /// <summary>
        /// Six forge codes, 4240 to 4245.
        /// </summary>
        [ProtoEnum(Name = "FORGE_ONLY_ONE_BLUEPRINT_ALLOWED", Value = 4240)]
        FORGE_ONLY_ONE_BLUEPRINT_ALLOWED = 4240,
        [ProtoEnum(Name = "FORGE_TOO_MUCH_SLOTS", Value = 4241)]
        FORGE_TOO_MUCH_SLOTS,
        [ProtoEnum(Name = "FORGE_QUALITIES_DO_NOT_MATCH", Value = 4242)]
        FORGE_QUALITIES_DO_NOT_MATCH,
        [ProtoEnum(Name = "FORGE_ONLY_ITEMS_AND_BLUEPRINT_ALLOWED", Value = 4243)]
        FORGE_ONLY_ITEMS_AND_BLUEPRINT_ALLOWED,
        [ProtoEnum(Name = "FORGE_NO_OR_INVALID_DATA_FOUND_FOR_REROLL", Value = 4244)]
        FORGE_NO_OR_INVALID_DATA_FOUND_FOR_REROLL,
        [ProtoEnum(Name = "FORGE_NEED_AT_LEAST_ONE_ITEM", Value = 4245)]
        FORGE_NEED_AT_LEAST_ONE_ITEM,
        /// <summary>
        /// Stands alone at 4301; nothing is declared at 4300 or 4302.
        /// </summary>
        [ProtoEnum(Name = "MAXIMUM_ENERGY_ALLOWANCE", Value = 4301)]
        MAXIMUM_ENERGY_ALLOWANCE = 4301,
        /// <summary>
        /// Ten consecutive codes, 4500 to 4509.
        /// </summary>
        [ProtoEnum(Name = "INSUFFICIENT_FUNDS", Value = 4500)]
        INSUFFICIENT_FUNDS = 4500,
        [ProtoEnum(Name = "SHOP_ITEM_NOT_FOUND", Value = 4501)]
        SHOP_ITEM_NOT_FOUND,
        [ProtoEnum(Name = "NO_SHOP_DATA_AVAILABLE", Value = 4502)]
        NO_SHOP_DATA_AVAILABLE,
        [ProtoEnum(Name = "NO_ITEM_BUNDLES_AVAILABLE", Value = 4503)]
        NO_ITEM_BUNDLES_AVAILABLE,
        [ProtoEnum(Name = "INVALID_SHOP_ITEM_ID", Value = 4504)]
        INVALID_SHOP_ITEM_ID,
        [ProtoEnum(Name = "SLOTS_AMOUNT_MISMATCH", Value = 4505)]
        SLOTS_AMOUNT_MISMATCH,
        [ProtoEnum(Name = "LOCATION_ALREADY_ACCESSIBLE", Value = 4506)]
        LOCATION_ALREADY_ACCESSIBLE,
        [ProtoEnum(Name = "LOCATION_NOT_PURCHASEABLE", Value = 4507)]
        LOCATION_NOT_PURCHASEABLE,
        [ProtoEnum(Name = "INVENTORY_SLOTS_MAXIMUM_REACHED", Value = 4508)]
        INVENTORY_SLOTS_MAXIMUM_REACHED,
        [ProtoEnum(Name = "SHOP_ENTITLEMENTS_NEEDED", Value = 4509)]
        SHOP_ENTITLEMENTS_NEEDED,
        /// <summary>
        /// Four codes, 4900 to 4903.
        /// </summary>
        [ProtoEnum(Name = "FRIEND_NOT_FOUND", Value = 4900)]
        FRIEND_NOT_FOUND = 4900,
        [ProtoEnum(Name = "REACHED_MAX_FRIEND_COUNT", Value = 4901)]
        REACHED_MAX_FRIEND_COUNT,
        [ProtoEnum(Name = "OTHER_REACHED_MAX_FRIEND_COUNT", Value = 4902)]
        OTHER_REACHED_MAX_FRIEND_COUNT,
        /// <summary>
        /// This member's name repeats the enum's own name as a prefix, unlike its neighbours; the
        /// attribute Name matches it character for character, so the same string is used on both
        /// sides.
        /// </summary>
        [ProtoEnum(Name = "ErrorCode_EnemyPlayerBan", Value = 4903)]
        ErrorCode_EnemyPlayerBan,
        /// <summary>
        /// A single code at 4950; the next member carries its own number, so nothing counts on from
        /// here.
        /// </summary>
        [ProtoEnum(Name = "ENTITLEMENT_NEEDED", Value = 4950)]
        ENTITLEMENT_NEEDED = 4950,
        /// <summary>
        /// Declared after 4950 but numbered 4331, which places it numerically between 4301 and
        /// 4500; declaration order does not matter for an explicit value, and the next two members
        /// take 4332 and 4333 from it.
        /// </summary>
        [ProtoEnum(Name = "UNCLAIMABLE_QUESTS", Value = 4331)]
        UNCLAIMABLE_QUESTS = 4331,
        [ProtoEnum(Name = "NO_QUEST_IN_PROGRESS", Value = 4332)]
        NO_QUEST_IN_PROGRESS,
        [ProtoEnum(Name = "NO_ENOUGH_STRATEGIES_TO_REROLL", Value = 4333)]
        NO_ENOUGH_STRATEGIES_TO_REROLL,
        /// <summary>
        /// Five codes, 5000 to 5004; 5005 to 5007 are then skipped.
        /// </summary>
        [ProtoEnum(Name = "HC_SHOP_INVALID_PARAMATERS", Value = 5000)]
        HC_SHOP_INVALID_PARAMATERS = 5000,
        [ProtoEnum(Name = "HC_SHOP_ERROR", Value = 5001)]
        HC_SHOP_ERROR,
        [ProtoEnum(Name = "HC_SHOP_ITUNES_CONNECTION_FAILED", Value = 5002)]
        HC_SHOP_ITUNES_CONNECTION_FAILED,
        [ProtoEnum(Name = "HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM", Value = 5003)]
        HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM,
        [ProtoEnum(Name = "HC_SHOP_IAP_DISABLED", Value = 5004)]
        HC_SHOP_IAP_DISABLED,
        /// <summary>
        /// Restarts at 5008 and begins nineteen consecutive codes ending at
        /// HC_SHOP_ITEM_ALREADY_OWNED, 5026.
        /// </summary>
        [ProtoEnum(Name = "HC_SHOP_CLIENT_INVALID", Value = 5008)]
        HC_SHOP_CLIENT_INVALID = 5008,
        [ProtoEnum(Name = "HC_SHOP_PAYMENT_CANCELLED", Value = 5009)]
        HC_SHOP_PAYMENT_CANCELLED,
        [ProtoEnum(Name = "HC_SHOP_PAYMENT_INVALID", Value = 5010)]
        HC_SHOP_PAYMENT_INVALID,
        [ProtoEnum(Name = "HC_SHOP_PAYMENT_NOT_ALLOWED", Value = 5011)]
        HC_SHOP_PAYMENT_NOT_ALLOWED,
        [ProtoEnum(Name = "HC_SHOP_PRODUCT_UNAVAILABLE", Value = 5012)]
        HC_SHOP_PRODUCT_UNAVAILABLE,
        [ProtoEnum(Name = "HC_SHOP_RECEIPT_ERROR", Value = 5013)]
        HC_SHOP_RECEIPT_ERROR,
        [ProtoEnum(Name = "HC_SHOP_USER_CANCELLED", Value = 5014)]
        HC_SHOP_USER_CANCELLED,
        [ProtoEnum(Name = "HC_SHOP_SERVICE_UNAVAILABLE", Value = 5015)]
        HC_SHOP_SERVICE_UNAVAILABLE,
        [ProtoEnum(Name = "HC_SHOP_ITEM_NOT_OWNED", Value = 5016)]
        HC_SHOP_ITEM_NOT_OWNED,
        [ProtoEnum(Name = "HC_SHOP_ACTIVITY_NOT_FOUND", Value = 5017)]
        HC_SHOP_ACTIVITY_NOT_FOUND,
        [ProtoEnum(Name = "HC_SHOP_BINDING_FAILED", Value = 5018)]
        HC_SHOP_BINDING_FAILED,
        [ProtoEnum(Name = "HC_SHOP_BILLING_UNAVAILABLE", Value = 5019)]
        HC_SHOP_BILLING_UNAVAILABLE,
        [ProtoEnum(Name = "HC_SHOP_PRODUCTS_REQUEST_FAILED", Value = 5020)]
        HC_SHOP_PRODUCTS_REQUEST_FAILED,
        [ProtoEnum(Name = "HC_SHOP_PRODUCTS_REQUEST_EMPTY", Value = 5021)]
        HC_SHOP_PRODUCTS_REQUEST_EMPTY,
        [ProtoEnum(Name = "HC_SHOP_PURCHASE_FAILED", Value = 5022)]
        HC_SHOP_PURCHASE_FAILED,
        [ProtoEnum(Name = "HC_SHOP_PURCHASE_CANCELLED", Value = 5023)]
        HC_SHOP_PURCHASE_CANCELLED,
        [ProtoEnum(Name = "HC_SHOP_CONSUME_FAILED", Value = 5024)]
        HC_SHOP_CONSUME_FAILED,
        [ProtoEnum(Name = "HC_SHOP_RECOVER_FAILED", Value = 5025)]
        HC_SHOP_RECOVER_FAILED,
        [ProtoEnum(Name = "HC_SHOP_ITEM_ALREADY_OWNED", Value = 5026)]
        HC_SHOP_ITEM_ALREADY_OWNED,
        /// <summary>
        /// Zero is the value of default(ErrorCode), so an uninitialized ErrorCode field or array
        /// element reads as UnknownCode; value 1 has no member.
        /// </summary>
        [ProtoEnum(Name = "UnknownCode", Value = 0)]
        UnknownCode = 0,
        /// <summary>
        /// The values 2 and 3 are both given explicitly, so neither depends on its neighbour.
        /// </summary>
        [ProtoEnum(Name = "URIMisformated", Value = 2)]
        URIMisformated = 2,
        [ProtoEnum(Name = "UnableToRequest", Value = 3)]
        UnableToRequest = 3,
        /// <summary>
        /// Begins twenty-one consecutive codes ending at WESSignatureVerificationFailure, 1020;
        /// each implicit member's attribute Value equals 1000 plus its position in the run.
        /// </summary>
        [ProtoEnum(Name = "WESCacheEntryNotFound", Value = 1000)]
        WESCacheEntryNotFound = 1000,
        [ProtoEnum(Name = "WESConnectFailure", Value = 1001)]
        WESConnectFailure,
        [ProtoEnum(Name = "WESConnectionClosed", Value = 1002)]
        WESConnectionClosed,
        [ProtoEnum(Name = "WESKeepAliveFailure", Value = 1003)]
        WESKeepAliveFailure,
        [ProtoEnum(Name = "WESMessageLengthLimitExceeded", Value = 1004)]
        WESMessageLengthLimitExceeded,
        [ProtoEnum(Name = "WESNameResolutionFailure", Value = 1005)]
        WESNameResolutionFailure,
        [ProtoEnum(Name = "WESPending", Value = 1006)]
        WESPending,
        [ProtoEnum(Name = "WESPipelineFailure", Value = 1007)]
        WESPipelineFailure,
        [ProtoEnum(Name = "WESProtocolError", Value = 1008)]
        WESProtocolError,
        [ProtoEnum(Name = "WESProxyNameResolutionFailure", Value = 1009)]
        WESProxyNameResolutionFailure,
        [ProtoEnum(Name = "WESReceiveFailure", Value = 1010)]
        WESReceiveFailure,
        [ProtoEnum(Name = "WESRequestCanceled", Value = 1011)]
        WESRequestCanceled,
        [ProtoEnum(Name = "WESRequestProhibitedByCachePolicy", Value = 1012)]
        WESRequestProhibitedByCachePolicy,
        [ProtoEnum(Name = "WESRequestProhibitedByProxy", Value = 1013)]
        WESRequestProhibitedByProxy,
        [ProtoEnum(Name = "WESSecureChannelFailure", Value = 1014)]
        WESSecureChannelFailure,
        [ProtoEnum(Name = "WESSendFailure", Value = 1015)]
        WESSendFailure,
        [ProtoEnum(Name = "WESServerProtocolViolation", Value = 1016)]
        WESServerProtocolViolation,
        [ProtoEnum(Name = "WESTimeout", Value = 1017)]
        WESTimeout,
        [ProtoEnum(Name = "WESTrustFailure", Value = 1018)]
        WESTrustFailure,
        [ProtoEnum(Name = "WESUnknownError", Value = 1019)]
        WESUnknownError,
        [ProtoEnum(Name = "WESSignatureVerificationFailure", Value = 1020)]
        WESSignatureVerificationFailure,
        /// <summary>
        /// A single code at 3000, declared after the 5000s; Enum.GetValues lists members by value
        /// rather than declaration order, so it sorts between 1020 and 4000.
        /// </summary>
        [ProtoEnum(Name = "ACClientOutdated", Value = 3000)]
        ACClientOutdated = 3000,
        /// <summary>
        /// Thirteen consecutive codes, 6001 to 6013, ending at RegionNotAvailable.
        /// </summary>
        [ProtoEnum(Name = "SesssionTimeout", Value = 6001)]
        SesssionTimeout = 6001,
        [ProtoEnum(Name = "SesssionNotOpen", Value = 6002)]
        SesssionNotOpen,
        [ProtoEnum(Name = "DiscoveryServiceUnreachable", Value = 6003)]
        DiscoveryServiceUnreachable,
        [ProtoEnum(Name = "PlayerProfileBroken", Value = 6004)]
        PlayerProfileBroken,
        [ProtoEnum(Name = "StartupDataFailed", Value = 6005)]
        StartupDataFailed,
        [ProtoEnum(Name = "BundleDownloadFailed", Value = 6006)]
        BundleDownloadFailed,
        [ProtoEnum(Name = "BundleDownloadCRCFailed", Value = 6007)]
        BundleDownloadCRCFailed,
        [ProtoEnum(Name = "NoNetworkConnection", Value = 6008)]
        NoNetworkConnection,
        [ProtoEnum(Name = "NoInternetAccess", Value = 6009)]
        NoInternetAccess,
        [ProtoEnum(Name = "NotEnoughDiskspace", Value = 6010)]
        NotEnoughDiskspace,
        [ProtoEnum(Name = "NotEnoughCacheSpace", Value = 6011)]
        NotEnoughCacheSpace,
        [ProtoEnum(Name = "NetworkProtocolVersionMismatch", Value = 6012)]
        NetworkProtocolVersionMismatch,
        [ProtoEnum(Name = "RegionNotAvailable", Value = 6013)]
        RegionNotAvailable,
        /// <summary>
        /// Four codes, 7001 to 7004.
        /// </summary>
        [ProtoEnum(Name = "UPLAY_START_FAILED", Value = 7001)]
        UPLAY_START_FAILED = 7001,
        [ProtoEnum(Name = "UPLAY_LOGIN_FAILED", Value = 7002)]
        UPLAY_LOGIN_FAILED,
        [ProtoEnum(Name = "UPLAY_USER_ALREADY_EXIST", Value = 7003)]
        UPLAY_USER_ALREADY_EXIST,
        [ProtoEnum(Name = "UPLAY_USER_NOT_FOUND", Value = 7004)]
        UPLAY_USER_NOT_FOUND,
        /// <summary>
        /// Five codes, 8001 to 8005.
        /// </summary>
        [ProtoEnum(Name = "FACEBOOK_START_FAILED", Value = 8001)]
        FACEBOOK_START_FAILED = 8001,
        [ProtoEnum(Name = "FACEBOOK_LOGIN_FAILED", Value = 8002)]
        FACEBOOK_LOGIN_FAILED,
        [ProtoEnum(Name = "FACEBOOK_USER_ALREADY_EXIST", Value = 8003)]
        FACEBOOK_USER_ALREADY_EXIST,
        [ProtoEnum(Name = "FACEBOOK_USER_NOT_FOUND", Value = 8004)]
        FACEBOOK_USER_NOT_FOUND,
        [ProtoEnum(Name = "FACEBOOK_CANNOT_OPEN_URL", Value = 8005)]
        FACEBOOK_CANNOT_OPEN_URL,
        /// <summary>
        /// Five codes, 9001 to 9005.
        /// </summary>
        [ProtoEnum(Name = "ADCOLONY_ZONE_UNAVAILABLE", Value = 9001)]
        ADCOLONY_ZONE_UNAVAILABLE = 9001,
        [ProtoEnum(Name = "ADCOLONY_VIDEO_NOT_READY", Value = 9002)]
        ADCOLONY_VIDEO_NOT_READY,
        [ProtoEnum(Name = "ADCOLONY_VIDEO_LIMIT_REACHED", Value = 9003)]
        ADCOLONY_VIDEO_LIMIT_REACHED,
        [ProtoEnum(Name = "ADCOLONY_V4VC_TRANSACTION_FAILED", Value = 9004)]
        ADCOLONY_V4VC_TRANSACTION_FAILED,
        [ProtoEnum(Name = "ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED", Value = 9005)]
        ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED,
        /// <summary>
        /// Five codes, 9101 to 9105, the highest numbers among the attributed members.
        /// </summary>
        [ProtoEnum(Name = "LICENSE_CHECK_FAILED_CANNOT_CONNECT", Value = 9101)]
        LICENSE_CHECK_FAILED_CANNOT_CONNECT = 9101,
        [ProtoEnum(Name = "LICENSE_CHECK_FAILED_GO_TO_STORE", Value = 9102)]
        LICENSE_CHECK_FAILED_GO_TO_STORE,
        [ProtoEnum(Name = "LICENSE_CHECK_FAILED_ERROR_INVALID_PACKAGE_NAME", Value = 9103)]
        LICENSE_CHECK_FAILED_ERROR_INVALID_PACKAGE_NAME,
        [ProtoEnum(Name = "LICENSE_CHECK_FAILED_ERROR_NOT_MATCHING_UID", Value = 9104)]
        LICENSE_CHECK_FAILED_ERROR_NOT_MATCHING_UID,
        [ProtoEnum(Name = "LICENSE_CHECK_FAILED_ERROR_NOT_MARKET_MANAGED", Value = 9105)]
        LICENSE_CHECK_FAILED_ERROR_NOT_MARKET_MANAGED,
        // The names the game code uses for codes of its own side (never sent by the server).
        SessionLcf = 6100,
        /// <summary>
        /// Takes 6101 by counting from SessionLcf at 6100; the six members from here take 6101 to
        /// 6106 in declaration order, so inserting one here would renumber every later member up to
        /// ERROR_CODE_DS_BLACKLISTED. Unlike every member above, these carry no ProtoEnum
        /// attribute.
        /// </summary>
        LoginFailed_DeviceLimitReached,
        RetryLimitReached,
        /// <summary>
        /// 6103 by implicit counting.
        /// </summary>
        ERROR_CODE_UNSPECIFIED,
        ERROR_CODE_MQTT_INVALID_SUB_TOPIC,
        ERROR_CODE_DS_COOLDOWN_IN_EFFECT,
        /// <summary>
        /// 6106, the last value of this run; the next member jumps back with an explicit number.
        /// </summary>
        ERROR_CODE_DS_BLACKLISTED,
        /// <summary>
        /// Jumps back to 5100, so these codes sit above HC_SHOP_ITEM_ALREADY_OWNED at 5026 and the
        /// two purchase groups share no value.
        /// </summary>
        ERROR_CODE_SHOP_BILLING_UNSUPPORTED = 5100,
        /// <summary>
        /// 5101 by implicit counting; the run continues one by one from here.
        /// </summary>
        ERROR_CODE_SHOP_CLASS_INICONSISTEN,
        ERROR_CODE_SHOP_CLIENT_NOT_READY,
        ERROR_CODE_SHOP_DEVELOPER_ERROR,
        ERROR_CODE_SHOP_FEATURE_NOT_SUPPORTED,
        ERROR_CODE_SHOP_INTERNET_UNAVAILABLE,
        ERROR_CODE_SHOP_INVALID_RECEIPT,
        ERROR_CODE_SHOP_INVALID_REQUEST,
        ERROR_CODE_SHOP_ITEM_UNAVAILABLE,
        /// <summary>
        /// 5109, the tenth code in the run counted from 5100.
        /// </summary>
        ERROR_CODE_SHOP_NO_TRANSACTION_EXIST,
        ERROR_CODE_SHOP_PERMANENT_PROBLEM,
        ERROR_CODE_SHOP_PRODUCT_OWNED,
        ERROR_CODE_SHOP_PURCHASE_IN_PROGRESS,
        ERROR_CODE_SHOP_RECEIPT_REQUIRED,
        ERROR_CODE_SHOP_SERVICE_DISCONNECTED,
        ERROR_CODE_SHOP_STORE_ACCOUNT_REQUIRED,
        ERROR_CODE_SHOP_STORE_UNAVAILABLE,
        ERROR_CODE_SHOP_TEMPORARY_PROBLEM,
        ERROR_CODE_SHOP_TRANSACTION_ALREADY_FINISHED,
        ERROR_CODE_SHOP_TRANSACTION_CANCELLED,
        /// <summary>
        /// The last member, 5120; the trailing comma is legal in a C# enum, so a member appended
        /// below would need no edit here and would take 5121.
        /// </summary>
        ERROR_CODE_SHOP_UNSPECIFIED,
    }
}
