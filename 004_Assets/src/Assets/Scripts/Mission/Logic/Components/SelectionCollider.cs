/*
 * Resizes an entity's selection capsule collider according to its distance from the main camera,
 * so the radius grows as the entity gets farther away. Attach looks for a child object named
 * SelectionCollider, caches its CapsuleCollider and sizes it at once. Each turn update then
 * resizes it again, and Detach drops the cached collider. If there is no such child, the resizing
 * does nothing.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using Assets.Scripts.Mission.Logic;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Component that keeps the selection collider working.
    /// </summary>
    public class SelectionCollider : TurnUpdateableComponent
    {
        GameObjectEntity m_gameobjectEntity = null;
        UnityEngine.CapsuleCollider m_capsuleCollider = null;
        /// <summary>
        /// Camera distances below 4 or above 20 are clamped, so the radius changes only across this
        /// 16-unit band.
        /// </summary>
        readonly float m_distanceMin = 4f;
        readonly float m_distanceMax = 20f;
        /// <summary>
        /// Radius range mapped onto that band: 0.4 at the near end and 0.9 at the far end.
        /// </summary>
        readonly float m_scaleMin = 0.4f;
        readonly float m_scaleMax = 0.9f;
        /// <summary>
        /// The computed radius is snapped to multiples of this step.
        /// </summary>
        readonly float m_step = 0.05f;

        /// <summary>
        /// Selection collider component constructor.
        /// </summary>
        public SelectionCollider(IGameObjectEntity _entity)
            : base(_entity)
        {
            m_gameobjectEntity = Entity.Cast<GameObjectEntity>();
        }


        /// <summary>
        /// Specifies the update priority.
        /// </summary>
        public sealed override int Priority
        {
            get
            {
                return (int)LogicConstants.ComponentPriorities.SelectionCollider;
            }
        }

        /// <summary>
        /// Called when the component is registered.
        /// </summary>
        public override void OnRegistered()
        {
            base.OnRegistered();
            // The component stays inactive until Attach has looked up the collider.
            IsActive = false;
        }

        /// <summary>
        /// Attach the selection collider component.
        /// </summary>
        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);
            IsActive = true;

            var selectionColliderGameObject = m_gameobjectEntity.GameObject.FindChildByName("SelectionCollider");
            if ( selectionColliderGameObject != null )
            {
               m_capsuleCollider = selectionColliderGameObject.GetComponent<UnityEngine.CapsuleCollider>();
            }
            UpdateColliderRadius();
        }

        /// <summary>
        /// Detaches the component.
        /// </summary>
        public override void Detach()
        {
            base.Detach();
            m_capsuleCollider = null;
            IsActive = false;
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            SolraDor.Debug.Profiling.Start("SelectionCollider.DoTurnUpdate", float.MaxValue);
            UpdateColliderRadius();
            base.DoTurnUpdate(_deltaTurns);
            SolraDor.Debug.Profiling.Stop();
        }

        public void UpdateColliderRadius()
        {
            if (m_capsuleCollider != null)
            {
                UnityEngine.Vector3 distCamToSelColl = m_gameobjectEntity.Position - UnityEngine.Camera.main.transform.position;
                float distValue = UnityEngine.Mathf.Clamp(distCamToSelColl.magnitude, m_distanceMin, m_distanceMax) - m_distanceMin;
                distValue /= (m_distanceMax - m_distanceMin);
                distValue = UnityEngine.Mathf.Clamp01(distValue);
                // The distance is mapped linearly onto the radius range and then rounded to the
                // step. For example, a distance of 10 gives (10-4)/16 = 0.375, then 0.4 +
                // 0.375*0.5 = 0.5875, then 0.5875/0.05 = 11.75, which rounds to 12, giving a
                // radius of 0.6.
                var selectionColliderScale = UnityEngine.Mathf.Round((m_scaleMin + distValue * (m_scaleMax - m_scaleMin)) / m_step) * m_step;
                // The radius is written only when it differs from the snapped value by more than
                // half a step, so a collider already at that value is left untouched.
                if (UnityEngine.Mathf.Abs(m_capsuleCollider.radius - selectionColliderScale) > m_step * 0.5f)
                {
                    m_capsuleCollider.radius = selectionColliderScale;
                }
            }
        }
    }
}
