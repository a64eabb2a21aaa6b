/*
 * Declares protobuf-net message contracts that pair a request with a response for registration,
 * login, profile fetch, settings and name changes, and opening, inspecting and ending missions.
 * Each property is bound to a fixed wire tag by ProtoMember, and peers match fields by that
 * number, not by name or declaration order, so changing a tag breaks compatibility with anything
 * using the old one. Every class implements IExtensible, so fields with tags it does not map are
 * kept instead of dropped. Scalar and string members carry DefaultValue attributes that let
 * protobuf-net omit unchanged values. Array members copy incoming arrays into storage they own.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RegisterUserRequest")]
  public partial class RegisterUserRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// _trackingDeviceInfo and _trackingAppInfo have no initializer, so they start null.
    /// protobuf-net writes nothing for a null message member, so tags 3 and 4 appear only after a
    /// caller assigns an object.
    /// </summary>
    private TrackingDeviceInfo _trackingDeviceInfo;
    private TrackingAppInfo _trackingAppInfo;
    /// <summary>
    /// No initializer, so a fresh instance holds the zero member of ELanguages. Whether that equals
    /// the AlvoRia default on the locale property depends on how the enum is numbered.
    /// </summary>
    private AcierProtocol.ELanguages _locale;
    /// <summary>
    /// Starts as "" rather than null, matching DefaultValue(""), so an unset username is left off
    /// the wire. The same pairing of initializer and attribute holds for every string member in
    /// these classes.
    /// </summary>
    private string _username = "";
    /// <summary>
    /// Tag 1 carrying a length-delimited string gives the one-byte field key (1 &lt;&lt; 3) | 2 =
    /// 0x0A.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string username
    {
      get { return _username; }
      // Accepts null. protobuf-net writes nothing for a null string, so the receiving instance
      // keeps its "" initializer, and the null is not seen on the other side.
      set { _username = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    /// <summary>
    /// The DefaultValue here is null, the default of a reference type, so it changes nothing beyond
    /// protobuf-net already skipping null members.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"trackingDeviceInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrackingDeviceInfo))]
    public AcierProtocol.TrackingDeviceInfo trackingDeviceInfo
    {
      get { return _trackingDeviceInfo; }
      set { _trackingDeviceInfo = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"trackingAppInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrackingAppInfo))]
    public AcierProtocol.TrackingAppInfo trackingAppInfo
    {
      get { return _trackingAppInfo; }
      set { _trackingAppInfo = value; }
    }
    /// <summary>
    /// vallaraFederatedId and vallaraPushToken are opaque strings to this class. Like the other
    /// strings, each is omitted while it is empty.
    /// </summary>
    private string _vallaraFederatedId = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"vallaraFederatedId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string vallaraFederatedId
    {
      get { return _vallaraFederatedId; }
      set { _vallaraFederatedId = value; }
    }
    private string _vallaraPushToken = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"vallaraPushToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string vallaraPushToken
    {
      get { return _vallaraPushToken; }
      set { _vallaraPushToken = value; }
    }
    /// <summary>
    /// protobuf-net leaves the field out when the value equals AlvoRia, so a reader that finds no
    /// tag 7 must treat the locale as AlvoRia.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"locale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.ELanguages.AlvoRia)]
    public AcierProtocol.ELanguages locale
    {
      // TwosComplement sends the enum's integer as a plain varint. A member numbered 3 costs one
      // value byte after the key, and a negative member would cost ten.
      get { return _locale; }
      set { _locale = value; }
    }
    /// <summary>
    /// Starts as an empty array, not null, so callers can read Length or iterate before any event
    /// is assigned. An empty array writes no elements, so this repeated member needs no
    /// DefaultValue.
    /// </summary>
    private AcierProtocol.TrackingEvent[] _trackingEvents = new AcierProtocol.TrackingEvent[0];
    /// <summary>
    /// Tag 8 is repeated: each TrackingEvent goes out as its own tag-8 entry with no count prefix,
    /// and the order of entries follows the array.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, Name=@"trackingEvents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.TrackingEvent[] trackingEvents
    {
      get { return _trackingEvents; }
      set
      {
        // Resizes the private array to the incoming length and then copies into it, so the
        // property keeps its own array. Later slot assignments in the caller's array do not show
        // here. A null value throws at value.Length before anything changes. An empty array
        // shrinks the store to length zero.
        global::System.Array.Resize<TrackingEvent>(ref _trackingEvents, value.Length);
        // CopyTo copies element by element. If TrackingEvent is a class, both arrays then refer to
        // the same event objects.
        value.CopyTo(_trackingEvents, 0);
      }
    }
    /// <summary>
    /// signedData and signature are two independent strings under tags 9 and 10. Nothing in this
    /// class produces them or checks one against the other.
    /// </summary>
    private string _signedData = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"signedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string signedData
    {
      get { return _signedData; }
      set { _signedData = value; }
    }
    private string _signature = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"signature", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string signature
    {
      get { return _signature; }
      set { _signature = value; }
    }
    /// <summary>
    /// Holds fields read from the wire whose tags no member here maps, so they are written back out
    /// when this object is serialized again. It stays null until protobuf-net requests it with
    /// createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Delegates to Extensible.GetExtensionObject. That call creates the store in extensionObject
    /// when createIfMissing is true, and otherwise returns whatever is already there, possibly
    /// null. Because the method is implemented explicitly, it is reachable only through the
    /// IExtensible interface.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RegisterUserResponse")]
  public partial class RegisterUserResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This is the single mapped member. A response whose identity is still "" therefore writes no
    /// mapped bytes at all.
    /// </summary>
    private string _identity = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"identity", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string identity
    {
      get { return _identity; }
      set { _identity = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AuthAccountRequest")]
  public partial class AuthAccountRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Declares its fields up front but mirrors RegisterUserRequest tag for tag up to 7. Here
    /// firstAuth takes tag 8, which pushes trackingEvents, signedData and signature to 9, 10 and
    /// 11. Code that copies between the two messages must go by property, not by tag number.
    /// </summary>
    private string _username = "";
    private TrackingDeviceInfo _trackingDeviceInfo;
    private TrackingAppInfo _trackingAppInfo;
    private AcierProtocol.ELanguages _locale;
    /// <summary>
    /// Starts false, matching DefaultValue(false), so only a true firstAuth is written under tag 8.
    /// </summary>
    private bool _firstAuth;
    /// <summary>
    /// Starts empty for the same reason as in RegisterUserRequest, so reading trackingEvents before
    /// assignment never yields null.
    /// </summary>
    private AcierProtocol.TrackingEvent[] _trackingEvents = new AcierProtocol.TrackingEvent[0];

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string username
    {
      get { return _username; }
      set { _username = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"trackingDeviceInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrackingDeviceInfo))]
    public AcierProtocol.TrackingDeviceInfo trackingDeviceInfo
    {
      get { return _trackingDeviceInfo; }
      set { _trackingDeviceInfo = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"trackingAppInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrackingAppInfo))]
    public AcierProtocol.TrackingAppInfo trackingAppInfo
    {
      get { return _trackingAppInfo; }
      set { _trackingAppInfo = value; }
    }
    private string _vallaraFederatedId = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"vallaraFederatedId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string vallaraFederatedId
    {
      get { return _vallaraFederatedId; }
      set { _vallaraFederatedId = value; }
    }
    private string _vallaraPushToken = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"vallaraPushToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string vallaraPushToken
    {
      get { return _vallaraPushToken; }
      set { _vallaraPushToken = value; }
    }
    /// <summary>
    /// An absent tag 7 is read back as AlvoRia, the declared default. This is not necessarily the
    /// zero member that a fresh instance holds.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"locale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.ELanguages.AlvoRia)]
    public AcierProtocol.ELanguages locale
    {
      get { return _locale; }
      set { _locale = value; }
    }
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"firstAuth", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool firstAuth
    {
      get { return _firstAuth; }
      set { _firstAuth = value; }
    }
    [global::ProtoBuf.ProtoMember(9, Name=@"trackingEvents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.TrackingEvent[] trackingEvents
    {
      get { return _trackingEvents; }
      set
      {
        // Same copy-into-own-array setter as in RegisterUserRequest: a null value throws, and an
        // equal length reuses the existing array before the copy.
        global::System.Array.Resize<TrackingEvent>(ref _trackingEvents, value.Length);
        value.CopyTo(_trackingEvents, 0);
      }
    }
    private string _signedData = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"signedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string signedData
    {
      get { return _signedData; }
      set { _signedData = value; }
    }
    private string _signature = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"signature", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string signature
    {
      get { return _signature; }
      set { _signature = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Each message instance owns its own extensionObject, so unmapped fields read into one object
    /// do not appear on another.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AuthAccountResponse")]
  public partial class AuthAccountResponse : global::ProtoBuf.IExtensible
  {
    private string _identity = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"identity", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string identity
    {
      get { return _identity; }
      set { _identity = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserProfileRequest")]
  public partial class GetUserProfileRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Every need flag starts true and declares DefaultValue(true), so a fresh request asks for all
    /// sections and only flags turned off go on the wire. A request with nothing turned off and no
    /// extension data serializes to zero bytes.
    /// </summary>
    private bool _needInventory = true;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"needInventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needInventory
    {
      get { return _needInventory; }
      set { _needInventory = value; }
    }
    private bool _needAssassins = true;
    /// <summary>
    /// The tags in this message are 1 and 3 through 12. Tag 2 is held by no member, so a new flag
    /// needs a number that none of these uses.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"needAssassins", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needAssassins
    {
      get { return _needAssassins; }
      set { _needAssassins = value; }
    }
    private bool _needResources = true;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"needResources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needResources
    {
      get { return _needResources; }
      set { _needResources = value; }
    }
    /// <summary>
    /// Worked example: setting only needMissions to false writes the key (5 &lt;&lt; 3) | 0 = 0x28
    /// followed by 0x00, two bytes in all.
    /// </summary>
    private bool _needMissions = true;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"needMissions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needMissions
    {
      get { return _needMissions; }
      set { _needMissions = value; }
    }
    private bool _needCounter = true;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"needCounter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needCounter
    {
      get { return _needCounter; }
      set { _needCounter = value; }
    }
    private bool _needAchievements = true;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"needAchievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needAchievements
    {
      get { return _needAchievements; }
      set { _needAchievements = value; }
    }
    private bool _needTutorial = true;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"needTutorial", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needTutorial
    {
      get { return _needTutorial; }
      set { _needTutorial = value; }
    }
    private bool _needEntitlements = true;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"needEntitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needEntitlements
    {
      get { return _needEntitlements; }
      set { _needEntitlements = value; }
    }
    private bool _needUserSettings = true;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"needUserSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needUserSettings
    {
      get { return _needUserSettings; }
      set { _needUserSettings = value; }
    }
    private bool _needProgressionQuests = true;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"needProgressionQuests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needProgressionQuests
    {
      get { return _needProgressionQuests; }
      set { _needProgressionQuests = value; }
    }
    private bool _needEventsProgress = true;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"needEventsProgress", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(true)]
    public bool needEventsProgress
    {
      get { return _needEventsProgress; }
      set { _needEventsProgress = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserProfileResponse")]
  public partial class GetUserProfileResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Maps no tag in this body, so every field a peer sends is kept in extensionObject by
    /// protobuf-net and written back unchanged if the object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ModifyUserSettingsRequest")]
  public partial class ModifyUserSettingsRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts empty so callers can read it before assignment. The setter below resizes and copies,
    /// so this array is never the caller's array.
    /// </summary>
    private AcierProtocol.PushNotificationSetting[] _pushNotificationSettings = new AcierProtocol.PushNotificationSetting[0];

    [global::ProtoBuf.ProtoMember(1, Name=@"pushNotificationSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.PushNotificationSetting[] pushNotificationSettings
    {
      get { return _pushNotificationSettings; }
      set
      {
        // A null value throws here before the stored settings are touched. When the lengths
        // already match, Array.Resize keeps the existing array and CopyTo overwrites its slots.
        global::System.Array.Resize<PushNotificationSetting>(ref _pushNotificationSettings, value.Length);
        value.CopyTo(_pushNotificationSettings, 0);
      }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ModifyUserSettingsResponse")]
  public partial class ModifyUserSettingsResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Carries no mapped fields. An instance holding no extension data serializes to zero bytes.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ModifyProfileNameRequest")]
  public partial class ModifyProfileNameRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Tags are not in declaration order: origin is 4, forceFacebookLinkToCurrent 5,
    /// weiboAccessToken 6 and socialNetwork 7. Only those numbers identify the fields on the wire,
    /// so reordering declarations is harmless but renumbering is not.
    /// </summary>
    private string _username = "";
    /// <summary>
    /// The three access tokens are independent strings. Nothing in this class ties the filled one
    /// to the socialNetwork value.
    /// </summary>
    private string _fbAccessToken = "";
    private string _uplayAccessToken = "";
    private string _weiboAccessToken = "";
    /// <summary>
    /// Starts at Facebook, the same value as its DefaultValue, so an unassigned socialNetwork is
    /// not written and a reader's fresh instance also holds Facebook.
    /// </summary>
    private AcierProtocol.ESocialNetwork _socialNetwork = AcierProtocol.ESocialNetwork.Facebook;
    /// <summary>
    /// No initializer, so this starts at the zero member of EModuleOrigin, while the serializer
    /// omits origin only when it equals ModuleOrigin_DailyReward. The two match only if that member
    /// is numbered zero.
    /// </summary>
    private AcierProtocol.EModuleOrigin _origin;
    /// <summary>
    /// Starts false, so only a true value is written under tag 5.
    /// </summary>
    private bool _forceFacebookLinkToCurrent;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string username
    {
      get { return _username; }
      set { _username = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fbAccessToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string fbAccessToken
    {
      get { return _fbAccessToken; }
      set { _fbAccessToken = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"uplayAccessToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string uplayAccessToken
    {
      get { return _uplayAccessToken; }
      set { _uplayAccessToken = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"weiboAccessToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string weiboAccessToken
    {
      get { return _weiboAccessToken; }
      set { _weiboAccessToken = value; }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"socialNetwork", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ESocialNetwork.Facebook)]
    public AcierProtocol.ESocialNetwork socialNetwork
    {
      get { return _socialNetwork; }
      set { _socialNetwork = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"origin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EModuleOrigin.ModuleOrigin_DailyReward)]
    public AcierProtocol.EModuleOrigin origin
    {
      get { return _origin; }
      set { _origin = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"forceFacebookLinkToCurrent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool forceFacebookLinkToCurrent
    {
      get { return _forceFacebookLinkToCurrent; }
      set { _forceFacebookLinkToCurrent = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ModifyProfileNameResponse")]
  public partial class ModifyProfileNameResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// username and password come back as plain strings under tags 1 and 2. Either one stays off
    /// the wire while it is "".
    /// </summary>
    private string _username = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string username
    {
      get { return _username; }
      set { _username = value; }
    }
    private string _password = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string password
    {
      get { return _password; }
      set { _password = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OpenMissionRequest")]
  public partial class OpenMissionRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The four id strings start as "", so any that are not set are omitted rather than sent as
    /// empty values.
    /// </summary>
    private string _assassinId = "";
    private string _campaignId = "";
    private string _missionId = "";
    private string _hirelingId = "";
    /// <summary>
    /// Starts false, matching its DefaultValue, so only retry = true is written under tag 5.
    /// </summary>
    private bool _retry;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string assassinId
    {
      get { return _assassinId; }
      set { _assassinId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string campaignId
    {
      get { return _campaignId; }
      set { _campaignId = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string missionId
    {
      get { return _missionId; }
      set { _missionId = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hirelingId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string hirelingId
    {
      get { return _hirelingId; }
      set { _hirelingId = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"retry", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool retry
    {
      get { return _retry; }
      set { _retry = value; }
    }
    /// <summary>
    /// rank uses TwosComplement, a plain varint. Rank 0 is skipped as the default. Rank 7 costs the
    /// key byte (6 &lt;&lt; 3) | 0 = 0x30 plus one value byte. A negative rank costs ten value
    /// bytes.
    /// </summary>
    private int _rank;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OpenMissionResponse")]
  public partial class OpenMissionResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts null and is skipped while null, so a response with no token carries no mapped bytes.
    /// </summary>
    private AcierProtocol.MissionToken _missionToken;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.MissionToken))]
    public AcierProtocol.MissionToken missionToken
    {
      get { return _missionToken; }
      set { _missionToken = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMissionInfoRequest")]
  public partial class GetMissionInfoRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Carries the same ids as OpenMissionRequest but has no retry, so rank sits at tag 5 here
    /// instead of 6. Mapping one message onto the other must go by property, not by tag.
    /// </summary>
    private string _assassinId = "";
    private string _campaignId = "";
    private string _missionId = "";
    private string _hirelingId = "";
    /// <summary>
    /// Rank 0 is not written. A rank of 3 goes out as the key (5 &lt;&lt; 3) | 0 = 0x28 followed by
    /// 0x03.
    /// </summary>
    private int _rank;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string assassinId
    {
      get { return _assassinId; }
      set { _assassinId = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string campaignId
    {
      get { return _campaignId; }
      set { _campaignId = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string missionId
    {
      get { return _missionId; }
      set { _missionId = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hirelingId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string hirelingId
    {
      get { return _hirelingId; }
      set { _hirelingId = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMissionInfoResponse")]
  public partial class GetMissionInfoResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Both members use tags above 15, so each field key takes two varint bytes. For example, tag
    /// 18 with a length-delimited payload gives (18 &lt;&lt; 3) | 2 = 146, written as 0x92 0x01.
    /// </summary>
    private MissionGoals _missionGoals;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"missionGoals", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(MissionGoals))]
    public MissionGoals missionGoals
    {
      get { return _missionGoals; }
      set { _missionGoals = value; }
    }
    /// <summary>
    /// Starts null and is not written until assigned. A reader should expect missionRewardPreview
    /// to be null whenever tag 19 is absent.
    /// </summary>
    private MissionReward _missionRewardPreview;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"missionRewardPreview", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(MissionReward))]
    public MissionReward missionRewardPreview
    {
      get { return _missionRewardPreview; }
      set { _missionRewardPreview = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndMissionRequest")]
  public partial class EndMissionRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// missionToken is a plain string here, whereas OpenMissionResponse carries a MissionToken
    /// object under the same name. Nothing in these classes converts one into the other.
    /// </summary>
    private string _missionToken = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string missionToken
    {
      get { return _missionToken; }
      set { _missionToken = value; }
    }
    /// <summary>
    /// Starts false, and default(bool) is also false, so won = false writes no tag 2 and only won =
    /// true costs bytes.
    /// </summary>
    private bool _won;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"won", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool won
    {
      get { return _won; }
      set { _won = value; }
    }
    /// <summary>
    /// Null until assigned. A null missionResult is left off the wire entirely.
    /// </summary>
    private AcierProtocol.MissionResult _missionResult;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.MissionResult))]
    public AcierProtocol.MissionResult missionResult
    {
      get { return _missionResult; }
      set { _missionResult = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EndMissionResponse")]
  public partial class EndMissionResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This is the only mapped member. A response whose reward is still null serializes with no
    /// mapped fields.
    /// </summary>
    private AcierProtocol.MissionReward _missionReward;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.MissionReward))]
    public AcierProtocol.MissionReward missionReward
    {
      get { return _missionReward; }
      set { _missionReward = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
