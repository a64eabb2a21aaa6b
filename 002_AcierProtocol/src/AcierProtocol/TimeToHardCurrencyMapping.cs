/*
 * Declares a protobuf-net message holding a long version and an array of Entry, where each Entry
 * pairs an unsigned threshold with an unsigned value. The classes only store and serialize these
 * pairs; the code here neither orders them nor picks an entry for a given threshold.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TimeToHardCurrencyMapping")]
  public partial class TimeToHardCurrencyMapping : global::ProtoBuf.IExtensible
  {
    private AcierProtocol.TimeToHardCurrencyMapping.Entry[] _entries = new AcierProtocol.TimeToHardCurrencyMapping.Entry[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.TimeToHardCurrencyMapping.Entry[] entries
    {
      get { return _entries; }
      // Replacing entries copies the given Entry references into the owned array, so later changes
      // to the caller's array do not reach this message.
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
      /// <summary>
      /// threshold and value are uint, so neither can be negative. Both default to zero, and a zero
      /// in either is not written, so a reader cannot tell it apart from an explicit zero.
      /// </summary>
      private uint _threshold;
      private global::ProtoBuf.IExtension extensionObject;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"threshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint threshold
      {
        get { return _threshold; }
        set { _threshold = value; }
      }
      private uint _value;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint value
      {
        get { return _value; }
        set { _value = value; }
      }

      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  }
}
