/*
 * Lists the kinds of loot covered, as six repeated enum fields under tags 1 to 6. Each array
 * starts empty, and each setter resizes the stored array to the new length and copies the caller's
 * elements into it. Enum values go on the wire as varints of their numbers, one entry per element
 * because none of the fields is packed. Unknown tags are kept in the extension object.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LootTypes")]
    public class LootTypes : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        private Item.EItemCategory[] _itemCategories = {};
        private global::AcierProtocol.EResourceType[] _resourceTypes = {};
        private global::AcierProtocol.EModuleType[] _moduleTypes = {};
        private global::AcierProtocol.EBlueprintType[] _blueprintTypes = {};
        private global::AcierProtocol.EMysteryBoxType[] _mysteryBoxTypes = {};
        private global::AcierProtocol.ECustomLootTemplateType[] _customLootTemplateTypes = {};
        [global::ProtoBuf.ProtoMember(1, Name = @"itemCategories", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Item.EItemCategory[] itemCategories
        {
            get { return _itemCategories; }
            // Null throws at value.Length, so clear the list by assigning an empty array. Example:
            // with three stored entries and a two-entry array assigned, Array.Resize allocates a
            // new two-slot array and CopyTo fills both slots, so the result matches the input
            // exactly.
            set
            {
                Array.Resize(ref _itemCategories, value.Length);
                value.CopyTo(_itemCategories, 0);
            }
        }
        /// <summary>
        /// An empty array writes no tag-2 entries, so on the wire an empty list and an unset one
        /// look the same and both read back as empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"resourceTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EResourceType[] resourceTypes
        {
            get { return _resourceTypes; }
            set
            {
                Array.Resize(ref _resourceTypes, value.Length);
                value.CopyTo(_resourceTypes, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(3, Name = @"moduleTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EModuleType[] moduleTypes
        {
            get { return _moduleTypes; }
            set
            {
                Array.Resize(ref _moduleTypes, value.Length);
                value.CopyTo(_moduleTypes, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(4, Name = @"blueprintTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EBlueprintType[] blueprintTypes
        {
            get { return _blueprintTypes; }
            set
            {
                Array.Resize(ref _blueprintTypes, value.Length);
                value.CopyTo(_blueprintTypes, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(5, Name = @"mysteryBoxTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EMysteryBoxType[] mysteryBoxTypes
        {
            get { return _mysteryBoxTypes; }
            set
            {
                Array.Resize(ref _mysteryBoxTypes, value.Length);
                value.CopyTo(_mysteryBoxTypes, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(6, Name = @"customLootTemplateTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.ECustomLootTemplateType[] customLootTemplateTypes
        {
            get { return _customLootTemplateTypes; }
            set
            {
                // Same copy-in pattern: a same-length assignment overwrites the array an earlier
                // getter call returned, because Array.Resize keeps the existing array when the
                // size does not change.
                Array.Resize(ref _customLootTemplateTypes, value.Length);
                value.CopyTo(_customLootTemplateTypes, 0);
            }
        }

        /// <summary>
        /// Lets protobuf-net store and re-emit tags 7 and up, which no member here claims.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
