/*
 * Defines a protobuf-net message with a list of rank groups under tag 1 and a flat friends list
 * under tag 2, where each rank group pairs an int rank with its own user list. Every array starts
 * empty, and each setter copies the given elements in. Unknown fields read from the wire are kept
 * in an extension object that is created on demand.
 */
namespace AcierProtocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GlobalLeaderBoardResult")]
  public class GlobalLeaderBoardResult : global::ProtoBuf.IExtensible
  {
    public GlobalLeaderBoardResult() {}
    
    private GlobalLeaderBoardResult.RankLeaderBoard[] _rankLeaderBoards = new GlobalLeaderBoardResult.RankLeaderBoard[0];
    [global::ProtoBuf.ProtoMember(1, Name=@"rankLeaderBoards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public GlobalLeaderBoardResult.RankLeaderBoard[] rankLeaderBoards
    {
      get { return _rankLeaderBoards; }
      set { 
          // This setter uses the same resize-then-copy step as the friends list: setting a
          // three-element value leaves this array at length three, holding those three group
          // references.
          System.Array.Resize(ref _rankLeaderBoards, value.Length);
          value.CopyTo(_rankLeaderBoards, 0);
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
    /// <summary>
    /// With createIfMissing false, this returns the stored extension, which stays null until
    /// unknown fields are read or the method is called with true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankLeaderBoard")]
    public class RankLeaderBoard : global::ProtoBuf.IExtensible
    {
      public RankLeaderBoard() {}
      
      private int _rank = default(int);
      /// <summary>
      /// Because the default is 0 and the field is not required, protobuf-net can skip writing rank
      /// when it is 0, and a missing field reads back as 0; TwosComplement writes a plain varint.
      /// </summary>
      [global::System.ComponentModel.DefaultValue(default(int))]
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int rank
      {
        get { return _rank; }
        set { _rank = value; }
      }
      private LeaderBoardUser[] _leaderBoardUsers = new LeaderBoardUser[0];
      [global::ProtoBuf.ProtoMember(2, Name=@"leaderBoardUsers", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public LeaderBoardUser[] leaderBoardUsers
      {
        get { return _leaderBoardUsers; }
        set { 
            System.Array.Resize(ref _leaderBoardUsers, value.Length);
            value.CopyTo(_leaderBoardUsers, 0);
         }
      }

      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
}
