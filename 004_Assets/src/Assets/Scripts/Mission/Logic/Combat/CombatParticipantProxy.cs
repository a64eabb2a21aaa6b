/*
 * Connects a game entity to its live combat state. The entity's CombatParticipant is found by
 * scanning the CombatController's participants for the one whose Proxy is this component, and that
 * scan only runs while IsInCombat is set. On registration it requests a combat behaviour tree
 * chosen by character type. On unregistration it makes any live participant leave combat.
 * CombatParticipantTreeHolder passes the current participant to its delegate holder's Prepare
 * before each base turn, and passes null after it.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Assets.Scripts.Animation;
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
    using Assets.Scripts.Mission.AI.Helper;
    using Assets.Scripts.Mission.AI.System;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using System;
    using SolraDor.Utils;

    public class CombatParticipantProxy : Component
    {
        // Fields

        private CombatParticipant m_nextTarget;

        public CombatParticipantProxy(IEntity _entity)
            : base(_entity)
        {
            // Set once, from the entity type at construction; it is not re-read later.
            IsPlayer = _entity.Type == EntityTypes.EType.PlayerCharacter;
        }

        // Properties

        public CombatParticipant NextTarget
        {
            get { return this.m_nextTarget; }
            // Every assignment calls Combat_Select for the player, including null or the same
            // target again; NPC proxies only store the value.
            set
            {
                this.m_nextTarget = value;
                if (this.IsPlayer) {
                    LogicMain.LogicInterface.Combat_Select();
                }
            }
        }

        public sealed override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.Participant; }
        }

        public bool IsPlayer { get; private set; }

        public bool IsInCombat { get; set; }

        public Character Character
        {
            get { return Engine.Helpers.Cast<Character>(this.GameEntity); }
        }

        /// <summary>
        /// Returns false outside combat or when no participant matches this proxy; otherwise the
        /// participant's CharacterCondition decides.
        /// </summary>
        public bool CanCombatSkillReact(CharacterCondition.EActionAllowed _action)
        {
            CombatParticipant participant = this.CombatParticipant;
            if (!this.IsInCombat || participant == null) {
                return false;
            }

            CharacterCondition characterCondition = Engine.Helpers.Cast<ICharacterConditionCarrier>(participant.Character.CharacterStateMachines).CharacterCondition;
            return characterCondition.IsActionAllowed(_action);
        }

        public CombatParticipant CombatParticipant
        {
            // Each read walks the participant list again and stops at the first match. It returns
            // null when not in combat or when nothing matches, so callers must check for null.
            get
            {
                CombatParticipant participant = null;
                if (this.IsInCombat) {
                    int combatParticipantCount = CombatController.Instance.ParticipantCount();
                    for (int i = 0; i < combatParticipantCount && participant == null; ++i) {
                        CombatParticipant currentParticipant = CombatController.Instance.GetParticipant(i);
                        if (currentParticipant.Proxy == this) {
                            participant = currentParticipant;
                        }
                    }
                }
                return participant;
            }
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            // The holder returned here is not kept.
            this.RequestBehaviorTreeHolder();
        }

        public override void OnUnregistered()
        {
            // The participant leaves combat before base unregistration, and only while a
            // CombatController is active; the lookup can still give null.
            if (CombatController.IsActive) {
                CombatParticipant participant = this.CombatParticipant;
                if (participant != null) {
                    participant.ExitCombat();
                }
            }
            base.OnUnregistered();
        }

        public IBehaviorTreeHolder RequestBehaviorTreeHolder()
        {
            // NPCs use the combat tree path from their definition and fall back to the default
            // path when it is exactly the empty string; a null path is passed on as is. Every
            // other character, the player included, gets the player tree.
            NpcCharacter npcCharacter = this.Character as NpcCharacter;
            string assetPath = null;

            if (npcCharacter != null) {
                assetPath = npcCharacter.NpcDefinition.Definition.CombatBehaviorTreePath;

                if (assetPath == string.Empty) {
                    assetPath = "AI/BehaviorTrees/Combat/Default";
                }
            }
            else {
                assetPath = "AI/BehaviorTrees/Combat/Player";
            }

            IBehaviorTreeHolder behaviorTreeHolder = Singleton<BehaviorTreeService>.Instance.RequestBehaviorTreeHolder(assetPath, BehaviorTreeCategory.CombatParticipant);
            return behaviorTreeHolder;
        }
    }

    public class CombatParticipantTreeHolder : AbstractTreeHolder
    {
        private CombatParticipantDelegateHolder m_cachedCombatParticipantDelegateHolder;

        public CombatParticipantTreeHolder()
        {
        }

        public override void Init(IDelegateHolder _delegateHolder, string _assetPath)
        {
            this.InitInternal(_delegateHolder, _assetPath, -1);
            // This stays null if the delegate holder is not a CombatParticipantDelegateHolder, and
            // UpdateTurn dereferences it, so Init must be given that type before any turn.
            this.m_cachedCombatParticipantDelegateHolder = _delegateHolder as CombatParticipantDelegateHolder;
        }

        public override void UpdateTurn(ITreeRuntimeData _runtimeData)
        {
            // Runtime data that is not a CombatParticipant reaches Prepare as null; the reset to
            // null after the base turn means no participant is held between turns.
            this.m_cachedCombatParticipantDelegateHolder.Prepare(_runtimeData as CombatParticipant);
            base.UpdateTurn(_runtimeData);
            this.m_cachedCombatParticipantDelegateHolder.Prepare(null);
        }

    }
}
