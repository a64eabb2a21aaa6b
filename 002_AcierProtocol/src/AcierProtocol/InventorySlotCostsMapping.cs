/*
 * Declares a protobuf-net message with the same outer shape as the assassin slot cost table, but
 * each Entry carries a third field: besides purchaseIndex and costs, it holds an unsigned amount
 * under tag 3. The outer message holds the Entry array under tag 1 and a long version under tag 2.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InventorySlotCostsMapping")]
  public partial class InventorySlotCostsMapping : global::ProtoBuf.IExtensible
  {
    private AcierProtocol.InventorySlotCostsMapping.Entry[] _entries = new AcierProtocol.InventorySlotCostsMapping.Entry[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.InventorySlotCostsMapping.Entry[] entries
    {
      get { return _entries; }
      // Array.Resize leaves the array in place when the length is unchanged, so a reference
      // obtained earlier from the getter sees its contents overwritten. With a different length a
      // new array is allocated, and earlier references keep the old contents.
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
      /// <summary>
      /// Null by default and marked DefaultValue(null), so an Entry without costs omits tag 2 and a
      /// reader should expect null here.
      /// </summary>
      private AcierProtocol.Resources _costs = null;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costs", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public AcierProtocol.Resources costs
      {
        get { return _costs; }
        set { _costs = value; }
      }
      /// <summary>
      /// With TwosComplement an unsigned amount is written as a plain varint; a zero amount equals
      /// the declared default and is left off the wire.
      /// </summary>
      private uint _amount;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint amount
      {
        get { return _amount; }
        set { _amount = value; }
      }
    
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  }
}
