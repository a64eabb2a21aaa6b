/*
 * Abstract base for character entities. Its constructor adds a head icon, a selection icon, buffs,
 * state machines built by a subclass-supplied factory, a weapon handler cache, effects and
 * appearance. Subclasses provide the definition and the stats, and EntityStats forwards to
 * CharacterStats.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Selection;
using SolraDor.Utils.Extensions;
using System;
using UnityEngine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class Character :
        GameEntity,
        IBuffsCarrier,
        ICharacterAppearanceCarrier,
        ICharacterStatsCarrier,
        ICharacterDefinitionCarrier,
        IEffectsCarrier,
        ICharacterStateMachinesCarrier,
        IHeadIconCarrier,
        IStateMachinesCarrier,
        IWeaponHandlerCacheCarrier,
        ISelectionIconCarrier
    {
        protected Character(Func<IEntity, Assets.Scripts.Mission.Logic.Components.StateMachines> _stateMachinesGenerator)
        {
            HeadIcon = AddComponent<HeadIcon>();
            SelectionIcon = AddComponent<SelectionIcon>();
            Buffs = AddComponent<Buffs>();
            // The factory receives this object while the base constructor is still running.
            // Derived constructors have not run yet, so their fields are still unset when the
            // state machines are built.
            StateMachines = AddComponent<Assets.Scripts.Mission.Logic.Components.StateMachines>(_stateMachinesGenerator.Invoke(this));
            WeaponHandlerCache = AddComponent<WeaponHandlerCache>();
            Effects = AddComponent<Effects>();
            CharacterAppearance = AddComponent<CharacterAppearance>();
        }

        #region IEntityStatsCarrier

        public override EntityStats EntityStats
        {
            get
            {
                // Forwards to the abstract CharacterStats, so each subclass's stats also serve as
                // its entity stats.
                return CharacterStats;
            }
        }

        #endregion

        public abstract CharacterDefinition CharacterDefinition { get; }
        public abstract CharacterStats CharacterStats { get; }
        public HeadIcon HeadIcon { get; private set; }
        public SelectionIcon SelectionIcon { get; private set; }
        public Buffs Buffs { get; private set; }

        public Assets.Scripts.Mission.Logic.Components.StateMachines StateMachines { get; private set; }
        /// <summary>
        /// The cast throws InvalidCastException if the factory built state machines that do not
        /// derive from CharacterStateMachines.
        /// </summary>
        public CharacterStateMachines CharacterStateMachines
        {
            get
            {
                return (CharacterStateMachines)StateMachines;
            }
        }

        public WeaponHandlerCache WeaponHandlerCache { get; private set; }
        public Effects Effects { get; private set; }
        public CharacterAppearance CharacterAppearance { get; private set; }
    }
}
