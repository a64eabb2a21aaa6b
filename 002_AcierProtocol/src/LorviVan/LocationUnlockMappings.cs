/*
 * Carries a versioned list of Entry records as a protobuf-net message. Each Entry ties a
 * LocationSet to a scene name and a list of entitlement strings. Both repeated members start as
 * empty arrays rather than null. Their setters copy the given elements into the object's own
 * array, so later edits to the caller's array do not reach the object.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocationUnlockMappings")]
  public class LocationUnlockMappings : global::ProtoBuf.IExtensible
  {
    public LocationUnlockMappings() {}
    
    private LocationUnlockMappings.Entry[] _entries = new LocationUnlockMappings.Entry[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LocationUnlockMappings.Entry[] entries
    {
      get { return _entries; }
      // Reads value.Length first, so assigning null throws. The getter, by contrast, hands out the
      // stored array itself, so changes made through it do reach the object.
      set { global::System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0);  }
    }
    
    private long _version = default(long);
    /// <summary>
    /// Left off the wire while it is 0, so a reader cannot tell an explicit 0 from an absent
    /// version.
    /// </summary>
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
    public class Entry : global::ProtoBuf.IExtensible
    {
      public Entry() {}
      
      private LocationSet _location = null;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LocationSet location
      {
        get { return _location; }
        set { _location = value; }
      }
      private string _sceneName = "";
      /// <summary>
      /// The wire tags here are 1, 11 and 12. Readers match members by these numbers, so changing
      /// them breaks data already written.
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"sceneName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string sceneName
      {
        get { return _sceneName; }
        set { _sceneName = value; }
      }
      private string[] _reqEntitlements = new string[0];
      [global::ProtoBuf.ProtoMemberAttribute(12, Name=@"reqEntitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string[] reqEntitlements
      {
        get { return _reqEntitlements; }
        set { global::System.Array.Resize(ref _reqEntitlements, value.Length); value.CopyTo(_reqEntitlements, 0);  }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
  
}
