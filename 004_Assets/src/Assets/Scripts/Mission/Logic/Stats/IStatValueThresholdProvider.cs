/*
 * Generic contract that supplies a threshold wrapper for a clamped stat value and can duplicate
 * itself.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public interface IStatValueThresholdProvider<T> where T : class, IStatValueWrapper, IComparable<T>, new()
    {
        T GetThreshold(StatValueClamped<T> _statValue);

        IStatValueThresholdProvider<T> Clone();
    }
}
