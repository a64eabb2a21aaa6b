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
            // DEFAULT passes null, so a null state is replaced with a fresh ErrorState. The
            // ErrorCode and ErrorCategory getters can then read it without a null check.
            this.mErrorState = _errorState ?? new ErrorState();
            // -1 is the default when the caller gives no string resource ID.
            this.UserMessage = _userMessage;

            // perform inital sanity-check
            if (!g_initialized)
            {
                // run every enum value through the handler once
                foreach (ErrorCode errorCode in Enum.GetValues(typeof(ErrorCode)))
                {
                    // Runs once per process because g_initialized is static. The loop writes this
                    // instance's properties for every enum value. The call below then sets only
                    // those properties whose switch matches the real code.
                    HandleErrorCode(errorCode);
                }
                // Set only after the loop finishes, so if the loop throws, it runs again on the
                // next construction.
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
        /// Returns the same wrapped instance, not a copy, so changes made through it show through
        /// the other getters.
        /// </summary>
        public ErrorState ErrorState { get { return this.mErrorState; } }
        public ErrorCode ErrorCode { get { return this.mErrorState.ErrorCode; } }
        /// <summary>
        /// The protobuf field is named ErrorGroup; this property exposes it as ErrorCategory.
        /// </summary>
        public ErrorCategory ErrorCategory { get { return this.mErrorState.ErrorGroup; } }

        private readonly ErrorState mErrorState;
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
        /// Left at its previous value when the code is in none of the data store lists. On a new
        /// instance that value is None, the enum's first member.
        /// </summary>
        public DataStoreRetryResult DataStoreResult { get; private set; }

        /// <summary>
        /// Always assigned, because the connection switch has a default branch.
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
                // The three switches below are independent, so their order does not matter. A code
                // may appear in each of them. The first two have no default, so a code they don't
                // list leaves the property unchanged. Add any new code to all three where it
                // applies.
                case (ErrorCode)4000:
                case (ErrorCode)4001:
                case (ErrorCode)4002:
                case (ErrorCode)4004:
                case (ErrorCode)4005:
                case (ErrorCode)4006:
                case (ErrorCode)4007:
                case (ErrorCode)4008:
                case (ErrorCode)4009:
                case (ErrorCode)4010:
                case (ErrorCode)4011:
                case (ErrorCode)4012:
                case (ErrorCode)4013:
                case (ErrorCode)4014:
                case (ErrorCode)4015:
                case (ErrorCode)4016:
                case (ErrorCode)4017:
                case (ErrorCode)4018:
                case (ErrorCode)4019:
                case (ErrorCode)4020:
                case (ErrorCode)4021:
                case (ErrorCode)4022:
                case (ErrorCode)4023:
                case (ErrorCode)4024:
                case (ErrorCode)4025:
                case (ErrorCode)4026:
                case (ErrorCode)4027:
                case (ErrorCode)4028:
                case (ErrorCode)4029:
                case (ErrorCode)4030:
                case (ErrorCode)4031:
                case (ErrorCode)4032:
                case (ErrorCode)4033:
                case (ErrorCode)4034:
                case (ErrorCode)4035:
                case (ErrorCode)4036:
                case (ErrorCode)4037:
                case (ErrorCode)4038:
                case (ErrorCode)4039:
                case (ErrorCode)4040:
                case (ErrorCode)4041:
                case (ErrorCode)4042:
                case (ErrorCode)4043:
                case (ErrorCode)4044:
                case (ErrorCode)4045:
                case (ErrorCode)4046:
                case (ErrorCode)4047:
                case (ErrorCode)4048:
                case (ErrorCode)4049:
                case (ErrorCode)4050:
                case (ErrorCode)4051:
                case (ErrorCode)4052:
                case (ErrorCode)4053:
                case (ErrorCode)4054:
                case (ErrorCode)4055:
                case (ErrorCode)4056:
                case (ErrorCode)4057:
                case (ErrorCode)4062:
                case (ErrorCode)4063:
                case (ErrorCode)4064:
                case (ErrorCode)4100:
                case (ErrorCode)4101:
                // Besides the numeric codes, this list includes the MQTT sub-topic code and both
                // data store codes that are on ErrorWhiteList. Those do not force a sign-out, yet
                // they are still shown to the user.
                case ErrorCode.ERROR_CODE_MQTT_INVALID_SUB_TOPIC:
                case (ErrorCode)4103:
                case (ErrorCode)4104:
                case (ErrorCode)4105:
                case (ErrorCode)4106:
                case (ErrorCode)4107:
                case (ErrorCode)4108:
                case (ErrorCode)4120:
                case (ErrorCode)4121:
                case (ErrorCode)4122:
                case (ErrorCode)4123:
                case (ErrorCode)4140:
                case (ErrorCode)4141:
                case (ErrorCode)4142:
                case (ErrorCode)4143:
                case (ErrorCode)4144:
                case (ErrorCode)4145:
                case (ErrorCode)5002:
                case (ErrorCode)5003:
                case (ErrorCode)5004:
                case (ErrorCode)5008:
                case (ErrorCode)5009:
                case (ErrorCode)5014:
                case (ErrorCode)5015:
                case (ErrorCode)5016:
                case (ErrorCode)5018:
                case (ErrorCode)5019:
                case (ErrorCode)5020:
                case (ErrorCode)5022:
                case (ErrorCode)5023:
                case (ErrorCode)5024:
                case (ErrorCode)5025:
                case (ErrorCode)5026:
                // 1017 is the only code from 1000 to 1020 that notifies the user. The rest are in
                // the suppressed list below.
                case (ErrorCode)1017:
                case (ErrorCode)6003:
                case (ErrorCode)6004:
                case (ErrorCode)6005:
                case (ErrorCode)6006:
                case (ErrorCode)6007:
                case (ErrorCode)6008:
                case (ErrorCode)6009:
                case (ErrorCode)6010:
                case (ErrorCode)6011:
                case (ErrorCode)6012:
                case (ErrorCode)6013:
                case (ErrorCode)4500:
                case (ErrorCode)4501:
                case (ErrorCode)4504:
                case (ErrorCode)4505:
                case (ErrorCode)4506:
                case (ErrorCode)4507:
                case (ErrorCode)4508:
                case (ErrorCode)4509:
                case (ErrorCode)4240:
                case (ErrorCode)4241:
                case (ErrorCode)4242:
                case (ErrorCode)4243:
                case (ErrorCode)4244:
                case (ErrorCode)4245:
                case (ErrorCode)8001:
                case (ErrorCode)8002:
                case (ErrorCode)8003:
                case (ErrorCode)8004:
                case (ErrorCode)8005:
                case (ErrorCode)9001:
                case (ErrorCode)9002:
                case (ErrorCode)9003:
                case (ErrorCode)9004:
                case (ErrorCode)9005:
                case (ErrorCode)9101:
                case (ErrorCode)9102:
                case (ErrorCode)9103:
                case (ErrorCode)9104:
                case (ErrorCode)9105:
                // ERROR_CODE_SUCCESS is in the notify list, so DEFAULT and every success result
                // have ShouldNotfiyUser set to true.
                case ErrorCode.UnknownCode:
                case (ErrorCode)2:
                case (ErrorCode)3:
                case (ErrorCode)7001:
                case (ErrorCode)7002:
                case (ErrorCode)7003:
                case (ErrorCode)7004:
                case (ErrorCode)4180:
                case (ErrorCode)4181:
                case (ErrorCode)4182:
                case (ErrorCode)4200:
                case (ErrorCode)4201:
                case (ErrorCode)4202:
                case (ErrorCode)4331:
                case (ErrorCode)4332:
                case (ErrorCode)4333:
                case ErrorCode.ERROR_CODE_DS_COOLDOWN_IN_EFFECT:
                case ErrorCode.ERROR_CODE_DS_BLACKLISTED:
                case (ErrorCode)4902:
                case (ErrorCode)3000:
                case (ErrorCode)4220:
                case (ErrorCode)4301:
                case (ErrorCode)4950:
                    this.ShouldNotfiyUser = true;
                    break;

                // Both session codes on ErrorWhiteList are suppressed here. They still differ
                // below: an invalid session reconnects, and a re-login invalidation does nothing.
                case ErrorCode.SESSION_INVALID:
                case ErrorCode.SESSION_INVALID_REQUEST_TOKEN:
                case (ErrorCode)5000:
                case (ErrorCode)5001:
                case (ErrorCode)5010:
                case (ErrorCode)5011:
                case (ErrorCode)5012:
                case (ErrorCode)5013:
                case (ErrorCode)5017:
                case (ErrorCode)5021:
                case (ErrorCode)1000:
                case (ErrorCode)1001:
                case (ErrorCode)1002:
                case (ErrorCode)1003:
                case (ErrorCode)1004:
                case (ErrorCode)1005:
                case (ErrorCode)1006:
                case (ErrorCode)1007:
                case (ErrorCode)1008:
                case (ErrorCode)1009:
                case (ErrorCode)1010:
                case (ErrorCode)1011:
                case (ErrorCode)1012:
                case (ErrorCode)1013:
                case (ErrorCode)1014:
                case (ErrorCode)1015:
                case (ErrorCode)1016:
                case (ErrorCode)1018:
                case (ErrorCode)1019:
                case (ErrorCode)1020:
                case (ErrorCode)6001:
                case (ErrorCode)6002:
                case (ErrorCode)4502:
                case (ErrorCode)4503:
                    this.ShouldNotfiyUser = false;
                    break;
            }

            // Data Store
            switch (_errorCode)
            {
                // ERROR_CODE_SUCCESS also falls in this group, so a successful result reports
                // UpdateProfile.
                case (ErrorCode)4000:
                case (ErrorCode)4001:
                case (ErrorCode)4002:
                case (ErrorCode)4004:
                case (ErrorCode)4010:
                case (ErrorCode)4011:
                case (ErrorCode)4012:
                case (ErrorCode)4013:
                case (ErrorCode)4014:
                case (ErrorCode)4015:
                case (ErrorCode)4016:
                case (ErrorCode)4017:
                case (ErrorCode)4020:
                case (ErrorCode)4021:
                case (ErrorCode)4022:
                case (ErrorCode)4023:
                case (ErrorCode)4024:
                case (ErrorCode)4025:
                case (ErrorCode)4026:
                case (ErrorCode)4028:
                case (ErrorCode)4030:
                case (ErrorCode)4031:
                case (ErrorCode)4032:
                case (ErrorCode)4033:
                case (ErrorCode)4034:
                case (ErrorCode)4035:
                case (ErrorCode)4036:
                case (ErrorCode)4037:
                case (ErrorCode)4038:
                case (ErrorCode)4039:
                case (ErrorCode)4040:
                case (ErrorCode)4041:
                case (ErrorCode)4042:
                case (ErrorCode)4043:
                case (ErrorCode)4044:
                case (ErrorCode)4046:
                case (ErrorCode)4047:
                case (ErrorCode)4048:
                case (ErrorCode)4049:
                case (ErrorCode)4053:
                case (ErrorCode)4064:
                case (ErrorCode)4108:
                case (ErrorCode)4120:
                case (ErrorCode)4121:
                case (ErrorCode)4122:
                case (ErrorCode)4123:
                case (ErrorCode)4140:
                case (ErrorCode)4141:
                case (ErrorCode)4142:
                case (ErrorCode)4143:
                case (ErrorCode)4144:
                case (ErrorCode)4145:
                case (ErrorCode)4500:
                case (ErrorCode)4501:
                case (ErrorCode)4504:
                case (ErrorCode)4505:
                case (ErrorCode)4506:
                case (ErrorCode)4507:
                case (ErrorCode)4508:
                case (ErrorCode)4509:
                case (ErrorCode)4240:
                case (ErrorCode)4242:
                case (ErrorCode)4243:
                case (ErrorCode)4245:
                case ErrorCode.UnknownCode:
                case (ErrorCode)4180:
                case (ErrorCode)4182:
                case (ErrorCode)4301:
                case (ErrorCode)4950:
                    this.DataStoreResult = DataStoreRetryResult.UpdateProfile;
                    break;

                /* Retry data store connection */
                case (ErrorCode)4005:
                // This group covers 1000 to 1019, but 1020 takes None. 6001 to 6003, 6008 and 6009
                // also reconnect, while the other 6000-range codes do not.
                case (ErrorCode)4055:
                case ErrorCode.SESSION_INVALID:
                case (ErrorCode)4062:
                case (ErrorCode)1000:
                case (ErrorCode)1001:
                case (ErrorCode)1002:
                case (ErrorCode)1003:
                case (ErrorCode)1004:
                case (ErrorCode)1005:
                case (ErrorCode)1006:
                case (ErrorCode)1007:
                case (ErrorCode)1008:
                case (ErrorCode)1009:
                case (ErrorCode)1010:
                case (ErrorCode)1011:
                case (ErrorCode)1012:
                case (ErrorCode)1013:
                case (ErrorCode)1014:
                case (ErrorCode)1015:
                case (ErrorCode)1016:
                // 1017 both reconnects and notifies the user.
                case (ErrorCode)1017:
                case (ErrorCode)1018:
                case (ErrorCode)1019:
                case (ErrorCode)6001:
                case (ErrorCode)6002:
                case (ErrorCode)6003:
                case (ErrorCode)6008:
                case (ErrorCode)6009:
                    this.DataStoreResult = DataStoreRetryResult.Reconnect;
                    break;

                /* No action on data store - just leaves client as-is */
                case (ErrorCode)4006:
                // 4241 and 4244 sit here, apart from their neighbours 4240, 4242, 4243 and 4245,
                // which update the profile.
                case (ErrorCode)4007:
                case (ErrorCode)4008:
                case (ErrorCode)4009:
                case (ErrorCode)4018:
                case (ErrorCode)4019:
                case (ErrorCode)4027:
                case (ErrorCode)4029:
                case (ErrorCode)4045:
                case (ErrorCode)4050:
                case (ErrorCode)4051:
                case (ErrorCode)4052:
                case (ErrorCode)4054:
                case (ErrorCode)4056:
                case (ErrorCode)4057:
                // Unlike ERROR_CODE_INVALID_SESSION, a session invalidated by re-login does not
                // trigger a reconnect.
                case ErrorCode.SESSION_INVALID_REQUEST_TOKEN:
                case (ErrorCode)4063:
                case (ErrorCode)4100:
                case (ErrorCode)4101:
                case ErrorCode.ERROR_CODE_MQTT_INVALID_SUB_TOPIC:
                case (ErrorCode)4103:
                case (ErrorCode)4104:
                case (ErrorCode)4105:
                case (ErrorCode)4106:
                case (ErrorCode)4107:
                case (ErrorCode)5000:
                case (ErrorCode)5001:
                case (ErrorCode)5002:
                case (ErrorCode)5003:
                case (ErrorCode)5004:
                case (ErrorCode)5008:
                case (ErrorCode)5009:
                case (ErrorCode)5010:
                case (ErrorCode)5011:
                case (ErrorCode)5012:
                case (ErrorCode)5013:
                case (ErrorCode)5014:
                case (ErrorCode)5015:
                case (ErrorCode)5016:
                case (ErrorCode)5017:
                case (ErrorCode)5018:
                case (ErrorCode)5019:
                case (ErrorCode)5020:
                case (ErrorCode)5021:
                case (ErrorCode)5022:
                case (ErrorCode)5023:
                case (ErrorCode)5024:
                case (ErrorCode)5025:
                case (ErrorCode)5026:
                case (ErrorCode)1020:
                case (ErrorCode)6004:
                case (ErrorCode)6005:
                case (ErrorCode)6006:
                case (ErrorCode)6007:
                case (ErrorCode)6010:
                case (ErrorCode)6011:
                case (ErrorCode)6012:
                case (ErrorCode)6013:
                case (ErrorCode)4502:
                case (ErrorCode)4503:
                case (ErrorCode)4241:
                case (ErrorCode)4244:
                case (ErrorCode)8001:
                case (ErrorCode)8002:
                case (ErrorCode)8003:
                case (ErrorCode)8004:
                case (ErrorCode)8005:
                case (ErrorCode)9001:
                case (ErrorCode)9002:
                case (ErrorCode)9003:
                case (ErrorCode)9004:
                case (ErrorCode)9005:
                case (ErrorCode)9101:
                case (ErrorCode)9102:
                case (ErrorCode)9103:
                case (ErrorCode)9104:
                case (ErrorCode)9105:
                case (ErrorCode)2:
                case (ErrorCode)3:
                case (ErrorCode)7001:
                case (ErrorCode)7002:
                case (ErrorCode)7003:
                case (ErrorCode)7004:
                case (ErrorCode)4181:
                case (ErrorCode)4200:
                case (ErrorCode)4201:
                case (ErrorCode)4202:
                case (ErrorCode)4331:
                case (ErrorCode)4332:
                case (ErrorCode)4333:
                case ErrorCode.ERROR_CODE_DS_COOLDOWN_IN_EFFECT:
                case ErrorCode.ERROR_CODE_DS_BLACKLISTED:
                case (ErrorCode)4902:
                case (ErrorCode)3000:
                case (ErrorCode)4220:
                    this.DataStoreResult = DataStoreRetryResult.None;
                    break;
            }

            // Connection issue set
            switch (_errorCode)
            {
                // Every code listed here also gets DataStoreRetryResult.Reconnect above. Not every
                // reconnect code is flagged, though: 1000, 1004 and 6001 are not.
                case (ErrorCode)1001:
                case (ErrorCode)1002:
                case (ErrorCode)1003:
                case (ErrorCode)1005:
                case (ErrorCode)1007:
                case (ErrorCode)1009:
                case (ErrorCode)1010:
                case (ErrorCode)1013:
                case (ErrorCode)1014:
                case (ErrorCode)1015:
                case (ErrorCode)1017:
                case (ErrorCode)1019:
                case (ErrorCode)6008:
                case (ErrorCode)6009:
                    this.PotentialConnectionIssue = true;
                    break;
                // Any unlisted code, including success, clears the flag.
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
            /// None is the first member, so it is the value a new Error has before any switch
            /// assigns DataStoreResult.
            /// </summary>
            None,
            Reconnect,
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
            // Always returns the enum's zero value, whatever _errorCode is.
            return default(ErrorCategory);
        }
    }
}
