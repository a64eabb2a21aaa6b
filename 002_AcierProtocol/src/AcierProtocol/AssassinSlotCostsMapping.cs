/*
 * Declares a protobuf-net message that carries a list of entries plus a signed 64-bit version.
 * Each nested Entry pairs an unsigned purchaseIndex with an optional Resources costs message. The
 * entries array is written under tag 1 and version under tag 2. Fields the contract does not
 * declare are kept in each object's lazily created extension store, so they are written back out
 * on serialization.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssassinSlotCostsMapping")]
  public partial class AssassinSlotCostsMapping : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts as an empty array rather than null, so readers can loop over entries on a new or
    /// empty message without a null check.
    /// </summary>
    private AcierProtocol.AssassinSlotCostsMapping.Entry[] _entries = new AcierProtocol.AssassinSlotCostsMapping.Entry[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.AssassinSlotCostsMapping.Entry[] entries
    {
      get { return _entries; }
      // Copies the incoming elements into the owned array instead of keeping the caller's array;
      // value must not be null, because its Length is read first. Elements are references, so the
      // Entry objects themselves are shared.
      set { global::System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
    }

    private long _version;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long version
    {
      get { return _version; }
      set { _version = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
    public partial class Entry : global::ProtoBuf.IExtensible
    {
      private uint _purchaseIndex;
      private global::ProtoBuf.IExtension extensionObject;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"purchaseIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint purchaseIndex
      {
        get { return _purchaseIndex; }
        set { _purchaseIndex = value; }
      }
      private AcierProtocol.Resources _costs = null;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costs", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AcierProtocol.Resources costs
      {
        get { return _costs; }
        set { _costs = value; }
      }
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  }
}
