/*
 * Nested protobuf-net contracts for ProgressionQuests. Each RankQuests record holds a rank index,
 * an ordered quest chain, a current position in that chain, a bool flag, an unsigned timestamp and
 * a cached loot value. Each Quest carries two uint counters, two keys, a status and a reward.
 * Optional scalars equal to their [DefaultValue] are omitted on write. Each type keeps unmatched
 * wire fields in its own extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
namespace AcierProtocol
{

  public partial class ProgressionQuests
  {
    [Serializable, ProtoContract(Name=@"RankQuests")]
    public class RankQuests : IExtensible
    {
        private int _rankIdx = default(int);
      [ProtoMember(1, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int rankIdx
      {
        get { return _rankIdx; }
        set { _rankIdx = value; }
      }
      /// <summary>
      /// Starts as an empty array rather than null, so code can iterate questChain on a new or
      /// empty message without a null check.
      /// </summary>
      private ProgressionQuests.RankQuests.Quest[] _questChain = new ProgressionQuests.RankQuests.Quest[0];
      [ProtoMember(2, Name=@"questChain", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public ProgressionQuests.RankQuests.Quest[] questChain
      {
        get { return _questChain; }
        // Copies into the owned array, as the other array setters do, and throws on null.
        set { Array.Resize(ref this._questChain, value.Length); value.CopyTo(this._questChain, 0); }
      }
        /// <summary>
        /// Nothing here ties this index to questChain.Length. A value read from the wire can be any
        /// uint, so code that indexes questChain with it must check the bound first.
        /// </summary>
        private uint _currentQuestIndex = default(uint);
      [ProtoMember(3, IsRequired = false, Name=@"currentQuestIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(uint))]
      public uint currentQuestIndex
      {
        get { return _currentQuestIndex; }
        set { _currentQuestIndex = value; }
      }
        private bool _questChainProgress = default(bool);
      [ProtoMember(4, IsRequired = false, Name=@"questChainProgress", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(default(bool))]
      public bool questChainProgress
      {
        get { return _questChainProgress; }
        set { _questChainProgress = value; }
      }
      /// <summary>
      /// Declared among the properties but used only by GetExtensionObject below. Member order in
      /// the class has no effect on the wire, which follows the ProtoMember tags.
      /// </summary>
      private IExtension extensionObject;
        private ulong _expiresAtTimeStamp = default(ulong);
      /// <summary>
      /// Tags jump from 4 to 6, so a field arriving under tag 5 binds to no property here and is
      /// kept in the extension object instead.
      /// </summary>
      [DefaultValue(default(ulong))]
      [ProtoMember(6, IsRequired = false, Name=@"expiresAtTimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public ulong expiresAtTimeStamp
      {
        get { return _expiresAtTimeStamp; }
        set { _expiresAtTimeStamp = value; }
      }
        private MissionGoalLoot _rewardCache = default(MissionGoalLoot);
      [ProtoMember(7, IsRequired = false, Name=@"rewardCache", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(null)]
      public MissionGoalLoot rewardCache
      {
        get { return _rewardCache; }
        set { _rewardCache = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Quest")]
      public class Quest : IExtensible
      {
          /// <summary>
          /// progress and numberOfTimesToPerform are independent uints, and no code here clamps one
          /// to the other. For example, progress 7 with numberOfTimesToPerform 5 is stored and sent
          /// exactly as given.
          /// </summary>
          private uint _progress = default(uint);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint progress
        {
          get { return _progress; }
          set { _progress = value; }
        }
          private uint _numberOfTimesToPerform = default(uint);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"numberOfTimesToPerform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint numberOfTimesToPerform
        {
          get { return _numberOfTimesToPerform; }
          set { _numberOfTimesToPerform = value; }
        }
          private uint _descriptionLocaKey = default(uint);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"descriptionLocaKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint descriptionLocaKey
        {
          get { return _descriptionLocaKey; }
          set { _descriptionLocaKey = value; }
        }
          private EQuestStatus _status = default(EQuestStatus);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EQuestStatus.Created)]
        public EQuestStatus status
        {
          get { return _status; }
          set { _status = value; }
        }
          /// <summary>
          /// Null by default, and a null reward is not written, so an absent tag 5 reads back as
          /// null.
          /// </summary>
          private MissionGoalLoot _reward = default(MissionGoalLoot);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MissionGoalLoot reward
        {
          get { return _reward; }
          set { _reward = value; }
        }
          /// <summary>
          /// A signed int, unlike the uint descriptionLocaKey. Under TwosComplement a negative
          /// value costs ten bytes on the wire.
          /// </summary>
          private int _titleLocaKey = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"titleLocaKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int titleLocaKey
        {
          get { return _titleLocaKey; }
          set { _titleLocaKey = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
      }
      
    }
  }
}
