/*
 * Registers the object with the proximity tick when enabled and removes it when disabled.
 */
using SharedBaseLib.Core;
using UnityEngine;

[ExecuteInEditMode]
internal sealed class TriggerTransform : MonoBehaviour
{
    protected void OnEnable()
    {
        ProximityTriggerTick.Instance.Register(this);
    }

    protected void OnDisable()
    {
        ProximityTriggerTick.Instance.Unregister(this);
    }
}
