/*
 * Drives a NavMeshAgent character from Animator root motion and keeps the animator, the agent and
 * the transform in step. OnEnable gets the agent and animator and builds the state machine. Start
 * then requires an AnimatorDataController, stops the agent from moving the transform itself and
 * seeds the pose. Each OnAnimatorMove starts a working pose (NextPosition/NextRotation) from the
 * transform plus root motion, updates data states, the random parameter, the state machine and the
 * task manager, whose tasks can adjust that pose through CorrectPosition, KeepDistance and
 * FaceDirection. It then writes the pose back to the transform and the agent. The class also holds
 * per-character tuning: speed factors, jump and leap ranges, damped look-at IK weights and crouch
 * interpolation.
 */
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.CharacterData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Helpers;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using SharedBaseLib;
using System;
using System.Collections.Generic;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

/// <summary>
/// Behaviour class for animator-controller-driven objects.
/// </summary>
[RequireComponent(typeof(NavMeshAgent), typeof(Animator))]
public class AnimationController : MonoBehaviour, IAnimatorEventListener
{
    public static readonly int Invalid = -1;

    /// <summary> The tag walk run </summary>
    public static readonly int TagWalkRun = Animator.StringToHash("WalkRun");

    /// <summary> The hay stack target distance minimum </summary>
    public static float HaystackTargetDistanceMin = 0.5f;
    /// <summary> The hay stack target distance maximum </summary>
    public static float HaystackTargetDistanceMax = 1f;

    /// <summary> The bench target distance </summary>
    public static float BenchTargetDistance = 1.7f;
    /// <summary> The bench target distance relative </summary>
    public static float BenchTargetDistanceRelative = .35f;
    /// <summary> The bench target distance maximum </summary>
    public static float BenchTargetDistanceMax = 2.0f;

    /// <summary> The roof top garden target distance maximum </summary>
    public static float RooftopGardenTargetDistanceMax = 1f;

    /// <summary> The minimum animator npc identifier </summary>
    public const int MinAnimatorNpcId = 1;
    /// <summary> The maximum animator npc identifier </summary>
    public const int MaxAnimatorNpcId = 4;
    /// <summary> The delta animator npc identifier </summary>
    public const int DeltaAnimatorNpcId = 3;

    /// <summary> The ground height offset </summary>
    public static float GroundHeightOffset = 0f;
    /// <summary> The debugging </summary>
    public static bool Debugging = false;
    /// <summary> The walk on collider </summary>
    public static bool WalkOnCollider = false;

    /// <summary>
    /// Aliases below share the underlying values of the main members, so a switch case on Front
    /// also matches Fwd and North.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// First member, so it is the enum's default value; the leap-range getters return 1 for it.
        /// </summary>
        Unknown,
        Front,
        Left,
        Right,
        Back,
        FrontLeft,
        FrontRight,
        BackLeft,
        BackRight,

        // Other names the callers use for the same directions.
        Invalid = Unknown,
        Fwd = Front,
        Bwd = Back,
        North = Front,
        South = Back,
        StrafingF_L = FrontLeft,
        StrafingF_R = FrontRight,
        StrafingB_L = BackLeft,
        StrafingB_R = BackRight,
    }

    /// <summary>
    /// Only read through StopAnimDistance; Copy carries it to duplicated components.
    /// </summary>
    [SerializeField]
    float stopAnimDistance = .7f;
    [SerializeField]
    float turnThreshold180 = 135f;
    [SerializeField]
    float m_RotationMargin = .5f;
    [SerializeField]
    float m_TranslateMargin = .1f;

    [SerializeField]
    public SolraDor.Utils.FloatRange m_GroundJump = new SolraDor.Utils.FloatRange(1f, 2.5f);
    [SerializeField]
    SolraDor.Utils.FloatRange m_WallJump = new SolraDor.Utils.FloatRange(.2f, 1.8f);

    /// <summary>
    /// Divisor in GetBankAmount, so it must be non-zero; turning angles beyond it saturate the bank
    /// at ±1.
    /// </summary>
    [SerializeField]
    float m_BankRange = 90f;

    /// <summary>
    /// Pairs a movement speed type with a factor that is clamped to 0..1 when constructed. A
    /// runtime override replaces that factor while it is above MathHelper.Epsilon.
    /// </summary>
    [Serializable]
    public class MovementInformation
    {
        public MovementInformation(EMovementSpeed _type, float _factor)
        {
            m_Movement = _type;
            // A factor of 1.5 is stored as 1 and -0.2 as 0; override values set later are not
            // clamped.
            m_Velocity = Mathf.Clamp01(_factor);
        }

        public EMovementSpeed SpeedType => m_Movement;
        public const float InvalidVelocityOverwrite = -1f;

        /// <summary>
        /// With the override at its default of -1, the serialized factor is used; after
        /// OverwriteSpeedFactor(1.2f), 1.2 is returned.
        /// </summary>
        public float SpeedFactor => m_VelocityOverwrite > MathHelper.Epsilon ? m_VelocityOverwrite : m_Velocity;

        public void OverwriteSpeedFactor(float _speedFactor) => m_VelocityOverwrite = _speedFactor;
        public void ResetSpeedFactor() => m_VelocityOverwrite = InvalidVelocityOverwrite;
        /// <summary>
        /// Builds a new entry from the serialized type and factor only, so the override starts at
        /// -1 again.
        /// </summary>
        public MovementInformation CopySerialized() => new MovementInformation(m_Movement, m_Velocity);

        [SerializeField]
        EMovementSpeed m_Movement;
        [SerializeField]
        float m_Velocity;

        /// <summary>
        /// Not serialized, so every new or copied instance starts without an override.
        /// </summary>
        float m_VelocityOverwrite = InvalidVelocityOverwrite;
    }
    /// <summary>
    /// Default speed table searched by GetSpeedFactor, and GetSpeedFactor returns the first match.
    /// For example, WalkNormal with an agent max speed of 3.5 gives CalculateSpeed = 0.44 × 3.5 =
    /// 1.54.
    /// </summary>
    [SerializeField]
    public List<MovementInformation> m_MovementSpeeds = new List<MovementInformation>()
    {
        new MovementInformation(EMovementSpeed.WalkUltraSlow, .10f),
        new MovementInformation(EMovementSpeed.WalkSlow, .30f),
        new MovementInformation(EMovementSpeed.WalkNormal, .44f),
        new MovementInformation(EMovementSpeed.WalkRunning, .70f),
        new MovementInformation(EMovementSpeed.Running, 1f),
    };

    [SerializeField]
    Vector3 m_HandOffset = new Vector3(0f, -0f, .05f);

    /// <summary>
    /// The per-direction minimum and maximum leap distances below are returned by
    /// GetAssassinationLeapRangeMin/Max, which map each of the four cardinal directions to its
    /// pair.
    /// </summary>
    [SerializeField]
    public float m_AssassinationLeapRangeMin_Left = 2f;
    [SerializeField]
    public float m_AssassinationLeapRangeMax_Left = 3.5f;

    [SerializeField]
    public float m_AssassinationLeapRangeMin_Right = 2f;
    [SerializeField]
    public float m_AssassinationLeapRangeMax_Right = 3.7f;

    [SerializeField]
    public float m_AssassinationLeapRangeMin_Front = 2f;
    [SerializeField]
    public float m_AssassinationLeapRangeMax_Front = 3.5f;

    [SerializeField]
    public float m_AssassinationLeapRangeMin_Back = 2f;
    [SerializeField]
    public float m_AssassinationLeapRangeMax_Back = 3.5f;

    /// <summary>
    /// Used to resolve Character on every access; it is not cached.
    /// </summary>
    EntityId m_EntityId = EntityId.InvalidId;

    Vector3 m_Velocity = Vector3.zero;
    public bool ApplyRootMotion { get; set; }
    /// <summary>
    /// Captured once from agent.speed in Start and used as the divisor for GetSpeed and
    /// GetSpeedFactor(); it is zero until Start runs.
    /// </summary>
    float m_AgentMaxSpeed;

    NavMeshAgent m_Agent;
    AnimationTaskManager m_TaskManager;

    AnimatorStateMachineStatic m_AnimatorStateMachineStatic;

    ICharacterDefinition m_characterDefinition;

    /// <summary>
    /// Seconds accumulated since the Random animator parameter was last refreshed; 0 forces a
    /// refresh on the next OnUpdateRandom.
    /// </summary>
    float m_LastRandomUpdateSec = 0f;

    AnimatorStateMachine m_AnimatorStateMachine;

    /// <summary>
    /// Assigned in Start; OnAnimatorMove returns early while it is null.
    /// </summary>
    AnimatorDataController m_DataController;

    /// <summary>
    /// Whether's the current ik foot meant to be the right one?
    /// </summary>
    bool m_RightFoot = false;

    /// <summary>
    /// Current look-at IK values sent to the animator. OnAnimatorIK damps each one toward its
    /// target below.
    /// </summary>
    Vector3 m_ikLookAtPosition = Vector3.zero;
    float m_ikWeight;
    float m_ikBodyWeight;
    float m_ikHeadWeight = 1f;
    float m_ikEyesWeight;
    float m_ikClampWeight = .5f;

    /// <summary>
    /// Targets set by SetLookAtWeight; head 1 and clamp 0.5 match that method's defaults.
    /// </summary>
    float m_ikWeightTarget;
    float m_ikBodyWeightTarget;
    float m_ikHeadWeightTarget = 1f;
    float m_ikEyesWeightTarget;
    float m_ikClampWeightTarget = .5f;

    public AnimatorDataController DataController { get => m_DataController; private set => m_DataController = value; }

    public Character Character => m_EntityId.TryGetEntity<Character>();
    public ICharacterDefinition CharacterDefinition => Character.DoIfSet(c => c.CharacterDefinition.Definition, null);
    public FloatRange GroundJump => m_GroundJump;
    public FloatRange WallJump => m_WallJump;
    public Vector3 HandOffset { get => m_HandOffset; private set => m_HandOffset = value; }
    public float TranslateMargin { get => m_TranslateMargin; private set => m_TranslateMargin = value; }
    public float RotationMargin { get => m_RotationMargin; private set => m_RotationMargin = value; }
    public float StopAnimDistance { get => stopAnimDistance; private set => stopAnimDistance = value; }
    public float TurnThreshold180 { get => turnThreshold180; private set => turnThreshold180 = value; }
    public Vector3 Velocity { get => m_Velocity; set => m_Velocity = value; }

    public AnimationTaskManager TaskManager { get => m_TaskManager; private set => m_TaskManager = value; }
    public Animator Animator { get; private set; }
    public NavMeshAgent Agent { get => m_Agent; private set => m_Agent = value; }
    public AnimatorStateMachine StateMachine { get => m_AnimatorStateMachine; private set => m_AnimatorStateMachine = value; }
    public AnimatorStateMachineStatic StateMachineStatic => m_AnimatorStateMachineStatic;
    public float AgentMaxSpeed { get => m_AgentMaxSpeed; private set => m_AgentMaxSpeed = value; }

    /// <summary>
    /// Static, so it shuts down the shared AnimatorDataIndex for every instance, not just one.
    /// </summary>
    public static void Clear()
    {
        AnimatorDataIndex.Shutdown();
    }

    /// <summary>
    /// Adds a fresh component to _dest and copies only the tuning fields. Runtime state such as the
    /// entity id, reference speed and idle type is not copied, and agent, animator and controllers
    /// come from the new component's own OnEnable and Start. The Profiling Start/Stop calls are
    /// nested and must stay balanced.
    /// </summary>
    public static void Copy(AnimationController _source, GameObject _dest)
    {
        Profiling.Start(nameof(AnimationController) + "::" + nameof(Copy) + "()");

        Profiling.Start("AddComponent");
        var component = _dest.AddComponent<AnimationController>();
        Profiling.Stop();

        component.turnThreshold180 = _source.turnThreshold180;
        component.m_BankRange = _source.m_BankRange;
        component.stopAnimDistance = _source.stopAnimDistance;
        component.m_RotationMargin = _source.m_RotationMargin;
        component.m_TranslateMargin = _source.m_TranslateMargin;
        component.m_HandOffset = _source.m_HandOffset;
        component.m_AssassinationLeapRangeMin_Back = _source.m_AssassinationLeapRangeMin_Back;
        component.m_AssassinationLeapRangeMin_Front = _source.m_AssassinationLeapRangeMin_Front;
        component.m_AssassinationLeapRangeMin_Left = _source.m_AssassinationLeapRangeMin_Left;
        component.m_AssassinationLeapRangeMin_Right = _source.m_AssassinationLeapRangeMin_Right;
        component.m_AssassinationLeapRangeMax_Back = _source.m_AssassinationLeapRangeMax_Back;
        component.m_AssassinationLeapRangeMax_Front = _source.m_AssassinationLeapRangeMax_Front;
        component.m_AssassinationLeapRangeMax_Left = _source.m_AssassinationLeapRangeMax_Left;
        component.m_AssassinationLeapRangeMax_Right = _source.m_AssassinationLeapRangeMax_Right;
        component.m_GroundJump = _source.m_GroundJump;
        component.m_WallJump = _source.m_WallJump;
        // Removes the default entries the new component got from its field initializer before the
        // source table is copied in.
        component.m_MovementSpeeds.Clear();
        // Each entry is copied from its serialized values, so source and copy hold their own
        // MovementInformation objects and runtime speed overrides are not carried over.
        foreach (var info in _source.m_MovementSpeeds)
            component.m_MovementSpeeds.Add(info.CopySerialized());
        Profiling.Stop();
    }

    public EntityId EntityId { get => m_EntityId; set => m_EntityId = value; }

    /// <summary>
    /// Turning angle from _agent toward this component's agent steering target, clamped and
    /// normalised. With m_BankRange 90, an angle of 45 gives 0.5 and 120 gives 1.
    /// </summary>
    public float GetBankAmount(NavMeshAgent _agent)
    {
        return Mathf.Clamp(_agent.GetTurningAngle(m_Agent.steeringTarget), -m_BankRange, m_BankRange) / m_BankRange;
    }

    /// <summary>
    /// Speed relative to the agent speed captured in Start. A velocity of 1.75 with a max of 3.5
    /// gives 0.5, and faster motion gives values above 1.
    /// </summary>
    public float GetSpeed(Vector3 _velocity)
    {
        return _velocity.magnitude / m_AgentMaxSpeed;
    }

    /// <summary>
    /// The two-hands variants share the single-hand handlers. Foot events set m_RightFoot, other
    /// types are ignored, and false is returned in every case.
    /// </summary>
    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.SwitchToLeftHand:
            case AnimatorEventType.SwitchToTwoHandsFromLeft:
                OnAnimatorEventSwitchToLeftHand(_event);
                break;
            case AnimatorEventType.SwitchToRightHand:
            case AnimatorEventType.SwitchToTwoHandsFromRight:
                OnAnimatorEventSwitchToRightHand(_event);
                break;
            case AnimatorEventType.SwitchToLeftFoot:
                OnAnimatorEventSwitchToLeftFoot(_event);
                break;
            case AnimatorEventType.SwitchToRightFoot:
                OnAnimatorEventSwitchToRightFoot(_event);
                break;
            default:
                break;
        }
        return false;
    }

    public void SetRightFoot(bool _rightFoot)
    {
        m_RightFoot = _rightFoot;
    }

    /// <summary>
    /// Only stores targets; the applied weights approach them over later OnAnimatorIK calls through
    /// Damping.
    /// </summary>
    public void SetLookAtWeight(float _weight, float _bodyWeight = 0f, float _headWeight = 1f, float _eyesWeight = 0f, float _clampWeight = 0.5f)
    {
        m_ikWeightTarget = _weight;
        m_ikBodyWeightTarget = _bodyWeight;
        m_ikHeadWeightTarget = _headWeight;
        m_ikEyesWeightTarget = _eyesWeight;
        m_ikClampWeightTarget = _clampWeight;
    }

    public void SetLookAtPosition(Vector3 _pos)
    {
        m_ikLookAtPosition = _pos;
    }

    public bool GetRightFoot()
    {
        return m_RightFoot;
    }

    public float CalculateSpeed(EMovementSpeed _speed)
    {
        return GetSpeedFactor(_speed) * AgentMaxSpeed;
    }

    /// <summary>
    /// Blends NextRotation toward a horizontal facing and returns the full target rotation, not the
    /// blended one. Weight is dt/(dt+damping): dt 0.016 with damping 0.1 moves about 14% of the way
    /// each frame. A frame time of 0 gives weight 0, so nothing changes.
    /// </summary>
    public Quaternion FaceDirection(Vector3 _direction, float _damping = .1f)
    {
        _direction.y = 0;
        _direction.Normalize();

        Quaternion targetRotation = NextRotation;
        // After Normalize the squared length is 1, or 0 for a too-short vector, so this only
        // rejects a zero direction and keeps the current rotation as target.
        if (_direction.sqrMagnitude > 0.01f)
        {
            targetRotation = Quaternion.LookRotation(_direction);
        }

        float weight = LogicMain.FrameTime <= 0f ? 0f : LogicMain.FrameTime / (LogicMain.FrameTime + _damping);
        NextRotation = Quaternion.Lerp(NextRotation, targetRotation, weight);

        return targetRotation;
    }

    /// <summary>
    /// Frame-rate-aware smoothing. Start 0, end 1, dt 0.02, damping 0.1 gives weight 0.1667 and
    /// returns 0.1667.
    /// </summary>
    public float Damping(float _start, float _end, float _damping = .1f)
    {
        float weight = LogicMain.FrameTime <= 0f ? 0f : LogicMain.FrameTime / (LogicMain.FrameTime + _damping);
        return Mathf.Lerp(_start, _end, weight);
    }

    /// <summary>
    /// Pulls this frame's step (PreviousPosition → NextPosition) back onto the navmesh, sliding
    /// along the mesh edge when the step left it. It then adds GroundHeightOffset and damps toward
    /// the result through the overload. It returns true without changes when frame time is zero or
    /// the step is implausibly fast.
    /// </summary>
    public bool CorrectPosition(float _damping = .1f)
    {
        if (LogicMain.FrameTime < float.Epsilon)
            return true;

        var nextPosition = NextPosition;
        var previousPosition = PreviousPosition;

        var direction = nextPosition - previousPosition;
        var normDirection = direction.normalized;
        var distance = direction.magnitude;

        // Implied speed of the step; moving 0.3 in 0.02 s gives 15, which exceeds 10 and skips
        // correction as a jump or teleport.
        var velocity = distance / LogicMain.FrameTime;

        if (velocity > 10f)
            return true;

        Profiling.Start("CorrectPosition.FindGround");

        NavMeshHit hit;
        // If sampling fails, nextPosition keeps its uncorrected value.
        if (NavigationHelper.CascadingSamplePosition(nextPosition, out hit, m_Agent.areaMask))
        {
            // Only the horizontal offset matters here. A shift over 0.01 (squared 0.0001) means
            // the step left the mesh, and a sliding direction is searched for.
            Vector3 deltaVelocity = hit.position - nextPosition;
            deltaVelocity.y = 0;

            nextPosition = hit.position;

            if (deltaVelocity.sqrMagnitude > .0001f)
            {
                Profiling.Start("CorrectPosition.FindSlope");

                float velocityEstimateDistance = .3f;

                NavMeshHit spotAhead = new NavMeshHit();
                // Probes 0.3 ahead along the step; a reported distance between 0.01 and 0.7 is
                // accepted as a usable edge point.
                NavigationHelper.SafeRaycast(previousPosition, previousPosition + normDirection * velocityEstimateDistance, ref spotAhead, m_Agent.areaMask);
                if (spotAhead.distance > .01f && spotAhead.distance < velocityEstimateDistance * 2f + .1f)
                {
                    NavMeshHit spotBehind = new NavMeshHit();
                    // Probes from that point back toward the previous position to find a second
                    // point along the boundary.
                    NavigationHelper.SafeRaycast(spotAhead.position, previousPosition, ref spotBehind, m_Agent.areaMask);

                    if (spotBehind.distance > .01f && spotBehind.distance < velocityEstimateDistance * 2f + .1f)
                    {
                        // Re-applies the step length along the line between the two probe points,
                        // so the character slides along the edge instead of stopping.
                        var slope = spotAhead.position - spotBehind.position;
                        var slipDir = spotBehind.position + slope.normalized * distance;
                        nextPosition = slipDir;
                    }
                }
                Profiling.Stop();
            }
        }
        Profiling.Stop();


        // Casts 1 unit down from 0.5 above, so only static collider surfaces within about ±0.5 of
        // the point replace its height.
        if (WalkOnCollider)
        {
            RaycastHit onCollider;
            if (Physics.Raycast(nextPosition + Vector3.up * .5f, Vector3.down, out onCollider, 1f, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset))
            {
                nextPosition = onCollider.point;
            }
        }

        return CorrectPosition(nextPosition + (Vector3.up * GroundHeightOffset), _damping);
    }

    /// <summary>
    /// Returns false once NextPosition is within 0.01 of the target (squared 0.0001). Otherwise it
    /// damps toward the target and returns true, even when a zero frame time makes the weight 0.
    /// </summary>
    public bool CorrectPosition(Vector3 _targetPosition, float _damping = .1f)
    {
        if ((NextPosition - _targetPosition).sqrMagnitude > .0001f)
        {
            float weight = LogicMain.FrameTime <= 0f ? 0f : LogicMain.FrameTime / (LogicMain.FrameTime + _damping);
            NextPosition = Vector3.Lerp(NextPosition, _targetPosition, weight);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the signed distance of NextPosition from the plane through _point along _normal, which
    /// must be unit length for distances to be in world units. At distance 0.3 with a minimum of
    /// 0.5 the goal moves 0.2 out along the normal. With _moveCloser at distance 0.8 it moves 0.3
    /// in.
    /// </summary>
    public void KeepDistance(Vector3 _point, Vector3 _normal, float _minDistance, bool _moveCloser = false, float _damping = .1f)
    {
        var position = NextPosition;

        float distanceToPointPlane = Vector3.Dot((position - _point), _normal);
        if (distanceToPointPlane < _minDistance || _moveCloser)
        {
            var projection = position - _normal * (distanceToPointPlane - _minDistance);

            float weight = LogicMain.FrameTime <= 0f ? 0f : LogicMain.FrameTime / (LogicMain.FrameTime + _damping);
            var next = Vector3.Lerp(position, projection, weight);
            NextPosition = next;
        }
    }

    /// <summary>
    /// Runs after OnEnable has set Animator and Agent. An AnimatorDataController must be on the
    /// same object, because it is used without a null check.
    /// </summary>
    void Start()
    {
        CrouchValue = new AutoScalarInterpolation();
        DataController = gameObject.GetComponent<AnimatorDataController>();
        DataController.RegisterEventListener(this);

        Animator.SetClimbRightHand(false);
        m_Agent.updatePosition = false; // required for OnAnimatorMove()
        m_Agent.updateRotation = false; // required for OnAnimatorMove()
        Animator.applyRootMotion = true;
        ApplyRootMotion = Animator.applyRootMotion;

        // Without the AnimationMain singleton the static state machine stays null.
        if (Singleton<AnimationMain>.IsAvailable)
        {
            m_AnimatorStateMachineStatic = Singleton<AnimationMain>.Instance.GetAnimatorStateMachineStatic(Animator);
        }

        m_TaskManager = new AnimationTaskManager(this);

        // Later agent.speed changes are measured against this value by GetSpeedFactor().
        m_AgentMaxSpeed = m_Agent.speed;

        // Seeding Previous and Next with the current pose makes the first frame's step zero for
        // CorrectPosition.
        PreviousPosition = transform.position;
        PreviousRotation = transform.rotation;

        NextPosition = PreviousPosition;
        NextRotation = PreviousRotation;

        // Runs last, after the task manager and max speed are set on this component.
        Assets.Scripts.Mission.Logic.LogicConstants.InitializeDefaultSpeeds(this);
    }

    /// <summary>
    /// Applies the look-at position directly and damps every weight toward its target once per IK
    /// pass.
    /// </summary>
    public void OnAnimatorIK()
    {
        Animator.SetLookAtPosition(m_ikLookAtPosition);

        m_ikWeight = Damping(m_ikWeight, m_ikWeightTarget);
        m_ikBodyWeight = Damping(m_ikBodyWeight, m_ikBodyWeightTarget);
        m_ikHeadWeight = Damping(m_ikHeadWeight, m_ikHeadWeightTarget);
        m_ikEyesWeight = Damping(m_ikEyesWeight, m_ikEyesWeightTarget);
        m_ikClampWeight = Damping(m_ikClampWeight, m_ikClampWeightTarget);

        Animator.SetLookAtWeight(
            m_ikWeight,
            m_ikBodyWeight,
            m_ikHeadWeight,
            m_ikEyesWeight,
            m_ikClampWeight
        );
    }

    /// <summary>
    /// NextPosition/NextRotation are the working pose for the current OnAnimatorMove and are
    /// changed by the helper methods. Previous holds the pose stored at the end of the last frame.
    /// </summary>
    public Vector3 NextPosition { get; set; }
    public Quaternion NextRotation { get; set; }
    public Vector3 PreviousPosition { get; private set; }
    public Quaternion PreviousRotation { get; private set; }

    /// <summary>
    /// Refreshes the animator's Random parameter about once per second and on the first call. It
    /// uses the Timer singleton's delta time when available, otherwise Unity's.
    /// </summary>
    void OnUpdateRandom()
    {
        bool needsUpdate = m_LastRandomUpdateSec == 0f || m_LastRandomUpdateSec >= 1f;

        if (needsUpdate)
        {
            float random = UnityEngine.Random.value;

            Animator.SetFloat(AnimatorParameters.RandomHash, random);

            m_LastRandomUpdateSec = 0f;
        }

        if (Singleton<Timer>.IsAvailable)
        {
            m_LastRandomUpdateSec += Singleton<Timer>.Instance.deltaTime;
        }
        else
        {
            m_LastRandomUpdateSec += Time.deltaTime;
        }
    }

    /// <summary>
    /// The order here matters: seed pose, add root motion, crouch, data states, random, state
    /// machine, then tasks. Tasks run last so their pose edits are what get applied.
    /// </summary>
    public void OnAnimatorMove()
    {
        var entity = gameObject.GetComponent<Assets.Scripts.Mission.Logic.EntityWrapperComponent>();
        // An entity wrapper without an entity skips the whole frame, including root motion.
        if (entity != null && entity.Entity == null)
            return;
        if (DataController == null) // fall back for animator controllers without wrapper-component or animatorframeencoder
            return;

        NextPosition = transform.position;
        NextRotation = transform.rotation;

        if (ApplyRootMotion && !Singleton<Timer>.Instance.IsPaused())
        {
            NextPosition += Animator.deltaPosition;
            NextRotation *= Animator.deltaRotation;
        }

        // Pushes the crouch scalar while it interpolates, or whenever the animator's value has
        // drifted from it.
        if (CrouchValue.IsRunning || CrouchValue.Scalar != Animator.GetCurrentCrouchWalk())
        {
            Animator.SetCurrentCrouchWalk(CrouchValue.Scalar);
        }

        DataController.UpdateStates();
        OnUpdateRandom();

        m_AnimatorStateMachine.Update();
        m_TaskManager.OnUpdate();

        Profiling.Start("Apply transforms");
        {
            // Movement threshold scales with frame time: dt 0.02 gives 0.0002, compared squared
            // (4e-8) against tiny position changes.
            float _epsilon = 0.01f * LogicMain.FrameTime;
            _epsilon *= _epsilon;
            if ((NextPosition - transform.position).sqrMagnitude > _epsilon)
            {
                transform.position = NextPosition;
            }

            // Rotation is written only when it differs by more than dt degrees.
            if (Quaternion.Angle(transform.rotation, NextRotation) > 1f * LogicMain.FrameTime)
            {
                transform.rotation = NextRotation;
            }

            // With updatePosition off (set in Start) the agent's simulated position must be fed
            // manually to stay in step with the transform.
            if (!Agent.updatePosition)
            {
                if ((NextPosition - Agent.nextPosition).sqrMagnitude > _epsilon)
                {
                    Agent.nextPosition = NextPosition;
                }
            }

            // Stored even when the transform write was skipped, so the next CorrectPosition
            // measures from this pose.
            PreviousPosition = NextPosition;
            PreviousRotation = NextRotation;
        }
        Profiling.Stop();
    }

    /// <summary>
    /// Resetting the timer makes OnUpdateRandom pick a new random value immediately.
    /// </summary>
    public void Attach()
    {
        if (m_DataController != null)
            m_DataController.Attach();

        m_LastRandomUpdateSec = 0f;
        OnUpdateRandom();
    }

    /// <summary>
    /// Task manager and data controller are null-checked because they only exist after Start; the
    /// state machine is created in OnEnable.
    /// </summary>
    public void Detach()
    {
        if (m_TaskManager != null)
            m_TaskManager.Detach();
        if (m_DataController != null)
            m_DataController.Detach();

        m_AnimatorStateMachine.Reset();
    }

    /// <summary>
    /// Runs before Start and again on every re-enable, each time replacing the state machine with a
    /// new one. The agent is snapped to the mesh within three times its height.
    /// </summary>
    void OnEnable()
    {
        Agent = GetComponent<NavMeshAgent>();
        Animator = GetComponent<Animator>();
        m_AnimatorStateMachine = new AnimatorStateMachine(Animator);

        m_Agent.SnapToMesh(m_Agent.height * 3f, m_Agent.areaMask);
    }
    void OnDestroy()
    {
    }
    void OnDrawGizmos()
    {
        if (m_TaskManager != null)
            m_TaskManager.OnDrawGizmos();
    }

    public EMovementSpeed ReferenceMovementSpeed
    {
        get
        {
            return m_referenceMovementSpeed;
        }
        set
        {
            m_referenceMovementSpeed = value;
        }
    }
    EMovementSpeed m_referenceMovementSpeed = EMovementSpeed.WalkRunning;

    public IdleType ReferenceIdleType
    {
        get
        {
            return m_referenceIdleType;
        }
        set
        {
            m_referenceIdleType = value;
        }
    }
    IdleType m_referenceIdleType = IdleType.Invalid;


    /// <summary>
    /// Linear scan returning the first matching entry's factor, or 1 when the speed type is absent.
    /// </summary>
    public float GetSpeedFactor(EMovementSpeed _speed)
    {
        for (int i = 0; i < m_MovementSpeeds.Count; i++)
        {
            MovementInformation currentInfo = m_MovementSpeeds[i];
            if (currentInfo.SpeedType == _speed)
            {
                return currentInfo.SpeedFactor;
            }
        }

        return 1f;
    }

    /// <summary>
    /// Current agent speed relative to the speed captured in Start; before Start the divisor is
    /// zero.
    /// </summary>
    public float GetSpeedFactor()
    {
        return m_Agent.speed / m_AgentMaxSpeed;
    }

    /// <summary>
    /// Applies to every entry of the given type. A factor at or below epsilon clears the override,
    /// and larger factors are stored unclamped.
    /// </summary>
    public void OverrideSpeedFactor(EMovementSpeed _movementSpeed, float _speedFactor)
    {
        for (int i = 0; i < m_MovementSpeeds.Count; i++)
        {
            MovementInformation currentInfo = m_MovementSpeeds[i];
            if (currentInfo.SpeedType == _movementSpeed)
            {
                if (_speedFactor > MathHelper.Epsilon)
                {
                    currentInfo.OverwriteSpeedFactor(_speedFactor);
                }
                else
                {
                    currentInfo.ResetSpeedFactor();
                }
            }
        }
    }

    /// <summary>
    /// Diagonals and Unknown fall to the default of 1; aliases such as Fwd resolve to their
    /// cardinal case.
    /// </summary>
    public float GetAssassinationLeapRangeMin(Direction _direction)
    {
        switch (_direction)
        {
            case Direction.Left:
                return m_AssassinationLeapRangeMin_Left;
            case Direction.Right:
                return m_AssassinationLeapRangeMin_Right;
            case Direction.Front:
                return m_AssassinationLeapRangeMin_Front;
            case Direction.Back:
                return m_AssassinationLeapRangeMin_Back;
            default:
                return 1f;
        }
    }

    public float GetAssassinationLeapRangeMax(Direction _direction)
    {
        switch (_direction)
        {
            case Direction.Left:
                return m_AssassinationLeapRangeMax_Left;
            case Direction.Right:
                return m_AssassinationLeapRangeMax_Right;
            case Direction.Front:
                return m_AssassinationLeapRangeMax_Front;
            case Direction.Back:
                return m_AssassinationLeapRangeMax_Back;
            default:
                return 1f;
        }
    }

    public AutoScalarInterpolation CrouchValue { get; set; }

    /// <summary>
    /// Any running interpolation is stopped first. Speed is duration divided by the clamped
    /// distance: from 0 to 0.5 over 1 s gives Speed 2. If the animator is already at the target,
    /// nothing new starts.
    /// </summary>
    public void StartCrouch(float _targetCrouch, float _durationSec)
    {
        if (CrouchValue.IsRunning)
        {
            // abort
            CrouchValue.Stop();
        }

        float current = Animator.GetCurrentCrouchWalk();
        float distance = Mathf.Clamp01(Mathf.Abs(_targetCrouch - current));
        if (distance > 0)
        {
            CrouchValue.From = current;
            CrouchValue.To = _targetCrouch;
            CrouchValue.Speed = _durationSec / distance;
            CrouchValue.Start();
        }
    }

    /// <summary>
    /// True whenever the scalar is above 0 with a positive target, including after the
    /// interpolation has finished.
    /// </summary>
    public bool IsEnteringCrouch()
    {
        return CrouchValue.Scalar > 0f && CrouchValue.To > 0f;
    }
    public bool IsLeavingCrouch()
    {
        return CrouchValue.Scalar < 1f && CrouchValue.To <= 0f;
    }

    /// <summary>
    /// Snaps the destination onto the navmesh when sampling succeeds, then casts from it back
    /// toward the current pose and warps to the position the raycast reports. It returns the result
    /// of Agent.Warp.
    /// </summary>
    public bool WarpCloseToDestination(Vector3 _destination)
    {
        NavMeshHit hit;
        if (NavigationHelper.CascadingSamplePosition(_destination, out hit, Agent.areaMask))
        {
            _destination = hit.position;
        }

        NavMesh.Raycast(_destination, NextPosition, out hit, Agent.areaMask);
        return Agent.Warp(hit.position);
    }

    void OnAnimatorEventSwitchToLeftHand(AnimatorEvent _event)
    {
    }

    void OnAnimatorEventSwitchToRightHand(AnimatorEvent _event)
    {
    }

    /// <summary>
    /// Foot events drive m_RightFoot, which GetRightFoot exposes.
    /// </summary>
    void OnAnimatorEventSwitchToLeftFoot(AnimatorEvent _event)
    {
        SetRightFoot(false);
    }

    void OnAnimatorEventSwitchToRightFoot(AnimatorEvent _event)
    {
        SetRightFoot(true);
    }
}
