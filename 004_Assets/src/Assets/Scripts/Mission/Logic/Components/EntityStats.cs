/*
 * Keeps an entity's stat values in one StatValueCollection and exposes typed getters, setters and
 * adders that forward to it. Registration fills the collection from the entity definition's stats
 * in Initialization mode. Activation computes the frame, turn and explicit groups once, applying
 * the entity's running buffs after each group. After that, every frame recomputes framewise stats,
 * plus explicit stats when ScheduleExplicitStatsUpdate has set the dirty flag. Every turn
 * recomputes turnwise stats. Each update switches AccessMode to a computed-write mode around its
 * work and sets WriteMutable again afterwards.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
  using Assets.Scripts.Mission.Logic.StateMachines;
  using Assets.Scripts.Mission.Logic.Stats;
  using UnityEngine;

  public abstract class EntityStats : TurnAndFrameUpdateableComponent, IInstanceCarrier, IInstanceStatValueCollection, IEntityStats
  {
    // *:*:*:*  CAREFUL: MUST NOT DEPEND ON ANY RUNTIME OR ASSET DATA.   *:*:*:* 
    // *:*:*:*  IT MUST BECOME AVAILABLE WITHOUT A SCENE BEING INSTANTIATED.   *:*:*:* 
    public static readonly IStatsHelper[] StatsHelpers = { EntityStatsHelper.Instance };

    /// <summary>
    /// This is the single store that every public getter and setter forwards to. It is built with
    /// the helpers supplied by the subclass and with this component as its owner.
    /// </summary>
    private readonly StatValueCollection m_StatValueCollection;

    /// <summary>
    /// The base value is 0; subclasses may override it.
    /// </summary>
    public virtual float IncrementFactor { get { return 0.0f; } }

    /// <summary>
    /// The flag is set by ScheduleExplicitStatsUpdate and cleared at the start of
    /// UpdateComputedStatsExplicit. It is checked once per frame update.
    /// </summary>
    public bool ExplicitStatsAreDirty { get; private set; }

    protected EntityStats(IEntity _entity, IStatsHelper[] _helpers) 
      : base(_entity)
    {
      m_StatValueCollection = new StatValueCollection(_helpers, StatValueCollection.EType.Instance, this);
    }

    public override int Priority
    {
      get
      {
        return (int)LogicConstants.ComponentPriorities.EntityStats;
      }
    }

    public override void OnRegistered()
    {
      base.OnRegistered();

      IsActive = true;

      // Definition values are assigned in Initialization mode, then the collection is left in
      // WriteMutable.
      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.Initialization;
      m_StatValueCollection.Assign(Entity.Definition.EntityDefinition.StatValueCollection);
      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
    }

    public override void OnActivate()
    {
      // Mutable values are set up first. The computed groups then run in the order frame, turn,
      // explicit, each followed by the buffs of its update type. The whole pass runs in
      // Initialization mode, not in the WriteComputed modes the regular updates use.
      m_StatValueCollection.InitializeMutable(this, this);

      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.Initialization;

      // The deltas are the base component's time and turns since the last update.
      m_StatValueCollection.UpdateComputedFrame(this, this, TimeSinceFrameUpdate);
      ApplyBuffs(StatTypes.EStatUpdateType.Framewise);

      m_StatValueCollection.UpdateComputedTurn(this, this, TurnsSinceTurnUpdate);
      ApplyBuffs(StatTypes.EStatUpdateType.Turnwise);

      // The explicit pass and its buffs run twice, as in UpdateComputedStatsExplicit; keep both
      // places in step.
      m_StatValueCollection.UpdateComputedExplicit(this, this);
      ApplyBuffs(StatTypes.EStatUpdateType.Explicit);
      m_StatValueCollection.UpdateComputedExplicit(this, this);
      ApplyBuffs(StatTypes.EStatUpdateType.Explicit);

      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
    }

    public void AddListener(StatValueCollection.StatValueChangedEventHandler _listener)
    {
      m_StatValueCollection.StatValueChanged += _listener;
    }

    public void RemoveListener(StatValueCollection.StatValueChangedEventHandler _listener)
    {
      m_StatValueCollection.StatValueChanged -= _listener;
    }

    public void Copy(StatTypes.EStatType _src, StatTypes.EStatType _dst)
    {
      m_StatValueCollection.Copy(_src, _dst);
    }

    public void Set_float(StatTypes.EStatType _dst, float _value)
    {
      m_StatValueCollection.Set_float(_dst, _value);
    }

    public void Set_int(StatTypes.EStatType _dst, int _value)
    {
      m_StatValueCollection.Set_int(_dst, _value);
    }

    public void Set_EntityId(StatTypes.EStatType _dst, EntityId _value)
    {
      m_StatValueCollection.Set_EntityId(_dst, _value);
    }

    public void Set_bool(StatTypes.EStatType _dst, bool _value)
    {
      m_StatValueCollection.Set_bool(_dst, _value);
    }

    public void Set_string(StatTypes.EStatType _dst, string _value)
    {
      m_StatValueCollection.Set_string(_dst, _value);
    }

    public void Set_Vector3(StatTypes.EStatType _dst, Vector3 _value)
    {
      m_StatValueCollection.Set_Vector3(_dst, _value);
    }

    public void Set(StatTypes.EStatType _dst, int _value)
    {
      Set_int(_dst, _value);
    }

    public void Set(StatTypes.EStatType _dst, Vector3 _value)
    {
      Set_Vector3(_dst, _value);
    }

    public void Set(StatTypes.EStatType _dst, bool _value)
    {
      Set_bool(_dst, _value);
    }

    /// <summary>
    /// The typed getter for T: int, float, bool, Vector3, EntityId or string.
    /// </summary>
    public T Get<T>(StatTypes.EStatType _src)
    {
      object value;
      // The getter is picked by a runtime type check. Any T not listed falls through to
      // Get_String, so the final cast throws unless T can hold a string. For example, Get<double>
      // casts a string to double and throws. Value results are boxed before the cast.
      if (typeof(T) == typeof(int)) value = Get_int(_src);
      else if (typeof(T) == typeof(float)) value = Get_float(_src);
      else if (typeof(T) == typeof(bool)) value = Get_bool(_src);
      else if (typeof(T) == typeof(Vector3)) value = Get_Vector3(_src);
      else if (typeof(T) == typeof(EntityId)) value = Get_EntityId(_src);
      else value = Get_String(_src);
      return (T)value;
    }

    public float Get_float(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_float(_src);
    }

    public int Get_int(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_int(_src);
    }

    public EntityId Get_EntityId(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_EntityId(_src);
    }

    public bool Get_bool(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_bool(_src);
    }

    public Vector3 Get_Vector3(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_Vector3(_src);
    }

    public string Get_String(StatTypes.EStatType _src)
    {
      return m_StatValueCollection.Get_String(_src);
    }

    public float AddFloat(StatTypes.EStatType _dst, StatTypes.EStatType _src)
    {
      return m_StatValueCollection.AddFloat(_dst, _src);
    }

    public float AddFloat(StatTypes.EStatType _dst, float _value)
    {
      return m_StatValueCollection.AddFloat(_dst, _value);
    }

    public int AddInt(StatTypes.EStatType _dst, StatTypes.EStatType _src)
    {
      return m_StatValueCollection.AddInt(_dst, _src);
    }

    public int AddInt(StatTypes.EStatType _dst, int _value)
    {
      return m_StatValueCollection.AddInt(_dst, _value);
    }

    public IReadonlyStatValueBase GetReadonlyStatValueBase(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetReadonlyStatValueBase(_statType);
    }

    public IReadonlyStatValue GetReadonlyStatValue(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetReadonlyStatValue(_statType);
    }

    public IReadonlyStatCollectionValue GetReadonlyStatCollectionValue(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetReadonlyStatCollectionValue(_statType);
    }

    public IStatValueBase GetStatValueBase(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetStatValueBase(_statType);
    }

    public IStatValue GetStatValue(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetStatValue(_statType);
    }

    public IStatCollectionValue GetStatCollectionValue(StatTypes.EStatType _statType)
    {
      return m_StatValueCollection.GetStatCollectionValue(_statType);
    }

    public bool HasStat(StatTypes.EStatType _type)
    {
      return m_StatValueCollection.HasStat(_type);
    }

    public bool IsWritingAllowed(StatTypes.EStatType _type)
    {
      return m_StatValueCollection.IsWritingAllowed(_type);
    }

    /// <summary>
    /// This only marks the stats; the recompute happens at the next DoFrameUpdate.
    /// </summary>
    public void ScheduleExplicitStatsUpdate()
    {
      ExplicitStatsAreDirty = true;
    }

    #region FrameAndTurnUpdateableComponent

    /// <summary>
    /// Sealed, with a fixed order: framewise stats first, then explicit stats if dirty, then the
    /// base update.
    /// </summary>
    public sealed override void DoFrameUpdate(float _timeDelta)
    {
      SolraDor.Debug.Profiling.Start("EntityStats::DoFrameUpdate()", float.MaxValue);

      UpdateComputedStatsFrame(_timeDelta);

      if (ExplicitStatsAreDirty == true)
        UpdateComputedStatsExplicit();

      base.DoFrameUpdate(_timeDelta);

      SolraDor.Debug.Profiling.Stop();
    }

    public override void DoTurnUpdate(int _deltaTurns)
    {
      SolraDor.Debug.Profiling.Start("EntityStats::DoTurnUpdate()", float.MaxValue);

      UpdateComputedStatsTurn(_deltaTurns);
      base.DoTurnUpdate(_deltaTurns);

      SolraDor.Debug.Profiling.Stop();
    }

    #endregion

    public void UpdateComputedStatsExplicit()
    {
      // The flag is cleared before computing, so a ScheduleExplicitStatsUpdate call made during
      // this update leaves it set for the next frame.
      ExplicitStatsAreDirty = false;

      // Explicit recomputes use WriteComputedExplicit, not the WriteComputed mode of the frame and
      // turn passes.
      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteComputedExplicit;

      m_StatValueCollection.UpdateComputedExplicit(this, this);
      ApplyBuffs(StatTypes.EStatUpdateType.Explicit);

      m_StatValueCollection.UpdateComputedExplicit(this, this);
      ApplyBuffs(StatTypes.EStatUpdateType.Explicit);

      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
    }

    // ************ private ******************************************************************************
    #region private

    private void UpdateComputedStatsFrame(float _timeDelta)
    {
      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteComputed;

      m_StatValueCollection.UpdateComputedFrame(this, this, _timeDelta);

      ApplyBuffs(StatTypes.EStatUpdateType.Framewise);

      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
    }

    private void UpdateComputedStatsTurn(int _deltaTurns)
    {
      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteComputed;

      m_StatValueCollection.UpdateComputedTurn(this, this, _deltaTurns);

      ApplyBuffs(StatTypes.EStatUpdateType.Turnwise);

      m_StatValueCollection.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
    }

    /// <summary>
    /// Does nothing for entities that are not IBuffsCarrier. It walks SortedBuffs in order,
    /// skipping buffs that are not running or that belong to another update type.
    /// </summary>
    private void ApplyBuffs(StatTypes.EStatUpdateType _updateType)
    {
      var buffsCarrier = Entity as IBuffsCarrier;

      if (buffsCarrier != null)
      {
        IBuff buff = null;
        IStatValueBase statValueBase = null;
        // These are start markers: a buff whose stat type or priority differs from them reads a
        // fresh payload.
        var lastActiveBuffAffectedStatType = StatTypes.EStatType.Invalid;
        var lastActiveBuffPriority = int.MinValue;
        var statValuePayload = 0.0f;

        // only running buffs of the requested update type are applied
        for (var buffIdx = 0; buffIdx < buffsCarrier.Buffs.SortedBuffs.Count; ++buffIdx)
        {
          buff = buffsCarrier.Buffs.SortedBuffs[buffIdx];

          if (!buff.IsRunning)
            continue;

          var updateType = StatTypes.GetStatUpdateType(buff.StatType);

          if (updateType != _updateType)
            continue;

          statValueBase = m_StatValueCollection.GetStatValueBase(buff.StatType);

          var statValue = statValueBase as IStatValue;

          // Stats that are not IStatValue get a payload of 0, and the markers are left unchanged.
          if (statValue == null)
            statValuePayload = 0.0f;
          else
          {
            // The payload is re-read only when the stat type or priority changes from the previous
            // applied buff. For example, two consecutive priority-5 buffs on stat S both receive
            // the payload read before the first one applied. A following priority-6 buff on S
            // reads S again.
            if (buff.StatType != lastActiveBuffAffectedStatType || buff.Priority != lastActiveBuffPriority)
            {
              statValuePayload = statValue.GetPayload();

              lastActiveBuffAffectedStatType = buff.StatType;
              lastActiveBuffPriority = buff.Priority;
            }
          }

          statValueBase.ApplyBuff(buff, Entity, statValuePayload);
        }
      }
    }

    #endregion
  }
}
