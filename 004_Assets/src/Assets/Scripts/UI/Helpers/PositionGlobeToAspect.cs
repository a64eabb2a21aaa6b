/*
 * Each frame, moves the object along z in proportion to how far the screen aspect ratio differs
 * from 4:3.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Helpers
{
	public class PositionGlobeToAspect : MonoBehaviour
	{
		public float Factor = -4.77f;
		
		private void Update()
		{
			float aspectReference = 4f / 3f;
			
			float screenAspect = Screen.width / (float)Screen.height;
			float deltaAspect = screenAspect - aspectReference;

			// For a 16:9 screen: 1.778 − 1.333 = 0.444, times −4.77 gives z ≈ −2.12; at exactly
			// 4:3, z is 0.
			float posZ = deltaAspect * Factor;
			transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
		}
	}
}
