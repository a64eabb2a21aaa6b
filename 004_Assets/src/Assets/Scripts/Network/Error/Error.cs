/*
 * Wraps a protocol ErrorState and sorts its error code into three client-side decisions: whether
 * the user should be told, what to do with the data store (nothing, reconnect, or refresh the
 * profile), and whether the fault points at the network connection. The constructor swaps an empty
 * ErrorState in for null and stores the user message ID. It then calls HandleErrorCode, which runs
 * three independent switches over the code and writes the three private-set properties. Nothing
 * changes those properties afterwards, so each instance is a fixed snapshot for one code. A static
 * flag makes the constructor first feed every ErrorCode value through HandleErrorCode once before
 * classifying its own code. The two static mappers at the end ignore their inputs and return fixed
 * values.
 */
using AcierProtocol;
using SharedBaseLib;
using System;
using System.Linq;

namespace Assets.Scripts.Network.Error
{
    /// <summary>
    /// "Error" wraps the AcierProtocol.ErrorState, providing convenient accessors and
    /// performing some simple decoding to drive client-side error-handling.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// An "empty" error - Error with a normal protobuf ErrorState of success (0/0) and
        /// no user message.
        /// </summary>
        public static Error DEFAULT = new Error((ErrorState)null);

        #region Constructors
        /// <summary>
        /// Generic base-level constructor, from a pre-constructed error state, optionally
        /// with a user message.
        /// </summary>
        /// <param name="_errorState"></param>
        /// <param name="_userMessage"></param>
        public Error(ErrorState _errorState, int _userMessage = -1)
        {
            // The null-coalescing keeps mErrorState non-null, which the three accessor properties
            // and the final HandleErrorCode call rely on; DEFAULT takes this path by passing a
            // null ErrorState.
            this.mErrorState = _errorState ?? new ErrorState();
            // The default of -1 is stored as given; nothing here checks that a nonnegative value
            // names a real string resource.
            this.UserMessage = _userMessage;

            // perform inital sanity-check
            if (!g_initialized)
            {
                // run every enum value through the handler once
                foreach (ErrorCode errorCode in Enum.GetValues(typeof(ErrorCode)))
                {
                    // Each pass writes ShouldNotfiyUser, DataStoreResult and
                    // PotentialConnectionIssue on this same instance, so after the loop they hold
                    // whatever the last matching enum value left. HandleErrorCode contains no
                    // throw, so the loop only exercises the three switches.
                    HandleErrorCode(errorCode);
                }
                // The flag is set only after the whole loop finishes, so if an exception escaped
                // the loop, the next construction would run it again from the start.
                g_initialized = true;
            }

            // set the actual values
            HandleErrorCode(this.mErrorState.ErrorCode);
        }

        /// <summary>
        /// Alternate base-level constructor, for a given error code/category pair, with 
        /// optional user message.
        /// </summary>
        /// <param name="_errorCode"></param>
        /// <param name="_errorCategory"></param>
        /// <param name="_userMessage"></param>
        public Error(ErrorCode _errorCode, ErrorCategory _errorCategory, int _userMessage = -1)
            : this(new ErrorState { ErrorCode = _errorCode, ErrorGroup = _errorCategory }, _userMessage)
        {
        }
        #endregion Constructors

        #region Internal members
        /// <summary>
        /// Returns the wrapped state object itself. A caller that changes its fields through this
        /// reference does not change the flags, which were computed once in the constructor.
        /// </summary>
        public ErrorState ErrorState { get { return this.mErrorState; } }
        /// <summary>
        /// Read live from the wrapped state, so it can differ from the code the flags were computed
        /// for if the state is changed after construction.
        /// </summary>
        public ErrorCode ErrorCode { get { return this.mErrorState.ErrorCode; } }
        /// <summary>
        /// Read from the protocol's ErrorGroup field. HandleErrorCode never looks at the category,
        /// so it plays no part in the three flags.
        /// </summary>
        public ErrorCategory ErrorCategory { get { return this.mErrorState.ErrorGroup; } }

        /// <summary>
        /// readonly fixes which state object is wrapped, but that object's own fields stay mutable
        /// through the ErrorState accessor.
        /// </summary>
        private readonly ErrorState mErrorState;
        /// <summary>
        /// Static, so it is shared by every Error instance; it gates the one-time loop over all
        /// ErrorCode values in the constructor.
        /// </summary>
        private static bool g_initialized = false;
        #endregion Internal members

        #region Publically-set members
        /// <summary>
        /// Flag the error handler to display this action to the user.  
        /// </summary>
        public bool ShouldNotfiyUser { get; private set; }

        /// <summary>
        /// String resource ID for this error to be shown to the user, if there is one.
        /// </summary>
        public int UserMessage { get; private set; }

        /// <summary>
        /// Tells the caller what to do with the data store after this error: Reconnect for
        /// transport, authentication and session failures, UpdateProfile for rejected game actions,
        /// and None for the rest. A code in none of the three groups of the second switch keeps the
        /// value left by any earlier call on this instance, or None if there was none.
        /// </summary>
        public DataStoreRetryResult DataStoreResult { get; private set; }

        /// <summary>
        /// True only for the fourteen transport codes in the third switch. Unlike the other two
        /// flags it is rewritten on every call through the default branch.
        /// </summary>
        public bool PotentialConnectionIssue { get; private set; }
        #endregion Output properties

        /// <summary>
        /// Primary error-handling system.  Inspects the error and sets flags for the caller accordingly so they
        /// can decide how to react.
        /// </summary>
        /// <param name="_errorCode">Error code to parse</param>
        private void HandleErrorCode(ErrorCode _errorCode)
        {
            // Notify or suppress the user
            switch (_errorCode)
            {
                // The first switch sets only the notify flag. This group, which includes the
                // login, shop, license and platform-integration failures, sets it true. There is
                // no default branch, so a code in neither group keeps whatever the flag held
                // before the call. On the first instance built that is the value the constructor's
                // loop left; otherwise it is false.
                case ErrorCode.INTERNAL_ERROR:
                case ErrorCode.INVALID_PARAM:
                case ErrorCode.USER_NOT_FOUND:
                case ErrorCode.REQUEST_INVALID:
                case ErrorCode.REQUEST_EMPTY:
                case ErrorCode.DATA_LOCK_FAILED:
                case ErrorCode.PROTOBUF_VERSION_NOT_MAPPED:
                case ErrorCode.MAINTENANCE_MODE:
                case ErrorCode.STATICS_VERSION_OUTDATED:
                case ErrorCode.MISSION_TOKEN_INVALID:
                case ErrorCode.MISSION_TOKEN_EXPIRED:
                case ErrorCode.MISSION_STATS_INVALID:
                case ErrorCode.MISSION_NOT_FOUND:
                case ErrorCode.FAILED_TO_GENERATE_AVATAR_DEFINITION:
                case ErrorCode.MISSION_LOCATION_LOCKED:
                case ErrorCode.MISSION_NO_BUDGET_MAPPING_FOUND:
                case ErrorCode.MISSION_BLACKLISTED:
                // MISSION_HIRELING_NEEDED notifies the user like its neighbours, but the second
                // switch puts it under None rather than UpdateProfile, unlike MISSION_NOT_FOUND or
                // MISSION_BLACKLISTED.
                case ErrorCode.MISSION_HIRELING_NEEDED:
                case ErrorCode.LOCATION_HAS_NO_STORY_MISSIONS:
                case ErrorCode.ITEM_ALREADY_EQUIPPED:
                case ErrorCode.ITEM_NOT_OWNER:
                case ErrorCode.ITEM_SLOT_NOT_EQUIPPABLE:
                case ErrorCode.ITEM_NOT_FOUND:
                case ErrorCode.NOT_ENOUGH_RESOURCES:
                case ErrorCode.INVALID_RESOURCE:
                case ErrorCode.MULTIPLE_HACK_RESOURCE:
                // ITEM_LEVEL_TOO_HIGH and ITEM_CONSUMABLE_NOT_UNEQUIPPABLE are the item codes that
                // get None in the second switch; the other item codes in this group get
                // UpdateProfile.
                case ErrorCode.ITEM_LEVEL_TOO_HIGH:
                case ErrorCode.ITEM_FULL_INVENTORY:
                case ErrorCode.ITEM_CONSUMABLE_NOT_UNEQUIPPABLE:
                case ErrorCode.TIER_LOCKED:
                case ErrorCode.ASSASSIN_NOT_FOUND:
                case ErrorCode.NOT_ENOUGH_SKILLPOINTS:
                case ErrorCode.ASSASSIN_ALREADY_IN_TRAINING:
                case ErrorCode.ASSASSIN_EXT_CLASS_ALREADY_SET:
                case ErrorCode.ASSASSIN_EXT_CLASS_NOT_SET:
                case ErrorCode.NOT_ALL_TIERS_UNLOCKED:
                case ErrorCode.SKILLWHEEL_INVALID:
                case ErrorCode.SKILL_MAX_LEVEL_REACHED:
                case ErrorCode.AVATAR_CLASS_NOT_FOUND:
                case ErrorCode.INVALID_AVATAR_NAME:
                case ErrorCode.INVALID_HEAD_GUID:
                case ErrorCode.INVALID_SKILL_CLASS:
                case ErrorCode.MAX_ASSASSIN_SLOTS_REACHED:
                case ErrorCode.SKILL_MIN_LEVEL_REACHED:
                case ErrorCode.ASSASSIN_COUNT_MISMATCH:
                case ErrorCode.CLASS_LOCKED:
                case ErrorCode.CLASS_NOT_ACCESSIBLE:
                case ErrorCode.CLASS_ENTITLEMENTS_NEEDED:
                case ErrorCode.ASSASSIN_NOT_IN_TRAINING:
                case ErrorCode.USER_ALREADY_EXISTS:
                case ErrorCode.ACCOUNT_CREATION_FAILED:
                case ErrorCode.WRONG_USERID_PASSWORD_COMBINATION:
                case ErrorCode.INVALID_PROFILENAME:
                case ErrorCode.INVALID_PROFILENAME_TOO_LONG:
                case ErrorCode.AUTHENTICATION_FAILED:
                case ErrorCode.ACCOUNT_DOES_NOT_EXIST:
                case ErrorCode.USERPROFILE_DOES_NOT_EXIST:
                case ErrorCode.SESSIONS_CREATION_FAILED:
                case ErrorCode.SESSION_OTHER_SESSION_EXISTS:
                case ErrorCode.ASSASSIN_EXT_CLASS_NUMBER_NOT_MAPPED:
                case ErrorCode.MAIL_HEADER_NOT_FOUND:
                case ErrorCode.MAIL_BODY_NOT_FOUND:
                case ErrorCode.ERROR_CODE_MQTT_INVALID_SUB_TOPIC:
                case ErrorCode.MAIL_SUBJECT_CHARACTER_LIMIT_EXCEEDED:
                case ErrorCode.MAIL_BODY_CHARACTER_LIMIT_EXCEEDED:
                case ErrorCode.MAIL_CANNOT_REJECT_OWN_GIFT:
                case ErrorCode.MAIL_RECEIVER_NOT_FRIEND:
                case ErrorCode.MAIL_SENDER_ALREADY_CANCELED_REQUEST:
                case ErrorCode.MAIL_HAS_NO_ATTACHMENT:
                case ErrorCode.ACHIEVEMENT_NOT_REACHED:
                case ErrorCode.ACHIEVEMENT_RANK_NOT_REACHED:
                case ErrorCode.ACHIEVEMENT_ALREADY_CLAIMED:
                case ErrorCode.ACHIEVEMENT_NOT_EXISTING:
                case ErrorCode.DAILY_REWARD_NO_REWARD_CALCULATED:
                case ErrorCode.DAILY_REWARD_ALREADY_HANDLED_TODAY:
                case ErrorCode.DAILY_REWARD_CANNOT_CONTINUE_ON_LAST_DAY:
                case ErrorCode.DAILY_REWARD_CANNOT_HANDLE_INTERRUPTED_CHAIN:
                case ErrorCode.DAILY_REWARD_CANNOT_BUY_BACK:
                case ErrorCode.DAILY_REWARD_MISSED_DAYS_COUNT_CHANGED:
                case ErrorCode.HC_SHOP_ITUNES_CONNECTION_FAILED:
                case ErrorCode.HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM:
                case ErrorCode.HC_SHOP_IAP_DISABLED:
                case ErrorCode.HC_SHOP_CLIENT_INVALID:
                case ErrorCode.HC_SHOP_PAYMENT_CANCELLED:
                case ErrorCode.HC_SHOP_USER_CANCELLED:
                case ErrorCode.HC_SHOP_SERVICE_UNAVAILABLE:
                case ErrorCode.HC_SHOP_ITEM_NOT_OWNED:
                case ErrorCode.HC_SHOP_BINDING_FAILED:
                case ErrorCode.HC_SHOP_BILLING_UNAVAILABLE:
                case ErrorCode.HC_SHOP_PRODUCTS_REQUEST_FAILED:
                case ErrorCode.HC_SHOP_PURCHASE_FAILED:
                case ErrorCode.HC_SHOP_PURCHASE_CANCELLED:
                case ErrorCode.HC_SHOP_CONSUME_FAILED:
                case ErrorCode.HC_SHOP_RECOVER_FAILED:
                case ErrorCode.HC_SHOP_ITEM_ALREADY_OWNED:
                // WESTimeout is the only WES code in the notify group; every other WES code sits
                // in the suppressed group below. So a timeout is shown to the user while, for
                // example, WESConnectFailure is not.
                case ErrorCode.WESTimeout:
                case ErrorCode.DiscoveryServiceUnreachable:
                case ErrorCode.PlayerProfileBroken:
                case ErrorCode.StartupDataFailed:
                case ErrorCode.BundleDownloadFailed:
                case ErrorCode.BundleDownloadCRCFailed:
                case ErrorCode.NoNetworkConnection:
                case ErrorCode.NoInternetAccess:
                case ErrorCode.NotEnoughDiskspace:
                case ErrorCode.NotEnoughCacheSpace:
                case ErrorCode.NetworkProtocolVersionMismatch:
                case ErrorCode.RegionNotAvailable:
                case ErrorCode.INSUFFICIENT_FUNDS:
                case ErrorCode.SHOP_ITEM_NOT_FOUND:
                case ErrorCode.INVALID_SHOP_ITEM_ID:
                case ErrorCode.SLOTS_AMOUNT_MISMATCH:
                case ErrorCode.LOCATION_ALREADY_ACCESSIBLE:
                case ErrorCode.LOCATION_NOT_PURCHASEABLE:
                case ErrorCode.INVENTORY_SLOTS_MAXIMUM_REACHED:
                case ErrorCode.SHOP_ENTITLEMENTS_NEEDED:
                case ErrorCode.FORGE_ONLY_ONE_BLUEPRINT_ALLOWED:
                case ErrorCode.FORGE_TOO_MUCH_SLOTS:
                case ErrorCode.FORGE_QUALITIES_DO_NOT_MATCH:
                case ErrorCode.FORGE_ONLY_ITEMS_AND_BLUEPRINT_ALLOWED:
                case ErrorCode.FORGE_NO_OR_INVALID_DATA_FOUND_FOR_REROLL:
                case ErrorCode.FORGE_NEED_AT_LEAST_ONE_ITEM:
                case ErrorCode.FACEBOOK_START_FAILED:
                case ErrorCode.FACEBOOK_LOGIN_FAILED:
                case ErrorCode.FACEBOOK_USER_ALREADY_EXIST:
                case ErrorCode.FACEBOOK_USER_NOT_FOUND:
                case ErrorCode.FACEBOOK_CANNOT_OPEN_URL:
                case ErrorCode.ADCOLONY_ZONE_UNAVAILABLE:
                case ErrorCode.ADCOLONY_VIDEO_NOT_READY:
                case ErrorCode.ADCOLONY_VIDEO_LIMIT_REACHED:
                case ErrorCode.ADCOLONY_V4VC_TRANSACTION_FAILED:
                case ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED:
                case ErrorCode.LICENSE_CHECK_FAILED_CANNOT_CONNECT:
                case ErrorCode.LICENSE_CHECK_FAILED_GO_TO_STORE:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_INVALID_PACKAGE_NAME:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_NOT_MATCHING_UID:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_NOT_MARKET_MANAGED:
                // ErrorCodeForHttpStatus returns UnknownCode for every status, so any Error built
                // from that mapping sets ShouldNotfiyUser true.
                case ErrorCode.UnknownCode:
                case ErrorCode.URIMisformated:
                case ErrorCode.UnableToRequest:
                case ErrorCode.UPLAY_START_FAILED:
                case ErrorCode.UPLAY_LOGIN_FAILED:
                case ErrorCode.UPLAY_USER_ALREADY_EXIST:
                case ErrorCode.UPLAY_USER_NOT_FOUND:
                case ErrorCode.MISSION_CANNOT_REFRESH_MISSION_LIST:
                case ErrorCode.MISSION_REVIVE_FEATURE_DISABLED:
                case ErrorCode.MISSION_ENTITLEMENTS_NEEDED:
                case ErrorCode.MYSTERY_BOX_CHAIN_NOT_FOUND:
                case ErrorCode.MYSTERY_BOX_CHAIN_EXPIRED:
                case ErrorCode.MYSTERY_BOX_NOT_FOUND:
                case ErrorCode.UNCLAIMABLE_QUESTS:
                case ErrorCode.NO_QUEST_IN_PROGRESS:
                case ErrorCode.NO_ENOUGH_STRATEGIES_TO_REROLL:
                case ErrorCode.ERROR_CODE_DS_COOLDOWN_IN_EFFECT:
                case ErrorCode.ERROR_CODE_DS_BLACKLISTED:
                case ErrorCode.OTHER_REACHED_MAX_FRIEND_COUNT:
                case ErrorCode.ACClientOutdated:
                case ErrorCode.ITEM_ONLY_ITEMS_CAN_BE_SOLD:
                case ErrorCode.MAXIMUM_ENERGY_ALLOWANCE:
                case ErrorCode.ENTITLEMENT_NEEDED:
                    this.ShouldNotfiyUser = true;
                    break;

                // Session failures, the remaining transport-level WES codes, several HC_SHOP codes
                // and missing shop data are handled without a user-facing message. These codes
                // still get a data store decision from the next switch, most of them Reconnect.
                case ErrorCode.SESSION_INVALID:
                case ErrorCode.SESSION_INVALID_REQUEST_TOKEN:
                case ErrorCode.HC_SHOP_INVALID_PARAMATERS:
                case ErrorCode.HC_SHOP_ERROR:
                case ErrorCode.HC_SHOP_PAYMENT_INVALID:
                case ErrorCode.HC_SHOP_PAYMENT_NOT_ALLOWED:
                case ErrorCode.HC_SHOP_PRODUCT_UNAVAILABLE:
                case ErrorCode.HC_SHOP_RECEIPT_ERROR:
                case ErrorCode.HC_SHOP_ACTIVITY_NOT_FOUND:
                case ErrorCode.HC_SHOP_PRODUCTS_REQUEST_EMPTY:
                case ErrorCode.WESCacheEntryNotFound:
                case ErrorCode.WESConnectFailure:
                case ErrorCode.WESConnectionClosed:
                case ErrorCode.WESKeepAliveFailure:
                case ErrorCode.WESMessageLengthLimitExceeded:
                case ErrorCode.WESNameResolutionFailure:
                case ErrorCode.WESPending:
                case ErrorCode.WESPipelineFailure:
                case ErrorCode.WESProtocolError:
                case ErrorCode.WESProxyNameResolutionFailure:
                case ErrorCode.WESReceiveFailure:
                case ErrorCode.WESRequestCanceled:
                case ErrorCode.WESRequestProhibitedByCachePolicy:
                case ErrorCode.WESRequestProhibitedByProxy:
                case ErrorCode.WESSecureChannelFailure:
                case ErrorCode.WESSendFailure:
                case ErrorCode.WESServerProtocolViolation:
                case ErrorCode.WESTrustFailure:
                case ErrorCode.WESUnknownError:
                case ErrorCode.WESSignatureVerificationFailure:
                case ErrorCode.SesssionTimeout:
                case ErrorCode.SesssionNotOpen:
                case ErrorCode.NO_SHOP_DATA_AVAILABLE:
                case ErrorCode.NO_ITEM_BUNDLES_AVAILABLE:
                    this.ShouldNotfiyUser = false;
                    break;
            }

            // Data Store
            switch (_errorCode)
            {
                // The second switch chooses the data store action. This group covers server
                // rejections of request, mission, item, assassin, achievement, daily reward, shop
                // and forge actions and maps them to UpdateProfile. Trace for INTERNAL_ERROR:
                // ShouldNotfiyUser true, DataStoreResult UpdateProfile, PotentialConnectionIssue
                // false.
                case ErrorCode.INTERNAL_ERROR:
                case ErrorCode.INVALID_PARAM:
                case ErrorCode.USER_NOT_FOUND:
                case ErrorCode.REQUEST_INVALID:
                case ErrorCode.MISSION_TOKEN_INVALID:
                case ErrorCode.MISSION_TOKEN_EXPIRED:
                case ErrorCode.MISSION_STATS_INVALID:
                case ErrorCode.MISSION_NOT_FOUND:
                case ErrorCode.FAILED_TO_GENERATE_AVATAR_DEFINITION:
                case ErrorCode.MISSION_LOCATION_LOCKED:
                case ErrorCode.MISSION_NO_BUDGET_MAPPING_FOUND:
                case ErrorCode.MISSION_BLACKLISTED:
                case ErrorCode.ITEM_ALREADY_EQUIPPED:
                case ErrorCode.ITEM_NOT_OWNER:
                case ErrorCode.ITEM_SLOT_NOT_EQUIPPABLE:
                case ErrorCode.ITEM_NOT_FOUND:
                case ErrorCode.NOT_ENOUGH_RESOURCES:
                case ErrorCode.INVALID_RESOURCE:
                case ErrorCode.MULTIPLE_HACK_RESOURCE:
                case ErrorCode.ITEM_FULL_INVENTORY:
                case ErrorCode.TIER_LOCKED:
                case ErrorCode.ASSASSIN_NOT_FOUND:
                case ErrorCode.NOT_ENOUGH_SKILLPOINTS:
                case ErrorCode.ASSASSIN_ALREADY_IN_TRAINING:
                case ErrorCode.ASSASSIN_EXT_CLASS_ALREADY_SET:
                case ErrorCode.ASSASSIN_EXT_CLASS_NOT_SET:
                case ErrorCode.NOT_ALL_TIERS_UNLOCKED:
                case ErrorCode.SKILLWHEEL_INVALID:
                case ErrorCode.SKILL_MAX_LEVEL_REACHED:
                case ErrorCode.AVATAR_CLASS_NOT_FOUND:
                case ErrorCode.INVALID_AVATAR_NAME:
                case ErrorCode.INVALID_HEAD_GUID:
                case ErrorCode.INVALID_SKILL_CLASS:
                case ErrorCode.MAX_ASSASSIN_SLOTS_REACHED:
                case ErrorCode.SKILL_MIN_LEVEL_REACHED:
                case ErrorCode.CLASS_LOCKED:
                case ErrorCode.CLASS_NOT_ACCESSIBLE:
                case ErrorCode.CLASS_ENTITLEMENTS_NEEDED:
                case ErrorCode.ASSASSIN_NOT_IN_TRAINING:
                case ErrorCode.INVALID_PROFILENAME:
                case ErrorCode.ASSASSIN_EXT_CLASS_NUMBER_NOT_MAPPED:
                case ErrorCode.MAIL_HAS_NO_ATTACHMENT:
                case ErrorCode.ACHIEVEMENT_NOT_REACHED:
                case ErrorCode.ACHIEVEMENT_RANK_NOT_REACHED:
                case ErrorCode.ACHIEVEMENT_ALREADY_CLAIMED:
                case ErrorCode.ACHIEVEMENT_NOT_EXISTING:
                case ErrorCode.DAILY_REWARD_NO_REWARD_CALCULATED:
                case ErrorCode.DAILY_REWARD_ALREADY_HANDLED_TODAY:
                case ErrorCode.DAILY_REWARD_CANNOT_CONTINUE_ON_LAST_DAY:
                case ErrorCode.DAILY_REWARD_CANNOT_HANDLE_INTERRUPTED_CHAIN:
                case ErrorCode.DAILY_REWARD_CANNOT_BUY_BACK:
                case ErrorCode.DAILY_REWARD_MISSED_DAYS_COUNT_CHANGED:
                case ErrorCode.INSUFFICIENT_FUNDS:
                case ErrorCode.SHOP_ITEM_NOT_FOUND:
                case ErrorCode.INVALID_SHOP_ITEM_ID:
                case ErrorCode.SLOTS_AMOUNT_MISMATCH:
                case ErrorCode.LOCATION_ALREADY_ACCESSIBLE:
                case ErrorCode.LOCATION_NOT_PURCHASEABLE:
                case ErrorCode.INVENTORY_SLOTS_MAXIMUM_REACHED:
                case ErrorCode.SHOP_ENTITLEMENTS_NEEDED:
                case ErrorCode.FORGE_ONLY_ONE_BLUEPRINT_ALLOWED:
                case ErrorCode.FORGE_QUALITIES_DO_NOT_MATCH:
                case ErrorCode.FORGE_ONLY_ITEMS_AND_BLUEPRINT_ALLOWED:
                case ErrorCode.FORGE_NEED_AT_LEAST_ONE_ITEM:
                // UnknownCode falls in this group, so an Error built from ErrorCodeForHttpStatus's
                // result always carries UpdateProfile as well as the notify flag.
                case ErrorCode.UnknownCode:
                case ErrorCode.MISSION_CANNOT_REFRESH_MISSION_LIST:
                case ErrorCode.MISSION_ENTITLEMENTS_NEEDED:
                case ErrorCode.MAXIMUM_ENERGY_ALLOWANCE:
                case ErrorCode.ENTITLEMENT_NEEDED:
                    this.DataStoreResult = DataStoreRetryResult.UpdateProfile;
                    break;

                /* Retry data store connection */
                case ErrorCode.REQUEST_EMPTY:
                // The Reconnect group joins request, authentication and session failures with the
                // transport codes. It overlaps the third switch only in part: WESPending,
                // WESProtocolError, DiscoveryServiceUnreachable and the two Sesssion codes ask for
                // a reconnect yet leave PotentialConnectionIssue false. Trace for
                // WESConnectFailure: notify false, Reconnect, connection issue true.
                case ErrorCode.AUTHENTICATION_FAILED:
                case ErrorCode.SESSION_INVALID:
                case ErrorCode.SESSIONS_CREATION_FAILED:
                case ErrorCode.WESCacheEntryNotFound:
                case ErrorCode.WESConnectFailure:
                case ErrorCode.WESConnectionClosed:
                case ErrorCode.WESKeepAliveFailure:
                case ErrorCode.WESMessageLengthLimitExceeded:
                case ErrorCode.WESNameResolutionFailure:
                case ErrorCode.WESPending:
                case ErrorCode.WESPipelineFailure:
                case ErrorCode.WESProtocolError:
                case ErrorCode.WESProxyNameResolutionFailure:
                case ErrorCode.WESReceiveFailure:
                case ErrorCode.WESRequestCanceled:
                case ErrorCode.WESRequestProhibitedByCachePolicy:
                case ErrorCode.WESRequestProhibitedByProxy:
                case ErrorCode.WESSecureChannelFailure:
                case ErrorCode.WESSendFailure:
                case ErrorCode.WESServerProtocolViolation:
                // WESTimeout sits here with the other WES codes; only the first switch treats it
                // differently. NoNetworkConnection traces to notify true, Reconnect, connection
                // issue true.
                case ErrorCode.WESTimeout:
                case ErrorCode.WESTrustFailure:
                case ErrorCode.WESUnknownError:
                case ErrorCode.SesssionTimeout:
                case ErrorCode.SesssionNotOpen:
                case ErrorCode.DiscoveryServiceUnreachable:
                case ErrorCode.NoNetworkConnection:
                case ErrorCode.NoInternetAccess:
                    this.DataStoreResult = DataStoreRetryResult.Reconnect;
                    break;

                /* No action on data store - just leaves client as-is */
                case ErrorCode.DATA_LOCK_FAILED:
                // This group holds version, maintenance, account, mail, shop, download,
                // platform-integration and quest codes that leave the data store as it is. Trace
                // for MAINTENANCE_MODE: notify true, DataStoreResult None, connection issue false.
                case ErrorCode.PROTOBUF_VERSION_NOT_MAPPED:
                case ErrorCode.MAINTENANCE_MODE:
                case ErrorCode.STATICS_VERSION_OUTDATED:
                case ErrorCode.MISSION_HIRELING_NEEDED:
                case ErrorCode.LOCATION_HAS_NO_STORY_MISSIONS:
                case ErrorCode.ITEM_LEVEL_TOO_HIGH:
                case ErrorCode.ITEM_CONSUMABLE_NOT_UNEQUIPPABLE:
                case ErrorCode.ASSASSIN_COUNT_MISMATCH:
                case ErrorCode.USER_ALREADY_EXISTS:
                case ErrorCode.ACCOUNT_CREATION_FAILED:
                case ErrorCode.WRONG_USERID_PASSWORD_COMBINATION:
                case ErrorCode.INVALID_PROFILENAME_TOO_LONG:
                case ErrorCode.ACCOUNT_DOES_NOT_EXIST:
                case ErrorCode.USERPROFILE_DOES_NOT_EXIST:
                // SESSION_INVALID_REQUEST_TOKEN lands in None while SESSION_INVALID lands in
                // Reconnect, although the first switch suppresses both.
                case ErrorCode.SESSION_INVALID_REQUEST_TOKEN:
                case ErrorCode.SESSION_OTHER_SESSION_EXISTS:
                case ErrorCode.MAIL_HEADER_NOT_FOUND:
                case ErrorCode.MAIL_BODY_NOT_FOUND:
                case ErrorCode.ERROR_CODE_MQTT_INVALID_SUB_TOPIC:
                case ErrorCode.MAIL_SUBJECT_CHARACTER_LIMIT_EXCEEDED:
                case ErrorCode.MAIL_BODY_CHARACTER_LIMIT_EXCEEDED:
                case ErrorCode.MAIL_CANNOT_REJECT_OWN_GIFT:
                case ErrorCode.MAIL_RECEIVER_NOT_FRIEND:
                case ErrorCode.MAIL_SENDER_ALREADY_CANCELED_REQUEST:
                case ErrorCode.HC_SHOP_INVALID_PARAMATERS:
                case ErrorCode.HC_SHOP_ERROR:
                case ErrorCode.HC_SHOP_ITUNES_CONNECTION_FAILED:
                case ErrorCode.HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM:
                case ErrorCode.HC_SHOP_IAP_DISABLED:
                case ErrorCode.HC_SHOP_CLIENT_INVALID:
                case ErrorCode.HC_SHOP_PAYMENT_CANCELLED:
                case ErrorCode.HC_SHOP_PAYMENT_INVALID:
                case ErrorCode.HC_SHOP_PAYMENT_NOT_ALLOWED:
                case ErrorCode.HC_SHOP_PRODUCT_UNAVAILABLE:
                case ErrorCode.HC_SHOP_RECEIPT_ERROR:
                case ErrorCode.HC_SHOP_USER_CANCELLED:
                case ErrorCode.HC_SHOP_SERVICE_UNAVAILABLE:
                case ErrorCode.HC_SHOP_ITEM_NOT_OWNED:
                case ErrorCode.HC_SHOP_ACTIVITY_NOT_FOUND:
                case ErrorCode.HC_SHOP_BINDING_FAILED:
                case ErrorCode.HC_SHOP_BILLING_UNAVAILABLE:
                case ErrorCode.HC_SHOP_PRODUCTS_REQUEST_FAILED:
                case ErrorCode.HC_SHOP_PRODUCTS_REQUEST_EMPTY:
                case ErrorCode.HC_SHOP_PURCHASE_FAILED:
                case ErrorCode.HC_SHOP_PURCHASE_CANCELLED:
                case ErrorCode.HC_SHOP_CONSUME_FAILED:
                case ErrorCode.HC_SHOP_RECOVER_FAILED:
                case ErrorCode.HC_SHOP_ITEM_ALREADY_OWNED:
                // WESSignatureVerificationFailure is the one WES code placed here rather than
                // under Reconnect. Its trace gives notify false, None and connection issue false,
                // so none of the three flags asks the caller to act.
                case ErrorCode.WESSignatureVerificationFailure:
                case ErrorCode.PlayerProfileBroken:
                case ErrorCode.StartupDataFailed:
                case ErrorCode.BundleDownloadFailed:
                case ErrorCode.BundleDownloadCRCFailed:
                case ErrorCode.NotEnoughDiskspace:
                case ErrorCode.NotEnoughCacheSpace:
                case ErrorCode.NetworkProtocolVersionMismatch:
                case ErrorCode.RegionNotAvailable:
                case ErrorCode.NO_SHOP_DATA_AVAILABLE:
                case ErrorCode.NO_ITEM_BUNDLES_AVAILABLE:
                case ErrorCode.FORGE_TOO_MUCH_SLOTS:
                case ErrorCode.FORGE_NO_OR_INVALID_DATA_FOUND_FOR_REROLL:
                case ErrorCode.FACEBOOK_START_FAILED:
                case ErrorCode.FACEBOOK_LOGIN_FAILED:
                case ErrorCode.FACEBOOK_USER_ALREADY_EXIST:
                case ErrorCode.FACEBOOK_USER_NOT_FOUND:
                case ErrorCode.FACEBOOK_CANNOT_OPEN_URL:
                case ErrorCode.ADCOLONY_ZONE_UNAVAILABLE:
                case ErrorCode.ADCOLONY_VIDEO_NOT_READY:
                case ErrorCode.ADCOLONY_VIDEO_LIMIT_REACHED:
                case ErrorCode.ADCOLONY_V4VC_TRANSACTION_FAILED:
                case ErrorCode.ADCOLONY_REWARDS_SERVER_CONSUMPTION_FAILED:
                case ErrorCode.LICENSE_CHECK_FAILED_CANNOT_CONNECT:
                case ErrorCode.LICENSE_CHECK_FAILED_GO_TO_STORE:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_INVALID_PACKAGE_NAME:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_NOT_MATCHING_UID:
                case ErrorCode.LICENSE_CHECK_FAILED_ERROR_NOT_MARKET_MANAGED:
                case ErrorCode.URIMisformated:
                case ErrorCode.UnableToRequest:
                case ErrorCode.UPLAY_START_FAILED:
                case ErrorCode.UPLAY_LOGIN_FAILED:
                case ErrorCode.UPLAY_USER_ALREADY_EXIST:
                case ErrorCode.UPLAY_USER_NOT_FOUND:
                case ErrorCode.MISSION_REVIVE_FEATURE_DISABLED:
                case ErrorCode.MYSTERY_BOX_CHAIN_NOT_FOUND:
                case ErrorCode.MYSTERY_BOX_CHAIN_EXPIRED:
                case ErrorCode.MYSTERY_BOX_NOT_FOUND:
                case ErrorCode.UNCLAIMABLE_QUESTS:
                case ErrorCode.NO_QUEST_IN_PROGRESS:
                case ErrorCode.NO_ENOUGH_STRATEGIES_TO_REROLL:
                case ErrorCode.ERROR_CODE_DS_COOLDOWN_IN_EFFECT:
                case ErrorCode.ERROR_CODE_DS_BLACKLISTED:
                case ErrorCode.OTHER_REACHED_MAX_FRIEND_COUNT:
                case ErrorCode.ACClientOutdated:
                case ErrorCode.ITEM_ONLY_ITEMS_CAN_BE_SOLD:
                    this.DataStoreResult = DataStoreRetryResult.None;
                    break;
            }

            // Connection issue set
            switch (_errorCode)
            {
                // The third switch flags likely network trouble. Its list is narrower than the
                // Reconnect group: codes such as WESPending, WESProtocolError, WESTrustFailure or
                // SesssionTimeout reconnect without being flagged here.
                case ErrorCode.WESConnectFailure:
                case ErrorCode.WESConnectionClosed:
                case ErrorCode.WESKeepAliveFailure:
                case ErrorCode.WESNameResolutionFailure:
                case ErrorCode.WESPipelineFailure:
                case ErrorCode.WESProxyNameResolutionFailure:
                case ErrorCode.WESReceiveFailure:
                case ErrorCode.WESRequestProhibitedByProxy:
                case ErrorCode.WESSecureChannelFailure:
                case ErrorCode.WESSendFailure:
                case ErrorCode.WESTimeout:
                case ErrorCode.WESUnknownError:
                case ErrorCode.NoNetworkConnection:
                case ErrorCode.NoInternetAccess:
                    this.PotentialConnectionIssue = true;
                    break;
                // Because of this default branch, this is the only one of the three flags that
                // never carries a value over from the constructor's loop or an earlier call.
                default:
                    this.PotentialConnectionIssue = false;
                    break;
            }
        }

        /// <summary>
        /// Directly set/check which errors are handled.
        /// </summary>
        public enum DataStoreRetryResult
        {
            /// <summary>
            /// This is the first member, so a DataStoreResult that no switch has written yet reads
            /// as None.
            /// </summary>
            None,
            /// <summary>
            /// Chosen by the second switch for its transport, authentication and session group.
            /// </summary>
            Reconnect,
            /// <summary>
            /// Chosen by the second switch for rejected game actions and for UnknownCode.
            /// </summary>
            UpdateProfile
        }

        /// <summary>
        /// Maps a REST result status code to an error code.  Every status is currently
        /// treated as success.
        /// </summary>
        /// <param name="_httpStatusCode"></param>
        /// <returns></returns>
        public static ErrorCode ErrorCodeForHttpStatus(int _httpStatusCode)
        {
            // don't handle - assume request succeeded
            return ErrorCode.UnknownCode;
        }

        /// <summary>
        /// Maps an error code to its category.  Every code currently maps to the default category.
        /// </summary>
        /// <param name="_errorCode">Input error code</param>
        /// <returns>Category</returns>
        public static ErrorCategory ErrorCatergoryForErrorCode(ErrorCode _errorCode)
        {
            // default(ErrorCategory) is the enum's zero value, whatever member that is, and the
            // input code is ignored. So passing ERROR_CODE_DS_BLACKLISTED does not yield
            // ERROR_CATEGORY_DATASTORE, and a code/category pair built with this mapper can only
            // match ErrorWhiteList entries whose category is that zero value.
            return default(ErrorCategory);
        }
    }
}
