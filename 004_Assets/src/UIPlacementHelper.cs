/*
 * At Start, sets the object's local position and scale to the configured values.
 */
using UnityEngine;

public class UiPlacementHelper : MonoBehaviour
{
    public Vector3 startOffset;
    public Vector3 startScale;

    // Use this for initialization
    void Start()
    {
        transform.localPosition = startOffset;
        transform.localScale = startScale;
    }
}
