/*
 * Defines a protobuf-net message holding a main event id, a list of challenge entries, a score, a
 * list of reward entries and a leaderboard position. Each scalar field has a [DefaultValue], so a
 * value equal to it is left out when written. A tag that is absent when read leaves the field at
 * its initializer. Unknown wire fields go into the extension object, so they survive a
 * read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
namespace AcierProtocol
{
    [Serializable, ProtoContract(Name=@"EventsProgress")]
    public partial class EventsProgress : IExtensible
    {
        private string _mainEventId = "";
      [ProtoMember(1, IsRequired = false, Name=@"mainEventId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue("")]
      public string mainEventId
      {
        get { return _mainEventId; }
        set { _mainEventId = value; }
      }
      private EventsProgress.ChallengeEvent[] _challengeEvents = new EventsProgress.ChallengeEvent[0];
      [ProtoMember(2, Name=@"challengeEvents", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public EventsProgress.ChallengeEvent[] challengeEvents
      {
        get { return _challengeEvents; }
        // A null value throws at value.Length. Otherwise the owned array is resized and
        // overwritten, so later changes to the caller's array do not reach this object. The
        // elements are still shared references, and the getter returns the owned array itself, so
        // editing it in place changes this message.
        set { Array.Resize(ref this._challengeEvents, value.Length); value.CopyTo(this._challengeEvents, 0); }
      }
        private long _score = default(long);
      [DefaultValue(default(long))]
      [ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long score
      {
        get { return _score; }
        set { _score = value; }
      }
      private EventsProgress.EventReward[] _eventRewards = new EventsProgress.EventReward[0];
      [ProtoMember(4, Name=@"eventRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public EventsProgress.EventReward[] eventRewards
      {
        get { return _eventRewards; }
        // Same copy-in rule as challengeEvents: the owned array takes the new length and contents,
        // and null throws.
        set { Array.Resize(ref this._eventRewards, value.Length); value.CopyTo(this._eventRewards, 0); }
      }
        private int _leaderboardPosition = default(int);
      [ProtoMember(5, IsRequired = false, Name=@"leaderboardPosition", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int leaderboardPosition
      {
        get { return _leaderboardPosition; }
        set { _leaderboardPosition = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
