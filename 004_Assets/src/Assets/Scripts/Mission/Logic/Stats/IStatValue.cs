using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A writable single-value stat. The typed Value_ accessors do no type check, so the caller
    /// must already know the stored type.
    /// </summary>
    public interface IStatValue : IReadonlyStatValueBase, IStatValueBase, IReadonlyStatValue
    {
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        int Value_int { get; set; }
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        float Value_float { get; set; }
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        bool Value_bool { get; set; }
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        string Value_string { get; set; }
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        EntityId Value_EntityId { get; set; }
        /// <summary>
        /// Unchecked value set.  Use this very carefully!
        /// Getting/Setting the wrong value type might throw!
        /// </summary>
        Vector3 Value_Vector3 { get; set; }
        /// <summary>
        /// Unchecked value set.  Number will work for int and float value set.
        /// </summary>
        float Value_number { get; set; }

        /// <summary>
        /// If this method exists out of any other reason than calculations
        /// of action values should use it, the buff system is designed
        /// crap!
        /// </summary>
        /// <returns></returns>
        float GetPayload();

        /// <summary>
        /// Copy operation to be given by contained wrappers.
        /// Only usage of this method is in the cloning of stat values.
        /// Everywhere else, use the CopyFrom() method in the base interface!
        /// </summary>
        /// <param name="_wrapper"></param>
        void CopyFrom(IStatValueWrapper _wrapper);
    }
}
