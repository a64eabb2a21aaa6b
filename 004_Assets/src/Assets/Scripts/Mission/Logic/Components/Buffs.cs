/*
 * Keeps an entity's buffs in a collection that calls InvokeBuffEvent with the buff and a removed
 * flag. That handler broadcasts a BuffEvent on the global messenger and then raises OnBuffEvent
 * locally. Adding a buff can also have side effects: it notifies the character-condition state
 * machine when the buff's definition asks for it, and it schedules an explicit stats update for
 * explicitly updated stats. A shredded enemy is counted in the mission result. Turn updates go to
 * the collection before the base turn update, and the query and removal members forward to the
 * collection.
 */
using System;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.Components
{
    using System.Collections.ObjectModel;

    using static Assets.Scripts.Mission.Definitions.BuffData;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.Stats;
    using Assets.Scripts.Mission.UI.LogicInterface;

    using SolraDor.Debug;
    using SolraDor.Messenger;
    using SolraDor.Utils;

    public class Buffs : TurnUpdateableComponent
    {
        public delegate void BuffEventHandler(BuffEvent _event);

        private readonly BuffsCollection m_Buffs;

        public Buffs(IEntity _entity)
            : base(_entity)
        {
            // The collection gets InvokeBuffEvent as its callback, so changes made inside it come
            // out as events of this component.
            m_Buffs = new BuffsCollection(this.InvokeBuffEvent);
        }

        public event BuffEventHandler OnBuffEvent;

        public override void OnRegistered()
        {
            base.OnRegistered();
            // The component becomes active as soon as it is registered with its entity.
            this.IsActive = true;
        }

        public sealed override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.Buffs; }
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            // The profiling span covers both the collection update and the base update, and Stop
            // must pair with this Start.
            Profiling.Start("Buffs::DoTurnUpdate()", float.MaxValue);
            // Buff durations are advanced before base.DoTurnUpdate runs.
            this.m_Buffs.DoTurnUpdate(_deltaTurns);

            base.DoTurnUpdate(_deltaTurns);
            Profiling.Stop();
        }

        public IBuff AddBuff(IBuff _buff)
        {
            this.m_Buffs.AddBuff(_buff);

            // The definition lookup may return null, in which case no condition change is
            // triggered.
            IBuffDefinition m_Definition = Helpers.GetDefinition(_buff.Type);
            if (m_Definition != null && m_Definition.TriggerCharacterConditionChange)
                this.Entity.Cast<IBuffsCarrier>().TriggerCharacterConditionChange();

            // Only stats whose update type is Explicit need a scheduled update. An Invalid stat
            // type skips the lookup entirely.
            if (_buff.StatType != StatTypes.EStatType.Invalid && StatTypes.GetStatUpdateType(_buff.StatType) == StatTypes.EStatUpdateType.Explicit)
            {
                this.Entity.Cast<IEntityStatsCarrier>().EntityStats.ScheduleExplicitStatsUpdate();
            }

            // Each shredded buff added to an enemy character counts once, so adding it twice
            // counts the enemy twice.
            if (this.Entity is EnemyCharacter && _buff.Type == EBuffType.Shredded)
            {
                LogicMain.MissionResult.IncreaseEnemiesShreddedCount();
            }

            // Returns the same buff instance that was passed in.
            return _buff;
        }

        public bool RemoveBuff(IBuff _buff)
        {
            return this.m_Buffs.RemoveBuff(_buff);
        }

        /// <summary>
        /// Removes at most _maxCountToRemove buffs of the stat type and returns whatever the
        /// collection reports.
        /// </summary>
        public bool RemoveBuffs(StatTypes.EStatType _statType, int _maxCountToRemove)
        {
            return this.m_Buffs.RemoveBuffs(_statType, _maxCountToRemove);
        }

        public bool RemoveBuffs(EBuffType _buffType, int _maxCountToRemove)
        {
            return this.m_Buffs.RemoveBuffs(_buffType, _maxCountToRemove);
        }

        public bool RemoveBuffs(Predicate<IBuff> _predicate, int _maxCountToRemove)
        {
            return this.m_Buffs.RemoveBuffs(_predicate, _maxCountToRemove);
        }

        public bool HasBuffs(StatTypes.EStatType _statType)
        {
            return this.m_Buffs.HasBuffs(_statType);
        }

        public bool HasBuffs(EBuffType _buffType)
        {
            return this.m_Buffs.HasBuffs(_buffType);
        }

        public int GetLatestBuffDurationEnd(EBuffType _buffType)
        {
            return this.m_Buffs.GetLatestBuffDurationEnd(_buffType);
        }

        public int GetLatestBuffDurationEnd(StatTypes.EStatType _statType)
        {
            return this.m_Buffs.GetLatestBuffDurationEnd(_statType);
        }

        public ReadOnlyCollection<IBuff> SortedBuffs
        {
            get
            {
                return this.m_Buffs.SortedBuffs;
            }
        }

        private void Clear()
        {
            this.m_Buffs.Clear();
        }

        private void InvokeBuffEvent(IBuff _buff, bool _removed)
        {
            // The event carries the owning entity's Id and whether the buff was removed or added.
            BuffEvent buffEvent = new BuffEvent(_buff, this.Entity.Id, _removed);
            // Sent in a mode that does not require any listener to exist.
            Messenger.Instance.Broadcast(buffEvent, SendMode.NoListenerRequired);

            // Copying to a local before the null check means a handler unsubscribed in between
            // cannot cause a null invocation.
            BuffEventHandler onBuffEvent = this.OnBuffEvent;
            if (onBuffEvent != null)
            {
                onBuffEvent(buffEvent);
            }
        }
    }
}
