/*
 * Drives the scene's gameplay camera by running a stack of camera-state components and blending
 * their results each frame. The ECameraState wanted by CameraStateHelper is turned into a live
 * component, copied from a template loaded from the CameraSetup prefab, and pushed onto the stack
 * with a transition looked up from a source/destination table. UpdateFrame splits a total weight
 * of 1 from the top of the stack down, blends position, field of view and orientation, and pulls
 * the result in front of walls with sphere casts from a collision probe. It also fades a camera
 * shake, toggles character outlines and hides the character when the camera gets too close. Create
 * must run first: Initialize relies on Instance already being set, and states need the player's
 * NavMeshAgent.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.MissionCore;
using Assets.Scripts.Mission.UI;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System;

using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using SolraDor.Debug;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Mission.UI.LogicInterface;

public class AcierCameraController : SolraDor.CameraController.CameraController {
    /// <summary>
    /// Identifiers for camera states. They serve as keys in the template maps and as source and
    /// destination in transition entries, where Any matches every state. None is what
    /// CurrentStateType reports when no state exists, and it is the source FindTransition uses for
    /// a missing previous state.
    /// </summary>
    public enum ECameraState {
        None,
        Any,
        Roaming,
        Combat,
        Kill,
        Haystack,
        RooftopGarden,
        Bench,
        Climb,
        JumpDown,
        Roof,
        Codex,
        Chest,
        CinematicAssassination,
        StealthAssassination,
        BenchAssassination,
        HaystackAssassination,
        RooftopGardenAssassination,
        AirAssassination,
        LeapAssassination,
        NPC,
        Introduction,
        Outro,
        LeapOfFaith,
        RoofEdge,
        Dead,
        PigeonCoop,
        VR,
        CustomAnimated
    }

    // Primary
    public const bool EnableVerboseLog = false;
    /// <summary>
    /// Set by Create before Initialize runs, because Reset reads Instance while Initialize is still
    /// running. Shutdown sets it back to null.
    /// </summary>
    public static AcierCameraController Instance = null;
    /// <summary>
    /// CreateState reads this when it builds each state, so changing it only affects states created
    /// afterwards. States already on the stack keep their template type.
    /// </summary>
    public static bool Prototyping = false;
    /// <summary>
    /// When false, UpdateVisibility keeps the character visible whatever the distance tests say.
    /// </summary>
    public static bool CullCharacter;
    /// <summary>
    /// Assigned in Initialize and cleared in OnDestroy. UpdateFrame clears its pending events at
    /// the end of every active frame.
    /// </summary>
    public static CameraEvents Events { get; private set; }

    // Layering
    public int LayerMask { get { return m_activeLayerMask; } }
    /// <summary>
    /// Mask for geometry that always stops the camera. CorrectPosition falls back to it when no
    /// see-through collider is near the wanted position.
    /// </summary>
    public int LayerMaskBlockers { get { return (int)Layers.StaticColliderCameraBlockersLayersMaskPreset; } }
    /// <summary>
    /// Blockers plus the see-through layers, combined by bitwise OR, so a cast with this mask is
    /// also stopped by see-through geometry.
    /// </summary>
    public int LayerMaskSeeThrough { get { return (int)Layers.StaticColliderCameraBlockersLayersMaskPreset | (int)Layers.StaticColliderCameraSeeThroughLayersMaskPreset; } }

    /// <summary>
    /// Resolution scale from a RenderingUpscaler on the camera, or (1,1) when there is none.
    /// </summary>
    public UnityEngine.Vector2 Scale {
        get {
            RenderingUpscaler upscaler = Camera.GetComponent<RenderingUpscaler>();
            if (upscaler != null) {
                return upscaler.Scale;
            }
            return new UnityEngine.Vector2(1.0f, 1.0f);
        }
    }
    /// <summary>
    /// Measures Camera.main, not this controller's Camera property.
    /// </summary>
    public UnityEngine.Vector2 ViewportSize {
        get { return new UnityEngine.Vector2(UnityEngine.Camera.main.pixelWidth, UnityEngine.Camera.main.pixelHeight); }
    }

    /// <summary>
    /// These three statics look up the player entity's component cache on every access. UpdateFrame
    /// checks NavMeshAgent for null before doing any camera work.
    /// </summary>
    public static NavMeshAgent NavMeshAgent { get { return LogicMain.PlayerEntity.UnityComponentCache.NavMeshAgent; } }
    public static Animator Animator { get { return LogicMain.PlayerEntity.UnityComponentCache.Animator; } }
    public static EMovementSpeed Speed { get { return LogicMain.PlayerEntity.UnityComponentCache.AnimationController.ReferenceMovementSpeed; } }

    // Overrides
    public override bool suppressesInteraction { get { return false; } }

    // Helpers
    public static UnityEngine.Quaternion SafeLookRotation(UnityEngine.Vector3 _direction, UnityEngine.Quaternion _fallback) {
        // The threshold is on the squared length, so directions shorter than about 0.0032 return
        // the fallback instead of going into LookRotation with a near-zero vector.
        if (_direction.sqrMagnitude < 0.00001f) {
            return _fallback;
        }
        return UnityEngine.Quaternion.LookRotation(_direction);
    }

    // Data
    public class CameraStateEventArgs : System.EventArgs {
        public ICameraState CameraState { get; set; }
        public CameraStateEventArgs() { }
    }
    /// <summary>
    /// A single instance is reused for every CameraStateStarted event. Its CameraState field is
    /// overwritten on the next start, so handlers should read it during the call and not keep the
    /// object.
    /// </summary>
    private CameraStateEventArgs m_cameraStateEventArgs = new CameraStateEventArgs();
    /// <summary>
    /// Raised by StartState after the new state has had StartState called on it, and before it is
    /// pushed onto the stack.
    /// </summary>
    public event System.EventHandler<CameraStateEventArgs> CameraStateStarted;

    // Helpers
    [UnityEngine.SerializeField] private CameraTransition m_defaultTransition = new
        CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseInOutSine, 1.0f);

    /// <summary>
    /// One row of the transition table. FindTransition matches Source and Destination against the
    /// TransitionStateType of the outgoing and incoming states.
    /// </summary>
    [System.Serializable]
    public class CameraTransitionEntry {
        public CameraTransitionEntry(ECameraState _src, ECameraState _dest, CameraTransition _transition) {
            m_source = _src;
            m_destination = _dest;
            m_transition = _transition;
        }
        public ECameraState Source { get { return m_source; } }
        public ECameraState Destination { get { return m_destination; } }
        public CameraTransition Transition { get { return m_transition; } }

        [UnityEngine.SerializeField] private ECameraState m_source;
        [UnityEngine.SerializeField] private ECameraState m_destination;
        [UnityEngine.SerializeField] private CameraTransition m_transition;
    }
    /// <summary>
    /// Marked serialized, but Initialize replaces it with a table built in code, so entries set in
    /// the inspector do not survive.
    /// </summary>
    [UnityEngine.SerializeField] private CameraTransitionEntry[] m_transitions;

    //
    // States
    //

    // Caches
    private System.Collections.Generic.List<System.Type> m_states = new System.Collections.Generic.List<System.Type>() {
        typeof(CameraStateRoaming),
        typeof(CameraStateCombat),
        typeof(CameraStateKill),
        typeof(CameraStateHaystack),
        typeof(CameraStateRooftopGarden),
        typeof(CameraStateBench),
        typeof(CameraStateClimb),
        typeof(CameraStateJumpDown),
        typeof(CameraStateRoof),
        typeof(CameraStateRoofEdge),
        typeof(CameraStateCodex),
        typeof(CameraStateScriptedChest),
        typeof(CameraStateScriptedBenchAssassination),
        typeof(CameraStateScriptedStealthAssassination),
        typeof(CameraStateScriptedLeapAssassination),
        typeof(CameraStateScriptedAirAssassination),
        typeof(CameraStateScriptedHaystackAssassination),
        typeof(CameraStateScriptedRooftopGardenAssassination),
        typeof(CameraStateScriptedPigeonCoop),
        typeof(CameraStateNPC),
        typeof(CameraStateIntroduction),
        typeof(CameraStateOutro),
        typeof(CameraStateLeapOfFaith),
        typeof(CameraStateDead),
        typeof(CameraStateVR),
        typeof(CameraStateCustomAnimation),
        typeof(CameraStateRoaming_Solnotor),
        typeof(CameraStateClimb_Solnotor),
        typeof(CameraStateCombat_Solnotor),
        typeof(CameraStateJumpDown_Solnotor),
        typeof(CameraStateRoof_Solnotor),
    };
    /// <summary>
    /// Template components keyed by (int)ECameraState, filled by InitializeTemplates. CreateState
    /// never starts these directly; it clones their settings into new components.
    /// </summary>
    private BBDictionary<int, ICameraState> m_templates;
    /// <summary>
    /// Same keys as m_templates. Five entries point at the _Solnotor variants, and every other
    /// entry points at the same component instance that m_templates uses.
    /// </summary>
    private BBDictionary<int, ICameraState> m_prototypeTemplates;
    private CameraValues m_globalValues;
    public CameraValues GlobalValues { get { return m_globalValues; } }

    // States
    private ICameraState m_current = null;
    /// <summary>
    /// The most recently started state. It is usually the top of m_stack, and
    /// RemoveNonContributingStates never removes it.
    /// </summary>
    public ICameraState CurrentState { get { return m_current; } }
    /// <summary>
    /// Falls back to None while no state exists, for example after Reset.
    /// </summary>
    public ECameraState CurrentStateType { get { return m_current != null ? m_current.StateType : AcierCameraController.ECameraState.None; } }
    /// <summary>
    /// Pairs a running state with the transition that brought it in. Its weight eases from 0 to 1
    /// over the transition's duration, and the controller uses that weight to blend it with the
    /// states below it.
    /// </summary>
    public class StackedState {
        public StackedState(ICameraState _state, CameraTransition _transition) {
            CameraState = _state;
            m_transition = _transition;
            // instanceCnt is static, so ids keep rising across all stacks and only select the
            // debug colour.
            m_instanceId = ++instanceCnt;
        }
        public ICameraState CameraState { get; private set; }
        public float WantedWeight { get { return m_wantedWeight; } }
        public float GrantedWeight { get { return m_grantedWeight; } }
        public UnityEngine.Color DebuggingColor { get { return m_colors[m_instanceId % m_colors.Length]; } }

        /// <summary>
        /// Called from the top of the stack downward. Each entry takes what it wants from the
        /// weight still left and passes the rest on. Example: the top state wants 0.3 out of 1, so
        /// it gets 0.3 and leaves 0.7. The next state wants 1 and gets 0.7, leaving 0. Every state
        /// below that gets 0, which is what RemoveNonContributingStates looks for.
        /// </summary>
        public void UpdateWeight(ref float remainingWeight) {
            m_wantedWeight = CalculateWantedWeight();
            m_grantedWeight = UnityEngine.Mathf.Min(remainingWeight, m_wantedWeight);
            remainingWeight = UnityEngine.Mathf.Max(0.0f, remainingWeight - m_wantedWeight);
        }

        /// <summary>
        /// Advances normalized time by Timer.Instance.deltaTime divided by EaseDuration, clamps it
        /// to 1 and passes it through the ease curve. Example: a 1.0 s transition with a 0.25 s
        /// frame gives time 0.25 and weight Ease01(type, 0.25).
        /// </summary>
        private float CalculateWantedWeight() {
            // With no transition, or a transition of type None, the state takes full weight on its
            // first frame, so the cut is instant.
            if (m_transition == null || m_transition.Type == CameraTransition.EType.None)
                return 1.0f;
            // With a duration of 0 the division produces infinity, or NaN when deltaTime is also
            // 0. Mathf.Min returns 1 in both cases, so an EaseFunction transition with zero
            // length, such as Any to Dead, also reaches full weight at once.
            m_time = UnityEngine.Mathf.Min(m_time + Timer.Instance.deltaTime / m_transition.EaseDuration, 1.0f);
            if (m_time < 1.0f) {
                return Interpolate.Ease01(m_transition.EaseType, m_time);
            }
            else {
                return 1.0f;
            }
        }

        private float m_wantedWeight;
        /// <summary>
        /// Starts at 1 so that a freshly pushed entry counts as contributing until its first
        /// UpdateWeight.
        /// </summary>
        private float m_grantedWeight = 1.0f;
        private static readonly UnityEngine.Color[] m_colors = new UnityEngine.Color[] {
            UnityEngine.Color.cyan,
            UnityEngine.Color.magenta,
            UnityEngine.Color.red,
            UnityEngine.Color.green,
            UnityEngine.Color.blue,
            UnityEngine.Color.yellow,
            UnityEngine.Color.red * 0.5f + UnityEngine.Color.yellow * 0.5f,
        };
        /// <summary>
        /// Shared by every StackedState and never reset. It only feeds DebuggingColor, which picks
        /// from the seven colours by id modulo 7.
        /// </summary>
        private static int instanceCnt = 0;
        private int m_instanceId;
        private float m_time;
        private CameraTransition m_transition;
    }
    /// <summary>
    /// Oldest state at index 0, newest on top. StartState appends to it, and
    /// RemoveNonContributingStates removes entries whose granted weight fell to 0.
    /// </summary>
    public System.Collections.Generic.List<StackedState> m_stack = new System.Collections.Generic.List<StackedState>();
    public System.Collections.Generic.List<StackedState> Stack { get { return m_stack; } }
    private RaycastValues m_raycastValues;
    /// <summary>
    /// When true, states whose weight reached 0 stay on the stack and keep taking part in the blend
    /// loops.
    /// </summary>
    public bool DontRemoveNotContributing { get; set; }
    /// <summary>
    /// Toggled by SetActive. While false, UpdateFrame still updates the agent filter and
    /// CameraStateHelper but leaves the camera transform alone.
    /// </summary>
    private bool m_active = true;
    /// <summary>
    /// Outline setting applied last, so UpdateOutlines only calls AssassinRendering when the wanted
    /// value changes.
    /// </summary>
    private bool m_outlines;

    // Targetting the character's behind
    public static bool CanGoBehindObjects = true;

    public static bool ShowCharacterOutline = true;
    public static float RealignSpeedMultiplier = 1.0f;

    // Wall avoidance code.
    public float WallAvoidanceCorrection = 0.0f;
    /// <summary>
    /// Distance from the collision sphere centre to the corrected camera position, set on every
    /// probe pass of CorrectPosition. Starting at MaxValue means UpdateVisibility's wall test
    /// passes until the first correction.
    /// </summary>
    public float WallAvoidanceDistance = float.MaxValue;
    public float WallAvoidanceDamping = 0.2f;
    private UnityEngine.Vector3 m_raycastPosition = new UnityEngine.Vector3();
    private UnityEngine.Vector3 m_targetPosition = new UnityEngine.Vector3();
    /// <summary>
    /// Radius of the narrow sphere cast. Its hits clamp the camera at once. The no-probe raycast
    /// path also uses it as the offset from the wall surface.
    /// </summary>
    public float MinDistanceToWall = 0.25f;
    /// <summary>
    /// Radius of the wide sphere cast, whose hits only ease the camera inward through damping.
    /// </summary>
    public float MaxDistanceToWall = 0.8f;
    /// <summary>
    /// Radius around the wanted camera position checked for see-through colliders, which decides
    /// the layer mask of the sphere casts.
    /// </summary>
    public float MaxSeeThroughDistance = 0.5f;
    public CameraCollisionProbe CollisionProbe;

    /// <summary>
    /// Shake state set by StartAnimating and read in UpdateFrame. Strength fades from 1 to 0 over
    /// m_animationTime seconds of Time.time.
    /// </summary>
    private UnityEngine.Vector3 m_shakeDistance = new UnityEngine.Vector3();
    private UnityEngine.Vector2 m_animationRange = new UnityEngine.Vector2();
    private float m_animationTime;
    private float m_animationStrength;
    /// <summary>
    /// Cleared in UpdateFrame once the strength drops to 0 or below.
    /// </summary>
    private bool m_animate = false;
    private float m_animationStart;

    // Layer mask depends on the situation. See CorrectPosition() for more information.
    private int m_activeLayerMask;

    /// <summary>
    /// Smooths a moving transform with a dead zone. Position and rotation only follow the part of a
    /// change that goes beyond a jitter radius or angle, and even that part is blended in over
    /// several frames. Velocity is estimated from the smoothed positions.
    /// </summary>
    public class TransformFilter {
        public float PositionJitterRadius = 0.1f;
        public float PositionDamping = 0.1f;
        public float RotationJitterAngle = 5.0f;
        public float RotationDamping = 0.1f;
        public float VelocityDamping = 0.1f;

        /// <summary>
        /// Starts at the transform's current pose with zero velocity. The horizontal heading drops
        /// the y component of forward.
        /// </summary>
        public TransformFilter(UnityEngine.Transform _transform, float _positionJitterRadius, float _positionDamping, float _rotationJitterAngle, float _rotationDamping, float _velocityDamping) {
            Position = _transform.position;
            Direction = _transform.forward;
            var flatDirection = _transform.forward;
            flatDirection.y = 0.0f;
            flatDirection.Normalize();
            FlatDirection = flatDirection;
            Rotation = _transform.rotation;
            FlatRotation = SafeLookRotation(flatDirection, FlatRotation);
            PositionJitterRadius = _positionJitterRadius;
            PositionDamping = _positionDamping;
            RotationJitterAngle = _rotationJitterAngle;
            RotationDamping = _rotationDamping;
            VelocityDamping = _velocityDamping;
        }
        public UnityEngine.Vector3 Position { get; private set; }
        public UnityEngine.Vector3 Velocity { get; private set; }
        public UnityEngine.Vector3 FlatVelocity { get; private set; }
        public UnityEngine.Vector3 Direction { get; private set; }
        public UnityEngine.Vector3 FlatDirection { get; private set; }
        public UnityEngine.Quaternion Rotation { get; private set; }
        public UnityEngine.Quaternion FlatRotation { get; private set; }
        public void Update(UnityEngine.Transform _reference, float _dt) {
            Update(_reference.position, _reference.rotation, _dt);
        }
        /// <summary>
        /// Every blend factor has the form dt / (dt + damping). Example: a 0.016 s frame with
        /// damping 0.05 gives 0.242 of the remaining gap per frame. When dt is 0 or less, all
        /// factors are 0 and the frame leaves position, rotation and velocity unchanged.
        /// </summary>
        public void Update(UnityEngine.Vector3 _referencePosition, UnityEngine.Quaternion _referenceRotation, float _dt) {
            // Smaller damping values give factors closer to 1, so the filter follows the reference
            // more closely.
            float pt = _dt <= 0.0f ? 0.0f : _dt / (_dt + PositionDamping);
            float rt = _dt <= 0.0f ? 0.0f : _dt / (_dt + RotationDamping);
            float vt = _dt <= 0.0f ? 0.0f : _dt / (_dt + VelocityDamping);

            UnityEngine.Vector3 direction = _referencePosition - Position;
            UnityEngine.Vector3 dirnorm = direction.normalized;
            float dirlen = direction.magnitude;

            // Moves the target toward the reference only by the distance beyond the jitter radius.
            // Example: with radius 0.1 and the reference 0.15 away, the target lies 0.05 toward
            // it. Anything within 0.1 leaves the filter where it is.
            var referencePositionFactor = Position + dirnorm * UnityEngine.Mathf.Max(dirlen - PositionJitterRadius, 0.0f);
            float angle = UnityEngine.Quaternion.Angle(Rotation, _referenceRotation);
            // Same dead zone for rotation. Example: a 10 degree gap with a 2.5 degree jitter
            // slerps 7.5/10 = 0.75 of the way, leaving 2.5 degrees of lag. A zero angle takes the
            // reference rotation directly, which also avoids dividing by 0.
            var referenceRotationFactor = angle <= 0.0f ? _referenceRotation : UnityEngine.Quaternion.Slerp(Rotation, _referenceRotation, UnityEngine.Mathf.Max(angle - RotationJitterAngle, 0.0f) / angle);

            var finalPosition = UnityEngine.Vector3.Lerp(Position, referencePositionFactor, pt);
            // Velocity is the smoothed position's change divided by dt, blended into the previous
            // velocity by the velocity factor.
            var finalVelocity = UnityEngine.Vector3.Lerp(Velocity, _dt <= 0.0f ? Velocity : (finalPosition - Position) / _dt, vt);
            var finalRotation = UnityEngine.Quaternion.Slerp(Rotation, referenceRotationFactor, rt);

            Position = finalPosition;
            Rotation = finalRotation;
            Velocity = finalVelocity;
            Direction = finalRotation * UnityEngine.Vector3.forward;

            var flatVelocity = finalVelocity;
            flatVelocity.y = 0.0f;
            FlatVelocity = flatVelocity;

            var flatDirection = Direction;
            flatDirection.y = 0.0f;
            flatDirection.Normalize();
            // Normalize leaves a near-vertical direction at zero length, so this keeps the
            // previous flat heading instead of producing a zero LookRotation when looking straight
            // up or down.
            if (flatDirection.sqrMagnitude > 0.5f) {
                FlatDirection = flatDirection;
                FlatRotation = UnityEngine.Quaternion.LookRotation(flatDirection);
            }
        }
    }
    /// <summary>
    /// Smoothed pose of the player's NavMeshAgent. Initialize creates it, and UpdateFrame updates
    /// it every frame with LogicMain.FrameTime, even while the controller is inactive.
    /// </summary>
    public static TransformFilter AgentDataFilter { get; private set; }

    /// <summary>
    /// These three are read at the start of UpdateFrame, before the camera moves, so during that
    /// frame they describe the previous frame's camera.
    /// </summary>
    public UnityEngine.Vector3 LastCameraPosition { get; private set; }
    public UnityEngine.Vector3 LastCameraForward { get; private set; }
    public UnityEngine.Plane[] LastCameraFrustum { get; private set; }
    public UnityEngine.Camera Camera { get; private set; }
    public UnityEngine.Vector3 RaycastPosition { get { return m_raycastPosition; } }
    public UnityEngine.Vector3 TargetPosition { get { return m_targetPosition; } }
    public EPlayerState CurrentPlayerState { get; private set; }

    // Visibility
    private bool[] m_visible = new bool[2];

    public void OnDrawGizmos() {
    }
    private void ShowPlayerTrajectory() {
        float displacement = 5.0f;
        UnityEngine.Vector3 translation = AgentDataFilter.Velocity * 0.9f * LogicMain.FrameTime;

        UnityEngine.Vector3 origin = NavMeshAgent.transform.position;

        UnityEngine.Color color = UnityEngine.Color.red;
        color = UnityEngine.Color.green;

        UnityEngine.Vector3 headposition = NavMeshAgent.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head).position;
        color = UnityEngine.Color.blue;
        UnityEngine.Vector3 spineposition = NavMeshAgent.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).position;
    }

    /// <summary>
    /// Adds the controller to the parent of Camera.main, reusing it if one is already there.
    /// Instance is assigned before Initialize because Initialize calls Reset, which registers its
    /// listener through Instance. CameraStateHelper is initialized last, after the templates exist.
    /// </summary>
    public static AcierCameraController Create() {
        AcierCameraController i = UnityEngine.Camera.main.transform.parent.gameObject.AddComponentIfNotExist<AcierCameraController>();
        Instance = i;
        i.Initialize();
        CameraStateHelper.Initialize();
        return i;
    }
    /// <summary>
    /// Destroys the controller's whole GameObject, which includes the main camera under it, and
    /// then the collision probe component if one is set. Calling it again does nothing, because
    /// Instance is then null.
    /// </summary>
    public static void Shutdown() {
        if (Instance != null) {
            UnityEngine.Object.DestroyImmediate(Instance.gameObject);
            if (Instance.CollisionProbe) {
                UnityEngine.Object.DestroyImmediate(Instance.CollisionProbe);
            }
            Instance = null;
        }
    }

    private void OnPlayerStateChange(PlayerStateChangeEvent _event)
    {
        CurrentPlayerState = _event.PlayerState;
    }

    /// <summary>
    /// Maps each ECameraState to the template component of its type on the inactive templates
    /// object. GetComponent only finds types that Initialize added from m_states, so a type must
    /// appear in both places for its state to be creatable.
    /// </summary>
    private void InitializeTemplates(UnityEngine.GameObject parent) {
        m_templates = new BBDictionary<int, ICameraState>();
        m_templates[(int)ECameraState.Roaming] = parent.GetComponent<CameraStateRoaming>();
        m_templates[(int)ECameraState.Combat] = parent.GetComponent<CameraStateCombat>();
        m_templates[(int)ECameraState.Kill] = parent.GetComponent<CameraStateKill>();
        m_templates[(int)ECameraState.Haystack] = parent.GetComponent<CameraStateHaystack>();
        m_templates[(int)ECameraState.RooftopGarden] = parent.GetComponent<CameraStateRooftopGarden>();
        m_templates[(int)ECameraState.Bench] = parent.GetComponent<CameraStateBench>();
        m_templates[(int)ECameraState.Climb] = parent.GetComponent<CameraStateClimb>();
        m_templates[(int)ECameraState.JumpDown] = parent.GetComponent<CameraStateJumpDown>();
        m_templates[(int)ECameraState.LeapOfFaith] = parent.GetComponent<CameraStateLeapOfFaith>();
        m_templates[(int)ECameraState.Roof] = parent.GetComponent<CameraStateRoof>();
        m_templates[(int)ECameraState.RoofEdge] = parent.GetComponent<CameraStateRoofEdge>();
        m_templates[(int)ECameraState.Codex] = parent.GetComponent<CameraStateCodex>();
        m_templates[(int)ECameraState.Chest] = parent.GetComponent<CameraStateScriptedChest>();
        m_templates[(int)ECameraState.BenchAssassination] = parent.GetComponent<CameraStateScriptedBenchAssassination>();
        m_templates[(int)ECameraState.StealthAssassination] = parent.GetComponent<CameraStateScriptedStealthAssassination>();
        m_templates[(int)ECameraState.LeapAssassination] = parent.GetComponent<CameraStateScriptedLeapAssassination>();
        m_templates[(int)ECameraState.AirAssassination] = parent.GetComponent<CameraStateScriptedAirAssassination>();
        m_templates[(int)ECameraState.HaystackAssassination] = parent.GetComponent<CameraStateScriptedHaystackAssassination>();
        m_templates[(int)ECameraState.RooftopGardenAssassination] = parent.GetComponent<CameraStateScriptedRooftopGardenAssassination>();
        m_templates[(int)ECameraState.PigeonCoop] = parent.GetComponent<CameraStateScriptedPigeonCoop>();
        m_templates[(int)ECameraState.NPC] = parent.GetComponent<CameraStateNPC>();
        m_templates[(int)ECameraState.Introduction] = parent.GetComponent<CameraStateIntroduction>();
        m_templates[(int)ECameraState.Outro] = parent.GetComponent<CameraStateOutro>();
        m_templates[(int)ECameraState.Dead] = parent.GetComponent<CameraStateDead>();
        m_templates[(int)ECameraState.VR] = parent.GetComponent<CameraStateVR>();
        m_templates[(int)ECameraState.CustomAnimated] = parent.GetComponent<CameraStateCustomAnimation>();

        // Differs from m_templates only for Roaming, Combat, Climb, JumpDown and Roof.
        m_prototypeTemplates = new BBDictionary<int, ICameraState>();
        m_prototypeTemplates[(int)ECameraState.Roaming] = parent.GetComponent<CameraStateRoaming_Solnotor>();
        m_prototypeTemplates[(int)ECameraState.Combat] = parent.GetComponent<CameraStateCombat_Solnotor>();
        m_prototypeTemplates[(int)ECameraState.Kill] = parent.GetComponent<CameraStateKill>();
        m_prototypeTemplates[(int)ECameraState.Haystack] = parent.GetComponent<CameraStateHaystack>();
        m_prototypeTemplates[(int)ECameraState.RooftopGarden] = parent.GetComponent<CameraStateRooftopGarden>();
        m_prototypeTemplates[(int)ECameraState.Bench] = parent.GetComponent<CameraStateBench>();
        m_prototypeTemplates[(int)ECameraState.Climb] = parent.GetComponent<CameraStateClimb_Solnotor>();
        m_prototypeTemplates[(int)ECameraState.JumpDown] = parent.GetComponent<CameraStateJumpDown_Solnotor>();
        m_prototypeTemplates[(int)ECameraState.LeapOfFaith] = parent.GetComponent<CameraStateLeapOfFaith>();
        m_prototypeTemplates[(int)ECameraState.Roof] = parent.GetComponent<CameraStateRoof_Solnotor>();
        m_prototypeTemplates[(int)ECameraState.RoofEdge] = parent.GetComponent<CameraStateRoofEdge>();
        m_prototypeTemplates[(int)ECameraState.Codex] = parent.GetComponent<CameraStateCodex>();
        m_prototypeTemplates[(int)ECameraState.Chest] = parent.GetComponent<CameraStateScriptedChest>();
        m_prototypeTemplates[(int)ECameraState.BenchAssassination] = parent.GetComponent<CameraStateScriptedBenchAssassination>();
        m_prototypeTemplates[(int)ECameraState.StealthAssassination] = parent.GetComponent<CameraStateScriptedStealthAssassination>();
        m_prototypeTemplates[(int)ECameraState.LeapAssassination] = parent.GetComponent<CameraStateScriptedLeapAssassination>();
        m_prototypeTemplates[(int)ECameraState.AirAssassination] = parent.GetComponent<CameraStateScriptedAirAssassination>();
        m_prototypeTemplates[(int)ECameraState.HaystackAssassination] = parent.GetComponent<CameraStateScriptedHaystackAssassination>();
        m_prototypeTemplates[(int)ECameraState.RooftopGardenAssassination] = parent.GetComponent<CameraStateScriptedRooftopGardenAssassination>();
        m_prototypeTemplates[(int)ECameraState.PigeonCoop] = parent.GetComponent<CameraStateScriptedPigeonCoop>();
        m_prototypeTemplates[(int)ECameraState.NPC] = parent.GetComponent<CameraStateNPC>();
        m_prototypeTemplates[(int)ECameraState.Introduction] = parent.GetComponent<CameraStateIntroduction>();
        m_prototypeTemplates[(int)ECameraState.Outro] = parent.GetComponent<CameraStateOutro>();
        m_prototypeTemplates[(int)ECameraState.Dead] = parent.GetComponent<CameraStateDead>();
        m_prototypeTemplates[(int)ECameraState.VR] = parent.GetComponent<CameraStateVR>();
        m_prototypeTemplates[(int)ECameraState.CustomAnimated] = parent.GetComponent<CameraStateCustomAnimation>();
    }
    /// <summary>
    /// Prototyping swaps in the _Solnotor templates for Roaming, Combat, Climb, JumpDown and Roof.
    /// All other states use the same templates in both maps. None, Any and CinematicAssassination
    /// have no template.
    /// </summary>
    private ICameraState CreateState(ECameraState _state) {
        ICameraState template;
        if (Prototyping) {
            template = m_prototypeTemplates[(int)_state];
        }
        else {
            template = m_templates[(int)_state];
        }

        // The live state is a new component of the template's type on the controller's own object,
        // initialised through CopyFrom. The template itself stays on the inactive object
        // unchanged.
        ICameraState state = (ICameraState)gameObject.AddComponent(template.GetType());
        state.CopyFrom(template);
        return state;
    }
    /// <summary>
    /// Builds everything UpdateFrame needs. It caches the child Camera, creates the agent filter,
    /// loads CameraSetup, creates template components, builds the transition table, resets the
    /// state and loads the raycast values. The player's NavMeshAgent must already exist, because
    /// the filter is seeded from its transform.
    /// </summary>
    public void Initialize() {
        Camera = GetComponentInChildren<UnityEngine.Camera>();
        m_activeLayerMask = LayerMaskBlockers;

        // Jitter radius 0.1, position damping 0.05, rotation jitter 2.5 degrees, rotation damping
        // 0.05, velocity damping 0.1.
        AgentDataFilter = new TransformFilter(NavMeshAgent.transform, 0.1f, 0.05f, 2.5f, 0.05f, 0.1f);
        
        Events = gameObject.AddComponentIfNotExist<CameraEvents>();

        UnityEngine.GameObject cameraSetupPrefab = UnityEngine.Resources.Load("Camera/CameraSetup") as UnityEngine.GameObject;
        m_globalValues = cameraSetupPrefab.GetComponent<CameraValues>();
        m_templates = new BBDictionary<int, ICameraState>();
        var templatesRoot = new UnityEngine.GameObject("Templates");
        templatesRoot.transform.parent = this.transform;
        // Templates sit on an inactive child, so they only hold settings. CreateState places the
        // running copies on the controller's own object.
        templatesRoot.SetActive(false);

        // Only runs when no probe was assigned before Initialize.
        if (CollisionProbe == null) {
            UnityEngine.GameObject collisionProbePrefab = UnityEngine.Resources.Load("Camera/CameraCollisionProbe") as UnityEngine.GameObject;
            if (collisionProbePrefab != null) {
                UnityEngine.Object.Instantiate(collisionProbePrefab);
            }
        }

        // Adds one template per type in m_states. Each template copies the matching component from
        // the CameraSetup prefab when the prefab has one; otherwise it keeps its own defaults.
        foreach(Type camState in m_states) {
            ICameraState template = (ICameraState)templatesRoot.AddComponent(camState);
            if (template != null && cameraSetupPrefab != null) {
                ICameraState copySource = (ICameraState)cameraSetupPrefab.GetComponent(camState);
                if (copySource != null) {
                    template.CopyFrom(copySource);
                }
            }
        }

        // Must come after the loop above, because it fetches the components the loop just added.
        InitializeTemplates(templatesRoot);

        // Order matters: FindTransition takes the first matching row. Example: RoofEdge to Codex
        // matches the RoofEdge to Any row (1.5 s ease) before the Any to Codex row (instant cut),
        // because the source-specific fallback is checked first.
        m_transitions =
            new CameraTransitionEntry[]
            {
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.Codex,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Codex,
                    ECameraState.Any,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.CustomAnimated,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.JumpDown,
                    ECameraState.Roaming,
                    new CameraTransition(CameraTransition.EType.EaseFunction, default(Interpolate.EaseType), 1.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Introduction,
                    ECameraState.Any,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.Outro,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.RoofEdge,
                    new CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseInOutSine, 1.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.RoofEdge,
                    ECameraState.Any,
                    new CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseInOutSine, 1.5f)
                ),
                
                new CameraTransitionEntry(
                    ECameraState.Combat,
                    ECameraState.Kill,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Roaming,
                    ECameraState.Chest,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Roaming,
                    ECameraState.CinematicAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Roaming,
                    ECameraState.StealthAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Bench,
                    ECameraState.BenchAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Roaming,
                    ECameraState.LeapAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.AirAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Haystack,
                    ECameraState.HaystackAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.RooftopGarden,
                    ECameraState.RooftopGardenAssassination,
                    new CameraTransition(CameraTransition.EType.None, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Roaming,
                    ECameraState.PigeonCoop,
                    new CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseOutCirc, 3.5f)
                ),

                new CameraTransitionEntry(
                    ECameraState.Kill,
                    ECameraState.Combat,
                    new CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseOutCirc, 0.5f)
                ),
                                
                new CameraTransitionEntry(
                    ECameraState.Any,
                    ECameraState.Dead,
                    new CameraTransition(CameraTransition.EType.EaseFunction, default(Interpolate.EaseType), 0.0f)
                ),
                new CameraTransitionEntry(
                    ECameraState.Dead,
                    ECameraState.Any,
                    new CameraTransition(CameraTransition.EType.EaseFunction, Interpolate.EaseType.EaseOutSine, 5.0f)
                )
            };
        
        // Clears the current state, so the first UpdateFrame starts whatever CameraStateHelper
        // wants.
        Reset();

        // Default raycast and visibility values. UpdateFrame replaces them with the current
        // state's values whenever that state is a CameraStateRaycast.
        m_raycastValues = UnityEngine.Resources.Load<UnityEngine.GameObject>("Camera/Values/Raycast").GetComponent<RaycastValues>();
    }
    /// <summary>
    /// Unregisters the player-state listener only while UiMain is available, and drops the static
    /// Events reference.
    /// </summary>
    private void OnDestroy() {
        if (UiMain.IsAvailable)
        {
            UiMain.Instance.LogicInterface.RemoveListener<PlayerStateChangeEvent>(Instance.OnPlayerStateChange);
        }
        Events = null;
    }
    public void Reset() {
        m_current = null;
        // Registers OnPlayerStateChange through Instance and starts the tracked player state at
        // Undefined until the first event arrives.
        UiMain.Instance.LogicInterface.AddListener<PlayerStateChangeEvent>(Instance.OnPlayerStateChange);
        Instance.CurrentPlayerState = EPlayerState.Undefined;
    }

    /// <summary>
    /// Only gates UpdateFrame; it does not change the stack or the current state.
    /// </summary>
    public void SetActive(bool _active) {
        m_active = _active;
    }

    /// <summary>
    /// Runs one camera frame. It updates the agent filter and CameraStateHelper, starts a new state
    /// when the wanted type changes, and blends the stack. It then sets rotation, shake and field
    /// of view, updates outlines, corrects the position for walls, updates character visibility and
    /// clears camera events.
    /// </summary>
    public void UpdateFrame() {
        if (NavMeshAgent == null) {
            return;
        }

        // Runs before the m_active check, so the smoothed agent data stays current while the
        // camera is paused.
        AgentDataFilter.Update(NavMeshAgent.transform, LogicMain.FrameTime);
        
        CameraStateHelper.Refresh();

        // CameraStateHelper.Refresh above has already run, so WantedState stays up to date while
        // inactive.
        if (!m_active) {
            return;
        }

        LastCameraPosition = Camera.transform.position;
        LastCameraForward = Camera.transform.forward;
        LastCameraFrustum = UnityEngine.GeometryUtility.CalculateFrustumPlanes(Camera);
        var grantedState = CameraStateHelper.WantedState;
        UnityEngine.Vector3 position;
        UnityEngine.Vector3 raycastPosition;
        UnityEngine.Quaternion rotation;
        float fov;

        // First frame after Reset: the new state is pushed with no transition, so it gets full
        // weight and is read directly.
        if (m_current == null) {
            StartState(grantedState);
            m_current.UpdateState();
            StartOutlines();
            position = m_current.CurrentPosition;
            raycastPosition = m_current.CurrentRaycastPosition;
            rotation = m_current.CurrentRotation;
            fov = m_current.CurrentFieldOfView;
        }
        else {
            SolraDor.Debug.Profiling.Start("AcierCameraController::UpdateState()");
            // A change of wanted type pushes a new state on top instead of replacing the old one,
            // so both can be blended while the transition eases in.
            if (grantedState != m_current.StateType) {
                StartState(grantedState);
            }
            // Update weights.
            float remainingWeight = 1.0f;
            // With a single entry the blend would only reproduce that state, so the else branch
            // reads it directly.
            if (m_stack.Count > 1) {
                float[] weights = new float[m_stack.Count];
                int topStateIndex = m_stack.Count - 1;
                // Top-down, so newer states are served first. States granted 0 skip UpdateState
                // but still store a 0 weight for the blend loop.
                for (int i = topStateIndex; i >= 0; --i) {
                    StackedState stacked = m_stack[i];
                    ICameraState uState = stacked.CameraState;
                    stacked.UpdateWeight(ref remainingWeight);
                    float weight = stacked.GrantedWeight;
                    // Only states that are actually visible in the blend pay for UpdateState.
                    if (weight > 0.0f) {
                        uState.UpdateState();
                    }
                    weights[i] = weight;
                }

                // Update camera.
                UnityEngine.Vector3 forwardVec = UnityEngine.Vector3.zero;
                UnityEngine.Vector3 upVec = UnityEngine.Vector3.zero;
                position = UnityEngine.Vector3.zero;
                raycastPosition = UnityEngine.Vector3.zero;
                fov = 0.0f;
                // Weighted sum of each state's position, raycast position and field of view.
                // Weights from UpdateWeight add up to 1 as long as some entry wants full weight.
                // Orientation is blended as weighted forward and up vectors instead of
                // quaternions.
                for (int i = 0; i < m_stack.Count; ++i) {
                    StackedState stacked = m_stack[i];
                    ICameraState uState = stacked.CameraState;
                    float weight = weights[i];
                    position += uState.CurrentPosition * weight;
                    raycastPosition += uState.CurrentRaycastPosition * weight;
                    fov += uState.CurrentFieldOfView * weight;
                    forwardVec += (uState.CurrentRotation * UnityEngine.Vector3.forward) * weight;
                    upVec += (uState.CurrentRotation * UnityEngine.Vector3.up) * weight;
                }

                float fwdlen = forwardVec.magnitude;
                float uplen = upVec.magnitude;
                // Normalised blended forward and up vectors give the rotation. If either sum is
                // near zero, for example two equally weighted states facing opposite ways, the
                // current state's own rotation is used instead.
                rotation = (fwdlen > 0.00001f && uplen > 0.00001f && (forwardVec / fwdlen).sqrMagnitude > 0.00001f && (upVec / uplen).sqrMagnitude > 0.00001f) ? UnityEngine.Quaternion.LookRotation(forwardVec / fwdlen, upVec / uplen) : m_current.CurrentRotation;
                
                // Pruning happens after the blend, so a state that reached 0 this frame has still
                // taken part once with weight 0.
                if (!DontRemoveNotContributing) {
                    RemoveNonContributingStates();
                }
            }
            else {
                m_current.UpdateState();
                position = m_current.CurrentPosition;
                raycastPosition = m_current.CurrentRaycastPosition;
                rotation = m_current.CurrentRotation;
                fov = m_current.CurrentFieldOfView;
            }
            SolraDor.Debug.Profiling.Stop();
        }

        // The rotation is only written when it differs by more than 0.005 degrees.
        if (UnityEngine.Quaternion.Angle(transform.localRotation, rotation) > 0.005f) {
            transform.localRotation = rotation;
        }

        // Shake is applied on top of the blended rotation as random Euler angles per axis from the
        // range, scaled by the current strength. It is skipped while the game Timer is paused.
        if (m_animate && !Timer.Instance.IsPaused()) {
            m_shakeDistance = new UnityEngine.Vector3(
                UnityEngine.Random.Range(m_animationRange.x, m_animationRange.y),
                UnityEngine.Random.Range(m_animationRange.x, m_animationRange.y),
                UnityEngine.Random.Range(m_animationRange.x, m_animationRange.y));
            transform.Rotate(m_shakeDistance * m_animationStrength);
            // Strength is measured in Time.time, so time spent paused still counts toward the
            // shake's duration. Example: a 2 s shake gives strength 0.75 after 0.5 s.
            m_animationStrength = 1.0f - (UnityEngine.Time.time - m_animationStart) / (m_animationTime);
        }

        // Ends the shake once the linear fade reaches 0.
        if (m_animationStrength <= 0.0f) {
            m_animate = false;
        }
        
        Camera.fieldOfView = fov;

        UpdateOutlines();

        // Non-raycast states leave the previously loaded values in place.
        CameraStateRaycast raycastState = m_current as CameraStateRaycast;
        if (raycastState != null) {
            m_raycastValues = raycastState.Values;
        }
        // Squared jump of the raycast origin since last frame. The stored values are updated
        // before CorrectPosition, so inside it m_raycastPosition equals this frame's raycast
        // position.
        float raycastJump = UnityEngine.Vector3.SqrMagnitude(m_raycastPosition - raycastPosition);
        m_targetPosition = position;
        m_raycastPosition = raycastPosition;
        // 2500 is 50 squared, so a jump of more than 50 units switches the sphere casts from the
        // probe position to the new raycast position. Example: a 60 unit jump gives 3600.
        bool useOverride = raycastJump > 2500.0f;
        // The raycast position is passed twice: once as the ray origin and once as the probe
        // override centre.
        transform.position = CorrectPosition(position, raycastPosition, raycastPosition, useOverride);

        // Runs after the position is corrected, so it uses this frame's WallAvoidanceDistance.
        UpdateVisibility();

        if (Events != null) {
            Events.ClearEvents();
        }
    }
    /// <summary>
    /// Starts or restarts a shake. The range gives the random per-axis angles, and time is how many
    /// seconds the strength takes to fade from 1 to 0.
    /// </summary>
    public void StartAnimating(UnityEngine.Vector2 range, float time) {
        m_animate = true;
        m_animationStart = UnityEngine.Time.time;
        m_animationRange = range;
        m_animationTime = time;
    }

    /// <summary>
    /// Returns the camera position after wall avoidance. VR returns the input unchanged. Without a
    /// probe, a single ray is cast from the raycast position to the wanted position. With a probe,
    /// two sphere casts from the probe (or override) centre set a damped correction fraction, and
    /// the result lies at (1 - correction) of the way to the wanted position.
    /// </summary>
    protected UnityEngine.Vector3 CorrectPosition( UnityEngine.Vector3 position, UnityEngine.Vector3 raycastPosition, UnityEngine.Vector3 _collProbeOverridePos, bool _useOverride ) {
        UnityEngine.Vector3 resultingPosition = position;

        // m_current must be set here; UpdateFrame always has a state by this point.
        if (m_current.StateType == ECameraState.VR) {
            return position;
        }

        UnityEngine.RaycastHit hit;
        // Because m_raycastPosition was just set to this frame's raycast position, this is the
        // vector from the raycast origin to the wanted position.
        UnityEngine.Vector3 deltaPosition = position - m_raycastPosition;
        UnityEngine.Vector3 raycastOrigin = raycastPosition;
        UnityEngine.Vector3 raycastDirection = deltaPosition.normalized;
        float raycastDistance = UnityEngine.Mathf.Max(0.00001f, deltaPosition.magnitude);

        // The no-probe path uses the LayerMask property, which holds whatever mask the probe path
        // last chose; Initialize starts it at the blockers mask.
        if ( CollisionProbe == null ) {
            if ( UnityEngine.Physics.Raycast( raycastOrigin, raycastDirection, out hit, raycastDistance, LayerMask ) ) {
                UnityEngine.Vector3 hit_position = raycastOrigin + raycastDirection * hit.distance;
                resultingPosition = hit_position + hit.normal * MinDistanceToWall;
            }

            return resultingPosition;
        }

        // The cast normally starts at the probe's transform. After a large jump it starts from the
        // new raycast position, so it does not sweep across the old location.
        UnityEngine.Vector3 collisionSphereCenter = _useOverride ? _collProbeOverridePos : CollisionProbe.transform.position;
        UnityEngine.Vector3 offset = position - collisionSphereCenter;

        var targetDirection = offset.normalized;
        var targetDistance = offset.magnitude;

        // Each frame the correction first relaxes toward 0, so the camera drifts back out once
        // walls stop hitting.
        WallAvoidanceCorrection = Damping.Damp(WallAvoidanceCorrection, 0.0f, WallAvoidanceDamping, 1.0f);

        // Any see-through collider near the wanted position adds the see-through layers to both
        // casts below.
        UnityEngine.Collider[] seeThroughColliders = UnityEngine.Physics.OverlapSphere(position, MaxSeeThroughDistance, (int)Layers.StaticColliderCameraSeeThroughLayersMaskPreset);
        if (seeThroughColliders.Length > 0) {
            m_activeLayerMask = LayerMaskSeeThrough;
        }
        else {
            m_activeLayerMask = LayerMaskBlockers;
        }

        // The wide sphere only pulls the correction toward the hit fraction through damping.
        // Example: a target 4 units away with a hit at 3 aims the correction at 0.25.
        if (UnityEngine.Physics.SphereCast(collisionSphereCenter, MaxDistanceToWall, targetDirection, out hit, targetDistance, m_activeLayerMask)) {
            resultingPosition = collisionSphereCenter + targetDirection * hit.distance;
            WallAvoidanceCorrection = Damping.Damp(WallAvoidanceCorrection, 1f - hit.distance / targetDistance, WallAvoidanceDamping, 1.0f);
        }
        
        // The narrow sphere raises the correction straight to its hit fraction without damping, so
        // the camera cannot stay closer to a wall than this radius allows.
        if (UnityEngine.Physics.SphereCast(collisionSphereCenter, MinDistanceToWall, targetDirection, out hit, targetDistance, m_activeLayerMask)) {
            resultingPosition = collisionSphereCenter + targetDirection * hit.distance;
            WallAvoidanceCorrection = UnityEngine.Mathf.Max(WallAvoidanceCorrection, 1f - hit.distance / targetDistance);
        }

        // Example: correction 0.25 and target distance 4 give 3 units from the sphere centre.
        // UpdateVisibility also reads this value.
        WallAvoidanceDistance = (1f - WallAvoidanceCorrection) * targetDistance;
        resultingPosition = collisionSphereCenter + targetDirection* WallAvoidanceDistance;

        return resultingPosition;
    }

    private void StartOutlines() {
        m_outlines = m_current.Outlines && ShowCharacterOutline;
        if (!m_outlines) {
            AssassinRendering.DisableOutline();
        }
    }
    /// <summary>
    /// Called every active frame. It only switches the renderer when the current state's Outlines
    /// flag combined with ShowCharacterOutline changes.
    /// </summary>
    private void UpdateOutlines() {
        bool outlines = m_current.Outlines && ShowCharacterOutline;
        if (m_outlines != outlines) {
            if (outlines) {
                AssassinRendering.EnableOutline();
            }
            else {
                AssassinRendering.DisableOutline();
            }
            m_outlines = outlines;
        }
    }
    /// <summary>
    /// Hides the character when the camera is too close to the head or has been pushed too close by
    /// walls. Each test has hysteresis: once a test reports hidden, its threshold grows by the
    /// filter distance, so small movements cannot make the character flicker.
    /// </summary>
    private void UpdateVisibility() {
        UnityEngine.Transform referenceBone = Animator.GetBoneTransform(HumanBodyBones.Head);
        // The reference point is the head bone shifted along the bone's right axis by
        // hideReferenceHeightOffset.
        UnityEngine.Vector3 hideReferencePosition = referenceBone.position - referenceBone.right * m_raycastValues.hideReferenceHeightOffset;
        float distance = UnityEngine.Vector3.Distance(this.transform.position, hideReferencePosition);
        float filter = m_raycastValues.hideCharacterDistance;
        // Example: hide distance 0.5 and filter 0.2 hide the character below 0.5, and once hidden
        // the camera must be beyond 0.7 for it to show again.
        if (!m_visible[0])
            filter += m_raycastValues.hideCharacterFilterDistance;
        m_visible[0] = distance > filter;

        float wallDist = m_raycastValues.hideCharacterRaycastDistance;
        if (!m_visible[1])
            wallDist += m_raycastValues.hideCharacterRaycastFilterDistance;
        // Same hysteresis, applied to how far wall avoidance left the camera from the collision
        // sphere centre.
        m_visible[1] = WallAvoidanceDistance > wallDist;
        
        // With CullCharacter off, both tests are ignored; the current state's DrawAvatar flag can
        // still hide the character.
        bool visible = (m_visible[0] && m_visible[1]) || !CullCharacter;
        AssassinRendering.ToggleVisible(visible && m_current.DrawAvatar);
    }

    /// <summary>
    /// Gathers first and removes afterwards, so m_stack is not changed while it is being scanned.
    /// Each removed state gets EndState and then its component is destroyed. The current state
    /// stays even at weight 0.
    /// </summary>
    public void RemoveNonContributingStates() {
        List<StackedState> notcontributing = new List<StackedState>();
        for (int i = 0; i < m_stack.Count; ++i) {
            StackedState stacked = m_stack[i];
            if (stacked.GrantedWeight <= 0.0f) {
                notcontributing.Add(stacked);
            }
        } foreach(var stacked in notcontributing) {
            if (m_current == stacked.CameraState) {
                continue;
            }
            m_stack.Remove(stacked);
            stacked.CameraState.EndState();
            UnityEngine.Object.Destroy((UnityEngine.Object)stacked.CameraState);
        }
    }

    /// <summary>
    /// Creates the state from its template, lets it start from the previous current state, raises
    /// CameraStateStarted and pushes it on top with its transition. The previous state stays on the
    /// stack, so the blend fades it out as the new weight rises.
    /// </summary>
    public void StartState(ECameraState _state) {
        ICameraState previousState = m_current;
        m_current = CreateState(_state);
        // The outgoing state, or null on the first start, lets the new state take over from it.
        m_current.StartState(previousState);
        m_cameraStateEventArgs.CameraState = m_current;
        if (this.CameraStateStarted != null) {
            this.CameraStateStarted(this, m_cameraStateEventArgs);
        }

        // The first state gets no transition and therefore full weight at once. Later states must
        // derive from CameraStateBase for these casts to succeed.
        var transition =
            previousState != null
            ? FindTransition((CameraStateBase)previousState, (CameraStateBase)m_current)
            : null;

        m_stack.Add(new StackedState(m_current, transition));
    }

    /// <summary>
    /// Looks up the transition between two states by TransitionStateType. It tries the exact pair
    /// first, then the source with Any as destination, then Any with the destination, and finally
    /// the default 1 s EaseInOutSine. Within each pass the first matching row in m_transitions
    /// wins.
    /// </summary>
    public CameraTransition FindTransition(CameraStateBase _src, CameraStateBase _dest) {
        // A null source becomes None, which no row uses as a source, so only the
        // Any-to-destination pass or the default can match.
        var src = (_src != null) ? _src.TransitionStateType : ECameraState.None;
        var dest = _dest.TransitionStateType;
        // Example: Combat to Kill matches the exact row (an instant cut), while Dead to Roaming
        // falls through to Dead to Any, a 5 s EaseOutSine.
        CameraTransitionEntry[] transitions = Array.FindAll(m_transitions, o => o.Source == src && o.Destination == dest);
        if (transitions.Length > 0) {
            return transitions[0].Transition;
        }
        transitions = Array.FindAll(m_transitions, o => o.Source == src && o.Destination == ECameraState.Any);
        if (transitions.Length > 0) {
            return transitions[0].Transition;
        }
        transitions = Array.FindAll(m_transitions, o => o.Source == ECameraState.Any && o.Destination == dest);
        if (transitions.Length > 0) {
            return transitions[0].Transition;
        }
        // Serialized default used when no row matches, for example Roaming to Combat.
        return m_defaultTransition;
    }
}
