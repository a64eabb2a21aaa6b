/*
 * Holds triggers in a flat insertion-ordered list and also in per-type buckets indexed by the
 * trigger type's ordinal, so lookups by type avoid a full scan. The flat list may hold the same
 * trigger more than once, while each bucket holds it at most once. Removal takes the trigger from
 * its bucket and every copy from the flat list. Triggers exposes a read-only view of the flat list
 * that reflects later changes.
 */
using SharedBaseLib.Core;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class TriggerSet
    {
        /// <summary>
        /// Every bucket is created up front, so GetTriggersByType never returns null for a type
        /// ordinal below 42.
        /// </summary>
        public TriggerSet()
        {
            m_TriggersAccess = new ReadOnlyCollection<ITrigger>( m_Triggers );

            for( int i = 0; i < m_TriggersByType.Length; ++i )
                m_TriggersByType[i] = new BBList<ITrigger>( 5 );
        }

        /// <summary>
        /// The flat list always gains the trigger; its type bucket gains it only if absent.
        /// </summary>
        public T AddTrigger<T>( T _trigger ) where T : ITrigger
        {
            m_Triggers.Add( _trigger );
            BBList<ITrigger> triggersByType = GetTriggersByType( _trigger.Type );

            if( !triggersByType.Contains( _trigger ) )
                triggersByType.Add( _trigger );

            return _trigger;
        }

        public bool RemoveTrigger( ITrigger _trigger )
        {
            BBList<ITrigger> triggersByType = GetTriggersByType( _trigger.Type );
            // A trigger missing from its bucket counts as absent, and the flat list is left
            // untouched.
            if( !triggersByType.Remove( _trigger ) )
                return false;
            while( m_Triggers.Remove( _trigger ) ) { }
            return true;
        }

        public ReadOnlyCollection<ITrigger> Triggers
        {
            get { return m_TriggersAccess; }
        }

        public BBList<ITrigger> GetTriggersByType( ETriggerType _type )
        {
            return m_TriggersByType[ (int)_type ];
        }

        public bool HasTriggersFromType( ETriggerType _type )
        {
            return GetTriggersByType( _type ).Count > 0;
        }

        public bool HasTrigger( ITrigger _trigger )
        {
            BBList<ITrigger> triggersByType = GetTriggersByType( _trigger.Type );
            return triggersByType.Contains( _trigger );
        }

        /// <summary>
        /// True only if every listed trigger is present; an empty list returns true.
        /// </summary>
        public bool HasTriggers( IList<ITrigger> _triggers )
        {
            for( int i = 0; i < _triggers.Count; ++i )
            {
                ITrigger trigger = _triggers[i];
                if( !HasTrigger( trigger ) )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Only buckets of types present in the flat list are cleared. That covers every filled
        /// bucket, since adds and removes keep both structures in step.
        /// </summary>
        public void Clear()
        {
            for( int i = 0; i < m_Triggers.Count; ++i )
                Engine.Helpers.ClearIfNotEmpty( GetTriggersByType( m_Triggers[i].Type ) );

            Engine.Helpers.ClearIfNotEmpty( m_Triggers );
        }

        private readonly ReadOnlyCollection<ITrigger> m_TriggersAccess;

        /// <summary>
        /// One bucket per trigger type; a type ordinal of 42 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        private readonly BBList<ITrigger>[] m_TriggersByType = new BBList<ITrigger>[42];

        private readonly BBList<ITrigger> m_Triggers = new BBList<ITrigger>( 10 );
    }
}
