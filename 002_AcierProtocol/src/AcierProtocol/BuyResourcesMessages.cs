/*
 * Defines the protobuf-net contracts for a resource purchase: the request carries an origin tag
 * and a list of resource-type and amount pairs, and the response reports how much hard currency
 * was paid. Each class keeps an extension object, so fields it does not declare survive being read
 * and written again. A field left at its declared default is not written, and a reader that finds
 * it missing keeps the same default from the field initializer.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;

namespace AcierProtocol
{

  #region BuyResourcesRequest
  [Serializable, ProtoContract(Name=@"BuyResourcesRequest")]
  public class BuyResourcesRequest : IExtensible
  {
    private EModuleOrigin _origin = EModuleOrigin.ModuleOrigin_DailyReward;

    [ProtoMember(2, IsRequired = false, Name=@"origin", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EModuleOrigin.ModuleOrigin_DailyReward)]
    public EModuleOrigin origin
    {
      get { return _origin; }
      set { _origin = value; }
    }
    private Entry[] _entries = new Entry[0];
    [ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
    public Entry[] entries
    {
      get { return _entries; }
      // The setter copies into a private array, so later changes to the caller's array do not
      // reach this message. Only element references are copied, so the Entry objects stay shared.
      // A null value throws when value.Length is read.
      set { 
        Array.Resize(ref _entries, value.Length);
        value.CopyTo(_entries, 0);
      }
    }
    [Serializable, ProtoContract(Name=@"Entry")]
    public class Entry : IExtensible
    {
      private EResourceType _resType = EResourceType.HardCurrency;
      [ProtoMember(1, IsRequired = false, Name=@"resType", DataFormat = DataFormat.TwosComplement)]
      [DefaultValue(EResourceType.HardCurrency)]
      public EResourceType resType
      {
        get { return _resType; }
        set { _resType = value; }
      }
      /// <summary>
      /// Amounts use varint encoding, so a negative amount takes ten bytes on the wire, and zero is
      /// not sent at all.
      /// </summary>
      private long _amount = default(long);
      [ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = DataFormat.TwosComplement), DefaultValue(default(long))]
      public long amount
      {
        get { return _amount; }
        set { _amount = value; }
      }
      private IExtension extensionObject;

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  #endregion
  
  #region BuyResourcesResponse
  [Serializable, ProtoContract(Name=@"BuyResourcesResponse")]
  public class BuyResourcesResponse : IExtensible
  {
    private long _paidHardCurrency = default(long);
    [ProtoMember(1, IsRequired = false, Name=@"paidHardCurrency", DataFormat = DataFormat.TwosComplement), DefaultValue(default(long))]
    public long paidHardCurrency
    {
      get { return _paidHardCurrency; }
      set { _paidHardCurrency = value; }
    }
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  #endregion

}
