/*
 * Declares a protobuf-net message whose root holds an array of Entry. Each Entry carries a string
 * name and two separate arrays of RankEntry: completionRewards under tag 2 and challengeRewards
 * under tag 3. Every RankEntry is one row keyed by an int rankIdx, listing xp, softCurrency and
 * heroTokens amounts plus an array of LootTemplate. Unlike the other mapping messages here, the
 * root has no version field.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryMissionRewardMapping")]
  public partial class StoryMissionRewardMapping : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The root's only declared field; with zero entries the message encodes to nothing beyond any
    /// extension data.
    /// </summary>
    private AcierProtocol.StoryMissionRewardMapping.Entry[] _entries = new AcierProtocol.StoryMissionRewardMapping.Entry[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.StoryMissionRewardMapping.Entry[] entries
    {
      get { return _entries; }
      set { global::System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
    public partial class Entry : global::ProtoBuf.IExtensible
    {
      private global::ProtoBuf.IExtension extensionObject;
      /// <summary>
      /// Defaults to the empty string, which protobuf-net leaves off the wire, so an unnamed Entry
      /// has no tag 1.
      /// </summary>
      private string _name = "";
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
    
      /// <summary>
      /// Both reward arrays use the RankEntry type but are independent: each starts empty, and
      /// setting one copies into its own storage without touching the other.
      /// </summary>
      private AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[] _completionRewards = new AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[0];
      [global::ProtoBuf.ProtoMember(2, Name=@"completionRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[] completionRewards
      {
        get { return _completionRewards; }
        // Uses the same Resize-then-CopyTo setter as the other arrays. A null value throws when
        // its Length is read, and a shorter value shrinks the stored array to match.
        set { global::System.Array.Resize(ref _completionRewards, value.Length); value.CopyTo(_completionRewards, 0); }
      }

      private AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[] _challengeRewards = new AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[0];
      [global::ProtoBuf.ProtoMember(3, Name=@"challengeRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public AcierProtocol.StoryMissionRewardMapping.Entry.RankEntry[] challengeRewards
      {
        get { return _challengeRewards; }
        set { global::System.Array.Resize(ref _challengeRewards, value.Length); value.CopyTo(_challengeRewards, 0); }
      }

      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankEntry")]
      public partial class RankEntry : global::ProtoBuf.IExtensible
      {
        /// <summary>
        /// Every int field of RankEntry uses TwosComplement, so each value is a plain varint: small
        /// non-negative numbers take one or two bytes, while any negative number takes ten.
        /// </summary>
        private int _rankIdx;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rankIdx
        {
          get { return _rankIdx; }
          set { _rankIdx = value; }
        }
        private int _xp;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int xp
        {
          get { return _xp; }
          set { _xp = value; }
        }
        private int _softCurrency;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"softCurrency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int softCurrency
        {
          get { return _softCurrency; }
          set { _softCurrency = value; }
        }
        /// <summary>
        /// The setter copies LootTemplate references element by element; the LootTemplate objects
        /// are shared with the caller's array, not cloned.
        /// </summary>
        private AcierProtocol.LootTemplate[] _lootTemplates = new AcierProtocol.LootTemplate[0];
        [global::ProtoBuf.ProtoMember(4, Name=@"lootTemplates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public AcierProtocol.LootTemplate[] lootTemplates
        {
          get { return _lootTemplates; }
          set { global::System.Array.Resize(ref _lootTemplates, value.Length); value.CopyTo(_lootTemplates, 0); }
        }

        /// <summary>
        /// heroTokens is tag 5; a RankEntry with zero heroTokens omits it, and readers get 0 from
        /// the field's default.
        /// </summary>
        private int _heroTokens;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heroTokens", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int heroTokens
        {
          get { return _heroTokens; }
          set { _heroTokens = value; }
        }
    
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }

    }

  }
}
