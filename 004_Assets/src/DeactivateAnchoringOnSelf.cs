using System.Collections;
using UnityEngine;

public class DeactivateAnchoringOnSelf : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(Delayed());
	}

	/// <summary>
	/// Freezes this object's layout once anchoring has placed it three frames in.
	/// </summary>
	private IEnumerator Delayed()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Each component type that is present gets all four sides detached with a targetless
		// AnchorPoint.
		if (base.transform.GetComponent<UIWidget>() != null)
		{
			UIWidget component = base.transform.GetComponent<UIWidget>();
			component.leftAnchor = new UIRect.AnchorPoint(0f);
			component.rightAnchor = new UIRect.AnchorPoint(0f);
			component.topAnchor = new UIRect.AnchorPoint(0f);
			component.bottomAnchor = new UIRect.AnchorPoint(0f);
		}
		if (base.transform.GetComponent<UIPanel>() != null)
		{
			UIPanel component2 = base.transform.GetComponent<UIPanel>();
			component2.leftAnchor = new UIRect.AnchorPoint(0f);
			component2.rightAnchor = new UIRect.AnchorPoint(0f);
			component2.topAnchor = new UIRect.AnchorPoint(0f);
			component2.bottomAnchor = new UIRect.AnchorPoint(0f);
		}
		if (base.transform.GetComponent<UISprite>() != null)
		{
			UISprite component3 = base.transform.GetComponent<UISprite>();
			component3.leftAnchor = new UIRect.AnchorPoint(0f);
			component3.rightAnchor = new UIRect.AnchorPoint(0f);
			component3.topAnchor = new UIRect.AnchorPoint(0f);
			component3.bottomAnchor = new UIRect.AnchorPoint(0f);
		}
	}
}
