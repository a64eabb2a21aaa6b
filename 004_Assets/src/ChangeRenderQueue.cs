using UnityEngine;

/// <summary>
/// Change render queue and sorting order of the attached renderer.
/// </summary>
public class ChangeRenderQueue : MonoBehaviour
{
	// Target rendering depth
	public int depth;
    // Material that should have its renderQueue changed
    public Material Mat;

	/// <summary>
	/// Assign -1 if you don't want to change the sortingOrder.
	/// </summary>
	[UnityEngine.Tooltip("Assign -1 if you don't want to change the sortingOrder.")]
	public int sortingOrder = -1;

	// Use this for initialization
	void Start ()
	{
		Renderer renderer = GetComponent<Renderer>();

		// Without a renderer, only a Mat with sortingOrder below 0 can still be applied; any other
		// setup warns and stops.
		if (renderer == null)
		{
            if (Mat == null || sortingOrder >= 0)
            {
                Debug.LogWarning("No Renderer assigned to this object.");
                return;
            }
		}
		
		// Mat takes precedence and changes that material asset for every renderer using it.
		// Otherwise renderer.material gives this renderer its own copy.
		if (Mat != null)
			Mat.renderQueue = depth;

        else if(renderer != null)
            renderer.material.renderQueue = depth;
		
		if (sortingOrder >= 0 && renderer != null)
			renderer.sortingOrder = sortingOrder;
	}
}
