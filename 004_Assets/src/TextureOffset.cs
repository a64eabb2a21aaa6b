/*
 * Scrolls the main texture by accumulating per-axis offsets. Only the enabled axes move, at their
 * own speeds in units per second.
 */
using UnityEngine;

public class TextureOffset : MonoBehaviour
{
    [SerializeField]
    private bool uDirection;
    [SerializeField]
    private bool vDirection;

    [SerializeField]
    private float uSpeed;
    [SerializeField]
    private float vSpeed;

    /// <summary>
    /// Offsets keep growing with no wrap.
    /// </summary>
    private float uProgress = 0f;
    private float vProgress = 0f;

    void Update()
    {
        if (uDirection)
        {
            uProgress += uSpeed * Time.deltaTime;
        }

        if (vDirection)
        {
            vProgress += vSpeed * Time.deltaTime;
        }

#pragma warning disable 618
        // Writes to this renderer's own material instance.
        gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(uProgress, vProgress));
#pragma warning restore 618
    }
}
