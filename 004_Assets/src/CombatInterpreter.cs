using System;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;
using UnityEngine;

/// <summary>
/// Combat input: moves the player, attacks and times parry. Each handler asks the base first and
/// returns true to consume the event.
/// </summary>
public sealed class CombatInterpreter : SolraDor.Acier.IconInterpreter {
	#region static fields

	/// <summary>
	/// Fingers are ignored until the distance to the player passes this value.
	/// </summary>
	public static float SelectMinDistance = 1f;

	/// <summary>
	/// Fingers are mapped until the distance to the player surpasses this value.
	/// </summary>
	public static float SelectMaxDistance = 1.5f;

	/// <summary>
	/// Added on top of the controller's StrafeDistanceStart. With StrafeDistanceStart 2, each move
	/// targets a point 2.5 units from the player, whatever the stick or finger distance.
	/// </summary>
	public static float MoveDistance = 0.5f;

	/// <summary>
	/// Define for how long non-strafing input must be held before cancelling movement and pre-hit.
	/// </summary>
	public static float ParryDelay = 0.05f;
	
	/// <summary>
	/// Static, so it is shared by every instance. It remembers that the stick was held, so
	/// releasing it cancels the action and queues parry only once.
	/// </summary>
	private static bool m_hasPadInput = false;

	/// <summary>
	/// When set, an attack is queued every frame in which neither touch nor pad input is active.
	/// </summary>
	public static bool AutoAttack = false;
	#endregion

	#region fields
	private bool m_hasInput;
	
	/// <summary>
	/// Actual parry value set.
	/// </summary>
	private bool m_setParryValue = false;

	/// <summary>
	/// Adds an additional 1 sec to parry enabling when enabling the input controller to compensate for auto parry during transition.
	/// </summary>
	private float m_inputEnabledParryClock = 0;

	/// <summary>
	/// Parry will be queued if this is set, cleared when setParry commits.
	/// </summary>
	private float m_setParryTime = float.MaxValue;

	/// <summary>
	/// Maps the normalized finger distance (0..1) to a factor. The default is the identity line.
	/// </summary>
	public AnimationCurve SelectMappingCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(1, 1) });
	#endregion

	#region accessors

	public float StrafingFactor { get; private set; }

	private bool StrafingThisFrame { get; set; }
	#endregion

	public CombatInterpreter()
		: base()
	{
		InputPriority = 1;

		StrafingThisFrame = false;
		StrafingFactor = 0f;
	}

	#region properties
	/// <summary>
	/// False whenever there is no player participant, even if the base says enabled.
	/// </summary>
	public override bool InputEnabled {
		get {
			return base.InputEnabled && CombatController.Instance.PlayerParticipant != null;
		}
		// Both enabling and disabling drop strafing, pending parry and touch state. The warm-up
		// clock is reset only on disable, so enabling twice keeps its progress.
		set {
			StrafingThisFrame = false;
			StrafingFactor = 0;

			base.InputEnabled = value;

			m_hasInput = false;
			m_setParryTime = float.MaxValue;
			m_setParryValue = false;

			if (!value) {
				m_inputEnabledParryClock = 0;
			}
		}
	}
		
	public override IconMaterial GetDefaultActionIcon()
	{
		var mat = base.GetDefaultActionIcon();

		if (mat != IconMaterial.Invalid) {
			return mat;
		}

		return IconMaterial.InteractAttack;
	}
	#endregion

	#region methods

	/// <summary>
	/// A delay of zero or less applies the value at once and drops any pending one. A positive
	/// delay queues it, and OnUpdate commits it once CurrentTime passes m_setParryTime.
	/// </summary>
	public void SetParry(bool value, float delay = 0)
	{
		var ctrl = CombatController.Instance;

		// Shortcut if enabling the first frame
		if (m_inputEnabledParryClock < 1f) {
			delay = 0;			
		}

		if (delay <= 0) {
			ctrl.PlayerParticipant.EnableParry = value;
			m_setParryTime = float.MaxValue;
			m_setParryValue = value;
		} else {
			float pt = LogicMain.CurrentTime + delay;

			// queue parry value for later	

			// extend delay
			if (m_setParryValue == value) {
				// Queuing the same value again keeps the earlier time, so repeated calls never
				// push it back. Queued for 10.05, a call at 10.02 with 0.05 gives 10.07, and 10.05
				// stays.
				m_setParryTime = UnityEngine.Mathf.Min(m_setParryTime, pt);
			}
			// overwrite value
			else {
				// A different value replaces the pending one and restarts its timer.
				m_setParryValue = value;
				m_setParryTime = pt;
			}
		}
	}

	public override bool OnTriggerDefaultAction()
	{
		if (base.OnTriggerDefaultAction()) {
			return true;
		}

		var ctrl = CombatController.Instance;
		ctrl.PlayerParticipant.QueueAction(Assets.Scripts.Mission.Logic.Combat.CombatParticipant.EActionQueuedType.Attack, 1);

		// Dropping parry with no delay also clears a parry still queued by OnPrepareDefaultAction.
		SetParry(false, 0);

		return true;
	}

	public override bool OnPrepareDefaultAction()
	{
		if (base.OnPrepareDefaultAction()) {
			return true;
		}

		// Parry rises only after ParryDelay, so an attack triggered sooner cancels it before it
		// shows.
		SetParry(true, ParryDelay);

		return true;
	}

	public override bool OnCancelDefaultAction()
	{
		if (base.OnCancelDefaultAction()) {
			return true;
		}

		SetParry(false, 0);

		return true;
	}

	public override bool OnTouch(TouchEvent _event)
	{
		if (base.OnTouch(_event)) {
			return true;
		}

		var ctrl = CombatController.Instance;
		ctrl.FindTargetAtScreenPosition(ctrl.PlayerParticipant, _event.Position);

		// A touch raises parry after ParryDelay unless a tap or drag replaces it first.
		SetParry(true, ParryDelay);

		return true;
	}
		
	public override bool OnSecondTap(TapEvent _event)
	{
		return this.OnTap(_event);
	}

	public override bool OnTap(TapEvent _event)
	{
		if (base.OnTap(_event)) {
			return true;
		}

		var ctrl = CombatController.Instance;
		ctrl.PlayerParticipant.QueueAction(Assets.Scripts.Mission.Logic.Combat.CombatParticipant.EActionQueuedType.Attack, 1);
		SetParry(false, 0);

		return true;
	}

	public override bool OnDrag(DragEvent _event)
	{
		// Recorded before asking the base, so strafing and held input count even when the base
		// consumes the event. m_hasInput takes the latest event's value.
		StrafingThisFrame |= _event.Phase != InputEvent.InputPhase.Ended;
		m_hasInput = _event.Phase != InputEvent.InputPhase.Ended;

		if (base.OnDrag(_event)) {
			return true;
		}

		var ctrl = CombatController.Instance;
		UnityEngine.Vector3 playerPos = ctrl.PlayerParticipant.Position;

		// Obtain target position in XZ plane by heading
		UnityEngine.Vector3 camFwd = UnityEngine.Camera.main.transform.forward;
		// Flattening the camera forward makes stick-up mean "away from the camera" on the ground
		// plane.
		camFwd.y = 0;
		camFwd.Normalize();
		UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(camFwd);
		UnityEngine.Vector3 dir = rotation * new UnityEngine.Vector3(_event.StickInput.x, 0, _event.StickInput.y);

		if (dir.magnitude > 0) {
			var hasTarget = ctrl.FindTargetInDirection(ctrl.PlayerParticipant, dir);

			UnityEngine.Vector3 dest = playerPos + dir.normalized * (ctrl.StrafeDistanceStart + MoveDistance);
			NavMeshHit rayhit = new NavMeshHit();

			// If the walkable-mesh raycast hits before the destination, the player stops at the
			// hit point.
			if (NavigationHelper.SafeRaycast(playerPos, dest, ref rayhit, NavMeshLayers.WalkableLayerMaskPreset)) {
				dest = rayhit.position;
			}

			ctrl.PlayerParticipant.MoveToPosition(dest, false);
			SetParry(false);

			// An attack is queued only when the drag ends with a target in that direction.
			// Otherwise the pending action is cancelled.
			if (hasTarget && _event.Phase == InputEvent.InputPhase.Ended) {
				ctrl.PlayerParticipant.QueueAction(Assets.Scripts.Mission.Logic.Combat.CombatParticipant.EActionQueuedType.Attack, 1);
			} else {
				ctrl.PlayerParticipant.CancelAction();
			}
		} else {
			ctrl.PlayerParticipant.CancelAction();

			if (_event.Phase == InputEvent.InputPhase.Ended) {
				SetParry(false, 0);
			} else {
				SetParry(true, ParryDelay);
			}
		}

		return true;
	}

	public override bool OnSelect(SelectEvent _event)
	{
		StrafingThisFrame |= _event.Phase != InputEvent.InputPhase.Ended;
		m_hasInput = _event.Phase != InputEvent.InputPhase.Ended;

		if (base.OnSelect(_event)) {
			return true;
		}

		// Raycast from camera to plane found at controlled assassin
		var playerPos = CombatController.Instance.PlayerParticipant.Position;
		UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(_event.Position);
		// Intersects the ray with the horizontal plane at player height. Camera at y 10, player at
		// y 0, ray y-direction -0.5: t = (0 - 10) / -0.5 = 20.
		UnityEngine.Vector3 targetDir = ray.origin + ray.direction * ((playerPos.y - ray.origin.y) / -UnityEngine.Mathf.Abs(ray.direction.y)) - playerPos;

		// Map distance with two functions:
		// at close range we pass 0 to allow for positioning back to where were coming from
		// then we pass the clamped value without it being rescaled
		var dist = targetDir.magnitude;
		var normdir = targetDir.normalized;

		// With min 1 and max 1.5, a distance of 1.25 evaluates the curve at 0.5. Any distance up
		// to 1 gives 0 and is handled as "no direction".
		var distFactor = SelectMappingCurve.Evaluate(UnityEngine.Mathf.Clamp01((dist - SelectMinDistance) / (SelectMaxDistance - SelectMinDistance)));

		var ctrl = CombatController.Instance;

		if (distFactor > 0) {
			var hasTarget = ctrl.FindTargetInDirection(ctrl.PlayerParticipant, normdir);

			// The move length is fixed. The factor only decides whether to move at all.
			ctrl.PlayerParticipant.MoveToPosition(playerPos + normdir.normalized * (ctrl.StrafeDistanceStart + MoveDistance), false);
			SetParry(false);

			if (hasTarget && _event.Phase == InputEvent.InputPhase.Ended) {
				ctrl.PlayerParticipant.QueueAction(Assets.Scripts.Mission.Logic.Combat.CombatParticipant.EActionQueuedType.Attack, 1);
			} else {
				ctrl.PlayerParticipant.CancelAction();
			}
		} else {
			ctrl.PlayerParticipant.CancelAction();

			if (_event.Phase == InputEvent.InputPhase.Ended) {
				SetParry(false, 0);

			} else {
				SetParry(true, ParryDelay);
			}
		}

		return true;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
		// Strafe to the direction the player is moving.
		var input = gamepad.Direction;
		var ctrl = CombatController.Instance;
		var playerPos = ctrl.PlayerParticipant.Position;

		// Obtain target position in XZ plane by heading
		UnityEngine.Vector3 camFwd = UnityEngine.Camera.main.transform.forward;
		camFwd.y = 0;
		camFwd.Normalize();
		UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(camFwd);
		UnityEngine.Vector3 dir = rotation * new UnityEngine.Vector3(input.x, 0, input.y);

		if (dir.magnitude > 0) {
			var hasTarget = ctrl.FindTargetInDirection(ctrl.PlayerParticipant, dir);
			ctrl.PlayerParticipant.MoveToPosition(playerPos + dir.normalized * (ctrl.StrafeDistanceStart + MoveDistance), false);
			StrafingThisFrame = true;
			m_hasPadInput = true;
			SetParry(false);
		} else if (m_hasPadInput) {
			ctrl.PlayerParticipant.CancelAction();
			m_hasPadInput = false;
			SetParry(true, ParryDelay);
		}

		if (!m_hasInput && !m_hasPadInput && AutoAttack) {
			ctrl.PlayerParticipant.QueueAction(Assets.Scripts.Mission.Logic.Combat.CombatParticipant.EActionQueuedType.Attack, 1);
		}

		// Slow pan in towards close range for touch only
		UpdateStrafingFactor();

		// Need to reset after each frame since no event is fired when lifting the finger again from a stationary position
		StrafingThisFrame = false;

		// Parry ends for mobile devices if no fingers are down and for pad if action button is released.
		if (AcierInputHandler.Instance.FingerCount == 0 && !gamepad.ActionHeld) {
			// Runs before the commit below, so releasing every finger and the action button also
			// discards a queued parry.
			SetParry(false);
		}

		if (LogicMain.CurrentTime > m_setParryTime) {
			SetParry(m_setParryValue);
		}

		if (InputEnabled) {
			// Counts only while enabled and stops at 1, which ends the zero-delay window in
			// SetParry.
			m_inputEnabledParryClock = UnityEngine.Mathf.Min(m_inputEnabledParryClock + LogicMain.FrameTime, 1);
		}
	}

	private void UpdateStrafingFactor()
	{
		// Rises at 0.2 per second and falls at 0.3 per second: from 0 to 1 in 5 s, from 1 back to
		// 0 in about 3.3 s.
		StrafingFactor += (StrafingThisFrame? 1 : -1.5f) * (UnityEngine.Time.deltaTime / 5f);
		StrafingFactor = UnityEngine.Mathf.Clamp01(StrafingFactor);
	}

	#endregion

}
