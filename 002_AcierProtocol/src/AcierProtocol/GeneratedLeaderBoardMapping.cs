/*
 * Protobuf-net message classes for a leaderboard mapping. The outer object holds an array of
 * RankGeneratedLeaderBoardUser entries, and each entry pairs a rank with an array of
 * GeneratedLeaderBoardUser records holding a name, a rank and a
 * LeaderBoardUser.GeneratedLeaderBoardAssassin. Every class implements IExtensible so that unknown
 * wire fields survive a round trip. Array properties start empty and copy on set.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace AcierProtocol {
    [ProtoContract(Name=@"GeneratedLeaderBoardMapping")]
    [global::System.Serializable]
    public class GeneratedLeaderBoardMapping : global::ProtoBuf.IExtensible {
        /// <summary>
        /// The field starts as a zero-length array and the setter only resizes it, so the getter
        /// never returns null.
        /// </summary>
        private AcierProtocol.GeneratedLeaderBoardMapping.RankGeneratedLeaderBoardUser[] _rankGeneratedLeaderBoardUsers = new GeneratedLeaderBoardMapping.RankGeneratedLeaderBoardUser[0];
        [ProtoMember(1, Name=@"rankGeneratedLeaderBoardUsers", DataFormat = ProtoBuf.DataFormat.Default)]
        public AcierProtocol.GeneratedLeaderBoardMapping.RankGeneratedLeaderBoardUser[] rankGeneratedLeaderBoardUsers {
            get { return _rankGeneratedLeaderBoardUsers; }
            set {
                // The setter resizes the private array to value.Length and then copies the
                // elements in, so later changes to the caller's array do not reach this object.
                // Assigning null throws at value.Length.
                Array.Resize<GeneratedLeaderBoardMapping.RankGeneratedLeaderBoardUser>(ref _rankGeneratedLeaderBoardUsers, value.Length);
                value.CopyTo(_rankGeneratedLeaderBoardUsers, 0);
            }
        }
        /// <summary>
        /// Holds fields the contract does not declare. Extensible.GetExtensionObject creates this
        /// object only when createIfMissing is true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
        [ProtoContract(Name=@"GeneratedLeaderBoardUser")]
        [global::System.Serializable]
        public class GeneratedLeaderBoardUser : global::ProtoBuf.IExtensible {
            /// <summary>
            /// The empty-string default paired with DefaultValue("") means an empty name is not
            /// written, and a missing name reads back as empty.
            /// </summary>
            private string _userName = "";
            [ProtoMember(1, IsRequired = false, Name=@"userName", DataFormat = ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string userName {
                get { return _userName; }
                set { _userName = value; }
            }
            private int _rank = default(int);
            /// <summary>
            /// ZigZag encodes rank as a signed varint, so -1 becomes 1 and takes one byte instead
            /// of the ten bytes a plain negative int32 takes.
            /// </summary>
            [ProtoMember(2, IsRequired = false, Name=@"rank", DataFormat = ProtoBuf.DataFormat.ZigZag)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// Null unless set, and protobuf-net writes nothing for a null member.
            /// </summary>
            private AcierProtocol.LeaderBoardUser.GeneratedLeaderBoardAssassin _generatedLeaderBoardAssassin = null;
            [ProtoMember(3, IsRequired = false, Name=@"generatedLeaderBoardAssassin", DataFormat = ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public AcierProtocol.LeaderBoardUser.GeneratedLeaderBoardAssassin generatedLeaderBoardAssassin {
                get { return _generatedLeaderBoardAssassin; }
                set { _generatedLeaderBoardAssassin = value; }
            }
            private ProtoBuf.IExtension extensionObject;
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
  
        /// <summary>
        /// Pairs one rank with an array of GeneratedLeaderBoardUser entries, and each of those
        /// entries also carries its own rank field.
        /// </summary>
        [ProtoContract(Name=@"RankGeneratedLeaderBoardUser")]
        [global::System.Serializable]
        public class RankGeneratedLeaderBoardUser : global::ProtoBuf.IExtensible {
            private int _rank = default(int);
            [global::System.ComponentModel.DefaultValue(default(int))]
            [ProtoMember(1, IsRequired = false, Name=@"rank", DataFormat = ProtoBuf.DataFormat.ZigZag)]
            public int rank {
                get { return _rank; }
                set { _rank = value; }
            }
            private AcierProtocol.GeneratedLeaderBoardMapping.GeneratedLeaderBoardUser[] _generatedLeaderBoardUsers = new GeneratedLeaderBoardMapping.GeneratedLeaderBoardUser[0];
            [ProtoMember(2, Name=@"generatedLeaderBoardUsers", DataFormat = ProtoBuf.DataFormat.Default)]
            public AcierProtocol.GeneratedLeaderBoardMapping.GeneratedLeaderBoardUser[] generatedLeaderBoardUsers {
                get { return _generatedLeaderBoardUsers; }
                set {
                    // Uses the same resize-then-copy pattern as the outer array, so this field
                    // never aliases the array that was assigned.
                    Array.Resize<GeneratedLeaderBoardMapping.GeneratedLeaderBoardUser>(ref _generatedLeaderBoardUsers, value.Length);
                    value.CopyTo(_generatedLeaderBoardUsers, 0);
                }
            }
            private ProtoBuf.IExtension extensionObject;
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
