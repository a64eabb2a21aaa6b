/*
 * Each frame, centres the orthographic camera on the screen so one world unit equals one pixel.
 */
using UnityEngine;

public class OrthoCameraAspectUpdater : MonoBehaviour
{
	void Update()
	{
		transform.position = new Vector3( Screen.width * 0.5f, Screen.height * 0.5f, -2 );
		GetComponent<Camera>().orthographicSize = Screen.height * 0.5f;
 		GetComponent<Camera>().aspect = (float)Screen.width / (float)Screen.height;
	}
}
