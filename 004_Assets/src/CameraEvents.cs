/*
 * Gathers touch, mouse and gamepad input into the latest camera-drag, move-drag, move-to and
 * second-tap events, which camera code reads through properties and ClearEvents discards. While
 * enabled it is registered as an interpreter with AcierInputHandler and listens for MoveToEvent on
 * the Messenger. First-finger drags drive movement, while second-finger drags, drags from the top
 * drag area and the gamepad camera stick drive rotation. A second touch landing soon after and
 * close to the first turns on stop-movement, which swallows taps and first-finger drags.
 */
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SolraDor;
using SolraDor.Common;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;
using EPlayerState = Assets.Scripts.Mission.UI.LogicInterface.EPlayerState;

public class CameraEvents : MonoBehaviour, IInterpreter
{
	private const float CameraDragAreaHeight = 0.25f;

	private MoveToEvent m_moveToEvent;

	private DragEvent m_cameraDragEvent;

	private DragEvent m_moveDragEvent;

	private TapEvent m_secondTapEvent;

	public static bool FlipXAxis = false;

	public static bool FlipYAxis = false;

	public static bool EnableDragArea = false;

	public static bool RealignOnSecondFingerTap = false;

	private Vector2 m_firstTouchPosition;

	protected float m_stopMovingMaxTime;

	private bool m_stopMovement = false;

	private bool m_wasMoving;

	private bool m_hasGamePadCameraInput;

	private bool m_waitForStickReset;

	public static bool EnableSecondFingerDrag = true;

	public static bool StopMovementWhileDragging = true;

	public static float StopMovementWhileDraggingTimeThreshold = 0.3f;

	public static float StopMovementWhileDraggingDistanceThreshold = 0.5f;

	public static float StopMovementRotateMultiplier = 0.9f;

	public static float PadXSensitivity = 500f;

	public static float PadYSensitivity = 500f;

	[SerializeField]
	public float TapLockDuraction = 0.3f;

	public bool InputEnabled { get; set; }

	public virtual float InputPriority { get; set; }

	/// <summary>
	/// Rotation is scaled by StopMovementRotateMultiplier only while stop-movement is enabled but
	/// not active; otherwise the factor is 1.
	/// </summary>
	public float RotateSensitivity => (!StopMovementWhileDragging || m_stopMovement) ? 1f : StopMovementRotateMultiplier;

	public MoveToEvent moveToEvent => m_moveToEvent;

	public DragEvent cameraDragEvent => m_cameraDragEvent;

	public DragEvent moveDragEvent => m_moveDragEvent;

	public TapEvent secondTapEvent => m_secondTapEvent;

	public bool isMoving => (AcierCameraController.Instance.CurrentPlayerState == EPlayerState.Roaming || AcierCameraController.Instance.CurrentPlayerState == EPlayerState.BeingChased || AcierCameraController.Instance.CurrentPlayerState == EPlayerState.HidingInPatrol) && AcierCameraController.NavMeshAgent.hasPath;

	/// <summary>
	/// Holds isMoving as captured by ClearEvents, so startedMoving and stoppedMoving compare
	/// against the previous frame.
	/// </summary>
	public bool wasMoving => m_wasMoving;

	public bool startedMoving => !wasMoving && isMoving;

	public bool stoppedMoving => wasMoving && !isMoving;

	public bool isTapMoving => LastMoveToEventDispatcherType == EDispatcherType.Tap && AcierCameraController.NavMeshAgent.hasPath;

	public bool isDragMoving
	{
		get
		{
			EDispatcherType lastMoveToEventDispatcherType = LastMoveToEventDispatcherType;
			return (lastMoveToEventDispatcherType == EDispatcherType.Drag || lastMoveToEventDispatcherType == EDispatcherType.Gamepad) && m_moveDragEvent != null;
		}
	}

	public bool startedTapMoving => LastMoveToEventDispatcherType == EDispatcherType.Tap && m_moveToEvent != null;

	public bool startedDragMoving => LastMoveToEventDispatcherType == EDispatcherType.Drag && m_moveToEvent != null && m_moveDragEvent != null && m_moveDragEvent.Phase == InputEvent.InputPhase.Started;

	public bool startedDragCamera => m_cameraDragEvent != null && m_cameraDragEvent.Phase == InputEvent.InputPhase.Started;

	public bool isRotating
	{
		get
		{
			if (m_cameraDragEvent == null)
			{
				return false;
			}
			if (m_hasGamePadCameraInput)
			{
				// Gamepad input counts as rotating on any nonzero delta; touch counts once the
				// drag position has left the first touch position.
				return Vector2.SqrMagnitude(m_cameraDragEvent.Delta) > 1E-05f;
			}
			return Vector2.SqrMagnitude(m_cameraDragEvent.Position - m_firstTouchPosition) > 1E-05f;
		}
	}

	public EDispatcherType LastMoveToEventDispatcherType { get; private set; }

	public CameraEvents()
	{
		InputEnabled = true;
		InputPriority = 2f;
	}

	private void OnEnable()
	{
		AcierInputHandler.Instance.RegisterInterpreter(this);
		Messenger.Instance.AddListener<MoveToEvent>(OnMoveTo);
	}

	private void OnDisable()
	{
		Messenger.Instance.RemoveListener<MoveToEvent>(OnMoveTo);
		AcierInputHandler.Instance.UnregisterInterpreter(this);
	}

	private void OnMoveTo(MoveToEvent _event)
	{
		// Move-to messages are ignored while this component is disabled.
		if (base.enabled)
		{
			m_moveToEvent = _event;
			LastMoveToEventDispatcherType = _event.Dispatcher;
		}
	}

	public bool OnTouch(TouchEvent _event)
	{
		// Each first touch opens a window of StopMovementWhileDraggingTimeThreshold seconds for a
		// second finger, and clears stop-movement unless two fingers are down.
		m_stopMovingMaxTime = Singleton<Timer>.Instance.realTime + StopMovementWhileDraggingTimeThreshold;
		m_stopMovement = ((_event.FingerCount >= 2) && m_stopMovement);
		m_firstTouchPosition = _event.Position;
		return false;
	}

	public bool OnTap(TapEvent _event)
	{
		// Taps are swallowed while stop-movement is active.
		if (m_stopMovement)
		{
			return true;
		}
		return false;
	}

	public bool OnDoubleTap(TapEvent _event)
	{
		return false;
	}

	public bool OnDrag(DragEvent _event)
	{
		if (EnableDragArea)
		{
			// A drag whose start y is above 75% of Screen.height becomes a camera drag rather than
			// a move drag.
			if (_event.StartPosition.y > (float)Screen.height * 0.75f)
			{
				m_cameraDragEvent = _event;
				return m_stopMovement;
			}
		}
		// In stop-movement mode a first-finger drag returns true without being stored, so it
		// drives neither movement nor rotation here.
		if (EnableSecondFingerDrag && m_stopMovement)
		{
			return true;
		}
		m_moveDragEvent = _event;
		return false;
	}

	/// <summary>
	/// Mirrors OnDrag; select events are stored in the same drag fields.
	/// </summary>
	public bool OnSelect(SelectEvent _event)
	{
		if (EnableDragArea)
		{
			if (_event.StartPosition.y > (float)Screen.height * 0.75f)
			{
				m_cameraDragEvent = _event;
				return m_stopMovement;
			}
		}
		if (EnableSecondFingerDrag && m_stopMovement)
		{
			return true;
		}
		m_moveDragEvent = _event;
		return false;
	}

	public IconMaterial GetDefaultActionIcon()
	{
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

	public bool OnSecondTouch(TouchEvent _event)
	{
		Vector2 fingerOffset = (_event.Position - m_firstTouchPosition) / AcierInputHandler.Instance.PixelScaleFactor;
		// Stop-movement starts only if the second finger lands inside the time window and within
		// the distance threshold, measured in pixels divided by PixelScaleFactor; e.g. 0.2 s later
		// and 0.4 units away qualifies under the defaults 0.3 and 0.5.
		m_stopMovement = (StopMovementWhileDragging && Singleton<Timer>.Instance.realTime <= m_stopMovingMaxTime && fingerOffset.magnitude <= StopMovementWhileDraggingDistanceThreshold);
		return false;
	}

	public bool OnSecondTap(TapEvent _event)
	{
		if (RealignOnSecondFingerTap)
		{
			m_secondTapEvent = _event;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Second-finger drags become camera drags when enabled, and the event is reported as handled
	/// either way.
	/// </summary>
	public bool OnSecondDrag(DragEvent _event)
	{
		if (EnableSecondFingerDrag)
		{
			m_cameraDragEvent = _event;
		}
		return true;
	}

	public bool OnSecondSelect(SelectEvent _event)
	{
		if (EnableSecondFingerDrag)
		{
			m_cameraDragEvent = _event;
		}
		return false;
	}

	public bool OnSwipe(SwipeEvent _event)
	{
		return false;
	}

	public bool OnTwist(TwistEvent _event)
	{
		return false;
	}

	public bool OnPinch(PinchEvent _event)
	{
		return false;
	}

	public void OnUpdate()
	{
		GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
		Vector2 camera = gamepad.Camera;
		// Stick y is negated, and both axes are scaled by the pad sensitivities;
		// LogicMain.FrameTime is applied to the delta below.
		Vector2 padDrag = new Vector2(camera.x * PadXSensitivity, (0f - camera.y) * PadYSensitivity);
		// Once the skills wheel has been open, stick input is ignored until the stick returns to
		// rest, so a stick still held after the wheel closes does not rotate the camera.
		if (camera.sqrMagnitude <= float.Epsilon)
		{
			m_waitForStickReset = false;
		}
		UISkills subSystemByType = Singleton<UiMain>.Instance.GetSubSystemByType<UISkills>();
		UISkillsWheelBehaviour skillsWheel = subSystemByType.Details as UISkillsWheelBehaviour;
		if (skillsWheel != null && skillsWheel.IsOpen)
		{
			m_waitForStickReset = true;
		}
		m_hasGamePadCameraInput = (camera.sqrMagnitude > 0f && !m_waitForStickReset);
		if (m_hasGamePadCameraInput)
		{
			// A synthetic second-finger Started drag lets gamepad rotation reach camera code
			// through the same cameraDragEvent as touch input.
			m_cameraDragEvent = new DragEvent(InputEvent.InputPhase.Started, padDrag * LogicMain.FrameTime, Vector2.zero, Vector2.zero, camera, EFingerId.Second, 0);
		}
		if (gamepad.CameraRealignDown)
		{
			// The realign button produces a synthetic second tap, as RealignOnSecondFingerTap does
			// for touch.
			m_secondTapEvent = new TapEvent(Vector2.zero, EFingerId.Second, 0);
		}
	}

	public void ClearEvents()
	{
		// The moving state is captured before clearing, so the next frame can detect starts and
		// stops.
		m_wasMoving = isMoving;
		m_cameraDragEvent = null;
		m_moveDragEvent = null;
		m_moveToEvent = null;
		m_secondTapEvent = null;
	}
}
