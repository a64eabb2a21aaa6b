/*
 * Nested message types of EventsProgress. ChallengeEvent bundles a challenge id, a starting
 * counter value, a counter kind, a status, a completion count, a score reward, a loot reward and
 * an index. EventReward pairs a loot value with a score marker. Both are protobuf-net contracts
 * whose optional fields are skipped on write when they equal their [DefaultValue]. Both keep
 * unrecognized fields in an extension object.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AcierProtocol
{
  public partial class EventsProgress
  {
    [Serializable, ProtoContract(Name=@"ChallengeEvent")]
    public class ChallengeEvent : IExtensible
    {
        private string _challengeId = "";
      [ProtoMember(1, IsRequired = false, Name=@"challengeId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue("")]
      public string challengeId
      {
        get { return _challengeId; }
        set { _challengeId = value; }
      }
        /// <summary>
        /// Written as a varint under TwosComplement, so zero costs nothing and a negative value
        /// takes ten bytes on the wire.
        /// </summary>
        private long _startCounterValue = default(long);
      [ProtoMember(2, IsRequired = false, Name=@"startCounterValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(long))]
      public long startCounterValue
      {
        get { return _startCounterValue; }
        set { _startCounterValue = value; }
      }
        private ECounterType _challengeCounter = default(ECounterType);
      [ProtoMember(3, IsRequired = false, Name=@"challengeCounter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(ECounterType.InvalidCounter)]
      public ECounterType challengeCounter
      {
        get { return _challengeCounter; }
        set { _challengeCounter = value; }
      }
        /// <summary>
        /// The initializer equals the [DefaultValue]. A message without tag 4 therefore reads back
        /// as Challenge_InProgress, and an object in that state sends no status field.
        /// </summary>
        private EEventChallengeStatus _status = EEventChallengeStatus.Challenge_InProgress;
      [ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(EEventChallengeStatus.Challenge_InProgress)]
      public EEventChallengeStatus status
      {
        get { return _status; }
        set { _status = value; }
      }
        private int _timesToComplete = default(int);
      [ProtoMember(5, IsRequired = false, Name=@"timesToComplete", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int timesToComplete
      {
        get { return _timesToComplete; }
        set { _timesToComplete = value; }
      }
        private int _rewardScore = default(int);
      [DefaultValue(default(int))]
      [ProtoMember(6, IsRequired = false, Name=@"rewardScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int rewardScore
      {
        get { return _rewardScore; }
        set { _rewardScore = value; }
      }
        /// <summary>
        /// MissionGoalLoot is a reference with a null default. A null value is not written, and an
        /// absent tag 7 leaves it null, so readers must check before use.
        /// </summary>
        private MissionGoalLoot _rewardLoot = default(MissionGoalLoot);
      [ProtoMember(7, IsRequired = false, Name=@"rewardLoot", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(null)]
      public MissionGoalLoot rewardLoot
      {
        get { return _rewardLoot; }
        set { _rewardLoot = value; }
      }
        private int _challengeIndex = default(int);
      [ProtoMember(8, IsRequired = false, Name=@"challengeIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int challengeIndex
      {
        get { return _challengeIndex; }
        set { _challengeIndex = value; }
      }
      /// <summary>
      /// Holds wire fields whose tags no property here claims. GetExtensionObject creates it
      /// lazily, and only when called with createIfMissing true.
      /// </summary>
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    }

    [Serializable, ProtoContract(Name=@"EventReward")]
    public class EventReward : IExtensible
    {
        /// <summary>
        /// Null by default, with the same rule as ChallengeEvent.rewardLoot: a null value is not
        /// written, and an absent tag leaves it null.
        /// </summary>
        private MissionGoalLoot _rewardLoot = default(MissionGoalLoot);
      [ProtoMember(1, IsRequired = false, Name=@"rewardLoot", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(null)]
      public MissionGoalLoot rewardLoot
      {
        get { return _rewardLoot; }
        set { _rewardLoot = value; }
      }
        private long _scoreMarker = default(long);
      [ProtoMember(2, IsRequired = false, Name=@"scoreMarker", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(long))]
      public long scoreMarker
      {
        get { return _scoreMarker; }
        set { _scoreMarker = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    }
    
  }
}
