/*
 * Holds a mission's reward as a protobuf-net contract: inventory elements, resources, entitlement
 * strings and challenge loot, plus skill points and long amounts for xp, sc and ht split into
 * base, without-challenge, pickpocketing, hireling and final values, and a full-inventory flag.
 * Nothing here computes one amount from another; values are only stored and carried through
 * serialization. Array properties copy incoming arrays into their own backing arrays, and unknown
 * wire fields are kept in an extension object so they survive a read-then-write.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
[Serializable, ProtoContract(Name = "MissionReward")]
public class MissionReward : IExtensible
{
    /// <summary>
    /// Backing fields start at zero, matching each property's DefaultValue, so a new instance and
    /// one read from a message lacking these fields look the same.
    /// </summary>
    private int _skillPoints;
    private long _baseXp; private long _baseSc; private long _baseHt;
    private long _xpWithoutChallenge; private long _scWithoutChallenge; private long _htWithoutChallenge;
    private long _xpFromPickpocketing; private long _scFromPickpocketing; private long _htFromPickpocketing;
    private long _scFromHireling; private long _htFromHireling;
    private long _finalXp; private long _finalSc; private long _finalHt;
    private bool _fullInventory;
    /// <summary>
    /// The setter copies rather than keeps the given array: Array.Resize fits the backing array to
    /// the new length, then CopyTo fills it, so later edits to the caller's array don't reach this
    /// object, and a null value throws on value.Length. The getter returns the backing array
    /// itself, so edits made through it do.
    /// </summary>
    [ProtoMember(1, Name = @"elements", DataFormat = DataFormat.Default)]
    public InventoryElement[] elements { get {return _elements;} set { Array.Resize(ref _elements, value.Length); value.CopyTo(_elements, 0); } }
    /// <summary>
    /// Starts empty rather than null, so a fresh instance or a message with no elements gives a
    /// zero-length array.
    /// </summary>
    private InventoryElement[] _elements = new InventoryElement[] { };

    [ProtoMember(2, Name = @"resources", DataFormat = DataFormat.Default)]
    public ResourceFromTemplate[] resources { get {return _resources;} set { Array.Resize(ref _resources, value.Length); value.CopyTo(_resources, 0); } }
    private ResourceFromTemplate[] _resources = new ResourceFromTemplate[] { };

    [ProtoMember(3, Name = @"entitlements", DataFormat = DataFormat.Default)]
    public string[] entitlements { get {return _entitlements;} set { Array.Resize(ref _entitlements, value.Length); value.CopyTo(_entitlements, 0); } }
    private string[] _entitlements = new string[] { };

    /// <summary>
    /// With IsRequired false and a zero DefaultValue, protobuf-net leaves a zero value off the
    /// wire, and an absent field leaves the backing field at zero.
    /// </summary>
    [DefaultValue(default(int))]
    [ProtoMember(4, IsRequired = false, Name = @"skillPoints", DataFormat = DataFormat.TwosComplement)]
    public int skillPoints
    {
        get { return _skillPoints; }
        set { _skillPoints = value; }
    }

    /// <summary>
    /// TwosComplement writes a plain varint: small positive amounts take few bytes, while any
    /// negative long takes ten.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name = @"baseXp", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long baseXp
    {
        get { return _baseXp; }
        set { _baseXp = value; }
    }

    [ProtoMember(6, IsRequired = false, Name = @"baseSc", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long baseSc
    {
        get { return _baseSc; }
        set { _baseSc = value; }
    }

    /// <summary>
    /// Tag 14 sits apart from its neighbours because tags, not declaration order or names, identify
    /// fields on the wire; existing numbers must stay fixed and new fields need unused ones.
    /// </summary>
    [DefaultValue(default(long))]
    [ProtoMember(14, IsRequired = false, Name = @"baseHt", DataFormat = DataFormat.TwosComplement)]
    public long baseHt
    {
        get { return _baseHt; }
        set { _baseHt = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(7, IsRequired = false, Name = @"xpWithoutChallenge", DataFormat = DataFormat.TwosComplement)]
    public long xpWithoutChallenge
    {
        get { return _xpWithoutChallenge; }
        set { _xpWithoutChallenge = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(8, IsRequired = false, Name = @"scWithoutChallenge", DataFormat = DataFormat.TwosComplement)]
    public long scWithoutChallenge
    {
        get { return _scWithoutChallenge; }
        set { _scWithoutChallenge = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(15, IsRequired = false, Name = @"htWithoutChallenge", DataFormat = DataFormat.TwosComplement)]
    public long htWithoutChallenge
    {
        get { return _htWithoutChallenge; }
        set { _htWithoutChallenge = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(9, IsRequired = false, Name = @"xpFromPickpocketing", DataFormat = DataFormat.TwosComplement)]
    public long xpFromPickpocketing
    {
        get { return _xpFromPickpocketing; }
        set { _xpFromPickpocketing = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(10, IsRequired = false, Name = @"scFromPickpocketing", DataFormat = DataFormat.TwosComplement)]
    public long scFromPickpocketing
    {
        get { return _scFromPickpocketing; }
        set { _scFromPickpocketing = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(16, IsRequired = false, Name = @"htFromPickpocketing", DataFormat = DataFormat.TwosComplement)]
    public long htFromPickpocketing
    {
        get { return _htFromPickpocketing; }
        set { _htFromPickpocketing = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(19, IsRequired = false, Name = @"scFromHireling", DataFormat = DataFormat.TwosComplement)]
    public long scFromHireling
    {
        get { return _scFromHireling; }
        set { _scFromHireling = value; }
    }

    [ProtoMember(20, IsRequired = false, Name = @"htFromHireling", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long htFromHireling
    {
        get { return _htFromHireling; }
        set { _htFromHireling = value; }
    }

    /// <summary>
    /// Stored as sent; nothing in this class derives it from the base, pickpocketing or hireling
    /// amounts, so the sender must set it.
    /// </summary>
    [DefaultValue(default(long))]
    [ProtoMember(11, IsRequired = false, Name = @"finalXp", DataFormat = DataFormat.TwosComplement)]
    public long finalXp
    {
        get { return _finalXp; }
        set { _finalXp = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(12, IsRequired = false, Name = @"finalSc", DataFormat = DataFormat.TwosComplement)]
    public long finalSc
    {
        get { return _finalSc; }
        set { _finalSc = value; }
    }

    [DefaultValue(default(long))]
    [ProtoMember(17, IsRequired = false, Name = @"finalHt", DataFormat = DataFormat.TwosComplement)]
    public long finalHt
    {
        get { return _finalHt; }
        set { _finalHt = value; }
    }

    /// <summary>
    /// Same copy-on-set behaviour as elements.
    /// </summary>
    [ProtoMember(13, Name = @"challengeLoots", DataFormat = DataFormat.Default)]
    public MissionGoalLoot[] challengeLoots { get {return _challengeLoots;} set { Array.Resize(ref _challengeLoots, value.Length); value.CopyTo(_challengeLoots, 0); } }
    private MissionGoalLoot[] _challengeLoots = new MissionGoalLoot[] { };

    /// <summary>
    /// A false value equals the default and is not written.
    /// </summary>
    [DefaultValue(default(bool))]
    [ProtoMember(18, IsRequired = false, Name = @"fullInventory", DataFormat = DataFormat.Default)]
    public bool fullInventory
    {
        get { return _fullInventory; }
        set { _fullInventory = value; }
    }
    /// <summary>
    /// Created on demand to hold wire fields this class has no member for, so they are written back
    /// out when the object is serialized again.
    /// </summary>
    private IExtension extensionObject;
    /// <summary>
    /// Explicit interface member protobuf-net calls; with createIfMissing false it returns null if
    /// no unknown fields were stored.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}
}
