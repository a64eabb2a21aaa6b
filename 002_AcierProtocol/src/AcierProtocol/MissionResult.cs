/*
 * Defines a protobuf-net message that carries the tallies of one mission: many integer counters,
 * two floats, one 64-bit id, two optional nested messages, and repeated lists of notoriety, skill,
 * hotspot and NPC entries plus challenge ids. Each property is a plain get/set over a private
 * field. The array setters differ: they resize the backing array and copy the incoming elements
 * into it. The integer field numbers in ProtoMember, not the property names, identify each value
 * on the wire, so they must stay unique and unchanged for existing data to read back. Every class
 * here implements IExtensible so protobuf-net can hold fields the class does not declare.
 */
namespace AcierProtocol
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    /// <summary>
    /// The contract name gives the message its schema name. The top-level members use field numbers
    /// 1 through 55, each once. Renaming a property is wire-compatible. Renumbering one, or reusing
    /// a number for a different type, makes older payloads decode into the wrong member or fail.
    /// </summary>
    [Serializable, ProtoContract(Name="MissionResult")]
    public class MissionResult : IExtensible
    {
        /// <summary>
        /// The repeated members start as empty arrays rather than null. Since the setters cannot
        /// store null, the getters in this class always return an array.
        /// </summary>
        private MissionResult.NotorietyStats[] _notorietyStats = new MissionResult.NotorietyStats[0];
        private MissionResult.SkillStats[] _skillStats = new MissionResult.SkillStats[0];
        private MissionResult.HotspotStats[] _hotspotStats = new MissionResult.HotspotStats[0];
        private MissionResult.NpcStats[] _npcStats = new MissionResult.NpcStats[0];
        private int[] _succeededChallengeIds = new int[0];
        /// <summary>
        /// The scalar backing fields start at zero, which equals each member's DefaultValue. A
        /// freshly built object therefore writes none of these fields, and a reader that gets no
        /// value for one keeps zero.
        /// </summary>
        private int _assassinationCount;
        private int _combatCount;
        private int _enemiesKilledInCombatCount;
        private int _enterGroundCount;
        private int _enterRoofCount;
        private int _fledCount;
        private int _killedEnemyCount;
        /// <summary>
        /// These two floats are the only floating-point members; they are encoded as fixed 32-bit
        /// values rather than varints.
        /// </summary>
        private float _lowestBaseHealth;
        private float _lowestBaseHealthMax;
        private int _usedHidingSpotCount;
        private int _usedSkillsCount;
        private int _bleedingSplinterBombSeconds;
        private int _dieByYourOwnBombCount;
        private int _restOnBenchSeconds;
        private int _enemiesFledCount;
        private int _airAssassinationCount;
        private int _killsWhileGrabbingMoney;
        private int _killsWhileKnockedDown;
        private int _killsOutOfSmokeBombCover;
        private int _killsBySkills;
        private int _enemiesKilledOnRooftops;
        private int _enemiesKilledWith5PercentHealth;
        private int _enemiesKilledWithCombo;
        private int _diesInMission;
        private int _enemiesKilledWithin10Minutes;
        private int _rooftopGardenAssassinationCount;
        private int _sentCourtesansCount;
        private int _duration;
        /// <summary>
        /// This is the only 64-bit member of the message. Every other scalar count is a 32-bit int.
        /// </summary>
        private long _failReasonID;
        private int _failReasonLocaID;
        private int _killsFromCivilianCover;
        private int _flushedPigeons;
        private int _switchedTarget;
        private int _successfullyParried;
        private int _successfullHirelingAttacks;
        /// <summary>
        /// The two nested message fields start null, so nothing is written for them until an
        /// instance is assigned.
        /// </summary>
        private PerformanceTrack _performanceTrack;
        private TrackingDeviceInfo _deviceInfoTrack;
        private int _treasureChestsOpenedInMission;
        private int _messagesDeliveredInMission;
        private int _assassinatedMissionTargets;
        private int _lockPickUsed;
        private int _enemiesShredded;
        private int _frightenedTimeInSeconds;
        private int _enemiesKilledByBomb;
        private int _criticalHits;
        private int _crowsKilled;
        private int _secondsTracedBySeekers;
        private int _maxSecondsOnGround;
        private int _enemiesRemaining;
        private int _reviveCountOnClient;
        /// <summary>
        /// This field holds the unknown-field store for this message. It stays null until
        /// protobuf-net asks for it with createIfMissing set to true.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// IsRequired=false combined with DefaultValue(0) makes protobuf-net skip the field when
        /// the value is 0. For example, a mission with assassinationCount 0 sends no bytes for
        /// field 1. TwosComplement writes a plain varint: 3 takes one byte, but a negative value
        /// such as -1 takes ten, because no ZigZag encoding is applied.
        /// </summary>
        [DefaultValue(0), ProtoMember(1, IsRequired=false, Name="assassinationCount", DataFormat=DataFormat.TwosComplement)]
        public int assassinationCount
        {
            get
            {
                return this._assassinationCount;
            }
            set
            {
                this._assassinationCount = value;
            }
        }

        /// <summary>
        /// This member follows the same pattern as field 1: it is written as a varint only when it
        /// is non-zero.
        /// </summary>
        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="combatCount", DataFormat=DataFormat.TwosComplement)]
        public int combatCount
        {
            get
            {
                return this._combatCount;
            }
            set
            {
                this._combatCount = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="enemiesKilledInCombatCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledInCombatCount
        {
            get
            {
                return this._enemiesKilledInCombatCount;
            }
            set
            {
                this._enemiesKilledInCombatCount = value;
            }
        }

        [DefaultValue(0), ProtoMember(4, IsRequired=false, Name="enterGroundCount", DataFormat=DataFormat.TwosComplement)]
        public int enterGroundCount
        {
            get
            {
                return this._enterGroundCount;
            }
            set
            {
                this._enterGroundCount = value;
            }
        }

        [DefaultValue(0), ProtoMember(5, IsRequired=false, Name="enterRoofCount", DataFormat=DataFormat.TwosComplement)]
        public int enterRoofCount
        {
            get
            {
                return this._enterRoofCount;
            }
            set
            {
                this._enterRoofCount = value;
            }
        }

        [ProtoMember(6, IsRequired=false, Name="fledCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int fledCount
        {
            get
            {
                return this._fledCount;
            }
            set
            {
                this._fledCount = value;
            }
        }

        [ProtoMember(7, IsRequired=false, Name="killedEnemyCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int killedEnemyCount
        {
            get
            {
                return this._killedEnemyCount;
            }
            set
            {
                this._killedEnemyCount = value;
            }
        }

        /// <summary>
        /// FixedSize writes the float as four little-endian bytes whatever its value, so 0.5f and
        /// 1000f cost the same. Because DefaultValue is 0f, an exact 0 is not written at all.
        /// </summary>
        [ProtoMember(8, IsRequired=false, Name="lowestBaseHealth", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
        public float lowestBaseHealth
        {
            get
            {
                return this._lowestBaseHealth;
            }
            set
            {
                this._lowestBaseHealth = value;
            }
        }

        /// <summary>
        /// This member is encoded the same way as lowestBaseHealth, under field 9. The two are
        /// independent: no code here keeps one at or below the other.
        /// </summary>
        [DefaultValue(0f), ProtoMember(9, IsRequired=false, Name="lowestBaseHealthMax", DataFormat=DataFormat.FixedSize)]
        public float lowestBaseHealthMax
        {
            get
            {
                return this._lowestBaseHealthMax;
            }
            set
            {
                this._lowestBaseHealthMax = value;
            }
        }

        [DefaultValue(0), ProtoMember(10, IsRequired=false, Name="usedHidingSpotCount", DataFormat=DataFormat.TwosComplement)]
        public int usedHidingSpotCount
        {
            get
            {
                return this._usedHidingSpotCount;
            }
            set
            {
                this._usedHidingSpotCount = value;
            }
        }

        [DefaultValue(0), ProtoMember(11, IsRequired=false, Name="usedSkillsCount", DataFormat=DataFormat.TwosComplement)]
        public int usedSkillsCount
        {
            get
            {
                return this._usedSkillsCount;
            }
            set
            {
                this._usedSkillsCount = value;
            }
        }

        /// <summary>
        /// Repeated members carry no DefaultValue or IsRequired. An empty array writes nothing, and
        /// each element is written as its own length-delimited NotorietyStats message under field
        /// 12, in array order.
        /// </summary>
        [ProtoMember(12, Name="notorietyStats", DataFormat=DataFormat.Default)]
        public MissionResult.NotorietyStats[] notorietyStats
        {
            get
            {
                return this._notorietyStats;
            }
            // The value must be non-null, because its Length is read first. After the resize to
            // value.Length, CopyTo copies the element references. The object then shares the
            // element instances with the caller but not the caller's array, so resizing or
            // replacing slots in that array later has no effect here.
            set
            {
                Array.Resize<MissionResult.NotorietyStats>(ref this._notorietyStats, value.Length);
                value.CopyTo(this._notorietyStats, 0);
            }
        }

        /// <summary>
        /// This setter uses the same resize-and-copy rule as notorietyStats, so the SkillStats
        /// objects are shared with the caller but the array is not.
        /// </summary>
        [ProtoMember(13, Name="skillStats", DataFormat=DataFormat.Default)]
        public MissionResult.SkillStats[] skillStats
        {
            get
            {
                return this._skillStats;
            }
            set
            {
                Array.Resize<MissionResult.SkillStats>(ref this._skillStats, value.Length);
                value.CopyTo(this._skillStats, 0);
            }
        }

        /// <summary>
        /// HotspotStats entries are copied in the same way. Duplicate hotspot names in the input
        /// are kept as separate entries; nothing here merges them.
        /// </summary>
        [ProtoMember(14, Name="hotspotStats", DataFormat=DataFormat.Default)]
        public MissionResult.HotspotStats[] hotspotStats
        {
            get
            {
                return this._hotspotStats;
            }
            set
            {
                Array.Resize<MissionResult.HotspotStats>(ref this._hotspotStats, value.Length);
                value.CopyTo(this._hotspotStats, 0);
            }
        }

        /// <summary>
        /// Fields 15 through 30 are plain 32-bit counters. Each is written only when it is
        /// non-zero. The attribute order inside the brackets varies but has no effect.
        /// </summary>
        [DefaultValue(0), ProtoMember(15, IsRequired=false, Name="bleedingSplinterBombSeconds", DataFormat=DataFormat.TwosComplement)]
        public int bleedingSplinterBombSeconds
        {
            get
            {
                return this._bleedingSplinterBombSeconds;
            }
            set
            {
                this._bleedingSplinterBombSeconds = value;
            }
        }

        [ProtoMember(16, IsRequired=false, Name="dieByYourOwnBombCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int dieByYourOwnBombCount
        {
            get
            {
                return this._dieByYourOwnBombCount;
            }
            set
            {
                this._dieByYourOwnBombCount = value;
            }
        }

        [ProtoMember(17, IsRequired=false, Name="restOnBenchSeconds", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int restOnBenchSeconds
        {
            get
            {
                return this._restOnBenchSeconds;
            }
            set
            {
                this._restOnBenchSeconds = value;
            }
        }

        [ProtoMember(18, IsRequired=false, Name="enemiesFledCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesFledCount
        {
            get
            {
                return this._enemiesFledCount;
            }
            set
            {
                this._enemiesFledCount = value;
            }
        }

        [ProtoMember(19, IsRequired=false, Name="airAssassinationCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int airAssassinationCount
        {
            get
            {
                return this._airAssassinationCount;
            }
            set
            {
                this._airAssassinationCount = value;
            }
        }

        [DefaultValue(0), ProtoMember(20, IsRequired=false, Name="killsWhileGrabbingMoney", DataFormat=DataFormat.TwosComplement)]
        public int killsWhileGrabbingMoney
        {
            get
            {
                return this._killsWhileGrabbingMoney;
            }
            set
            {
                this._killsWhileGrabbingMoney = value;
            }
        }

        [ProtoMember(21, IsRequired=false, Name="killsWhileKnockedDown", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int killsWhileKnockedDown
        {
            get
            {
                return this._killsWhileKnockedDown;
            }
            set
            {
                this._killsWhileKnockedDown = value;
            }
        }

        [ProtoMember(22, IsRequired=false, Name="killsOutOfSmokeBombCover", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int killsOutOfSmokeBombCover
        {
            get
            {
                return this._killsOutOfSmokeBombCover;
            }
            set
            {
                this._killsOutOfSmokeBombCover = value;
            }
        }

        [ProtoMember(23, IsRequired=false, Name="killsBySkills", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int killsBySkills
        {
            get
            {
                return this._killsBySkills;
            }
            set
            {
                this._killsBySkills = value;
            }
        }

        [ProtoMember(24, IsRequired=false, Name="enemiesKilledOnRooftops", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledOnRooftops
        {
            get
            {
                return this._enemiesKilledOnRooftops;
            }
            set
            {
                this._enemiesKilledOnRooftops = value;
            }
        }

        [ProtoMember(25, IsRequired=false, Name="enemiesKilledWith5PercentHealth", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledWith5PercentHealth
        {
            get
            {
                return this._enemiesKilledWith5PercentHealth;
            }
            set
            {
                this._enemiesKilledWith5PercentHealth = value;
            }
        }

        [ProtoMember(26, IsRequired=false, Name="enemiesKilledWithCombo", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledWithCombo
        {
            get
            {
                return this._enemiesKilledWithCombo;
            }
            set
            {
                this._enemiesKilledWithCombo = value;
            }
        }

        /// <summary>
        /// A value of 0 for this member is indistinguishable on the wire from the field never
        /// having been set.
        /// </summary>
        [ProtoMember(27, IsRequired=false, Name="diesInMission", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int diesInMission
        {
            get
            {
                return this._diesInMission;
            }
            set
            {
                this._diesInMission = value;
            }
        }

        [ProtoMember(28, IsRequired=false, Name="enemiesKilledWithin10Minutes", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledWithin10Minutes
        {
            get
            {
                return this._enemiesKilledWithin10Minutes;
            }
            set
            {
                this._enemiesKilledWithin10Minutes = value;
            }
        }

        [ProtoMember(29, IsRequired=false, Name="rooftopGardenAssassinationCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int rooftopGardenAssassinationCount
        {
            get
            {
                return this._rooftopGardenAssassinationCount;
            }
            set
            {
                this._rooftopGardenAssassinationCount = value;
            }
        }

        [DefaultValue(0), ProtoMember(30, IsRequired=false, Name="sentCourtesansCount", DataFormat=DataFormat.TwosComplement)]
        public int sentCourtesansCount
        {
            get
            {
                return this._sentCourtesansCount;
            }
            set
            {
                this._sentCourtesansCount = value;
            }
        }

        /// <summary>
        /// Each NpcStats element is a nested message that carries its own repeated SkillUsageStats
        /// list, so the payload nests three levels deep at this point.
        /// </summary>
        [ProtoMember(31, Name="npcStats", DataFormat=DataFormat.Default)]
        public MissionResult.NpcStats[] npcStats
        {
            get
            {
                return this._npcStats;
            }
            set
            {
                Array.Resize<MissionResult.NpcStats>(ref this._npcStats, value.Length);
                value.CopyTo(this._npcStats, 0);
            }
        }

        /// <summary>
        /// Each id is written as its own tagged varint under field 32, because IsPacked is not set.
        /// For example, ids 7 and 7 produce two entries. Order and duplicates are kept exactly as
        /// assigned, and this setter also requires a non-null array.
        /// </summary>
        [ProtoMember(32, Name="succeededChallengeIds", DataFormat=DataFormat.TwosComplement)]
        public int[] succeededChallengeIds
        {
            get
            {
                return this._succeededChallengeIds;
            }
            set
            {
                Array.Resize<int>(ref this._succeededChallengeIds, value.Length);
                value.CopyTo(this._succeededChallengeIds, 0);
            }
        }

        /// <summary>
        /// Field numbering resumes at 33 after the two repeated members. Numbers follow the order
        /// the members were added to the contract, not their meaning.
        /// </summary>
        [DefaultValue(0), ProtoMember(33, IsRequired=false, Name="duration", DataFormat=DataFormat.TwosComplement)]
        public int duration
        {
            get
            {
                return this._duration;
            }
            set
            {
                this._duration = value;
            }
        }

        /// <summary>
        /// The 0L literal makes the default a long, matching the property type, so a failReasonID
        /// of 0 is omitted. Non-zero ids are encoded as a 64-bit varint, and negative ones again
        /// take ten bytes.
        /// </summary>
        [DefaultValue(0L), ProtoMember(34, IsRequired=false, Name="failReasonID", DataFormat=DataFormat.TwosComplement)]
        public long failReasonID
        {
            get
            {
                return this._failReasonID;
            }
            set
            {
                this._failReasonID = value;
            }
        }

        /// <summary>
        /// This is a separate 32-bit value from failReasonID. The two are set independently and
        /// nothing here keeps them consistent.
        /// </summary>
        [DefaultValue(0), ProtoMember(35, IsRequired=false, Name="failReasonLocaID", DataFormat=DataFormat.TwosComplement)]
        public int failReasonLocaID
        {
            get
            {
                return this._failReasonLocaID;
            }
            set
            {
                this._failReasonLocaID = value;
            }
        }

        [ProtoMember(36, IsRequired=false, Name="killsFromCivilianCover", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int killsFromCivilianCover
        {
            get
            {
                return this._killsFromCivilianCover;
            }
            set
            {
                this._killsFromCivilianCover = value;
            }
        }

        [ProtoMember(37, IsRequired=false, Name="flushedPigeons", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int flushedPigeons
        {
            get
            {
                return this._flushedPigeons;
            }
            set
            {
                this._flushedPigeons = value;
            }
        }

        [DefaultValue(0), ProtoMember(38, IsRequired=false, Name="switchedTarget", DataFormat=DataFormat.TwosComplement)]
        public int switchedTarget
        {
            get
            {
                return this._switchedTarget;
            }
            set
            {
                this._switchedTarget = value;
            }
        }

        [DefaultValue(0), ProtoMember(39, IsRequired=false, Name="successfullyParried", DataFormat=DataFormat.TwosComplement)]
        public int successfullyParried
        {
            get
            {
                return this._successfullyParried;
            }
            set
            {
                this._successfullyParried = value;
            }
        }

        [DefaultValue(0), ProtoMember(40, IsRequired=false, Name="successfullHirelingAttacks", DataFormat=DataFormat.TwosComplement)]
        public int successfullHirelingAttacks
        {
            get
            {
                return this._successfullHirelingAttacks;
            }
            set
            {
                this._successfullHirelingAttacks = value;
            }
        }

        /// <summary>
        /// The cast to string selects one DefaultValue constructor overload, since a bare null
        /// would be ambiguous. A null track means the field is omitted. A non-null one, even with
        /// no fields set, is written as a length-delimited nested message under field 41.
        /// </summary>
        [DefaultValue((string) null), ProtoMember(41, IsRequired=false, Name="performanceTrack", DataFormat=DataFormat.Default)]
        public PerformanceTrack performanceTrack
        {
            get
            {
                return this._performanceTrack;
            }
            set
            {
                this._performanceTrack = value;
            }
        }

        /// <summary>
        /// Like performanceTrack, this nested message is omitted while null and written under field
        /// 42 once assigned. Assigning it stores the reference itself, with no copy.
        /// </summary>
        [ProtoMember(42, IsRequired=false, Name="deviceInfoTrack", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public TrackingDeviceInfo deviceInfoTrack
        {
            get
            {
                return this._deviceInfoTrack;
            }
            set
            {
                this._deviceInfoTrack = value;
            }
        }

        [ProtoMember(43, IsRequired=false, Name="treasureChestsOpenedInMission", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int treasureChestsOpenedInMission
        {
            get
            {
                return this._treasureChestsOpenedInMission;
            }
            set
            {
                this._treasureChestsOpenedInMission = value;
            }
        }

        [ProtoMember(44, IsRequired=false, Name="messagesDeliveredInMission", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int messagesDeliveredInMission
        {
            get
            {
                return this._messagesDeliveredInMission;
            }
            set
            {
                this._messagesDeliveredInMission = value;
            }
        }

        [ProtoMember(45, IsRequired=false, Name="assassinatedMissionTargets", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int assassinatedMissionTargets
        {
            get
            {
                return this._assassinatedMissionTargets;
            }
            set
            {
                this._assassinatedMissionTargets = value;
            }
        }

        [ProtoMember(46, IsRequired=false, Name="lockPickUsed", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int lockPickUsed
        {
            get
            {
                return this._lockPickUsed;
            }
            set
            {
                this._lockPickUsed = value;
            }
        }

        [ProtoMember(47, IsRequired=false, Name="enemiesShredded", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesShredded
        {
            get
            {
                return this._enemiesShredded;
            }
            set
            {
                this._enemiesShredded = value;
            }
        }

        [ProtoMember(48, IsRequired=false, Name="frightenedTimeInSeconds", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int frightenedTimeInSeconds
        {
            get
            {
                return this._frightenedTimeInSeconds;
            }
            set
            {
                this._frightenedTimeInSeconds = value;
            }
        }

        [ProtoMember(49, IsRequired=false, Name="enemiesKilledByBomb", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int enemiesKilledByBomb
        {
            get
            {
                return this._enemiesKilledByBomb;
            }
            set
            {
                this._enemiesKilledByBomb = value;
            }
        }

        [DefaultValue(0), ProtoMember(50, IsRequired=false, Name="criticalHits", DataFormat=DataFormat.TwosComplement)]
        public int criticalHits
        {
            get
            {
                return this._criticalHits;
            }
            set
            {
                this._criticalHits = value;
            }
        }

        [ProtoMember(51, IsRequired=false, Name="crowsKilled", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int crowsKilled
        {
            get
            {
                return this._crowsKilled;
            }
            set
            {
                this._crowsKilled = value;
            }
        }

        [ProtoMember(52, IsRequired=false, Name="secondsTracedBySeekers", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int secondsTracedBySeekers
        {
            get
            {
                return this._secondsTracedBySeekers;
            }
            set
            {
                this._secondsTracedBySeekers = value;
            }
        }

        [DefaultValue(0), ProtoMember(53, IsRequired=false, Name="maxSecondsOnGround", DataFormat=DataFormat.TwosComplement)]
        public int maxSecondsOnGround
        {
            get
            {
                return this._maxSecondsOnGround;
            }
            set
            {
                this._maxSecondsOnGround = value;
            }
        }

        [DefaultValue(0), ProtoMember(54, IsRequired=false, Name="enemiesRemaining", DataFormat=DataFormat.TwosComplement)]
        public int enemiesRemaining
        {
            get
            {
                return this._enemiesRemaining;
            }
            set
            {
                this._enemiesRemaining = value;
            }
        }

        /// <summary>
        /// This is the highest field number used in MissionResult. A new member needs a number not
        /// used above, for example 56.
        /// </summary>
        [DefaultValue(0), ProtoMember(55, IsRequired=false, Name="reviveCountOnClient", DataFormat=DataFormat.TwosComplement)]
        public int reviveCountOnClient
        {
            get
            {
                return this._reviveCountOnClient;
            }
            set
            {
                this._reviveCountOnClient = value;
            }
        }

        /// <summary>
        /// Explicit implementation keeps this method off the public surface, so it is reachable
        /// only through IExtensible. Extensible.GetExtensionObject returns the stored extension,
        /// creating and storing one through the ref field when createIfMissing is true. That lets
        /// unknown fields from a newer sender survive a read and re-serialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Each element pairs an alert level with a count. Nothing here prevents two elements with
        /// the same level, so a consumer must decide how to treat repeats.
        /// </summary>
        [Serializable, ProtoContract(Name="NotorietyStats")]
        public class NotorietyStats : IExtensible
        {
            private EAlertLevel _level;
            private int _num;
            private IExtension extensionObject;

            /// <summary>
            /// The enum is written as its integer value in a varint. EAlertLevel.Anonymous counts
            /// as the default and is left out when writing.
            /// </summary>
            [DefaultValue(EAlertLevel.Anonymous), ProtoMember(1, IsRequired=false, Name="level", DataFormat=DataFormat.TwosComplement)]
            public EAlertLevel level
            {
                get
                {
                    return this._level;
                }
                set
                {
                    this._level = value;
                }
            }

            [ProtoMember(2, IsRequired=false, Name="num", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
            public int num
            {
                get
                {
                    return this._num;
                }
                set
                {
                    this._num = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// The field numbers in this type start at 2. Any incoming field whose number this class
        /// does not declare is kept in the extension object instead of being read into a property.
        /// </summary>
        [Serializable, ProtoContract(Name="SkillStats")]
        public class SkillStats : IExtensible
        {
            private int _num;
            private int _duration;
            private int _ruleGuidHash;
            private IExtension extensionObject;

            [ProtoMember(2, IsRequired=false, Name="num", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
            public int num
            {
                get
                {
                    return this._num;
                }
                set
                {
                    this._num = value;
                }
            }

            [DefaultValue(0), ProtoMember(3, IsRequired=false, Name="duration", DataFormat=DataFormat.TwosComplement)]
            public int duration
            {
                get
                {
                    return this._duration;
                }
                set
                {
                    this._duration = value;
                }
            }

            /// <summary>
            /// This signed 32-bit hash uses TwosComplement, so a negative hash, which is as likely
            /// as a positive one, costs ten bytes on the wire.
            /// </summary>
            [ProtoMember(4, IsRequired=false, Name="ruleGuidHash", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
            public int ruleGuidHash
            {
                get
                {
                    return this._ruleGuidHash;
                }
                set
                {
                    this._ruleGuidHash = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Unlike SkillStats, this entry is keyed by a string name rather than a hash, under field
        /// 1.
        /// </summary>
        [Serializable, ProtoContract(Name="HotspotStats")]
        public class HotspotStats : IExtensible
        {
            private int _num;
            private int _duration;
            private IExtension extensionObject;
            /// <summary>
            /// The initializer matches DefaultValue(""). A new entry whose name is never set
            /// therefore writes no field 1, and its getter returns "" rather than null.
            /// </summary>
            private string _hotspotName = "";

            [ProtoMember(1, IsRequired=false, Name="hotspotName", DataFormat=DataFormat.Default), DefaultValue("")]
            public string hotspotName
            {
                get
                {
                    return this._hotspotName;
                }
                set
                {
                    this._hotspotName = value;
                }
            }

            [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="num", DataFormat=DataFormat.TwosComplement)]
            public int num
            {
                get
                {
                    return this._num;
                }
                set
                {
                    this._num = value;
                }
            }

            [DefaultValue(0), ProtoMember(3, IsRequired=false, Name="duration", DataFormat=DataFormat.TwosComplement)]
            public int duration
            {
                get
                {
                    return this._duration;
                }
                set
                {
                    this._duration = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// This nested message holds one NPC type, identified by a hash, together with its kill
        /// count and its own list of skill-usage entries.
        /// </summary>
        [Serializable, ProtoContract(Name="NpcStats")]
        public class NpcStats : IExtensible
        {
            private int _npcTypeGameIdHash;
            /// <summary>
            /// The empty initial array gives the same non-null guarantee as the top-level lists.
            /// </summary>
            private NpcStats.SkillUsageStats[] _skillUsageStats = new NpcStats.SkillUsageStats[0];
            private int _killCount;
            private IExtension extensionObject;

            [ProtoMember(1, IsRequired=false, Name="npcTypeGameIdHash", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
            public int npcTypeGameIdHash
            {
                get
                {
                    return this._npcTypeGameIdHash;
                }
                set
                {
                    this._npcTypeGameIdHash = value;
                }
            }

            [ProtoMember(2, Name="skillUsageStats", DataFormat=DataFormat.Default)]
            public NpcStats.SkillUsageStats[] skillUsageStats
            {
                get
                {
                    return this._skillUsageStats;
                }
                // The value must be non-null. The elements are copied by reference into this
                // object's own array, following the same rule as the MissionResult list setters.
                set
                {
                    Array.Resize<NpcStats.SkillUsageStats>(ref this._skillUsageStats, value.Length);
                    value.CopyTo(this._skillUsageStats, 0);
                }
            }

            [ProtoMember(3, IsRequired=false, Name="killCount", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
            public int killCount
            {
                get
                {
                    return this._killCount;
                }
                set
                {
                    this._killCount = value;
                }
            }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            }

            /// <summary>
            /// This type has the same shape as SkillStats without the duration field, and it keeps
            /// the same field numbers 2 and 3 for num and ruleGuidHash.
            /// </summary>
            [Serializable, ProtoContract(Name="SkillUsageStats")]
            public class SkillUsageStats : IExtensible
            {
                private int _num;
                private int _ruleGuidHash;
                private IExtension extensionObject;

                [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="num", DataFormat=DataFormat.TwosComplement)]
                public int num
                {
                    get
                    {
                        return this._num;
                    }
                    set
                    {
                        this._num = value;
                    }
                }

                [ProtoMember(3, IsRequired=false, Name="ruleGuidHash", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
                public int ruleGuidHash
                {
                    get
                    {
                        return this._ruleGuidHash;
                    }
                    set
                    {
                        this._ruleGuidHash = value;
                    }
                }

                /// <summary>
                /// This uses the same lazy extension store as the enclosing types, so each nested
                /// message keeps its own unknown fields.
                /// </summary>
                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                {
                    return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
                }
            }
        }
    }
}
