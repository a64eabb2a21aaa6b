/*
 * Defines protobuf-net message contracts that carry request and response payloads for training,
 * tier and passive-skill unlocks, mail, friends, achievements and daily rewards. Each class holds
 * only data and no behaviour. Every scalar field is optional on the wire: protobuf-net skips a
 * value equal to its declared DefaultValue and rebuilds it from the field initializer on read.
 * Each class implements IExtensible with a private extensionObject slot, so fields a reader does
 * not know are kept and written back out rather than dropped. Requests and responses pair by name,
 * but nothing here links them; the code that sends them does that.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AcierProtocol
{
    /// <summary>
    /// Has no data members, so its serialized form holds no bytes apart from any unknown fields
    /// kept in the extension slot; an empty message still tells the receiver which operation
    /// finished.
    /// </summary>
    [ProtoContract(Name=@"QuickFinishTrainingResponse")]
    [Serializable]
    public class QuickFinishTrainingResponse: IExtensible
    {

        /// <summary>
        /// Stays null until protobuf-net or a caller asks for it with createIfMissing true; it is
        /// the only place unknown fields survive a read-then-write round trip.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation, so it is reached only through an IExtensible
        /// reference, never as a public member. Extensible.GetExtensionObject fills the field by
        /// ref on demand; with createIfMissing false it can return null when no extension data
        /// exists.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Names the assassin whose training should stop; the matching AbortTrainingResponse has no
    /// fields.
    /// </summary>
    [ProtoContract(Name=@"AbortTrainingRequest")]
    [Serializable]
    public class AbortTrainingRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _assassinId = "";
        /// <summary>
        /// Field 1 as a length-delimited string, tag byte 0x0A, because (1 &lt;&lt; 3) | 2 = 10. An
        /// empty string equals the DefaultValue and is not written, so the receiver cannot tell an
        /// empty id from a missing one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract(Name=@"AbortTrainingResponse")]
    [Serializable]
    public class AbortTrainingResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries three selectors (assassin, tier number, skill class) that together pick what to
    /// unlock; any of them left at its default is omitted from the wire.
    /// </summary>
    [ProtoContract(Name=@"UnlockTierRequest")]
    [Serializable]
    public class UnlockTierRequest: IExtensible
    {

        private IExtension extensionObject;

        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// TwosComplement writes a plain varint, not zigzag. tierId = 3 becomes tag 0x10 ((2
        /// &lt;&lt; 3) | 0) followed by 0x03; a negative value such as -1 takes ten varint bytes.
        /// Zero is not sent at all.
        /// </summary>
        private int _tierId = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tierId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tierId
        {
            get { return _tierId; }
            set { _tierId = value; }
        }
        /// <summary>
        /// The enum is written as its underlying integer in field 3. None_SkillClass is the
        /// default, so a request that picks no class sends only the first two fields.
        /// </summary>
        private AssassinSkillInTraining.SkillClass _skillClass = AssassinSkillInTraining.SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillClass.None_SkillClass)]
        public AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns no data, so success or failure has to be signalled outside this message body.
    /// </summary>
    [ProtoContract(Name=@"UnlockTierResponse")]
    [Serializable]
    public class UnlockTierResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same field layout and numbering as UnlockTierRequest (assassinId = 1, tierId = 2, skillClass
    /// = 3), so both can be filled and read the same way while staying separate contract types.
    /// </summary>
    [ProtoContract(Name=@"UnlockPassiveSkillRequest")]
    [Serializable]
    public class UnlockPassiveSkillRequest: IExtensible
    {

        private IExtension extensionObject;

        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        private int _tierId = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tierId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tierId
        {
            get { return _tierId; }
            set { _tierId = value; }
        }
        private AssassinSkillInTraining.SkillClass _skillClass = AssassinSkillInTraining.SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillClass.None_SkillClass)]
        public AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Empty reply, serialized like the other field-less responses.
    /// </summary>
    [ProtoContract(Name=@"UnlockPassiveSkillResponse")]
    [Serializable]
    public class UnlockPassiveSkillResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Asks for a page of mail headers. lastTimestamp and maxHeaders are both left at 0 unless set,
    /// and a 0 in either field is not written.
    /// </summary>
    [ProtoContract(Name=@"GetMailHeadersRequest")]
    [Serializable]
    public class GetMailHeadersRequest : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// A 64-bit varint in field 1 (tag 0x08). Because zero is the default, a request with
        /// lastTimestamp 0 and one with the field missing look the same to the receiver.
        /// </summary>
        private long _lastTimestamp = default(long);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lastTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long lastTimestamp
        {
            get { return _lastTimestamp; }
            set { _lastTimestamp = value; }
        }
        /// <summary>
        /// Field 2, tag 0x10. The value is passed through unchecked, so zero or a negative count
        /// reaches the receiver as given (negative values cost ten bytes under TwosComplement).
        /// </summary>
        private int _maxHeaders = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"maxHeaders", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxHeaders
        {
            get { return _maxHeaders; }
            set { _maxHeaders = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Wraps a single MailHeaders message in field 1. A null headers value is the default and is
    /// not written, so an empty reply decodes with headers still null and readers must check for
    /// that.
    /// </summary>
    [ProtoContract(Name=@"GetMailHeadersResponse")]
    [Serializable]
    public class GetMailHeadersResponse : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Nested message, written length-delimited with tag 0x0A when non-null.
        /// </summary>
        private MailHeaders _headers = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"headers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MailHeaders headers
        {
            get { return _headers; }
            set { _headers = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Identifies one mail by its string id, in the same field position as
    /// ProcessMailRequest.mailId.
    /// </summary>
    [ProtoContract(Name=@"GetMailBodyRequest")]
    [Serializable]
    public class GetMailBodyRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _mailId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mailId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string mailId
        {
            get { return _mailId; }
            set { _mailId = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Holds a single nested MailBody in field 1; it stays null after decoding if the sender left
    /// it unset.
    /// </summary>
    [ProtoContract(Name=@"GetMailBodyResponse")]
    [Serializable]
    public class GetMailBodyResponse : IExtensible
    {

        private IExtension extensionObject;

        private MailBody _mailBody = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mailBody", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MailBody mailBody
        {
            get { return _mailBody; }
            set { _mailBody = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Three string fields in order receiver (1), subject (2), body (3). Any of them left empty is
    /// not sent, and nothing here enforces length or content.
    /// </summary>
    [ProtoContract(Name=@"SendMailRequest")]
    [Serializable]
    public class SendMailRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _receiverId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"receiverId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string receiverId
        {
            get { return _receiverId; }
            set { _receiverId = value; }
        }
        private string _subject = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"subject", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        private string _body = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"body", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string body
        {
            get { return _body; }
            set { _body = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Empty acknowledgement; any outcome data must travel outside this message.
    /// </summary>
    [ProtoContract(Name=@"SendMailResponse")]
    [Serializable]
    public class SendMailResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries a batch of mail ids to delete; the matching response lists the ones that were not
    /// deleted.
    /// </summary>
    [ProtoContract(Name=@"DeleteMailsRequest")]
    [Serializable]
    public class DeleteMailsRequest : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Starts as an empty array rather than null, so the getter returns a usable zero-length
        /// array on a fresh or empty message.
        /// </summary>
        private string[] _mailIds = new string[] {};
        /// <summary>
        /// Has no IsRequired or DefaultValue, because a repeated field has no single default: each
        /// element is written as its own tag 0x0A entry and an empty array writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"mailIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] mailIds
        {
            get { return _mailIds; }
            // Copies the incoming elements into the backing array instead of keeping the caller's
            // array. Passing null throws NullReferenceException at value.Length.
            set
            {
                // Array.Resize swaps in a new array when the length changes, so an array obtained
                // earlier from the getter stays unchanged; when the length matches, the same
                // instance is overwritten in place.
                Array.Resize(ref _mailIds, value.Length);
                value.CopyTo(_mailIds, 0);
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns the ids that failed; an empty array means none were reported.
    /// </summary>
    [ProtoContract(Name=@"DeleteMailsResponse")]
    [Serializable]
    public class DeleteMailsResponse : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Same empty-start and copy-on-set rules as DeleteMailsRequest.mailIds; setting null
        /// throws, and the getter hands back the live backing array.
        /// </summary>
        private string[] _failedIds = new string[] {};
        [global::ProtoBuf.ProtoMember(1, Name=@"failedIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] failedIds
        {
            get { return _failedIds; }
            set
            {
                Array.Resize(ref _failedIds, value.Length);
                value.CopyTo(_failedIds, 0);
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Pairs a mail id with a yes/no decision. accept = false is the default and is not written, so
    /// a decline carries only the id.
    /// </summary>
    [ProtoContract(Name=@"ProcessMailRequest")]
    [Serializable]
    public class ProcessMailRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _mailId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mailId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string mailId
        {
            get { return _mailId; }
            set { _mailId = value; }
        }
        /// <summary>
        /// Bool is written as a varint 0 or 1 in field 2 (tag 0x10); only true produces bytes.
        /// </summary>
        private bool _accept = false;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"accept", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool accept
        {
            get { return _accept; }
            set { _accept = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Its only field is a flag telling the receiver whether to drop the processed mail; false is
    /// the default and is omitted.
    /// </summary>
    [ProtoContract(Name=@"ProcessMailResponse")]
    [Serializable]
    public class ProcessMailResponse : IExtensible
    {

        private IExtension extensionObject;

        private bool _removeMail = default(bool);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"removeMail", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool removeMail
        {
            get { return _removeMail; }
            set { _removeMail = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Identifies the target user by userIdHash and records which module the request came from.
    /// </summary>
    [ProtoContract(Name=@"SendFriendRequestRequest")]
    [Serializable]
    public class SendFriendRequestRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _userIdHash = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userIdHash", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string userIdHash
        {
            get { return _userIdHash; }
            set { _userIdHash = value; }
        }
        /// <summary>
        /// The default is ModuleOrigin_DailyReward, not an unset marker, so a sender that forgets
        /// to set origin and one that sets ModuleOrigin_DailyReward both put nothing in field 2,
        /// and the reader gets ModuleOrigin_DailyReward.
        /// </summary>
        private EModuleOrigin _origin = EModuleOrigin.ModuleOrigin_DailyReward;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"origin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EModuleOrigin.ModuleOrigin_DailyReward)]
        public EModuleOrigin origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Empty acknowledgement for the friend request.
    /// </summary>
    [ProtoContract(Name=@"SendFriendRequestResponse")]
    [Serializable]
    public class SendFriendRequestResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Single flag asking whether cached friend data may be used.
    /// </summary>
    [ProtoContract(Name=@"GetMyFriendsRequest")]
    [Serializable]
    public class GetMyFriendsRequest : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Defaults to true, so the common case sends zero bytes for field 1; only an explicit
        /// false is written. A reader that gets an empty message ends up with true from this
        /// initializer.
        /// </summary>
        private bool _useCached = true;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"useCached", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool useCached
        {
            get { return _useCached; }
            set { _useCached = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns the friend list wrapped in one FriendProfiles message, which decodes as null if the
    /// sender left it out.
    /// </summary>
    [ProtoContract(Name=@"GetMyFriendsResponse")]
    [Serializable]
    public class GetMyFriendsResponse : IExtensible
    {

        private IExtension extensionObject;

        private FriendProfiles _friends = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public FriendProfiles friends
        {
            get { return _friends; }
            set { _friends = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Names the friend to remove by friendId; an empty id is not sent.
    /// </summary>
    [ProtoContract(Name=@"RemoveFriendRequest")]
    [Serializable]
    public class RemoveFriendRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _friendId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"friendId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string friendId
        {
            get { return _friendId; }
            set { _friendId = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Empty acknowledgement for the removal.
    /// </summary>
    [ProtoContract(Name=@"RemoveFriendResponse")]
    [Serializable]
    public class RemoveFriendResponse: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Picks an achievement by id and a rank index within it.
    /// </summary>
    [ProtoContract(Name=@"ReadAchievementRequest")]
    [Serializable]
    public class ReadAchievementRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _achievementId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievementId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string achievementId
        {
            get { return _achievementId; }
            set { _achievementId = value; }
        }
        /// <summary>
        /// rankIdx 0 is the default and is not written, so rank zero and a missing rank both decode
        /// as 0.
        /// </summary>
        private int _rankIdx = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rankIdx
        {
            get { return _rankIdx; }
            set { _rankIdx = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns the affected achievement in field 1, or null if the sender left it out.
    /// </summary>
    [ProtoContract(Name=@"ReadAchievementResponse")]
    [Serializable]
    public class ReadAchievementResponse : IExtensible
    {

        private IExtension extensionObject;

        private Achievement _readAchievement = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"readAchievement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Achievement readAchievement
        {
            get { return _readAchievement; }
            set { _readAchievement = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same two-field layout as ReadAchievementRequest, so a caller can build either message from
    /// the same id and rank.
    /// </summary>
    [ProtoContract(Name=@"ClaimAchievementRequest")]
    [Serializable]
    public class ClaimAchievementRequest : IExtensible
    {

        private IExtension extensionObject;

        private string _achievementId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievementId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string achievementId
        {
            get { return _achievementId; }
            set { _achievementId = value; }
        }
        private int _rankIdx = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rankIdx
        {
            get { return _rankIdx; }
            set { _rankIdx = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries the claimed achievement back; check it for null before reading.
    /// </summary>
    [ProtoContract(Name=@"ClaimAchievementResponse")]
    [Serializable]
    public class ClaimAchievementResponse : IExtensible
    {

        private IExtension extensionObject;

        private Achievement _claimedAchievement = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"claimedAchievement", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Achievement claimedAchievement
        {
            get { return _claimedAchievement; }
            set { _claimedAchievement = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reports a batch of achievement ids at once.
    /// </summary>
    [ProtoContract(Name=@"ReachNewAchievementsRequest")]
    [Serializable]
    public class ReachNewAchievementsRequest : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Same copy-on-set array pattern as the mail id lists: starts empty, setter copies element
        /// by element, null throws.
        /// </summary>
        private string[] _ids = new string[] {};
        [global::ProtoBuf.ProtoMember(1, Name=@"ids", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] ids
        {
            get { return _ids; }
            set
            {
                Array.Resize(ref _ids, value.Length);
                value.CopyTo(_ids, 0);
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns the resulting achievements as one nested Achievements message, null if the sender
    /// left it out.
    /// </summary>
    [ProtoContract(Name=@"ReachNewAchievementsResponse")]
    [Serializable]
    public class ReachNewAchievementsResponse : IExtensible
    {

        private IExtension extensionObject;

        private Achievements _achievements = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Achievements achievements
        {
            get { return _achievements; }
            set { _achievements = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// One entry of the daily reward schedule: a day number paired with the ShopBundle given on
    /// that day.
    /// </summary>
    [ProtoContract(Name=@"DailyRewardDay")]
    [Serializable]
    public class DailyRewardDay : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Field 1 varint; day 0 is the default and is not written, so a zero-numbered day cannot
        /// be told apart from an unset one.
        /// </summary>
        private int _day = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int day
        {
            get { return _day; }
            set { _day = value; }
        }
        /// <summary>
        /// Nested message in field 2, left out when null; consumers must handle a day with no
        /// bundle.
        /// </summary>
        private ShopBundle _shopBundle = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"shopBundle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ShopBundle shopBundle
        {
            get { return _shopBundle; }
            set { _shopBundle = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// No parameters; the receiver is expected to work out reward state without input from this
    /// message.
    /// </summary>
    [ProtoContract(Name=@"GetDailyRewardInfoRequest")]
    [Serializable]
    public class GetDailyRewardInfoRequest: IExtensible
    {

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Bundles the reward schedule with the caller's progress through it and the time the next day
    /// opens.
    /// </summary>
    [ProtoContract(Name=@"GetDailyRewardInfoResponse")]
    [Serializable]
    public class GetDailyRewardInfoResponse : IExtensible
    {

        private IExtension extensionObject;

        /// <summary>
        /// Repeated nested messages, one length-delimited tag 0x0A entry per DailyRewardDay. Order
        /// on the wire follows array order, and the setter copies into the backing array under the
        /// same rules as the id arrays above.
        /// </summary>
        private DailyRewardDay[] _days = new DailyRewardDay[] {};
        [global::ProtoBuf.ProtoMember(1, Name=@"days", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public DailyRewardDay[] days
        {
            get { return _days; }
            set
            {
                Array.Resize(ref _days, value.Length);
                value.CopyTo(_days, 0);
            }
        }
        /// <summary>
        /// Field 2; only true is written. A decoded false can mean either not yet handled or not
        /// sent.
        /// </summary>
        private bool _alreadyHandledToday = default(bool);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"alreadyHandledToday", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool alreadyHandledToday
        {
            get { return _alreadyHandledToday; }
            set { _alreadyHandledToday = value; }
        }
        /// <summary>
        /// Field 3, a count. Zero is omitted, so a message with no missed days writes nothing here.
        /// </summary>
        private int _missedDays = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missedDays", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int missedDays
        {
            get { return _missedDays; }
            set { _missedDays = value; }
        }
        /// <summary>
        /// Field 4. Its value 0 is the default and is not written, so a reader cannot tell a first
        /// missed day of 0 from no missed day; read it together with missedDays.
        /// </summary>
        private int _firstMissedDay = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"firstMissedDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int firstMissedDay
        {
            get { return _firstMissedDay; }
            set { _firstMissedDay = value; }
        }
        /// <summary>
        /// Field 5; written only when non-zero.
        /// </summary>
        private int _currentDay = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"currentDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int currentDay
        {
            get { return _currentDay; }
            set { _currentDay = value; }
        }
        /// <summary>
        /// Field 6; like the other ints it uses TwosComplement, so non-negative values stay short
        /// (for example 7 is tag 0x30 followed by 0x07).
        /// </summary>
        private int _maxDay = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"maxDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxDay
        {
            get { return _maxDay; }
            set { _maxDay = value; }
        }
        /// <summary>
        /// 64-bit varint in field 7, tag 0x38 ((7 &lt;&lt; 3) | 0). Zero is the default and is not
        /// written, so a missing timestamp decodes as 0.
        /// </summary>
        private long _nextDayTimeStamp = default(long);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"nextDayTimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long nextDayTimeStamp
        {
            get { return _nextDayTimeStamp; }
            set { _nextDayTimeStamp = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
