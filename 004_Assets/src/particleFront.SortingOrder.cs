/*
 * Puts this object's particle renderer on the Foreground sorting layer at the chosen order when it
 * starts.
 */
using UnityEngine;

public class particleFront : MonoBehaviour
{
    public int SortingOrder = 2;

    void Start()
    {
        ParticleSystem p = GetComponent<ParticleSystem>();
        Renderer r = p.GetComponent<Renderer>();

        r.sortingLayerName = "Foreground";
        r.sortingOrder = SortingOrder;
    }
}
