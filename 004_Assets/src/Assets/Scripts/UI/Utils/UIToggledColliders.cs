/*
 * Keeps two lists of colliders in step with the UIToggle on the same object. On every change,
 * colliders in Activate are enabled when the toggle is on, and colliders in Deactivate are enabled
 * when it is off.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(UIToggle))]
    public class UIToggledColliders : MonoBehaviour
    {
        public List<Collider> Activate;
        public List<Collider> Deactivate;

        void Awake()
        {
            var toggle = GetComponent<UIToggle>();
            EventDelegate.Add(toggle.onChange, Toggle);
        }

        public void Toggle()
        {
            // The value is read from UIToggle.current, the toggle currently firing, so this method
            // belongs in onChange. While this component is disabled, changes are ignored and the
            // colliders keep their state.
            if (enabled)
            {
                for (var i = 0; i < Activate.Count; i++)
                {
                    var obj = Activate[i];
                    obj.enabled = UIToggle.current.value;
                }

                for (var i = 0; i < Deactivate.Count; i++)
                {
                    var obj = Deactivate[i];
                    obj.enabled = (UIToggle.current.value == false);
                }
            }
        }
    }
}
