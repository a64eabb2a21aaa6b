using Assets.Scripts.Engine;
using SharedBaseLib.Core;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A simple Buff generator that can wrap other buff generators inside one. what happens is that when the <c>MakeBuffs</c> is called, the actual buffs instanciations will be delegated to the wrapped generators
    /// </summary>
    public class WrappingBuffGenerator : IBuffGenerator
    {
        /// <summary>
        /// The wrapped generators are called in the order given. An empty set yields an empty
        /// result.
        /// </summary>
        private readonly BBList<IBuffGenerator> m_BuffGenerators;

        /// <summary>
        /// Instantiates a wrapping buff generator given a set of buff generators to wrap
        /// </summary>
        /// <param name="_buffGenerators"></param>
        public WrappingBuffGenerator(IEnumerable<IBuffGenerator> _buffGenerators)
        {
            m_BuffGenerators = new BBList<IBuffGenerator>(_buffGenerators);
        }

        /// <summary>
        /// One scratch list is shared by every wrapper instance. Each wrapped generator fills it,
        /// and its contents are copied into _result before the next generator overwrites it.
        /// </summary>
        private static readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();

        /// <summary>
        /// The buffs instanciations are handled by the wrapped buff generators
        /// In other words, the same buff generator can still be used, and all its features (such as inversion) are still available, however this time the generation is deferred until this wrapper gets called
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="_creator"></param>
        /// <param name="_targetEntity"></param>
        /// <param name="_doInversion"></param>
        public void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity, bool _doInversion)
        {
            BuffGenerator.ForceList(this, ref _result);

            // Runs after ForceList, so the clear acts on the list ForceList leaves. The result
            // holds only this call's buffs.
            _result.ClearIfNotEmpty();
            for (int i = 0; i < m_BuffGenerators.Count; ++i)
            {
                // On every call, the wrapper's predicate replaces whatever predicate each wrapped
                // generator had, even when the wrapper's predicate is null.
                m_BuffGenerators[i].IsActivePredicate = IsActivePredicate;
                m_BuffGenerators[i].MakeBuffs(s_BuffList, _creator, _targetEntity, _doInversion);

                _result.AddRange(s_BuffList);
            }
        }

        /// <summary>
        /// The buffs instanciations are handled by the wrapped buff generators
        /// In other words, the same buff generator can still be used, and all its features (such as inversion) are still available, however this time the generation is deferred until this wrapper gets called
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="_creator"></param>
        /// <param name="_targetEntity"></param>
        public void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity)
        {
            // When no flag is given, inversion is on.
            MakeBuffs(_result, _creator, _targetEntity, true);
        }

        /// <summary>
        /// A predicate that allows to specify which buffs are 'active'. Any buff that fails the predicate should not be instatiated
        /// </summary>
        public Func<IEntity, IBuff, bool> IsActivePredicate { get; set; }
    }
}
