/*
 * Spins an assigned object about the world up axis through its own position while the recogniser
 * reports drags. For example, a horizontal delta of 0.5 turns it by -45 degrees.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
public class UIRotateObject : MonoBehaviour
{
    public UIGestureRecogniser Recognizer;

    public GameObject Object { get; set; }

    /// <summary>
    /// Recognizer must be assigned before the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        Recognizer.OnDragCallback += OnDragCallback;
    }

    private void OnDisable()
    {
        Recognizer.OnDragCallback -= OnDragCallback;
    }

    private void OnDragCallback(Vector2 _delta)
    {
        if (Object == null)
            return;

        float rotation = _delta.x * -90;
        Object.transform.RotateAround(Object.transform.position, Vector3.up, rotation);
    }
}
}
