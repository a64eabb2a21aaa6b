namespace AcierProtocol
{
  /// <summary>
  /// The Serializable attribute and the protobuf-net contract work independently of each other. The
  /// first lets runtime serializers such as BinaryFormatter handle the type. The second makes
  /// protobuf-net map each ProtoMember-marked property to its field number. The contract Name only
  /// labels the message in schema output and is never written into the encoded bytes, so renaming
  /// it leaves the wire format unchanged.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Response")]
  public class Response : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net builds a Response through this parameterless constructor and then fills in
    /// whichever fields arrive. Any member absent from the input keeps its initializer value: empty
    /// string for the text fields, null for nested messages and zero for the time value. Removing
    /// this constructor, or giving it required parameters, would stop protobuf-net's default
    /// construction path from creating the object.
    /// </summary>
    public Response() {}
    
    /// <summary>
    /// The empty-string initializer matches the DefaultValue("") below. Because of that,
    /// protobuf-net skips the field when writing while it still holds "", and the field reads back
    /// as "" when the input omits it. So an explicitly empty token and an absent one encode to the
    /// same bytes, and a reader cannot tell them apart.
    /// </summary>
    private string _sessionToken = "";
    /// <summary>
    /// Field number 1 holding a length-delimited string gives a key of 1*8+2 = 10, which is a
    /// single byte on the wire. Fields are identified by these numbers, not by names or declaration
    /// order. Changing the number breaks compatibility with any peer that still reads field 1 as
    /// the session token.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sessionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sessionToken
    {
      // The getter returns whatever was last stored, including null if a caller assigned null
      // through the setter. protobuf-net omits a null string when writing, so null and "" both
      // produce no bytes for this field. After a round trip, an assigned null therefore comes back
      // as "".
      get { return _sessionToken; }
      set { _sessionToken = value; }
    }
    /// <summary>
    /// Nested messages start as null and stay null unless the input carries field 2. A field 2 that
    /// is present but zero-length still yields a new, empty Error instance. Callers should
    /// therefore test for null, not for contents, to learn whether an error was sent at all.
    /// </summary>
    private AcierProtocol.Error _error = null;
    /// <summary>
    /// The key for field 2 is 2*8+2 = 18. If field 2 appears more than once in one input, protobuf
    /// merge rules fold the later occurrence into the object built from the earlier one instead of
    /// replacing it. Scalar members set in both copies take the later value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"error", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.Error))]
    public AcierProtocol.Error error
    {
      // Reading this property never allocates anything. An unset error stays null, so code that
      // dereferences it directly throws NullReferenceException on every successful reply that
      // carries no error.
      get { return _error; }
      set { _error = value; }
    }
    /// <summary>
    /// This field follows the same default handling as the session token: "" is both the initial
    /// value and the declared default, so "" is never emitted. When a string field repeats within
    /// one input, the last occurrence wins, unlike the message-typed fields, which merge.
    /// </summary>
    private string _userProfileHash = "";
    /// <summary>
    /// Field 3 has key 3*8+2 = 26. Like every field numbered 1 to 15, it fits in a single key byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userProfileHash", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string userProfileHash
    {
      get { return _userProfileHash; }
      set { _userProfileHash = value; }
    }
    /// <summary>
    /// The profile object and the hash string above travel as two separate fields. Nothing in this
    /// class ties one to the other or checks that they agree, so either may arrive without the
    /// other, or both may arrive with contents that do not correspond.
    /// </summary>
    private AcierProtocol.UserProfile _userProfile = null;
    /// <summary>
    /// Field 4 has key 34. protobuf-net writes the nested profile as a length-prefixed block, so a
    /// reader that does not understand its contents can still skip over it by its length.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userProfile", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UserProfile))]
    public AcierProtocol.UserProfile userProfile
    {
      get { return _userProfile; }
      set { _userProfile = value; }
    }
    /// <summary>
    /// This token uses the same empty-string default as the other text fields. Assigning "" before
    /// sending is therefore the same as never setting it.
    /// </summary>
    private string _requestToken = "";
    /// <summary>
    /// Field 5 has key 5*8+2 = 42, a single byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"requestToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string requestToken
    {
      get { return _requestToken; }
      set { _requestToken = value; }
    }
    /// <summary>
    /// Field numbers jump from 5 to 7 here. Protobuf does not require consecutive numbers. If the
    /// input carries a number that no property in this class declares, it is kept by the extension
    /// object at the end of the class rather than dropped.
    /// </summary>
    private AcierProtocol.EventTrigger _eventTrigger = null;
    /// <summary>
    /// Field 7 has key 58. The trigger object is independent of the events object below; the two
    /// can be present in any combination.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"eventTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.EventTrigger))]
    public AcierProtocol.EventTrigger eventTrigger
    {
      get { return _eventTrigger; }
      set { _eventTrigger = value; }
    }
    /// <summary>
    /// This member starts as null like the other nested messages. When field 8 repeats in one
    /// input, the second copy merges into the first, so any list inside Events grows by
    /// concatenation rather than being replaced.
    /// </summary>
    private AcierProtocol.Events _events = null;
    /// <summary>
    /// Field 8 has key 8*8+2 = 66, still a single byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"events", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.Events))]
    public AcierProtocol.Events events
    {
      get { return _events; }
      set { _events = value; }
    }
    /// <summary>
    /// The time value starts at zero, and with DefaultValue(0) a zero is never written. A server
    /// time of exactly 0 therefore cannot be told apart from no time being sent at all.
    /// </summary>
    private long _serverTime = default(long);
    /// <summary>
    /// ZigZag maps signed values onto unsigned ones before varint encoding: 0→0, -1→1, 1→2, -2→3.
    /// This keeps small negative numbers short: -1 takes one byte, where a plain varint would take
    /// ten. The key uses wire type 0, giving 9*8+0 = 72. Both sides must agree on ZigZag, because
    /// the same bytes decode to different numbers otherwise; for example, a raw varint 1 reads as
    /// -1 under ZigZag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long serverTime
    {
      // Values from -64 to 63 zigzag to at most 127 and fit in one byte, while 64 becomes 128 and
      // needs two. Values of extreme magnitude, such as long.MinValue or long.MaxValue, map to
      // near ulong.MaxValue and take the full ten bytes. No overflow occurs, because the mapping
      // covers every long.
      get { return _serverTime; }
      set { _serverTime = value; }
    }
    /// <summary>
    /// From here on, each member carries the reply to one kind of operation. They are numbered in
    /// bands of one hundred whose names share a theme, for example missions in the 200s, assassins
    /// in the 400s and mail in the 1000s. Nothing in this class limits how many of them are
    /// non-null at once, so a reader must test each one it cares about.
    /// </summary>
    private AcierProtocol.RegisterUserResponse _registerUserResponse = null;
    /// <summary>
    /// Field 100 is past 15, so its key 100*8+2 = 802 needs two varint bytes, 0xA2 0x06. Every
    /// field numbered 16 to 2047 costs two key bytes, and from 2048 upward the key costs three.
    /// </summary>
    [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"registerUserResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RegisterUserResponse))]
    public AcierProtocol.RegisterUserResponse registerUserResponse
    {
      // An absent sub-response is simply null, and the getter does not create one. Callers that
      // dereference it without a check throw NullReferenceException.
      get { return _registerUserResponse; }
      set { _registerUserResponse = value; }
    }
    private AcierProtocol.AuthAccountResponse _authAccountResponse = null;
    /// <summary>
    /// Field 102 has key 818, two bytes. It is separate from registration at 100, so a reader
    /// expecting one of the two replies will not find it under the other number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(102, IsRequired = false, Name=@"authAccountResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.AuthAccountResponse))]
    public AcierProtocol.AuthAccountResponse authAccountResponse
    {
      get { return _authAccountResponse; }
      set { _authAccountResponse = value; }
    }
    /// <summary>
    /// This sub-response can sit beside the top-level userProfile at field 4. Both may be set in
    /// one message, and this class gives no rule for which one a reader should prefer.
    /// </summary>
    private AcierProtocol.GetUserProfileResponse _getUserProfileResponse = null;
    [global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"getUserProfileResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetUserProfileResponse))]
    public AcierProtocol.GetUserProfileResponse getUserProfileResponse
    {
      get { return _getUserProfileResponse; }
      set { _getUserProfileResponse = value; }
    }
    private AcierProtocol.ModifyProfileNameResponse _modifyProfileNameResponse = null;
    [global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"modifyProfileNameResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ModifyProfileNameResponse))]
    public AcierProtocol.ModifyProfileNameResponse modifyProfileNameResponse
    {
      get { return _modifyProfileNameResponse; }
      set { _modifyProfileNameResponse = value; }
    }
    private AcierProtocol.FBStatusResponse _fbStatusResponse = null;
    /// <summary>
    /// Field 106 has key 106*8+2 = 850, encoded as 0xD2 0x06 (82 with the continuation bit set,
    /// then 6).
    /// </summary>
    [global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"fbStatusResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.FBStatusResponse))]
    public AcierProtocol.FBStatusResponse fbStatusResponse
    {
      get { return _fbStatusResponse; }
      set { _fbStatusResponse = value; }
    }
    private AcierProtocol.FBStatusByIdResponse _fbStatusByIdResponse = null;
    /// <summary>
    /// The status-by-id reply uses its own number, 108, rather than sharing 106. A handler that
    /// checks only one of the two properties misses replies sent under the other.
    /// </summary>
    [global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"fbStatusByIdResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.FBStatusByIdResponse))]
    public AcierProtocol.FBStatusByIdResponse fbStatusByIdResponse
    {
      get { return _fbStatusByIdResponse; }
      set { _fbStatusByIdResponse = value; }
    }
    private AcierProtocol.ModifyUserSettingsResponse _modifyUserSettingsResponse = null;
    [global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"modifyUserSettingsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ModifyUserSettingsResponse))]
    public AcierProtocol.ModifyUserSettingsResponse modifyUserSettingsResponse
    {
      get { return _modifyUserSettingsResponse; }
      set { _modifyUserSettingsResponse = value; }
    }
    private AcierProtocol.GetQualitySettingsResponse _getQualitySettingsResponse = null;
    /// <summary>
    /// Field 110 is the last number in the 100 band declared in this class. Its key 882 is still
    /// two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"getQualitySettingsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetQualitySettingsResponse))]
    public AcierProtocol.GetQualitySettingsResponse getQualitySettingsResponse
    {
      get { return _getQualitySettingsResponse; }
      set { _getQualitySettingsResponse = value; }
    }
    private AcierProtocol.DiscoveryServiceResponse _discoveryServiceResponse = null;
    /// <summary>
    /// The 150s start a second band after the account fields. Field 150 has key 1202, which is two
    /// bytes (0xB2 0x09).
    /// </summary>
    [global::ProtoBuf.ProtoMember(150, IsRequired = false, Name=@"discoveryServiceResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.DiscoveryServiceResponse))]
    public AcierProtocol.DiscoveryServiceResponse discoveryServiceResponse
    {
      get { return _discoveryServiceResponse; }
      set { _discoveryServiceResponse = value; }
    }
    private AcierProtocol.GetTwitterTimelineResponse _getTwitterTimelineResponse = null;
    [global::ProtoBuf.ProtoMember(151, IsRequired = false, Name=@"getTwitterTimelineResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetTwitterTimelineResponse))]
    public AcierProtocol.GetTwitterTimelineResponse getTwitterTimelineResponse
    {
      get { return _getTwitterTimelineResponse; }
      set { _getTwitterTimelineResponse = value; }
    }
    private AcierProtocol.OpenMissionResponse _openMissionResponse = null;
    /// <summary>
    /// The mission replies begin at 200, with key 1602. As with every nested message here, a
    /// zero-length field still produces a non-null, empty object.
    /// </summary>
    [global::ProtoBuf.ProtoMember(200, IsRequired = false, Name=@"openMissionResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.OpenMissionResponse))]
    public AcierProtocol.OpenMissionResponse openMissionResponse
    {
      get { return _openMissionResponse; }
      set { _openMissionResponse = value; }
    }
    private AcierProtocol.EndMissionResponse _endMissionResponse = null;
    /// <summary>
    /// The opening and ending replies are separate fields. Both could appear in a single Response,
    /// and nothing here orders them or rejects that case.
    /// </summary>
    [global::ProtoBuf.ProtoMember(201, IsRequired = false, Name=@"endMissionResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.EndMissionResponse))]
    public AcierProtocol.EndMissionResponse endMissionResponse
    {
      get { return _endMissionResponse; }
      set { _endMissionResponse = value; }
    }
    private AcierProtocol.GetMissionInfoResponse _getMissionInfoResponse = null;
    [global::ProtoBuf.ProtoMember(202, IsRequired = false, Name=@"getMissionInfoResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetMissionInfoResponse))]
    public AcierProtocol.GetMissionInfoResponse getMissionInfoResponse
    {
      get { return _getMissionInfoResponse; }
      set { _getMissionInfoResponse = value; }
    }
    private AcierProtocol.ShareMissionResponse _shareMissionResponse = null;
    [global::ProtoBuf.ProtoMember(204, IsRequired = false, Name=@"shareMissionResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ShareMissionResponse))]
    public AcierProtocol.ShareMissionResponse shareMissionResponse
    {
      get { return _shareMissionResponse; }
      set { _shareMissionResponse = value; }
    }
    private AcierProtocol.RefreshMissionListResponse _refreshMissionListResponse = null;
    /// <summary>
    /// Numbers 204, 206 and 207 skip 203 and 205. An input carrying an undeclared number in this
    /// band is stored as an extension and does not set any of these properties.
    /// </summary>
    [global::ProtoBuf.ProtoMember(206, IsRequired = false, Name=@"refreshMissionListResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RefreshMissionListResponse))]
    public AcierProtocol.RefreshMissionListResponse refreshMissionListResponse
    {
      get { return _refreshMissionListResponse; }
      set { _refreshMissionListResponse = value; }
    }
    private AcierProtocol.ReviveResponse _reviveResponse = null;
    [global::ProtoBuf.ProtoMember(207, IsRequired = false, Name=@"reviveResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ReviveResponse))]
    public AcierProtocol.ReviveResponse reviveResponse
    {
      get { return _reviveResponse; }
      set { _reviveResponse = value; }
    }
    private AcierProtocol.EquipElementResponse _equipElementResponse = null;
    /// <summary>
    /// The item band starts at 300, with key 2402, still two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(300, IsRequired = false, Name=@"equipElementResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.EquipElementResponse))]
    public AcierProtocol.EquipElementResponse equipElementResponse
    {
      get { return _equipElementResponse; }
      set { _equipElementResponse = value; }
    }
    private AcierProtocol.UnequipElementResponse _unequipElementResponse = null;
    [global::ProtoBuf.ProtoMember(302, IsRequired = false, Name=@"unequipElementResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UnequipElementResponse))]
    public AcierProtocol.UnequipElementResponse unequipElementResponse
    {
      get { return _unequipElementResponse; }
      set { _unequipElementResponse = value; }
    }
    private AcierProtocol.SellItemResponse _sellItemResponse = null;
    [global::ProtoBuf.ProtoMember(303, IsRequired = false, Name=@"sellItemResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SellItemResponse))]
    public AcierProtocol.SellItemResponse sellItemResponse
    {
      get { return _sellItemResponse; }
      set { _sellItemResponse = value; }
    }
    private AcierProtocol.CreateAssassinResponse _createAssassinResponse = null;
    /// <summary>
    /// The assassin band starts at 400, with key 3202, two bytes (0x82 0x19).
    /// </summary>
    [global::ProtoBuf.ProtoMember(400, IsRequired = false, Name=@"createAssassinResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.CreateAssassinResponse))]
    public AcierProtocol.CreateAssassinResponse createAssassinResponse
    {
      get { return _createAssassinResponse; }
      set { _createAssassinResponse = value; }
    }
    private AcierProtocol.TrainAssassinResponse _trainAssassinResponse = null;
    [global::ProtoBuf.ProtoMember(401, IsRequired = false, Name=@"trainAssassinResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrainAssassinResponse))]
    public AcierProtocol.TrainAssassinResponse trainAssassinResponse
    {
      get { return _trainAssassinResponse; }
      set { _trainAssassinResponse = value; }
    }
    private AcierProtocol.TrainAssassinDuringTutorialResponse _trainAssassinDuringTutorialResponse = null;
    /// <summary>
    /// The tutorial-time training reply uses number 402, distinct from 401 above. A reader looking
    /// only at trainAssassinResponse will not see a reply sent under 402, and vice versa.
    /// </summary>
    [global::ProtoBuf.ProtoMember(402, IsRequired = false, Name=@"trainAssassinDuringTutorialResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.TrainAssassinDuringTutorialResponse))]
    public AcierProtocol.TrainAssassinDuringTutorialResponse trainAssassinDuringTutorialResponse
    {
      get { return _trainAssassinDuringTutorialResponse; }
      set { _trainAssassinDuringTutorialResponse = value; }
    }
    private AcierProtocol.ResetSkillTreeResponse _resetSkillTreeResponse = null;
    [global::ProtoBuf.ProtoMember(403, IsRequired = false, Name=@"resetSkillTreeResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ResetSkillTreeResponse))]
    public AcierProtocol.ResetSkillTreeResponse resetSkillTreeResponse
    {
      get { return _resetSkillTreeResponse; }
      set { _resetSkillTreeResponse = value; }
    }
    private AcierProtocol.SetExtendedClassTypeResponse _setExtendedClassTypeResponse = null;
    [global::ProtoBuf.ProtoMember(404, IsRequired = false, Name=@"setExtendedClassTypeResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SetExtendedClassTypeResponse))]
    public AcierProtocol.SetExtendedClassTypeResponse setExtendedClassTypeResponse
    {
      get { return _setExtendedClassTypeResponse; }
      set { _setExtendedClassTypeResponse = value; }
    }
    private AcierProtocol.UpdateSkillWheelResponse _updateSkillWheelResponse = null;
    [global::ProtoBuf.ProtoMember(405, IsRequired = false, Name=@"updateSkillWheelResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UpdateSkillWheelResponse))]
    public AcierProtocol.UpdateSkillWheelResponse updateSkillWheelResponse
    {
      get { return _updateSkillWheelResponse; }
      set { _updateSkillWheelResponse = value; }
    }
    private AcierProtocol.QuickFinishTrainingResponse _quickFinishTrainingResponse = null;
    /// <summary>
    /// Quick-finish (406) and abort (407) are independent fields. Nothing here prevents both from
    /// being set in the same Response.
    /// </summary>
    [global::ProtoBuf.ProtoMember(406, IsRequired = false, Name=@"quickFinishTrainingResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.QuickFinishTrainingResponse))]
    public AcierProtocol.QuickFinishTrainingResponse quickFinishTrainingResponse
    {
      get { return _quickFinishTrainingResponse; }
      set { _quickFinishTrainingResponse = value; }
    }
    private AcierProtocol.AbortTrainingResponse _abortTrainingResponse = null;
    [global::ProtoBuf.ProtoMember(407, IsRequired = false, Name=@"abortTrainingResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.AbortTrainingResponse))]
    public AcierProtocol.AbortTrainingResponse abortTrainingResponse
    {
      get { return _abortTrainingResponse; }
      set { _abortTrainingResponse = value; }
    }
    private AcierProtocol.UnlockTierResponse _unlockTierResponse = null;
    [global::ProtoBuf.ProtoMember(408, IsRequired = false, Name=@"unlockTierResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UnlockTierResponse))]
    public AcierProtocol.UnlockTierResponse unlockTierResponse
    {
      get { return _unlockTierResponse; }
      set { _unlockTierResponse = value; }
    }
    private AcierProtocol.UnlockPassiveSkillResponse _unlockPassiveSkillResponse = null;
    [global::ProtoBuf.ProtoMember(409, IsRequired = false, Name=@"unlockPassiveSkillResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UnlockPassiveSkillResponse))]
    public AcierProtocol.UnlockPassiveSkillResponse unlockPassiveSkillResponse
    {
      get { return _unlockPassiveSkillResponse; }
      set { _unlockPassiveSkillResponse = value; }
    }
    private AcierProtocol.RemoveHirelingAndMissionResponse _removeHirelingAndMissionResponse = null;
    [global::ProtoBuf.ProtoMember(410, IsRequired = false, Name=@"removeHirelingAndMissionResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RemoveHirelingAndMissionResponse))]
    public AcierProtocol.RemoveHirelingAndMissionResponse removeHirelingAndMissionResponse
    {
      get { return _removeHirelingAndMissionResponse; }
      set { _removeHirelingAndMissionResponse = value; }
    }
    private AcierProtocol.DeleteAssassinResponse _deleteAssassinResponse = null;
    /// <summary>
    /// Field 411 is the highest number in the assassin band. Its key is 411*8+2 = 3290.
    /// </summary>
    [global::ProtoBuf.ProtoMember(411, IsRequired = false, Name=@"deleteAssassinResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.DeleteAssassinResponse))]
    public AcierProtocol.DeleteAssassinResponse deleteAssassinResponse
    {
      get { return _deleteAssassinResponse; }
      set { _deleteAssassinResponse = value; }
    }
    private AcierProtocol.CheatResponse _cheatResponse = null;
    /// <summary>
    /// Field 500 begins another band, with key 4002, still two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(500, IsRequired = false, Name=@"cheatResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.CheatResponse))]
    public AcierProtocol.CheatResponse cheatResponse
    {
      get { return _cheatResponse; }
      set { _cheatResponse = value; }
    }
    private AcierProtocol.UpdateStaticsResponse _updateStaticsResponse = null;
    [global::ProtoBuf.ProtoMember(501, IsRequired = false, Name=@"updateStaticsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.UpdateStaticsResponse))]
    public AcierProtocol.UpdateStaticsResponse updateStaticsResponse
    {
      get { return _updateStaticsResponse; }
      set { _updateStaticsResponse = value; }
    }
    private AcierProtocol.SimulateLootRollResponse _simulateLootRollResponse = null;
    [global::ProtoBuf.ProtoMember(502, IsRequired = false, Name=@"simulateLootRollResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SimulateLootRollResponse))]
    public AcierProtocol.SimulateLootRollResponse simulateLootRollResponse
    {
      get { return _simulateLootRollResponse; }
      set { _simulateLootRollResponse = value; }
    }
    private AcierProtocol.GetStaticsResponse _getStaticsResponse = null;
    /// <summary>
    /// Numbering moves from 502 straight to 603. Fields 603 and 604 each hold their own statics
    /// reply, and either can be null while the other is set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(603, IsRequired = false, Name=@"getStaticsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetStaticsResponse))]
    public AcierProtocol.GetStaticsResponse getStaticsResponse
    {
      get { return _getStaticsResponse; }
      set { _getStaticsResponse = value; }
    }
    private AcierProtocol.GetStaticsMissionGeneratorResponse _getStaticsMissionGeneratorResponse = null;
    [global::ProtoBuf.ProtoMember(604, IsRequired = false, Name=@"getStaticsMissionGeneratorResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetStaticsMissionGeneratorResponse))]
    public AcierProtocol.GetStaticsMissionGeneratorResponse getStaticsMissionGeneratorResponse
    {
      get { return _getStaticsMissionGeneratorResponse; }
      set { _getStaticsMissionGeneratorResponse = value; }
    }
    private AcierProtocol.CheckVersionResponse _checkVersionResponse = null;
    /// <summary>
    /// Field 700 has key 5602. The version-check reply is a nested message like the rest, so an
    /// absent reply reads as null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(700, IsRequired = false, Name=@"checkVersionResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.CheckVersionResponse))]
    public AcierProtocol.CheckVersionResponse checkVersionResponse
    {
      get { return _checkVersionResponse; }
      set { _checkVersionResponse = value; }
    }
    private AcierProtocol.BuyResourcesResponse _buyResourcesResponse = null;
    [global::ProtoBuf.ProtoMember(701, IsRequired = false, Name=@"buyResourcesResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.BuyResourcesResponse))]
    public AcierProtocol.BuyResourcesResponse buyResourcesResponse
    {
      get { return _buyResourcesResponse; }
      set { _buyResourcesResponse = value; }
    }
    private AcierProtocol.GetProductIdentifierResponse _getProductIdentifierResponse = null;
    [global::ProtoBuf.ProtoMember(800, IsRequired = false, Name=@"getProductIdentifierResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetProductIdentifierResponse))]
    public AcierProtocol.GetProductIdentifierResponse getProductIdentifierResponse
    {
      get { return _getProductIdentifierResponse; }
      set { _getProductIdentifierResponse = value; }
    }
    private AcierProtocol.VerifyReceiptResponse _verifyReceiptResponse = null;
    /// <summary>
    /// Two receipt-verification replies use numbers 801 and 802. Each one decodes into its own
    /// property, and a reader must check both to learn whether either arrived.
    /// </summary>
    [global::ProtoBuf.ProtoMember(801, IsRequired = false, Name=@"verifyReceiptResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.VerifyReceiptResponse))]
    public AcierProtocol.VerifyReceiptResponse verifyReceiptResponse
    {
      get { return _verifyReceiptResponse; }
      set { _verifyReceiptResponse = value; }
    }
    private AcierProtocol.VerifyGoogleReceiptResponse _verifyGoogleReceiptResponse = null;
    [global::ProtoBuf.ProtoMember(802, IsRequired = false, Name=@"verifyGoogleReceiptResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.VerifyGoogleReceiptResponse))]
    public AcierProtocol.VerifyGoogleReceiptResponse verifyGoogleReceiptResponse
    {
      get { return _verifyGoogleReceiptResponse; }
      set { _verifyGoogleReceiptResponse = value; }
    }
    private AcierProtocol.PurchaseInGameItemResponse _purchaseInGameItemResponse = null;
    /// <summary>
    /// The purchase band starts at 900, with key 7202, still two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(900, IsRequired = false, Name=@"purchaseInGameItemResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.PurchaseInGameItemResponse))]
    public AcierProtocol.PurchaseInGameItemResponse purchaseInGameItemResponse
    {
      get { return _purchaseInGameItemResponse; }
      set { _purchaseInGameItemResponse = value; }
    }
    private AcierProtocol.PurchaseAssassinSlotResponse _purchaseAssassinSlotResponse = null;
    [global::ProtoBuf.ProtoMember(901, IsRequired = false, Name=@"purchaseAssassinSlotResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.PurchaseAssassinSlotResponse))]
    public AcierProtocol.PurchaseAssassinSlotResponse purchaseAssassinSlotResponse
    {
      get { return _purchaseAssassinSlotResponse; }
      set { _purchaseAssassinSlotResponse = value; }
    }
    private AcierProtocol.PurchaseInventorySlotResponse _purchaseInventorySlotResponse = null;
    [global::ProtoBuf.ProtoMember(902, IsRequired = false, Name=@"purchaseInventorySlotResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.PurchaseInventorySlotResponse))]
    public AcierProtocol.PurchaseInventorySlotResponse purchaseInventorySlotResponse
    {
      get { return _purchaseInventorySlotResponse; }
      set { _purchaseInventorySlotResponse = value; }
    }
    private AcierProtocol.EarlyAccessClassResponse _earlyAccessClassResponse = null;
    /// <summary>
    /// Field 905 comes after 902, skipping 903 and 904. Input under those numbers ends up in the
    /// extension store.
    /// </summary>
    [global::ProtoBuf.ProtoMember(905, IsRequired = false, Name=@"earlyAccessClassResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.EarlyAccessClassResponse))]
    public AcierProtocol.EarlyAccessClassResponse earlyAccessClassResponse
    {
      get { return _earlyAccessClassResponse; }
      set { _earlyAccessClassResponse = value; }
    }
    private AcierProtocol.PurchaseEnergyResponse _purchaseEnergyResponse = null;
    [global::ProtoBuf.ProtoMember(906, IsRequired = false, Name=@"purchaseEnergyResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.PurchaseEnergyResponse))]
    public AcierProtocol.PurchaseEnergyResponse purchaseEnergyResponse
    {
      get { return _purchaseEnergyResponse; }
      set { _purchaseEnergyResponse = value; }
    }
    private AcierProtocol.RerollQuestRewardResponse _rerollQuestRewardResponse = null;
    [global::ProtoBuf.ProtoMember(907, IsRequired = false, Name=@"rerollQuestRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RerollQuestRewardResponse))]
    public AcierProtocol.RerollQuestRewardResponse rerollQuestRewardResponse
    {
      get { return _rerollQuestRewardResponse; }
      set { _rerollQuestRewardResponse = value; }
    }
    private AcierProtocol.RegenerateRankQuestsResponse _regenerateRankQuestsResponse = null;
    [global::ProtoBuf.ProtoMember(908, IsRequired = false, Name=@"regenerateRankQuestsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RegenerateRankQuestsResponse))]
    public AcierProtocol.RegenerateRankQuestsResponse regenerateRankQuestsResponse
    {
      get { return _regenerateRankQuestsResponse; }
      set { _regenerateRankQuestsResponse = value; }
    }
    private AcierProtocol.GetMailHeadersResponse _getMailHeadersResponse = null;
    /// <summary>
    /// The mail band starts at 1000. Its key 8002 encodes as 0xC2 0x3E: 66 with the continuation
    /// bit set, then 62, and 62*128+66 = 8002.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1000, IsRequired = false, Name=@"getMailHeadersResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetMailHeadersResponse))]
    public AcierProtocol.GetMailHeadersResponse getMailHeadersResponse
    {
      get { return _getMailHeadersResponse; }
      set { _getMailHeadersResponse = value; }
    }
    private AcierProtocol.GetMailBodyResponse _getMailBodyResponse = null;
    [global::ProtoBuf.ProtoMember(1001, IsRequired = false, Name=@"getMailBodyResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetMailBodyResponse))]
    public AcierProtocol.GetMailBodyResponse getMailBodyResponse
    {
      get { return _getMailBodyResponse; }
      set { _getMailBodyResponse = value; }
    }
    private AcierProtocol.SendMailResponse _sendMailResponse = null;
    /// <summary>
    /// Numbers 1004 through 1007 are consecutive, each mapping to a separate mail or friend reply.
    /// A single Response can carry several of them at once.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1004, IsRequired = false, Name=@"sendMailResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SendMailResponse))]
    public AcierProtocol.SendMailResponse sendMailResponse
    {
      get { return _sendMailResponse; }
      set { _sendMailResponse = value; }
    }
    private AcierProtocol.DeleteMailsResponse _deleteMailsResponse = null;
    [global::ProtoBuf.ProtoMember(1005, IsRequired = false, Name=@"deleteMailsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.DeleteMailsResponse))]
    public AcierProtocol.DeleteMailsResponse deleteMailsResponse
    {
      get { return _deleteMailsResponse; }
      set { _deleteMailsResponse = value; }
    }
    private AcierProtocol.SendFriendRequestResponse _sendFriendRequestResponse = null;
    [global::ProtoBuf.ProtoMember(1006, IsRequired = false, Name=@"sendFriendRequestResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SendFriendRequestResponse))]
    public AcierProtocol.SendFriendRequestResponse sendFriendRequestResponse
    {
      get { return _sendFriendRequestResponse; }
      set { _sendFriendRequestResponse = value; }
    }
    private AcierProtocol.ProcessMailResponse _processMailResponse = null;
    [global::ProtoBuf.ProtoMember(1007, IsRequired = false, Name=@"processMailResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ProcessMailResponse))]
    public AcierProtocol.ProcessMailResponse processMailResponse
    {
      get { return _processMailResponse; }
      set { _processMailResponse = value; }
    }
    private AcierProtocol.GetMyFriendsResponse _getMyFriendsResponse = null;
    /// <summary>
    /// Field 1100 has key 8802, two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1100, IsRequired = false, Name=@"getMyFriendsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetMyFriendsResponse))]
    public AcierProtocol.GetMyFriendsResponse getMyFriendsResponse
    {
      get { return _getMyFriendsResponse; }
      set { _getMyFriendsResponse = value; }
    }
    private AcierProtocol.RemoveFriendResponse _removeFriendResponse = null;
    [global::ProtoBuf.ProtoMember(1101, IsRequired = false, Name=@"removeFriendResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.RemoveFriendResponse))]
    public AcierProtocol.RemoveFriendResponse removeFriendResponse
    {
      get { return _removeFriendResponse; }
      set { _removeFriendResponse = value; }
    }
    private AcierProtocol.ReadAchievementResponse _readAchievementResponse = null;
    /// <summary>
    /// The achievement replies occupy 1300 to 1302. The key for 1302 is 10418, still below 16384
    /// and therefore two bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1300, IsRequired = false, Name=@"readAchievementResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ReadAchievementResponse))]
    public AcierProtocol.ReadAchievementResponse readAchievementResponse
    {
      get { return _readAchievementResponse; }
      set { _readAchievementResponse = value; }
    }
    private AcierProtocol.ClaimAchievementResponse _claimAchievementResponse = null;
    [global::ProtoBuf.ProtoMember(1301, IsRequired = false, Name=@"claimAchievementResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ClaimAchievementResponse))]
    public AcierProtocol.ClaimAchievementResponse claimAchievementResponse
    {
      get { return _claimAchievementResponse; }
      set { _claimAchievementResponse = value; }
    }
    private AcierProtocol.ReachNewAchievementsResponse _reachNewAchievementsResponse = null;
    [global::ProtoBuf.ProtoMember(1302, IsRequired = false, Name=@"reachNewAchievementsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ReachNewAchievementsResponse))]
    public AcierProtocol.ReachNewAchievementsResponse reachNewAchievementsResponse
    {
      get { return _reachNewAchievementsResponse; }
      set { _reachNewAchievementsResponse = value; }
    }
    private AcierProtocol.GetDailyRewardInfoResponse _getDailyRewardInfoResponse = null;
    /// <summary>
    /// The daily reward replies occupy 1400 to 1402. An absent reply reads as null, not as an empty
    /// object.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1400, IsRequired = false, Name=@"getDailyRewardInfoResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetDailyRewardInfoResponse))]
    public AcierProtocol.GetDailyRewardInfoResponse getDailyRewardInfoResponse
    {
      get { return _getDailyRewardInfoResponse; }
      set { _getDailyRewardInfoResponse = value; }
    }
    private AcierProtocol.HandleDailyRewardResponse _handleDailyRewardResponse = null;
    [global::ProtoBuf.ProtoMember(1401, IsRequired = false, Name=@"handleDailyRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.HandleDailyRewardResponse))]
    public AcierProtocol.HandleDailyRewardResponse handleDailyRewardResponse
    {
      get { return _handleDailyRewardResponse; }
      set { _handleDailyRewardResponse = value; }
    }
    private AcierProtocol.BuyBackDailyRewardResponse _buyBackDailyRewardResponse = null;
    [global::ProtoBuf.ProtoMember(1402, IsRequired = false, Name=@"buyBackDailyRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.BuyBackDailyRewardResponse))]
    public AcierProtocol.BuyBackDailyRewardResponse buyBackDailyRewardResponse
    {
      get { return _buyBackDailyRewardResponse; }
      set { _buyBackDailyRewardResponse = value; }
    }
    private AcierProtocol.SetTutorialStepResponse _setTutorialStepResponse = null;
    /// <summary>
    /// The tutorial replies occupy 1600 to 1602. Field 1600 has key 12802.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1600, IsRequired = false, Name=@"setTutorialStepResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SetTutorialStepResponse))]
    public AcierProtocol.SetTutorialStepResponse setTutorialStepResponse
    {
      get { return _setTutorialStepResponse; }
      set { _setTutorialStepResponse = value; }
    }
    private AcierProtocol.SkipTutorialResponse _skipTutorialResponse = null;
    [global::ProtoBuf.ProtoMember(1601, IsRequired = false, Name=@"skipTutorialResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SkipTutorialResponse))]
    public AcierProtocol.SkipTutorialResponse skipTutorialResponse
    {
      get { return _skipTutorialResponse; }
      set { _skipTutorialResponse = value; }
    }
    private AcierProtocol.SetTutorialFinishedResponse _setTutorialFinishedResponse = null;
    [global::ProtoBuf.ProtoMember(1602, IsRequired = false, Name=@"setTutorialFinishedResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.SetTutorialFinishedResponse))]
    public AcierProtocol.SetTutorialFinishedResponse setTutorialFinishedResponse
    {
      get { return _setTutorialFinishedResponse; }
      set { _setTutorialFinishedResponse = value; }
    }
    private AcierProtocol.OpenMysteryBoxResponse _openMysteryBoxResponse = null;
    /// <summary>
    /// The mystery box replies occupy 1700 to 1702. As with every nested member here, repeated
    /// occurrences of the same number within one input merge.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1700, IsRequired = false, Name=@"openMysteryBoxResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.OpenMysteryBoxResponse))]
    public AcierProtocol.OpenMysteryBoxResponse openMysteryBoxResponse
    {
      get { return _openMysteryBoxResponse; }
      set { _openMysteryBoxResponse = value; }
    }
    private AcierProtocol.ClaimMysteryBoxResponse _claimMysteryBoxResponse = null;
    [global::ProtoBuf.ProtoMember(1701, IsRequired = false, Name=@"claimMysteryBoxResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ClaimMysteryBoxResponse))]
    public AcierProtocol.ClaimMysteryBoxResponse claimMysteryBoxResponse
    {
      get { return _claimMysteryBoxResponse; }
      set { _claimMysteryBoxResponse = value; }
    }
    private AcierProtocol.GetMysteryBoxInfoResponse _getMysteryBoxInfoResponse = null;
    [global::ProtoBuf.ProtoMember(1702, IsRequired = false, Name=@"getMysteryBoxInfoResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetMysteryBoxInfoResponse))]
    public AcierProtocol.GetMysteryBoxInfoResponse getMysteryBoxInfoResponse
    {
      get { return _getMysteryBoxInfoResponse; }
      set { _getMysteryBoxInfoResponse = value; }
    }
    private AcierProtocol.ForgeResponse _forgeResponse = null;
    /// <summary>
    /// The forge replies span 1800 to 1803. The plain and during-tutorial forms have separate
    /// numbers, so each reply lands only in its own property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1800, IsRequired = false, Name=@"forgeResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ForgeResponse))]
    public AcierProtocol.ForgeResponse forgeResponse
    {
      get { return _forgeResponse; }
      set { _forgeResponse = value; }
    }
    private AcierProtocol.ForgeRerollResponse _forgeRerollResponse = null;
    [global::ProtoBuf.ProtoMember(1801, IsRequired = false, Name=@"forgeRerollResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ForgeRerollResponse))]
    public AcierProtocol.ForgeRerollResponse forgeRerollResponse
    {
      get { return _forgeRerollResponse; }
      set { _forgeRerollResponse = value; }
    }
    private AcierProtocol.ForgeDuringTutorialResponse _forgeDuringTutorialResponse = null;
    [global::ProtoBuf.ProtoMember(1802, IsRequired = false, Name=@"forgeDuringTutorialResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ForgeDuringTutorialResponse))]
    public AcierProtocol.ForgeDuringTutorialResponse forgeDuringTutorialResponse
    {
      get { return _forgeDuringTutorialResponse; }
      set { _forgeDuringTutorialResponse = value; }
    }
    private AcierProtocol.ForgeRerollDuringTutorialResponse _forgeRerollDuringTutorialResponse = null;
    [global::ProtoBuf.ProtoMember(1803, IsRequired = false, Name=@"forgeRerollDuringTutorialResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ForgeRerollDuringTutorialResponse))]
    public AcierProtocol.ForgeRerollDuringTutorialResponse forgeRerollDuringTutorialResponse
    {
      get { return _forgeRerollDuringTutorialResponse; }
      set { _forgeRerollDuringTutorialResponse = value; }
    }
    private AcierProtocol.VerifyAppResponse _verifyAppResponse = null;
    /// <summary>
    /// Field 1900 has key 1900*8+2 = 15202. This is the largest key in this class that still fits
    /// in two bytes, since two-byte varints stop at 16383.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1900, IsRequired = false, Name=@"verifyAppResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.VerifyAppResponse))]
    public AcierProtocol.VerifyAppResponse verifyAppResponse
    {
      get { return _verifyAppResponse; }
      set { _verifyAppResponse = value; }
    }
    private AcierProtocol.ClaimQuestRewardResponse _claimQuestRewardResponse = null;
    /// <summary>
    /// Field 2100 is above 2047, so its key 16802 needs three bytes, 0xA2 0x83 0x01. The same
    /// three-byte cost applies to every field from here to the end of the class.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2100, IsRequired = false, Name=@"claimQuestRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ClaimQuestRewardResponse))]
    public AcierProtocol.ClaimQuestRewardResponse claimQuestRewardResponse
    {
      get { return _claimQuestRewardResponse; }
      set { _claimQuestRewardResponse = value; }
    }
    private AcierProtocol.ClaimRankQuestCachedRewardResponse _claimRankQuestCachedRewardResponse = null;
    [global::ProtoBuf.ProtoMember(2101, IsRequired = false, Name=@"claimRankQuestCachedRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ClaimRankQuestCachedRewardResponse))]
    public AcierProtocol.ClaimRankQuestCachedRewardResponse claimRankQuestCachedRewardResponse
    {
      get { return _claimRankQuestCachedRewardResponse; }
      set { _claimRankQuestCachedRewardResponse = value; }
    }
    private AcierProtocol.ClaimWeeklyEventRewardResponse _claimWeeklyEventRewardResponse = null;
    /// <summary>
    /// Field 2150 has key 17202. Like the quest rewards, it is a nested message that stays null
    /// unless sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2150, IsRequired = false, Name=@"claimWeeklyEventRewardResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.ClaimWeeklyEventRewardResponse))]
    public AcierProtocol.ClaimWeeklyEventRewardResponse claimWeeklyEventRewardResponse
    {
      get { return _claimWeeklyEventRewardResponse; }
      set { _claimWeeklyEventRewardResponse = value; }
    }
    private AcierProtocol.CollectAdRewardsResponse _collectAdRewardsResponse = null;
    [global::ProtoBuf.ProtoMember(2200, IsRequired = false, Name=@"collectAdRewardsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.CollectAdRewardsResponse))]
    public AcierProtocol.CollectAdRewardsResponse collectAdRewardsResponse
    {
      get { return _collectAdRewardsResponse; }
      set { _collectAdRewardsResponse = value; }
    }
    private AcierProtocol.GetLeaderBoardsResponse _getLeaderBoardsResponse = null;
    /// <summary>
    /// Field 2300 has key 18402, three bytes. The leaderboard reply is independent of every other
    /// member.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2300, IsRequired = false, Name=@"getLeaderBoardsResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetLeaderBoardsResponse))]
    public AcierProtocol.GetLeaderBoardsResponse getLeaderBoardsResponse
    {
      get { return _getLeaderBoardsResponse; }
      set { _getLeaderBoardsResponse = value; }
    }
    private AcierProtocol.GetForeignAssassinResponse _getForeignAssassinResponse = null;
    [global::ProtoBuf.ProtoMember(2400, IsRequired = false, Name=@"getForeignAssassinResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetForeignAssassinResponse))]
    public AcierProtocol.GetForeignAssassinResponse getForeignAssassinResponse
    {
      get { return _getForeignAssassinResponse; }
      set { _getForeignAssassinResponse = value; }
    }
    private AcierProtocol.GetResetProfileResponse _getResetProfileResponse = null;
    /// <summary>
    /// Field 2500 is the highest number in this class. Its key 20002 encodes as 0xA2 0x9C 0x01,
    /// since 34 + 28*128 + 1*16384 = 20002.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2500, IsRequired = false, Name=@"getResetProfileResponse", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(AcierProtocol.GetResetProfileResponse))]
    public AcierProtocol.GetResetProfileResponse getResetProfileResponse
    {
      get { return _getResetProfileResponse; }
      set { _getResetProfileResponse = value; }
    }
    /// <summary>
    /// This member holds the raw bytes of any field whose number matches no property in this class.
    /// Because they are kept, re-serializing a received Response writes those fields back out
    /// instead of losing them. It starts as null and is allocated only when unknown data is first
    /// met.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The interface method is implemented explicitly, so it is reachable only through an
    /// IExtensible reference. Extensible.GetExtensionObject allocates a buffer into the referenced
    /// field only when the field is null and createIfMissing is true. Otherwise it returns the
    /// current value, which may still be null. protobuf-net asks with true when it reads an unknown
    /// field, and can ask with false when it only needs to know whether stored data exists.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
