/*
 * Ties a codex pickup in the world to the entity's object-interaction state machine. On activation
 * it reads the GUID from the game object's StorageId, using a fixed GUID when it is blank, and
 * resolves it to a game ID. Data then becomes that codex definition, or null when local storage
 * says the entry is already unlocked. Setting Data drives the machine to Enabled or Disabled. Each
 * state change shows or hides a spawned effect, which is created on the first enable. IsActive
 * marks an interaction in progress, so OnEndInteraction leaves the codex interaction only once per
 * start.
 */
using System;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.Components
{
    using Assets.Scripts.Database;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.Motion.Hotspots;

    using SharedEnvironmentLib.MapData;

    using SolraDor.Utils;

    using UnityEngine;

    public class CodexEntry : Component
    {
        private CodexDefinition m_Data;
        private GameObject m_effectGo;

        public CodexEntry(IEntity _entity) : base(_entity)
        {
            var objectInteraction = this.Entity.Cast<IInteractableObjectStateMachinesCarrier>().InteractableObjectStateMachines.ObjectInteraction;
            // The subscription is made in the constructor, so every later state change updates the
            // effect.
            objectInteraction.StateChanged += this.ObjectInteractionOnStateChanged;

            this.IsActive = false;
        }

        private void ObjectInteractionOnStateChanged(IStateMachine stateMachine, EStateType from, EStateType to)
        {
            // Only Object_Enabled counts as on; any other target state hides the effect.
            bool status = (to == EStateType.Object_Enabled);
            // The effect is spawned lazily at the entity's position on the first enable and reused
            // afterwards.
            if (status && m_effectGo == null)
            {
                m_effectGo = global::Database.EffectHelper.SpawnEffectInWorld(Singleton<GlobalGameIDs>.Instance.m_effectCodex, GameEntity.Position);
            }

            // If the entry was never enabled there is no effect to hide.
            if (m_effectGo != null)
            {
                // particle effects
                EffectParticles particle = m_effectGo.GetComponent<EffectParticles>();

                if (status)
                {
                    particle.On();
                }
                else
                {
                    particle.Off();
                }

                // mesh
                var meshesRenderer = m_effectGo.GetComponentsInChildren<MeshRenderer>();
                foreach (var mesh in meshesRenderer)
                {
                    mesh.enabled = status;
                }
            }
        }

        public string Guid { get; private set; }

        public bool Valid
        {
            get
            {
                return (this.m_Data != null);
            }
        }

        public CodexDefinition Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                this.m_Data = value;

                var targetState = this.Valid ? EStateType.Object_Enabled : EStateType.Object_Disabled;
                var objectInteraction = this.Entity.Cast<IInteractableObjectStateMachinesCarrier>().InteractableObjectStateMachines.ObjectInteraction;

                // When the machine is already in the target state, the handler is called directly,
                // with Invalid as the previous state, so the effect still matches Data.
                if (objectInteraction.CurrentStateType != targetState)
                {
                    objectInteraction.ChangeState(targetState);
                }
                else
                {
                    this.ObjectInteractionOnStateChanged(objectInteraction, EStateType.Invalid, targetState);
                }
            }
        }

        public override void OnUnregistered()
        {
            base.OnUnregistered();
            // The spawned effect is destroyed on unregister, and the field is cleared so a later
            // enable spawns a new one.
            UnityEngine.Object.Destroy(m_effectGo);
            m_effectGo = null;
        }

        public override void OnActivate()
        {
            var storageId = this.GameObject.GetComponent<StorageId>();
            // Trimming makes a whitespace-only GUID count as empty.
            this.Guid = storageId.Guid.Trim();
            
            if (this.Guid == string.Empty)
            {
                this.Guid = "15f235c5-e9ab-445c-9895-f1e0c04dc64b";
            }

            var codexGameId = Main.Instance.GameDB.FindGameIdFromGuid(this.Guid);

            // An unlocked entry gets null Data, which drives the machine to Disabled.
            if (Singleton<LocalStorage>.Instance.CodexEntryIsUnlocked(codexGameId))
            {
                // already unlocked
                this.Data = null;
            }
            else
            {
                this.Data = Main.Instance.GameDB.GetItem<CodexDefinition>(codexGameId);
            }
        }

        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.CodexEntry; }
        }

        public bool IsActive { get; set; }

        public void OnStartInteraction()
        {
            this.IsActive = true;
        }

        public void OnEndInteraction()
        {
            // Without a prior OnStartInteraction this returns early, so repeated end calls do
            // nothing.
            if (!this.IsActive)
                return;

            // The player entity is cast to AssassinCharacter, so this throws for any other player
            // type.
            var ass = (AssassinCharacter) PlayerHelper.Entity;
            Singleton<HotspotService>.Instance.CodexManager.LeaveInteraction(ass, Vector3.zero);
            this.IsActive = false;

        }
    }
}
