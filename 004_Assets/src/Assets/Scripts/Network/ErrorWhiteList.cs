using AcierProtocol;
using System.Collections.Generic;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// This class maintains a list of error codes that we actually want to process
    /// if we see a force sign-out error with this code/category, ignore the sign-out.  ALL
    /// others will result in a forced sign-out.
    /// </summary>
    public class ErrorWhiteList
    {
        /// <summary>
        /// Helper class is just a pair of category/code, as I haven't said
        /// "I don't need C++ templates" in a while.
        /// </summary>
        private sealed class Pair
        {
            /// <summary>
            /// Immutable after construction, so its hash stays stable while it sits in the HashSet.
            /// </summary>
            public Pair(ErrorCategory _category, ErrorCode _code)
            {
                this.Category = _category;
                this.Code = _code;
            }

            public ErrorCategory Category { get; private set; }
            public ErrorCode Code { get; private set; }

            public override bool Equals(object obj)
            {
                // Pair is sealed, so an exact type comparison accepts every Pair and nothing else.
                if (this.GetType() != obj.GetType())
                {
                    return false;
                }

                var rhs = (Pair)obj;
                // Both fields must match. The same code under a different category is not on the
                // list.
                return Category == rhs.Category && Code == rhs.Code;
            }

            public override int GetHashCode()
            {
                // Equal pairs always produce equal hashes, which HashSet requires. For example,
                // category 2 and code 5 give 2*29 + 5*47 = 293. Large codes wrap silently in C#'s
                // default unchecked arithmetic.
                return (int)Category * 29 + (int)Code * 47;
            }
        }

        private HashSet<Pair> whiteList;

        /// <summary>
        /// There should only ever be one of these instances - create it lazily upon acccess
        /// </summary>
        private static ErrorWhiteList instance = null;

        /// <summary>
        /// Query to check if the error code and category are both in the white list.
        /// </summary>
        /// <param name="_category"></param>
        /// <param name="_code"></param>
        /// <returns></returns>
        public static bool IsOnWhiteList(ErrorCategory _category, ErrorCode _code)
        {
            // Each query builds a new Pair, so the lookup depends on the Equals and GetHashCode
            // overrides rather than on reference identity.
            return ErrorWhiteList.getInstance().whiteList.Contains(new Pair(_category, _code));
        }

        /// <summary>
        /// Uses the lazy-create pattern to create the instance as needed.
        /// </summary>
        /// <returns></returns>
        public static ErrorWhiteList getInstance()
        {
            if (ErrorWhiteList.instance == null)
            {
                // Built on the first query, so the list below is fixed from then on.
                ErrorWhiteList.instance = new ErrorWhiteList();
            }
            return ErrorWhiteList.instance;
        }

        /// <summary>
        /// Construct only used from lazy-create class constructor.
        /// </summary>
        public ErrorWhiteList()
        {
            this.whiteList = new HashSet<Pair>();

            // Only these five category/code pairs skip the forced sign-out. Any other pair,
            // including one of these codes under another category, signs the player out.
            this.whiteList.Add(new Pair(ErrorCategory.SERVER_SESSION, ErrorCode.SESSION_INVALID));
            this.whiteList.Add(new Pair(ErrorCategory.SERVER_SESSION, ErrorCode.SESSION_INVALID_REQUEST_TOKEN));

            this.whiteList.Add(new Pair(ErrorCategory.ERROR_CATEGORY_MQTT, ErrorCode.ERROR_CODE_MQTT_INVALID_SUB_TOPIC));

            this.whiteList.Add(new Pair(ErrorCategory.ERROR_CATEGORY_DATASTORE, ErrorCode.ERROR_CODE_DS_BLACKLISTED));
            this.whiteList.Add(new Pair(ErrorCategory.ERROR_CATEGORY_DATASTORE, ErrorCode.ERROR_CODE_DS_COOLDOWN_IN_EFFECT));
        }
    }
}
