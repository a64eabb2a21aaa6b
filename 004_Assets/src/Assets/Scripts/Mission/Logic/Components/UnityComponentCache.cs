/*
 * Caches Unity components of the entity's game object on Attach, so other logic reads them through
 * properties instead of repeated lookups, and drops every reference on Detach. Attach also gives
 * the AnimationController the entity's id and attaches it, and for characters sets the
 * NavMeshAgent area mask.
 */
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Debug;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class UnityComponentCache : Component
    {
        private NavMeshAgent m_navMeshAgent;
        private Animator m_animator;
        private AnimationController m_animationController;
        private Transform m_transform;
        private Transform m_headTransform;
        private Collider m_collider;
        private AudioSource m_audioSource;
        private EntityWrapperComponent m_entityWrapper;

        public UnityComponentCache(IEntity _entity)
            : base(_entity)
        {
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            m_navMeshAgent = GameObjectEntity.GameObject.GetComponent<NavMeshAgent>();
            var character = Entity as Character;
            if (character != null)
            {
                // Characters restrict the agent to the areas given by their auto-passable nav mesh
                // layer mask.
                m_navMeshAgent.areaMask = character.GetAutoPassableNavMeshLayerMask();
            }
            m_animator = GameObjectEntity.GameObject.GetComponent<Animator>();
            m_animationController = GameObjectEntity.GameObject.GetComponent<AnimationController>();
            if (m_animationController != null)
            {
                m_animationController.EntityId = Entity.Id;
                m_animationController.Attach();

                // The head bone comes from the controller's own Animator and is looked up only
                // when a controller exists; Unity's GetBoneTransform gives null on non-humanoid
                // rigs.
                m_headTransform = AnimationController.Animator.GetBoneTransform(HumanBodyBones.Head);
            }
            m_transform = GameObjectEntity.GameObject.transform;
            m_collider = GameObjectEntity.GameObject.GetComponent<Collider>();
            m_audioSource = GameObjectEntity.GameObject.GetComponent<AudioSource>();
            m_entityWrapper = GameObjectEntity.GameObject.GetComponent<EntityWrapperComponent>();
        }

        public override void Detach()
        {
            m_navMeshAgent = null;
            m_animator = null;
            // The controller is detached and its entity id reset before the reference is dropped,
            // undoing what Attach set.
            if (m_animationController != null)
            {
                m_animationController.Detach();
                m_animationController.EntityId = EntityId.InvalidId;
            }
            m_animationController = null;
            m_headTransform = null;
            m_transform = null;
            m_collider = null;
            m_audioSource = null;
            m_entityWrapper = null;
        }

        public override sealed int Priority { get { return (int)LogicConstants.ComponentPriorities.UnityComponentCache; } }

        /// <summary>
        /// Every property returns null while detached, and components missing from the game object
        /// also stay null after Attach.
        /// </summary>
        public NavMeshAgent NavMeshAgent { get { return m_navMeshAgent; } }
        public Animator Animator { get { return m_animator; } }
        public AnimationController AnimationController { get { return m_animationController; } }
        public Transform Transform { get { return m_transform; } }
        public Transform HeadTransform { get { return m_headTransform; } }
        public Collider Collider { get { return m_collider; } }
        public AudioSource AudioSource { get { return m_audioSource; } }
        public EntityWrapperComponent EntityWrapper { get { return m_entityWrapper; } }
    }
}
