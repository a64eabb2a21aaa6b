/*
 * Keeps the buffs on one owner, raises an event on each add and each removal, and folds matching
 * buffs into stat reads. Adding a buff only marks the list for resorting. Sorting by the buffs'
 * own CompareTo happens later, before a turn update and before a result list is filled.
 * DoTurnUpdate drops buffs that have stopped running, while the public removal methods abort each
 * buff first. GetBuffed_* copies the raw value into a static wrapper shared by all instances, and
 * ComputeBuffs then lets each buff for that stat change it. CachedBuffsCollection adds an index by
 * stat type, so lookups by stat type skip scanning the whole list.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Stats {
	public class BuffsCollection {
		public delegate void BuffEventHandler(IBuff _buff, bool _removed);

		/// <summary>
		/// Backing list. It is in CompareTo order only after SortIfNeeded has run while
		/// m_DirtySorting was set.
		/// </summary>
		readonly BBList<IBuff> m_Buffs = new BBList<IBuff>();
		readonly ReadOnlyCollection<IBuff> m_BuffAccess;
		readonly BuffEventHandler m_BuffEventHandler;
		bool m_DirtySorting;

		public BuffsCollection(BuffEventHandler _buffEventHandler) {
			// The read-only wrapper views m_Buffs directly, so SortedBuffs shows later changes
			// without copying.
			m_BuffAccess = new ReadOnlyCollection<IBuff>(m_Buffs);
			m_BuffEventHandler = _buffEventHandler;
		}

		public void DoTurnUpdate(int _deltaTurns) {
			SortIfNeeded();
			// A removal shifts later entries down, so --i revisits the same index. Buffs removed
			// here get no Abort call, unlike in RemoveBuff.
			for(var i = 0; i < m_Buffs.Count; i++) {
				var buff = m_Buffs[i];
				if(!buff.IsRunning) {
					RemoveBuffAtInternal(i);
					InvokeBuffEvent(buff, true);
					--i;
				} 
				else
				{
					// The count goes up once per running Frightened or Fleeing buff on each call,
					// so two such buffs add two.
					if (buff.Type == EBuffType.Frightened
					    || buff.Type == EBuffType.Fleeing)
					{
						LogicMain.MissionResult.IncreaseFrightenedTurnCount();
					}
				}
			}
		}

		void SortIfNeeded() {
			if(!m_DirtySorting) return;
			m_Buffs.Sort((left, right) => left.CompareTo(right));
			m_DirtySorting = false;
		}

		/// <summary>
		/// Scratch objects shared by every instance. Each GetBuffed_* call overwrites them, so
		/// their contents hold only until the next such call.
		/// </summary>
		static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();
		static readonly StatValueWrapper_Bool s_StatValueWrapperBool = new StatValueWrapper_Bool();
		static readonly StatValueWrapper_Int s_StatValueWrapperInt = new StatValueWrapper_Int();
		static readonly StatValueWrapper_Float s_StatValueWrapperFloat = new StatValueWrapper_Float();

		public IBuff AddBuff(IBuff _buff) {
			AddBuffInternal(_buff);
			InvokeBuffEvent(_buff, false);
			// Sorting is deferred, so the event handler sees the buff before the list is resorted.
			m_DirtySorting = true;
			return _buff;
		}

		public bool RemoveBuff(IBuff _buff) {
			var removed = RemoveBuffInternal(_buff);
			// Abort and the event happen only when the buff was actually in the list.
			if(removed) {
				_buff.Abort();
				InvokeBuffEvent(_buff, true);
			}
			return removed;
		}

		public bool RemoveBuffs(StatTypes.EStatType _statType, int _maxCountToRemove) {
			var removedAnythingAtAll = false;
			// maxLoop counts removals, so a limit of 0 or less removes nothing. --i cancels the
			// index step after RemoveAt shifts later buffs down. Each buff is aborted before it
			// leaves the list, and the event fires afterwards.
			for(int i = 0, maxLoop = 0; i < m_Buffs.Count && maxLoop < _maxCountToRemove; ++i) {
				if(m_Buffs[i].StatType != _statType) continue;
				var buff = m_Buffs[i];
				buff.Abort();
				RemoveBuffAtInternal(i);
				--i;
				removedAnythingAtAll = true;
				InvokeBuffEvent(buff, true);
				++maxLoop;
			}
			return removedAnythingAtAll;
		}

		public bool RemoveBuffs(EBuffType _buffType, int _maxCountToRemove) {
			var removedAnythingAtAll = false;
			for(int i = 0, maxLoop = 0; i < m_Buffs.Count && maxLoop < _maxCountToRemove; ++i) {
				if(m_Buffs[i].Type != _buffType) continue;
				var buff = m_Buffs[i];
				buff.Abort();
				RemoveBuffAtInternal(i);
				--i;
				removedAnythingAtAll = true;
				InvokeBuffEvent(buff, true);
				++maxLoop;
			}
			return removedAnythingAtAll;
		}

		public bool RemoveBuffs(System.Predicate<IBuff> _predicate, int _maxCountToRemove) {
			var removedAnythingAtAll = false;
			for(int i = 0, maxLoop = 0; i < m_Buffs.Count && maxLoop < _maxCountToRemove; ++i) {
				if(!_predicate.Invoke(m_Buffs[i])) continue;
				var buff = m_Buffs[i];
				buff.Abort();
				RemoveBuffAtInternal(i);
				--i;
				removedAnythingAtAll = true;
				InvokeBuffEvent(buff, true);
				++maxLoop;
			}
			return removedAnythingAtAll;
		}

		public virtual bool HasBuffs(StatTypes.EStatType _statType) {
			for(var i = 0; i < m_Buffs.Count; ++i) {
				if(m_Buffs[i].StatType == _statType) return true;
			}
			return false;
		}

		public virtual bool HasBuffs(EBuffType _buffType) {
			for(var i = 0; i < m_Buffs.Count; ++i) {
				if(m_Buffs[i].Type == _buffType) return true;
			}
			return false;
		}

		public virtual bool GetBuffs(StatTypes.EStatType _statType, BBList<IBuff> _result) {
			var foundSth = false;
			// A null result makes this an existence test: nothing is cleared or sorted, and the
			// loop stops at the first match.
			if(_result != null) {
				_result.ClearIfNotEmpty();
				SortIfNeeded();
			}
			for(var i = 0; i < m_Buffs.Count; i++) {
				if(m_Buffs[i].StatType != _statType) continue;
				foundSth = true;
				if(_result == null) break;
				_result.Add(m_Buffs[i]);
			}
			return foundSth;
		}

		public virtual bool GetBuffs(EBuffType _buffType, BBList<IBuff> _result) {
			var foundSth = false;
			if(_result != null) {
				_result.ClearIfNotEmpty();
				SortIfNeeded();
			}
			for(var i = 0; i < m_Buffs.Count; i++) {
				if(m_Buffs[i].Type != _buffType) continue;
				foundSth = true;
				if(_result == null) break;
				_result.Add(m_Buffs[i]);
			}
			return foundSth;
		}

		public int GetLatestBuffDurationEnd(StatTypes.EStatType _statType) {
			var latestEnd = 0;
			for(var i = 0; i < m_Buffs.Count; ++i) {
				if(m_Buffs[i].StatType != _statType) continue;
				// Any infinite match returns int.MaxValue at once. Otherwise the latest StartTurn
				// + TurnDuration wins: buffs ending at 3 + 2 = 5 and 4 + 4 = 8 give 8, and no
				// match gives 0.
				if(m_Buffs[i].DurationType == EBuffDurationType.Infinite) return int.MaxValue;
				latestEnd = System.Math.Max(latestEnd, m_Buffs[i].TurnDuration + m_Buffs[i].StartTurn);
			}
			return latestEnd;
		}

		public int GetLatestBuffDurationEnd(EBuffType _buffType) {
			var latestEnd = 0;
			for(var i = 0; i < m_Buffs.Count; ++i) {
				if(m_Buffs[i].Type != _buffType) continue;
				if(m_Buffs[i].DurationType == EBuffDurationType.Infinite) return int.MaxValue;
				latestEnd = System.Math.Max(latestEnd, m_Buffs[i].TurnDuration + m_Buffs[i].StartTurn);
			}
			return latestEnd;
		}

		public int GetBuffed_int(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection) {
			var sourceVal = _statValueCollection.Get_int(_statType);
			s_StatValueWrapperInt.Int = sourceVal;
			ComputeBuffs(s_StatValueWrapperInt, _statType);
			// The result is read back from the shared wrapper, which ComputeBuffs changed in
			// place.
			return s_StatValueWrapperInt.Int;
		}

		public float GetBuffed_float(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection) {
			var sourceVal = _statValueCollection.Get_float(_statType);
			s_StatValueWrapperFloat.Float = sourceVal;
			ComputeBuffs(s_StatValueWrapperFloat, _statType);
			return s_StatValueWrapperFloat.Float;
		}

		public bool GetBuffed_bool(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection) {
			var sourceVal = _statValueCollection.Get_bool(_statType);
			s_StatValueWrapperBool.Bool = sourceVal;
			ComputeBuffs(s_StatValueWrapperBool, _statType);
			return s_StatValueWrapperBool.Bool;
		}

		public void ComputeBuffs(IStatValueWrapper _sourceValue, StatTypes.EStatType _statType) {
			// With no matching buff, the wrapper keeps the raw value.
			if(!GetBuffs(_statType, s_BuffList)) return;
			var currNumber = 0.0f;
			var prio = int.MinValue;
			for(var i = 0; i < s_BuffList.Count; i++) {
				var buff = (BuffBase) s_BuffList[i];
				// currNumber is the value at the start of each run of buffs with equal Priority,
				// so every buff in a run computes against the same reference. With a base of 10,
				// two priority-0 buffs both get 10 even if the first one changes the value. A
				// following priority-1 buff gets the value left after both. Wrappers that are not
				// INumberStatValueWrapper give 0.
				if(buff.Priority != prio) {
					currNumber = (_sourceValue as INumberStatValueWrapper)?.Number ?? 0.0f;
					prio = buff.Priority;
				}
				buff.Compute(_sourceValue, currNumber);
			}
		}

		public virtual void Clear() {
			// The base clear keeps buffs whose duration type is Infinite.
			ClearInternal(true);
		}

		public ReadOnlyCollection<IBuff> SortedBuffs {
			get { return m_BuffAccess; }
		}

		protected IBuff GetBuffAt(int _idx) {
			return m_Buffs[_idx];
		}

		protected virtual void AddBuffInternal(IBuff _buff) {
			m_Buffs.Add(_buff);
		}

		protected virtual bool RemoveBuffInternal(IBuff _buff) {
			return m_Buffs.Remove(_buff);
		}

		protected virtual void RemoveBuffAtInternal(int _idx) {
			m_Buffs.RemoveAt(_idx);
		}

		protected void ClearInternal(bool _keepInfiniteBuffs) {
			// The loop walks a copy because entries are removed from m_Buffs while it runs.
			// Removal goes straight to m_Buffs, not through RemoveBuffInternal.
			var buffs = m_Buffs.ToList();
			for(var i = 0; i < buffs.Count; ++i) {
				var buff = buffs[i];
				if(!_keepInfiniteBuffs || buff.DurationType != EBuffDurationType.Infinite) {
					m_Buffs.Remove(buff);
					buff.Abort();
					InvokeBuffEvent(buff, true);
				}
			}
		}

		void InvokeBuffEvent(IBuff _buff, bool _removed) {
			m_BuffEventHandler?.Invoke(_buff, _removed);
		}
	}

	public class CachedBuffsCollection : BuffsCollection {
		/// <summary>
		/// Index from stat type (as int) to the buffs of that type, in the order they were added.
		/// The overridden add and remove hooks keep it in step with the main list.
		/// </summary>
		readonly BBDictionary<int, BBList<IBuff>> m_BuffCache = new BBDictionary<int, BBList<IBuff>>();

		public CachedBuffsCollection(BuffEventHandler _buffEventHandler) : base(_buffEventHandler) {}

		protected override void AddBuffInternal(IBuff _buff) {
			base.AddBuffInternal(_buff);
			BBList<IBuff> buffList;
			if(!m_BuffCache.TryGetValue((int)_buff.StatType, out buffList))
				m_BuffCache[(int) _buff.StatType] = buffList = new BBList<IBuff>();
			buffList.Add(_buff);
		}

		protected override void RemoveBuffAtInternal(int _idx) {
			var buff = GetBuffAt(_idx);
			// The indexer expects an entry for the buff's stat type, which AddBuffInternal
			// creates.
			var buffList = m_BuffCache[(int) buff.StatType];
			buffList.Remove(buff);
			base.RemoveBuffAtInternal(_idx);
		}

		protected override bool RemoveBuffInternal(IBuff _buff) {
			BBList<IBuff> buffList;
			// The index is checked first, so a buff missing from it is reported as not removed,
			// even if it is in the main list.
			if(!m_BuffCache.TryGetValue((int)_buff.StatType, out buffList)) return false;
			if(!buffList.Remove(_buff)) return false;
			return base.RemoveBuffInternal(_buff);
		}

		public override bool HasBuffs(StatTypes.EStatType _statType) {
			BBList<IBuff> buffList;
			return m_BuffCache.TryGetValue((int) _statType, out buffList) && buffList.Count > 0;
		}

		/// <summary>
		/// Returns the indexed buffs in insertion order and does not call SortIfNeeded.
		/// </summary>
		public override bool GetBuffs(StatTypes.EStatType _statType, BBList<IBuff> _result) {
			if(_result != null) _result.ClearIfNotEmpty();
			BBList<IBuff> resultBuffList;
			if(m_BuffCache.TryGetValue((int) _statType, out resultBuffList)) {
				if(_result != null && resultBuffList.Count > 0) _result.AddRange(resultBuffList);
				return resultBuffList.Count > 0;
			}
			return false;
		}

		public override void Clear() {
			// The index is emptied first because ClearInternal removes from the main list
			// directly. Passing false also removes Infinite buffs.
			m_BuffCache.Clear();
			ClearInternal(false);
		}
	}
}
