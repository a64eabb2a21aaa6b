/*
 * Defines a protobuf-net message with two lists of leaderboard users, one under wire tag 1 and one
 * under tag 2; each list starts empty, and its setter copies the caller's elements into the
 * class's own array.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EventLeaderBoardResult")]
  public class EventLeaderBoardResult : global::ProtoBuf.IExtensible
  {
    public EventLeaderBoardResult() {}
    
    private LeaderBoardUser[] _eventsleaderBoards = new LeaderBoardUser[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"eventsleaderBoards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LeaderBoardUser[] eventsleaderBoards
    {
      get { return _eventsleaderBoards; }
      set { 
          // Resizing and then copying keeps the caller's array out of the message, so later edits
          // to that array do not show here; setting null throws when Length is read.
          System.Array.Resize(ref _eventsleaderBoards, value.Length);
          value.CopyTo(_eventsleaderBoards, 0);
       }
    }

    private LeaderBoardUser[] _friendsleaderBoards = new LeaderBoardUser[0];
    [global::ProtoBuf.ProtoMember(2, Name=@"friendsleaderBoards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LeaderBoardUser[] friendsleaderBoards
    {
      get { return _friendsleaderBoards; }
      set { 
          System.Array.Resize(ref _friendsleaderBoards, value.Length);
          value.CopyTo(_friendsleaderBoards, 0);
       }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
