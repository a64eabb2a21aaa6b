/*
 * Holds one stat value object per stat type in a dense array that starts at the lowest type any
 * helper covers, and gates every write through an access mode. The constructor sizes the array
 * from the helpers' ranges and clones templates into it. Assign or Serialize then fill it while
 * the mode is Initialization, and the mode returns to WriteMutable afterwards. Reads go straight
 * to the slot, while writes go through GetStatValue, which checks a static table of which
 * categories each mode may write. Helpers refresh computed stats through the UpdateComputed
 * methods, and value changes on instance collections raise an event and a broadcast message.
 */
namespace Assets.Scripts.Mission.Logic.Stats {
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Utilities;
    using System.Collections.Generic;
    using SolraDor;
    using SolraDor.Debug;
    using SolraDor.Messenger;
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class StatValueCollection : IReadonlyStatValueCollection, IStatValueCollection, IAcierDataSerializable, IAcierDataTemplateSerializable {
        private static string kStatValueCollection = "StatValueCollection";
        private static string kStatValuesEnumType = "StatType";
        private static string kType = "Type";
        private static string kElement = "Element";
        /// <summary>
        /// Helpers that decide which stat types this collection holds, through their ranges and
        /// Contains, and that run initialization and computed updates.
        /// </summary>
        private readonly IStatsHelper[] m_StatsHelpers;
        /// <summary>
        /// Dense storage where slot i holds the stat whose enum value is i plus m_MinStatIndex;
        /// slots for types no helper contains stay null.
        /// </summary>
        private readonly IManagedStatValueBase[] m_StatValues;
        private readonly EType m_Type;
        private readonly IReadonlyStatValueCollection m_Owner;
        private readonly int m_MaxStatIndex;
        private readonly int m_ArraySize;
        /// <summary>
        /// Indexed first by access mode, then by stat type; filled once by the static constructor
        /// and read by IsWritingAllowed.
        /// </summary>
        private static readonly bool[] [] s_IsWritingAllowedCache;
        /// <summary>
        /// Starts as WriteMutable; the constructors and the load path switch to Initialization
        /// while filling slots and switch back at the end.
        /// </summary>
        private EAccessMode m_AccessMode = EAccessMode.WriteMutable;
        /// <summary>
        /// Starts at 387 and can only drop through Math.Min in the constructor, while
        /// m_MaxStatIndex starts at 0 and can only rise.
        /// </summary>
        private readonly int m_MinStatIndex = 387;
        private event StatValueChangedEventHandler m_StatValueChanged;

        /// <summary>
        /// Precomputes, for each mode and type, whether a write is allowed by category. Mutable
        /// stats are writable in WriteMutable, immutable stats only in Initialization, explicitly
        /// updated computed stats in WriteComputedExplicit and other computed stats in
        /// WriteComputed. Every categorized stat is writable in Initialization, and types whose
        /// template is null keep false.
        /// </summary>
        static StatValueCollection()
        {
            s_IsWritingAllowedCache = new bool[(int)EAccessMode.Count][];
            for (int i = 0; i < (int)EAccessMode.Count; i++)
            {
                s_IsWritingAllowedCache[i] = new bool[387];
                EAccessMode mode = (EAccessMode) i;
                for (int j = 0; j < StatTypes.StatValueTemplates.Count; j++)
                {
                    if (StatTypes.StatValueTemplates[j] != null)
                    {
                        bool writingAllowed = false;
                        if (StatTypes.IsMutable((StatTypes.EStatType) j))
                        {
                            writingAllowed = (mode == EAccessMode.WriteMutable) || (mode == EAccessMode.Initialization);
                        }
                        else if (StatTypes.IsImmutable((StatTypes.EStatType) j))
                        {
                            writingAllowed = mode == EAccessMode.Initialization;
                        }
                        else if (StatTypes.IsComputed((StatTypes.EStatType) j))
                        {
                            if (StatTypes.GetStatUpdateType((StatTypes.EStatType) j) == StatTypes.EStatUpdateType.Explicit)
                            {
                                writingAllowed = (mode == EAccessMode.WriteComputedExplicit) || (mode == EAccessMode.Initialization);
                            }
                            else
                            {
                                writingAllowed = (mode == EAccessMode.WriteComputed) || (mode == EAccessMode.Initialization);
                            }
                        }
                        s_IsWritingAllowedCache[i][j] = writingAllowed;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the private event; its handlers are invoked only from OnValueChanged.
        /// </summary>
        public event StatValueChangedEventHandler StatValueChanged
        {
            add
            {
                this.m_StatValueChanged += value;
            }
            remove
            {
                this.m_StatValueChanged -= value;
            }
        }

        /// <summary>
        /// Leaves both arrays null and the access mode at WriteMutable.
        /// </summary>
        public StatValueCollection()
        {
        }

        /// <summary>
        /// Range Start and End are treated as exclusive, so the first stored type is one past Start
        /// and the last is one before End. For example, ranges 10..15 and 20..24 give a minimum of
        /// 11, a maximum of 23 and an array of 13 slots.
        /// </summary>
        public StatValueCollection(IStatsHelper[] _helpers, EType _type, IReadonlyStatValueCollection _owner)
        {
            Profiling.Start("StatValueCollection(IStatsHelper[],EType,IStatValueCollection)", float.MaxValue, new object[0]);
            this.m_StatsHelpers = _helpers;
            this.m_Type = _type;
            this.m_Owner = _owner;
            for (int i = 0; i < this.m_StatsHelpers.Length; i++)
            {
                if (!this.m_StatsHelpers[i].ImmutableRange.IsEmpty)
                {
                    this.m_MinStatIndex = System.Math.Min(this.m_MinStatIndex, ((int) this.m_StatsHelpers[i].ImmutableRange.Start) + 1);
                    this.m_MaxStatIndex = System.Math.Max(this.m_MaxStatIndex, ((int) this.m_StatsHelpers[i].ImmutableRange.End) - 1);
                }
                if (!this.m_StatsHelpers[i].MutableRange.IsEmpty)
                {
                    this.m_MinStatIndex = System.Math.Min(this.m_MinStatIndex, ((int) this.m_StatsHelpers[i].MutableRange.Start) + 1);
                    this.m_MaxStatIndex = System.Math.Max(this.m_MaxStatIndex, ((int) this.m_StatsHelpers[i].MutableRange.End) - 1);
                }
                if (!this.m_StatsHelpers[i].ComputedRange.IsEmpty)
                {
                    this.m_MinStatIndex = System.Math.Min(this.m_MinStatIndex, ((int) this.m_StatsHelpers[i].ComputedRange.Start) + 1);
                    this.m_MaxStatIndex = System.Math.Max(this.m_MaxStatIndex, ((int) this.m_StatsHelpers[i].ComputedRange.End) - 1);
                }
            }
            this.m_ArraySize = (this.m_MaxStatIndex - this.m_MinStatIndex) + 1;
            this.m_StatValues = new IManagedStatValueBase[this.m_ArraySize];
            // The mode is Initialization while the template clones are placed and is set back to
            // WriteMutable after the loop.
            this.m_AccessMode = EAccessMode.Initialization;
            for (int j = 0; j < StatTypes.StatValueTemplates.Count; j++)
            {
                StatTypes.EStatType eType = (StatTypes.EStatType) j;
                // An Instance collection does not clone unscaled immutable stats, and their slots
                // stay null until Assign shares the source's objects. Definition collections clone
                // every contained type.
                if (this.ComputeHasStat(eType) && (((_type != EType.Instance) || !StatTypes.IsImmutable(eType)) || StatTypes.GetIsScaled(eType)))
                {
                    IManagedStatValueBase statValue = (IManagedStatValueBase) StatTypes.StatValueTemplates[j].Clone(this);
                    this.m_StatValues[this.IndexOf(eType)] = statValue;
                }
            }
            this.m_AccessMode = EAccessMode.WriteMutable;
            Profiling.Stop();
        }

        /// <summary>
        /// Always builds a Definition collection, then copies the template's values in
        /// Initialization mode; with a null template the slots keep their cloned template values.
        /// </summary>
        public StatValueCollection(IStatsHelper[] _helpers, IReadonlyStatValueCollection _owner, IReadonlyStatValueCollection _template) : this(_helpers, EType.Definition, _owner)
        {
            this.m_AccessMode = EAccessMode.Initialization;
            if (_template != null)
            {
                this.Assign(_template);
            }
            this.m_AccessMode = EAccessMode.WriteMutable;
        }

        /// <summary>
        /// Reads src through the read-only path and writes dst through GetStatValue, so dst must be
        /// writable in the current mode; otherwise GetStatValue returns null and the call throws.
        /// </summary>
        public void Copy(StatTypes.EStatType _src, StatTypes.EStatType _dst)
        {
            this.GetStatValue(_dst).CopyFrom(this.GetReadonlyStatValue(_src));
        }

        /// <summary>
        /// Each setter fetches a writable slot from GetStatValue; when writing is not allowed or
        /// the stat is absent, it dereferences null and throws.
        /// </summary>
        public void Set_float(StatTypes.EStatType _dst, float _value)
        {
            this.GetStatValue(_dst).Value_float = _value;
        }

        public void Set_int(StatTypes.EStatType _dst, int _value)
        {
            this.GetStatValue(_dst).Value_int = _value;
        }

        public void Set_EntityId(StatTypes.EStatType _dst, EntityId _value)
        {
            this.GetStatValue(_dst).Value_EntityId = _value;
        }

        public void Set_bool(StatTypes.EStatType _dst, bool _value)
        {
            this.GetStatValue(_dst).Value_bool = _value;
        }

        public void Set_string(StatTypes.EStatType _dst, string _value)
        {
            this.GetStatValue(_dst).Value_string = _value;
        }

        public void Set_Vector3(StatTypes.EStatType _dst, Vector3 _value)
        {
            this.GetStatValue(_dst).Value_Vector3 = _value;
        }

        /// <summary>
        /// Each getter reads through the read-only path with no mode check; a stat absent from this
        /// collection gives null, and the property read throws.
        /// </summary>
        public float Get_float(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_float;
        }

        public int Get_int(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_int;
        }

        public EntityId Get_EntityId(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_EntityId;
        }

        public bool Get_bool(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_bool;
        }

        public Vector3 Get_Vector3(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_Vector3;
        }

        public string Get_String(StatTypes.EStatType _src)
        {
            return this.GetReadonlyStatValue(_src).Value_string;
        }

        /// <summary>
        /// Reads dst, adds src and writes the sum back into dst before returning it. For example,
        /// dst 2.5 and src 1.5 leave dst at 4.0 and return 4.0; dst must be writable in the current
        /// mode.
        /// </summary>
        public float AddFloat(StatTypes.EStatType _dst, StatTypes.EStatType _src)
        {
            IStatValue statValue = this.GetStatValue(_dst);
            float sum = statValue.Value_float + this.GetReadonlyStatValue(_src).Value_float;
            statValue.Value_float = sum;
            return sum;
        }

        public float AddFloat(StatTypes.EStatType _dst, float _value)
        {
            IStatValue statValue = this.GetStatValue(_dst);
            float sum = statValue.Value_float + _value;
            statValue.Value_float = sum;
            return sum;
        }

        /// <summary>
        /// Integer counterpart of AddFloat; for example, dst 7 and src -2 leave dst at 5 and return
        /// 5.
        /// </summary>
        public int AddInt(StatTypes.EStatType _dst, StatTypes.EStatType _src)
        {
            IStatValue statValue = this.GetStatValue(_dst);
            int sum = statValue.Value_int + this.GetReadonlyStatValue(_src).Value_int;
            statValue.Value_int = sum;
            return sum;
        }

        public int AddInt(StatTypes.EStatType _dst, int _value)
        {
            IStatValue statValue = this.GetStatValue(_dst);
            int sum = statValue.Value_int + _value;
            statValue.Value_int = sum;
            return sum;
        }

        /// <summary>
        /// Copies every stat that the source holds and a helper of this collection contains. It
        /// runs only in Initialization mode; otherwise Verify fails and nothing is copied.
        /// </summary>
        public void Assign(IReadonlyStatValueCollection _source)
        {
            IReadonlyStatValueBase readonlyStatValueBase;
            Profiling.Start("StatValueCollection::Assign", float.MaxValue, new object[0]);
            if (Engine.Helpers.Verify(this.AccessMode == EAccessMode.Initialization))
            {
                readonlyStatValueBase = null;
                for (int i = 0; i < this.m_StatValues.Length; i++)
                {
                    // Recovers the stat type from the slot index, the inverse of IndexOf.
                    StatTypes.EStatType eType = (StatTypes.EStatType) (i + this.m_MinStatIndex);
                    if (_source.HasStat(eType) && this.ComputeHasStat(eType))
                    {
                        readonlyStatValueBase = _source.GetReadonlyStatValueBase(eType);
                        // For an Instance, unscaled immutable stats take the source's own object
                        // into the slot that the constructor left null. All other stats are copied
                        // into the slot the constructor cloned.
                        if ((this.Type == EType.Instance) && (readonlyStatValueBase.IsImmutable && !readonlyStatValueBase.IsScaled))
                        {
                            this.m_StatValues[i] = (IManagedStatValueBase) readonlyStatValueBase;
                        }
                        else
                        {
                            this.m_StatValues[i].CopyFrom(readonlyStatValueBase);
                        }
                    }
                }
            }
            Profiling.Stop();
        }

        public void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s, StatValueCollection _template)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Save)
            {
                // Save writes only immutable and mutable stats, so computed stats never reach the
                // stream. A stat is written when its type is flagged for forced export, when the
                // template lacks it and its value is not the default, or when the template has it
                // with a different value.
                List<IManagedStatValueBase> list = new List<IManagedStatValueBase>();
                StatValueCollection collection = _template;
                for (int i = 0; i < this.m_StatValues.Length; i++)
                {
                    IManagedStatValueBase item = this.m_StatValues[i];
                    if (item != null)
                    {
                        bool forcedExport;
                        if ((item.Category == StatTypes.EStatCategory.Immutable) || (item.Category == StatTypes.EStatCategory.Mutable))
                        {
                            forcedExport = StatTypes.GetForcedExport(item.StatType);
                            IManagedStatValueBase statAt = null;
                            if ((collection != null) && !forcedExport)
                            {
                                statAt = collection.GetStatAt(item.StatType);
                            }
                            if (((statAt == null) && !item.HasDefaultValue) || (((statAt != null) && !item.HasEqualValue(statAt)) || forcedExport))
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
                _s.SerializeBeginNode(kStatValueCollection);
                _s.SerializeItemCount(list.Count);
                for (int j = 0; j < list.Count; j++)
                {
                    _s.SerializeBeginNode(kElement);
                    // Each element stores the stat type, the value's class name and then the value
                    // itself.
                    _s.SerializeEnum(kStatValuesEnumType, list[j].StatType.GetType(), (int) list[j].StatType);
                    _s.SerializeString(kType, list[j].GetType().Name);
                    list[j].Serialize("StatValue", _s, null);
                    _s.SerializeEndNode();
                }
                _s.SerializeEndNode();
            }
            else
            {
                // Load runs in Initialization mode and clones a fresh template for each listed
                // type into its slot, replacing any object already there, before that object reads
                // its value. The stored class name is read and discarded, because the class comes
                // from the type's template, and stats not listed keep their current slots.
                this.m_AccessMode = EAccessMode.Initialization;
                _s.SerializeBeginNode(kStatValueCollection);
                int itemCount = _s.SerializeItemCount(0);
                for (int k = 0; k < itemCount; k++)
                {
                    _s.SerializeBeginNode(kElement);
                    // The enum is read against the EStatType type, taken from one of its members.
                    StatTypes.EStatType statType = (StatTypes.EStatType) _s.SerializeEnum(kStatValuesEnumType, StatTypes.EStatType.__Start_Immutable_Rule.GetType(), 0);
                    _s.SerializeString(kType, null);
                    IManagedStatValueBase statValue = (IManagedStatValueBase) StatTypes.StatValueTemplates[(int) statType].Clone(this);
                    this.m_StatValues[this.IndexOf(statType)] = statValue;
                    statValue.Serialize("StatValue", _s, null);
                    _s.SerializeEndNode();
                }
                _s.SerializeEndNode();
                this.m_AccessMode = EAccessMode.WriteMutable;
            }
        }

        public IReadonlyStatValueBase GetReadonlyStatValueBase(StatTypes.EStatType _statType)
        {
            return this.GetStatAt(_statType);
        }

        public IReadonlyStatValue GetReadonlyStatValue(StatTypes.EStatType _statType)
        {
            return (IReadonlyStatValue) this.GetStatAt(_statType);
        }

        public IStatValueBase GetStatValueBase(StatTypes.EStatType _statType)
        {
            return this.GetStatAt(_statType);
        }

        /// <summary>
        /// Returns null after a failed Verify when the current mode may not write this stat;
        /// otherwise returns the slot, which is null if the stat is absent.
        /// </summary>
        public IStatValue GetStatValue(StatTypes.EStatType _statType)
        {
            IManagedStatValueBase statAt = this.GetStatAt(_statType);
            if (!Engine.Helpers.Verify(this.IsWritingAllowed(_statType)))
            {
                return null;
            }
            return (IStatValue) statAt;
        }

        public IReadonlyStatCollectionValue GetReadonlyStatCollectionValue(StatTypes.EStatType _statType)
        {
            return (IReadonlyStatCollectionValue) this.GetStatAt(_statType);
        }

        /// <summary>
        /// Same mode check as GetStatValue, for collection-valued stats.
        /// </summary>
        public IStatCollectionValue GetStatCollectionValue(StatTypes.EStatType _statType)
        {
            IManagedStatValueBase statAt = this.GetStatAt(_statType);
            if (!Engine.Helpers.Verify(this.IsWritingAllowed(_statType)))
            {
                return null;
            }
            return (IStatCollectionValue) statAt;
        }

        /// <summary>
        /// False for types outside the stored range and for null slots, including an Instance's
        /// unscaled immutable stats before Assign shares them.
        /// </summary>
        public bool HasStat(StatTypes.EStatType _type)
        {
            return (this.GetStatAt(_type) != null);
        }

        /// <summary>
        /// Initialization allows every write; otherwise the cached table decides. Stats updated
        /// turnwise are writable only while LogicMain reports a turn update in progress. For
        /// example, a mutable turnwise stat in WriteMutable mode is writable during a turn update
        /// and refused outside one.
        /// </summary>
        public bool IsWritingAllowed(StatTypes.EStatType _type)
        {
            return ((this.AccessMode == EAccessMode.Initialization) || (s_IsWritingAllowedCache[(int) this.AccessMode][(int) _type] && (LogicMain.IsInTurnUpdate || (StatTypes.GetStatUpdateType(_type) != StatTypes.EStatUpdateType.Turnwise))));
        }

        /// <summary>
        /// Notifies only for Instance collections in WriteMutable or Initialization mode, only for
        /// types flagged to fire on change, and only when the value differs from the previous
        /// wrapper. The handler is copied to a local before the null check, so a removal between
        /// check and call cannot null it. The broadcast then goes out with no listener required,
        /// carrying the entity taken from the owner as EntityStats.
        /// </summary>
        public void OnValueChanged<T>(IReadonlyStatValue _statValue, T _previousValueWrapper) where T: class, IStatValueWrapper, new()
        {
            if ((this.Type == EType.Instance) && ((this.AccessMode == EAccessMode.WriteMutable) || (this.AccessMode == EAccessMode.Initialization)))
            {
                if (StatTypes.GetFireEventOnChange(_statValue.StatType) && !_statValue.HasEqualValue(_previousValueWrapper))
                {
                    StatValueChangedEventHandler handler = this.m_StatValueChanged;
                    if (handler != null)
                    {
                        handler(_statValue, _previousValueWrapper);
                    }
                    Messenger.Instance.Broadcast(new StatValueChangedEvent(Engine.Helpers.Cast<EntityStats>(this.m_Owner).Entity, _statValue, _previousValueWrapper), SendMode.NoListenerRequired);
                }
            }
        }

        /// <summary>
        /// Resets every existing slot, and only in Initialization mode.
        /// </summary>
        public void Reset()
        {
            if (Engine.Helpers.Verify(this.AccessMode == EAccessMode.Initialization))
            {
                for (int i = 0; i < this.m_StatValues.Length; i++)
                {
                    if (this.m_StatValues[i] != null)
                    {
                        this.m_StatValues[i].Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Each update method checks the mode through Verify and then lets every helper update in
        /// array order. The caller must first set AccessMode to WriteComputed, or to
        /// WriteComputedExplicit for the explicit variant.
        /// </summary>
        public void UpdateComputedFrame(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, float _timeDelta)
        {
            if (Engine.Helpers.Verify((this.AccessMode == EAccessMode.WriteComputed) || (this.AccessMode == EAccessMode.Initialization)))
            {
                for (int i = 0; i < this.m_StatsHelpers.Length; i++)
                {
                    this.m_StatsHelpers[i].UpdateComputedFrame(_stats, _instanceCarrier, _timeDelta);
                }
            }
        }

        public void UpdateComputedTurn(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, int _deltaTurns)
        {
            if (Engine.Helpers.Verify((this.AccessMode == EAccessMode.WriteComputed) || (this.AccessMode == EAccessMode.Initialization)))
            {
                for (int i = 0; i < this.m_StatsHelpers.Length; i++)
                {
                    this.m_StatsHelpers[i].UpdateComputedTurn(_stats, _instanceCarrier, _deltaTurns);
                }
            }
        }

        public void UpdateComputedExplicit(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            if (Engine.Helpers.Verify((this.AccessMode == EAccessMode.WriteComputedExplicit) || (this.AccessMode == EAccessMode.Initialization)))
            {
                for (int i = 0; i < this.m_StatsHelpers.Length; i++)
                {
                    this.m_StatsHelpers[i].UpdateComputedExplicit(_stats, _instanceCarrier);
                }
            }
        }

        /// <summary>
        /// Must be called in WriteMutable mode. It switches to Initialization so the helpers may
        /// write any stat, immutable ones included, and restores WriteMutable once they finish.
        /// </summary>
        public void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier = null)
        {
            if (Engine.Helpers.Verify(this.AccessMode == EAccessMode.WriteMutable))
            {
                this.AccessMode = EAccessMode.Initialization;
                for (int i = 0; i < this.m_StatsHelpers.Length; i++)
                {
                    this.m_StatsHelpers[i].InitializeMutable(_stats, _instanceCarrier);
                }
                this.AccessMode = EAccessMode.WriteMutable;
            }
        }

        /// <summary>
        /// True when any helper contains the type, found by a linear scan of the helpers.
        /// </summary>
        private bool ComputeHasStat(StatTypes.EStatType _type)
        {
            for (int i = 0; i < this.m_StatsHelpers.Length; i++)
            {
                if (this.m_StatsHelpers[i].Contains(_type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bounds-checked lookup where negative indices and those at or past the array size give
        /// null instead of throwing, so types outside every helper's range read as absent.
        /// </summary>
        private IManagedStatValueBase GetStatAt(int _index)
        {
            if ((_index < 0) || (_index >= this.m_ArraySize))
            {
                return null;
            }
            return this.m_StatValues[_index];
        }

        private IManagedStatValueBase GetStatAt(StatTypes.EStatType _statType)
        {
            return this.GetStatAt(this.IndexOf(_statType));
        }

        /// <summary>
        /// For example, with m_MinStatIndex at 11, type 13 maps to slot 2.
        /// </summary>
        private int IndexOf(StatTypes.EStatType _statType)
        {
            return (((int) _statType) - this.m_MinStatIndex);
        }

        /// <summary>
        /// The public setter lets callers enter the modes that the update methods verify; nothing
        /// here restores the previous mode.
        /// </summary>
        public EAccessMode AccessMode
        {
            get
            {
                return this.m_AccessMode;
            }
            set
            {
                this.m_AccessMode = value;
            }
        }

        public EType Type
        {
            get
            {
                return this.m_Type;
            }
        }

        public IReadonlyStatValueCollection Owner
        {
            get
            {
                return this.m_Owner;
            }
        }

        /// <summary>
        /// Forwards the owner's IncrementFactor when the owner is an IInstanceStatValueCollection,
        /// and otherwise returns 0.
        /// </summary>
        public float IncrementFactor
        {
            get
            {
                IInstanceStatValueCollection owner = this.Owner as IInstanceStatValueCollection;
                if (owner != null)
                {
                    return owner.IncrementFactor;
                }
                return 0f;
            }
        }

        /// <summary>
        /// Count is not a mode; it sizes the first dimension of the write-permission table.
        /// </summary>
        public enum EAccessMode
        {
            Initialization,
            WriteMutable,
            WriteComputed,
            WriteComputedExplicit,
            Count
        }

        /// <summary>
        /// Only Instance collections share unscaled immutable stats from their source and raise
        /// change notifications.
        /// </summary>
        public enum EType
        {
            Definition,
            Instance
        }

        public delegate void StatValueChangedEventHandler(IReadonlyStatValue _statValue, IStatValueWrapper _previousValueWrapper);
    }
}
