using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  /// <summary>
  /// startTimeUTC and endTimeUTC are in milliseconds since the Unix epoch.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Event")]
  public class Event : IExtensible
  {
    private string _name = "";
    private EEventType _type = EEventType.Event_Shop_Category_Visibility;
    private long _startTimeUTC;
    private long _endTimeUTC;
    private Property[] _properties = new Property[0];
    private LootProperty[] _lootProperties = new LootProperty[0];
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Event_Shop_Category_Visibility is the default, so events of that type carry no type field on
    /// the wire and rely on the receiver having the same default.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EEventType.Event_Shop_Category_Visibility)]
    public EEventType type
    {
      get { return _type; }
      set { _type = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"startTimeUTC", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long startTimeUTC
    {
      get { return _startTimeUTC; }
      set { _startTimeUTC = value; }
    }
    /// <summary>
    /// The duration is endTimeUTC minus startTimeUTC in milliseconds, so times 3,600,000 apart span
    /// one hour. A value of 0, the epoch itself, is omitted just like an unset time.
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"endTimeUTC", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long endTimeUTC
    {
      get { return _endTimeUTC; }
      set { _endTimeUTC = value; }
    }
    [ProtoMember(5, Name=@"properties", DataFormat = DataFormat.Default)]
    public Property[] properties
    {
      get { return _properties; }
      // Replaces the contents with a copy of the given elements. Assigning null throws, so use an
      // empty array for no properties.
      set { Array.Resize(ref _properties, value.Length); value.CopyTo(_properties, 0); }
    }
    [ProtoMember(6, Name=@"lootProperties", DataFormat = DataFormat.Default)]
    public LootProperty[] lootProperties
    {
      get { return _lootProperties; }
      set { Array.Resize(ref _lootProperties, value.Length); value.CopyTo(_lootProperties, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"Property")]
    public class Property : IExtensible
    {
      /// <summary>
      /// Property values are plain strings, and nothing here parses or validates them.
      /// </summary>
      private string _name = "";
      private string _value = "";
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
      [DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      [ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = DataFormat.Default)]
      [DefaultValue("")]
      public string value
      {
        get { return _value; }
        set { _value = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }

    [Serializable, ProtoContract(Name=@"LootProperty")]
    public class LootProperty : IExtensible
    {
      private string _name = "";
      private LootTemplate _value = null;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
      [DefaultValue("")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      /// <summary>
      /// A null LootTemplate is the default and is not written, so a missing value reads back as
      /// null.
      /// </summary>
      [ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = DataFormat.Default)]
      [DefaultValue(null)]
      public LootTemplate value
      {
        get { return _value; }
        set { _value = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  }
}
