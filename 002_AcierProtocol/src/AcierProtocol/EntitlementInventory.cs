using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"EntitlementInventory")]
  public class EntitlementInventory : IExtensible
  {
    private Entry[] _entries = new Entry[0];
    private IExtension extensionObject;

    /// <summary>
    /// Tag numbers, not property names, identify fields on the wire. Renumbering breaks reading
    /// data written earlier; renaming does not.
    /// </summary>
    [ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
    public Entry[] entries
    {
      get { return _entries; }
      set { Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [Serializable, ProtoContract(Name=@"Entry")]
    public class Entry : IExtensible
    {
      /// <summary>
      /// An empty gameIdGuid equals the default and is not written. The string is not parsed here.
      /// </summary>
      private string _gameIdGuid = "";
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = false, Name=@"gameIdGuid", DataFormat = DataFormat.Default)]
      [DefaultValue("")]
      public string gameIdGuid
      {
        get { return _gameIdGuid; }
        set { _gameIdGuid = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  }
}
