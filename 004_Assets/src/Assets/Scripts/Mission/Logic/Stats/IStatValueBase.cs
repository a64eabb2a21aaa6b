using System;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   A IStatValueBase is the base interface of the stat value hierarchy.
    ///   Make sure to check out the restrictions:
    ///   * No reflection based stat support!
    /// </summary>
    public interface IStatValueBase : IReadonlyStatValueBase
    {
        /// <summary>
        ///   true if value operations (write access) are allowed on this instance.
        ///   false if write operations on the value of any type would throw or would not be stored on stat instance.
        /// </summary>
        bool IsWritingAllowed { get; }

        /// <summary>
        ///   General buff interface on stat value base.
        ///   Restrictions are equal that of the underlying containers:
        ///   * No write access to compiled data
        /// </summary>
        void ApplyBuff(IBuff _buff, IEntity _entity, float _payload);

        /// <summary>
        ///   Copies a readonly value from _other.
        ///   _other must have the exact same ValueType as this!
        /// </summary>
        /// <param name="_other"></param>
        void CopyFrom(IReadonlyStatValueBase _other);

        /// <summary>
        ///   Defines the internal value type of enum class inside of the StatValue.
        ///   Use of this property is optional, exceptions with the given useful information
        ///   will be thrown on missusage.
        /// 
        ///   The purpose is that for some stats, the stat wrapper
        ///   can not provide data type information, as it does not hold
        ///   specific enum class information.  For example, for
        ///   StatValueCollectionEnum.ValueType or StatValueEnum.ValueType
        ///   only provide the information that an enum value is used.  But
        ///   not which type of enum.  For that we use this property.
        /// </summary>
        Type EnumValueType { get; }
    }
}
