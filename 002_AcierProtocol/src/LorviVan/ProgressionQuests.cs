/*
 * Wraps an array of per-rank quest records in one protobuf-net message under repeated tag 1, with
 * an extension object keeping unrecognized fields.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
    [Serializable, ProtoContract(Name=@"ProgressionQuests")]
    public partial class ProgressionQuests : IExtensible
    {
      private ProgressionQuests.RankQuests[] _rankQuests = new ProgressionQuests.RankQuests[0];
      [ProtoMember(1, Name=@"rankQuests", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public ProgressionQuests.RankQuests[] rankQuests
      {
        get { return _rankQuests; }
        // Copies the assigned elements into the owned array instead of keeping the caller's array,
        // and a null assignment throws at value.Length.
        set { Array.Resize(ref this._rankQuests, value.Length); value.CopyTo(this._rankQuests, 0); }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
