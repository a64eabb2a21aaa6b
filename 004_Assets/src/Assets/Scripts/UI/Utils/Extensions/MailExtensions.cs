using SolraDor.Utils;
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;


namespace Assets.Scripts.UI.Utils.Extensions
{
    using Helpers = Assets.Scripts.Engine.Helpers;
    /// <summary>
    /// Extension helpers that turn mail headers and bodies into display text and decide which
    /// actions are allowed.
    /// </summary>
    public static class MailExtensions
    {
        private static readonly StringId s_systemSender = new StringId(4520);
        /// <summary>
        /// Folder names are keyed by the folder enum cast to int. Folders other than 0 and 1 get an
        /// empty name.
        /// </summary>
        private static readonly Dictionary<int, StringId> s_FolderNames = new Dictionary<int, StringId>()
        {
            {0, new StringId(4407)},
            {1, new StringId(1839)}
        };
        
        /// <summary>
        /// 메일의 우선순위별 한도를 확인하는 함수
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static int MailLimit(this MailHeader _header)
        {
            return MailLimit(_header.priority);
        }

        /// <summary>
        /// 메일의 우선순위별 한도를 확인하는 함수(고유함수)
        /// </summary>
        /// <param name="_priority">우선 순위</param>
        /// <returns></returns>
        public static int MailLimit(EMailPriority _priority)
        {
            // The first mapping entry for the priority wins. A priority with no entry gives 0, and
            // -1 is the value treated as unlimited.
            TemplateManager templateManager = Singleton<StateManager>.Instance.TemplateManager;
            MailBoxMapping.PriorityLimit[] limits = templateManager.MailBoxMapping.priorityLimitMapping;
            for (int i = 0; i < limits.Length; i++)
            {
                if (limits[i].emailPriority == _priority)
                {
                    return limits[i].limit;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 우선 순위 속성이 무제한이면 true를 리턴해주는 함수
        /// </summary>
        /// <param name="_priority">우선 순위</param>
        /// <returns></returns>
        public static bool UnlimitedAllowed(EMailPriority _priority)
        {
            // Only an explicit -1 counts as unlimited. An unmapped priority gives 0, which is not
            // unlimited.
            return MailLimit(_priority) == -1;
        }
        
        
        /// <summary>
        /// 우선 순위 속성이 무제한이면 true를 리턴해주는 함수(고유함수)
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool UnlimitedAllowed(this MailHeader _header)
        {
            return UnlimitedAllowed(_header.priority);
        }
        
        /// <summary>
        /// 자신이 클릭한 mail에 대해 답장을 달 수 있는지 확인
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool CanBeReplied(this MailHeader _header)
        {
            // Only mail from players can be answered. System and SystemPlayer mail cannot.
            return _header.type == EMailType.Player;
        }
        
        /// <summary>
        /// 자신이 클릭한 mail을 삭제할 수 있는지 확인
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool CanBeDeleted(this MailHeader _header)
        {
           // Any attachment blocks deletion, whatever its type, friend requests included. Only the
           // header flag is checked.
           if (_header.hasAttachment)
           {
               return false;
           }
           return true;
        }

        /// <summary>
        /// 친구 요청 mail인지 확인
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool IsFriendRequest(this MailHeader _header)
        {
            // Both the flag and the type must match. A type left over on mail without an
            // attachment does not count.
            return _header.hasAttachment && _header.attachmentType == EMailAttachmentType.FriendRequestEvent;
        }
        
        /// <summary>
        /// 일반 mail이 아닌 이벤트 mail인지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool IsProgressionEvent(this MailBody _body)
        {
            return _body.attachment != null && _body.attachment.progressionEvent != null;
        }
        
        
        /// <summary>
        /// 일반 mail이 아닌 아이템, 자원같은 gift에 대한 mail인지 확인
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool IsGift(this MailHeader _header)
        {
            return _header.hasAttachment && _header.attachmentType == EMailAttachmentType.GiftEvent;
        }
        
        
        /// <summary>
        /// gift에 대한 mail이고 resource에 대한 mail인지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool IsResourceGift(this MailBody _body)
        {
            // Can be true together with IsItemGift. A non-null but empty resources list still
            // counts.
            return _body.attachment != null && _body.attachment.gift != null && _body.attachment.gift.resources != null;
        }
        
        /// <summary>
        /// 고용(hireling) 보상에 대한 mail인지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool IsHirelingReward(this MailBody _body)
        {
            return _body.attachment != null && _body.attachment.hirelingAttachement != null;
        }
        
        /// <summary>
        /// 일반 mail이 아닌 아이템에 대한 gift에 대한 mail인지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool IsItemGift(this MailBody _body)
        {
            return _body.attachment != null && _body.attachment.gift != null && _body.attachment.gift.elements != null;
        }

        public static bool IsEntitlementGift(this MailBody _body)
        {
            // Unlike the resource and item checks, entitlements must be non-empty to count.
            return _body.attachment != null && _body.attachment.gift != null && _body.attachment.gift.entitlements != null && _body.attachment.gift.entitlements.Length > 0;
        }
        
        /// <summary>
        /// mail이 만료되었는지 확인 함
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool IsExpired(this MailHeader _header)
        {
            // An expirationDate of 0 means the mail never expires.
            if (_header.expirationDate == 0)
            {
                return false;
            }

            DateTime time = ServerTimeManager.SecondsToUtcTime(_header.expirationDate);
            // Compared against server time, not the device clock. An expiry equal to now already
            // counts as expired.
            return time <= Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
        }
        
        
        /// <summary>
        /// mail의 subject를 가져옴
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static string GetSubject(this MailHeader _header)
        {
            // A literal subject is shown as is, with no placeholder substitution.
            if (!string.IsNullOrEmpty(_header.subject))
            {
                return _header.subject;
            }

            // The mapper is built before the key check, so an unknown mail type throws from
            // GetSenderName even when the subject then comes back empty.
            StringMapper mapper = new StringMapper()
            {
                {"player_from",_header.GetSenderName()}
            };
            
            // When the check fails, an empty subject is returned and the header's debug text goes
            // into the message.
            if (!Helpers.Verify(_header.subjectLangKey != null, "[_header.subjectLangKey == NULL]  header has no language set. {0}", _header.DebugString()))
            {
                return string.Empty;
            }

            return LocalizationManager.Instance.Get(_header.subjectLangKey.neutral, mapper);
        }
        
        /// <summary>
        /// meil의 folder 이름을 가져옴
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static string GetFolderName(this MailHeader _header)
        {
            StringId stringId;
            if (s_FolderNames.TryGetValue((int)_header.folder, out stringId))
            {
                return LocalizationManager.Instance.Get(stringId);
            }
            return string.Empty;
        }
        
        /// <summary>
        /// 보낸 사람이 실제 사용자인지 확인
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static bool IsSenderReal(this MailHeader _header)
        {
            return !string.IsNullOrEmpty(_header.senderId);
        }
        
        /// <summary>
        /// mail을 보낸 사람을 이름을 가져옴
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static string GetSenderName(this MailHeader _header)
        {
            // SystemPlayer mail shows the real sender's name when a senderId is present, and the
            // system sender name otherwise. Unknown mail types throw, and that exception also
            // escapes GetSubject and GetBody.
            switch (_header.type)
            {
                case EMailType.Player:
                    return _header.senderName;

                case EMailType.SystemPlayer:
                    if (_header.IsSenderReal())
                    {
                        return _header.senderName;
                    }
                    return LocalizationManager.Instance.Get(s_systemSender);

                case EMailType.System:
                    return LocalizationManager.Instance.Get(s_systemSender);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// debug 전용 함수
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        private static string DebugString(this MailHeader _header)
        {
            return string.Format("Id: {0} Type: {1} Sender: {2} CreationData: {3} Expiration Date: {4}", _header.headerId, _header.type, _header.senderId, _header.creationDate, _header.expirationDate);
        }
        
        /// <summary>
        /// mail의 body를 받아옴
        /// </summary>
        /// <param name="_header">mail 정보 담은 class</param>
        /// <returns></returns>
        public static string GetBody(this MailBody _body, MailHeader _header)
        {
            // A literal body is returned untouched. No placeholders are filled, and no hireling
            // lines are appended.
            if (!string.IsNullOrEmpty(_body.body))
            {
                return _body.body;
            }
            
            if (!Helpers.Verify(_body.bodyLangKey != null, "[_body.bodyLangKey == NULL]  Body has no language set"))
            {
                return string.Empty;
            }

            var mapper = new StringMapper
            {
                { "Player_Name", _header.receiverName },
                { "player_from", _header.GetSenderName() },
            };

            // Friend requests show the requester's name from the body instead of the header
            // sender. The attachment is read directly, so it must be present whenever the header
            // flags a friend request.
            if (_header.IsFriendRequest())
            {
                mapper["player_from"] = _body.attachment.friendRequest.userName;
            }

            if (_header.IsGift())
            {
                string fromName = _header.GetSenderName();
                mapper["player_from"] = fromName;
                // Resource gifts take precedence, so only one of NumResources and NumItems is ever
                // set.
                if (_body.attachment.gift.resources != null)
                {
                    mapper["NumResources"] = _body.attachment.gift.resources.resources.Length;
                }
                else if (_body.attachment.gift.elements != null)
                {
                    mapper["NumItems"] = _body.attachment.gift.elements.elements.Length;
                }
            }

            if (_body.IsProgressionEvent())
            {
                mapper["event_name"] = LocalizationManager.Instance.Get(_body.attachment.progressionEvent.eventHeaderLocaKey);
            }

            // All mapper entries must be set before this call, because the hireling lines below
            // are appended to the already localized text.
            string mailText = LocalizationManager.Instance.Get(_body.bodyLangKey.neutral, mapper);
            
            if (_body.IsHirelingReward())
            {
                HirelingUsageStatisticsAttachment hirelingAttachement = _body.attachment.hirelingAttachement;
                
                // Each usage entry adds its own line, separated by a blank line. For example, 3
                // friend uses and 2 other uses give Hiring_amount 5. Rewards of 10 and 4 give
                // Friend_Bonus 14, so the bonus includes the non-friend reward.
                for (int i = 0; i < hirelingAttachement.hirelingUsages.Length; i++)
                {
                    HirelingUsageStatisticsAttachment.StatisticsEntry statisticsEntry = hirelingAttachement.hirelingUsages[i];
                    string hiredAssassinName = Singleton<StateManager>.Instance.ProfileManager.Profile.GetAssassin((UIAssasinId)statisticsEntry.assassinId).GetAssassinName();
                    int totalUsageAmount = statisticsEntry.timesUsedByFriends + statisticsEntry.timesUsedByNonFriends;
                    
                    int currencyForFriendUsage = 0;
                    // A missing reward counts as 0. Present amounts are cast to int.
                    if (statisticsEntry.rewardForTimesUsedByFriends != null)
                    {
                        currencyForFriendUsage = (int)statisticsEntry.rewardForTimesUsedByFriends.amount;
                    }
                    
                    int currencyForNonFriendUsage = 0;
                    if (statisticsEntry.rewardForTimesUsedByNonFriends != null)
                    {
                        currencyForNonFriendUsage = (int)statisticsEntry.rewardForTimesUsedByNonFriends.amount;
                    }
                    
                    int totalCurrencyGained = currencyForFriendUsage + currencyForNonFriendUsage;

                    StringMapper stringMapper = new StringMapper
                    {
                        { "Assassin_Name", hiredAssassinName },
                        { "Hiring_amount", LocalizationManager.Instance.GetInteger(totalUsageAmount, null) },
                        { "Friend_Bonus", LocalizationManager.Instance.GetInteger(totalCurrencyGained, null) }
                    };
                    string newHireRewardLine = "\n \n" + LocalizationManager.Instance.Get(new StringId(8236), stringMapper);

                    mailText += newHireRewardLine;               
                }
            }
            
            return mailText;
        }

        /// <summary>
        /// mail을 거절할 수 있는지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool CanBeRejected(this MailBody _body)
        {
            // Friend requests can always be rejected. Gifts can be rejected only when someone
            // other than the current profile sent them. Any other attachment cannot.
            if (_body.attachment == null)
            {
                return false;
            }
            if (_body.attachment.friendRequest != null)
            {
                return true;
            }
            if (_body.attachment.gift == null)
            {
                return false;
            }
            return _body.attachment.gift.senderId != Singleton<StateManager>.Instance.ProfileManager.Profile.id;
        }
        
        /// <summary>
        /// mail의 첨부를 수령할 수 있는지 확인, 인벤토리에 빈 공간이 충분한 지 확인
        /// </summary>
        /// <param name="_body">mail 내용 담은 class</param>
        /// <returns></returns>
        public static bool CanClaim(this MailBody _body)
        {
            // Only gifts can be claimed. Inventory space is checked only for gifts with at least
            // one item element, so resource-only, entitlement-only or empty gifts are always
            // claimable.
            if (_body.attachment == null)
            {
                return false;
            }

            if (_body.attachment.gift != null)
            {
                InventoryElements elements = _body.attachment.gift.elements;
                if (elements != null && elements.elements.Length > 0)
                {
                    return elements.elements.HasInventorySpaceForItem();
                }

                return true;
            }

            return false;
        }
    }
}
