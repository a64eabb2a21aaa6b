/*
 * Holds a nested budget table that protobuf-net reads and writes. The top object carries
 * levelSliceWidth, version and an array of LocationBudgetMapping entries. Each entry pairs a
 * LocationSet with BudgetMappingSlice entries, and each slice holds BudgetMapping rows made of an
 * objective string and an int array. Nothing here looks anything up or computes from the values.
 * The classes only store them, and their attributes fix each member's field number and wire
 * format. All four classes keep an extension object, so fields they do not declare are kept across
 * a read and a rewrite.
 */
#pragma warning disable CSE0002, CSE0003
namespace AcierProtocol{
    #region concrete classes
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssassinLevelToMissionBudget")]
    public class AssassinLevelToMissionBudget : global::ProtoBuf.IExtensible
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LocationBudgetMapping")]
        public class LocationBudgetMapping : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// _location starts null and matches DefaultValue(null), so a null location is left out
            /// on write. A message without tag 1 reads back with location null, and callers must
            /// test it before use.
            /// </summary>
            private LocationSet _location;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public LocationSet location
            {
                get { return _location; }
                set { _location = value; }
            }
            /// <summary>
            /// Starts as an empty array rather than null, so code can loop over slices on an
            /// instance that never received tag 2.
            /// </summary>
            private LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice[] _slices = new LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice[0];
            [global::ProtoBuf.ProtoMember(2, Name=@"slices", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice[] slices
            {
                get { return _slices; }
                // Copies into the field's own array. Array.Resize keeps the same instance when the
                // lengths match and swaps in a new one when they differ, so an array taken earlier
                // from the getter keeps seeing changes only while the length stays the same.
                // Elements are copied by reference, and passing null throws on value.Length.
                set { global::System.Array.Resize(ref _slices, value.Length); value.CopyTo(_slices, 0); }
            }

            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Lazily creates the holder for unknown fields when createIfMissing is true. With
            /// false it returns whatever is stored, which stays null until an unknown field
            /// arrives.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BudgetMappingSlice")]
        public class BudgetMappingSlice : global::ProtoBuf.IExtensible
        {
            private int _slice = default(int);
            /// <summary>
            /// Written as a plain varint under tag 1 and skipped when 0, so slice 0 and an unset
            /// slice read back the same.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"slice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int slice
            {
                get { return _slice; }
                set { _slice = value; }
            }
            private LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice.BudgetMapping[] _budgetMappings = new LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice.BudgetMapping[0];
            [global::ProtoBuf.ProtoMember(2, Name=@"budgetMappings", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public LorviVan.AssassinLevelToMissionBudget.BudgetMappingSlice.BudgetMapping[] budgetMappings
            {
                get { return _budgetMappings; }
                set { global::System.Array.Resize(ref _budgetMappings, value.Length); value.CopyTo(_budgetMappings, 0); }
            }

            /// <summary>
            /// Nothing here stops two rows from sharing an objective or keeps them in any order.
            /// Rows come back exactly as they were read.
            /// </summary>
            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BudgetMapping")]
            public class BudgetMapping : global::ProtoBuf.IExtensible
            {
                /// <summary>
                /// Defaults to the empty string, and an empty objective is not written.
                /// </summary>
                private string _objective = "";
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"objective", DataFormat = global::ProtoBuf.DataFormat.Default)]
                [global::System.ComponentModel.DefaultValue("")]
                public string objective
                {
                    get { return _objective; }
                    set { _objective = value; }
                }
                private int[] _budgets = new int[0];
                /// <summary>
                /// A repeated int field without IsPacked, so each entry goes out as its own tag-2
                /// varint. For example, budgets {10, 20, 30} take six bytes: key 0x10 then a
                /// one-byte value, three times.
                /// </summary>
                [global::ProtoBuf.ProtoMember(2, Name=@"budgets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                public int[] budgets
                {
                    get { return _budgets; }
                    set { global::System.Array.Resize(ref _budgets, value.Length); value.CopyTo(_budgets, 0); }
                }

                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// No range check happens here, so 0 and negative widths are accepted, and 0 is also what
        /// an absent tag 1 reads as.
        /// </summary>
        private int _levelSliceWidth = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelSliceWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int levelSliceWidth
        {
            get { return _levelSliceWidth; }
            set { _levelSliceWidth = value; }
        }
        private LorviVan.AssassinLevelToMissionBudget.LocationBudgetMapping[] _locations = new LorviVan.AssassinLevelToMissionBudget.LocationBudgetMapping[0];
        /// <summary>
        /// Uses tag 4 although it is declared before version, which uses tag 3. The tag numbers,
        /// not the member order, fix the wire layout, so renumbering either one breaks reading of
        /// data already stored.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"locations", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LorviVan.AssassinLevelToMissionBudget.LocationBudgetMapping[] locations
        {
            get { return _locations; }
            set { global::System.Array.Resize(ref _locations, value.Length); value.CopyTo(_locations, 0); }
        }

        private long _version = default(long);
        /// <summary>
        /// Skipped when 0. A version of 5 encodes as the two bytes 0x18 0x05: the key
        /// (3&lt;&lt;3)|0, then the varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long version
        {
            get { return _version; }
            set { _version = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
#pragma warning restore CSE0002, CSE0003
