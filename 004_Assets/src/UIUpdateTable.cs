/*
 * Calls Reposition on this object's UITable every frame, so it lays out its children continuously.
 */
using UnityEngine;

public class UIUpdateTable : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		GetComponent<UITable>().Reposition();
	}
}
