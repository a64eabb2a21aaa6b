using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// IStatValueCollection is the interface to the stat values of any entity with stats (GameEntityStats owned by IEntityStats).
    /// </summary>
    public interface IStatValueCollection : IReadonlyStatValueCollection
    {
        /// <summary>
        /// Tries to return the StatValueBase for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IStatValueBase GetStatValueBase(StatTypes.EStatType _statType);

        /// <summary>
        /// Tries to return the StatValue for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IStatValue GetStatValue(StatTypes.EStatType _statType);

        /// <summary>
        /// Tries to return the StatCollectionValue for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IStatCollectionValue GetStatCollectionValue(StatTypes.EStatType _statType);

        /// <summary>
        /// Copies the value of _src to _dst.  _src and _dst must
        /// be of the same type and must exist.
        /// </summary>
        /// <param name="_src"></param>
        /// <param name="_dst"></param>
        void Copy(StatTypes.EStatType _src, StatTypes.EStatType _dst);

        /// <summary>
        /// Sets _value in _dst.  _dst must be a valid float type.
        /// Adding to nonexisting types will fail.
        /// </summary>
        /// <param name="_dst"></param>
        /// <param name="_value"></param>
        void Set_float(StatTypes.EStatType _dst, float _value);

        /// <summary>
        /// Sets _value in _dst.  _dst must be a valid int type.
        /// </summary>
        /// <param name="_dst"></param>
        /// <param name="_value"></param>
        void Set_int(StatTypes.EStatType _dst, int _value);

        /// <summary>
        /// Sets _value in _dst.  _dst must be a valid EntityId type.
        /// </summary>
        /// <param name="_dst"></param>
        /// <param name="_value"></param>
        void Set_EntityId(StatTypes.EStatType _dst, EntityId _value);

        /// <summary>
        /// Sets _value in _dst.  _dst must be a valid bool type.
        /// </summary>
        /// <param name="_dst"></param>
        /// <param name="_value"></param>
        void Set_bool(StatTypes.EStatType _dst, bool _value);

        /// <summary>
        /// Sets _string in _dst.  _dst must be a valid string type.
        /// </summary>
        /// <param name="_dst"></param>
        /// <param name="_string"></param>
        void Set_string(StatTypes.EStatType _dst, string _string);

        /// <summary>
        /// Sets _value in _dst.  _dst must be a valid Vector3 type.
        /// </summary>
        /// <param name="_value"></param>
        /// <param name="_dst"></param>
        void Set_Vector3(StatTypes.EStatType _dst, Vector3 _value);

        /// <summary>
        /// Adds _src to _dst and returns result.  _src and _dst must be a valid float type, but can exist within different ValueCollections.
        /// </summary>
        /// <param name="_src"></param>
        /// <param name="_dst"></param>
        /// <returns></returns>
        float AddFloat(StatTypes.EStatType _dst, StatTypes.EStatType _src);

        /// <summary>
        /// Adds _src to _dst and returns result.  _dst must be a valid float type.
        /// </summary>
        /// <param name="_src"></param>
        /// <param name="_dst"></param>
        /// <returns></returns>
        float AddFloat(StatTypes.EStatType _dst, float _value);

        /// <summary>
        /// Adds _src to _dst and returns result.  _src and _dst must be a valid int type, but can exist within different ValueCollections.
        /// </summary>
        /// <param name="_src"></param>
        /// <param name="_dst"></param>
        /// <returns></returns>
        int AddInt(StatTypes.EStatType _dst, StatTypes.EStatType _src);

        /// <summary>
        /// Adds _src to _dst and returns result.  _dst must be a valid int type.
        /// </summary>
        /// <param name="_src"></param>
        /// <param name="_dst"></param>
        /// <returns></returns>
        int AddInt(StatTypes.EStatType _dst, int _value);

        /// <summary>
        /// Returns true if stat _type exists and the stat value IsWritingAllowed ().
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        bool IsWritingAllowed(StatTypes.EStatType _type);
    }
}
