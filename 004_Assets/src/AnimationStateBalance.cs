/*
 * Animation state that walks a character along a balance beam shaped as a cubic Bezier curve from
 * start to end. The constructor samples the curve into BezierSegmentCount points with cumulative
 * arc lengths, so a progress value (a 0-to-1 fraction of arc length) maps to a point by binary
 * search. Each update advances progress by the root-motion step along the flattened link
 * direction, pulls the character toward the curve point, fades the balance-walk blend near the
 * ends, and finishes once progress exceeds 1. While the state is active it also supplies foot IK
 * heights from the curve and tracks parkour input to choose the movement state set on exit.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion;
using SolraDor.Messenger;
using UnityEngine;

public class AnimationStateBalance : AnimationStateBase, IAnimation, IParkourAnimation
{
    public static float BalanceFadeLength = 3f;
    public static int BezierSegmentCount = 100;
    public static float TurnMinAngle = 45f;
    public static float BlockLinkDuration = 1f;

    private float m_progress;
    private float m_length;

    private float m_speedFactor;

    private Vector3 m_linkDirection;

    private Vector3[] m_refPoints;
    private float[] m_lengthSum;

    private Vector3 m_targetPosition;

    private Vector3 m_start;
    private Vector3 m_end;

    private Vector3 m_startControlPoint;
    private Vector3 m_endControlPoint;

    private AnimatorIK m_animatorIK;

    public float Height
    {
        // Positive when the end lies below the start.
        get { return m_start.y - m_end.y; }
    }

    public Vector3 Destination
    {
        get { return m_end; }
    }

    /// <summary>
    /// Written to the animator on exit. Parkour input can switch it to Undefined.
    /// </summary>
    private MovementState m_nextMovementState = MovementState.Movement;

    private bool m_fadeStart = true;
    private bool m_fadeEnd = true;

    public AnimationStateBalance(AnimationController _animationController,
        Vector3 _start, Vector3 _end,
        Vector3 _startControlPoint, Vector3 _endControlPoint,
        bool _fadeStart = true, bool _fadeEnd = true)
        : base(AnimationStateType.Balance, _animationController)
    {
        this.m_start = _start;
        this.m_end = _end;
        this.m_startControlPoint = _startControlPoint;
        this.m_endControlPoint = _endControlPoint;

        var _direction = m_end - m_start;
        // This straight-line length is replaced by the sampled arc length further down.
        m_length = _direction.magnitude;
        // The direction is flattened to the horizontal plane before normalizing, so progress
        // ignores vertical movement.
        _direction.y = 0f;
        this.m_linkDirection = _direction.normalized;

        this.m_fadeStart = _fadeStart;
        this.m_fadeEnd = _fadeEnd;

        int _segmentCount = BezierSegmentCount;

        this.m_refPoints = new Vector3[_segmentCount];
        this.m_lengthSum = new float[_segmentCount];

        for (int i = 0; i < _segmentCount; i++)
        {
            // Samples run from t = 0 to t = 1 inclusive; with the default 100 points, t steps by
            // 1/99. BezierSegmentCount must be at least 2.
            float _t = i / (float)(_segmentCount - 1);
            m_refPoints[i] = CubicBezier(m_start, m_startControlPoint, m_endControlPoint, m_end, _t);
        }

        m_length = 0f;
        m_lengthSum[0] = 0f;

        // m_lengthSum[i] is the polyline length up to point i, so its last entry equals m_length.
        for (int i = 1; i < _segmentCount; i++)
        {
            m_length += (m_refPoints[i] - m_refPoints[i - 1]).magnitude;
            m_lengthSum[i] = m_length;
        }

        // The listener is added only when this check passes, but OnExit and OnDispose remove it
        // unconditionally.
        if (this.GetHandlesParkourInputEvents())
        {
            Messenger.Instance.AddListener<ParcourInputEvent>(OnParcourInputEvent);
        }
    }

    public void OnParcourInputEvent(ParcourInputEvent _event)
    {
        // Input with no valid direction relative to the link leads to Undefined on exit; any other
        // input keeps Movement.
        m_nextMovementState = ParcourHelper.ComputeRelativeDirection(_event.Direction,
            m_linkDirection) == eDirection.Invalid ? MovementState.Undefined : MovementState.Movement;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        AnimationController.ApplyRootMotion = true;
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;

        m_animatorIK = AnimationController.Animator.GetComponent<AnimatorIK>();
        // Unity's object truth test skips the override when no AnimatorIK component is found.
        if (m_animatorIK)
        {
            m_animatorIK.GetIKPositionOverride = GetIKPosition;
        }

        StartBalance();
    }

    private void StartBalance()
    {
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Balance);
        AnimationController.Animator.SetCurrentBankLeftRight(0);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Movement);
        // Progress starts from the character's current projection rather than 0, so entering
        // partway along the beam continues from there.
        m_progress = GetProjectedProgress(AnimationController.NextPosition);
        m_targetPosition = GetTargetPosition(m_progress);
    }

    public float GetProjectedProgress(Vector3 _position)
    {
        // This divides by the straight start-to-end distance, not the arc length. For example,
        // start (0,0,0), end (10,0,0) and position (3,0,1) give 0.3. Results outside the span are
        // clamped to 0..1.
        var _progress = Vector3.Dot(_position - m_start, m_linkDirection) / (m_end - m_start).magnitude;
        return Mathf.Clamp01(_progress);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        if (m_fadeEnd)
        {
            AnimationController.Animator.SetCurrentBalanceWalk(0f);
        }

        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
        AnimationController.Animator.SetCurrentMovementState(m_nextMovementState);

        if (m_animatorIK)
        {
            m_animatorIK.GetIKPositionOverride = null;
        }

        Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInputEvent);
    }

    public override void OnDispose()
    {
        base.OnDispose();

        Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInputEvent);
    }

    public override void OnUpdate()
    {
        var _currentLength = this.AnimationController.Animator.GetCurrentLinkLength();
        // The link length parameter is damped toward the arc length every frame, even after the
        // state has finished.
        this.AnimationController.Animator.SetCurrentLinkLength(Damping.Damp(_currentLength, m_length, _damping: 0.5f, _speed: 1.0f));

        if (!IsFinished)
        {
            var _progressDelta = Vector3.Dot(AnimationController.Animator.deltaPosition, m_linkDirection);
            // Because of the absolute value, root motion against the link direction still advances
            // progress.
            m_progress += Mathf.Abs(_progressDelta) / m_length;
            m_targetPosition = GetTargetPosition(m_progress);

            /// Face the link direction smoothly.
            var _rotation = AnimationController.FaceDirection(m_linkDirection, 0.2f);

            var _deviationAngle = Vector3.Angle(_rotation * Vector3.forward, m_linkDirection);
            var _distance = AnimationController.NextPosition - m_targetPosition;
            // Only the sideways offset and any lag behind the target count as deviation; the part
            // of the offset ahead of the target along the link is subtracted.
            var _deviation = _distance.magnitude - Mathf.Clamp(Vector3.Dot(m_linkDirection, _distance), 0f, float.MaxValue);

            // The factor only ever rises and starts at 0. For example, an angle of 2 degrees and a
            // deviation of 0.3 give 1.1 - 0.2 - 0.3 = 0.6, which makes the correction damping
            // below Lerp(0.5, 0, 0.6) = 0.2.
            m_speedFactor = Mathf.Max(m_speedFactor, Mathf.Clamp01(1.1f - _deviationAngle / 10f - _deviation / 1f));

            AnimationController.CorrectPosition(m_targetPosition, Mathf.Lerp(0.5f, 0, m_speedFactor));

            float _timeToEnd = 1;
            if (m_fadeStart)
            {
                // The blend ramps up over the first BalanceFadeLength units. With arc length 12
                // and progress 0.1, it is 1.2 / 3 = 0.4; the end fade mirrors this.
                _timeToEnd = Mathf.Min(_timeToEnd, (m_progress * m_length) / BalanceFadeLength);
            }

            if (m_fadeEnd)
            {
                _timeToEnd = Mathf.Min(_timeToEnd, ((1 - m_progress) * m_length) / BalanceFadeLength);
            }

            _timeToEnd = Mathf.Clamp01(_timeToEnd);

            AnimationController.Animator.SetCurrentBalanceWalk(_timeToEnd);

            float currentSpeed = AnimationController.Animator.GetCurrentSpeed();
            float targetSpeed = AnimationController.GetSpeedFactor(AnimationController.ReferenceMovementSpeed);
            currentSpeed = Damping.Damp(currentSpeed, targetSpeed, _damping: 0.2f, _speed: 1.0f);

            AnimationController.Animator.SetCurrentSpeed(currentSpeed);

            // The test is strictly greater than 1, so the state runs until a step carries progress
            // past the end.
            IsFinished = m_progress > 1;
        }
    }

    private bool GetIKPosition(Vector3 _bonePosition, ref Vector3 _groundPosition, ref Vector3 _groundNormal)
    {
        /// If there is no IK return here.
        if (m_animatorIK == null)
            return false;

        /// At each time the position of the feet are located on a line orthogonal to the MovementDirection which
        /// contains the _bonePosition. Therefore we compute the distance from m_targetPosition to this line.

        var _distance = Vector3.Dot(_bonePosition - m_targetPosition, m_linkDirection);

        // The bone's offset along the link shifts the progress, so each foot samples the curve
        // height beneath itself. Out-of-range progress is handled by GetTargetPosition.
        var _progress = m_progress + _distance / m_length;

        _groundPosition = _bonePosition;
        // Only the height comes from the curve; the horizontal position stays at the bone.
        _groundPosition.y = GetTargetPosition(_progress).y;
        _groundNormal = Vector3.up;

        return true;
    }

    public Vector3 GetTargetPosition(float _progress)
    {
        // Binary search for the first sample index whose cumulative fraction reaches _progress. It
        // starts at 1 so that low - 1 is always a valid index.
        int low = 1;
        int high = m_lengthSum.Length - 1;
        while (low < high)
        {
            int middle = (low + high) / 2;
            float middleFraction = m_lengthSum[middle] / m_length;
            if (_progress <= middleFraction)
                high = middle;
            else
                low = middle + 1;
        }

        float upperFraction = m_lengthSum[low] / m_length;
        float lowerFraction = m_lengthSum[low - 1] / m_length;

        // Vector3.Lerp clamps its factor, so negative progress yields the start point. Progress
        // above the last fraction, which is 1, returns the end.
        if (_progress <= upperFraction)
            return Vector3.Lerp(m_refPoints[low - 1], m_refPoints[low], (_progress - lowerFraction) / (upperFraction - lowerFraction));
        else
            return m_end;
    }

    private static Vector3 CubicBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1 - t;
        // Cubic Bernstein form: t = 0 gives p0 and t = 1 gives p3.
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }

    public override bool CanCancel()
    {
        return false;
    }
}
