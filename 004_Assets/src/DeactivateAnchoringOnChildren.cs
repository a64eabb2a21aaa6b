/*
 * After waiting three end-of-frame points, resets all four anchors of each direct child's UIWidget
 * to AnchorPoint(0f).
 */
using System.Collections;
using UnityEngine;

public class DeactivateAnchoringOnChildren : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(Delayed());
	}

	private IEnumerator Delayed()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Transform cachedTransform = base.transform;
		for (int i = 0; i < cachedTransform.childCount; i++)
		{
			// Each direct child must carry a UIWidget; a missing one yields null and the next line
			// throws.
			UIWidget widget = cachedTransform.GetChild(i).GetComponent<UIWidget>();
			widget.leftAnchor = new UIRect.AnchorPoint(0f);
			widget.rightAnchor = new UIRect.AnchorPoint(0f);
			widget.topAnchor = new UIRect.AnchorPoint(0f);
			widget.bottomAnchor = new UIRect.AnchorPoint(0f);
		}
	}
}
