/*
 * Defines the single envelope message a client sends. It carries three header strings, a 64-bit
 * version number and an optional event trigger, followed by a long run of optional nested
 * sub-request slots, each under its own protobuf tag. protobuf-net reads the ProtoContract and
 * ProtoMember attributes to serialize and deserialize instances, so the class holds only backing
 * fields and pass-through properties with no logic of its own. Nothing in the class limits how
 * many sub-request slots are set at once; that choice is left to whatever code builds or reads a
 * Request. Tags that arrive without a declared member are kept in the extension object at the
 * bottom, so they can survive a read-then-write round trip.
 */
using System;
using System.ComponentModel;
using global::ProtoBuf;

namespace AcierProtocol
{
	/// <summary>
	/// The contract Name is the message name protobuf-net reports for this type, independent of the
	/// C# class name. Fields on the wire are matched by tag number, not by name, so renaming a
	/// property leaves existing encoded data readable, while changing a ProtoMember number breaks
	/// it. Serializable additionally lets .NET runtime serializers handle the type.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Request")]
  public class Request : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Starts as the empty string, the same value declared by DefaultValueAttribute below. Keeping
    /// the two equal matters because protobuf-net compares the current value against the declared
    /// default to decide whether to emit the field, so a freshly constructed Request writes no tag
    /// 1 at all.
    /// </summary>
    private string _sessionToken = "";
    		/// <summary>
    		/// Tag 1 with a length-delimited string gives the key byte (1 &lt;&lt; 3) | 2 = 0x0A. A
    		/// value of "abc" is written as 0A 03 61 62 63: the key, the UTF-8 byte count and the
    		/// bytes. Because the declared default is "", a reader cannot tell a value set to ""
    		/// from one never set.
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sessionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValueAttribute("")]
    		public string sessionToken
    		{
    			// Returns the stored reference as-is. After reading a buffer with no tag 1, this
    			// still holds its initial value.
    			get { return _sessionToken; }
    			// Accepts any string, including null, with no checks. A null value is skipped on
    			// write in the same way as the default.
    			set { _sessionToken = value; }
    		}

    /// <summary>
    /// Follows the same empty-string default pattern as the field above, so an unset value costs no
    /// bytes on the wire.
    /// </summary>
    private string _userProfileHash = "";
    		/// <summary>
    		/// Tag 2 gives the key byte (2 &lt;&lt; 3) | 2 = 0x12. The class never computes or
    		/// checks this string; whatever the caller assigns is sent unchanged.
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"userProfileHash", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValueAttribute("")]
    		public string userProfileHash
    		{
    			// Read-only pass-through to the backing field; no hashing or normalisation happens
    			// here.
    			get { return _userProfileHash; }
    			set { _userProfileHash = value; }
    		}

    /// <summary>
    /// Same empty-string default as the other two header strings. Each Request instance carries its
    /// own copy, so reusing an instance for a second send repeats the previous value unless the
    /// caller overwrites it.
    /// </summary>
    private string _requestToken = "";
    		/// <summary>
    		/// Tag 3 gives the key byte (3 &lt;&lt; 3) | 2 = 0x1A. The value is written only when
    		/// it differs from "".
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"requestToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValueAttribute("")]
    		public string requestToken
    		{
    			// Returns whatever was last assigned, or read from a buffer.
    			get { return _requestToken; }
    			set { _requestToken = value; }
    		}

    /// <summary>
    /// Defaults to 0, the value declared by DefaultValueAttribute below, so a version of 0 is never
    /// written and reads back as 0.
    /// </summary>
    private long _staticsVersion = default(long);
    		/// <summary>
    		/// TwosComplement writes the raw 64-bit value as a plain varint, with no zigzag step. A
    		/// value of 300 becomes key 0x20 ((4 &lt;&lt; 3) | 0) followed by AC 02. Any negative
    		/// value always takes the full ten varint bytes, for example -1 becomes key 0x20 plus
    		/// ten bytes.
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"staticsVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    		[global::System.ComponentModel.DefaultValueAttribute(default(long))]
    		public long staticsVersion
    		{
    			// A long is a value type, so this getter never yields null and an unset field
    			// reads as 0.
    			get { return _staticsVersion; }
    			// No range check: every long, including negatives, is accepted and encoded as
    			// described above.
    			set { _staticsVersion = value; }
    		}

    /// <summary>
    /// The first nested-message slot. No member here declares tag 5 or 6, so data arriving under
    /// either number is not bound to a property and lands in the extension object instead.
    /// </summary>
    private EventTrigger _eventTrigger = null;
    		/// <summary>
    		/// Tag 7 as a nested message gives key (7 &lt;&lt; 3) | 2 = 0x3A, followed by a varint
    		/// length and the nested message's own bytes. A null reference is skipped on write, so
    		/// leaving this unset adds nothing to the buffer.
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"eventTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public EventTrigger eventTrigger
    		{
    			// Returns the same object that was assigned, not a copy, so changes made through
    			// it after assignment are what gets serialized.
    			get { return _eventTrigger; }
    			set { _eventTrigger = value; }
    		}

    /// <summary>
    /// Sub-request slots start here at tag 100. From tag 16 up to 2047, each key takes two bytes.
    /// For tag 100 the key is (100 &lt;&lt; 3) | 2 = 802, written as A2 06.
    /// </summary>
    private RegisterUserRequest _registerUserRequest = null;
    		/// <summary>
    		/// When a buffer contains tag 100 twice, protobuf merges the second nested message into
    		/// the object built from the first rather than replacing it. The same holds for every
    		/// nested slot in this class.
    		/// </summary>
    		[global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"registerUserRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RegisterUserRequest registerUserRequest
    		{
    			// Returns null until something assigns the slot or a read fills it.
    			get { return _registerUserRequest; }
    			// Assigning null clears the slot, which drops it from the next write.
    			set { _registerUserRequest = value; }
    		}

    /// <summary>
    /// Tag 101 has no member in this class, so the numbering jumps from 100 to 102. The same kind
    /// of gap recurs throughout, for example 104, 107, 203, 205, 301, 600 to 602, 903, 904, 1002
    /// and 1003.
    /// </summary>
    private AuthAccountRequest _authAccountRequest = null;
    		[global::ProtoBuf.ProtoMember(102, IsRequired = false, Name=@"authAccountRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public AuthAccountRequest authAccountRequest
    		{
    			get { return _authAccountRequest; }
    			set { _authAccountRequest = value; }
    		}

    /// <summary>
    /// The 100-range slots run from 100 to 110, each storing a reference of its own distinct nested
    /// type.
    /// </summary>
    private GetUserProfileRequest _getUserProfileRequest = null;
    		[global::ProtoBuf.ProtoMember(103, IsRequired = false, Name=@"getUserProfileRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetUserProfileRequest getUserProfileRequest
    		{
    			get { return _getUserProfileRequest; }
    			set { _getUserProfileRequest = value; }
    		}

    /// <summary>
    /// Each slot is independent. Setting this one does not clear any other slot, so several
    /// sub-requests can be present in one Request unless the caller clears them.
    /// </summary>
    private ModifyProfileNameRequest _modifyProfileNameRequest = null;
    		[global::ProtoBuf.ProtoMember(105, IsRequired = false, Name=@"modifyProfileNameRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ModifyProfileNameRequest modifyProfileNameRequest
    		{
    			get { return _modifyProfileNameRequest; }
    			set { _modifyProfileNameRequest = value; }
    		}

    private FBStatusRequest _fbStatusRequest = null;
    		[global::ProtoBuf.ProtoMember(106, IsRequired = false, Name=@"fbStatusRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public FBStatusRequest fbStatusRequest
    		{
    			get { return _fbStatusRequest; }
    			set { _fbStatusRequest = value; }
    		}

    /// <summary>
    /// The backing field, property and wire Name all use fbStatusByIsRequest, while the type is
    /// FBStatusByIdRequest. The wire format matches only on tag 108, so the Name string affects
    /// naming output only, not the encoded bytes.
    /// </summary>
    private FBStatusByIdRequest _fbStatusByIsRequest = null;
    		[global::ProtoBuf.ProtoMember(108, IsRequired = false, Name=@"fbStatusByIsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public FBStatusByIdRequest fbStatusByIsRequest
    		{
    			get { return _fbStatusByIsRequest; }
    			set { _fbStatusByIsRequest = value; }
    		}

    /// <summary>
    /// Tag 109 encodes its key as (109 &lt;&lt; 3) | 2 = 874, written as EA 06, still a two-byte
    /// key.
    /// </summary>
    private ModifyUserSettingsRequest _modifyUserSettingsRequest = null;
    		[global::ProtoBuf.ProtoMember(109, IsRequired = false, Name=@"modifyUserSettingsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ModifyUserSettingsRequest modifyUserSettingsRequest
    		{
    			get { return _modifyUserSettingsRequest; }
    			set { _modifyUserSettingsRequest = value; }
    		}

    private GetQualitySettingsRequest _getQualitySettingsRequest = null;
    		[global::ProtoBuf.ProtoMember(110, IsRequired = false, Name=@"getQualitySettingsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetQualitySettingsRequest getQualitySettingsRequest
    		{
    			get { return _getQualitySettingsRequest; }
    			set { _getQualitySettingsRequest = value; }
    		}

    /// <summary>
    /// A new numbering block begins at 150, after the 100 to 110 run. The two-byte key for tag 150
    /// is (150 &lt;&lt; 3) | 2 = 1202, written as B2 09.
    /// </summary>
    private DiscoveryServiceRequest _discoveryServiceRequest = null;
    		[global::ProtoBuf.ProtoMember(150, IsRequired = false, Name=@"discoveryServiceRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public DiscoveryServiceRequest discoveryServiceRequest
    		{
    			get { return _discoveryServiceRequest; }
    			set { _discoveryServiceRequest = value; }
    		}

    private GetTwitterTimelineRequest _getTwitterTimelineRequest = null;
    		[global::ProtoBuf.ProtoMember(151, IsRequired = false, Name=@"getTwitterTimelineRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetTwitterTimelineRequest getTwitterTimelineRequest
    		{
    			get { return _getTwitterTimelineRequest; }
    			set { _getTwitterTimelineRequest = value; }
    		}

    /// <summary>
    /// The 200 block holds tags 200, 201, 202, 204, 206 and 207.
    /// </summary>
    private OpenMissionRequest _openMissionRequest = null;
    		[global::ProtoBuf.ProtoMember(200, IsRequired = false, Name=@"openMissionRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public OpenMissionRequest openMissionRequest
    		{
    			get { return _openMissionRequest; }
    			set { _openMissionRequest = value; }
    		}

    /// <summary>
    /// Like every nested slot, this defaults to null through both the field initializer and
    /// DefaultValue(null), so an unset slot is never serialized.
    /// </summary>
    private EndMissionRequest _endMissionRequest = null;
    		[global::ProtoBuf.ProtoMember(201, IsRequired = false, Name=@"endMissionRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public EndMissionRequest endMissionRequest
    		{
    			get { return _endMissionRequest; }
    			set { _endMissionRequest = value; }
    		}

    private GetMissionInfoRequest _getMissionInfoRequest = null;
    		[global::ProtoBuf.ProtoMember(202, IsRequired = false, Name=@"getMissionInfoRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetMissionInfoRequest getMissionInfoRequest
    		{
    			get { return _getMissionInfoRequest; }
    			set { _getMissionInfoRequest = value; }
    		}

    private ShareMissionRequest _shareMissionRequest = null;
    		[global::ProtoBuf.ProtoMember(204, IsRequired = false, Name=@"shareMissionRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ShareMissionRequest shareMissionRequest
    		{
    			get { return _shareMissionRequest; }
    			set { _shareMissionRequest = value; }
    		}

    private RefreshMissionListRequest _refreshMissionListRequest = null;
    		[global::ProtoBuf.ProtoMember(206, IsRequired = false, Name=@"refreshMissionListRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RefreshMissionListRequest refreshMissionListRequest
    		{
    			get { return _refreshMissionListRequest; }
    			set { _refreshMissionListRequest = value; }
    		}

    private ReviveRequest _reviveRequest = null;
    		[global::ProtoBuf.ProtoMember(207, IsRequired = false, Name=@"reviveRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ReviveRequest reviveRequest
    		{
    			get { return _reviveRequest; }
    			set { _reviveRequest = value; }
    		}

    /// <summary>
    /// The 300 block holds tags 300, 302 and 303.
    /// </summary>
    private EquipElementRequest _equipElementRequest = null;
    		[global::ProtoBuf.ProtoMember(300, IsRequired = false, Name=@"equipElementRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public EquipElementRequest equipElementRequest
    		{
    			get { return _equipElementRequest; }
    			set { _equipElementRequest = value; }
    		}

    private UnequipElementRequest _unequipElementRequest = null;
    		[global::ProtoBuf.ProtoMember(302, IsRequired = false, Name=@"unequipElementRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public UnequipElementRequest unequipElementRequest
    		{
    			get { return _unequipElementRequest; }
    			set { _unequipElementRequest = value; }
    		}

    private SellItemRequest _sellItemRequest = null;
    		[global::ProtoBuf.ProtoMember(303, IsRequired = false, Name=@"sellItemRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SellItemRequest sellItemRequest
    		{
    			get { return _sellItemRequest; }
    			set { _sellItemRequest = value; }
    		}

    /// <summary>
    /// The 400 block is the longest contiguous run, covering every tag from 400 to 411 with one
    /// slot each.
    /// </summary>
    private CreateAssassinRequest _createAssassinRequest = null;
    		[global::ProtoBuf.ProtoMember(400, IsRequired = false, Name=@"createAssassinRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public CreateAssassinRequest createAssassinRequest
    		{
    			get { return _createAssassinRequest; }
    			set { _createAssassinRequest = value; }
    		}

    private TrainAssassinRequest _trainAssassinRequest = null;
    		[global::ProtoBuf.ProtoMember(401, IsRequired = false, Name=@"trainAssassinRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public TrainAssassinRequest trainAssassinRequest
    		{
    			get { return _trainAssassinRequest; }
    			set { _trainAssassinRequest = value; }
    		}

    /// <summary>
    /// The tutorial variant has its own type and its own tag, 402, separate from tag 401 above, so
    /// a reader sees the two as unrelated fields.
    /// </summary>
    private TrainAssassinDuringTutorialRequest _trainAssassinDuringTutorialRequest = null;
    		[global::ProtoBuf.ProtoMember(402, IsRequired = false, Name=@"trainAssassinDuringTutorialRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public TrainAssassinDuringTutorialRequest trainAssassinDuringTutorialRequest
    		{
    			get { return _trainAssassinDuringTutorialRequest; }
    			set { _trainAssassinDuringTutorialRequest = value; }
    		}

    private ResetSkillTreeRequest _resetSkillTreeRequest = null;
    		[global::ProtoBuf.ProtoMember(403, IsRequired = false, Name=@"resetSkillTreeRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ResetSkillTreeRequest resetSkillTreeRequest
    		{
    			get { return _resetSkillTreeRequest; }
    			set { _resetSkillTreeRequest = value; }
    		}

    private SetExtendedClassTypeRequest _setExtendedClassTypeRequest = null;
    		[global::ProtoBuf.ProtoMember(404, IsRequired = false, Name=@"setExtendedClassTypeRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SetExtendedClassTypeRequest setExtendedClassTypeRequest
    		{
    			get { return _setExtendedClassTypeRequest; }
    			set { _setExtendedClassTypeRequest = value; }
    		}

    private UpdateSkillWheelRequest _updateSkillWheelRequest = null;
    		[global::ProtoBuf.ProtoMember(405, IsRequired = false, Name=@"updateSkillWheelRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public UpdateSkillWheelRequest updateSkillWheelRequest
    		{
    			get { return _updateSkillWheelRequest; }
    			set { _updateSkillWheelRequest = value; }
    		}

    /// <summary>
    /// Tag 406 sits within the contiguous 400 to 411 run.
    /// </summary>
    private QuickFinishTrainingRequest _quickFinishTrainingRequest = null;
    		[global::ProtoBuf.ProtoMember(406, IsRequired = false, Name=@"quickFinishTrainingRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public QuickFinishTrainingRequest quickFinishTrainingRequest
    		{
    			get { return _quickFinishTrainingRequest; }
    			set { _quickFinishTrainingRequest = value; }
    		}

    private AbortTrainingRequest _abortTrainingRequest = null;
    		[global::ProtoBuf.ProtoMember(407, IsRequired = false, Name=@"abortTrainingRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public AbortTrainingRequest abortTrainingRequest
    		{
    			get { return _abortTrainingRequest; }
    			set { _abortTrainingRequest = value; }
    		}

    private UnlockTierRequest _unlockTierRequest = null;
    		[global::ProtoBuf.ProtoMember(408, IsRequired = false, Name=@"unlockTierRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public UnlockTierRequest unlockTierRequest
    		{
    			get { return _unlockTierRequest; }
    			set { _unlockTierRequest = value; }
    		}

    private UnlockPassiveSkillRequest _unlockPassiveSkillRequest = null;
    		[global::ProtoBuf.ProtoMember(409, IsRequired = false, Name=@"unlockPassiveSkillRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public UnlockPassiveSkillRequest unlockPassiveSkillRequest
    		{
    			get { return _unlockPassiveSkillRequest; }
    			set { _unlockPassiveSkillRequest = value; }
    		}

    private RemoveHirelingAndMissionRequest _removeHirelingAndMissionRequest = null;
    		[global::ProtoBuf.ProtoMember(410, IsRequired = false, Name=@"removeHirelingAndMissionRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RemoveHirelingAndMissionRequest removeHirelingAndMissionRequest
    		{
    			get { return _removeHirelingAndMissionRequest; }
    			set { _removeHirelingAndMissionRequest = value; }
    		}

    /// <summary>
    /// Tag 411 ends the 400 block. The next declared tag is 500.
    /// </summary>
    private DeleteAssassinRequest _deleteAssassinRequest = null;
    		[global::ProtoBuf.ProtoMember(411, IsRequired = false, Name=@"deleteAssassinRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public DeleteAssassinRequest deleteAssassinRequest
    		{
    			get { return _deleteAssassinRequest; }
    			set { _deleteAssassinRequest = value; }
    		}

    /// <summary>
    /// The 500 block holds tags 500 to 503. The class applies no restriction on who may set these
    /// slots; it serializes whatever is assigned.
    /// </summary>
    private CheatRequest _cheatRequest = null;
    		[global::ProtoBuf.ProtoMember(500, IsRequired = false, Name=@"cheatRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public CheatRequest cheatRequest
    		{
    			get { return _cheatRequest; }
    			set { _cheatRequest = value; }
    		}

    private UpdateStaticsRequest _updateStaticsRequest = null;
    		[global::ProtoBuf.ProtoMember(501, IsRequired = false, Name=@"updateStaticsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public UpdateStaticsRequest updateStaticsRequest
    		{
    			get { return _updateStaticsRequest; }
    			set { _updateStaticsRequest = value; }
    		}

    /// <summary>
    /// Tag 502, with the key (502 &lt;&lt; 3) | 2 = 4018, written as B2 1F.
    /// </summary>
    private SimulateLootRollRequest _simulateLootRollRequest = null;
    		[global::ProtoBuf.ProtoMember(502, IsRequired = false, Name=@"simulateLootRollRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SimulateLootRollRequest simulateLootRollRequest
    		{
    			get { return _simulateLootRollRequest; }
    			set { _simulateLootRollRequest = value; }
    		}

    private ClearStoryMissionsRequest _clearStoryMissionsRequest = null;
    		[global::ProtoBuf.ProtoMember(503, IsRequired = false, Name=@"clearStoryMissionsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClearStoryMissionsRequest clearStoryMissionsRequest
    		{
    			get { return _clearStoryMissionsRequest; }
    			set { _clearStoryMissionsRequest = value; }
    		}

    /// <summary>
    /// The 600 block starts at 603. Tags 600 to 602 have no member here and would go to the
    /// extension object if received.
    /// </summary>
    private GetStaticsRequest _getStaticsRequest = null;
    		[global::ProtoBuf.ProtoMember(603, IsRequired = false, Name=@"getStaticsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetStaticsRequest getStaticsRequest
    		{
    			get { return _getStaticsRequest; }
    			set { _getStaticsRequest = value; }
    		}

    private GetStaticsMissionGeneratorRequest _getStaticsMissionGeneratorRequest = null;
    		[global::ProtoBuf.ProtoMember(604, IsRequired = false, Name=@"getStaticsMissionGeneratorRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetStaticsMissionGeneratorRequest getStaticsMissionGeneratorRequest
    		{
    			get { return _getStaticsMissionGeneratorRequest; }
    			set { _getStaticsMissionGeneratorRequest = value; }
    		}

    /// <summary>
    /// The 700 block holds only tags 700 and 701.
    /// </summary>
    private CheckVersionRequest _checkVersionRequest = null;
    		[global::ProtoBuf.ProtoMember(700, IsRequired = false, Name=@"checkVersionRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public CheckVersionRequest checkVersionRequest
    		{
    			get { return _checkVersionRequest; }
    			set { _checkVersionRequest = value; }
    		}

    /// <summary>
    /// Tag 701, the last slot before the 800 block.
    /// </summary>
    private BuyResourcesRequest _buyResourcesRequest = null;
    		[global::ProtoBuf.ProtoMember(701, IsRequired = false, Name=@"buyResourcesRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public BuyResourcesRequest buyResourcesRequest
    		{
    			get { return _buyResourcesRequest; }
    			set { _buyResourcesRequest = value; }
    		}

    /// <summary>
    /// The 800 block holds tags 800, 801 and 802.
    /// </summary>
    private GetProductIdentifierRequest _getProductIdentifierRequest = null;
    		[global::ProtoBuf.ProtoMember(800, IsRequired = false, Name=@"getProductIdentifierRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetProductIdentifierRequest getProductIdentifierRequest
    		{
    			get { return _getProductIdentifierRequest; }
    			set { _getProductIdentifierRequest = value; }
    		}

    private VerifyReceiptRequest _verifyReceiptRequest = null;
    		[global::ProtoBuf.ProtoMember(801, IsRequired = false, Name=@"verifyReceiptRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public VerifyReceiptRequest verifyReceiptRequest
    		{
    			get { return _verifyReceiptRequest; }
    			set { _verifyReceiptRequest = value; }
    		}

    /// <summary>
    /// Tag 802 holds a separate receipt type from tag 801, so both can be present in one Request at
    /// once.
    /// </summary>
    private VerifyGoogleReceiptRequest _verifyGoogleReceiptRequest = null;
    		[global::ProtoBuf.ProtoMember(802, IsRequired = false, Name=@"verifyGoogleReceiptRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public VerifyGoogleReceiptRequest verifyGoogleReceiptRequest
    		{
    			get { return _verifyGoogleReceiptRequest; }
    			set { _verifyGoogleReceiptRequest = value; }
    		}

    /// <summary>
    /// The 900 block holds tags 900, 901, 902 and 905 to 908.
    /// </summary>
    private PurchaseInGameItemRequest _purchaseInGameItemRequest = null;
    		[global::ProtoBuf.ProtoMember(900, IsRequired = false, Name=@"purchaseInGameItemRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public PurchaseInGameItemRequest purchaseInGameItemRequest
    		{
    			get { return _purchaseInGameItemRequest; }
    			set { _purchaseInGameItemRequest = value; }
    		}

    private PurchaseAssassinSlotRequest _purchaseAssassinSlotRequest = null;
    		[global::ProtoBuf.ProtoMember(901, IsRequired = false, Name=@"purchaseAssassinSlotRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public PurchaseAssassinSlotRequest purchaseAssassinSlotRequest
    		{
    			get { return _purchaseAssassinSlotRequest; }
    			set { _purchaseAssassinSlotRequest = value; }
    		}

    private PurchaseInventorySlotRequest _purchaseInventorySlotRequest = null;
    		[global::ProtoBuf.ProtoMember(902, IsRequired = false, Name=@"purchaseInventorySlotRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public PurchaseInventorySlotRequest purchaseInventorySlotRequest
    		{
    			get { return _purchaseInventorySlotRequest; }
    			set { _purchaseInventorySlotRequest = value; }
    		}

    /// <summary>
    /// Tag 905 comes after 902; no member declares 903 or 904.
    /// </summary>
    private EarlyAccessClassRequest _earlyAccessClassRequest = null;
    		[global::ProtoBuf.ProtoMember(905, IsRequired = false, Name=@"earlyAccessClassRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public EarlyAccessClassRequest earlyAccessClassRequest
    		{
    			get { return _earlyAccessClassRequest; }
    			set { _earlyAccessClassRequest = value; }
    		}

    private PurchaseEnergyRequest _purchaseEnergyRequest = null;
    		[global::ProtoBuf.ProtoMember(906, IsRequired = false, Name=@"purchaseEnergyRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public PurchaseEnergyRequest purchaseEnergyRequest
    		{
    			get { return _purchaseEnergyRequest; }
    			set { _purchaseEnergyRequest = value; }
    		}

    private RerollQuestRewardRequest _rerollQuestRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(907, IsRequired = false, Name=@"rerollQuestRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RerollQuestRewardRequest rerollQuestRewardRequest
    		{
    			get { return _rerollQuestRewardRequest; }
    			set { _rerollQuestRewardRequest = value; }
    		}

    /// <summary>
    /// Tag 908 closes the 900 block.
    /// </summary>
    private RegenerateRankQuestsRequest _regenerateRankQuestsRequest = null;
    		[global::ProtoBuf.ProtoMember(908, IsRequired = false, Name=@"regenerateRankQuestsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RegenerateRankQuestsRequest regenerateRankQuestsRequest
    		{
    			get { return _regenerateRankQuestsRequest; }
    			set { _regenerateRankQuestsRequest = value; }
    		}

    /// <summary>
    /// The 1000 block holds tags 1000, 1001 and 1004 to 1007.
    /// </summary>
    private GetMailHeadersRequest _getMailHeadersRequest = null;
    		[global::ProtoBuf.ProtoMember(1000, IsRequired = false, Name=@"getMailHeadersRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetMailHeadersRequest getMailHeadersRequest
    		{
    			get { return _getMailHeadersRequest; }
    			set { _getMailHeadersRequest = value; }
    		}

    private GetMailBodyRequest _getMailBodyRequest = null;
    		[global::ProtoBuf.ProtoMember(1001, IsRequired = false, Name=@"getMailBodyRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetMailBodyRequest getMailBodyRequest
    		{
    			get { return _getMailBodyRequest; }
    			set { _getMailBodyRequest = value; }
    		}

    private SendMailRequest _sendMailRequest = null;
    		[global::ProtoBuf.ProtoMember(1004, IsRequired = false, Name=@"sendMailRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SendMailRequest sendMailRequest
    		{
    			get { return _sendMailRequest; }
    			set { _sendMailRequest = value; }
    		}

    /// <summary>
    /// Tag 1005, with the key (1005 &lt;&lt; 3) | 2 = 8042, written as EA 3E. Two bytes still
    /// suffice because the key stays below 16384.
    /// </summary>
    private DeleteMailsRequest _deleteMailsRequest = null;
    		[global::ProtoBuf.ProtoMember(1005, IsRequired = false, Name=@"deleteMailsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public DeleteMailsRequest deleteMailsRequest
    		{
    			get { return _deleteMailsRequest; }
    			set { _deleteMailsRequest = value; }
    		}

    /// <summary>
    /// The type name repeats the word Request, as SendFriendRequestRequest. The property uses the
    /// same name with a lower-case first letter.
    /// </summary>
    private SendFriendRequestRequest _sendFriendRequestRequest = null;
    		[global::ProtoBuf.ProtoMember(1006, IsRequired = false, Name=@"sendFriendRequestRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SendFriendRequestRequest sendFriendRequestRequest
    		{
    			get { return _sendFriendRequestRequest; }
    			set { _sendFriendRequestRequest = value; }
    		}

    private ProcessMailRequest _processMailRequest = null;
    		[global::ProtoBuf.ProtoMember(1007, IsRequired = false, Name=@"processMailRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ProcessMailRequest processMailRequest
    		{
    			get { return _processMailRequest; }
    			set { _processMailRequest = value; }
    		}

    /// <summary>
    /// The 1100 block holds tags 1100 and 1101. No member declares anything in the 1200 range.
    /// </summary>
    private GetMyFriendsRequest _getMyFriendsRequest = null;
    		[global::ProtoBuf.ProtoMember(1100, IsRequired = false, Name=@"getMyFriendsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetMyFriendsRequest getMyFriendsRequest
    		{
    			get { return _getMyFriendsRequest; }
    			set { _getMyFriendsRequest = value; }
    		}

    private RemoveFriendRequest _removeFriendRequest = null;
    		[global::ProtoBuf.ProtoMember(1101, IsRequired = false, Name=@"removeFriendRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public RemoveFriendRequest removeFriendRequest
    		{
    			get { return _removeFriendRequest; }
    			set { _removeFriendRequest = value; }
    		}

    /// <summary>
    /// The 1300 block holds tags 1300 to 1302.
    /// </summary>
    private ReadAchievementRequest _readAchievementRequest = null;
    		[global::ProtoBuf.ProtoMember(1300, IsRequired = false, Name=@"readAchievementRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ReadAchievementRequest readAchievementRequest
    		{
    			get { return _readAchievementRequest; }
    			set { _readAchievementRequest = value; }
    		}

    private ClaimAchievementRequest _claimAchievementRequest = null;
    		[global::ProtoBuf.ProtoMember(1301, IsRequired = false, Name=@"claimAchievementRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClaimAchievementRequest claimAchievementRequest
    		{
    			get { return _claimAchievementRequest; }
    			set { _claimAchievementRequest = value; }
    		}

    private ReachNewAchievementsRequest _reachNewAchievementsRequest = null;
    		[global::ProtoBuf.ProtoMember(1302, IsRequired = false, Name=@"reachNewAchievementsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ReachNewAchievementsRequest reachNewAchievementsRequest
    		{
    			get { return _reachNewAchievementsRequest; }
    			set { _reachNewAchievementsRequest = value; }
    		}

    /// <summary>
    /// The 1400 block holds tags 1400 to 1402. No member declares anything in the 1500 range.
    /// </summary>
    private GetDailyRewardInfoRequest _getDailyRewardInfoRequest = null;
    		[global::ProtoBuf.ProtoMember(1400, IsRequired = false, Name=@"getDailyRewardInfoRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetDailyRewardInfoRequest getDailyRewardInfoRequest
    		{
    			get { return _getDailyRewardInfoRequest; }
    			set { _getDailyRewardInfoRequest = value; }
    		}

    private HandleDailyRewardRequest _handleDailyRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(1401, IsRequired = false, Name=@"handleDailyRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public HandleDailyRewardRequest handleDailyRewardRequest
    		{
    			get { return _handleDailyRewardRequest; }
    			set { _handleDailyRewardRequest = value; }
    		}

    private BuyBackDailyRewardRequest _buyBackDailyRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(1402, IsRequired = false, Name=@"buyBackDailyRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public BuyBackDailyRewardRequest buyBackDailyRewardRequest
    		{
    			get { return _buyBackDailyRewardRequest; }
    			set { _buyBackDailyRewardRequest = value; }
    		}

    /// <summary>
    /// The 1600 block holds tags 1600 to 1602.
    /// </summary>
    private SetTutorialStepRequest _setTutorialStepRequest = null;
    		[global::ProtoBuf.ProtoMember(1600, IsRequired = false, Name=@"setTutorialStepRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SetTutorialStepRequest setTutorialStepRequest
    		{
    			get { return _setTutorialStepRequest; }
    			set { _setTutorialStepRequest = value; }
    		}

    private SkipTutorialRequest _skipTutorialRequest = null;
    		[global::ProtoBuf.ProtoMember(1601, IsRequired = false, Name=@"skipTutorialRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SkipTutorialRequest skipTutorialRequest
    		{
    			get { return _skipTutorialRequest; }
    			set { _skipTutorialRequest = value; }
    		}

    private SetTutorialFinishedRequest _setTutorialFinishedRequest = null;
    		[global::ProtoBuf.ProtoMember(1602, IsRequired = false, Name=@"setTutorialFinishedRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public SetTutorialFinishedRequest setTutorialFinishedRequest
    		{
    			get { return _setTutorialFinishedRequest; }
    			set { _setTutorialFinishedRequest = value; }
    		}

    /// <summary>
    /// The 1700 block holds tags 1700 to 1702.
    /// </summary>
    private OpenMysteryBoxRequest _openMysteryBoxRequest = null;
    		[global::ProtoBuf.ProtoMember(1700, IsRequired = false, Name=@"openMysteryBoxRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public OpenMysteryBoxRequest openMysteryBoxRequest
    		{
    			get { return _openMysteryBoxRequest; }
    			set { _openMysteryBoxRequest = value; }
    		}

    private ClaimMysteryBoxRequest _claimMysteryBoxRequest = null;
    		[global::ProtoBuf.ProtoMember(1701, IsRequired = false, Name=@"claimMysteryBoxRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClaimMysteryBoxRequest claimMysteryBoxRequest
    		{
    			get { return _claimMysteryBoxRequest; }
    			set { _claimMysteryBoxRequest = value; }
    		}

    private GetMysteryBoxInfoRequest _getMysteryBoxInfoRequest = null;
    		[global::ProtoBuf.ProtoMember(1702, IsRequired = false, Name=@"getMysteryBoxInfoRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetMysteryBoxInfoRequest getMysteryBoxInfoRequest
    		{
    			get { return _getMysteryBoxInfoRequest; }
    			set { _getMysteryBoxInfoRequest = value; }
    		}

    /// <summary>
    /// The 1800 block holds tags 1800 to 1803, with tutorial variants under their own tags, as in
    /// the 400 block.
    /// </summary>
    private ForgeRequest _forgeRequest = null;
    		[global::ProtoBuf.ProtoMember(1800, IsRequired = false, Name=@"forgeRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ForgeRequest forgeRequest
    		{
    			get { return _forgeRequest; }
    			set { _forgeRequest = value; }
    		}

    private ForgeRerollRequest _forgeRerollRequest = null;
    		[global::ProtoBuf.ProtoMember(1801, IsRequired = false, Name=@"forgeRerollRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ForgeRerollRequest forgeRerollRequest
    		{
    			get { return _forgeRerollRequest; }
    			set { _forgeRerollRequest = value; }
    		}

    private ForgeDuringTutorialRequest _forgeDuringTutorialRequest = null;
    		[global::ProtoBuf.ProtoMember(1802, IsRequired = false, Name=@"forgeDuringTutorialRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ForgeDuringTutorialRequest forgeDuringTutorialRequest
    		{
    			get { return _forgeDuringTutorialRequest; }
    			set { _forgeDuringTutorialRequest = value; }
    		}

    private ForgeRerollDuringTutorialRequest _forgeRerollDuringTutorialRequest = null;
    		[global::ProtoBuf.ProtoMember(1803, IsRequired = false, Name=@"forgeRerollDuringTutorialRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ForgeRerollDuringTutorialRequest forgeRerollDuringTutorialRequest
    		{
    			get { return _forgeRerollDuringTutorialRequest; }
    			set { _forgeRerollDuringTutorialRequest = value; }
    		}

    /// <summary>
    /// Tag 1900, with the key (1900 &lt;&lt; 3) | 2 = 15202, written as E2 76. It is among the last
    /// tags whose key fits in two bytes, since any tag above 2047 gives a key of 16384 or more.
    /// </summary>
    private VerifyAppRequest _verifyAppRequest = null;
    		[global::ProtoBuf.ProtoMember(1900, IsRequired = false, Name=@"verifyAppRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public VerifyAppRequest verifyAppRequest
    		{
    			get { return _verifyAppRequest; }
    			set { _verifyAppRequest = value; }
    		}

    /// <summary>
    /// From here on, tags exceed 2047, so each key needs three varint bytes. For tag 2100 the key
    /// is (2100 &lt;&lt; 3) | 2 = 16802, written as A2 83 01.
    /// </summary>
    private ClaimQuestRewardRequest _claimQuestRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(2100, IsRequired = false, Name=@"claimQuestRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClaimQuestRewardRequest claimQuestRewardRequest
    		{
    			get { return _claimQuestRewardRequest; }
    			set { _claimQuestRewardRequest = value; }
    		}

    /// <summary>
    /// Tag 2101 pairs with 2100 in the same block, and each holds its own distinct reward type.
    /// </summary>
    private ClaimRankQuestCachedRewardRequest _claimRankQuestCachedRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(2101, IsRequired = false, Name=@"claimRankQuestCachedRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClaimRankQuestCachedRewardRequest claimRankQuestCachedRewardRequest
    		{
    			get { return _claimRankQuestCachedRewardRequest; }
    			set { _claimRankQuestCachedRewardRequest = value; }
    		}

    /// <summary>
    /// Tag 2150 sits alone between the 2100 pair and 2200.
    /// </summary>
    private ClaimWeeklyEventRewardRequest _claimWeeklyEventRewardRequest = null;
    		[global::ProtoBuf.ProtoMember(2150, IsRequired = false, Name=@"claimWeeklyEventRewardRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public ClaimWeeklyEventRewardRequest claimWeeklyEventRewardRequest
    		{
    			get { return _claimWeeklyEventRewardRequest; }
    			set { _claimWeeklyEventRewardRequest = value; }
    		}

    /// <summary>
    /// Tag 2200, encoded with a three-byte key like the rest of this tail.
    /// </summary>
    private CollectAdRewardsRequest _collectAdRewardsRequest = null;
    		[global::ProtoBuf.ProtoMember(2200, IsRequired = false, Name=@"collectAdRewardsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public CollectAdRewardsRequest collectAdRewardsRequest
    		{
    			get { return _collectAdRewardsRequest; }
    			set { _collectAdRewardsRequest = value; }
    		}

    /// <summary>
    /// Tag 2300, a single-slot block.
    /// </summary>
    private GetLeaderBoardsRequest _getLeaderBoardsRequest = null;
    		[global::ProtoBuf.ProtoMember(2300, IsRequired = false, Name=@"getLeaderBoardsRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetLeaderBoardsRequest getLeaderBoardsRequest
    		{
    			get { return _getLeaderBoardsRequest; }
    			set { _getLeaderBoardsRequest = value; }
    		}

    /// <summary>
    /// Tag 2400, a single-slot block.
    /// </summary>
    private GetForeignAssassinRequest _getForeignAssassinRequest = null;
    		[global::ProtoBuf.ProtoMember(2400, IsRequired = false, Name=@"getForeignAssassinRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetForeignAssassinRequest getForeignAssassinRequest
    		{
    			get { return _getForeignAssassinRequest; }
    			set { _getForeignAssassinRequest = value; }
    		}

    /// <summary>
    /// Tag 2500 is the highest declared tag. Its key, (2500 &lt;&lt; 3) | 2 = 20002, is written as
    /// A2 9C 01.
    /// </summary>
    private GetResetProfileRequest _getResetProfileRequest = null;
    		[global::ProtoBuf.ProtoMember(2500, IsRequired = false, Name=@"getResetProfileRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    		[global::System.ComponentModel.DefaultValue(null)]
    		public GetResetProfileRequest getResetProfileRequest
    		{
    			get { return _getResetProfileRequest; }
    			set { _getResetProfileRequest = value; }
    		}
  
		/// <summary>
		/// Holds unrecognized fields read from a buffer, such as data under tags 5, 6 or 101. It
		/// stays null until protobuf-net or a caller asks for it to be created.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. With createIfMissing false it hands back the current object, which may be
		/// null. With true it creates one when absent and stores it in the field through the ref
		/// argument, so later calls see the same instance.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
