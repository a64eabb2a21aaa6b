/*
 * Defines a protobuf-net message that wraps a repeated list of nested Entry records. Each Entry
 * holds a rank index, a lower and upper level pair, a float multiplier, an entitlement string,
 * three double multipliers and a lock pick count. As with the other mapping contracts, the classes
 * are pure data: properties pass straight to backing fields, the wire layout comes from the
 * ProtoMember tags, and IExtensible keeps undeclared tags across a round trip.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name = "HeroicRankMapping")]
  public class HeroicRankMapping : IExtensible
  {
    private IExtension extensionObject;
    /// <summary>
    /// Initialised to an empty array so a message with no entries reads back with a zero-length
    /// list rather than null.
    /// </summary>
    private HeroicRankMapping.Entry[] _entries = new HeroicRankMapping.Entry[0];

    public HeroicRankMapping()
    {
    }

    [ProtoMember(1, Name = "entries", DataFormat = DataFormat.Default)]
    public HeroicRankMapping.Entry[] entries
    {
      get
      {
        return this._entries;
      }
      set
      {
        // Copies value into a backing array of equal length instead of keeping the caller's
        // reference. The Entry objects are shared, not cloned, and a null value throws before any
        // change.
        System.Array.Resize<HeroicRankMapping.Entry>(ref this._entries, value.Length);
        value.CopyTo((System.Array) this._entries, 0);
      }
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// Entry uses tags 1 and 3 through 10; tag 2 is unused, so data carrying it goes to the
    /// extension object rather than to a property.
    /// </summary>
    [Serializable, ProtoContract(Name = "Entry")]
    public class Entry : IExtensible
    {
      /// <summary>
      /// Every numeric field starts at zero to agree with its DefaultValue, so zeros are skipped
      /// when writing and absent tags read back as zero.
      /// </summary>
      private int _rankIdx;
      /// <summary>
      /// The lower and upper values are two independent ints; no check here keeps the lower one at
      /// or below the upper one.
      /// </summary>
      private int _randomMissionsScalingLevelLower;
      private int _randomMissionsScalingLevelUpper;
      private float _missionsScalingMultiplier;
      private double _multiplierXp;
      private double _multiplierSc;
      private double _multiplierHt;
      private int _requiredLockPicks;
      private IExtension extensionObject;
      /// <summary>
      /// An empty entitlement equals the default and is omitted on write, so empty and absent read
      /// back the same.
      /// </summary>
      private string _entitlement = "";

      public Entry()
      {
      }

      [System.ComponentModel.DefaultValue(0)]
      [ProtoMember(1, IsRequired = false, Name = "rankIdx", DataFormat = DataFormat.TwosComplement)]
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

      [System.ComponentModel.DefaultValue(0)]
      [ProtoMember(3, IsRequired = false, Name = "randomMissionsScalingLevelLower", DataFormat = DataFormat.TwosComplement)]
      public int randomMissionsScalingLevelLower
      {
        get
        {
          return this._randomMissionsScalingLevelLower;
        }
        set
        {
          this._randomMissionsScalingLevelLower = value;
        }
      }

      [System.ComponentModel.DefaultValue(0)]
      [ProtoMember(4, IsRequired = false, Name = "randomMissionsScalingLevelUpper", DataFormat = DataFormat.TwosComplement)]
      public int randomMissionsScalingLevelUpper
      {
        get
        {
          return this._randomMissionsScalingLevelUpper;
        }
        set
        {
          this._randomMissionsScalingLevelUpper = value;
        }
      }

      /// <summary>
      /// FixedSize writes the float as four raw bytes rather than a varint.
      /// </summary>
      [System.ComponentModel.DefaultValue(0.0f)]
      [ProtoMember(5, IsRequired = false, Name = "missionsScalingMultiplier", DataFormat = DataFormat.FixedSize)]
      public float missionsScalingMultiplier
      {
        get
        {
          return this._missionsScalingMultiplier;
        }
        set
        {
          this._missionsScalingMultiplier = value;
        }
      }

      [System.ComponentModel.DefaultValue("")]
      [ProtoMember(6, IsRequired = false, Name = "entitlement", DataFormat = DataFormat.Default)]
      public string entitlement
      {
        get
        {
          return this._entitlement;
        }
        set
        {
          this._entitlement = value;
        }
      }

      [ProtoMember(7, IsRequired = false, Name = "multiplierXp", DataFormat = DataFormat.TwosComplement)]
      [System.ComponentModel.DefaultValue(0.0)]
      public double multiplierXp
      {
        get
        {
          return this._multiplierXp;
        }
        set
        {
          this._multiplierXp = value;
        }
      }

      [System.ComponentModel.DefaultValue(0.0)]
      [ProtoMember(8, IsRequired = false, Name = "multiplierSc", DataFormat = DataFormat.TwosComplement)]
      public double multiplierSc
      {
        get
        {
          return this._multiplierSc;
        }
        set
        {
          this._multiplierSc = value;
        }
      }

      [ProtoMember(9, IsRequired = false, Name = "multiplierHt", DataFormat = DataFormat.TwosComplement)]
      [System.ComponentModel.DefaultValue(0.0)]
      public double multiplierHt
      {
        get
        {
          return this._multiplierHt;
        }
        set
        {
          this._multiplierHt = value;
        }
      }

      /// <summary>
      /// Encoded as a varint; a zero count is not written.
      /// </summary>
      [ProtoMember(10, IsRequired = false, Name = "requiredLockPicks", DataFormat = DataFormat.TwosComplement)]
      [System.ComponentModel.DefaultValue(0)]
      public int requiredLockPicks
      {
        get
        {
          return this._requiredLockPicks;
        }
        set
        {
          this._requiredLockPicks = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }
  }
}
