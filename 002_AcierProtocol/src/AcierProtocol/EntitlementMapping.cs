/*
 * Defines a protobuf-net message made of a repeated list of nested Entry records and twenty
 * optional string fields tagged 10 through 29. Each Entry carries an int and a string identifier,
 * a name, a list of required ids, a level and a flag. Neither class has logic: every property
 * reads or writes one backing field, and protobuf-net serializes them through the ProtoMember
 * tags, so the tag numbers, not the property names, fix the wire layout. Both classes implement
 * IExtensible, so fields whose tags they do not declare are kept in a lazily created extension
 * object across a read and write. The array setters copy the incoming array instead of keeping it.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name = "EntitlementMapping")]
  public class EntitlementMapping : IExtensible
  {
    /// <summary>
    /// Stores fields read from the wire that match no declared tag; it stays null until such a
    /// field arrives or GetExtensionObject is called with createIfMissing set.
    /// </summary>
    private IExtension extensionObject;
    /// <summary>
    /// Starts as an empty array, not null, so a message without entries reads back with a
    /// zero-length list that callers can loop over without a null check.
    /// </summary>
    private EntitlementMapping.Entry[] _entries = new EntitlementMapping.Entry[0];
    /// <summary>
    /// Each reqEnt field starts as the empty string, matching its DefaultValue attribute. An empty
    /// value is therefore skipped when writing, and an absent tag reads back as empty, so empty and
    /// missing cannot be told apart on the wire.
    /// </summary>
    private string _reqEntHireling = "";
    private string _reqEntForge = "";
    private string _reqEntMysteryBox = "";
    private string _reqEntSkillTree = "";
    private string _reqEntShop = "";
    private string _reqEntEquipment = "";
    private string _reqEntEquipmentModule = "";
    private string _reqEntContracts = "";
    private string _reqEntEquipmentOutfit = "";
    private string _reqEntEquipmentInsignia = "";
    private string _reqEntFriending = "";
    private string _reqEntDailyQuests = "";
    private string _reqEntChallenges = "";
    private string _reqEntMailsButton = "";
    private string _reqEntRevive = "";
    private string _reqEntBerserker = "";
    private string _reqEntShadowblade = "";
    private string _reqEntTrickster = "";
    private string _reqEntThief = "";
    private string _reqEntProgressionEvents = "";

    public EntitlementMapping()
    {
    }

    /// <summary>
    /// Tag 1 is a repeated field; no member of this class uses tags 2 through 9, so data carrying
    /// those tags ends up in the extension object.
    /// </summary>
    [ProtoMember(1, Name = "entries", DataFormat = DataFormat.Default)]
    public EntitlementMapping.Entry[] entries
    {
      get
      {
        // Returns the live backing array, so assigning into its slots changes this message without
        // passing through the setter.
        return this._entries;
      }
      set
      {
        // Copies rather than storing the caller's array: Resize sets the backing array to value's
        // length, then CopyTo fills it, so later writes into the caller's array do not reach this
        // object. The copy is shallow, and the Entry objects are shared. Example: a 3-slot backing
        // array given a 5-element array becomes 5 long, and all five references are copied. A null
        // value throws on value.Length before anything changes.
        System.Array.Resize<EntitlementMapping.Entry>(ref this._entries, value.Length);
        value.CopyTo((System.Array) this._entries, 0);
      }
    }

    /// <summary>
    /// Tags 10 to 29 map one to one onto the twenty string properties that follow; renumbering any
    /// of them breaks reading data already written under the old tag.
    /// </summary>
    [ProtoMember(10, IsRequired = false, Name = "reqEntHireling", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntHireling
    {
      get
      {
        return this._reqEntHireling;
      }
      set
      {
        this._reqEntHireling = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(11, IsRequired = false, Name = "reqEntForge", DataFormat = DataFormat.Default)]
    public string reqEntForge
    {
      get
      {
        return this._reqEntForge;
      }
      set
      {
        this._reqEntForge = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(12, IsRequired = false, Name = "reqEntMysteryBox", DataFormat = DataFormat.Default)]
    public string reqEntMysteryBox
    {
      get
      {
        return this._reqEntMysteryBox;
      }
      set
      {
        this._reqEntMysteryBox = value;
      }
    }

    [ProtoMember(13, IsRequired = false, Name = "reqEntSkillTree", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntSkillTree
    {
      get
      {
        return this._reqEntSkillTree;
      }
      set
      {
        this._reqEntSkillTree = value;
      }
    }

    [ProtoMember(14, IsRequired = false, Name = "reqEntShop", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntShop
    {
      get
      {
        return this._reqEntShop;
      }
      set
      {
        this._reqEntShop = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(15, IsRequired = false, Name = "reqEntEquipment", DataFormat = DataFormat.Default)]
    public string reqEntEquipment
    {
      get
      {
        return this._reqEntEquipment;
      }
      set
      {
        this._reqEntEquipment = value;
      }
    }

    [ProtoMember(16, IsRequired = false, Name = "reqEntEquipmentModule", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntEquipmentModule
    {
      get
      {
        return this._reqEntEquipmentModule;
      }
      set
      {
        this._reqEntEquipmentModule = value;
      }
    }

    [ProtoMember(17, IsRequired = false, Name = "reqEntContracts", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntContracts
    {
      get
      {
        return this._reqEntContracts;
      }
      set
      {
        this._reqEntContracts = value;
      }
    }

    [ProtoMember(18, IsRequired = false, Name = "reqEntEquipmentOutfit", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntEquipmentOutfit
    {
      get
      {
        return this._reqEntEquipmentOutfit;
      }
      set
      {
        this._reqEntEquipmentOutfit = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(19, IsRequired = false, Name = "reqEntEquipmentInsignia", DataFormat = DataFormat.Default)]
    public string reqEntEquipmentInsignia
    {
      get
      {
        return this._reqEntEquipmentInsignia;
      }
      set
      {
        this._reqEntEquipmentInsignia = value;
      }
    }

    [ProtoMember(20, IsRequired = false, Name = "reqEntFriending", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntFriending
    {
      get
      {
        return this._reqEntFriending;
      }
      set
      {
        this._reqEntFriending = value;
      }
    }

    [ProtoMember(21, IsRequired = false, Name = "reqEntDailyQuests", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntDailyQuests
    {
      get
      {
        return this._reqEntDailyQuests;
      }
      set
      {
        this._reqEntDailyQuests = value;
      }
    }

    [ProtoMember(22, IsRequired = false, Name = "reqEntChallenges", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntChallenges
    {
      get
      {
        return this._reqEntChallenges;
      }
      set
      {
        this._reqEntChallenges = value;
      }
    }

    [ProtoMember(23, IsRequired = false, Name = "reqEntMailsButton", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntMailsButton
    {
      get
      {
        return this._reqEntMailsButton;
      }
      set
      {
        this._reqEntMailsButton = value;
      }
    }

    [ProtoMember(24, IsRequired = false, Name = "reqEntRevive", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntRevive
    {
      get
      {
        return this._reqEntRevive;
      }
      set
      {
        this._reqEntRevive = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(25, IsRequired = false, Name = "reqEntBerserker", DataFormat = DataFormat.Default)]
    public string reqEntBerserker
    {
      get
      {
        return this._reqEntBerserker;
      }
      set
      {
        this._reqEntBerserker = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(26, IsRequired = false, Name = "reqEntShadowblade", DataFormat = DataFormat.Default)]
    public string reqEntShadowblade
    {
      get
      {
        return this._reqEntShadowblade;
      }
      set
      {
        this._reqEntShadowblade = value;
      }
    }

    [ProtoMember(27, IsRequired = false, Name = "reqEntTrickster", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue("")]
    public string reqEntTrickster
    {
      get
      {
        return this._reqEntTrickster;
      }
      set
      {
        this._reqEntTrickster = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(28, IsRequired = false, Name = "reqEntThief", DataFormat = DataFormat.Default)]
    public string reqEntThief
    {
      get
      {
        return this._reqEntThief;
      }
      set
      {
        this._reqEntThief = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    [ProtoMember(29, IsRequired = false, Name = "reqEntProgressionEvents", DataFormat = DataFormat.Default)]
    public string reqEntProgressionEvents
    {
      get
      {
        return this._reqEntProgressionEvents;
      }
      set
      {
        this._reqEntProgressionEvents = value;
      }
    }

    /// <summary>
    /// Explicit interface implementation, so the extension store is reachable only through an
    /// IExtensible reference. Extensible.GetExtensionObject returns the stored object, and when
    /// createIfMissing is true and none exists it creates one and writes it back through the ref
    /// field.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// One row of the entries list; its members use tags 1 to 4, 6 and 7, leaving tag 5 unused. A
    /// sparse record reads back with empty strings, an empty array, zero and false.
    /// </summary>
    [Serializable, ProtoContract(Name = "Entry")]
    public class Entry : IExtensible
    {
      /// <summary>
      /// Value-type fields start at 0 and false, matching their DefaultValue attributes, so zero
      /// and false are never written.
      /// </summary>
      private int _requiredLvl;
      private bool _onlyGrantAsReward;
      /// <summary>
      /// The int under tag 7 and the string under tag 1 are separate fields; nothing here links
      /// them, so setting one leaves the other as it was.
      /// </summary>
      private int _gameIdGuid;
      private IExtension extensionObject;
      private string _gameIdGuidStr = "";
      private string _name = "";
      /// <summary>
      /// Empty rather than null, for the same reason as the outer entries array.
      /// </summary>
      private string[] _requiredIds = new string[0];

      public Entry()
      {
      }

      /// <summary>
      /// An empty string equals the default and is omitted on write.
      /// </summary>
      [ProtoMember(1, IsRequired = false, Name = "gameIdGuidStr", DataFormat = DataFormat.Default)]
      [System.ComponentModel.DefaultValue("")]
      public string gameIdGuidStr
      {
        get
        {
          return this._gameIdGuidStr;
        }
        set
        {
          this._gameIdGuidStr = value;
        }
      }

      [System.ComponentModel.DefaultValue("")]
      [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(3, Name = "requiredIds", DataFormat = DataFormat.Default)]
      public string[] requiredIds
      {
        get
        {
          return this._requiredIds;
        }
        set
        {
          // Same copy-on-assign rule as the outer entries setter: the backing array is resized to
          // value.Length and refilled, and the caller keeps its own array. A zero-length value
          // leaves an empty array, and a null value throws.
          System.Array.Resize<string>(ref this._requiredIds, value.Length);
          value.CopyTo((System.Array) this._requiredIds, 0);
        }
      }

      /// <summary>
      /// TwosComplement writes the int as a plain varint, so a negative level is accepted but takes
      /// ten bytes on the wire.
      /// </summary>
      [System.ComponentModel.DefaultValue(0)]
      [ProtoMember(4, IsRequired = false, Name = "requiredLvl", DataFormat = DataFormat.TwosComplement)]
      public int requiredLvl
      {
        get
        {
          return this._requiredLvl;
        }
        set
        {
          this._requiredLvl = value;
        }
      }

      /// <summary>
      /// Tag 6; false is the default and is not written.
      /// </summary>
      [System.ComponentModel.DefaultValue(false)]
      [ProtoMember(6, IsRequired = false, Name = "onlyGrantAsReward", DataFormat = DataFormat.Default)]
      public bool onlyGrantAsReward
      {
        get
        {
          return this._onlyGrantAsReward;
        }
        set
        {
          this._onlyGrantAsReward = value;
        }
      }

      [System.ComponentModel.DefaultValue(0)]
      [ProtoMember(7, IsRequired = false, Name = "gameIdGuid", DataFormat = DataFormat.TwosComplement)]
      public int gameIdGuid
      {
        get
        {
          return this._gameIdGuid;
        }
        set
        {
          this._gameIdGuid = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }
  }
}
