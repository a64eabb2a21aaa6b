/*
 * Defines a protobuf-net message holding a list of MissionFlavourEntry records plus a default
 * flavour string, a float and two ints, each with a non-zero default. Each MissionFlavourEntry
 * pairs a mission string with a flavour string and holds two optional RarityWeighting messages.
 * Each RarityWeighting is a list of rank, quality and weight triples. The classes only store data
 * across three levels of nesting, and every level implements IExtensible, so undeclared tags are
 * kept across a round trip.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name = "MissionLootScalingMapping")]
  public class MissionLootScalingMapping : IExtensible
  {
    private IExtension extensionObject;
    private MissionLootScalingMapping.MissionFlavourEntry[] _entries = new MissionLootScalingMapping.MissionFlavourEntry[0];
    /// <summary>
    /// These initializers must stay equal to the DefaultValue attributes on their properties:
    /// protobuf-net skips a value equal to the attribute when writing, and a reader that finds the
    /// tag absent keeps the initializer. Example: if _upDiffExp started at 0.5f while the attribute
    /// still said 0.65f, writing 0.65f would emit nothing and the reader would end up with 0.5f.
    /// </summary>
    private string _defaultFlavour = "Default";
    private float _upDiffExp = 0.65f;
    private int _levelOffsetMax1 = 1;
    private int _levelOffsetMax2 = 2;

    public MissionLootScalingMapping()
    {
    }

    [ProtoMember(1, Name = "entries", DataFormat = DataFormat.Default)]
    public MissionLootScalingMapping.MissionFlavourEntry[] entries
    {
      get
      {
        return this._entries;
      }
      set
      {
        // Copies the incoming array into a backing array of the same length, so the caller's array
        // stays separate. The entries themselves are shared, and a null value throws before
        // anything changes.
        System.Array.Resize<MissionLootScalingMapping.MissionFlavourEntry>(ref this._entries, value.Length);
        value.CopyTo((System.Array) this._entries, 0);
      }
    }

    [System.ComponentModel.DefaultValue("Default")]
    [ProtoMember(2, IsRequired = false, Name = "defaultFlavour", DataFormat = DataFormat.Default)]
    public string defaultFlavour
    {
      get
      {
        return this._defaultFlavour;
      }
      set
      {
        this._defaultFlavour = value;
      }
    }

    /// <summary>
    /// FixedSize writes the float as four bytes; 0.65f equals the default and is not sent.
    /// </summary>
    [System.ComponentModel.DefaultValue(0.65f)]
    [ProtoMember(3, IsRequired = false, Name = "upDiffExp", DataFormat = DataFormat.FixedSize)]
    public float upDiffExp
    {
      get
      {
        return this._upDiffExp;
      }
      set
      {
        this._upDiffExp = value;
      }
    }

    /// <summary>
    /// The two offsets are plain varints defaulting to 1 and 2; nothing here relates one to the
    /// other.
    /// </summary>
    [System.ComponentModel.DefaultValue(1)]
    [ProtoMember(4, IsRequired = false, Name = "levelOffsetMax1", DataFormat = DataFormat.TwosComplement)]
    public int levelOffsetMax1
    {
      get
      {
        return this._levelOffsetMax1;
      }
      set
      {
        this._levelOffsetMax1 = value;
      }
    }

    [ProtoMember(5, IsRequired = false, Name = "levelOffsetMax2", DataFormat = DataFormat.TwosComplement)]
    [System.ComponentModel.DefaultValue(2)]
    public int levelOffsetMax2
    {
      get
      {
        return this._levelOffsetMax2;
      }
      set
      {
        this._levelOffsetMax2 = value;
      }
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name = "MissionFlavourEntry")]
    public class MissionFlavourEntry : IExtensible
    {
      /// <summary>
      /// Both weightings start null and carry DefaultValue(null), so an entry without them writes
      /// neither tag and reads back with null. Code reading these properties has to check for null.
      /// </summary>
      private MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting _rarityWeighting;
      private MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting _rarityWeightingElite;
      private IExtension extensionObject;
      /// <summary>
      /// Empty strings by default, so an empty mission or flavour is not written.
      /// </summary>
      private string _mission = "";
      private string _flavour = "";

      public MissionFlavourEntry()
      {
      }

      [ProtoMember(1, IsRequired = false, Name = "mission", DataFormat = DataFormat.Default)]
      [System.ComponentModel.DefaultValue("")]
      public string mission
      {
        get
        {
          return this._mission;
        }
        set
        {
          this._mission = value;
        }
      }

      [ProtoMember(2, IsRequired = false, Name = "flavour", DataFormat = DataFormat.Default)]
      [System.ComponentModel.DefaultValue("")]
      public string flavour
      {
        get
        {
          return this._flavour;
        }
        set
        {
          this._flavour = value;
        }
      }

      [ProtoMember(3, IsRequired = false, Name = "rarityWeighting", DataFormat = DataFormat.Default)]
      [System.ComponentModel.DefaultValue(null)]
      public MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting rarityWeighting
      {
        get
        {
          return this._rarityWeighting;
        }
        set
        {
          this._rarityWeighting = value;
        }
      }

      [System.ComponentModel.DefaultValue(null)]
      [ProtoMember(4, IsRequired = false, Name = "rarityWeightingElite", DataFormat = DataFormat.Default)]
      public MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting rarityWeightingElite
      {
        get
        {
          return this._rarityWeightingElite;
        }
        set
        {
          this._rarityWeightingElite = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }

      /// <summary>
      /// Wrapping the list in its own message lets a weighting be absent: a null wrapper writes no
      /// tag, while a present wrapper with an empty list still writes one. A bare array field could
      /// not show that difference.
      /// </summary>
      [Serializable, ProtoContract(Name = "RarityWeighting")]
      public class RarityWeighting : IExtensible
      {
        private IExtension extensionObject;
        /// <summary>
        /// Empty, not null, so a present weighting with no rows reads back as a zero-length list.
        /// </summary>
        private MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting.Entry[] _entries = new MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting.Entry[0];

        public RarityWeighting()
        {
        }

        [ProtoMember(1, Name = "entries", DataFormat = DataFormat.Default)]
        public MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting.Entry[] entries
        {
          get
          {
            return this._entries;
          }
          set
          {
            // Same shallow copy as the other entries setters: the backing array is resized to
            // value.Length and refilled from value.
            System.Array.Resize<MissionLootScalingMapping.MissionFlavourEntry.RarityWeighting.Entry>(ref this._entries, value.Length);
            value.CopyTo((System.Array) this._entries, 0);
          }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
          return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [Serializable, ProtoContract(Name = "Entry")]
        public class Entry : IExtensible
        {
          /// <summary>
          /// Zero is the default rank index and is omitted on write.
          /// </summary>
          private int _rankIdx;
          /// <summary>
          /// Starts at Mundane to match its attribute, so a Mundane row omits tag 2; TwosComplement
          /// sends the enum's numeric value as a varint.
          /// </summary>
          private Quality.EQuality _quality = Quality.EQuality.Mundane;
          /// <summary>
          /// Defaults to zero and is written as a four-byte float when non-zero.
          /// </summary>
          private float _weight;
          private IExtension extensionObject;

          public Entry()
          {
          }

          [ProtoMember(1, IsRequired = false, Name = "rankIdx", DataFormat = DataFormat.TwosComplement)]
          [System.ComponentModel.DefaultValue(0)]
          public int rankIdx
          {
            get
            {
              return this._rankIdx;
            }
            set
            {
              this._rankIdx = value;
            }
          }

          [System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
          [ProtoMember(2, IsRequired = false, Name = "quality", DataFormat = DataFormat.TwosComplement)]
          public Quality.EQuality quality
          {
            get
            {
              return this._quality;
            }
            set
            {
              this._quality = value;
            }
          }

          [System.ComponentModel.DefaultValue(0.0f)]
          [ProtoMember(3, IsRequired = false, Name = "weight", DataFormat = DataFormat.FixedSize)]
          public float weight
          {
            get
            {
              return this._weight;
            }
            set
            {
              this._weight = value;
            }
          }

          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
          }
        }
      }
    }
  }
}
