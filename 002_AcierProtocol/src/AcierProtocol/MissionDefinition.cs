/*
 * Describes one mission as a protobuf-net message: its phases, objective base type, mission kind,
 * icon, localisation groups, global parameters, and challenge and modifier lists with their count
 * settings. MissionDefinitionMap holds a list of these, and each MissionPhase in phases nests its
 * own objectives and modifiers. Scalar members are left off the wire when they equal their
 * DefaultValue; arrays start empty and are copied into on set. Tags 7 and 13 belong to no member,
 * so data under those numbers goes to the extension object instead of being lost.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionDefinition")]
    public class MissionDefinition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Fields start at each enum's zero value through default; the DefaultValue attributes
        /// naming Deliver, Deliver_EObjectiveType and Escort_EMissionKind only decide whether a
        /// value is skipped on write.
        /// </summary>
        private global::AcierProtocol.EObjective _baseType = default;
        private global::AcierProtocol.EObjectiveType _iconType = default;
        private global::AcierProtocol.EMissionKind _missionKind = default;

        private global::ProtoBuf.IExtension extensionObject;
        private global::AcierProtocol.MissionPhase[] _phases = {};
        private string _objectiveKind = "";
        /// <summary>
        /// Phases are nested messages written under tag 1 in array order, and a read keeps that
        /// order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"phases", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.MissionPhase[] phases
        {
            get { return _phases; }
            set
            {
                // Assigning a four-phase array to a definition holding two resizes the stored
                // array to four and copies all four MissionPhase references in, so the phase
                // objects themselves are shared with the caller; a null array throws.
                Array.Resize(ref _phases, value.Length);
                value.CopyTo(_phases, 0);
            }
        }
        /// <summary>
        /// Varint of the enum number; if it equals Deliver it is not written, and a reader that
        /// sees no tag 2 keeps the field at default(EObjective).
        /// </summary>
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EObjective.Deliver)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"baseType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EObjective baseType
        {
            get => _baseType;
            set => _baseType = value;
        }

        /// <summary>
        /// An empty string equals the DefaultValue and is not written, so empty and unset read back
        /// alike.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"objectiveKind", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string objectiveKind
        {
            get => _objectiveKind;
            set => _objectiveKind = value;
        }

        private int[] _locaGroup = {};
        /// <summary>
        /// Unpacked varints under tag 4; storyLocaGroup under tag 5 is a separate list, and nothing
        /// in this class links the two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"locaGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] locaGroup
        {
            get { return _locaGroup; }
            set
            {
                Array.Resize(ref _locaGroup, value.Length);
                value.CopyTo(_locaGroup, 0);
            }
        }
        private int[] _storyLocaGroup = {};
        [global::ProtoBuf.ProtoMember(5, Name = @"storyLocaGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] storyLocaGroup
        {
            get { return _storyLocaGroup; }
            set
            {
                Array.Resize(ref _storyLocaGroup, value.Length);
                value.CopyTo(_storyLocaGroup, 0);
            }
        }
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EObjectiveType.Deliver_EObjectiveType)]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"iconType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EObjectiveType iconType
        {
            get => _iconType;
            set => _iconType = value;
        }

        private global::AcierProtocol.GlobalMissionParameter[] _globalParameters = {};
        /// <summary>
        /// Tag 8 follows tag 6 with no member at 7, so a tag-7 field from the wire is kept only in
        /// the extension object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"globalParameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.GlobalMissionParameter[] globalParameters
        {
            get { return _globalParameters; }
            set
            {
                Array.Resize(ref _globalParameters, value.Length);
                value.CopyTo(_globalParameters, 0);
            }
        }
        private global::AcierProtocol.ChallengeObjective[] _challenges = {};
        /// <summary>
        /// challenges (tag 9) and forcedChallenges (tag 14) hold the same message type in separate
        /// lists; nothing here checks for entries common to both.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name = @"challenges", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.ChallengeObjective[] challenges
        {
            get { return _challenges; }
            set
            {
                Array.Resize(ref _challenges, value.Length);
                value.CopyTo(_challenges, 0);
            }
        }
        private global::AcierProtocol.DifficultyConfigurationInteger[] _challengeCount = {};
        /// <summary>
        /// A list of DifficultyConfigurationInteger entries rather than one number; this class does
        /// not compare it with the length of challenges.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name = @"challengeCount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationInteger[] challengeCount
        {
            get { return _challengeCount; }
            set
            {
                Array.Resize(ref _challengeCount, value.Length);
                value.CopyTo(_challengeCount, 0);
            }
        }
        private global::AcierProtocol.ModifierObjective[] _modifiers = {};
        /// <summary>
        /// Mission-level modifiers under tag 11 with their count list under tag 12; MissionPhase
        /// carries its own modifiers and modifierCount under tags 3 and 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name = @"modifiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.ModifierObjective[] modifiers
        {
            get { return _modifiers; }
            set
            {
                Array.Resize(ref _modifiers, value.Length);
                value.CopyTo(_modifiers, 0);
            }
        }
        private global::AcierProtocol.DifficultyConfigurationInteger[] _modifierCount = {};
        [global::ProtoBuf.ProtoMember(12, Name = @"modifierCount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationInteger[] modifierCount
        {
            get { return _modifierCount; }
            set
            {
                Array.Resize(ref _modifierCount, value.Length);
                value.CopyTo(_modifierCount, 0);
            }
        }
        private global::AcierProtocol.ChallengeObjective[] _forcedChallenges = {};
        [global::ProtoBuf.ProtoMember(14, Name = @"forcedChallenges", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.ChallengeObjective[] forcedChallenges
        {
            get { return _forcedChallenges; }
            set
            {
                Array.Resize(ref _forcedChallenges, value.Length);
                value.CopyTo(_forcedChallenges, 0);
            }
        }
        /// <summary>
        /// Tag 15 is the highest number used here; the value is skipped on write when it equals
        /// Escort_EMissionKind.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EMissionKind.Escort_EMissionKind)]
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"missionKind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EMissionKind missionKind
        {
            get => _missionKind;
            set => _missionKind = value;
        }

        /// <summary>
        /// Returns the store for tags 7, 13 and any others no member claims, creating it only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
