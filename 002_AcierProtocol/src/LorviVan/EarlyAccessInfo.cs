/*
 * Holds a time window as two long values plus an optional Resources cost, as a protobuf-net
 * message with tags 1 to 3. Every member is optional. A value equal to its DefaultValue (0 or
 * null) is left off the wire, and a reader that sees no tag keeps that default.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EarlyAccessInfo")]
  public class EarlyAccessInfo : global::ProtoBuf.IExtensible
  {
    public EarlyAccessInfo() {}
    
    private long _comingSoonStartDate = default(long);
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative value such as -1 costs ten bytes, while
    /// 300 costs two.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"comingSoonStartDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long comingSoonStartDate
    {
      get { return _comingSoonStartDate; }
      set { _comingSoonStartDate = value; }
    }
    private long _comingSoonEndDate = default(long);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"comingSoonEndDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long comingSoonEndDate
    {
      get { return _comingSoonEndDate; }
      set { _comingSoonEndDate = value; }
    }
    private Resources _earlyAccessCosts = null;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"earlyAccessCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resources earlyAccessCosts
    {
      get { return _earlyAccessCosts; }
      set { _earlyAccessCosts = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
