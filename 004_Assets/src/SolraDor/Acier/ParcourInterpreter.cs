using SolraDor.Messenger;
using UnityEngine;

namespace SolraDor.Acier {
	/// <summary>
	/// Input while the player runs a parkour sequence: a drag steers it, its direction (seen from
	/// the camera, on the ground plane) going out as a ParcourInputEvent.
	/// </summary>
	public class ParcourInterpreter : IconInterpreter {
		public override bool OnDrag(DragEvent _event) {
			if (base.OnDrag(_event)) {
				return true;
			}
			if (_event.Phase == InputEvent.InputPhase.Ended || _event.StickInput.sqrMagnitude <= 0f) {
				return true;
			}
			Vector3 cameraForward = Camera.main.transform.parent.forward;
			cameraForward.y = 0;
			cameraForward.Normalize();
			Vector3 direction = Quaternion.LookRotation(cameraForward) * new Vector3(_event.StickInput.x, 0, _event.StickInput.y).normalized;
			Messenger.Messenger.Instance.Broadcast(new ParcourInputEvent(direction), SendMode.NoListenerRequired);
			return true;
		}
	}
}
