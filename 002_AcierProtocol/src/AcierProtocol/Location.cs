/*
 * Describes a location as a protobuf-net message: era, mood and region enums plus arrays of
 * hotspot, population, distance, unit-count, objective-kind and localisation-key settings. Every
 * array property follows one pattern: the getter hands out the stored array, and the setter
 * resizes that array and copies the given elements into it, so the class never adopts the caller's
 * array. Tag numbers, not declaration order, set the wire layout, so the key arrays declared first
 * under tags 11 to 13 come after tags 1 to 9 on the wire. Tags with no member here are kept in the
 * extension object.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Location")]
    public class Location : global::ProtoBuf.IExtensible
    {
        private global::AcierProtocol.EEra _era;

        private global::AcierProtocol.EMood _mood;

        private global::AcierProtocol.ERegion _region;

        /// <summary>
        /// Filled by protobuf-net with any tag this class has no member for, so those fields
        /// survive a read and rewrite.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Arrays start empty rather than null, so reading a message that lacks a repeated field
        /// leaves a zero-length array, not null.
        /// </summary>
        private global::AcierProtocol.HotspotParameterConfiguration[] _hotspotConfig = {};
        private global::AcierProtocol.PopulationConfiguration[] _populationConfig = {};
        private global::AcierProtocol.DifficultyConfigurationDouble[] _populationMinDistance = {};
        private global::AcierProtocol.DifficultyConfigurationInteger[] _spawnPointUnitCount = {};
        private string[] _objectiveKinds = {};
        private global::AcierProtocol.DifficultyConfigurationDouble[] _playerStartObjectiveMinDistance = {};
        private int[] _generatedTitleLocaKeys = {};
        /// <summary>
        /// Keys are varints written unpacked, one tag-11 entry per element. A key of 200 takes two
        /// bytes (0xC8 0x01) after its tag, while any negative key takes ten because TwosComplement
        /// sign-extends it to 64 bits.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name = @"generatedTitleLocaKeys", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] generatedTitleLocaKeys
        {
            get { return _generatedTitleLocaKeys; }
            // Array.Resize keeps the stored array when the length already matches and allocates a
            // new one otherwise; CopyTo then overwrites every slot. So a same-length set changes
            // an array a caller still holds from the getter, a different-length set leaves that
            // old array untouched, and a null value throws at value.Length.
            set
            {
                Array.Resize(ref _generatedTitleLocaKeys, value.Length);
                value.CopyTo(_generatedTitleLocaKeys, 0);
            }
        }
        private int[] _generatedBriefingLocaKeys = {};
        [global::ProtoBuf.ProtoMember(12, Name = @"generatedBriefingLocaKeys", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] generatedBriefingLocaKeys
        {
            get { return _generatedBriefingLocaKeys; }
            set
            {
                Array.Resize(ref _generatedBriefingLocaKeys, value.Length);
                value.CopyTo(_generatedBriefingLocaKeys, 0);
            }
        }
        private int[] _generatedDebriefingLocaKeys = {};
        /// <summary>
        /// Tag 13, with the same unpacked varint encoding and copy-in setter as the title and
        /// briefing keys under tags 11 and 12.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, Name = @"generatedDebriefingLocaKeys", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] generatedDebriefingLocaKeys
        {
            get { return _generatedDebriefingLocaKeys; }
            set
            {
                Array.Resize(ref _generatedDebriefingLocaKeys, value.Length);
                value.CopyTo(_generatedDebriefingLocaKeys, 0);
            }
        }
        /// <summary>
        /// Each configuration is a nested message written in array order under tag 1; an empty
        /// array writes no tag-1 entries at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"hotspotConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.HotspotParameterConfiguration[] hotspotConfig
        {
            get { return _hotspotConfig; }
            set
            {
                Array.Resize(ref _hotspotConfig, value.Length);
                value.CopyTo(_hotspotConfig, 0);
            }
        }
        /// <summary>
        /// Each string is its own length-prefixed entry under tag 2, so an empty string still
        /// counts as an element.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"objectiveKinds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] objectiveKinds
        {
            get { return _objectiveKinds; }
            set
            {
                Array.Resize(ref _objectiveKinds, value.Length);
                value.CopyTo(_objectiveKinds, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(3, Name = @"playerStartObjectiveMinDistance", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationDouble[] playerStartObjectiveMinDistance
        {
            get { return _playerStartObjectiveMinDistance; }
            set
            {
                Array.Resize(ref _playerStartObjectiveMinDistance, value.Length);
                value.CopyTo(_playerStartObjectiveMinDistance, 0);
            }
        }
        /// <summary>
        /// Tags 3 to 6 are repeated nested messages sharing the copy-in setter, so assigning a
        /// shorter array shrinks the stored one and assigning null throws.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"populationConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.PopulationConfiguration[] populationConfig
        {
            get { return _populationConfig; }
            set
            {
                Array.Resize(ref _populationConfig, value.Length);
                value.CopyTo(_populationConfig, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(5, Name = @"populationMinDistance", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationDouble[] populationMinDistance
        {
            get { return _populationMinDistance; }
            set
            {
                Array.Resize(ref _populationMinDistance, value.Length);
                value.CopyTo(_populationMinDistance, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(6, Name = @"spawnPointUnitCount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationInteger[] spawnPointUnitCount
        {
            get { return _spawnPointUnitCount; }
            set
            {
                Array.Resize(ref _spawnPointUnitCount, value.Length);
                value.CopyTo(_spawnPointUnitCount, 0);
            }
        }
        /// <summary>
        /// Sent as the varint of the enum's number. A value equal to EEra_None is skipped on write,
        /// and a message that lacks tag 7 leaves the field at default(EEra).
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"era", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EEra.EEra_None)]
        public global::AcierProtocol.EEra era
        {
            get => _era;
            set => _era = value;
        }

        /// <summary>
        /// Skipped on write when equal to Daytime; a message without tag 8 leaves the field at
        /// default(EMood).
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"mood", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EMood.Daytime)]
        public global::AcierProtocol.EMood mood
        {
            get => _mood;
            set => _mood = value;
        }

        /// <summary>
        /// Skipped on write when equal to Animus; a message without tag 9 leaves the field at
        /// default(ERegion).
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"region", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.ERegion.Animus)]
        public global::AcierProtocol.ERegion region
        {
            get => _region;
            set => _region = value;
        }

        /// <summary>
        /// protobuf-net calls this when it meets or re-emits unknown fields; with createIfMissing
        /// true the store is made on first use, with false it stays null while nothing has been
        /// kept.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
