/*
 * Wraps an ObjectiveBase with the settings it has inside a phase: a primary flag, activation and
 * removal overrides, and a phase-completed message group. MissionPhase holds these in its
 * missionObjectives array. objectiveBase takes tag 1 though it is declared last, and protobuf-net
 * writes members by tag number.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionObjective")]
    public class MissionObjective : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// false is the DefaultValue, so only a true flag produces a tag-2 entry on the wire.
        /// </summary>
        private bool _primaryObjective = default;

        private long _activationOverride;

        private long _removalOverride;

        private global::AcierProtocol.ObjectiveBase _objectiveBase;

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Starts empty; an empty group writes no tag-3 entries.
        /// </summary>
        private int[] _phaseCompletedMessageGroup = {};
        [global::System.ComponentModel.DefaultValue(false)]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"primaryObjective", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool primaryObjective
        {
            get => _primaryObjective;
            set => _primaryObjective = value;
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"phaseCompletedMessageGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int[] phaseCompletedMessageGroup
        {
            get { return _phaseCompletedMessageGroup; }
            set
            {
                // Copies into the stored array after resizing it; null throws at value.Length.
                Array.Resize(ref _phaseCompletedMessageGroup, value.Length);
                value.CopyTo(_phaseCompletedMessageGroup, 0);
            }
        }
        /// <summary>
        /// Both overrides are longs sent as varints and skipped when zero; 1 takes one byte after
        /// its tag, while -1 takes ten.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"activationOverride", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long activationOverride
        {
            get => _activationOverride;
            set => _activationOverride = value;
        }

        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"removalOverride", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long removalOverride
        {
            get => _removalOverride;
            set => _removalOverride = value;
        }

        /// <summary>
        /// Null by default and left off the wire while null; when set it goes out as a nested
        /// length-prefixed message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"objectiveBase", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::AcierProtocol.ObjectiveBase objectiveBase
        {
            get => _objectiveBase;
            set => _objectiveBase = value;
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
