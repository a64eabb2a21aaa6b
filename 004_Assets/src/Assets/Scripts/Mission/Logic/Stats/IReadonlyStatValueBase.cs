using System;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   The IReadonlyStatValueBase is the base interface of the StatValue hierarchy.
    ///   Be aware of its restrictions:
    ///   * cannot read or write any values
    ///   * No reflection based stat suport!
    /// </summary>
    public interface IReadonlyStatValueBase
    {
        /// <summary>
        ///   The type of the contained value.
        ///   Using this property is usually a design flaw.
        ///   ValueTypes are given by the json data compiler for InstanceStats read-only. Make sure you know the stat data type for your code.
        /// </summary>
        Type ValueType { get; }

        /// <summary>
        /// Type, unit and category describe what a stat is, not its current value, so they can be
        /// read even where value access is blocked.
        /// </summary>
        StatTypes.EStatType StatType { get; }
        /// <summary>
        /// The unit is stat metadata, kept separate from ValueType, which only gives the storage
        /// type.
        /// </summary>
        StatTypes.EStatUnit Unit { get; }
        /// <summary>
        /// Category groups stat types; it does not say whether the stat may be written.
        /// </summary>
        StatTypes.EStatCategory Category { get; }

        /// <summary>
        ///   compiled data can never be changed.
        /// </summary>
        bool IsImmutable { get; }

        /// <summary>
        ///   game data can be changed, but reverts back to "default" on scene reload.
        /// </summary>
        bool IsMutable { get; }

        /// <summary>
        ///   IsComputed defines if the ReadonlyStatValue has been initialized from a StatsHelper.
        /// </summary>
        bool IsComputed { get; }

        /// <summary>
        ///   IsScaled defines if the StatValue can be scaled by ScaleHelper.
        /// </summary>
        bool IsScaled { get; }

        /// <summary>
        ///   True if the value is the default for given type.
        ///   False if the value has been set.
        /// </summary>
        bool HasDefaultValue { get; }

        /// <summary>
        ///   Compares the value of both StatValues.  This is designed for
        ///   performance and should work equally fine for all underlying
        ///   StatWrapper types.
        /// </summary>
        /// <param name="_other"></param>
        /// <returns></returns>
        bool HasEqualValue(IReadonlyStatValueBase _other);

        /// <summary>
        ///   Backlink to the ValueCollection that this Stat belongs to.
        ///   Null if this stat does not belong to any collection.
        /// </summary>
        StatValueCollection StatValueCollection { get; }

        /// <summary>
        ///   Clones this StatValueBase to a new Instance.
        ///   _newStatValueCollection is the optional container
        ///   that holds this StatValueBase.  Make sure you really
        ///   want to create a new instance, maybe copying a value
        ///   is sufficient!
        /// </summary>
        /// <param name="_newStatValueCollection"></param>
        /// <returns></returns>
        IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection);
    }
}
