/*
 * Reads stat values from a wrapped read-only collection and can pass them through an
 * ISuperBuffStats that is active only for one scoped call. Each public getter that takes buff
 * stats calls Apply. Apply installs those buff stats as m_SuperBuffStats on the owner and returns
 * the one nested handle. The using block then disposes the handle, which restores the previous
 * buff stats from a stack. While buff stats are set, float, int and bool reads go to the buff
 * object together with the raw collection and m_DefinitionId. When none are set, and for all
 * string and EntityId reads, the raw collection is read directly.
 */
using System;

namespace Assets.Scripts.Mission.Logic.Stats {
	public class BuffedReadonlyStatValueCollection {
		readonly IReadonlyStatValueCollection m_StatValueCollection;
		readonly int m_DefinitionId;
		readonly BuffedStatsCollectionHandle m_BuffedStatsCollectionHandle;
		/// <summary>
		/// Buff stats currently in effect. This is null when no scope is open or when the open
		/// scope applied null, and only the nested handle sets and restores it.
		/// </summary>
		ISuperBuffStats m_SuperBuffStats;

		public BuffedReadonlyStatValueCollection(IReadonlyStatValueCollection _statValueCollection, int _definitionId) {
			m_StatValueCollection = _statValueCollection;
			m_DefinitionId = _definitionId;
			// One handle per collection is reused for every Apply, and nesting works through its
			// stack rather than through separate objects.
			m_BuffedStatsCollectionHandle = new BuffedStatsCollectionHandle(this);
		}

		/// <summary>
		/// Callers must dispose the returned handle once per Apply and in reverse order of the
		/// Apply calls, because Dispose pops whatever was pushed last.
		/// </summary>
		public IBuffedStatsCollectionHandle Apply(ISuperBuffStats _superBuffStats) {
			return m_BuffedStatsCollectionHandle.Apply(_superBuffStats);
		}

		/// <summary>
		/// A null carrier applies null, so reads inside that scope return unbuffed values.
		/// </summary>
		public IBuffedStatsCollectionHandle Apply(ISuperBuffsStatsCarrier _superBuffsStatsCarrier) {
			return Apply(_superBuffsStatsCarrier?.SuperBuffStats);
		}

		public bool Get_bool(StatTypes.EStatType _statType, ISuperBuffStats _superBuffStats) {
			// The using block disposes after the value is read, so the previous buff stats come
			// back even if the read throws.
			using(Apply(_superBuffStats)) {
				return Get_bool(_statType);
			}
		}

		public bool Get_bool(StatTypes.EStatType _statType, ISuperBuffsStatsCarrier _superBuffsStatsCarrier) {
			return Get_bool(_statType, _superBuffsStatsCarrier?.SuperBuffStats);
		}

		public float Get_float(StatTypes.EStatType _statType, ISuperBuffStats _superBuffStats) {
			using(Apply(_superBuffStats)) {
				return Get_float(_statType);
			}
		}

		public float Get_float(StatTypes.EStatType _statType, ISuperBuffsStatsCarrier _superBuffsStatsCarrier) {
			return Get_float(_statType, _superBuffsStatsCarrier?.SuperBuffStats);
		}

		public int Get_int(StatTypes.EStatType _statType, ISuperBuffStats _superBuffStats) {
			using(Apply(_superBuffStats)) {
				return Get_int(_statType);
			}
		}

		public int Get_int(StatTypes.EStatType _statType, ISuperBuffsStatsCarrier _superBuffsStatsCarrier) {
			return Get_int(_statType, _superBuffsStatsCarrier?.SuperBuffStats);
		}

		public string Get_String(StatTypes.EStatType _statType, ISuperBuffStats _superBuffStats) {
			using(Apply(_superBuffStats)) {
				return Get_String(_statType);
			}
		}

		public string Get_String(StatTypes.EStatType _statType, ISuperBuffsStatsCarrier _superBuffsStatsCarrier) {
			return Get_String(_statType, _superBuffsStatsCarrier?.SuperBuffStats);
		}

		public bool HasStat(StatTypes.EStatType _type) {
			return m_StatValueCollection.HasStat(_type);
		}

		float Get_float(StatTypes.EStatType _src) {
			// With no buff stats open this returns the collection's value unchanged; with buff
			// stats open, the buff object computes the result from that same collection and the
			// definition id.
			return m_SuperBuffStats == null ? m_StatValueCollection.Get_float(_src) : m_SuperBuffStats.GetBuffed_float(_src, m_StatValueCollection, m_DefinitionId);
		}

		int Get_int(StatTypes.EStatType _src) {
			return m_SuperBuffStats == null ? m_StatValueCollection.Get_int(_src) : m_SuperBuffStats.GetBuffed_int(_src, m_StatValueCollection, m_DefinitionId);
		}

		bool Get_bool(StatTypes.EStatType _src) {
			return m_SuperBuffStats == null ? m_StatValueCollection.Get_bool(_src) : m_SuperBuffStats.GetBuffed_bool(_src, m_StatValueCollection, m_DefinitionId);
		}

		EntityId Get_EntityId(StatTypes.EStatType _src) {
			return m_StatValueCollection.Get_EntityId(_src);
		}

		string Get_String(StatTypes.EStatType _src) {
			// String reads ignore any active buff stats.
			return m_StatValueCollection.Get_String(_src);
		}

		class BuffedStatsCollectionHandle : IDisposable, IBuffedStatsCollectionHandle {
			readonly BuffedReadonlyStatValueCollection m_Owner;
			readonly System.Collections.Generic.Stack<ISuperBuffStats> 
				m_SuperBuffStatsStack = new System.Collections.Generic.Stack<ISuperBuffStats>();

			public BuffedStatsCollectionHandle(BuffedReadonlyStatValueCollection _owner) {
				m_Owner = _owner;
			}

			public BuffedStatsCollectionHandle Apply(ISuperBuffStats _superBuffStats) {
				// The previous value is pushed before it is overwritten. If A is applied and then
				// B, ending B's scope restores A, and ending A's scope restores null.
				m_SuperBuffStatsStack.Push(m_Owner.m_SuperBuffStats);
				m_Owner.m_SuperBuffStats = _superBuffStats;
				return this;
			}

			public void Dispose() {
				// Pop throws on an empty stack, so calling Dispose without a matching Apply is an
				// error.
				m_Owner.m_SuperBuffStats = m_SuperBuffStatsStack.Pop();
			}

			public bool Get_bool(StatTypes.EStatType _statType) {
				return m_Owner.Get_bool(_statType);
			}

			public float Get_float(StatTypes.EStatType _statType) {
				return m_Owner.Get_float(_statType);
			}

			public int Get_int(StatTypes.EStatType _statType) {
				return m_Owner.Get_int(_statType);
			}

			public string Get_String(StatTypes.EStatType _statType) {
				return m_Owner.Get_String(_statType);
			}

			public bool HasStat(StatTypes.EStatType _statType) {
				return m_Owner.HasStat(_statType);
			}

			public BuffedReadonlyStatValueCollection StatValueCollection {
				get { return m_Owner; }
			}
		}

	}
}
