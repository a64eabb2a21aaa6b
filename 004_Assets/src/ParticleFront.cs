/*
 * Draws this particle system in the Foreground sorting layer at order 2.
 */
using UnityEngine;

public class ParticleFront : MonoBehaviour
{
    private void Start()
    {
        var ps = GetComponent<ParticleSystem>();
        Renderer rend = ps.GetComponent<Renderer>();
        rend.sortingLayerName = "Foreground";
        rend.sortingOrder = 2;
    }
}
