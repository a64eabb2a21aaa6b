/*
 * Keeps a bounding sphere for an entity placed in a dynamic octree. Each turn update compares the
 * game object's position with the recorded Center. Once they differ, the entity is marked dirty,
 * Center moves and Radius is rebuilt from the first enabled renderer. Renderers are gathered on
 * Attach and dropped on Detach, so the radius only follows renderers while attached.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class SpacialEntity : TurnUpdateableComponent, IOctreeDynamicEntity
    {
        //Returns the center of the entity in space in a Vector3. Updated during DoTurnUpdate().
        public Vector3 Center { get; private set; }
        //Returns the radius of the entity in space in a float.
        public float Radius { get { return m_radius; } }
        //Returns the current cell that the entity is in.
        public OctreeDynamic CurrentCell { get; set; }

        public Renderer[] Renderers { get; internal set; }

        /// <summary>
        /// Fallback radius, used when the entity is not attached, has no renderers, or none of them
        /// is enabled.
        /// </summary>
        private const float c_Radius = 0.25f;
        private float m_radius = c_Radius;

        private readonly GameObjectEntity m_gameobjectEntity;

        public SpacialEntity(IGameObjectEntity _entity) : base(_entity)
        {
            m_gameobjectEntity = Entity.Cast<GameObjectEntity>();
        }

        public override int Priority { get { return (int)LogicConstants.ComponentPriorities.EntityTracking; } }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            // Passing true also collects renderers on inactive children, so later a renderer is
            // skipped only through its enabled flag.
            Renderers = _wrapperComponent.gameObject.GetComponentsInChildren<Renderer>(true);
        }

        public override void Detach()
        {
            base.Detach();

            Renderers = null;
        }

        /// <summary>
        /// SpacialEntity is DIRTY when its position becomes different from its recorded center.
        /// </summary>
        public bool IsDirty { get; set; }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            Vector3 position = m_gameobjectEntity.Position;

            // IsDirty is set here but never cleared in this class, so once true the center and
            // radius are refreshed on every update until something else clears it.
            if (!IsDirty)
            {
                IsDirty = Center != position;
            }

            if (IsDirty)
            {
                Center = position;
                m_radius = c_Radius;
                // IsAttached is tested first, so Renderers, which Detach sets to null, is not read
                // while detached.
                if (m_gameobjectEntity.IsAttached && Renderers.Length > 0)
                {
                    for (int i = 0; i < Renderers.Length; ++i)
                    {
                        Renderer renderer = Renderers[i];
                        if (renderer.enabled)
                        {
                            // Only the first enabled renderer counts: the length of its bounds
                            // extents becomes the radius, e.g. extents (1, 2, 2) give 3.
                            m_radius = renderer.bounds.extents.magnitude;
                            break;
                        }
                    }
                }
            }

            base.DoTurnUpdate(_deltaTurns);
        }
    }
}
