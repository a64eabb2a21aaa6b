/*
 * Drives highlight mode for a player character's vision. Turning it on enables the "EagleVision"
 * post effect on the player when the graphics card supports it, then sets a base-layer highlight
 * mode on every GameEntity the entity manager holds. Turning it off does the same with the
 * inactive rule set. AddEntity and RemoveEntity maintain a set of ids that get the Objective mode
 * ahead of the category rules. While registered, the component also highlights each newly
 * registered entity according to the PlayerVision state machine's current state, so entities that
 * appear mid-mode match the rest.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.System;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using AcierProtocol;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Selection;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class Vision : Component
    {
        /// <summary>
        /// Last applied on/off state. Activate(Boolean) compares against it to skip repeat calls,
        /// and AddEntity/RemoveEntity use it to choose the mode for a single entity. It is reset to
        /// false on unregister.
        /// </summary>
        bool m_active;

        public Vision(IEntity _entity)
            : base(_entity)
        {
        }

        /// <summary>
        /// Ids treated as objectives. SetEntityHighlight checks this set before any category rule,
        /// so these entities get Objective regardless of their type.
        /// </summary>
        readonly BBList<EntityId> m_relevantEntities = new BBList<EntityId>();

        public override void OnRegistered()
        {
            base.OnRegistered();
            // Subscribes the one-argument SetEntityHighlight overload, so each entity registered
            // later is highlighted from the live vision state. OnUnregistered removes the same
            // handler.
            LogicMain.EntityManager.OnEntityRegistered += SetEntityHighlight;
        }

        public override void OnUnregistered()
        {
            m_relevantEntities.Clear();
            m_active = false;
            LogicMain.EntityManager.OnEntityRegistered -= SetEntityHighlight;
            base.OnUnregistered();
        }

        public PlayerCharacter PlayerCharacter
        {
            get
            {
                // Direct cast: it throws InvalidCastException if the owning entity is not a
                // PlayerCharacter.
                return (PlayerCharacter)Entity;
            }
        }

        public override Int32 Priority
        {
            get
            {
                return 17;
            }
        }

        public void Activate()
        {
            // Syncs with the state machine. It activates only when PlayerVision's current state is
            // PlayerVision_EagleEye and deactivates for any other state.
            Activate(PlayerCharacter.PlayerCharacterStateMachines.PlayerVision.CurrentStateType == EStateType.PlayerVision_EagleEye);
        }

        public void AddEntity(EntityId _id)
        {
            m_relevantEntities.Add(_id);
            // Re-applies the highlight at once. While active, the added entity switches to
            // Objective immediately instead of waiting for the next Activate.
            SetEntityHighlight(m_active, _id.GameEntity);
        }

        public void RemoveEntity(EntityId _id)
        {
            // Invalid ids are ignored here, while AddEntity adds without this check.
            if (!_id.IsValid)
            {
                return;
            }

            m_relevantEntities.Remove(_id);
            // Once removed, the entity falls back to its category-based mode if active, or to the
            // inactive mode otherwise.
            SetEntityHighlight(m_active, _id.GameEntity);
        }

        public Boolean IsRelevant(EntityId _id)
        {
            return m_relevantEntities.Contains(_id);
        }

        public void Activate(Boolean _activate)
        {
            // Repeating the current value neither toggles the effect again nor rescans all
            // entities.
            if (m_active == _activate)
            {
                // nothing to do
                return;
            }

            m_active = _activate;
            // When the effect is unsupported, only the entity highlights change.
            Boolean postEffectSupported = CombinedPostEffect.IsSupported();
            // only try to enable the effect if the graphic card supports it
            if (postEffectSupported)
            {
                IEffectsCarrier effectsCarrier = PlayerCharacter;
                if (effectsCarrier != null)
                    SetEffectEnabled(effectsCarrier, "EagleVision", _activate);
            }

            // The count is read once, then every GameEntity is visited by index and re-highlighted
            // with the new state.
            for (Int32 i = 0, count = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.GameEntity); i < count; i++)
            {
                GameEntity gameEntity = LogicMain.EntityManager.GetEntity<GameEntity>(EntityTypes.EType.GameEntity, i);
                SetEntityHighlight(_activate, gameEntity);
            }
        }

        static void SetEffectEnabled(IEffectsCarrier _entity, String _effect, Boolean _enabled)
        {
            if (_enabled)
                _entity.Effects.OnEffectOn(_effect);
            else
                _entity.Effects.OnEffectOff(_effect);
        }

        /// <summary>
        /// OnEntityRegistered handler. It reads the vision state machine rather than m_active.
        /// Entities that are not IHighlightCarrier become null through 'as' and are skipped by the
        /// null check in the two-argument overload.
        /// </summary>
        void SetEntityHighlight(IEntity _entity)
        {
            SetEntityHighlight(PlayerCharacter.PlayerCharacterStateMachines.PlayerVision.CurrentStateType == EStateType.PlayerVision_EagleEye, _entity as IHighlightCarrier);
        }

        /// <summary>
        /// Maps an NPC's category to a mode: Protector, PuppetTarget and CivilianTaker give
        /// Friendly, and Neutral gives Enemy. A null NPC or any other category gives Off.
        /// </summary>
        private Highlight.ESelectionMode NpcMode(NpcCharacter _npc)
        {
            if (_npc != null)
            {
                switch (_npc.NpcDefinition.Definition.Category)
                {
                    case ENpcCategory.Protector:
                    case ENpcCategory.PuppetTarget:
                    case ENpcCategory.CivilianTaker:
                        return Highlight.ESelectionMode.Friendly;
                    case ENpcCategory.Neutral:
                        return Highlight.ESelectionMode.Enemy;
                    default:
                        break;
                }
            }
            return Highlight.ESelectionMode.Off;
        }

        /// <summary>
        /// Key gives Friendly and Hideout gives Hiding. Interactable gives Friendly only for the
        /// EliteInformation, Information and Recruit subcategories. Other subcategories break out,
        /// and every other category or a null object ends at Off.
        /// </summary>
        private Highlight.ESelectionMode IoMode(InteractableObject _io)
        {
            if (_io != null)
            {
                switch (_io.InteractableObjectDefinition.Definition.Category)
                {
                    case EObjectCategory.Key:
                        return Highlight.ESelectionMode.Friendly;

                    case EObjectCategory.Hideout:
                        return Highlight.ESelectionMode.Hiding;
                    case EObjectCategory.Interactable:
                        switch (_io.InteractableObjectDefinition.Definition.SubCategory)
                        {
                            case EObjectSubCategory.EliteInformation:
                            case EObjectSubCategory.Information:
                            case EObjectSubCategory.Recruit:
                                return Highlight.ESelectionMode.Friendly;
                        }
                        break;
                }
            }
            return Highlight.ESelectionMode.Off;
        }

        /// <summary>
        /// Sets the Base highlight layer. When active, a relevant id gives Objective. Otherwise the
        /// first matching type decides the mode: InteractableObject, then NpcCharacter, then
        /// StaticObject, and any other type stays Off. The player and bench-sitting crowd overrides
        /// then apply last, above even Objective. When inactive, only some interactable objects
        /// stay lit.
        /// </summary>
        void SetEntityHighlight(Boolean _activate, IHighlightCarrier _entity)
        {
            if (_entity != null)
            {
                if (_activate)
                {

                    Highlight.ESelectionMode mode = Highlight.ESelectionMode.Off;

                    // collect objects to highlight
                    if (m_relevantEntities.Contains(_entity.Id))
                    {
                        mode = Highlight.ESelectionMode.Objective;
                    }
                    else
                    {
                        InteractableObject io = _entity as InteractableObject;
                        if (io != null)
                        {
                            mode = IoMode(io);
                        }
                        else
                        {
                            NpcCharacter npc = _entity as NpcCharacter;
                            if (npc != null)
                            {
                                mode = NpcMode(npc);
                            }
                            else
                            {
                                StaticObject so = _entity as StaticObject;
                                if (so != null)
                                {
                                    // A StaticObject counts as an objective only when its
                                    // highlight effect type is GlyphBehaviour.
                                    mode = (_entity.Highlight.HightlightEffectType == typeof(GlyphBehaviour)) ? Highlight.ESelectionMode.Objective : Highlight.ESelectionMode.Off;
                                }
                            }

                        }
                    }

                   
                    // overwrite all fields for our player
                    if (_entity is IAvatarDefinitionCarrier)
                    {
                        PlayerCharacter pc = _entity as PlayerCharacter;
                        if (pc != null)
                        {
                            mode =  Highlight.ESelectionMode.Friendly;
                        }
                    }

                    // A crowd character keeps its NpcMode result unless its CharacterCondition is
                    // OnBench, either current or scheduled, in which case it becomes Friendly.
                    if(_entity is ICrowdCharacterStatsCarrier)
                    {
                        CrowdCharacter cc = _entity as CrowdCharacter;

                        CharacterCondition condition = Engine.Helpers.Cast<ICharacterConditionCarrier>(cc.CharacterStateMachines).CharacterCondition;

                        if (condition.IsCurrentOrScheduled(EStateType.CharacterCondition_OnBench))
                        { 
                            mode = Highlight.ESelectionMode.Friendly;
                        }
                        
                    }
                   
                    _entity.Highlight.SetMode(Highlight.EHighlightLayer.Base, mode);
                }
                else
                {
                    // Inactive rules: only Key and Distraction interactable objects are set On,
                    // and everything else is set Off.
                    Highlight.ESelectionMode mode = Highlight.ESelectionMode.Off;
                    InteractableObject io = _entity as InteractableObject;
                    if (io != null)
                    {
                        switch (io.InteractableObjectDefinition.Definition.Category)
                        {
                            case EObjectCategory.Key:
                            case EObjectCategory.Distraction:
                                mode = Highlight.ESelectionMode.On;
                                break;
                        }
                    }
                    _entity.Highlight.SetMode(Highlight.EHighlightLayer.Base, mode);
                }
            }
        }
    }
}
