using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  /// <summary>
  /// lastActivity is in milliseconds since the Unix epoch.
  /// </summary>
  [Serializable, ProtoContract(Name=@"FriendProfile")]
  public class FriendProfile : IExtensible
  {
    private string _id = "";
    private string _userIdHash = "";
    private string _userName = "";
    private int _level;
    private int _maxRankIdx;
    /// <summary>
    /// Keep this initializer equal to the DefaultValue. Bidirectional friends omit friendType on
    /// the wire and decode back to this value.
    /// </summary>
    private EFriendType _friendType = EFriendType.FriendTypeBidirectional;
    private int _numAssassins;
    private FriendAssassin[] _friendAssassin = new FriendAssassin[0];
    private long _lastActivity;
    private IExtension extensionObject;

    /// <summary>
    /// id, userIdHash and userName are independent strings. An unset one is omitted and reads back
    /// empty.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"userIdHash", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string userIdHash
    {
      get { return _userIdHash; }
      set { _userIdHash = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"userName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string userName
    {
      get { return _userName; }
      set { _userName = value; }
    }
    /// <summary>
    /// level and maxRankIdx are varints, so a negative value costs ten bytes.
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"maxRankIdx", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int maxRankIdx
    {
      get { return _maxRankIdx; }
      set { _maxRankIdx = value; }
    }
    [ProtoMember(6, IsRequired = false, Name=@"friendType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EFriendType.FriendTypeBidirectional)]
    public EFriendType friendType
    {
      get { return _friendType; }
      set { _friendType = value; }
    }
    /// <summary>
    /// numAssassins and the length of friendAssassin are separate fields, and nothing in this class
    /// keeps them equal.
    /// </summary>
    [ProtoMember(7, IsRequired = false, Name=@"numAssassins", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int numAssassins
    {
      get { return _numAssassins; }
      set { _numAssassins = value; }
    }
    [ProtoMember(8, Name=@"friendAssassin", DataFormat = DataFormat.Default)]
    public FriendAssassin[] friendAssassin
    {
      get { return _friendAssassin; }
      set { Array.Resize(ref _friendAssassin, value.Length); value.CopyTo(_friendAssassin, 0); }
    }
    /// <summary>
    /// 0 is not written, so a friend with no recorded activity and one at the epoch itself read
    /// back the same.
    /// </summary>
    [ProtoMember(9, IsRequired = false, Name=@"lastActivity", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long lastActivity
    {
      get { return _lastActivity; }
      set { _lastActivity = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
