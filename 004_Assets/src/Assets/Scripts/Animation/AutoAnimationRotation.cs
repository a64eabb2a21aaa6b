/*
 * Rotates a game entity through the base class's interpolation and writes the interpolated
 * Rotation to the entity every frame. In fire-and-forget mode, Start also stops the entity's
 * navigation agent and turns off its own rotation, and finishing restores the saved flag.
 * AutoAnimationRotationToTarget sets From from the entity's current or next rotation. It then
 * recomputes To each frame to face a position provider.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using SolraDor.Debug;
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class AutoAnimationRotation : AutoRotationInterpolation
    {
        public AutoAnimationRotation(IGameEntity _entity)
        {
            m_entity = _entity;
            AutoStop = true;
        }

        /// <summary>
        /// When false, UpdateFrameInternal never reports completion, even after the interpolation
        /// finishes and Exit has run.
        /// </summary>
        public bool AutoStop { get; set; }

        public override void Start()
        {
            base.Start();

            // Enter runs automatically only in fire-and-forget mode. Otherwise the caller must
            // pair Enter and Exit.
            if (FireAndForget)
            {
                Enter();
            }
        }

        public void Enter()
        {
            if (m_entity.IsValid && m_entity.IsAttached)
            {
                // The agent's flag is saved before it is cleared so that Exit can restore it.
                m_agentAutoRotate = m_entity.UnityComponentCache.AnimationController.Agent.updateRotation;
                m_entity.UnityComponentCache.AnimationController.Agent.Stop();
                m_entity.UnityComponentCache.AnimationController.Agent.updateRotation = false;
            }
        }

        public void Exit()
        {
            // Restores the saved flag only while updateRotation is still off. If something else
            // turned it back on, it is left alone.
            if (m_entity.IsValid && m_entity.IsAttached && !m_entity.UnityComponentCache.AnimationController.Agent.updateRotation)
            {
                m_entity.UnityComponentCache.AnimationController.Agent.updateRotation = m_agentAutoRotate;
            }
        }

        protected override bool UpdateFrameInternal(float _gameTimeDelta)
        {
            // An invalid entity ends the update at once and reports done, without writing a
            // rotation.
            if (!m_entity.IsValid)
            {
                return true;
            }

            bool ret = base.UpdateFrameInternal(_gameTimeDelta);

            m_entity.Rotation = Rotation;

            if (ret && FireAndForget)
            {
                Exit();
            }

            // Completion is reported only when the base step finished and AutoStop is set.
            return ret && AutoStop;
        }

        protected readonly IGameEntity m_entity;
        bool m_agentAutoRotate;
    }

    public class AutoAnimationRotationToTarget : AutoAnimationRotation
    {
        public AutoAnimationRotationToTarget(IGameEntity _entity, bool _onlyXZ, IPositionProvider _targetPositionEntity) : base(_entity)
        {
            m_TargetPositionEntity = _targetPositionEntity;
            m_onlyXZ = _onlyXZ;
        }

        public AutoAnimationRotationToTarget(IGameEntity _entity, IPositionProvider _targetPositionEntity) : this(_entity, true, _targetPositionEntity) { }

        public override void Start()
        {
            base.Start();
            
            // An attached entity starts from the animation controller's NextRotation. An
            // unattached one starts from its current Rotation.
            From = !m_entity.IsAttached ? m_entity.Rotation : m_entity.UnityComponentCache.AnimationController.NextRotation;

            UpdateTargetRotation();
        }

        private void UpdateTargetRotation()
        {
            var difference = m_TargetPositionEntity.Position - m_entity.Position;
            if (m_onlyXZ)
            {
                // Dropping the height difference keeps the rotation about the vertical axis, so
                // the entity turns without tilting.
                difference.y = 0;
            }
            To = Quaternion.LookRotation(difference);
        }

        protected override bool UpdateFrameInternal(float _gameTimeDelta)
        {
            if(!m_entity.IsValid)
            {
                return true;
            }

            var targetEntity = m_TargetPositionEntity as IEntity;
            // Only a provider that is also an IEntity can end the rotation early by becoming
            // invalid. Other providers are tracked until the base finishes.
            if(targetEntity != null && !targetEntity.IsValid)
            {
                if (FireAndForget)
                {
                    Exit();
                }
                return true;
            }

            // The target is refreshed before each base step so a moving target is followed.
            UpdateTargetRotation();
            
            return base.UpdateFrameInternal(_gameTimeDelta);
        }

        protected readonly IPositionProvider m_TargetPositionEntity;
        protected readonly bool m_onlyXZ;
    }
}
