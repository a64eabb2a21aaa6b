/*
 * Applies buffs to stat values read from a stat collection, with buffs grouped per definition id
 * and -1 as the global group. A buffed read loads the raw value into a shared static wrapper, lets
 * the global group modify it, then the group of the given id, and returns the wrapper's result.
 * Turn updates are forwarded to every group.
 */
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A collection of buffs that affect the value of stats
    /// </summary>
    public class SuperBuffs
    {
        public SuperBuffs()
        {
        }

        /// <summary>
        /// The static wrappers are shared by all SuperBuffs instances, so the result is read back
        /// straight after GetValue. Calls must not run concurrently, or they would overwrite each
        /// other's value.
        /// </summary>
        public int GetBuffed_int(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            int unuppedValue = _statValueCollection.Get_int(_statType);
            s_StatValueWrapperInt.Int = unuppedValue;
            GetValue(s_StatValueWrapperInt, _statType, _definitionId);
            return s_StatValueWrapperInt.Int;
        }

        public float GetBuffed_float(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            float unuppedValue = _statValueCollection.Get_float(_statType);
            s_StatValueWrapperFloat.Float = unuppedValue;
            GetValue(s_StatValueWrapperFloat, _statType, _definitionId);
            return s_StatValueWrapperFloat.Float;
        }

        public bool GetBuffed_bool(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            bool unuppedValue = _statValueCollection.Get_bool(_statType);
            s_StatValueWrapperBool.Bool = unuppedValue;
            GetValue(s_StatValueWrapperBool, _statType, _definitionId);
            return s_StatValueWrapperBool.Bool;
        }

        /// <summary>
        /// Creates the group for an id on first use. Without an id, the buff goes into the global
        /// group and affects every buffed read.
        /// </summary>
        public void AddBuff(IBuff _buff, int _definitionId = -1)
        {
            BuffsCollection buffsCollection;
            if (!m_BuffsCollections.TryGetValue(_definitionId, out buffsCollection))
            {
                m_BuffsCollections[_definitionId] = buffsCollection = new CachedBuffsCollection(null);
            }

            buffsCollection.AddBuff(_buff);
        }

        /// <summary>
        /// Returns false when the id has no group; otherwise returns the group's own result.
        /// </summary>
        public bool RemoveBuff(IBuff _buff, int _definitionId = -1)
        {
            BuffsCollection buffsCollection;
            if (!m_BuffsCollections.TryGetValue(_definitionId, out buffsCollection))
            {
                return false;
            }

            return buffsCollection.RemoveBuff(_buff);
        }

        /// <summary>
        /// Every group receives the same turn delta, including groups that currently hold no buffs.
        /// </summary>
        public void DoTurnUpdate(int _deltaTurns)
        {
            foreach (BuffsCollection buffsCollection in m_BuffsCollections.Values)
            {
                buffsCollection.DoTurnUpdate(_deltaTurns);
            }
        }

        #region Privates
        /// <summary>
        /// Order matters: global buffs are computed first, and the definition group then sees the
        /// already modified value. For id 7 both groups run in that order. For -1 or any other
        /// negative id only the global group runs, so it is never applied twice.
        /// </summary>
        private void GetValue(IStatValueWrapper _srcValue, StatTypes.EStatType _statType, int _definitionId)
        {
            BuffsCollection buffsCollection;
            if (m_BuffsCollections.TryGetValue(-1, out buffsCollection))
            {
                buffsCollection.ComputeBuffs(_srcValue, _statType);
            }

            if (_definitionId >= 0 && m_BuffsCollections.TryGetValue(_definitionId, out buffsCollection))
            {
                buffsCollection.ComputeBuffs(_srcValue, _statType);
            }
        }
        #endregion Privates

        #region Parameters
        /// <summary>
        /// Keyed by definition id; -1 holds the global group.
        /// </summary>
        private readonly BBDictionary<int, BuffsCollection> m_BuffsCollections = new BBDictionary<int, BuffsCollection>();

        // cached values
        private static readonly StatValueWrapper_Bool s_StatValueWrapperBool = new StatValueWrapper_Bool();
        private static readonly StatValueWrapper_Int s_StatValueWrapperInt = new StatValueWrapper_Int();
        private static readonly StatValueWrapper_Float s_StatValueWrapperFloat = new StatValueWrapper_Float();
        #endregion Parameters
    }
}
