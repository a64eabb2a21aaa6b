/*
 * Defines protobuf-net message contracts for a client-server protocol: an error record, discovery
 * and quality-settings exchanges, social-network status lookups, in-game purchases and
 * store-receipt verification. Each class is a property bag over private backing fields.
 * protobuf-net reads and writes each member by the numeric tag in its ProtoMember attribute, so
 * tag numbers define wire compatibility and property names do not. Every class implements
 * IExtensible with a lazily created extension object, where protobuf-net keeps fields it does not
 * recognise so they are written back out on re-serialization. Several pairs of classes reuse the
 * same tag numbers for the same members, so a payload written as one can be read as the other for
 * those members.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{

    #region Networking
    /// <summary>
    /// Pairs a category with a code, both enums sent as plain varints of their underlying numbers.
    /// Both members are marked required, so protobuf-net writes them even when they hold zero;
    /// unlike the optional members elsewhere in this file, they are never dropped for matching a
    /// default.
    /// </summary>
    [ProtoContract(Name = @"Error")]
    [System.Serializable]
    public class Error : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both fields start at their enum's zero value until a setter or the deserializer assigns
        /// them.
        /// </summary>
        private ErrorCategory _category;
        private ErrorCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"category", DataFormat = DataFormat.TwosComplement)]
        public ErrorCategory category
        {
            get { return _category; }
            set { _category = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public ErrorCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Store for unknown fields met while reading; it stays null until protobuf-net asks for it
        /// with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, so the store is reachable only through an IExtensible
        /// reference. Extensible.GetExtensionObject creates the store when createIfMissing is true
        /// and otherwise returns the current one, which may be null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion

    #region DiscoveryService

    /// <summary>
    /// Sent by the client to describe its build, platform, protocol version, target environment and
    /// device, together with optional tracking data. All seven members are optional: a member equal
    /// to its DefaultValue is not written, and a member missing from the payload keeps its field's
    /// initial value after reading.
    /// </summary>
    [ProtoContract(Name = @"DiscoveryServiceRequest")]
    [System.Serializable]
    public class DiscoveryServiceRequest : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// String fields start as empty rather than null, so a payload without tag 1 or tag 5 still
        /// reads back as "" and callers need no null check for them.
        /// </summary>
        private string _acierClientBuildVersion = "";
        private EPlatform _platform;
        private uint _acierClientProtocolVersion;
        private EServerEnvironment _environment;
        private string _deviceIdentifier = "";
        /// <summary>
        /// Nested tracking messages start null. A null member is skipped when writing and stays
        /// null when its tag is absent, so readers must check before dereferencing.
        /// </summary>
        private TrackingDeviceInfo _deviceInfoTrack = null;
        private TrackingAppInfo _appInfoTrack = null;

        [ProtoMember(1, IsRequired = false, Name = @"acierClientBuildVersion", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string acierClientBuildVersion
        {
            get { return _acierClientBuildVersion; }
            set { _acierClientBuildVersion = value; }
        }

        /// <summary>
        /// Written as a varint of the enum's underlying number, so renumbering EPlatform members
        /// changes what a peer built against the old numbering decodes.
        /// </summary>
        [DefaultValue(EPlatform.AppleDevice)]
        [ProtoMember(2, IsRequired = false, Name = @"platform", DataFormat = DataFormat.TwosComplement)]
        public EPlatform platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        /// <summary>
        /// Unsigned, with a range from 0 to 4,294,967,295. TwosComplement writes it as an ordinary
        /// varint: one byte below 128, two bytes for 300, and five bytes at the top of the range.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"acierClientProtocolVersion", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(0L)]
        public uint acierClientProtocolVersion
        {
            get { return _acierClientProtocolVersion; }
            set { _acierClientProtocolVersion = value; }
        }

        /// <summary>
        /// Same varint encoding as platform; the peer maps the number back to EServerEnvironment by
        /// value, not by name.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"environment", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(EServerEnvironment.Trunk)]
        public EServerEnvironment environment
        {
            get { return _environment; }
            set { _environment = value; }
        }

        /// <summary>
        /// The same-named property in GetQualitySettingsRequest uses tag 8, so this tag-5 value
        /// does not carry over if a DiscoveryServiceRequest payload is read as that type.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"deviceIdentifier", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string deviceIdentifier
        {
            get { return _deviceIdentifier; }
            set { _deviceIdentifier = value; }
        }

        /// <summary>
        /// Tags 6 and 7 hold the same nested types in GetQualitySettingsRequest, so the tracking
        /// data lines up between the two requests.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"deviceInfoTrack", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public global::AcierProtocol.TrackingDeviceInfo deviceInfoTrack
        {
            get { return _deviceInfoTrack; }
            set { _deviceInfoTrack = value; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"appInfoTrack", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public global::AcierProtocol.TrackingAppInfo appInfoTrack
        {
            get { return _appInfoTrack; }
            set { _appInfoTrack = value; }
        }

        /// <summary>
        /// Unknown-field store, same pattern as in Error.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries only device identity and tracking data. Its tags are not consecutive: 6 and 7 match
    /// DiscoveryServiceRequest while deviceIdentifier sits at 8, leaving 1 to 5 unused; any such
    /// fields in an incoming payload end up in the extension store.
    /// </summary>
    [ProtoContract(Name = @"GetQualitySettingsRequest")]
    [System.Serializable]
    public class GetQualitySettingsRequest : global::ProtoBuf.IExtensible
    {
        private string _deviceIdentifier = "";
        private TrackingDeviceInfo _deviceInfoTrack = null;
        private TrackingAppInfo _appInfoTrack = null;

        /// <summary>
        /// Tag 8 is not used by any member of DiscoveryServiceRequest, so this value is lost if a
        /// payload of this type is read as that one.
        /// </summary>
        [ProtoMember(8, IsRequired = false, Name = @"deviceIdentifier", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string deviceIdentifier
        {
            get { return _deviceIdentifier; }
            set { _deviceIdentifier = value; }
        }

        /// <summary>
        /// Null when absent; a peer that sends no tracking data leaves both nested members null.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"deviceInfoTrack", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public TrackingDeviceInfo deviceInfoTrack
        {
            get { return _deviceInfoTrack; }
            set { _deviceInfoTrack = value; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"appInfoTrack", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public TrackingAppInfo appInfoTrack
        {
            get { return _appInfoTrack; }
            set { _appInfoTrack = value; }
        }

        /// <summary>
        /// Unknown-field store, filled with tags 1 to 5 if a discovery request payload is decoded
        /// through this type.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Server reply carrying endpoint addresses, the caller's geo-IP country, quality settings and
    /// a series of feature flags. Every member is optional. False flags, empty strings and a null
    /// settings object are not written, so only members that differ from those defaults take space
    /// on the wire.
    /// </summary>
    [ProtoContract(Name = @"DiscoveryServiceResponse")]
    [System.Serializable]
    public class DiscoveryServiceResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Empty-string initializers mean a reply without tag 1, 2, 5 or 11 reads back as "" rather
        /// than null.
        /// </summary>
        private string _cdnUrl = "";
        private string _serverUrl = "";
        /// <summary>
        /// Flags without an initializer start false just like those given an explicit false, so
        /// both groups behave the same when their tag is absent.
        /// </summary>
        private bool _showLowEndDeviceWarning;
        private bool _everplayEnabled;
        private string _userGeoIPCountry = "";
        /// <summary>
        /// Nested message, null until the reply supplies it.
        /// </summary>
        private QualitySettings _qualitySettings = null;
        private bool _fbAchievementsEnabled = false;
        private bool _fbEnabled = false;
        private bool _supportEnabled = false;
        private bool _adColonyEnabled = false;
        private string _qualitySettingsName = "";
        private bool _cp2Enabled;
        private bool _uplayEnabled;
        private bool _weiboEnabled;

        /// <summary>
        /// Plain strings; these types only carry the addresses and do not check their format.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"cdnUrl", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string cdnUrl
        {
            get { return _cdnUrl; }
            set { _cdnUrl = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"serverUrl", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string serverUrl
        {
            get { return _serverUrl; }
            set { _serverUrl = value; }
        }

        /// <summary>
        /// A bool is sent as a one-byte varint. With DefaultValue(false), only true is ever
        /// written, so a reply with every flag off spends no bytes on flags.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"showLowEndDeviceWarning", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool showLowEndDeviceWarning
        {
            get { return _showLowEndDeviceWarning; }
            set { _showLowEndDeviceWarning = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"everplayEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool everplayEnabled
        {
            get { return _everplayEnabled; }
            set { _everplayEnabled = value; }
        }
            
        [ProtoMember(5, IsRequired = false, Name = @"userGeoIPCountry", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string userGeoIPCountry
        {
            get { return _userGeoIPCountry; }
            set { _userGeoIPCountry = value; }
        }
            
        /// <summary>
        /// Tags 6 and 11 are reused by GetQualitySettingsResponse for the same two members, so the
        /// settings block decodes the same from either reply type; renumbering one class without
        /// the other breaks that match.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"qualitySettings", DataFormat = DataFormat.Default)]
        [DefaultValue((string)null)]
        public QualitySettings qualitySettings
        {
            get { return _qualitySettings; }
            set { _qualitySettings = value; }
        }

        /// <summary>
        /// Feature switches run from tag 7 to tag 14, each under its own tag. A new switch needs a
        /// fresh tag, because reusing one of 1 to 14 would make older peers read it as the member
        /// already at that number.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name = @"fbAchievementsEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool fbAchievementsEnabled
        {
            get { return _fbAchievementsEnabled; }
            set { _fbAchievementsEnabled = value; }
        }

        [ProtoMember(8, IsRequired = false, Name = @"fbEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool fbEnabled
        {
            get { return _fbEnabled; }
            set { _fbEnabled = value; }
        }

        [ProtoMember(9, IsRequired = false, Name = @"supportEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool supportEnabled
        {
            get { return _supportEnabled; }
            set { _supportEnabled = value; }
        }

        [ProtoMember(10, IsRequired = false, Name = @"adColonyEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool adColonyEnabled
        {
            get { return _adColonyEnabled; }
            set { _adColonyEnabled = value; }
        }

        /// <summary>
        /// Second half of the settings pair with tag 6; see the note on qualitySettings.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name = @"qualitySettingsName", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string qualitySettingsName
        {
            get { return _qualitySettingsName; }
            set { _qualitySettingsName = value; }
        }

        [ProtoMember(12, IsRequired = false, Name = @"cp2Enabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool cp2Enabled
        {
            get { return _cp2Enabled; }
            set { _cp2Enabled = value; }
        }

        [ProtoMember(13, IsRequired = false, Name = @"uplayEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool uplayEnabled
        {
            get { return _uplayEnabled; }
            set { _uplayEnabled = value; }
        }

        [ProtoMember(14, IsRequired = false, Name = @"weiboEnabled", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool weiboEnabled
        {
            get { return _weiboEnabled; }
            set { _weiboEnabled = value; }
        }

        /// <summary>
        /// Unknown-field store; tags added by a newer server survive here and are written back if
        /// this reply is re-serialized.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds only the quality-settings pair. The name is declared first although its tag, 11, is
    /// higher than the settings' tag, 6; declaration order has no effect on the tags or their
    /// meaning.
    /// </summary>
    [ProtoContract(Name = @"GetQualitySettingsResponse")]
    [System.Serializable]
    public class GetQualitySettingsResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both fields start empty, so a reply with neither tag reads back as a null settings
        /// object and an empty name.
        /// </summary>
        private QualitySettings _qualitySettings = null;        
        private string _qualitySettingsName = "";

        [ProtoMember(11, IsRequired = false, Name = @"qualitySettingsName", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string qualitySettingsName
        {
            get { return _qualitySettingsName; }
            set { _qualitySettingsName = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"qualitySettings", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public QualitySettings qualitySettings
        {
            get { return _qualitySettings; }
            set { _qualitySettings = value; }
        }

        /// <summary>
        /// Unknown-field store; the feature flags and URLs are kept here if a full discovery reply
        /// is decoded through this type.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


    #endregion

    #region Facebook
    /// <summary>
    /// Asks for the account status tied to a social-network access token. The network is set to
    /// Facebook both by the initializer and by DefaultValue, so a Facebook request omits tag 2, and
    /// a reader that finds no tag 2 also ends up with Facebook.
    /// </summary>
    [ProtoContract(Name = @"FBStatusRequest")]
    [System.Serializable]
    public class FBStatusRequest : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Length-delimited string; an empty token is not written, so the server then sees an
        /// absent tag 1.
        /// </summary>
        private string _accessToken = "";
        private ESocialNetwork _socialNetwork = ESocialNetwork.Facebook;

        [ProtoMember(1, IsRequired = false, Name = @"accessToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string accessToken
        {
            get { return _accessToken; }
            set { _accessToken = value; }
        }
        /// <summary>
        /// Any other ESocialNetwork value is written as its varint number.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"socialNetwork", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ESocialNetwork.Facebook)]
        public ESocialNetwork socialNetwork
        {
            get { return _socialNetwork; }
            set { _socialNetwork = value; }
        }
        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Returns a status enum and, optionally, the matching user profile as a nested message. A
    /// status equal to EFBStatus.Registered matches DefaultValue and is therefore not written.
    /// </summary>
    [ProtoContract(Name = @"FBStatusResponse")]
    [System.Serializable]
    public class FBStatusResponse : global::ProtoBuf.IExtensible
    {
        private EFBStatus _status;
        private UserProfile _userProfile = null;

        [ProtoMember(1, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EFBStatus.Registered)]
        public EFBStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// A null profile is skipped on write and stays null on read when tag 2 is absent.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"userProfile", DataFormat = DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public global::AcierProtocol.UserProfile userProfile
        {
            get { return _userProfile; }
            set { _userProfile = value; }
        }
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Same layout as FBStatusRequest except that tag 1 holds an account id instead of an access
    /// token. Both are strings at tag 1, so either payload parses as the other without error, but
    /// the meaning of tag 1 changes.
    /// </summary>
    [ProtoContract(Name = @"FBStatusByIdRequest")]
    [System.Serializable]
    public class FBStatusByIdRequest : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Empty by default, which makes it indistinguishable on the wire from an absent id.
        /// </summary>
        private string _facebookId = "";
        private ESocialNetwork _socialNetwork = ESocialNetwork.Facebook;

        [ProtoMember(1, IsRequired = false, Name = @"facebookId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string facebookId
        {
            get { return _facebookId; }
            set { _facebookId = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"socialNetwork", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ESocialNetwork.Facebook)]
        public ESocialNetwork socialNetwork
        {
            get { return _socialNetwork; }
            set { _socialNetwork = value; }
        }

        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
        /// <summary>
        /// Same tags, types and defaults as FBStatusResponse, so either class can decode the
        /// other's payload.
        /// </summary>
        [ProtoContract(Name = @"FBStatusByIdResponse")]
        [System.Serializable]
        public class FBStatusByIdResponse : global::ProtoBuf.IExtensible
        {
            private EFBStatus _status;
            private UserProfile _userProfile = null;

            [ProtoMember(1, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(EFBStatus.Registered)]
            public EFBStatus status
            {
                get { return _status; }
                set { _status = value; }
            }
            [ProtoMember(2, IsRequired = false, Name = @"userProfile", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue(null)]
            public global::AcierProtocol.UserProfile userProfile
            {
                get { return _userProfile; }
                set { _userProfile = value; }
            }
            /// <summary>
            /// Unknown-field store, created on demand.
            /// </summary>
            private IExtension extensionObject;
            IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        #endregion

    #region InGameStore

    /// <summary>
    /// Requests an in-game item by id for a receiver, with the costs given as a nested Resources
    /// message. An empty receiverId and a null costs are both omitted when written.
    /// </summary>
    [ProtoContract(Name = @"PurchaseInGameItemRequest")]
    [System.Serializable]
    public class PurchaseInGameItemRequest : global::ProtoBuf.IExtensible
    {
        private string _itemId = "";
        private string _receiverId = "";
        private Resources _costs = null;

        [ProtoMember(1, IsRequired = false, Name = @"itemId", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"receiverId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string receiverId
        {
            get { return _receiverId; }
            set { _receiverId = value; }
        }

        /// <summary>
        /// When costs is null it is not written, and a reader then leaves it null.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"costs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((string)null)]
        public Resources costs
        {
            get { return _costs; }
            set { _costs = value; }
        }

        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Has no members. Serialized, it is an empty payload unless its extension store picked up
    /// unknown fields, which are then written back.
    /// </summary>
    [ProtoContract(Name = @"PurchaseInGameItemResponse")]
    [System.Serializable]
    public class PurchaseInGameItemResponse : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Names a class type from Assassin.EClassTypeId and a currency. Both initializers match their
    /// DefaultValue attributes, so a request for None paid in HardCurrency encodes to zero bytes
    /// and decodes back to those same values.
    /// </summary>
    [ProtoContract(Name = @"EarlyAccessClassRequest")]
    [System.Serializable]
    public class EarlyAccessClassRequest : global::ProtoBuf.IExtensible
    {
        private Assassin.EClassTypeId _classType = Assassin.EClassTypeId.None;
        /// <summary>
        /// The currency starts as HardCurrency, so callers only set it for another resource type.
        /// </summary>
        private EResourceType _currency = EResourceType.HardCurrency;

        [ProtoMember(1, IsRequired = false, Name = @"classType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
        public Assassin.EClassTypeId classType
        {
            get { return _classType; }
            set { _classType = value; }
        }
        [ProtoMember(2, IsRequired = false, Name = @"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EResourceType.HardCurrency)]
        public EResourceType currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Empty message like PurchaseInGameItemResponse; its only state is the unknown-field store.
    /// </summary>
    [ProtoContract(Name = @"EarlyAccessClassResponse")]
    [System.Serializable]
    public class EarlyAccessClassResponse : global::ProtoBuf.IExtensible
    {
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    #endregion

    #region BLADE Session

    /// <summary>
    /// Carries a store receipt plus transaction and pricing details for verification. All eight
    /// members are strings, costDecimal included, so price text travels as given and these types do
    /// no numeric parsing.
    /// </summary>
    [ProtoContract(Name = @"VerifyReceiptRequest")]
    [System.Serializable]
    public class VerifyReceiptRequest : global::ProtoBuf.IExtensible
    {
        private string _receiptData = "";
        private string _transactionId = "";
        private string _currencyCode = "";
        private string _costDecimal = "";
        private string _formattedPrice = "";
        private string _storeCountry = "";
        private string _deviceId = "";
        /// <summary>
        /// Uses tag 8 with no counterpart in VerifyGoogleReceiptRequest, which stops at tag 7.
        /// </summary>
        private string _originalTransactionId = "";

        [ProtoMember(1, IsRequired = false, Name = @"receiptData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string receiptData
        {
            get { return _receiptData; }
            set { _receiptData = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"transactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string transactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        /// <summary>
        /// Tags 3 to 7 (currency code, cost, formatted price, store country and device id) carry
        /// the same members in VerifyGoogleReceiptRequest.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"currencyCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string currencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"costDecimal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string costDecimal
        {
            get { return _costDecimal; }
            set { _costDecimal = value; }
        }

        [ProtoMember(5, IsRequired = false, Name = @"formattedPrice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string formattedPrice
        {
            get { return _formattedPrice; }
            set { _formattedPrice = value; }
        }

        [ProtoMember(6, IsRequired = false, Name = @"storeCountry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string storeCountry
        {
            get { return _storeCountry; }
            set { _storeCountry = value; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"deviceId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string deviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        [ProtoMember(8, IsRequired = false, Name = @"originalTransactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string originalTransactionId
        {
            get { return _originalTransactionId; }
            set { _originalTransactionId = value; }
        }

        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    }

    /// <summary>
    /// Returns a transaction id at tag 1 and a second id at tag 2. The tag-2 member has the same
    /// name and tag in VerifyGoogleReceiptResponse.
    /// </summary>
    [ProtoContract(Name = @"VerifyReceiptResponse")]
    [System.Serializable]
    public class VerifyReceiptResponse : global::ProtoBuf.IExtensible
    {
        private string _transactionId = "";
        private string _vallaraTransactionId = "";

        [ProtoMember(1, IsRequired = false, Name = @"transactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string transactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"vallaraTransactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string vallaraTransactionId
        {
            get { return _vallaraTransactionId; }
            set { _vallaraTransactionId = value; }
        }

        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Counterpart request for Google purchases. Tags 1 and 2 carry the purchase data and its
    /// signature as strings, where VerifyReceiptRequest has a receipt blob and a transaction id;
    /// tags 3 to 7 mirror that class.
    /// </summary>
    [ProtoContract(Name = @"VerifyGoogleReceiptRequest")]
    [System.Serializable]
    public class VerifyGoogleReceiptRequest : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both values are copied through as strings exactly as the caller sets them.
        /// </summary>
        private string _inAppPurchaseData = "";
        private string _inAppPurchaseSignature = "";
        private string _currencyCode = "";
        private string _costDecimal = "";
        private string _formattedPrice = "";
        private string _storeCountry = "";
        private string _deviceId = "";

        [ProtoMember(1, IsRequired = false, Name = @"inAppPurchaseData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string inAppPurchaseData
        {
            get { return _inAppPurchaseData; }
            set { _inAppPurchaseData = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"inAppPurchaseSignature", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string inAppPurchaseSignature
        {
            get { return _inAppPurchaseSignature; }
            set { _inAppPurchaseSignature = value; }
        }
        [ProtoMember(3, IsRequired = false, Name = @"currencyCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string currencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }
        [ProtoMember(4, IsRequired = false, Name = @"costDecimal", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string costDecimal
        {
            get { return _costDecimal; }
            set { _costDecimal = value; }
        }
        [ProtoMember(5, IsRequired = false, Name = @"formattedPrice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string formattedPrice
        {
            get { return _formattedPrice; }
            set { _formattedPrice = value; }
        }
        [ProtoMember(6, IsRequired = false, Name = @"storeCountry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string storeCountry
        {
            get { return _storeCountry; }
            set { _storeCountry = value; }
        }
        [ProtoMember(7, IsRequired = false, Name = @"deviceId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string deviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Tag 1 is a purchase token string. Because VerifyReceiptResponse also has a string at tag 1,
    /// a payload of that type read as this one puts its transaction id here.
    /// </summary>
    [ProtoContract(Name = @"VerifyGoogleReceiptResponse")]
    [System.Serializable]
    public class VerifyGoogleReceiptResponse : global::ProtoBuf.IExtensible
    {
        private string _purchaseToken = "";
        private string _vallaraTransactionId = "";

        [ProtoMember(1, IsRequired = false, Name = @"purchaseToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string purchaseToken
        {
            get { return _purchaseToken; }
            set { _purchaseToken = value; }
        }
        [ProtoMember(2, IsRequired = false, Name = @"vallaraTransactionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string vallaraTransactionId
        {
            get { return _vallaraTransactionId; }
            set { _vallaraTransactionId = value; }
        }

        /// <summary>
        /// Unknown-field store, created on demand.
        /// </summary>
        private IExtension extensionObject;
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

#endregion
}
