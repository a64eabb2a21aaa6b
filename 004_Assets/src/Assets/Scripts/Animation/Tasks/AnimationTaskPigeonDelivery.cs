/*
 * Plays the pigeon-delivery animation while turning the character toward the pigeonry entity, and
 * spawns a pigeon model when the animator sends ReactionStart. The pigeon is parented to the
 * character, so it moves with it. OnUpdate keeps the owner on the navmesh every frame. OnDispose
 * destroys the pigeon and removes the event listener registered in the constructor.
 */
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Database;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    /// <summary>
    /// AnimationTask dealing with pigeon delivery
    /// </summary>
    public class AnimationTaskPigeonDelivery : AnimationTaskBase, IAnimatorEventListener
    {
        /// <summary>
        /// Defines the type of this task.
        /// </summary>
        public const AnimationTaskType sTaskType = AnimationTaskType.PigeonDelivery;
        /// //////////////////////////////////////////////////
        // STATIC SHARED PART

        /// <summary>
        /// Properties and Factory for this task.
        /// </summary>
        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters(),
        };

        /// <inheritdoc />
        public override AnimationTaskType TaskType { get { return AnimationTaskType.PigeonDelivery; } }

        /// <summary>
        /// Parameters get/set for parameters that allow on updating
        /// </summary>
        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        // END OF STATIC SHARED PART
        /// //////////////////////////////////////////////////
        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
                : base(AnimationTaskType.PigeonDelivery)
            {
            }
            public EntityId PigeonryId { get; set; }
        }

        /// <summary>
        /// Null until the first ReactionStart event; at most one pigeon exists per task.
        /// </summary>
        GameObject m_Pigeon;

        public AnimationTaskPigeonDelivery() : this(ParametersTemplate)
        {
            
        }

        public AnimationTaskPigeonDelivery(Parameters _parameters)
            : base(_parameters)
        {
            AnimationStatePlaySimple playState = OnAddState<AnimationStatePlaySimple>(new AnimationStatePlaySimple(_parameters.AnimationController, 
                new ParameterValues() { ActionType = ActionType.PigeonDelivery }, AnimationStateMachineHashes.StateMachine_PigeonDelivery, "PigeonDelivery"));

            AnimationController.DataController.RegisterEventListener(this);

            // The rotation turns the character toward the pigeonry entity while the play state
            // runs.
            AutoAnimationRotation rotation = playState.AddAutoAnimationRotation(_parameters.PigeonryId.GetEntity<IPositionEntity>());
            rotation.Speed = 2.0f;
        }
        
        public override bool CanCancel()
        {
            return false;
        }

        private void SpawnPigeon()
        {
            // Guards against a repeated ReactionStart event spawning a second pigeon.
            if (m_Pigeon == null)
            {
                // The pigeon's item definition is found through a global ID, and its prefab is
                // instantiated below.
                ItemDef item = Main.Instance.GameDB.GetItem<ItemDef>(Singleton<GlobalGameIDs>.Instance.m_envInPigeonDelivery);
                var prefab = item.ItemPrefab.GetObject<Object>();

                m_Pigeon = Object.Instantiate(prefab) as GameObject;

                global::Database.ItemHelper.SetupLOD(m_Pigeon, 0.05f);
                // Parented at the character's origin and turned 90 degrees about up, so the pigeon
                // follows the character's moves.
                m_Pigeon.transform.parent = AnimationController.transform;
                m_Pigeon.transform.localPosition = Vector3.zero;
                m_Pigeon.transform.localRotation = Quaternion.AngleAxis(90, Vector3.up);

                SkinnedMeshRenderer mesh = m_Pigeon.GetComponentInChildren<SkinnedMeshRenderer>();
                Animator animator = m_Pigeon.GetComponentInChildren<Animator>();
                // AlwaysAnimate keeps the pigeon's animator running even when it is culled; this
                // is applied only when both a skinned mesh and an animator are found.
                if (mesh != null && animator != null)
                {
                    animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }

                Rendering.ConfigureLightProbes(m_Pigeon, null);
            }
        }
        
        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            switch (_event.Type)
            {
                case AnimatorEventType.ReactionStart:
                    {
                        SpawnPigeon();
                        break;
                    }
            }
            // Returning false here is the same for every event, ReactionStart included.
            return false;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            AnimationHelper.StayOnNavMesh(Owner);
        }

        public override void OnDispose()
        {
            base.OnDispose();

            // Ends the pigeon's life together with the task's, whether the animation finished or
            // not.
            if (m_Pigeon != null)
            {
                GameObject.Destroy(m_Pigeon);
                m_Pigeon = null;
            }

            AnimationController.DataController.UnregisterEventListener(this);
        }
    }
}
