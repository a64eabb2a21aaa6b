/*
 * Drives one crowd NPC. Initialize caches the Animator and NavMeshAgent and sets the agent up to
 * plan paths and velocities without moving the transform itself. It also attaches helper
 * components that get a back-reference, requests a behavior tree and registers with
 * Crowd.Instance. Warp places the NPC on a graph node with fresh speed, rotation and timers.
 * LateUpdate runs the heavier logic on a jittered period, while OnAnimatorMove integrates
 * velocity, snaps the result to the ground, turns toward TargetRotation and picks the movement
 * animation state. The Position and Rotation fields hold the pose, and it is written back to the
 * transform there.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.System;
using Database;
using UnityEngine;
using Assets.Scripts.Database;
using Humanoids;
using SharedBaseLib.System;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Crowd
{
    public class CrowdBehavior : MonoBehaviour
    {
        #region Properties
        /// <summary>
        /// Local update delta.
        /// </summary>
        public float LocalDt { get; private set; }

        /// <summary>
        /// Read only in Initialize, where it is passed to BehaviorTreeService with the Crowd
        /// category, so it must be set before Initialize runs.
        /// </summary>
        public string BehaviorTreeXMLPath;

        /// <summary>
        /// Behavior Tree holder object.
        /// </summary>
        public IBehaviorTreeHolder BehaviorTreeHolder { get; private set; }

        /// <summary>
        /// Behavior tree runtime data.
        /// </summary>
        public CrowdBehaviorRuntimeData BehaviorRuntimeData { get; private set; }

        /// <summary>
        /// Npc database ID.
        /// </summary>
        public GameID GameID;

        /// <summary>
        /// Whether this NPC is female or not.
        /// </summary>
        public bool IsFemale;

        /// <summary>
        /// Last updated position of the NPC.
        /// </summary>
        public Vector3 Position;

        /// <summary>
        /// Last updated rotation of the NPC.
        /// </summary>
        public Quaternion Rotation;

        /// <summary>
        /// Velocity of the NPC.
        /// </summary>
        public Vector3 Velocity;

        /// <summary>
        /// Target velocity of the NPC.
        /// </summary>
        public Vector3 TargetVelocity;

        /// <summary>
        /// Target rotation of the NPC.
        /// </summary>
        public Quaternion TargetRotation;

        /// <summary>
        /// Walking speed of the NPC.
        /// </summary>
        public float BaseSpeed;

        /// <summary>
        /// Stores forward NavMesh queried hit.
        /// </summary>
        public NavMeshHit NavMeshEdgeHit;

        /// <summary>
        /// Flag whether anticipatory NavMesh sampling succeeded.
        /// </summary>
        public bool HasNavMeshEdgeHit;

        /// <summary>
        /// Initialize turns off updatePosition and updateRotation, so the agent only supplies paths
        /// and velocity; the transform is moved by OnAnimatorMove, and the agent's own position is
        /// resynced only through Warp.
        /// </summary>
        [HideInInspector]
        public NavMeshAgent Agent;

        [HideInInspector]
        public Animator Animator;

        [HideInInspector]
        public Transform Transform;

        /// <summary>
        /// Assigned only in Warp when CrowdSettings.FadeCharacters is set; otherwise it stays null.
        /// </summary>
        [HideInInspector]
        public ObjectFade ObjectFade;

        [HideInInspector]
        public CrowdAvoidance CrowdAvoidance;

        [HideInInspector]
        public CrowdReactToPush CrowdReactToPush;

        [HideInInspector]
        public CrowdLookAt CrowdLookAt;

        [HideInInspector]
        public CrowdDetectIsStuck CrowdDetectIsStuck;

        /// <summary>
        /// Its close-to-camera events are subscribed in Initialize and switch animator and
        /// avoidance LOD in OnEnterCloseToCamera and OnLeaveCloseToCamera.
        /// </summary>
        [HideInInspector]
        public CrowdRelevance CrowdRelevance;

        [HideInInspector]
        public CrowdCorrectPosition CrowdCorrectPosition;

        [HideInInspector]
        public CrowdReactToHotspot CrowdReactToHotspot;

        [HideInInspector]
        public CrowdFollowCrowdGraph CrowdFollowCrowdGraph;

        [HideInInspector]
        public CrowdFollowPath CrowdFollowPath;

        [HideInInspector]
        public CrowdStopAtStation CrowdStopAtStation;

        #endregion

        #region Members

        /// <summary>
        /// May be null when the prefab has no LODGroup; Enable and Disable check before toggling
        /// it.
        /// </summary>
        private LODGroup m_LODGroup;

        #region Update Rate Variables

        /// <summary>
        /// Time of the previous OnAnimatorMove call, used to derive the animator-step LocalDt.
        /// </summary>
        private float m_lastAnimatorUpdateTime = 0f;

        /// <summary>
        /// Time of the previous full LateUpdate pass, so the next pass's LocalDt spans all the
        /// frames skipped in between.
        /// </summary>
        private float m_lastUpdateTime = 0f;

        /// <summary>
        /// Earliest time of the next full LateUpdate pass; frames before it only damp the agent
        /// velocity.
        /// </summary>
        private float m_nextUpdateTime = 0f;

        /// <summary>
        /// Next time the animator's random gesture parameter may be refreshed.
        /// </summary>
        private float m_nextAnimatorRandomUpdateTime = 0f;

        /// <summary>
        /// Damped agent speed used to choose the movement state, so short speed spikes don't flip
        /// the animation state.
        /// </summary>
        private float m_movementStateVelocity = 0f;
        #endregion

        #region Rendering Variables

        /// <summary>
        /// Filled in Initialize with every child skinned and mesh renderer, then switched on and
        /// off together by Enable and Disable.
        /// </summary>
        private System.Collections.Generic.List<Renderer> m_renderers = new System.Collections.Generic.List<Renderer>();

        #endregion

        #endregion

        #region Monobehavior
        #region Start
        private void Start()
        {
            // Initialize runs first because Disable uses the agent, renderers and helper
            // components it sets up.
            Initialize();
            // The component is still enabled at Start, so Disable goes through and the NPC begins
            // hidden and inactive until Enable is called.
            Disable();
        }

        public void Initialize()
        {
            // Create runtime data.
            BehaviorRuntimeData = new CrowdBehaviorRuntimeData();
            // The runtime data gets its back-reference before the tree is requested, because every
            // UpdateTurn in LateUpdate passes it to the tree.
            BehaviorRuntimeData.Init(this);

            // cached references.
            Transform = transform;
            Animator = GetComponent<Animator>();
            // Root motion is not applied automatically; OnAnimatorMove reads
            // Animator.deltaPosition and deltaRotation and moves the NPC itself.
            Animator.applyRootMotion = false;

            Agent = GetComponent<NavMeshAgent>();
            // Starting priority; RandomizeAvoidancePriority can replace it later.
            Agent.avoidancePriority = CrowdSettings.MaxAvoidancePriority;
            Agent.areaMask = NavMeshLayers.GroundSurfaceLayerMask;
            Agent.autoBraking = false;
            // With both flags off, the agent's simulated position and the transform drift apart
            // unless Warp is used, which Warp and SetDestinationToNextNode do.
            Agent.updatePosition = false;
            Agent.updateRotation = false;
            Agent.stoppingDistance = 0.25f;
            // No automatic repathing; paths are set explicitly in SetDestinationToNextNode.
            Agent.autoRepath = false;
            Agent.radius = CrowdSettings.AgentRadius;

            // Request behavior tree.
            BehaviorTreeHolder = SolraDor.Utils.Singleton<BehaviorTreeService>.Instance.RequestBehaviorTreeHolder( BehaviorTreeXMLPath, BehaviorTreeCategory.Crowd );

            // components
            CrowdAvoidance = gameObject.AddComponentIfNotExist<CrowdAvoidance>();
            // Each helper gets what it needs to read shared state: a back-reference to this
            // behavior, the Animator or the agent.
            CrowdAvoidance.CrowdBehavior = this;
            CrowdReactToPush = gameObject.AddComponentIfNotExist<CrowdReactToPush>();
            CrowdReactToPush.Animator = Animator;
            CrowdReactToPush.CrowdBehavior = this;
            CrowdLookAt = gameObject.AddComponentIfNotExist<CrowdLookAt>();
            CrowdLookAt.Animator = Animator;
            CrowdDetectIsStuck = gameObject.AddComponentIfNotExist<CrowdDetectIsStuck>();
            CrowdRelevance = gameObject.AddComponentIfNotExist<CrowdRelevance>();
            CrowdRelevance.OnEnterCloseToCamera += OnEnterCloseToCamera;
            CrowdRelevance.OnLeaveCloseToCamera += OnLeaveCloseToCamera;
            CrowdCorrectPosition = gameObject.AddComponentIfNotExist<CrowdCorrectPosition>();
            // CrowdCorrectPosition uses the agent's area mask for its NavMesh sampling and
            // raycasts.
            CrowdCorrectPosition.Agent = Agent;
            CrowdStopAtStation = gameObject.AddComponentIfNotExist<CrowdStopAtStation>();
            CrowdStopAtStation.CrowdBehavior = this;
            CrowdReactToHotspot = gameObject.AddComponentIfNotExist<CrowdReactToHotspot>();
            CrowdReactToHotspot.CrowdBehavior = this;
            CrowdFollowCrowdGraph = gameObject.AddComponentIfNotExist<CrowdFollowCrowdGraph>();
            CrowdFollowCrowdGraph.CrowdBehavior = this;
            CrowdFollowPath = gameObject.AddComponentIfNotExist<CrowdFollowPath>();
            CrowdFollowPath.CrowdBehavior = this;

            // Init update rate variables.
            m_lastAnimatorUpdateTime = LogicMain.CurrentTime;
            // All timers start at the current time, so the first LateUpdate takes the full update
            // path and the first animator step measures from now.
            m_lastUpdateTime = LogicMain.CurrentTime;
            m_nextUpdateTime = LogicMain.CurrentTime;
            m_nextAnimatorRandomUpdateTime = LogicMain.CurrentTime;

            // animator should have baked appearance controller from prefab.
            IsFemale = Animator.runtimeAnimatorController.name.Contains("female");

            // LODGroup.
            m_LODGroup = gameObject.GetComponent<LODGroup>();

            // Renderers.
            m_renderers.Clear();

            // GetComponentsInChildren without includeInactive skips renderers on inactive
            // children, so those are never toggled by Enable or Disable.
            SkinnedMeshRenderer[] skinnedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach ( Renderer skinnedMeshRenderer in skinnedMeshRenderers )
            {
                // The list was cleared above, so calling Initialize again does not add duplicate
                // renderers.
                m_renderers.Add( skinnedMeshRenderer );
            }

            MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach ( Renderer meshRenderer in meshRenderers )
            {
                m_renderers.Add( meshRenderer );
            }

            // Registration comes last, after every reference is cached; OnDestroy removes the
            // entry again.
            Crowd.Instance.AddCrowdBehavior( this );
        }

        private void OnDestroy()
        {
            // Drops the graph node and leaves any station before unregistering from the crowd.
            CrowdFollowCrowdGraph.NodeData = null;
            CrowdStopAtStation.LeaveStation();
            Crowd.Instance.RemoveCrowdBehavior( this );
        }

        public void Enable()
        {
            // The early return keeps repeated Enable calls from registering shadows twice.
            if ( enabled )
            {
                return;
            }

            // Enabling the component resumes LateUpdate, and enabling the agent lets it plan and
            // avoid again.
            enabled = true;
            Agent.enabled = true;

            // light probes.
            Rendering.ConfigureLightProbes( gameObject, null );
            // Paired with OnUnregisterShadows in Disable.
            Rendering.Instance.OnRegisterShadows( gameObject );

            // LODGroup.
            if ( m_LODGroup != null )
            {
                m_LODGroup.enabled = true;
            }

            // renderers.
            for ( int i = 0; i < m_renderers.Count; ++i )
            {
                m_renderers[i].enabled = true;
            }
        }

        public void Disable()
        {
            // The early return keeps repeated Disable calls from unregistering shadows or
            // resetting components twice.
            if ( !enabled )
            {
                return;
            }

            enabled = false;
            // Hides and freezes the NPC: no LateUpdate, no agent, no LOD or renderers.
            Agent.enabled = false;

            // LODGroup.
            if ( m_LODGroup != null )
            {
                m_LODGroup.enabled = false;
            }

            // renderers.
            for ( int i = 0; i < m_renderers.Count; ++i )
            {
                m_renderers[i].enabled = false;
            }

            // light probes.
            Rendering.ConfigureLightProbes( gameObject, null );
            Rendering.Instance.OnUnregisterShadows( gameObject );

            // components.
            CrowdAvoidance.Reset();
            CrowdRelevance.ResetCold();
            CrowdFollowCrowdGraph.Reset(null, null);
            CrowdStopAtStation.LeaveStation();
        }
        #endregion
        #region Warping

        /// <summary>
        /// Called by the crowd manager when the NPC should identify the graph node it resides in. directly warp to node.
        /// </summary>
        /// <param name="node">The node to register with.</param>
        /// <param name="flow">The flow to register with.</param>
        /// <param name="target">The target to data to set the current position to.</param>
        public void Warp( Crowd.CrowdNodeData node, CrowdGraph.CrowdNode.Flow flow, Vector3 target )
        {
            // cached references.
            Transform.localPosition = target;
            // Transform, the cached Position and the agent are all set to the target, because the
            // agent does not move the transform on its own.
            Position = target;
            Agent.Warp( target );

            // components.
            CrowdFollowCrowdGraph.Reset( node, flow );
            // Graph following restarts from the given node and flow, and position correction
            // restarts measuring slope from the target.
            CrowdCorrectPosition.Reset( target );

            // speed.
            float speedFactor = Random.value;
            // Each warp picks a new walking speed, for example settings of 1.0 and 1.5 with
            // Random.value 0.4 give 1.0 + 0.5 × 0.4 = 1.2.
            BaseSpeed = Mathf.Lerp( CrowdSettings.MinSpeed, CrowdSettings.MaxSpeed, speedFactor ); // base walking speed
            Agent.speed = BaseSpeed; // base walking speed
            Agent.acceleration = CrowdSettings.AgentAcceleration;
            Agent.angularSpeed = CrowdSettings.AgentAngularSpeed;

            // velocities.
            TargetVelocity = Vector3.zero;
            // Both the target and the agent velocity start at zero, so LateUpdate's damping
            // accelerates the NPC from rest.
            Agent.velocity = Vector3.zero;

            this.CrowdReactToPush.ResetDelay();

            // Update rate variables.
            m_lastAnimatorUpdateTime = LogicMain.CurrentTime;
            m_lastUpdateTime = LogicMain.CurrentTime;
            // Timers restart so the next LateUpdate does a full update immediately at the new
            // spot.
            m_nextUpdateTime = LogicMain.CurrentTime;
            m_nextAnimatorRandomUpdateTime = LogicMain.CurrentTime;
            // Stuck detection restarts measuring from the warped position instead of comparing
            // against the old one.
            this.CrowdDetectIsStuck.Reset( Position );
            this.CrowdRelevance.ResetHot();

            // rotation.
            Quaternion rotation;

            // With a flow the NPC faces along its direction; without one it gets a random yaw
            // between 0 and 360 degrees.
            if ( flow != null )
            {
                // towards flow normal
                rotation = Quaternion.LookRotation( flow.Direction );
            }
            else
            {
                // random
                rotation = Quaternion.Euler( 0.0f, 360.0f * Random.value, 0.0f );
            }

            Transform.rotation = rotation;
            Rotation = rotation;

            this.CrowdStopAtStation.Reset();
            this.CrowdReactToHotspot.Reset();

            // randomize head + appearance.
            if ( CrowdSettings.RandomizeOnWarp )
            {
                // A new head and colors are rolled from the HumanoidDef looked up by GameID and
                // applied to this game object.
                CharacterAppearance appearance = new CharacterAppearance();
                HumanoidDef def = Main.SafeGameDb.GetItem<HumanoidDef>( this.GameID );
                Singleton<HumanoidFactory>.Instance.RandomizeHead( def, appearance );
                Singleton<HumanoidFactory>.Instance.RandomizeColor( def, appearance, false );
                Singleton<HumanoidFactory>.Instance.AdjustAppearance( def, appearance, gameObject );
            }

            // object fade.
            if ( CrowdSettings.FadeCharacters )
            {
                // The fade component is added on first use and then reused on later warps.
                ObjectFade = gameObject.AddComponentIfNotExist<ObjectFade>();
                ObjectFade.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
                ObjectFade.FadeIn();
            }

            // The animator restarts in the idle state, whatever state it was playing before the
            // warp.
            Animator.Play( Animation.AnimationStateHashes.State_LowProfile_Idle_Footm.NameHash );
        }
        #endregion
        #region LateUpdate
        /// <summary>
        /// LateUpdate.
        /// </summary>
        private void LateUpdate()
        {
            // amortize over frames.
            if ( CrowdSettings.UpdatePeriod > 0.0f && LogicMain.CurrentTime < m_nextUpdateTime )
            {
                // Between full updates, LocalDt is just the frame time and the agent velocity is
                // damped toward TargetVelocity; with an UpdatePeriod of 0 or less, every frame
                // takes the full path.
                LocalDt = LogicMain.FrameTime;
                Agent.velocity = Damping.Damp( Agent.velocity, TargetVelocity, CrowdSettings.VelocityDamping, 1.0f, LocalDt );
                return;
            }

            // LocalDt covers the whole gap since the last full pass but is never below the frame
            // time, for example last pass at 10.00 and now 10.21 gives 0.21.
            LocalDt = Mathf.Max( LogicMain.CurrentTime - m_lastUpdateTime, LogicMain.FrameTime );
            m_lastUpdateTime = LogicMain.CurrentTime;
            // The 0.8 to 1.2 jitter spreads NPCs over different frames, for example a period of
            // 0.2 gives a next pass 0.16 to 0.24 seconds later.
            m_nextUpdateTime = m_lastUpdateTime + ( CrowdSettings.UpdatePeriod * Random.Range( 0.8f, 1.2f ) );


            // Calculate NavMesh edge hit.
            HasNavMeshEdgeHit = NavigationHelper.SafeRaycast( Position, Position + ( ( TargetRotation * Vector3.forward ) * CrowdSettings.EdgeAnticipationDistance ), ref NavMeshEdgeHit, Agent.areaMask );


            // update avoidance.
            if ( CrowdAvoidance.EnableCrowdAvoidance )
            {
                // Avoidance runs only in full passes and only while the avoidance component allows
                // it.
                this.CrowdAvoidance.UpdateAvoidance();
            }

            // update stuck detection.
            this.CrowdDetectIsStuck.UpdateIsStuck( Position );

            // animator gesture random.
            if ( LogicMain.CurrentTime > m_nextAnimatorRandomUpdateTime )
            {
                // Runs only in full passes, so the gesture value changes at most once per second
                // and may wait up to one extra update period.
                Animator.SetFloat( AnimatorParameters.RandomHash, Random.value );
                m_nextAnimatorRandomUpdateTime = ( LogicMain.CurrentTime + 1.0f );
            }

            // update behavior tree.
            if ( BehaviorTreeHolder != null )
                BehaviorTreeHolder.UpdateTurn( BehaviorRuntimeData );

            // relevance.
            this.CrowdRelevance.UpdateRelevance( Position, LocalDt );
        }

        /// <summary>
        /// Called by CrowdRelevance when the camera gets closer.
        /// </summary>
        public void OnEnterCloseToCamera()
        {
            // Restores the animator and avoidance type unconditionally, undoing either LOD
            // reduction from OnLeaveCloseToCamera.
            Animator.enabled = true;
            Agent.obstacleAvoidanceType = CrowdSettings.AvoidanceType;
        }

        /// <summary>
        /// Called by CrowdRelevance when the camera gets far from camera
        /// </summary>
        public void OnLeaveCloseToCamera()
        {
            // While the Animator is disabled, Unity calls neither OnAnimatorMove nor OnAnimatorIK,
            // so this script stops advancing Position and Rotation.
            if ( CrowdSettings.AnimatorLOD )
            {
                Animator.enabled = false;
            }

            // disable dynamic obstacle agent avoidance.
            if ( CrowdSettings.AvoidanceLOD )
            {
                Agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
        }
        #endregion
        #region Animation
        /// <summary>
        /// Updates the NPC based on animation.
        /// </summary>
        private void OnAnimatorMove()
        {
            // Unity calls this after the animation update and before LateUpdate, so OnAnimatorIK
            // sees this LocalDt and LateUpdate later overwrites it.
            float currentTime = LogicMain.CurrentTime;
            NavMeshAgent agent = this.Agent;
            Animator animator = this.Animator;

            // Local variables.
            LocalDt = currentTime - m_lastAnimatorUpdateTime;
            m_lastAnimatorUpdateTime = currentTime;

            // safe reset.
            if ( animator.GetCurrentReactionType() != Animation.ReactionType.Invalid )
            {
                // The reaction type is cleared on every animator step, so a reaction set elsewhere
                // lasts only until the next step.
                animator.SetCurrentReactionType( Animation.ReactionType.Invalid );
            }

            // nothing to do.
            if ( LocalDt <= float.Epsilon )
            {
                // Skips the step when no time passed since the last call, which also avoids
                // dividing by zero below.
                return;
            }

            // Calculate rotation.
            Quaternion currentRotation = Rotation;
            Quaternion rotation = currentRotation;
            Vector3 forward = currentRotation * Vector3.forward;

            // Calculate position and velocity.
            Vector3 position = Position;
            Vector3 currPosition = position;
            Vector3 velocity = TargetVelocity;
            if ( !CrowdSettings.IgnoreRootMotion )
            {
                // Root motion speed is the animator displacement over the step, for example
                // deltaPosition 0.05 m over 0.02 s gives 2.5 m/s.
                velocity = Animator.deltaPosition / LocalDt;
            }

            // react to push force.
            if ( CrowdReactToPush.EnablePushReaction )
            {
                // The push reaction gets the current position, the intended and actual agent
                // velocity, the facing and the agent speed.
                this.CrowdReactToPush.ReactToPush( currPosition, TargetVelocity, agent.velocity, forward, agent.speed );

                if ( this.CrowdReactToPush.ReactionNoticeable )
                {
                    // A noticeable push overrides only the horizontal velocity with the agent's,
                    // and the vertical part stays as chosen above.
                    velocity.x = agent.velocity.x;
                    velocity.z = agent.velocity.z;
                }
            }

            // Integrate velocity.
            Velocity = velocity;
            // Explicit Euler step from the stored Position; CrowdCorrectPosition then snaps it to
            // the ground or applies the estimated slope velocity.
            currPosition += ( Velocity * LocalDt );

            // Correct position.
            currPosition = this.CrowdCorrectPosition.CorrectPositionUpdate( position, currPosition, LocalDt );

            // Update turning.
            bool isTurnAnimPlaying;
            // UpdateTurning also reports whether a turn animation was triggered, and
            // UpdateMovementState needs that flag next.
            rotation = UpdateTurning( rotation, TargetRotation, out isTurnAnimPlaying );

            // Update movement animation state.
            UpdateMovementState( isTurnAnimPlaying );

            // Update transform.
            Transform.localPosition = currPosition;
            // Position and Rotation are the cached pose that the next step, LateUpdate and the
            // helpers read; they are written as local values, so they are relative to the parent.
            Position = currPosition;
            Transform.localRotation = rotation;
            Rotation = rotation;
        }

        /// <summary>
        /// Update look-at.
        /// </summary>
        private void OnAnimatorIK()
        {
            // Look-at runs only near the camera; otherwise it is reset on every IK pass.
            if ( CrowdLookAt.EnableLookAt && this.CrowdRelevance.IsCloseToCamera )
            {
                this.CrowdLookAt.LookAtPlayer( Position, Rotation * Vector3.forward, LocalDt );
            }
            else
            {
                this.CrowdLookAt.ResetLookAt();
            }
        }

        /// <summary>
        /// Handles turning animations.
        /// </summary>
        /// <param name="_currentRotation">Current rotation.</param>
        /// <param name="_targetRotation">Target rotation.</param>
        /// <param name="_turnAnimPlaying">Flag whether turn animation is playing.</param>
        /// <returns>Updated rotation.</returns>
        private Quaternion UpdateTurning( Quaternion _currentRotation, Quaternion _targetRotation, out bool _turnAnimPlaying )
        {
            Animator animator = this.Animator;

            _turnAnimPlaying = false;

            // The animator's own delta rotation is applied first, so a playing turn animation
            // rotates the body before any steering.
            _currentRotation = ( Animator.deltaRotation * _currentRotation );

            // determine if turning animation has to be played.
            Vector3 forward = ( _currentRotation * Vector3.forward );
            Vector3 targetForward = ( _targetRotation * Vector3.forward );

            float angle = Vector3.Angle( targetForward, forward );
            // The sign comes from the target's side, so a target 90° to the right gives +90 and
            // one to the left gives −90.
            float sign = Mathf.Sign( Vector3.Dot( targetForward, _currentRotation * Vector3.right ) );
            angle *= sign;

            // check against velocity.
            float linearVelocity = this.Agent.velocity.magnitude;
            // Large turns while slow go to a turn animation instead of steering; while it plays,
            // only the animator's delta rotation moves the body.
            if ( Mathf.Abs( angle ) > 45.0f && linearVelocity < CrowdSettings.MaxSpeedToTurn )
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo( 0 );
                // When the turning state is already active it is not restarted, and
                // _turnAnimPlaying stays false.
                if ( info.fullPathHash != Animation.AnimationStateHashes.State_NpcTurning.NameHash )
                {
                    Animation.NpcTurnDirection direction = AnimationHelper.DetermineNpcTurnDirection( 0.0f, angle );

                    // An Invalid direction starts no animation, and no slerp happens in this
                    // branch either.
                    if ( direction != Animation.NpcTurnDirection.Invalid )
                    {
                        animator.SetCurrentNpcTurnDirection( direction );
                        _turnAnimPlaying = true;
                    }
                }
            }
            else
            {
                float angleDifference = Quaternion.Angle( _currentRotation, _targetRotation );
                // Guarantees a minimum turn rate, for example 90 deg/s, a step of 0.02 s and 30°
                // left give 1.8 / 30 = 0.06 of the way.
                float fraction = Mathf.Clamp01( CrowdSettings.MinRotationSpeed * LocalDt / angleDifference );
                // The larger of the damping factor and the minimum fraction wins, so weak damping
                // can't stall the turn.
                _currentRotation = Quaternion.Slerp( _currentRotation, _targetRotation, Mathf.Max( Damping.CalculateFactor( CrowdSettings.RotationDamping, 1.0f, LocalDt ), fraction ) );
            }

            return _currentRotation;
        }

        /// <summary>
        /// Updates the movement animation state based on velocity checks.
        /// <param name="_turnAnimPlaying">Flag whether turn animation is playing.</param>
        /// </summary>
        private void UpdateMovementState( bool _turnAnimPlaying )
        {
            Animator animator = this.Animator;
            NavMeshAgent agent = this.Agent;

            // Check movement state.
            m_movementStateVelocity = Damping.Damp( m_movementStateVelocity, agent.velocity.magnitude, CrowdSettings.MovementStateVelocityDamping, 1.0f, LocalDt );

            // The current state is kept unless one of the branches below picks another.
            Animation.MovementState movementState = animator.GetCurrentMovementState();
            Animation.MovementState newMovementState = movementState;

            // turning.
            if ( _turnAnimPlaying )
            {
                // we're turning.
                newMovementState = Animation.MovementState.Turn;
            }
            // idling.
            else if ( this.CrowdStopAtStation.OnStation || m_movementStateVelocity < CrowdSettings.MaxSpeedToIdle )
            {
                // Being on a station forces Idle even while moving, because this check comes
                // before the movement one.
                newMovementState = Animation.MovementState.Idle;
            }
            // moving.
            else if ( m_movementStateVelocity > CrowdSettings.MinSpeedToMove )
            {
                // Speeds between MaxSpeedToIdle and MinSpeedToMove leave the state unchanged, so
                // the NPC does not flicker between idle and moving.
                newMovementState = Animation.MovementState.Movement;
            }

            if ( newMovementState != movementState )
            {
                // The state and idle type are written only when the state changes, and each change
                // resets the idle type to Neutral.
                animator.SetCurrentMovementState( newMovementState );
                animator.SetCurrentIdleType( Animation.IdleType.Neutral );
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Uses graph data to set destination to next node in path.
        /// </summary>
        /// <returns>Success value.</returns>
        public bool SetDestinationToNextNode()
        {
            // The old path is cleared first, so every failure below leaves the agent with no path.
            Agent.ResetPath();

            // update closest node for follow graph because the NavMeshAgent was warped.
            this.CrowdFollowCrowdGraph.UpdateClosestNode();

            // update node path based on node data.
            this.CrowdFollowCrowdGraph.UpdateNodePath();

            // path is valid?
            if ( this.CrowdFollowCrowdGraph.NodePath.Count <= 0 )
            {
                // failed, invalid pathfinding.
                return false;
            }

            // try get ground position. warping to ground position.
            NavMeshHit navMeshHit;
            // The path starts from the sampled ground point rather than the raw Position, which
            // may sit off the NavMesh.
            if ( !NavigationHelper.CascadingSamplePosition( Position, out navMeshHit, Agent.areaMask ) )
            {
                // failed, failed warping to ground position.
                return false;
            }

            NavMeshPath navMeshPath = new NavMeshPath();
            // Plans only to the center of the first node in NodePath; later nodes are not part of
            // this NavMesh path.
            NavMesh.CalculatePath( navMeshHit.position, this.CrowdFollowCrowdGraph.NodePath[0].NodeData.Node.CenterPosition, Agent.areaMask, navMeshPath );

            // Partial or invalid paths are rejected, so the agent only follows a path that reaches
            // the node.
            if ( navMeshPath.status == NavMeshPathStatus.PathComplete )
            {
                // force warping to ground position.
                Agent.Warp( navMeshHit.position );

                // now we can set path.
                bool ok = Agent.SetPath( navMeshPath );

                // Resumes the agent after the path is set, and the method returns SetPath's
                // result.
                Agent.Resume();

                return ok;
            }
            else
            {
                // failed, reachability and or completeness.
                return false;
            }
        }


        /// <summary>
        /// Randomzie NavMeshAgent avoidance parameters.
        /// </summary>
        public void RandomizeAvoidancePriority()
        {
            // Picks a priority between MaxAvoidancePriority − 1 and MinAvoidancePriority, for
            // example 50 and 30 with Random.value 0.25 give 49 − 19 × 0.25 = 44.25, rounded to 44.
            Agent.avoidancePriority = Mathf.RoundToInt( Mathf.Lerp( CrowdSettings.MaxAvoidancePriority - 1, CrowdSettings.MinAvoidancePriority, Random.value ) );
        }
    }

    /// <summary>
    /// <see cref="CrowdBehavior"/> runtime behavior tree data.
    /// </summary>
    public class CrowdBehaviorRuntimeData : TreeRuntimeData
    {
        /// <summary>
        /// <see cref="CrowdBehavior"/> instance.
        /// </summary>
        public CrowdBehavior CrowdBehavior { get; private set; }

        /// <summary>
        /// Init.
        /// </summary>
        /// <param name="_crowdBehavior"></param>
        public void Init( CrowdBehavior _crowdBehavior )
        {
            // The back-reference is stored before the tree data initializes.
            CrowdBehavior = _crowdBehavior;
            Init();
        }

        public override void Init()
        {
            // Adds nothing beyond the base initialization.
            base.Init();
        }
    }
}
