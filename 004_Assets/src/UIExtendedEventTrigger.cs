/*
 * Passes NGUI drag events to the onDrag delegates, and exposes the sender through Current only
 * while they run.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Extended Event Trigger")]
public class UIExtendedEventTrigger : MonoBehaviour
{
    public static UIExtendedEventTrigger Current;

    public List<EventDelegate> onDrag = new List<EventDelegate>();

    void OnDrag(Vector2 _coordVector2)
    {
        Current = this;
        EventDelegate.Execute(onDrag);
        Current = null;
    }
}
