using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"MysteryBoxChain")]
  public class MysteryBoxChain : IExtensible
  {
    /// <summary>
    /// Both enum defaults are omitted on the wire, so an item-type Mundane chain sends neither
    /// mysteryBoxType nor quality. Keep the initializers and DefaultValue attributes equal.
    /// </summary>
    private EMysteryBoxType _mysteryBoxType = EMysteryBoxType.MysteryBoxItemType;
    private Quality.EQuality _quality = Quality.EQuality.Mundane;
    /// <summary>
    /// slots is repeated, while bonus is a single Slot kept apart from it. bonus stays null when
    /// none was sent.
    /// </summary>
    private Slot[] _slots = new Slot[0];
    private Slot _bonus = null;
    /// <summary>
    /// An empty id is not written, and nothing here checks that it names an element in slots.
    /// </summary>
    private string _lastUsedInventoryElementId = "";
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"mysteryBoxType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EMysteryBoxType.MysteryBoxItemType)]
    public EMysteryBoxType mysteryBoxType
    {
      get { return _mysteryBoxType; }
      set { _mysteryBoxType = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"quality", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(Quality.EQuality.Mundane)]
    public Quality.EQuality quality
    {
      get { return _quality; }
      set { _quality = value; }
    }
    [ProtoMember(3, Name=@"slots", DataFormat = DataFormat.Default)]
    public Slot[] slots
    {
      get { return _slots; }
      set { Array.Resize(ref _slots, value.Length); value.CopyTo(_slots, 0); }
    }
    [ProtoMember(4, IsRequired = false, Name=@"bonus", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Slot bonus
    {
      get { return _bonus; }
      set { _bonus = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"lastUsedInventoryElementId", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string lastUsedInventoryElementId
    {
      get { return _lastUsedInventoryElementId; }
      set { _lastUsedInventoryElementId = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"Slot")]
    public class Slot : IExtensible
    {
      /// <summary>
      /// A slot holds any number of rolled results. An empty array writes nothing and reads back
      /// empty.
      /// </summary>
      private RolledLoot[] _rolledLoot = new RolledLoot[0];
      private IExtension extensionObject;

      [ProtoMember(1, Name=@"rolledLoot", DataFormat = DataFormat.Default)]
      public RolledLoot[] rolledLoot
      {
        get { return _rolledLoot; }
        set { Array.Resize(ref _rolledLoot, value.Length); value.CopyTo(_rolledLoot, 0); }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Either an inventory element or a resource.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RolledLoot")]
    public class RolledLoot : IExtensible
    {
      /// <summary>
      /// element and resources are ordinary optional fields, so nothing stops both being set or
      /// both being null. Readers must check each one.
      /// </summary>
      private InventoryElement _element = null;
      private Resource _resources = null;
      private bool _inInventory;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = false, Name=@"element", DataFormat = DataFormat.Default)]
      [DefaultValue(null)]
      public InventoryElement element
      {
        get { return _element; }
        set { _element = value; }
      }
      [ProtoMember(2, IsRequired = false, Name=@"resources", DataFormat = DataFormat.Default)]
      [DefaultValue(null)]
      public Resource resources
      {
        get { return _resources; }
        set { _resources = value; }
      }
      [ProtoMember(3, IsRequired = false, Name=@"inInventory", DataFormat = DataFormat.Default)]
      [DefaultValue(false)]
      public bool inInventory
      {
        get { return _inInventory; }
        set { _inInventory = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  }
}
