/*
 * Holds reward tables that protobuf-net reads and writes. The slices array holds
 * RewardMappingSlice entries, each a slice number with RewardMapping rows that give xp,
 * softCurrency and heroTokens for an objective string. The sliceDifferenceMapping array holds rows
 * that pair a sliceDifference with three float multipliers. Nothing here finds the row for a slice
 * or difference or applies a multiplier; the classes only store values. Every class keeps an
 * extension object so that undeclared fields survive a round trip, and a version number goes out
 * at tag 3.
 */
#pragma warning disable CSE0002, CSE0003
namespace AcierProtocol{
    #region concrete classes
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelSliceToRewardMapping")]
    public class LevelSliceToRewardMapping : global::ProtoBuf.IExtensible
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardMappingSlice")]
        public class RewardMappingSlice : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Rows are kept in the order read, and duplicates of an objective are not merged or
            /// rejected.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardMapping")]
            public class RewardMapping : global::ProtoBuf.IExtensible
            {
                private string _objective = "";
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"objective", DataFormat = global::ProtoBuf.DataFormat.Default)]
                [global::System.ComponentModel.DefaultValue("")]
                public string objective
                {
                    get { return _objective; }
                    set { _objective = value; }
                }
                private int _xp = default(int);
                /// <summary>
                /// The three reward counts are plain ints written as TwosComplement varints. A
                /// count of 0 is not written at all, and a negative count is accepted but takes ten
                /// bytes on the wire.
                /// </summary>
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int xp
                {
                    get { return _xp; }
                    set { _xp = value; }
                }
                private int _softCurrency = default(int);
                [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"softCurrency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int softCurrency
                {
                    get { return _softCurrency; }
                    set { _softCurrency = value; }
                }
                private int _heroTokens = default(int);
                [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"heroTokens", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                [global::System.ComponentModel.DefaultValue(default(int))]
                public int heroTokens
                {
                    get { return _heroTokens; }
                    set { _heroTokens = value; }
                }
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            }

            private int _slice = default(int);
            /// <summary>
            /// Slice numbers are not checked for order or uniqueness. Slice 0 is omitted on write,
            /// so a missing tag 1 reads back as 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"slice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int slice
            {
                get { return _slice; }
                set { _slice = value; }
            }
            private LorviVan.LevelSliceToRewardMapping.RewardMappingSlice.RewardMapping[] _rewardMapping = new LorviVan.LevelSliceToRewardMapping.RewardMappingSlice.RewardMapping[0];
            [global::ProtoBuf.ProtoMember(2, Name=@"rewardMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public LorviVan.LevelSliceToRewardMapping.RewardMappingSlice.RewardMapping[] rewardMapping
            {
                get { return _rewardMapping; }
                // Copies references into the field's own array. The array is replaced only when
                // the length changes, and a null value throws.
                set { global::System.Array.Resize(ref _rewardMapping, value.Length); value.CopyTo(_rewardMapping, 0); }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Each row applies to one sliceDifference value. No lookup or interpolation between rows
        /// happens here.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SliceDifferenceMapping")]
        public class SliceDifferenceMapping : global::ProtoBuf.IExtensible
        {
            private int _sliceDifference = default(int);
            /// <summary>
            /// Negative differences are stored as-is: -1 becomes a ten-byte varint, while 2 takes
            /// one byte. Changing the DataFormat would change how bytes already stored are read
            /// back.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sliceDifference", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int sliceDifference
            {
                get { return _sliceDifference; }
                set { _sliceDifference = value; }
            }
            private float _xpMultiplier = default(float);
            /// <summary>
            /// Stored as a 4-byte fixed32 float under key (2&lt;&lt;3)|5 = 0x15. The field default
            /// is 0, not 1, so an absent multiplier reads back as 0.0f and a multiplier of 0 is
            /// never written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"xpMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float xpMultiplier
            {
                get { return _xpMultiplier; }
                set { _xpMultiplier = value; }
            }
            private float _softCurrencyMultiplier = default(float);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"softCurrencyMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float softCurrencyMultiplier
            {
                get { return _softCurrencyMultiplier; }
                set { _softCurrencyMultiplier = value; }
            }
            private float _heroTokenMultiplier = default(float);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"heroTokenMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [global::System.ComponentModel.DefaultValue(default(float))]
            public float heroTokenMultiplier
            {
                get { return _heroTokenMultiplier; }
                set { _heroTokenMultiplier = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        private LorviVan.LevelSliceToRewardMapping.RewardMappingSlice[] _slices = new LorviVan.LevelSliceToRewardMapping.RewardMappingSlice[0];
        /// <summary>
        /// Both top-level arrays start empty. After construction, or after a read that lacks tags 1
        /// or 2, loops over them need no null check.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"slices", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LorviVan.LevelSliceToRewardMapping.RewardMappingSlice[] slices
        {
            get { return _slices; }
            set { global::System.Array.Resize(ref _slices, value.Length); value.CopyTo(_slices, 0); }
        }

        private LorviVan.LevelSliceToRewardMapping.SliceDifferenceMapping[] _sliceDifferenceMapping = new LorviVan.LevelSliceToRewardMapping.SliceDifferenceMapping[0];
        [global::ProtoBuf.ProtoMember(2, Name=@"sliceDifferenceMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LorviVan.LevelSliceToRewardMapping.SliceDifferenceMapping[] sliceDifferenceMapping
        {
            get { return _sliceDifferenceMapping; }
            // Same copy-into-own-array setter as slices: shared element references, and a null
            // value throws.
            set { global::System.Array.Resize(ref _sliceDifferenceMapping, value.Length); value.CopyTo(_sliceDifferenceMapping, 0); }
        }

        private long _version = default(long);
        /// <summary>
        /// Skipped on write when 0. Any other value goes out as a tag-3 varint, for example 0x18
        /// 0x07 for 7.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long version
        {
            get { return _version; }
            set { _version = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Gives protobuf-net the store for unknown fields. It is created only on a call with
        /// createIfMissing true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
#pragma warning restore CSE0002, CSE0003
