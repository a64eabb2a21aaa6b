/*
 * Turns player input into actions while the player is inside a hideout hotspot. A tap first tries
 * to select a living enemy under the finger, then a kill. Drags, selects and gamepad direction are
 * turned into a point on the ground near the player and sent as a leave request. Subclasses supply
 * the hotspot-specific kill, leave and selection hooks. Raycasts are limited to the colliders of
 * the current hideout. A touch with more than one finger locks drag and select input until the
 * next gesture starts.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace SolraDor.Acier {
	public abstract class HotspotInterpreter : IconInterpreter {

		#region static fields

		public static float AutoSelectRadius = 5;

		#endregion

		#region fields

		private Vector2 m_controllerDirection;
		private bool m_controllerMoving;
		private bool m_inputLock;

		/// <summary>
		/// A horizontal plane that EvaluateLeaveHotspot moves to the player's height on each call;
		/// with an up normal, distance = -y puts the plane at height y.
		/// </summary>
		private UnityEngine.Plane m_dragPlane = new Plane(Vector3.up, 0);
		private RaycastHit m_raycastHit = new RaycastHit();

		#endregion

		// public methods --------------------------------------------------

		#region methods

		public override bool OnSecondTap(TapEvent _event)
		{
			// A second tap is handled exactly like a tap.
			return this.OnTap(_event);
		}

		public override bool OnTap(TapEvent _event)
		{
			var ret = base.OnTap(_event);

			if (!ret) {
				// Selecting a living enemy takes priority. A kill is tried only when the hit is
				// not a living EnemyCharacter, for example another Character.
				ret = EvaluateSelectFromHotspot(_event.Position, false);

				if (!ret) {
					ret = EvaluateKillFromHotspot(_event.Position, false);
				}
			}

			return ret;
		}
		
		public override bool OnDoubleTap(TapEvent _event)
		{
			var ret = base.OnDoubleTap(_event);

			if (!ret) {
				// Run with _simulate true, a living enemy under the finger consumes the double tap
				// without changing the selection. The simulated kill check always returns false,
				// so every other double tap falls through to a real leave toward the tapped ground
				// point.
				ret = EvaluateSelectFromHotspot(_event.Position, true);

				if (!ret) {
					ret = EvaluateKillFromHotspot(_event.Position, true);

					if (!ret) {
						ret = EvaluateLeaveHotspot(_event.Position, false);
					}
				}
			}

			return ret;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Strafe to the direction the player is moving.
			var gamepad = AcierInputHandler.Instance.Gamepad;
			m_controllerDirection = gamepad.Direction;

			if (m_controllerDirection.sqrMagnitude > 0) {
				m_controllerMoving = true;

				// Obtain target position in XZ plane by heading
				UnityEngine.Vector3 camFwd = UnityEngine.Camera.main.transform.forward;
				camFwd.y = 0;
				camFwd.Normalize();
				Quaternion rotation = Quaternion.LookRotation(camFwd);
				// Builds a camera-relative direction on the XZ plane. For example, full stick up
				// (0, 1) gives a target 1 unit from the agent in the camera's flattened forward.
				UnityEngine.Vector3 dir = rotation * new UnityEngine.Vector3(m_controllerDirection.x, 0, m_controllerDirection.y).normalized;
				var magn = m_controllerDirection.magnitude;
				Vector3 target = NavMeshAgent.transform.position + dir * magn;

				// When the leave is accepted, the rest of the update, including the finger-count
				// lock, is skipped for this frame.
				if (OnLeaveHotspot(target)) {
					return;
				}
			} else if (m_controllerMoving) {
				m_controllerMoving = false;
			}

			if (AcierInputHandler.Instance.FingerCount > 1) {
				// The lock stays set until a drag or select starts a new Started phase.
				m_inputLock = true;
			}
		}

		public override IconMaterial GetDefaultActionIcon()
		{
			var mat = base.GetDefaultActionIcon();

			if (mat != IconMaterial.Invalid) {
				return mat;
			}

			// Unless the base class supplies an icon, hotspots show no default action icon.
			return IconMaterial.Invalid;
		}

		public override bool OnTriggerDefaultAction()
		{
			if (base.OnTriggerDefaultAction()) {
				return true;
			}

			// The default action does nothing here unless the base class handles it.
			return false;
		}
		#endregion

		#region private and protected methods


		protected abstract bool OnKillFromHotspot(EntityId _id);

		protected abstract bool OnLeaveHotspot(Vector3 _destination);

		/// <summary>
		/// Szenario: I select an enemy from hotspot to kill from hotspot
		/// </summary>
		protected abstract void OnSetSelectedEnemy(EnemyCharacter _enemy);

		protected abstract EnemyCharacter GetSelectedEnemy();


		/// <summary>
		/// Raycasts only against the current hideout's colliders. It returns true for a living
		/// EnemyCharacter and changes the selection only when not simulating.
		/// </summary>
		private bool EvaluateSelectFromHotspot(Vector2 _normalizedPosition, bool _simulate)
		{
			bool ret = false;

			// Szenario: I select an enemy for hotspot kill with tap event
            if (this.RaycastForInteractableObject(_normalizedPosition, out m_raycastHit, this.GetHideoutColliders()))
            {
                var enemy = Assets.Scripts.Mission.Logic.Helpers.TryGetEntity(m_raycastHit.collider.gameObject) as EnemyCharacter;

                if (enemy != null && (!CharacterHelper.GetIsDead(enemy)))
                {
                    if (!_simulate)
                    {
                        OnSetSelectedEnemy(enemy);
                    }
                    ret = true;
                }
            }

			return ret;
		}

		private bool EvaluateLeaveHotspot(Vector2 _position, bool _simulate)
		{
			bool ret = false;

			NavMeshAgent agent =  IconInterpreter.NavMeshAgent;
			Vector3 agentPlayerPos = agent.transform.position;

			// Moves the plane so it passes through the agent's height.
			m_dragPlane.distance = -agentPlayerPos.y;

			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(_position);
            Vector3 target;

			if (m_dragPlane.RayCast(ray, out target)) {
				if (!_simulate) {
					// In simulate mode the result stays false, so a simulated leave never reports
					// success.
					ret = OnLeaveHotspot(target);
				}
			}

			return ret;
		}

		private bool EvaluateKillFromHotspot(Vector2 _normalizedPosition, bool _simulate)
		{
			bool ret = false;

			if (this.RaycastForInteractableObject(_normalizedPosition, out m_raycastHit, this.GetHideoutColliders())) {
				var ge = Assets.Scripts.Mission.Logic.Helpers.TryGetEntity(m_raycastHit.collider.gameObject);

				if (ge is Character) {
					if (!_simulate) {
						// The hook's return value is not used; the result reports whether the
						// target is still alive afterwards, and it is always false when
						// simulating.
						OnKillFromHotspot(ge.Id);
						ret = !CharacterHelper.GetIsDead((Character)ge);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Szenario: I drag from hotspot to outside
		/// </summary>
		public override bool OnDrag(DragEvent _event)
		{
			if (base.OnDrag(_event)) {
				return true;
			}

			if (_event.Phase == InputEvent.InputPhase.Started) {
				// A new gesture clears a lock left from a multi-finger touch.
				m_inputLock = false;
			}

			if (m_inputLock) {
				return false;
			}

			UnityEngine.Vector3 camFwd = UnityEngine.Camera.main.transform.forward;
			camFwd.y = 0;
			camFwd.Normalize();
			UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(camFwd);
			UnityEngine.Vector3 dir = rotation * new UnityEngine.Vector3(_event.StickInput.x, 0, _event.StickInput.y).normalized;
			var magn = _event.StickInput.magnitude;

			// Send input event for stand up
			if (magn < float.Epsilon) {
				// A zero-length stick returns false so that other handlers can take the event.
				return false;
			}

			// The target lies stick magnitude units from the agent along the camera-relative
			// direction.
			UnityEngine.Vector3 target = IconInterpreter.NavMeshAgent.transform.position + dir * magn;

			return OnLeaveHotspot(target);
		}

		/// <summary>
		/// Szenario: I select from hotspot to leave
		/// </summary>
		public override bool OnSelect(SelectEvent _event)
		{
			if (base.OnSelect(_event)) {
				return true;
			}

			if (_event.Phase == InputEvent.InputPhase.Started) {
				m_inputLock = false;
			}

			if (m_inputLock) {
				return false;
			}

			NavMeshAgent agent = IconInterpreter.NavMeshAgent;
			UnityEngine.Vector3 agentPlayerPosition = agent.transform.position;

			// Raycast from camera to plane found at controlled assassin
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(_event.Position);
			// Intersects the ray with the horizontal plane at the agent's height. For example, a
			// camera at y = 10 with ray.direction.y = -0.5 and the agent at y = 0 gives a distance
			// of (0 - 10) / -0.5 = 20 along the ray.
			UnityEngine.Vector3 target = ray.origin + ray.direction * ((agentPlayerPosition.y - ray.origin.y) / -UnityEngine.Mathf.Abs(ray.direction.y));

			bool ret = OnLeaveHotspot(target);

			return ret;
		}

		private Collider[] GetHideoutColliders()
		{
			// Collects the colliders of the current hideout and all its children again on every
			// call.
			return Singleton<HotspotService>.Instance.GetCurrentHideout().UnityComponentCache.GameObject.GetComponentsInChildren<Collider>();

		}
		#endregion
	}
}
