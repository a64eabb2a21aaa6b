using UnityEngine;

/// <summary>
/// Start and Update are empty, so adding or removing this component changes no behaviour.
/// </summary>
public class HumanoidSceneStartup : MonoBehaviour
{
	// Use this for initialization
	void
	Start()
	{
	}

	void
	Update()
	{

	}
}
