/*
 * A follow camera state. Each UpdateState reads the agent's filtered position and rotation and its
 * path goal. It then damps a flat view rotation, a lead offset, the camera position, the look-at
 * point and a zoom amount toward their targets, and writes the output position, rotation and field
 * of view. Afterwards it lifts near-vertical views and pulls the camera in front of blocking
 * colliders. StartState registers the state as an input interpreter and EndState removes it; in
 * between, second-finger drags turn into rotation and zoom relative to the values grabbed at drag
 * start, and a second tap realigns at once. Virtual hooks let subclasses change targets, offsets
 * and the automatic factors, whose base versions return zero while the agent has no path.
 */
using System;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using SharedBaseLib;

public class CameraStateBase_Solnotor : CameraStateBase, SolraDor.Common.IInterpreter
{
    /// <summary>
    /// The camera will try to keep this distance from colliders that block its view.
    /// </summary>
    public float MinDistanceFromObstacles = 0.35f;

    /// <summary>
    /// World distance ahead of the base position, along the flattened direction to the path goal,
    /// where the lead point is placed.
    /// </summary>
    public float LeadDistance = 4.0f;
    public float LeadDamping = 0.1f;

    /// <summary>
    /// Field of view at zoom 0; FovBack is reached at zoom -1 and FovForward at +1, blended in
    /// GetFov.
    /// </summary>
    public float Fov = 70;
    public float FovForward = 70;
    public float FovBack = 70;

    public float PositionDamping = 0.1f;
    /// <summary>
    /// Rotated by the flat view rotation and added to the reference position; the Back and Forward
    /// variants take over as zoom goes to -1 or +1.
    /// </summary>
    public Vector3 PositionOffset = new Vector3( 0, 3, -3.4f );
    public Vector3 PositionOffsetForward = new Vector3( 0, 5, 1.5f );
    public Vector3 PositionOffsetBack = new Vector3( 0, 2, -1 );

    public float LookAtDamping = 0.1f;
    public Vector3 LookAtOffset = new Vector3( 0, 1.0f, 0 );
    public Vector3 LookAtOffsetForward = new Vector3( 0, 1.0f, 2 );
    public Vector3 LookAtOffsetBack = new Vector3( 0, 2, 1 );

    public float ZoomDamping = 0.2f;
    /// <summary>
    /// Dividing drag distance by this gives the zoom change, so a vertical drag of 0.15 moves zoom
    /// by a full 1.
    /// </summary>
    public float ZoomDragDistance = 0.15f;
    /// <summary>
    /// Dividing horizontal drag by this gives half-turns, so a drag of 0.3 turns the view 180
    /// degrees.
    /// </summary>
    public float RotateDragDistance = 0.3f;
    /// <summary>
    /// Seconds after a second touch during which OnTap returns true regardless of GrabbedInput.
    /// </summary>
    public float TapLockDuraction = 0.3f;

    public bool AutoRealign = true;
    /// <summary>
    /// Flat angle at which the realign speed reaches MinRealignSpeed; at angle 0 it is
    /// MaxRealignSpeed. With the defaults, a 60 degree gap gives t = 0.5 and a speed of 0.35.
    /// </summary>
    public float MaxAngleToRealign = 120;
    public float RealignDamping = 0.2f;
    public float MinRealignSpeed = 0.1f;
    public float MaxRealignSpeed = 0.6f;

    /// <summary>
    /// If the damped camera ends up farther than this from its target, CutIfTooFar snaps it there
    /// instead of damping.
    /// </summary>
    public float MinDistanceToCut = 10;

    public CameraStateBase_Solnotor()
    {
        InputPriority = 3;
    }

    /// <summary>
    /// Static, so it applies to every instance; when false, second touches and drags never set
    /// GrabbedInput.
    /// </summary>
    public static bool GrabMoveInput = true;
    public bool InputEnabled { get; set; }
    public float InputPriority { get; set; }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.None; } }
    /// <summary>
    /// Returned by OnTouch, OnDoubleTap, OnTap, OnDrag and OnSelect; set by second-finger handlers
    /// and cleared when a drag ends or on a second tap.
    /// </summary>
    public bool GrabbedInput { get; private set; }

    /// <summary>
    /// Current damped lead vector added to the base position to get m_refPosition.
    /// </summary>
    protected Vector3 m_leadOffset;

    protected Vector3 m_position;
    protected Vector3 m_targetPosition;

    protected Vector3 m_lookAt;
    protected Vector3 m_targetLookAt;

    /// <summary>
    /// Kept in [-1, 1] by Rotate; negative blends toward the Back settings and positive toward the
    /// Forward ones, and UpdateState decays it to 0.
    /// </summary>
    protected float m_zoomAmount;
    protected float m_grabZoomAmount;
    /// <summary>
    /// Static; when set, vertical drags change zoom with the opposite sign.
    /// </summary>
    public static bool FlipZoomDirection;

    /// <summary>
    /// Real time of the last second touch, compared against TapLockDuraction in OnTap.
    /// </summary>
    protected float m_tapLockTime;

    protected float m_characterLookAtWeight;

    /// <summary>
    /// Layer mask for both raycasts in KeepLineOfSightToCharacter.
    /// </summary>
    protected readonly int m_raycastLayerMask = (int)SharedBaseLib.System.Layers.StaticColliderCameraBlockersLayersMaskPreset;

    protected float m_realignSpeed;

    /// <summary>
    /// Snapshot taken at drag start; Rotate applies the whole drag distance to it, so the angle
    /// follows total drag, not per-event increments.
    /// </summary>
    protected Quaternion m_grabViewRotation;
    protected Quaternion m_viewRotation;

    /// <summary>
    /// When both line-of-sight rays find the character enclosed, Realign is called instead of
    /// moving the camera.
    /// </summary>
    public bool RealignIfLOSIsBlocked;

    protected Vector3 m_refPosition;

    public void OnDrawGizmos()
    {
    }

    public override void CopyFrom( Assets.Scripts.Mission.Camera.ICameraState _src )
    {
    }

    public override void StartState( Assets.Scripts.Mission.Camera.ICameraState _previous )
    {
        InputEnabled = true;

        AcierInputHandler.Instance.RegisterInterpreter( this );

        // Seeding from the main camera makes the state begin where the previous camera was, so
        // switching does not jump.
        m_position = UnityEngine.Camera.main.transform.position;
    
        Vector3 forward = UnityEngine.Camera.main.transform.rotation * Vector3.forward;
        // The look-at starts 5 units along the camera's current forward; the view rotation keeps
        // only the yaw of that forward.
        m_lookAt = UnityEngine.Camera.main.transform.position + forward * 5;
        forward.y = 0;
        forward.Normalize();
        m_viewRotation = Quaternion.LookRotation( forward );

        m_realignSpeed = 0;

        // Current and target values start equal; UpdateState then damps them from the camera's
        // existing pose.
        m_targetPosition = m_position;
        m_targetLookAt = m_lookAt;

        m_zoomAmount = 0;

        // Resets the drag reference so a drag that starts later is measured from this view and
        // zero zoom.
        m_grabViewRotation = m_viewRotation;
        m_grabZoomAmount = 0;

        GrabbedInput = false;
    }

    public override void EndState()
    {
        InputEnabled = false;

        // Must pair with the registration in StartState so the state stops receiving input once
        // inactive.
        AcierInputHandler.Instance.UnregisterInterpreter( this );
    }

    public override void UpdateState()
    {
        SolraDor.Debug.Profiling.Start( "Camera update", float.MaxValue );

        Vector3 basePosition;
        Vector3 leadPosition;
        Quaternion viewRotation;

        // Order matters below: the realign updates the view rotation, the lead sets the reference,
        // the targets use both, and only then does the camera damp toward them.
        GetTargets( out basePosition, out leadPosition, out viewRotation );

        // Every damping factor below is derived from this frame time via GetDampingFactor.
        float dt = Singleton<Timer>.Instance.deltaTime;

        // Min-clamping to avoid divide by zero
        MaxAngleToRealign = Mathf.Max( MaxAngleToRealign, 1 );

        // The closer we get to our ideal direction, the slower we realign.
        m_realignSpeed = AutoRealign ? 
            Mathf.Lerp(
                MaxRealignSpeed,
                MinRealignSpeed,
                Mathf.Clamp01( GetFlatAngle( m_viewRotation, viewRotation ) / MaxAngleToRealign ) ) * GetAutoRealignFactor()
            : 0;

        // Revert/Adjust view rotation towards target rotation.
        m_viewRotation = Quaternion.Lerp(
            m_viewRotation,
            viewRotation,
            GetDampingFactor( dt, m_realignSpeed, RealignDamping ) );

        // Get the lead direction
        Vector3 leadDir = leadPosition - basePosition;
        // GetTargets already returns a flattened lead at LeadDistance, or the base itself, in
        // which case this normalizes to zero and the lead target becomes zero.
        Vector3 newLeadDir = leadDir.normalized;

        // Move total lead offset towards ideal.
        m_leadOffset = Vector3.Lerp(
            m_leadOffset,
            newLeadDir * LeadDistance,
            GetDampingFactor( dt, GetAutoLeadFactor(), LeadDamping ) );

        // Apply lead to reference.
        m_refPosition = basePosition + m_leadOffset;

        // Calculate ideal camera and targeted look-at positions.
        m_targetPosition = m_refPosition + m_viewRotation * GetPositionOffset() * GetPositionScale();
        // Offsets turn with the flat view rotation; with the default PositionOffset the camera
        // sits 3 up and 3.4 behind the reference along the view's yaw.
        m_targetLookAt = m_refPosition + m_viewRotation * GetLookAtOffset() * GetLookAtScale();

        // Cut if too far
        CutIfTooFar();

        // Move camera towards targets
        m_position = Vector3.Lerp( m_position, m_targetPosition, GetDampingFactor( dt, 1.0f, PositionDamping ) );
        // Position and look-at use speed 1, so only their damping values and dt set how fast they
        // converge.
        m_lookAt = Vector3.Lerp( m_lookAt, m_targetLookAt, GetDampingFactor( dt, 1.0f, LookAtDamping ) );

        // Move zoom towards targets
        m_zoomAmount = Mathf.Lerp( m_zoomAmount, 0, GetDampingFactor( dt, GetAutoZoomFactor(), ZoomDamping ) );

        // Set camera transform
        m_outputPosition = m_position;

        // Set camera look-at
        Vector3 forward = m_lookAt - m_position;
        // A near-zero look vector has no usable direction, so the previous output rotation is
        // kept.
        if( forward.sqrMagnitude > 1e-05f )
        {
            m_outputRotation = Quaternion.LookRotation( forward.normalized );
        }
        m_outputFieldOfView = GetFov();

        // These run after the output is written and may overwrite m_outputPosition and
        // m_outputRotation; line of sight runs after the gimbal fix, so a blocker adjustment wins.
        PreventGimbalLock();
        KeepLineOfSightToCharacter();
        RetargetCharacterLookAt();

        SolraDor.Debug.Profiling.Stop();
    }

    protected virtual void PreventGimbalLock()
    {
        // Prevent gimbal lock when looking almost straight down
        Vector3 forward = m_lookAt - CurrentPosition;
        float angle = Vector3.Angle( forward, Vector3.down );
        float maxAngle = 5.0f;
        if( angle < maxAngle )
        {
            Vector3 flatForward = forward;
            flatForward.y = 0;
            flatForward.Normalize();

            // Places the camera on a cone 5 degrees off vertical at the same distance; at distance
            // 10 that is about 0.87 sideways and 9.96 above the look-at.
            m_outputPosition = m_lookAt - ( flatForward * Mathf.Sin( maxAngle * Mathf.Deg2Rad ) + Vector3.down * Mathf.Cos( maxAngle * Mathf.Deg2Rad ) ) * ( forward.magnitude );

            if( ( m_lookAt - CurrentPosition ).sqrMagnitude > 1e-05f )
            {
                m_outputRotation = Quaternion.LookRotation( m_lookAt - CurrentPosition );
            }
        }
    }

    protected void CutIfTooFar()
    {
        // Default 10 units; below that the normal damping continues.
        if( ( m_position - m_targetPosition ).magnitude > MinDistanceToCut )
        {
            m_position = m_targetPosition;
            m_lookAt = m_targetLookAt;
        }
    }
    /// <summary>
    /// Called last in UpdateState; empty here for subclasses to fill in.
    /// </summary>
    protected virtual void RetargetCharacterLookAt()
    {
    }
    /// <summary>
    /// Multiplier on the rotated position offset; 1 leaves the offset unchanged.
    /// </summary>
    protected virtual float GetPositionScale()
    {
        return 1.0f;
    }
    /// <summary>
    /// Multiplier on the rotated look-at offset; 1 leaves the offset unchanged.
    /// </summary>
    protected virtual float GetLookAtScale()
    {
        return 1.0f;
    }
    /// <summary>
    /// Used as the lead damping speed: full at zoom 0, zero at zoom ±1, and zero without a path,
    /// which freezes the lead offset.
    /// </summary>
    protected virtual float GetAutoLeadFactor()
    {
        return AcierCameraController.NavMeshAgent.hasPath ? ( 1.0f - Mathf.Abs( m_zoomAmount ) ) : 0;
    }
    /// <summary>
    /// A factor of 0 makes the realign speed 0, so the view rotation holds while the agent has no
    /// path.
    /// </summary>
    protected virtual float GetAutoRealignFactor()
    {
        return AcierCameraController.NavMeshAgent.hasPath ? 1 : 0;
    }
    /// <summary>
    /// Zoom only decays back to 0 while the agent follows a path.
    /// </summary>
    protected virtual float GetAutoZoomFactor()
    {
        return AcierCameraController.NavMeshAgent.hasPath ? 1 : 0;
    }

    /// <summary>
    /// Fetches information from the navmesh agent to determine 
    /// the targets the camera will aim for.
    /// </summary>
    /// <param name="basePosition"></param>
    /// <param name="leadPosition"></param>
    /// <param name="viewRotation"></param>
    protected virtual void GetTargets( out Vector3 basePosition, out Vector3 leadPosition, out Quaternion viewRotation )
    {
        var agent = AcierCameraController.NavMeshAgent;
        var transform = agent.transform;

        viewRotation = transform.rotation;
        basePosition = transform.position;

        // The filtered values replace the raw transform reads above and are the ones used from
        // here on.
        viewRotation = AcierCameraController.AgentDataFilter.Rotation;
        basePosition = AcierCameraController.AgentDataFilter.Position;

        // Without a path the lead points one unit along the filtered facing.
        leadPosition = basePosition + viewRotation * Vector3.forward;

        if( agent.hasPath )
        {
            // An upcoming off-mesh link's end takes priority over the path.
            if( agent.nextOffMeshLinkData.valid )
            {
                leadPosition = agent.nextOffMeshLinkData.endPos;
            }
            else if( agent.hasPath )
            {
                NavMeshPath path = agent.path;
                Vector3[] points = path.corners;
                if( points.Length > 0 )
                {
                    // The last corner is the path destination, not the next turn.
                    leadPosition = points[ points.Length - 1 ];
                }
            }
        }

        // Flatten the lead direction and place the lead at the lead distance
        Vector3 hitPoint = leadPosition - basePosition;
        hitPoint.y = 0;

        // Example: base (0,0,0), goal (3,2,4), LeadDistance 4 gives flat (3,0,4), length 5, so
        // lead (2.4,0,3.2); a goal straight above or below the base gives a zero vector and the
        // lead equals the base.
        leadPosition = basePosition + hitPoint.normalized * LeadDistance;
    }

    /// <summary>
    /// Returns the desired field of view.
    /// </summary>
    protected virtual float GetFov()
    {
        // Zoom is in [-1, 1], so at most one clamp is nonzero: zoom -0.5 lands halfway from Fov to
        // FovBack, and +0.5 halfway from Fov to FovForward.
        return Mathf.Lerp(
          Mathf.Lerp( Fov,
            FovBack,
            Mathf.Clamp01( -m_zoomAmount ) ),
          FovForward,
          Mathf.Clamp01( m_zoomAmount ) );
    }

    /// <summary>
    /// Returns the position offset.
    /// </summary>
    protected virtual Vector3 GetPositionOffset()
    {
        // Same blend as GetFov; with the defaults, zoom 0.5 gives (0, 4, -0.95).
        return Vector3.Lerp(
          Vector3.Lerp( PositionOffset,
            PositionOffsetBack,
            Mathf.Clamp01( -m_zoomAmount ) ),
          PositionOffsetForward,
          Mathf.Clamp01( m_zoomAmount ) );
    }
    /// <summary>
    /// Same blend as GetFov, applied to the look-at offsets.
    /// </summary>
    protected virtual Vector3 GetLookAtOffset()
    {
        return Vector3.Lerp(
          Vector3.Lerp( LookAtOffset,
            LookAtOffsetBack,
            Mathf.Clamp01( -m_zoomAmount ) ),
          LookAtOffsetForward,
          Mathf.Clamp01( m_zoomAmount ) );
    }

    /// <summary>
    /// Calculates the absolute, flat angle between 2 rotations.
    /// </summary>
    /// <param name="refRotation"></param>
    /// <param name="targetRotation"></param>
    protected float GetFlatAngle( Quaternion refRotation, Quaternion targetRotation )
    {
        // Both forwards are flattened, so only yaw counts and the result is between 0 and 180
        // degrees.
        Vector3 refForward = refRotation * Vector3.forward;
        refForward.y = 0;
        refForward.Normalize();
        Vector3 targetForward = targetRotation * Vector3.forward;
        targetForward.y = 0;
        targetForward.Normalize();

        return Vector3.Angle( refForward, targetForward );
    }

    protected float GetDampingFactor( float dt, float speed, float damping )
    {
        // Non-positive damping means snap: a factor of 1 makes each Lerp reach its target at once.
        if( damping <= 0 )
        {
            return 1;
        }

        float travel = dt * speed;
        // Non-positive dt or zero speed gives 0, so nothing moves.
        if( dt <= 0 )
        {
            return 0;
        }

        // Example: dt 0.016, speed 1, damping 0.1 gives 0.016 / 0.116, about 0.14 of the remaining
        // gap each frame.
        return travel / ( travel + damping );
    }

    public virtual void Realign()
    {
        Vector3 basePosition;
        Vector3 leadPosition;
        Quaternion viewRotation;

        GetTargets( out basePosition, out leadPosition, out viewRotation );

        // Only the rotation, zoom and lead snap; m_position and m_lookAt still damp toward the new
        // targets in UpdateState.
        m_viewRotation = viewRotation;
        m_zoomAmount = 0;
        m_leadOffset = Vector3.zero;
    }

    public virtual void Rotate( Vector2 _input )
    {
        // Example: RotateDragDistance 0.3 and a drag x of 0.15 give panning 0.5, a 90 degree yaw
        // from the grabbed rotation.
        float panning = _input.x / RotateDragDistance;
        m_viewRotation = m_grabViewRotation * Quaternion.Euler( 0, panning * 180, 0 );

        float zooming = _input.y / ZoomDragDistance;
        // Added to the zoom grabbed at drag start and clamped so the offset and FOV blends stay in
        // range.
        m_zoomAmount = Mathf.Clamp( m_grabZoomAmount + zooming * ( FlipZoomDirection ? -1 : 1 ), -1, 1 );

        // Slow down lead when moving, to avoid bouts of lead.
        m_leadOffset = Vector3.Lerp(
            m_leadOffset,
            Vector3.zero,
            GetDampingFactor( ( Mathf.Abs( panning ) + Mathf.Abs( zooming ) ) * 0.1f, 1, LeadDamping ) );
    }

    protected virtual void KeepLineOfSightToCharacter()
    {
        var agent = AcierCameraController.NavMeshAgent;
        var transform = agent.transform;

        Vector3 position = transform.position;

        // The focus is 1.5 units above the unfiltered agent transform.
        Vector3 characterFocus = position + ( Vector3.up * 1.5f );

        Vector3 currentDir = m_position - characterFocus;
        Vector3 currentDirNormalized = currentDir.normalized;
        // The segment runs from the focus to MinDistanceFromObstacles past the damped camera
        // position, so walls just behind the camera also count.
        float maxDistance = currentDir.magnitude + MinDistanceFromObstacles;
        Vector3 startPoint = characterFocus + currentDirNormalized * maxDistance;

        // One cast runs inward from the far end and one outward from the focus, so surfaces facing
        // either way along the segment are found.
        RaycastHit[] possibleBlockersInverseHits = Physics.RaycastAll(
          startPoint,
          -currentDirNormalized,
          maxDistance,
          m_raycastLayerMask );

        RaycastHit[] directBlockerHits = Physics.RaycastAll(
          characterFocus,
          currentDirNormalized,
          maxDistance,
          m_raycastLayerMask );

        // Nothing changes unless the outward cast from the focus hits something.
        if( directBlockerHits.Length > 0 )
        {
            float inverseMaxDistance = float.PositiveInfinity;

            foreach( RaycastHit hit in possibleBlockersInverseHits )
            {
                // Distance from the far end to the nearest surface facing the camera side;
                // infinity if there is none.
                inverseMaxDistance = Mathf.Min( inverseMaxDistance, hit.distance );
            }

            float directMaxDistance = float.PositiveInfinity;
            RaycastHit directClosest = directBlockerHits[ 0 ];

            foreach( RaycastHit hit in directBlockerHits )
            {
                // Converts each outward hit to a distance from the far end, so the smallest value
                // is the hit nearest the camera and both casts are measured from one point.
                float hitDistance = maxDistance - hit.distance;
                if( hitDistance < directMaxDistance )
                {
                    directMaxDistance = hitDistance;
                    directClosest = hit;
                }
            }

            if( inverseMaxDistance > directMaxDistance )
            {
                // Can adjust the camera position, character is not fully enclosed
                m_outputPosition = directClosest.point + directClosest.normal * MinDistanceFromObstacles;
            }
            else
            {
                // Cannot adjust position, character is fully enclosed,
                // so realign instead if allowed.
                if( RealignIfLOSIsBlocked )
                {
                    Realign();
                }
            }
        }
    }

    /// <summary>
    /// Stores the current rotation and zoom as the reference for dragging.
    /// </summary>
    protected virtual void GrabRotation()
    {
        // Called when a second-finger drag or select starts, so Rotate measures from this pose.
        m_grabViewRotation = m_viewRotation;
        m_grabZoomAmount = m_zoomAmount;
    }

    public bool OnTouch( SolraDor.Messenger.TouchEvent _event )
    {
        // These handlers return GrabbedInput, so they report true only while a grabbed
        // second-finger gesture is active.
        return GrabbedInput;
    }

    public bool OnDoubleTap( SolraDor.Messenger.TapEvent _event )
    {
        return GrabbedInput;
    }

    public bool OnTap( SolraDor.Messenger.TapEvent _event )
    {
        // Do not trigger when realigning.
        if( Singleton<Timer>.Instance.realTime - m_tapLockTime < TapLockDuraction )
        {
          return true;
        }

        return GrabbedInput;
    }

    public bool OnDrag( SolraDor.Messenger.DragEvent _event )
    {
        return GrabbedInput;
    }

    public bool OnSelect( SolraDor.Messenger.SelectEvent _event )
    {
        return GrabbedInput;
    }

    public IconMaterial GetDefaultActionIcon()
    {
        // No default action: invalid icon, and the action handlers below return false.
        return IconMaterial.Invalid;
    }

    public bool OnTriggerDefaultAction()
    {
        return false;
    }

    public bool OnPrepareDefaultAction()
    {
        return false;
    }

    public bool OnCancelDefaultAction()
    {
        return false;
    }

    public bool OnSecondTouch( SolraDor.Messenger.TouchEvent _event )
    {
    // Starts the tap lock window used by OnTap.
    m_tapLockTime = Singleton<Timer>.Instance.realTime;

        // Input is grabbed only if the static GrabMoveInput allows it.
        GrabbedInput = GrabMoveInput;
        return GrabbedInput;
    }

    public bool OnSecondTap( SolraDor.Messenger.TapEvent _event )
    {
        // Snaps the view and clears the grab so the following single-finger events are not
        // claimed.
        Realign();
        GrabbedInput = false;
        return true;
    }

    public bool OnSecondDrag( SolraDor.Messenger.DragEvent _event )
    {
        if( _event.Phase == SolraDor.Messenger.InputEvent.InputPhase.Started )
        {
            // The drag reference is set only at the start phase; later phases reuse it.
            GrabRotation();
        }
        // Distance is divided by the pixel scale and multiplied by sensitivity before Rotate turns
        // it into yaw and zoom.
        Rotate( ( _event.Distance / AcierInputHandler.Instance.PixelScaleFactor ) * AcierInputHandler.Instance.SensitivityFactor );
        // The grab ends with the gesture, or never begins when GrabMoveInput is false.
        GrabbedInput = _event.Phase != SolraDor.Messenger.InputEvent.InputPhase.Ended && GrabMoveInput;
        return true;
    }

    public bool OnSecondSelect( SolraDor.Messenger.SelectEvent _event )
    {
        if( _event.Phase == SolraDor.Messenger.InputEvent.InputPhase.Started )
        {
            GrabRotation();
        }
        // Handled the same way as OnSecondDrag.
        Rotate( ( _event.Distance / AcierInputHandler.Instance.PixelScaleFactor ) * AcierInputHandler.Instance.SensitivityFactor );
        GrabbedInput = _event.Phase != SolraDor.Messenger.InputEvent.InputPhase.Ended && GrabMoveInput;
        return true;
    }

    public bool OnSwipe( SolraDor.Messenger.SwipeEvent _event )
    {
        // Swipe, twist and pinch are not handled.
        return false;
    }

    public bool OnTwist( SolraDor.Messenger.TwistEvent _event )
    {
        return false;
    }

    public bool OnPinch( SolraDor.Messenger.PinchEvent _event )
    {
        return false;
    }

    public void OnUpdate()
    {
    }
}
