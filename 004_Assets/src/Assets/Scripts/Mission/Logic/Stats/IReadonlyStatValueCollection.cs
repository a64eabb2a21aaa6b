using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   The IReadonlyStatValueCollection is an abstract interface for the readonly access of mixed stat types.
    ///   It blocks any write operations and any deep generalization and lets you read, independent of the underlying stat value type.
    ///   Inject this interface everywhere you need readonly access to stats.
    /// </summary>
    public interface IReadonlyStatValueCollection
    {
        /// <summary>
        ///   Tries to return the readonly StatValueBase for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IReadonlyStatValueBase GetReadonlyStatValueBase(StatTypes.EStatType _statType);

        /// <summary>
        ///   Tries to return the readonly StatValue for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IReadonlyStatValue GetReadonlyStatValue(StatTypes.EStatType _statType);

        /// <summary>
        ///   Tries to return the readonly StatCollectionValue for _statType or null if not exists.
        /// </summary>
        /// <param name="_statType"></param>
        /// <returns></returns>
        IReadonlyStatCollectionValue GetReadonlyStatCollectionValue(StatTypes.EStatType _statType);

        /// <summary>
        ///   Returns the float value for _src.  _src must be a valid float value.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        float Get_float(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns the integer value for _src.  _src must be a valid int value.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        int Get_int(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns the EntityId value for _src.  _src must be a valid entity id.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        EntityId Get_EntityId(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns the bool value for _src.  _src must be a valid bool value.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        bool Get_bool(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns the vector3 value for _src.  _src must be a valid vector3 value.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        Vector3 Get_Vector3(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns the string value for _src.  _src must be a valid string value.
        /// </summary>
        /// <param name="_src"></param>
        /// <returns></returns>
        string Get_String(StatTypes.EStatType _src);

        /// <summary>
        ///   Returns true if _type exists and has a value that is not the default.
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        bool HasStat(StatTypes.EStatType _type);
    }
}
