/*
 * Builds the "Camera" page of a debug menu and a set of function-key tools for inspecting the
 * camera controller at runtime. OnMenu runs on each GUI pass and draws IMGUI rows that write
 * straight into the live controller, its current state and several static tuning fields, so every
 * edit takes effect in the same pass. OnGUI overlays the wanted state, the recording options and
 * the controller's state stack once "Show Stack Info" is on. LateUpdate reads keys F3–F10 and the
 * keypad to record one snapshot per frame, step through the snapshots and draw their axes. The
 * same keys also switch a frozen screenshot mode on and off. The recording flags are shared by
 * OnGUI and UpdateDebuggingUtilities.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Mission.Camera;
using UnityEngine;
using SolraDor.Debug.UI;
using UnityEngine.Rendering;

public class DebugMenuCamera : DebugMenuItem
{	
	/// <summary>
	/// Found lazily in OnMenu. While it stays null, only the button that creates a controller is
	/// shown.
	/// </summary>
	private AcierCameraController m_cameraController;

	/// <summary>
	/// One recorded frame: the controller's transform, its raycast position, and one sample per
	/// stacked state that had a granted weight above zero.
	/// </summary>
	private class DebuggingFrame
	{
		public Vector3	position;
		public Quaternion	rotation;

		public Vector3	targetRaycastPosition;
		public Vector3	raycastPosition;

		public List<DebuggingSample>	samples	= new List<DebuggingSample>();
	}

	/// <summary>
	/// Transform and debug colour of a single contributing camera state within a recorded frame.
	/// </summary>
	private class DebuggingSample
	{
		public Color		color;
		public Vector3		position;
		public Quaternion	rotation;
	}

	/// <summary>
	/// Holds what ToggleScreenshotGameState must restore when screenshot mode ends: the time scale
	/// it replaced with 0 and the camera it deactivated.
	/// </summary>
	private class GameplayStateCache
	{
		public float		timeScaleUnpaused;
		public GameObject   gameplayCamera;
	}

	public override string GetName( ) { return "Camera"; }

	/// <summary>
	/// Text typed into the position and direction editors. It lives in fields so it survives
	/// between GUI passes.
	/// </summary>
	private string m_CamPosStr = string.Empty;
	private string m_CamDirStr = string.Empty;

	public override void OnMenu() 
	{
		// When no controller is cached, the lookup runs and the "no controller" button is still
		// drawn in this pass. The edit controls appear from the next pass on.
		if (m_cameraController == null)
		{
			m_cameraController = Object.FindObjectOfType<AcierCameraController>();
			OnMenuNoController();
		}
		else
		{
			OnMenuEditController();
		}

		OnMenuToggleMissionInfoGUI();
		OnCustomCameraKeyMapper();
	}

	private void OnMenuNoController()
	{
		if (GUILayout.Button("Switch to New Camera System"))
		{
			m_cameraController = AcierCameraController.Create();
		}
	}

	/// <summary>
	/// Returns true and overwrites _input only when the text from the previous pass parses into a
	/// vector different from _input. It parses before drawing the text field, so a new keystroke is
	/// seen on the next pass.
	/// </summary>
	bool OnVector3Editor(string _label, ref string _inputPrinted, ref Vector3 _input)
	{
		Vector3 newInput = new Vector3();
		// The text must split into exactly three tokens on ';' or ' '. For example "1;2;3" gives
		// three tokens and parses to (1,2,3), while any other token count leaves parsed false.
		var components = _inputPrinted.Split(new [] {';', ' '});
		bool parsed = components.Length == 3
			&& float.TryParse(components[0], out newInput.x)
			&& float.TryParse(components[1], out newInput.y)
			&& float.TryParse(components[2], out newInput.z);

		GUILayout.BeginHorizontal();

		GUILayout.Label(_label, GUILayout.Width(300));

		_inputPrinted = GUILayout.TextField(_inputPrinted, GUILayout.Width(300));

		// "Get" replaces the typed text with the current value, using the "{0}; {1}; {2}" format.
		if (GUILayout.Button("Get", GUILayout.Width(50)))
		{
			_inputPrinted = string.Format("{0}; {1}; {2}", _input.x, _input.y, _input.z);
		}

		bool  changed = parsed && newInput != _input;
		if (changed)
		{
			_input = newInput;
		}

		GUILayout.EndHorizontal();
		return changed;
	}

	private void OnMenuEditController()
	{		
		// camPos is read again from the controller each pass. While the text parses to a different
		// vector, the camera is moved to it on every pass.
		var camPos = AcierCameraController.Instance.LastCameraPosition;

		if (OnVector3Editor("Camera Position:", ref m_CamPosStr, ref camPos))
			AcierCameraController.Instance.Camera.gameObject.transform.position = camPos;

		var camDir = AcierCameraController.Instance.LastCameraForward;

		if (OnVector3Editor("Camera Direction:", ref m_CamDirStr, ref camDir))
			AcierCameraController.Instance.Camera.gameObject.transform.forward = camDir;

		// GUI.changed is cleared so the check below reacts only to the Prototyping toggle. Any
		// change to that toggle calls Create again.
		GUI.changed = false;
		AcierCameraController.Prototyping = GUILayout.Toggle(AcierCameraController.Prototyping, "Prototyping camera", "Button");
		if (GUI.changed)
		{
			AcierCameraController.Create();
		}

		if (AcierCameraController.Prototyping)
		{
			Toggle(ref CameraStateBase_Solnotor.FlipZoomDirection, "Flip zoom direction");
		}

		// Both sliders write into the controller's zoom and rotate values, limited to 0.01–2.
		ZoomAndRotateValues camvals = AcierCameraController.Instance.GlobalValues.m_zoomAndRotateValues;
		Slider("Rotation sensitivity (lower = faster)",	camvals.rotateDragDistance,	out camvals.rotateDragDistance,	0.01f, 2.0f);
		Slider("Zoom sensitivity (lower = faster)",		camvals.zoomDragDistance,	out camvals.zoomDragDistance,	0.01f, 2.0f);

		// New camera values
		GUILayout.Label(string.Format("Active camera state: {0} ({1})", m_cameraController.CurrentStateType, m_cameraController.CurrentState));

		// The orbit and generic sections are chosen by the runtime type of the current state. Only
		// the matching sections are drawn, and both would be drawn if the state were both types.
		var orbit = m_cameraController.CurrentState as CameraStateOrbit;
		if (orbit != null)
		{
			GUILayout.BeginVertical("box");

			Toggle(ref CameraStateBase.Debugging, "Draw debugging");
			Toggle(ref CameraEvents.EnableDragArea,             "Enable drag area");
			Toggle(ref CameraEvents.EnableSecondFingerDrag,     "Enable second finger drag");
            Toggle(ref CameraEvents.RealignOnSecondFingerTap,   "Realign On Second Finger Tap");
			Toggle(ref CameraEvents.StopMovementWhileDragging,  "Stop movement while dragging");
			if (CameraEvents.StopMovementWhileDragging)
			{
				GUILayout.BeginVertical("Box");
				// The three stop-movement sliders are drawn only while StopMovementWhileDragging
				// is on. They keep their values when it is off.
				Slider("Max time between touches (s):",	            CameraEvents.StopMovementWhileDraggingTimeThreshold, out CameraEvents.StopMovementWhileDraggingTimeThreshold,    0.0f, 2.0f);
				Slider("Max distance between touches (screen height %):", CameraEvents.StopMovementWhileDraggingDistanceThreshold, out CameraEvents.StopMovementWhileDraggingDistanceThreshold, 0.0f, 2.0f);
				Slider("Rotation speed multiplier:",	                CameraEvents.StopMovementRotateMultiplier,             out CameraEvents.StopMovementRotateMultiplier,                   0.0f, 2.0f);
				GUILayout.EndVertical();
			}
			Slider("Pad X sensitivity",	                        CameraEvents.PadXSensitivity,                        out CameraEvents.PadXSensitivity,                                0.0f, 10000.0f);
            Slider("Pad Y sensitivity:",							CameraEvents.PadYSensitivity,                        out CameraEvents.PadYSensitivity,                                0.0f, 10000.0f);
            Slider("Auto realign multiplier",					AcierCameraController.RealignSpeedMultiplier,        out AcierCameraController.RealignSpeedMultiplier,                0.0f, 10.0f);

			Toggle(ref AcierCameraController.CanGoBehindObjects, "Can go behind objects");
			Toggle(ref AcierCameraController.CullCharacter, "Cull character when too close");
			Toggle(ref AcierCameraController.ShowCharacterOutline, "Show character outline");

			GUILayout.EndVertical();
		}

		var generic = m_cameraController.CurrentState as CameraStateBase_Solnotor;
		if (generic != null)
		{
			Toggle(ref CameraStateBase.Debugging,			"Draw debugging");
			Toggle(ref CameraStateBase_Solnotor.GrabMoveInput,	"Stop movement while dragging");

			CameraStateInfo(generic, generic.StateType.ToString());
		}

		OnMenuDataFilter();
	}

	/// <summary>
	/// Draws one labelled row: a 10-character text field showing _in to two decimals, then a
	/// horizontal slider from _min to _max. _out receives a value on every call, as an out
	/// parameter must.
	/// </summary>
	void Slider(string _title, float _in, out float _out, float _min, float _max)
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label(_title, GUILayout.Width(300));

		const int	c_editWidth = 50;
		float.TryParse(GUILayout.TextField( _in.ToString("F2"), 10, GUILayout.Width( c_editWidth )), out _out );

		// HorizontalSlider returns _in unchanged unless it is dragged, and its result stays within
		// _min.._max.
		_out = GUILayout.HorizontalSlider(	_in, _min,  _max);

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Edits the static agent data filter shared through AcierCameraController. Each row is a text
	/// field plus a slider over the same field.
	/// </summary>
	private void OnMenuDataFilter()
	{
		const int	c_labelWidth = 300;
		const int	c_editWidth = 50;

		GUILayout.BeginVertical("Box");

		GUILayout.BeginHorizontal();
		GUILayout.Label("Position damping:",		GUILayout.Width(c_labelWidth));
		// float.TryParse sets its out argument to 0 when parsing fails, so clearing or mistyping
		// the text sets the field to 0 in that pass. The slider on the next line then limits it to
		// its range.
		float.TryParse(GUILayout.TextField( AcierCameraController.AgentDataFilter.PositionDamping.ToString("F2"), 10, GUILayout.Width( c_editWidth)), out AcierCameraController.AgentDataFilter.PositionDamping );
		AcierCameraController.AgentDataFilter.PositionDamping = GUILayout.HorizontalSlider(	AcierCameraController.AgentDataFilter.PositionDamping, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Position jitter radius:",		GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( AcierCameraController.AgentDataFilter.PositionJitterRadius.ToString("F2"), 10, GUILayout.Width( c_editWidth)), out AcierCameraController.AgentDataFilter.PositionJitterRadius );
		AcierCameraController.AgentDataFilter.PositionJitterRadius = GUILayout.HorizontalSlider(	AcierCameraController.AgentDataFilter.PositionJitterRadius, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Rotation damping:",		GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( AcierCameraController.AgentDataFilter.RotationDamping.ToString("F2"), 10, GUILayout.Width( c_editWidth)), out AcierCameraController.AgentDataFilter.RotationDamping );
		AcierCameraController.AgentDataFilter.RotationDamping = GUILayout.HorizontalSlider(	AcierCameraController.AgentDataFilter.RotationDamping, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Rotation jitter radius:",		GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( AcierCameraController.AgentDataFilter.RotationJitterAngle.ToString("F2"), 10, GUILayout.Width( c_editWidth)), out AcierCameraController.AgentDataFilter.RotationJitterAngle );
		// Unlike the other filter rows, which run 0–1, the rotation jitter slider runs 0–90.
		AcierCameraController.AgentDataFilter.RotationJitterAngle = GUILayout.HorizontalSlider(	AcierCameraController.AgentDataFilter.RotationJitterAngle, 0.0f,  90.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Velocity damping:",		GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( AcierCameraController.AgentDataFilter.VelocityDamping.ToString("F2"), 10, GUILayout.Width( c_editWidth)), out AcierCameraController.AgentDataFilter.VelocityDamping );
		AcierCameraController.AgentDataFilter.VelocityDamping = GUILayout.HorizontalSlider(	AcierCameraController.AgentDataFilter.VelocityDamping, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	public override void OnOpen() {}
	public override void OnApply() {}
	
	bool m_ShowCameraStack = false;

	/// <summary>
	/// GUI.enabled is forced on so the toggle stays clickable even if an earlier control disabled
	/// the GUI. The flag it sets is read by OnGUI.
	/// </summary>
	void OnMenuToggleMissionInfoGUI()
	{
		GUI.enabled = true;
		bool bToggle = m_ShowCameraStack;
		Toggle(ref bToggle, "Show Stack Info");
		m_ShowCameraStack = bToggle;
	}

	private bool m_showCameraAnimationBindings = false;
	private Vector2 m_cameraAnimationBindingsPosition;
	/// <summary>
	/// Lists which key plays which custom camera animation. The list is shown inside a box, and the
	/// scroll view is at least 200 px tall.
	/// </summary>
	private void OnCustomCameraKeyMapper()
	{
		GUILayout.Space(10f);
		GUILayout.BeginVertical("box");
		{
			Toggle(ref m_showCameraAnimationBindings, "Show Custom Camera Animation:");
			if(m_showCameraAnimationBindings)
			{
				GUILayout.BeginVertical(GUILayout.MinHeight(200f));

				var animHelper = Main.Instance.CameraCustomAnimationHelper;
				
				// The scroll position is kept in a field so it is not reset on each GUI pass.
				m_cameraAnimationBindingsPosition = GUILayout.BeginScrollView(m_cameraAnimationBindingsPosition);

				StringBuilder sb = new StringBuilder(string.Empty);
				// Lines are built in order of KeyMapping. The loop stops at the first index whose
				// clip is null, so no later keys are listed.
				for (int i = 0; i < animHelper.KeyMapping.Length; i++)
				{
					var clip = animHelper.GetAnimationByIndex(i);
					if (clip == null) { break; }

					string keyName = animHelper.KeyMapping[i];
					sb.AppendFormat("{0} : {1}\n", keyName, clip.name);
				}
				GUILayout.Label(sb.ToString());

				GUILayout.EndScrollView();
				GUILayout.EndVertical();
			}

		}
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Edits one state's tuning in place. Values such as PositionOffset.x are passed as out
	/// arguments, and C# allows that only for fields, so each edit writes directly into the state
	/// object.
	/// </summary>
	public void CameraStateInfo(CameraStateBase_Solnotor _state, string _label)
	{
		const int	c_labelWidth = 150;
		const int	comp_editWidth = 50;

		GUILayout.BeginVertical("box");

		GUILayout.Label(_label);
		GUILayout.Space(10f);
		GUILayout.Label("Leading");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Distance (m)", GUILayout.Width(c_labelWidth));
		// As in OnMenuDataFilter, a text field that fails to parse sets its field to 0. Scalar
		// rows are then limited by their slider.
		float.TryParse(GUILayout.TextField( _state.LeadDistance.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LeadDistance );
		_state.LeadDistance = GUILayout.HorizontalSlider(	_state.LeadDistance, 0.0f,  10.0f);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Damping", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.LeadDamping.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LeadDamping );
		_state.LeadDamping = GUILayout.HorizontalSlider(	_state.LeadDamping,	0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		GUILayout.Label("Position");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Damping", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.PositionDamping.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionDamping );
		_state.PositionDamping = GUILayout.HorizontalSlider(	_state.PositionDamping,	0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Normal", GUILayout.Width(c_labelWidth));
		// The offset vectors have text fields only, with no slider, so a parse failure leaves that
		// component at 0 with no clamping.
		float.TryParse(GUILayout.TextField( _state.PositionOffset.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffset.x );
		float.TryParse(GUILayout.TextField( _state.PositionOffset.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffset.y );
		float.TryParse(GUILayout.TextField( _state.PositionOffset.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffset.z );
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed out", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.PositionOffsetForward.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetForward.x );
		float.TryParse(GUILayout.TextField( _state.PositionOffsetForward.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetForward.y );
		float.TryParse(GUILayout.TextField( _state.PositionOffsetForward.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetForward.z );
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed in", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.PositionOffsetBack.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetBack.x );
		float.TryParse(GUILayout.TextField( _state.PositionOffsetBack.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetBack.y );
		float.TryParse(GUILayout.TextField( _state.PositionOffsetBack.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.PositionOffsetBack.z );
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		GUILayout.Label("LookAt");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Damping:", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.LookAtDamping.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtDamping );
		_state.LookAtDamping = GUILayout.HorizontalSlider(	_state.LookAtDamping, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Normal", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.LookAtOffset.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffset.x );
		float.TryParse(GUILayout.TextField( _state.LookAtOffset.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffset.y );
		float.TryParse(GUILayout.TextField( _state.LookAtOffset.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffset.z );
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed out", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetForward.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetForward.x );
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetForward.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetForward.y );
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetForward.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetForward.z );
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed in", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetBack.x.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetBack.x );
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetBack.y.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetBack.y );
		float.TryParse(GUILayout.TextField( _state.LookAtOffsetBack.z.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.LookAtOffsetBack.z );
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		GUILayout.Label("Fov");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Normal (deg)", GUILayout.Width(c_labelWidth));
		// All three field-of-view rows are limited to 0–180 degrees by their sliders.
		float.TryParse(GUILayout.TextField( _state.Fov.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.Fov );
		_state.Fov = GUILayout.HorizontalSlider(	_state.Fov, 0.0f,  180.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed out (deg)", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.FovForward.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.FovForward );
		_state.FovForward = GUILayout.HorizontalSlider(	_state.FovForward, 0.0f,  180.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoomed in (deg)", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.FovBack.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.FovBack );
		_state.FovBack = GUILayout.HorizontalSlider(	_state.FovBack, 0.0f,  180.0f);
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		_state.AutoRealign = GUILayout.Toggle(_state.AutoRealign, "Align with player orientation");
		// The realign damping, cutoff angle and speed rows are drawn only while AutoRealign is on.
		if (_state.AutoRealign)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Damping", GUILayout.Width(c_labelWidth));
			float.TryParse(GUILayout.TextField( _state.RealignDamping.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.RealignDamping );
			_state.RealignDamping = GUILayout.HorizontalSlider(	_state.RealignDamping, 0.0f,  1.0f);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Cutoff angle", GUILayout.Width(c_labelWidth));
			float.TryParse(GUILayout.TextField( _state.MaxAngleToRealign.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.MaxAngleToRealign );
			_state.MaxAngleToRealign = GUILayout.HorizontalSlider(	_state.MaxAngleToRealign, 0.0f,  180.0f);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Speed at angle 0", GUILayout.Width(c_labelWidth));
			float.TryParse(GUILayout.TextField( _state.MaxRealignSpeed.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.MaxRealignSpeed );
			_state.MaxRealignSpeed = GUILayout.HorizontalSlider(	_state.MaxRealignSpeed, 0.0f,  1.0f);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Speed at cutoff angle", GUILayout.Width(c_labelWidth));
			float.TryParse(GUILayout.TextField( _state.MinRealignSpeed.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.MinRealignSpeed );
			_state.MinRealignSpeed = GUILayout.HorizontalSlider(	_state.MinRealignSpeed,	0.0f,  1.0f);
			GUILayout.EndHorizontal();
		}
		_state.RealignIfLOSIsBlocked = GUILayout.Toggle(_state.RealignIfLOSIsBlocked, "Realign when line of sight is blocked");

		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Zoom sensitivity", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.ZoomDragDistance.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.ZoomDragDistance );
		_state.ZoomDragDistance = GUILayout.HorizontalSlider(	_state.ZoomDragDistance, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Rotate sensitivity", GUILayout.Width(c_labelWidth));
		float.TryParse(GUILayout.TextField( _state.RotateDragDistance.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.RotateDragDistance );
		_state.RotateDragDistance = GUILayout.HorizontalSlider(	_state.RotateDragDistance, 0.0f,  1.0f);
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Camera cut distance (m)", GUILayout.Width(c_labelWidth));
		// The camera cut distance slider allows up to 50 m, the widest range on this page.
		float.TryParse(GUILayout.TextField( _state.MinDistanceToCut.ToString("F2"), 10, GUILayout.Width( comp_editWidth	)), out _state.MinDistanceToCut );
		_state.MinDistanceToCut = GUILayout.HorizontalSlider(	_state.MinDistanceToCut, 0.0f,  50.0f);
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the overlay only when "Show Stack Info" is on and a controller instance exists.
	/// </summary>
	public void OnGUI()
	{
		if (m_ShowCameraStack)
		{
			if (AcierCameraController.Instance != null)
			{
				// The rectangle leaves a 170 px margin on the left and right and 140 px on the top
				// and bottom. For example, on a 1920×1080 screen it is 1580×800 at (170,140).
				Rect pos = new Rect( 170f, 140f, Screen.width-340, Screen.height-280 );

				string text = 	"Wanted State: " + CameraStateHelper.WantedState.ToString() + System.Environment.NewLine +
				                "Recording: " + m_recording + " (F3) Clear (F4)" + System.Environment.NewLine + System.Environment.NewLine;

				if (m_debuggingFrames.Count > 0)
				{
					// The option lines appear only once frames have been recorded. Each line shows
					// the current mode and the key that changes it. When m_allOrOne is true the
					// text reads "One".
					text += (m_debugPositionOrRotation == 0 ? "Position" : "Rotation") + " (F5)" + System.Environment.NewLine;
					text += (m_frameOrSamples ? "Systems" : "Output") + " (F6)" + System.Environment.NewLine;
					text += m_allOrOne		                   ? "One (F7)" + System.Environment.NewLine :
					                                               "All (F7)" + System.Environment.NewLine;
					text += "Camera: " + m_moveCamera	+ " (F8)" + System.Environment.NewLine;
					// The index line is shown only when a single frame is selected or the camera
					// follows the index, the two cases where m_index has an effect.
					if (m_allOrOne || m_moveCamera)
					{
						text += System.Environment.NewLine + "Index: " + m_index + "/" + (m_debuggingFrames.Count-1) + System.Environment.NewLine;
					}
					text += "Raycast: " + (m_showRaycastStart ? "On " : "Off") + " (F9)" + System.Environment.NewLine;
				}

				GUI.Label(pos, text);

				// The stack list starts 150 px below the header text and moves down 16 px for each
				// state.
				pos.y += 150;

				List<AcierCameraController.StackedState> ls = AcierCameraController.Instance.Stack;
				foreach (AcierCameraController.StackedState state in ls)
				{
					string stateText = "State: " + state.CameraState.StateType + " Requested: " + state.WantedWeight + " Weight: " + state.GrantedWeight + System.Environment.NewLine;
					// Each state is tinted with its debug colour. The colour is reset to white
					// after the loop so later GUI drawing is not tinted.
					GUI.contentColor = state.DebuggingColor;
					GUI.Label(pos, stateText);

					pos.y += 16;
				}

				GUI.contentColor = Color.white;
			}
		}
	}

	/// <summary>
	/// Deactivates the old camera object before activating the new one, then refreshes post effects
	/// for the new camera's Camera component.
	/// </summary>
	private void SwitchActiveCamera(GameObject _oldCam, GameObject _newCam)
	{
		_oldCam.gameObject.SetActive(false);
		_newCam.gameObject.SetActive(true);
		Rendering.RefreshPostEffects(_newCam.GetComponent<Camera>());
	}
	
	private bool m_screenshotGameStateEnabled = false;
    private GameplayStateCache m_gameplayStateCache = new GameplayStateCache();
	private GameObject m_screenshotCamera;
    
	/// <summary>
	/// Each call flips the mode. Turning it on stores the time scale and sets it to 0, remembers
	/// Camera.main, places the screenshot camera at the gameplay camera's pose and field of view,
	/// disables all input handlers and switches cameras. Turning it off restores the time scale,
	/// switches back and re-enables the handlers.
	/// </summary>
	private void ToggleScreenshotGameState()
	{
		m_screenshotGameStateEnabled = !m_screenshotGameStateEnabled;
		if (m_screenshotGameStateEnabled)
		{
			m_gameplayStateCache.timeScaleUnpaused = LogicMain.GlobalTimeScale;
			LogicMain.GlobalTimeScale = 0f;

			// Camera.main is read before the switch, so the stored object is the gameplay camera
			// that gets deactivated and later reactivated.
			m_gameplayStateCache.gameplayCamera = Camera.main.gameObject;

			// Make sure screenshot camera has always correct settings
			if(m_screenshotCamera == null)
			{
				// Created on the first use only and kept for reuse, so each later activation just
				// moves it.
				m_screenshotCamera = Main.Instance.CreateSharedCamera();
				m_screenshotCamera.name = "ScreenshotCamera";
			}

			//...but initialize it's position
			m_screenshotCamera.transform.position = m_gameplayStateCache.gameplayCamera.transform.position;
			m_screenshotCamera.transform.rotation = m_gameplayStateCache.gameplayCamera.transform.rotation;
			m_screenshotCamera.GetComponent<Camera>().fieldOfView = m_gameplayStateCache.gameplayCamera.GetComponent<Camera>().fieldOfView;

			InputHandler.ToggleAllHandlers(false);

			// Switch cameras
			SwitchActiveCamera(m_gameplayStateCache.gameplayCamera, m_screenshotCamera);
		}
		else
		{
			LogicMain.GlobalTimeScale = m_gameplayStateCache.timeScaleUnpaused;

			// Switch cameras
			SwitchActiveCamera(m_screenshotCamera, m_gameplayStateCache.gameplayCamera);

			InputHandler.ToggleAllHandlers(true);
		}
	}

	/// <summary>
	/// Recording state for the F-key tools. m_debugPositionOrRotation is 0 for position and 1 for
	/// rotation. m_frameOrSamples false draws each frame's output transform and true draws the
	/// per-state samples. m_allOrOne true limits drawing to the frame at m_index. m_moveCamera pins
	/// the controller to that frame.
	/// </summary>
	private bool m_recording = false;
	private int  m_debugPositionOrRotation = 0;
	private bool m_frameOrSamples = false;
	private bool m_allOrOne = false;
	private bool m_moveCamera = false;
	private bool m_showRaycastStart = false;
	private int  m_index = 0;
	/// <summary>
	/// Grows by one entry per LateUpdate while recording. It is emptied by starting a new recording
	/// (F3) or by clearing (F4).
	/// </summary>
	private List<DebuggingFrame> m_debuggingFrames = new List<DebuggingFrame>();

	private void LateUpdate()
	{
		if (AcierCameraController.Instance != null)
		{
			UpdateDebuggingUtilities();
		}
	}

	private void UpdateDebuggingUtilities()
	{
		// Worked out again each frame, so once recording is off and F4 has cleared the frames, the
		// flag drops to false on the next frame.
		AcierCameraController.Instance.DontRemoveNotContributing =	m_recording || m_debuggingFrames.Count > 0;

		if (Input.GetKeyDown(KeyCode.F3))
		{
			m_recording = !m_recording;
			if (m_recording)
			{
				// Starting a recording stops the camera from following the index and discards
				// earlier frames before new ones are added.
				m_moveCamera = false;

				m_debuggingFrames.Clear();
				AcierCameraController.Instance.RemoveNonContributingStates();
			}
		}

		if (Input.GetKeyDown(KeyCode.F4))
		{
			m_debuggingFrames.Clear();
			AcierCameraController.Instance.RemoveNonContributingStates();
		}

		if (Input.GetKeyDown(KeyCode.F5))
		{
			// Cycles between 0 and 1.
			++m_debugPositionOrRotation;
			m_debugPositionOrRotation %= 2;
		}

		if (Input.GetKeyDown(KeyCode.F6))
		{
			m_frameOrSamples = !m_frameOrSamples;
		}

		if (Input.GetKeyDown(KeyCode.F7))
		{
			m_allOrOne = !m_allOrOne;
		}

		if (Input.GetKeyDown(KeyCode.F8))
		{
			m_moveCamera = !m_moveCamera;
		}

		if (Input.GetKeyDown(KeyCode.F9))
		{
			m_showRaycastStart = !m_showRaycastStart;
		}

		if (Input.GetKeyDown(KeyCode.F10))
		{
			ToggleScreenshotGameState();
		}

		//------------------
		// Record

		if (m_recording)
		{
			// Both raycast fields are filled from the controller's RaycastPosition at capture
			// time.
			DebuggingFrame df = new DebuggingFrame();
			df.position = AcierCameraController.Instance.transform.position;
			df.rotation = AcierCameraController.Instance.transform.rotation;

			df.targetRaycastPosition = AcierCameraController.Instance.RaycastPosition;
			df.raycastPosition = AcierCameraController.Instance.RaycastPosition;

			List<AcierCameraController.StackedState> stack = AcierCameraController.Instance.Stack;
			for (int i = 0; i < stack.Count; ++i)
			{
				AcierCameraController.StackedState ss = stack[i];
				ICameraState cs = ss.CameraState;

				// Only states with a granted weight above zero are sampled, so a frame's sample
				// count can differ from the stack size.
				if (ss.GrantedWeight > 0f)
				{
					DebuggingSample ds = new DebuggingSample();
					ds.rotation = cs.CurrentRotation;
					ds.position = cs.CurrentPosition;
					ds.color = ss.DebuggingColor;
					df.samples.Add(ds);
				}
			}

			m_debuggingFrames.Add(df);
		}

		bool ctrl    = Input.GetKey(KeyCode.LeftControl);
		// Without Ctrl, holding a keypad key steps the index every frame. With Ctrl, it steps once
		// per press. Shift multiplies the step by 10, so holding Shift+plus for 3 frames advances
		// the index by 30 before clamping.
		int  speedup = Input.GetKey(KeyCode.LeftShift) ? 10 : 1;

		if ((!ctrl && Input.GetKey(KeyCode.KeypadPlus)) ||
			( ctrl && Input.GetKeyDown(KeyCode.KeypadPlus)))
		{
			m_index += speedup;
		}

		if ((!ctrl && Input.GetKey(KeyCode.KeypadMinus)) ||
			( ctrl && Input.GetKeyDown(KeyCode.KeypadMinus)))
		{
			m_index -= speedup;
		}
		
		for (int frameNum = 0; frameNum < m_debuggingFrames.Count; ++frameNum)
		{
			DebuggingFrame df = m_debuggingFrames[frameNum];

			// Clamping happens only inside this loop, so it applies only while at least one frame
			// exists. With 5 frames and m_index at 30, m_index becomes 4.
			m_index = Mathf.Clamp(m_index, 0, m_debuggingFrames.Count-1);

			// While following is on, the controller's transform is overwritten every frame with
			// the selected frame's recorded pose.
			if (m_moveCamera && frameNum == m_index)
			{
				AcierCameraController.Instance.transform.position = df.position;
				AcierCameraController.Instance.transform.rotation = df.rotation;
			}

			// In single-frame mode every frame except the selected one is skipped, including its
			// samples.
			if (m_allOrOne && (frameNum != m_index))
				continue;
			
			// The sphere test uses the controller's MinDistanceToWall as radius and its LayerMask.
			// It runs for the selected frame, or for every frame when F9 is on in all-frames mode.
			if ((m_showRaycastStart && !m_allOrOne) || 
			    (frameNum == m_index))
			{
				bool blocked = Physics.CheckSphere(df.targetRaycastPosition, AcierCameraController.Instance.MinDistanceToWall, AcierCameraController.Instance.LayerMask);
			}

			// In output mode each frame's axes are drawn. The selected frame, or every frame in
			// single-frame mode, gets length 0.5 and the others get 0.05. In samples mode the
			// frame's own axes are drawn only for the selected frame, and only when it has more
			// than one sample.
			if (!m_frameOrSamples)
			{
				if (m_debugPositionOrRotation == 0)
				{
				}
				else
				{
					DrawRotation(df.position, df.rotation, m_allOrOne || frameNum == m_index ? 0.5f : 0.05f);
				}
			}
			else
			{
				if (frameNum == m_index && df.samples.Count > 1)
				{
					if (m_debugPositionOrRotation == 0)
					{
					}
					else
					{
						DrawRotation(df.position, df.rotation, 0.5f);
					}
				}
			}

			// Mirrors the frame branch. Samples mode draws every sample, with the long axes for
			// the selected frame. Output mode draws samples only for the selected frame and only
			// when there are two or more.
			for (int sampleNum = 0; sampleNum < df.samples.Count; ++sampleNum)
			{
				DebuggingSample ds = df.samples[sampleNum];

				if (m_frameOrSamples)
				{
					if (m_debugPositionOrRotation == 0)
					{
					}
					else
					{
						DrawRotation(ds.position, ds.rotation, m_allOrOne || frameNum == m_index ? 0.5f : 0.05f);
					}
				}
				else
				{
					if (frameNum == m_index && df.samples.Count > 1)
					{
						if (m_debugPositionOrRotation == 0)
						{
							continue;
						}
						else
						{
							DrawRotation(ds.position, ds.rotation, 0.5f);
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// This method draws a 3D axis on the given place
    /// </summary>
	private void DrawRotation(Vector3 _position, Quaternion _rotation, float _length)
	{
		// Each basis axis is rotated into world space and drawn from _position as a line of
		// _length, with red for x, green for y and blue for z. Debug.DrawLine draws for a single
		// frame, so this must be called every frame to stay visible.
		Vector3 xVec = _rotation * Vector3.right;
		Vector3 yVec = _rotation * Vector3.up;
		Vector3 zVec = _rotation * Vector3.forward;

		Debug.DrawLine(_position, _position + xVec * _length, Color.red); 
		Debug.DrawLine(_position, _position + yVec * _length, Color.green);
		Debug.DrawLine(_position, _position + zVec * _length, Color.blue);
	}
}
