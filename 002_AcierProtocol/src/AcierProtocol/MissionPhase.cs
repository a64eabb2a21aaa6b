/*
 * One phase of a mission: its objectives, a modifier list with count settings, its own phase
 * number, the phase numbers stored for the fail and success outcomes, a budget weight and a
 * tracker icon. MissionDefinition.phases holds these in order. Nothing in this class checks that
 * phaseNextFail or phaseNextSuccess match the phase of another entry; all three are plain longs
 * carried on the wire.
 */
namespace AcierProtocol
{
    using global::ProtoBuf;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;


    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MissionPhase")]
    public class MissionPhase : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// All three phase numbers start at 0 and 0 is their DefaultValue, so a phase numbered 0 or
        /// pointing at 0 writes no tag for that member, and a reader sees 0 either way.
        /// </summary>
        private long _phase;

        private long _phaseNextFail;

        private long _phaseNextSuccess;

        /// <summary>
        /// Sent with FixedSize, always four bytes after its tag; 0 is skipped on write.
        /// </summary>
        private float _budgetWeight;

        /// <summary>
        /// Starts at default(EObjectiveType); the DefaultValue Deliver_EObjectiveType only decides
        /// whether tag 8 is written.
        /// </summary>
        private global::AcierProtocol.EObjectiveType _trackerIcon = default;

        private global::ProtoBuf.IExtension extensionObject;
        private global::AcierProtocol.MissionObjective[] _missionObjectives = {};
        private global::AcierProtocol.DifficultyConfigurationInteger[] _modifierCount = {};
        private global::AcierProtocol.ModifierObjective[] _modifiers = {};
        /// <summary>
        /// Objectives are nested messages written under tag 1 in array order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"missionObjectives", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.MissionObjective[] missionObjectives
        {
            get { return _missionObjectives; }
            set
            {
                // Setting a one-element array while three objectives are stored shrinks the stored
                // array to one slot, so the other two entries are gone rather than kept past the
                // new length.
                Array.Resize(ref _missionObjectives, value.Length);
                value.CopyTo(_missionObjectives, 0);
            }
        }
        /// <summary>
        /// On the wire modifierCount (tag 2) comes before modifiers (tag 3), the reverse of
        /// MissionDefinition, where modifiers is tag 11 and modifierCount tag 12.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"modifierCount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.DifficultyConfigurationInteger[] modifierCount
        {
            get { return _modifierCount; }
            set
            {
                Array.Resize(ref _modifierCount, value.Length);
                value.CopyTo(_modifierCount, 0);
            }
        }
        [global::ProtoBuf.ProtoMember(3, Name = @"modifiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AcierProtocol.ModifierObjective[] modifiers
        {
            get { return _modifiers; }
            set
            {
                Array.Resize(ref _modifiers, value.Length);
                value.CopyTo(_modifiers, 0);
            }
        }
        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long phase
        {
            get => _phase;
            set => _phase = value;
        }

        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"phaseNextFail", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long phaseNextFail
        {
            get => _phaseNextFail;
            set => _phaseNextFail = value;
        }

        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"phaseNextSuccess", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long phaseNextSuccess
        {
            get => _phaseNextSuccess;
            set => _phaseNextSuccess = value;
        }

        [global::System.ComponentModel.DefaultValue(default(float))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"budgetWeight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float budgetWeight
        {
            get => _budgetWeight;
            set => _budgetWeight = value;
        }

        [global::System.ComponentModel.DefaultValue(global::AcierProtocol.EObjectiveType.Deliver_EObjectiveType)]
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"trackerIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AcierProtocol.EObjectiveType trackerIcon
        {
            get => _trackerIcon;
            set => _trackerIcon = value;
        }

        /// <summary>
        /// Returns the store for unknown tags such as 9 and above, creating it only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
