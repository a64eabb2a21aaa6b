/*
 * When OnExplode is called, starts a camera shake whose range scales inversely with the distance
 * from the camera.
 */
using UnityEngine;

public class PlaceCameraShake : MonoBehaviour
{
    [SerializeField]
    private Vector2 animationRange;
    [SerializeField]
    private float animationTime;

    public void OnExplode()
    {
        TorbevoCameraController cameraController = TorbevoCameraController.Instance;
        if (!cameraController)
        {
            return;
        }

        float distanceFromCamera = Vector3.Distance(Camera.main.transform.position, transform.position);
        const float distanceMagnitude = 100;

        // Example: at 50 units the divisor is 0.5, so the range doubles. At 200 units it halves.
        // The 0.01 floor prevents division by zero.
        distanceFromCamera = Mathf.Max(distanceFromCamera, 0.01f) / distanceMagnitude;
        cameraController.StartAnimating(animationRange / distanceFromCamera, animationTime);
    }
}
