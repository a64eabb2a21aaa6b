/*
 * Defines the protobuf-net message for one leaderboard row and a nested message carrying a second
 * set of assassin stats. Both classes only store values and hold no other logic. Each scalar is
 * optional, with a DefaultValue equal to its initializer, so protobuf-net leaves out any field
 * still at that default; a row left entirely at defaults serializes to zero bytes. Fields read
 * under tags these classes don't map are kept in each object's extension store, so they survive a
 * read-then-write round trip.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    /// <summary>
    /// The tag numbers 1 to 10 are each member's identity on the wire. Renaming a property does not
    /// change the encoding, but changing a tag number or DataFormat makes data already written read
    /// wrongly.
    /// </summary>
    [Serializable, ProtoContract(Name=@"LeaderBoardUser")]
    public class LeaderBoardUser : IExtensible
    {
        /// <summary>
        /// TwosComplement writes the int as a plain varint. Position 5 under tag 1 becomes the two
        /// bytes 08 05. A negative value is sign-extended to 64 bits and takes ten bytes.
        /// </summary>
        private int _position = default(int);
		[ProtoMember(1, IsRequired = false, Name=@"position", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
        public int position
        {
            get { return _position; }
            set { _position = value; }
        }
        /// <summary>
        /// An empty name equals the DefaultValue and isn't written. "abc" goes under tag 2 as
        /// length-delimited data: 12 03 61 62 63.
        /// </summary>
        private string _userName = "";
		[global::System.ComponentModel.DefaultValue("")]
		[ProtoMember(2, IsRequired = false, Name=@"userName", DataFormat = DataFormat.Default)]
        public string userName
        {
            get { return _userName; }
            set { _userName = value; }
        }
		private string _userIdHash = "";
		[global::System.ComponentModel.DefaultValue("")]
		[ProtoMember(3, IsRequired = false, Name=@"userIdHash", DataFormat = DataFormat.Default)]
		public string userIdHash
		{
			get { return _userIdHash; }
			set { _userIdHash = value; }
		}
        /// <summary>
        /// A long under tag 4 has the key byte (4 &lt;&lt; 3) | 0 = 0x20. Zero is the default and
        /// is skipped.
        /// </summary>
        private long _score = default(long);
		[ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
        public long score
        {
            get { return _score; }
            set { _score = value; }
        }
        /// <summary>
        /// A bool is written only when true, as 28 01 (tag 5, varint 1), because false matches the
        /// default.
        /// </summary>
        private bool _friend = default(bool);
		[global::System.ComponentModel.DefaultValue(default(bool))]
		[ProtoMember(5, IsRequired = false, Name=@"friend", DataFormat = DataFormat.Default)]
        public bool friend
        {
            get { return _friend; }
            set { _friend = value; }
        }
        private bool _currentUser = default(bool);
		[ProtoMember(6, IsRequired = false, Name=@"currentUser", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
        public bool currentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }
        /// <summary>
        /// A nested Assassin message. Null is the default and writes nothing, so a reader sees null
        /// unless the sender filled it in.
        /// </summary>
        private Assassin _assassin = null;
		[ProtoMember(7, IsRequired = false, Name=@"assassin", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
        public Assassin assassin
        {
            get { return _assassin; }
            set { _assassin = value; }
        }
        private int _rank = default(int);
		[global::System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(8, IsRequired = false, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        /// <summary>
        /// This is separate from assassin: it carries the GeneratedLeaderBoardAssassin fields under
        /// tag 9. As far as this class is concerned, either one, both or neither may be set.
        /// </summary>
        private LeaderBoardUser.GeneratedLeaderBoardAssassin _generatedLeaderBoardAssassin = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(9, IsRequired = false, Name=@"generatedLeaderBoardAssassin", DataFormat = DataFormat.Default)]
        public LeaderBoardUser.GeneratedLeaderBoardAssassin generatedLeaderBoardAssassin
        {
            get { return _generatedLeaderBoardAssassin; }
            set { _generatedLeaderBoardAssassin = value; }
        }
        private string _userId = "";
		[ProtoMember(10, IsRequired = false, Name=@"userId", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
        public string userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Holds fields that arrived under tags this class doesn't map, such as an 11. protobuf-net
        /// writes them back out on serialization instead of dropping them.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net calls this while reading with createIfMissing true, which creates the store
        /// when the first unknown field appears. With false it returns the existing store, or null
        /// if there is none.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tags restart at 1 here because they are scoped to this message, not to LeaderBoardUser.
        /// </summary>
        [Serializable, ProtoContract(Name=@"GeneratedLeaderBoardAssassin")]
        public class GeneratedLeaderBoardAssassin : IExtensible
        {
            private int _damage = default(int);
			[ProtoMember(1, IsRequired = false, Name=@"damage", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private int _health = default(int);
			[ProtoMember(2, IsRequired = false, Name=@"health", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
            public int health
            {
                get { return _health; }
                set { _health = value; }
            }
            private int _armorRating = default(int);
			[ProtoMember(3, IsRequired = false, Name=@"armorRating", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
            public int armorRating
            {
                get { return _armorRating; }
                set { _armorRating = value; }
            }
            /// <summary>
            /// The enum is written as its numeric value. None is the default, so None is not
            /// written, and a reader that gets no tag 4 leaves the value at None.
            /// </summary>
            private Assassin.EClassTypeId _primaryClass = Assassin.EClassTypeId.None;
			[ProtoMember(4, IsRequired = false, Name=@"primaryClass", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
            public Assassin.EClassTypeId primaryClass
            {
                get { return _primaryClass; }
                set { _primaryClass = value; }
            }
            private Assassin.EClassTypeId _secondaryClass = Assassin.EClassTypeId.None;
			[global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
			[ProtoMember(5, IsRequired = false, Name=@"secondaryClass", DataFormat = DataFormat.TwosComplement)]
            public Assassin.EClassTypeId secondaryClass
            {
                get { return _secondaryClass; }
                set { _secondaryClass = value; }
            }
            private string _outfitId = "";
			[ProtoMember(6, IsRequired = false, Name=@"outfitId", DataFormat = DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
            public string outfitId
            {
                get { return _outfitId; }
                set { _outfitId = value; }
            }
            private long _itemPower = default(long);
			[ProtoMember(7, IsRequired = false, Name=@"itemPower", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(long))]
            public long itemPower
            {
                get { return _itemPower; }
                set { _itemPower = value; }
            }
            private string _headDefGuid = "";
			[ProtoMember(8, IsRequired = false, Name=@"headDefGuid", DataFormat = DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
            public string headDefGuid
            {
                get { return _headDefGuid; }
                set { _headDefGuid = value; }
            }
            private string _colorDefGuid = "";
			[global::System.ComponentModel.DefaultValue("")]
			[ProtoMember(9, IsRequired = false, Name=@"colorDefGuid", DataFormat = DataFormat.Default)]
            public string colorDefGuid
            {
                get { return _colorDefGuid; }
                set { _colorDefGuid = value; }
            }
            private long _eventScore = default(long);
			[global::System.ComponentModel.DefaultValue(default(long))]
			[ProtoMember(10, IsRequired = false, Name=@"eventScore", DataFormat = DataFormat.TwosComplement)]
            public long eventScore
            {
                get { return _eventScore; }
                set { _eventScore = value; }
            }
            /// <summary>
            /// Each nested message keeps its own unknown-field store, separate from the outer
            /// object's.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
    }
}
