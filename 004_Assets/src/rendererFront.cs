/*
 * Start moves the assigned trail renderer to the "Foreground" sorting layer at order 2; nothing
 * happens if none is assigned.
 */
using UnityEngine;

public class rendererFront : MonoBehaviour
{
    public TrailRenderer trailRenderer;

    // Use this for initialization
    void Start()
    {
        if (trailRenderer)
        {
            trailRenderer.GetComponent<Renderer>().sortingLayerName = "Foreground";
            trailRenderer.GetComponent<Renderer>().sortingOrder = 2;
        }
    }
}
